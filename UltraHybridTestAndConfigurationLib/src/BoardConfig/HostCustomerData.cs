using System.Collections.Generic;
using System.Text;
using UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Peripherals;

namespace UltraHybridTestAndConfigurationLib.BoardConfig
{
    public static class HostCustomerData
    {
        // Location lines
        public const int LOCATION_LINE_MAX_LEN = 20;
        /// <summary>
        /// The extra byte leaves room for a terminating zero, since a line holds at most 20
        /// characters.
        /// </summary>
        private const int LOCATION_LINE_1_SIZE = LOCATION_LINE_MAX_LEN + 1;
        private const int LOCATION_LINE_2_SIZE = LOCATION_LINE_MAX_LEN + 1;
        private const int LOCATION_LINE_1_ADDR = 2;
        private const int LOCATION_LINE_2_ADDR = LOCATION_LINE_1_ADDR + LOCATION_LINE_1_SIZE;

        // Max Cashout: Numeric 32-bit format: Max value 1000000
        // 4 bytes (lo byte first)                    
        private const int MAX_CASHOUT_ADDR = LOCATION_LINE_2_ADDR + LOCATION_LINE_2_SIZE;
        /// <summary>
        /// The cashout field starts at 23 + 21 = 44 and occupies bytes 44 through 47.
        /// </summary>
        private const int MAX_CASHOUT_SIZE = 4;
        /// <summary>
        /// Returned when the port is not a host, when the read fails, or when the stored amount is
        /// out of range.
        /// </summary>
        public const uint MAX_CASHOUT_DOLLARS_DEFAULT = 5;
        public const uint MAX_CASHOUT_DOLLARS_MIN = 0;
        public const uint MAX_CASHOUT_DOLLARS_MAX = 999999;

        // External flash is used because FRAM is size limited.
        // It is best to treat external flash as what it is off board memory.
        public static OpResult ReadLocationData(DevicePort devicePort, 
                                                out string locationLine1,
                                                out string locationLine2)
        {
            locationLine1 = "";
            locationLine2 = "";
            // Non-host ports fail before any flash access and leave both lines empty.
            if (devicePort.getDeviceType() != MsgSource.MSG_SOURCE_HOST)
            {
                return OpResult.Failed;
            }

            // External flash is read in sectors (4096 bytes)
            List<byte> readList;
            // The sector is read from address 0, so the field offsets index straight into
            // readList.
            OpResult retVal = ExternalFlash.Read(devicePort, 0, 4096, out readList);

            if (retVal == OpResult.Ok)
            {
                byte[] locationBytes1 = readList.GetRange(LOCATION_LINE_1_ADDR, LOCATION_LINE_1_SIZE).ToArray();
                // A first byte of 0xFF marks the line as unset, and it stays an empty string.
                if (locationBytes1[0] != 0xFF)
                {
                    locationLine1 = Utils.BytesToString(locationBytes1);
                }

                byte[] locationBytes2 = readList.GetRange(LOCATION_LINE_2_ADDR, LOCATION_LINE_2_SIZE).ToArray();
                if (locationBytes2[0] != 0xFF)
                {
                    locationLine2 = Utils.BytesToString(locationBytes2);
                }
            }

            return retVal;
        }

        public static OpResult WriteLocationData( DevicePort devicePort, string locationLine1, string locationLine2)
        {
            if (devicePort.getDeviceType() != MsgSource.MSG_SOURCE_HOST)
            {
                return OpResult.Failed;
            }

            if (locationLine1.Length > LOCATION_LINE_MAX_LEN)
            {
                // Longer input is cut to 20 characters so that the bytes plus zero padding fit the
                // 21-byte field.
                locationLine1 = locationLine1.Substring(0, LOCATION_LINE_MAX_LEN);
            }
            if (locationLine2.Length > LOCATION_LINE_MAX_LEN)
            {
                locationLine2 = locationLine2.Substring(0, LOCATION_LINE_MAX_LEN);
            }

            // Read all the external flash
            List<byte> readList;
            // The whole sector is read first because the erase below clears all of it; this copy
            // carries every other field back into flash.
            OpResult retVal = ExternalFlash.Read(devicePort, 0, 4096, out readList);

            // Erase the sector
            if (retVal == OpResult.Ok)
            {
                // Erase runs only if the read succeeded, and each later step runs only while every
                // earlier step has returned Ok.
                retVal = ExternalFlash.Erase(devicePort, 0, ExternalFlash.EXERNAL_FLASH_MIN_ERASE_BLOCK_SIZE_K);
            }

            // Fill in data to write
            if (retVal == OpResult.Ok)
            {
                int index = LOCATION_LINE_1_ADDR;
                // ASCII gives one byte per character, with non-ASCII characters turned into '?',
                // so at most 20 bytes land in the 21-byte field.
                byte[] line1Bytes = Encoding.ASCII.GetBytes(locationLine1);
                foreach (byte b in line1Bytes)
                {
                    readList[index++] = b;
                }
                // 0 pad
                while (index < (LOCATION_LINE_1_ADDR + LOCATION_LINE_1_SIZE))
                {
                    // Zero-filling the rest of the field lets a short line fully replace a longer
                    // old one and always leaves at least one zero at the end.
                    readList[index++] = 0;
                }

                index = LOCATION_LINE_2_ADDR;
                byte[] line2Bytes = Encoding.ASCII.GetBytes(locationLine2);
                foreach (byte b in line2Bytes)
                {
                    readList[index++] = b;
                }
                // 0 pad
                while (index < (LOCATION_LINE_2_ADDR + LOCATION_LINE_2_SIZE))
                {
                    readList[index++] = 0;
                }
            }

            // Write it all back
            if (retVal == OpResult.Ok)
            {
                // The whole patched sector goes back from address 0.
                retVal = ExternalFlash.Write(devicePort, 0, readList);
            }

            return retVal;
        }


        public static OpResult ReadMaxCashout( DevicePort devicePort, out uint maxCashout)
        {
            maxCashout = MAX_CASHOUT_DOLLARS_DEFAULT;
            // Non-host ports fail and keep the default of 5.
            if (devicePort.getDeviceType() != MsgSource.MSG_SOURCE_HOST)
            {
                return OpResult.Failed;
            }

            // External flash is read in sectors (4096 bytes)
            List<byte> readList;
            OpResult retVal = ExternalFlash.Read(devicePort, 0, 4096, out readList);

            if (retVal == OpResult.Ok)
            {
                byte[] bytes = readList.GetRange(MAX_CASHOUT_ADDR, MAX_CASHOUT_SIZE).ToArray();
                // Assembled low byte first; e.g. bytes F4 01 00 00 give 500 cents, which becomes 5
                // dollars below.
                maxCashout = bytes[0];
                maxCashout |= (uint)bytes[1] << 8;
                maxCashout |= (uint)bytes[2] << 16;
                maxCashout |= (uint)bytes[3] << 24;

                // Convert to dollars
                maxCashout /= 100;

                // Now in range?
                if ((maxCashout < MAX_CASHOUT_DOLLARS_MIN) ||
                    (maxCashout > MAX_CASHOUT_DOLLARS_MAX))
                {
                    // Integer division drops the cents, so 550 reads as 5; an erased field of FF
                    // FF FF FF gives 4294967295 / 100 = 42949672, which is above 999999 and falls
                    // back to 5.
                    maxCashout = MAX_CASHOUT_DOLLARS_DEFAULT;
                }
            }

            return retVal;
        }

        public static OpResult WriteMaxCashout(DevicePort devicePort, uint maxCashout)
        {
            // Read all the external flash
            List<byte> readList;
            // Same read, erase and write-back sequence as WriteLocationData, so the location lines
            // survive this write.
            OpResult retVal = ExternalFlash.Read(devicePort, 0, 4096, out readList);

            // Erase the sector
            if (retVal == OpResult.Ok)
            {
                retVal = ExternalFlash.Erase(devicePort, 0, ExternalFlash.EXERNAL_FLASH_MIN_ERASE_BLOCK_SIZE_K);
            }

            if (retVal == OpResult.Ok)
            {
                // Convert to cents
                maxCashout *= 100;

                // The dollar amount is stored in cents, low byte first; e.g. 5 dollars becomes 500
                // = F4 01 00 00 at 44-47.
                int index = MAX_CASHOUT_ADDR;
                readList[index++] = (byte)maxCashout;
                readList[index++] = (byte)(maxCashout >> 8);
                readList[index++] = (byte)(maxCashout >> 16);
                readList[index++] = (byte)(maxCashout >> 24);
            }

            // Write it all back
            if (retVal == OpResult.Ok)
            {
                retVal = ExternalFlash.Write(devicePort, 0, readList);
            }

            return retVal;
        }
     }
}

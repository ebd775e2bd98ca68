/*
 * Reads and writes a board's manufacturing record in FRAM: a packed date, a board revision string,
 * a board serial number and a device serial number. The port's device type selects the address
 * set. Host and game-interface ports share one layout from address 0: date at 0-3, revision at
 * 4-29, board serial at 30-37 and device serial at 38-45. Any other device type fails before FRAM
 * is touched. Text is written as ASCII and zero-filled to the full field width, and it must be at
 * least one byte shorter than the field so that a zero always ends it. ReadAll and WriteAll run
 * the four field calls in a fixed order and stop at the first failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Peripherals;

namespace UltraHybridTestAndConfigurationLib.BoardConfig
{
    //
    // FRAM is used to store the various configurations. FRAM is mostly touched only during
    // manufacturing. The data held in FRAM does not change during normal use.
    // 
    public static class ManufacturingData
    {
        // Max string lengths
        public const uint HOST_BOARD_REVISION_MAX_LEN = 25;     /// Size is 26 so NULL terminator can be assumed
        /// <summary>
        /// Each limit is the field size minus one; the write methods enforce this by rejecting any
        /// string whose length is not below the field size.
        /// </summary>
        public const uint HOST_BOARD_SERIAL_MAX_LEN = 7;        /// Size is 8 so NULL terminator can be assumed
        public const uint HOST_DEVICE_SERIAL_MAX_LEN = 7;       /// Size is 8 so NULL terminator can be assumed
        public const uint GAME_BOARD_REVISION_MAX_LEN = 25;     /// Size is 26 so NULL terminator can be assumed
        public const uint GAME_BOARD_SERIAL_MAX_LEN = 7;        /// Size is 8 so NULL terminator can be assumed
        public const uint GAME_DEVICE_SERIAL_MAX_LEN = 7;       /// Size is 8 so NULL terminator can be assumed

        // Sizes. Strings are NULL-filled out to the field size.
        public const uint HOST_MANUFACTURING_DATE_SIZE = 4;     /// 2 bytes year, 1 byte month, 1 byte day
        /// <summary>
        /// These widths decide how many bytes each read fetches and how far WriteTextField pads.
        /// </summary>
        public const uint HOST_BOARD_REVISION_SIZE = 26;
        public const uint HOST_BOARD_SERIAL_SIZE = 8;
        public const uint HOST_DEVICE_SERIAL_SIZE = 8;
        public const uint GAME_MANUFACTURING_DATE_SIZE = 4;
        public const uint GAME_BOARD_REVISION_SIZE = 26;
        public const uint GAME_BOARD_SERIAL_SIZE = 8;
        public const uint GAME_DEVICE_SERIAL_SIZE = 8;

        // Addresses
        public const uint GAME_MANUFACTURING_DATE_ADDR = 0;
        /// <summary>
        /// Game fields chain from 0: revision at 0 + 4 = 4, board serial at 4 + 26 = 30, device
        /// serial at 30 + 8 = 38, ending at 45.
        /// </summary>
        public const uint GAME_BOARD_REVISION_ADDR = GAME_MANUFACTURING_DATE_ADDR + GAME_MANUFACTURING_DATE_SIZE;
        public const uint GAME_BOARD_SERIAL_ADDR = GAME_BOARD_REVISION_ADDR + GAME_BOARD_REVISION_SIZE;
        public const uint GAME_DEVICE_SERIAL_ADDR = GAME_BOARD_SERIAL_ADDR + GAME_BOARD_SERIAL_SIZE;
        /// <summary>
        /// Host fields use the same offsets; the two sets differ only in which device type selects
        /// them.
        /// </summary>
        public const uint HOST_MANUFACTURING_DATE_ADDR = 0;
        public const uint HOST_BOARD_REVISION_ADDR = HOST_MANUFACTURING_DATE_ADDR + HOST_MANUFACTURING_DATE_SIZE;
        public const uint HOST_BOARD_SERIAL_ADDR = HOST_BOARD_REVISION_ADDR + HOST_BOARD_REVISION_SIZE;
        public const uint HOST_DEVICE_SERIAL_ADDR = HOST_BOARD_SERIAL_ADDR + HOST_BOARD_SERIAL_SIZE;

        //
        // Read/Write multiple fields
        //
        public static OpResult ReadAll( DevicePort devicePort, out string deviceSerialNumber, out string boardSerialNumber,
                                       out string boardRevision, out DateTime? manufacturingDate)
        {
            // Every output is assigned up front because out parameters must be set on all paths,
            // including an early failure.
            deviceSerialNumber = "";
            boardSerialNumber = "";
            boardRevision = "";
            manufacturingDate = null;
 
            // Each later read runs only while the previous one returned Ok, so the first failing
            // call's code is the one returned.
            OpResult retVal = ReadDeviceSerialNumber(devicePort, out deviceSerialNumber);
            if (retVal == OpResult.Ok)
            {
                retVal = ReadBoardSerialNumber(devicePort, out boardSerialNumber);
            }
            if (retVal == OpResult.Ok)
            {
                retVal = ReadBoardRevision(devicePort, out boardRevision);
            }
            if (retVal == OpResult.Ok)
            {
                retVal = ReadManufacturingDate(devicePort, out manufacturingDate);
            }
            // Partial results are discarded, so the caller gets either all four fields or none.
            if (retVal != OpResult.Ok)
            {
                // Wipe out data when there is an error
                deviceSerialNumber = "";
                boardSerialNumber = "";
                boardRevision = "";
                manufacturingDate = null;
            }
            return retVal;
        }

        public static OpResult WriteAll( DevicePort devicePort, string deviceSerialNumber, string boardSerialNumber,
                                        string boardRevision, DateTime manufacturingDate)
        {
            // Writes stop at the first failure, but fields already written stay written, so FRAM
            // can end up partly updated.
            OpResult retVal = WriteDeviceSerialNumber(devicePort, deviceSerialNumber);
            if (retVal == OpResult.Ok)
            {
                retVal = WriteBoardSerialNumber(devicePort, boardSerialNumber);
            }
            if (retVal == OpResult.Ok)
            {
                retVal = WriteBoardRevision(devicePort, boardRevision);
            }
            if (retVal == OpResult.Ok)
            {
                retVal = WriteManufacturingDate(devicePort, manufacturingDate);
            }
            return retVal;
        }

        //
        // Device Serial Number
        //
        public static OpResult ReadDeviceSerialNumber(DevicePort devicePort, out string deviceSerialNumber)
        {
            // The port's device type selects host or game addresses; any other type fails and
            // leaves the serial empty.
            deviceSerialNumber = "";
            uint addr = 0;
            uint size = 0;
            if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
            {
                addr = HOST_DEVICE_SERIAL_ADDR;
                size = HOST_DEVICE_SERIAL_SIZE;
            }
            else if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                addr = GAME_DEVICE_SERIAL_ADDR;
                size = GAME_DEVICE_SERIAL_SIZE;
            }
            else
            {
                return OpResult.Failed;
            }

            List<byte> readList;
            // Reads the whole 8-byte field, zero fill included, and leaves turning the bytes into
            // text to Utils.BytesToString.
            OpResult retVal = Fram.Read(devicePort, addr, size, out readList);
            if (retVal == OpResult.Ok)
            {
                deviceSerialNumber = Utils.BytesToString(readList.ToArray());
            }
            return retVal;
        }

        public static OpResult WriteDeviceSerialNumber(DevicePort devicePort, string deviceSerialNumber)
        {
            uint addr = 0;
            uint size = 0;
            if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
            {
                addr = HOST_DEVICE_SERIAL_ADDR;
                size = HOST_DEVICE_SERIAL_SIZE;
            }
            else if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                addr = GAME_DEVICE_SERIAL_ADDR;
                size = GAME_DEVICE_SERIAL_SIZE;
            }
            else
            {
                return OpResult.Failed;
            }

            // String must be <= size len -1 so it can end with a NULL
            if (deviceSerialNumber.Length >= size)
            {
                // For the 8-byte field, up to 7 characters pass; 8 or more fail before anything is
                // written.
                return OpResult.Failed;
            }

            // Fill the rest of the field with NULLs
            return WriteTextField(devicePort, deviceSerialNumber, addr, size);
        }


        //
        // Board Serial Number
        //
        public static OpResult ReadBoardSerialNumber(DevicePort devicePort, out string boardSerialNumber)
        {
            boardSerialNumber = "";
            uint addr = 0;
            uint size = 0;
            if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
            {
                addr = HOST_BOARD_SERIAL_ADDR;
                size = HOST_BOARD_SERIAL_SIZE;
            }
            else if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                addr = GAME_BOARD_SERIAL_ADDR;
                size = GAME_BOARD_SERIAL_SIZE;
            }
            else
            {
                return OpResult.Failed;
            }

            List<byte> readList;
            // Same pattern as the device serial read, applied to the 8-byte board serial field at
            // 30.
            OpResult retVal = Fram.Read(devicePort, addr, size, out readList);
            if (retVal == OpResult.Ok)
            {
                boardSerialNumber = Utils.BytesToString(readList.ToArray());
            }
            return retVal;
        }

        public static OpResult WriteBoardSerialNumber( DevicePort devicePort, string boardSerialNumber)
        {
            uint addr = 0;
            uint size = 0;
            if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
            {
                addr = HOST_BOARD_SERIAL_ADDR;
                size = HOST_BOARD_SERIAL_SIZE;
            }
            else if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                addr = GAME_BOARD_SERIAL_ADDR;
                size = GAME_BOARD_SERIAL_SIZE;
            }
            else
            {
                return OpResult.Failed;
            }

            // String must be <= size len -1 so it can end with a NULL
            if (boardSerialNumber.Length >= size)
            {
                // Up to 7 characters fit the 8-byte board serial field; longer input fails without
                // a write.
                return OpResult.Failed;
            }

            // Fill the rest of the field with NULLs
            return WriteTextField(devicePort, boardSerialNumber, addr, size);
        }


        //
        // Board Revision
        //
        public static OpResult ReadBoardRevision(DevicePort devicePort, out string boardRevision)
        {
            boardRevision = "";
            uint addr = 0;
            uint size = 0;
            if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
            {
                addr = HOST_BOARD_REVISION_ADDR;
                size = HOST_BOARD_REVISION_SIZE;
            }
            else if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                addr = GAME_BOARD_REVISION_ADDR;
                size = GAME_BOARD_REVISION_SIZE;
            }
            else
            {
                return OpResult.Failed;
            }

            List<byte> readList;
            OpResult retVal = Fram.Read(devicePort, addr, size, out readList);
            if (retVal == OpResult.Ok) {
                // Covers the full 26-byte revision field at offset 4, trailing zeros included.
                boardRevision = Utils.BytesToString(readList.ToArray());
            }
            return retVal;
        }

        public static OpResult WriteBoardRevision(DevicePort devicePort, string boardRevision)
        {
            uint addr = 0;
            uint size = 0;
            if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
            {
                addr = HOST_BOARD_REVISION_ADDR;
                size = HOST_BOARD_REVISION_SIZE;
            }
            else if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                addr = GAME_BOARD_REVISION_ADDR;
                size = GAME_BOARD_REVISION_SIZE;
            }
            else
            {
                return OpResult.Failed;
            }

            // String must be <= size len -1 so it can end with a NULL
            if (boardRevision.Length >= size)
            {
                // The 26-byte revision field accepts up to 25 characters.
                return OpResult.Failed;
            }

            // Fill the rest of the field with NULLs
            return WriteTextField(devicePort, boardRevision, addr, size);
        }


        //
        // Manufacturing Date
        //
        public static OpResult ReadManufacturingDate(DevicePort devicePort, out int year, out int month, out int day)
        {
            // Returns the raw numbers with no calendar check; the DateTime overload does the
            // validation.
            uint addr = 0;
            uint size = 0;
            year = 0;
            month = 0;
            day = 0;
            if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
            {
                addr = HOST_MANUFACTURING_DATE_ADDR;
                size = HOST_MANUFACTURING_DATE_SIZE;
            }
            else if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                addr = GAME_MANUFACTURING_DATE_ADDR;
                size = GAME_MANUFACTURING_DATE_SIZE;
            }
            else
            {
                return OpResult.Failed;
            }

            List<byte> readList;
            OpResult retVal = Fram.Read(devicePort, addr, size, out readList);
            if (retVal == OpResult.Ok)
            {
                // The year is two bytes, low byte first; e.g. bytes 34 12 give 0x1234. Month and
                // day are single bytes used as stored.
                year = (readList[1] << 8) | readList[0];
                month = readList[2];
                day = readList[3];
            }
            return retVal;
        }

        // Returns null if no manufacturing date was saved
        public static OpResult ReadManufacturingDate(DevicePort devicePort, out DateTime? manufacturingDate)
        {
            manufacturingDate = null;

            int year;
            int month;
            int day;

            OpResult retVal = ReadManufacturingDate(devicePort, out year, out month, out day);
            if (retVal == OpResult.Ok)
            {
                // All three zero means no date was saved, so the result stays Ok with a null date.
                if (year > 0 || month > 0 || day > 0)
                {
                    try
                    {
                        // Any other combination must form a real calendar date; e.g. month 0 or 13
                        // makes the constructor throw, which becomes Failed with a null date.
                        manufacturingDate = new DateTime(year, month, day);
                    }
                    catch (Exception)
                    {
                        retVal = OpResult.Failed;
                    }
                }
            }

            return retVal;
        }

        public static OpResult WriteManufacturingDate(DevicePort devicePort, DateTime manufacturingDate)
        {
            uint addr = 0;
            if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
            {
                addr = HOST_MANUFACTURING_DATE_ADDR;
            }
            else if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                addr = GAME_MANUFACTURING_DATE_ADDR;
            }
            else
            {
                return OpResult.Failed;
            }

            List<byte> writeBytes = new List<byte>();
            // The bytes go out as year low, year high, month and day, the order the read overload
            // expects; DateTime years go no higher than 9999, which fits in 16 bits.
            writeBytes.Add((byte)(manufacturingDate.Year & 0xFF));
            writeBytes.Add((byte)(manufacturingDate.Year >> 8));
            writeBytes.Add((byte)manufacturingDate.Month);
            writeBytes.Add((byte)manufacturingDate.Day);
            // Only these four bytes are written, so the time of day is dropped.
            return Fram.Write(devicePort, addr, writeBytes);
        }


        //
        // Helper Functions
        //
        private static OpResult WriteTextField(DevicePort devicePort, string str, uint address, uint size)
        {
            // Fill the field
            byte[] tempBytes = Encoding.ASCII.GetBytes(str);
            // A new array starts as all zeros, so every byte after the copied text stays zero up
            // to size.
            byte[] tempByteArray = new byte[size];
            // Callers have already checked that Length is below size, and ASCII gives one byte per
            // character, so the copy fits and leaves at least one trailing zero.
            Array.Copy(tempBytes, tempByteArray, tempBytes.Length);

            // Write it to fram
            return Fram.Write(devicePort, address, tempByteArray.ToList());
        }
    }
}

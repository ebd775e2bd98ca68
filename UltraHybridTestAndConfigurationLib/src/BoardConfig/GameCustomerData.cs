/*
 * Reads and writes a board's game settings in FRAM through Fram.Read and Fram.Write: a one-byte
 * game ID at address 46, then five pairs of 32-bit credit-in and credit-out values starting at 47.
 * Each value is stored low byte first, and each pair is laid out in, then out, so the credit block
 * spans 40 bytes, from 47 through 86. Address 46 is the first byte after the manufacturing fields
 * in ManufacturingData, which end at 45. The calls are independent and need no order, and a failed
 * read hands back defaulted outputs with the error code.
 */
using System.Collections.Generic;
using UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Peripherals;

namespace UltraHybridTestAndConfigurationLib.BoardConfig
{
    public class GameCustomerData
    {
        // FRAM Addresses
        // Game ID
        public const byte MAX_GAME_ID = 25;
        public const uint GAME_ID_SIZE = 1;
        public const uint GAME_ID_ADDR = 46;
        // Credit In/Out per Wager for Game 1
        // Numeric 32-bit format: Max value 1000000
        // Each value 4 bytes (lo byte first)                    
        // 8 bytes per (2 words)
        // Ordered In (4 bytes) then Out (4 bytes)               
        // Total Size: 5 (wagers) * 8 bytes = 40 bytes
        public const uint MAX_CREDIT_VALUE = 1000000;
        /// <summary>
        /// Bytes in one credit value, not in a pair; an in/out pair takes twice this.
        /// </summary>
        public const uint GAME_CREDIT_SIZE_SIZE = 4;
        public const uint NUM_GAME_CREDIT_SIZE_PAIRS = 5;
        /// <summary>
        /// Starts directly after the one-byte game ID at 46.
        /// </summary>
        public const uint GAME_CREDIT_SIZE_IN_G1_ADDR = 47;

        //
        // Game ID
        //
        public static OpResult ReadGameId( DevicePort devicePort, out byte gameId)
        {
            List<byte> readList;
            OpResult retVal = Fram.Read( devicePort, GAME_ID_ADDR, GAME_ID_SIZE, out readList);
            if (retVal == OpResult.Ok)
            {
                gameId = readList[0];
                return retVal;
            }
            // A failed read forces gameId to 0, so callers must check the result before using it.
            gameId = 0;
            return retVal;
        }

        public static OpResult WriteGameId(DevicePort devicePort, byte gameId)
        {
            List<byte> writeList = new List<byte>();
            writeList.Add(gameId);
            return Fram.Write(devicePort, GAME_ID_ADDR, writeList);
        }        

        //
        // Credit In/Out per Wager for Game 1
        //
        public static OpResult ReadGameCreditData( DevicePort devicePort, out List<uint> gameCreditIn, out List<uint> gameCreditOut)
        {
            uint addr = GAME_CREDIT_SIZE_IN_G1_ADDR;
            // 4 bytes x 5 pairs x 2 values = 40 bytes, fetched in one read.
            uint numBytes = GAME_CREDIT_SIZE_SIZE * NUM_GAME_CREDIT_SIZE_PAIRS * 2;
            // The lists are created before the read, so a failed read gives the caller empty
            // lists, not null.
            gameCreditIn = new List<uint>();
            gameCreditOut = new List<uint>();

            List<byte> readList;
            OpResult retVal = Fram.Read( devicePort, addr, numBytes, out readList);

            if (retVal == OpResult.Ok)
            {
                // Convert from list of bytes to list of uints up to 1000000
                // Ordered In then Out        
                int x = 0;
                // x advances 8 bytes per pair: bytes 0-3 form the in value and bytes 4-7 the out
                // value, low byte first.
                for (int i = 0; i < NUM_GAME_CREDIT_SIZE_PAIRS; i++)
                {
                    uint temp = readList[x++];
                    temp |= (uint)readList[x++] << 8;
                    temp |= (uint)readList[x++] << 16;
                    temp |= (uint)readList[x++] << 24;
                    // Values above 1000000 are replaced with 0; e.g. bytes 40 42 0F 00 give
                    // 0x000F4240 = 1000000 and are kept, but 1000001 would read as 0.
                    if (temp > MAX_CREDIT_VALUE)
                    {
                        temp = 0;
                    }
                    gameCreditIn.Add(temp);
                    temp = readList[x++];
                    temp |= (uint)readList[x++] << 8;
                    temp |= (uint)readList[x++] << 16;
                    temp |= (uint)readList[x++] << 24;
                    if (temp > MAX_CREDIT_VALUE)
                    {
                        temp = 0;
                    }
                    gameCreditOut.Add(temp);
                }
            }
            return retVal;
        }

        public static OpResult WriteGameCreditData(DevicePort devicePort, List<uint> gameCreditIn, List<uint> gameCreditOut)
        {
            // Convert from list of uints to list of bytes
            // Ordered In then Out
            List<byte> writeList = new List<byte>();
            // Both lists need at least five entries, or indexing throws; entries past the fifth
            // are ignored, and values are written as given because the 1000000 cap is applied only
            // on reading.
            for (int i = 0; i < NUM_GAME_CREDIT_SIZE_PAIRS; i++)
            {
                uint temp = gameCreditIn[i];
                writeList.Add((byte)(temp & 0xFF));
                writeList.Add((byte)((temp >> 8) & 0xFF));
                writeList.Add((byte)((temp >> 16) & 0xFF));
                writeList.Add((byte)((temp >> 24) & 0xFF));
                temp = gameCreditOut[i];
                writeList.Add((byte)(temp & 0xFF));
                writeList.Add((byte)((temp >> 8) & 0xFF));
                writeList.Add((byte)((temp >> 16) & 0xFF));
                writeList.Add((byte)((temp >> 24) & 0xFF));
            }
            // All 40 bytes go out in one write at 47, in the same layout the read decodes.
            return Fram.Write(devicePort, GAME_CREDIT_SIZE_IN_G1_ADDR, writeList);
        }
    }
}

/*
 * Parses one fixed 213-byte host metrics record from a BinaryReader in stream order, adding each
 * value to a running total. After the same header fields as the game record come a key-turn count,
 * 16 key-press counters and 26 five-byte game entries, each parsed by DataMetricGameValuesMemory
 * from the same reader. CalculatedCrc holds the total cut to 32 bits, next to the stored
 * nAdditionCRC read at the end; the two are not compared here.
 */
using System.IO;

namespace UltraHybridTestAndConfigurationLib.Metrics
{
    internal struct HostDataMetricsValuesMemory
    {
        public const int NUM_KEYS = 16;
        public const int NUM_GAME_ENTRIES = 26;
        /// <summary>
        /// 1+2+4+4+1+1+2+64+130 data bytes plus the 4-byte stored sum gives 213; 64 is 16 keys × 4
        /// and 130 is 26 entries × 5.
        /// </summary>
        public const uint NUM_BYTES = 213;
        public readonly byte nMetricVersion;            // 1
        public readonly ushort nLiveValue;              // 2
        public readonly uint nTotalPowerSeconds;        // 4
        public readonly uint nPowerUpCount;             // 4
        public readonly sbyte nMaximumTemperature;      // 1
        public readonly sbyte nMinimumTemperature;      // 1
        public readonly ushort nKeyTurnCount;           // 2
        public readonly uint[] arrKeyPressCount;        // 64
        public readonly DataMetricGameValuesMemory[] GameValues; // 130
        public readonly uint nAdditionCRC;              // Sum of everything above
        public readonly uint CalculatedCrc;

        public HostDataMetricsValuesMemory(BinaryReader metricsDataReader)
        {
            arrKeyPressCount = new uint[NUM_KEYS];
            GameValues = new DataMetricGameValuesMemory[NUM_GAME_ENTRIES];

            ulong calculatedCRC = 0;
            nMetricVersion = metricsDataReader.ReadByte();
            calculatedCRC += nMetricVersion;

            nLiveValue = metricsDataReader.ReadUInt16();
            calculatedCRC += nLiveValue;

            nTotalPowerSeconds = metricsDataReader.ReadUInt32();
            calculatedCRC += nTotalPowerSeconds;

            nPowerUpCount = metricsDataReader.ReadUInt32();
            calculatedCRC += nPowerUpCount;

            nMaximumTemperature = metricsDataReader.ReadSByte();
            // Casting to ulong sign-extends a negative value, so after truncation to uint it acts
            // as subtracting that value modulo 2^32.
            calculatedCRC += (ulong)nMaximumTemperature;

            nMinimumTemperature = metricsDataReader.ReadSByte();
            calculatedCRC += (ulong)nMinimumTemperature;

            nKeyTurnCount = metricsDataReader.ReadUInt16();
            calculatedCRC += nKeyTurnCount;

            for (int i = 0; i < NUM_KEYS; ++i)
            {
                arrKeyPressCount[i] = metricsDataReader.ReadUInt32();
                calculatedCRC += arrKeyPressCount[i];
            }

            for (int i = 0; i < NUM_GAME_ENTRIES; ++i)
            {
                // Each entry reads its Used byte and then its 4-byte count from the shared reader,
                // so the entries must be parsed in order.
                GameValues[i] = new DataMetricGameValuesMemory(metricsDataReader);
                // Both fields of the entry go into the total: the byte and the whole 32-bit count.
                calculatedCRC += GameValues[i].Used;
                calculatedCRC += GameValues[i].nCommunicationLossCount;
            }

            CalculatedCrc = (uint)calculatedCRC;
            nAdditionCRC = metricsDataReader.ReadUInt32();
        }
    }

    internal struct DataMetricGameValuesMemory
    {
        public const uint NUM_BYTES = 5;
        public readonly byte Used;                      // 1
        public readonly uint nCommunicationLossCount;   // 4

        /// <summary>
        /// Reads exactly 5 bytes and moves the caller's reader past them.
        /// </summary>
        public DataMetricGameValuesMemory(BinaryReader metricsDataReader)
        {
            Used = metricsDataReader.ReadByte();
            nCommunicationLossCount = metricsDataReader.ReadUInt32();
        }
    }
}

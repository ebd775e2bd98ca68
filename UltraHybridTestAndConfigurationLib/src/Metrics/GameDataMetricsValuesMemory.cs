/*
 * Parses one fixed 217-byte game metrics record from a BinaryReader, reading each field in stream
 * order and adding every value to a running total. CalculatedCrc keeps that total cut to 32 bits,
 * beside the record's own stored sum nAdditionCRC; the constructor does not compare them.
 */
using System.IO;

namespace UltraHybridTestAndConfigurationLib.Metrics
{
    internal struct GameDataMetricsValuesMemory
    {
        /// <summary>
        /// 1+2+4+4+1+1+100+100 data bytes plus the 4-byte stored sum gives 217.
        /// </summary>
        public const uint NUM_BYTES = 217;
        public const uint MAX_GAME = 5;
        public const uint PULSES_LOGGED = 10;
        public readonly byte nMetricVersion;            // 1
        public readonly ushort nLiveValue;              // 2
        public readonly uint nTotalPowerSeconds;        // 4
        public readonly uint nPowerUpCount;             // 4
        public readonly sbyte nMaximumTemperature;      // 1
        public readonly sbyte nMinimumTemperature;      // 1
        /// <summary>
        /// Indexed [game, pulse]: 5 games by 10 pulses of 2 bytes each.
        /// </summary>
        public readonly ushort[,] arrCASHINPulse;       // 100
        public readonly ushort[,] arrCASHOUTPulse;      // 100
        public readonly uint nAdditionCRC;              // Sum of everything above
        public readonly uint CalculatedCrc;

        public GameDataMetricsValuesMemory(BinaryReader metricsDataReader)
        {
            arrCASHINPulse = new ushort[MAX_GAME, PULSES_LOGGED];
            arrCASHOUTPulse = new ushort[MAX_GAME, PULSES_LOGGED];

            // The sum is kept in 64 bits, and only its low 32 bits are stored at the end.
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
            // Casting a negative temperature sign-extends it, so -5 adds 2^64-5 in the default
            // unchecked context; its low 32 bits match subtracting 5 once the total is cut to
            // uint.
            calculatedCRC += (ulong)nMaximumTemperature;

            nMinimumTemperature = metricsDataReader.ReadSByte();
            calculatedCRC += (ulong)nMinimumTemperature;

            // The array is filled game by game, so all 10 pulses of game 0 come from the stream
            // before game 1.
            for (int i = 0; i < MAX_GAME; ++i)
            {
                for (int j = 0; j < PULSES_LOGGED; ++j)
                {
                    arrCASHINPulse[i, j] = metricsDataReader.ReadUInt16();
                    calculatedCRC += arrCASHINPulse[i, j];
                }
            }

            for (int i = 0; i < MAX_GAME; ++i)
            {
                for (int j = 0; j < PULSES_LOGGED; ++j)
                {
                    arrCASHOUTPulse[i, j] = metricsDataReader.ReadUInt16();
                    calculatedCRC += arrCASHOUTPulse[i, j];
                }
            }

            CalculatedCrc = (uint)calculatedCRC;
            // The stored sum is read last because it follows the data; a short stream makes
            // BinaryReader throw before this point.
            nAdditionCRC = metricsDataReader.ReadUInt32();
        }
    }
}

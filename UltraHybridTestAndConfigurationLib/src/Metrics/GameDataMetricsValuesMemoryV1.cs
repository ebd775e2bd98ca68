/*
 * Decodes a fixed 358-byte block of device metrics memory and turns it into a plain-text report.
 * CreateMetricsReport checks the byte count, wraps the bytes in a BinaryReader and hands it to the
 * constructor. The constructor reads every field in layout order and adds each value into a
 * running checksum. The report is built only when the live marker equals
 * GameMetrics.METRICS_VALID_VALUE and that sum equals the stored checksum. HasAccountingData then
 * decides which of the five per-game sections appear. Failures after the length check come back
 * through the bool result and the errorMessage out string.
 */
namespace UltraHybridTestAndConfigurationLib.Metrics
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;

    /// <summary>
    /// Field order and widths follow the byte layout of the metrics block. BinaryReader decodes
    /// each value little-endian, so the struct is only meaningful when it is built from bytes in
    /// exactly this order.
    /// </summary>
    internal struct GameDataMetricsValuesMemoryV1
    {
        /// <summary>
        /// Sizes of the fixed arrays. Changing any of them changes the byte layout, and NUM_BYTES
        /// must change with it.
        /// </summary>
        public const uint MAX_GAME         = 5;
        public const uint PULSES_LOGGED    = 10;
        public const uint NUM_COMM_LOSS_TIMES = 5;
        /// <summary>
        /// Total block size: 15 bytes of header fields, 80 for the four per-game uint arrays, 200
        /// for the two 5x10 pulse tables and 30 for the three per-game ushort arrays. Then 8 for
        /// the two comm-loss totals, 20 for the comm-loss durations, 1 for the write index and 4
        /// for the checksum, giving 358.
        /// </summary>
        public const uint NUM_BYTES        = 358;

        // Update at every startup
        public readonly byte   nMetricVersion;
        /// <summary>
        /// CreateMetricsReport compares this against GameMetrics.METRICS_VALID_VALUE before
        /// reporting anything. On a mismatch the block is treated as uninitialised.
        /// </summary>
        public readonly ushort nLiveValue; // valid metrics 0x4321 at reset
        public readonly uint   nTotalPowerSeconds;
        public readonly uint   nPowerUpCount;
        /// <summary>
        /// The temperatures are signed, so a negative reading lowers the checksum sum instead of
        /// adding to it.
        /// </summary>
        public readonly short  nMaximumTemperature;
        public readonly short  nMinimumTemperature;

        /// <summary>
        /// Per-game arrays, each indexed 0 to MAX_GAME - 1. The report uses the same index to look
        /// up GameMetrics.GAME_NAMES.
        /// </summary>
        public readonly uint[] nCASHINCount;
        public readonly uint[] nCASHOUTCount;
        public readonly uint[] nMaxCASHIN;
        public readonly uint[] nMaxCASHOUT;
        /// <summary>
        /// The pulse tables are stored game-major: all ten entries of game 0, then game 1, and so
        /// on.
        /// </summary>
        public readonly ushort[,] arrCASHINPulse;
        public readonly ushort[,] arrCASHOUTPulse;

        public readonly ushort[] nAccountingReportCount;
        public readonly ushort[] nLossCASHIN;
        public readonly ushort[] nLossCASHOUT;

        public readonly uint nCommLossCount;
        public readonly uint nCumulativeTimeCommLoss_Sec;
        /// <summary>
        /// Circular log of the last NUM_COMM_LOSS_TIMES durations. The report treats
        /// nTimeCommLossWriteIndex as the slot after the newest entry.
        /// </summary>
        public readonly uint[] nTimeCommLoss_Sec;
        public readonly byte nTimeCommLossWriteIndex;

        /// <summary>
        /// Checksum as stored in the block. It is the last four bytes and is not included in its
        /// own sum.
        /// </summary>
        public readonly uint nAdditionCRC;

        /// <summary>
        /// Sum computed here from the decoded values and truncated to 32 bits, for comparison with
        /// nAdditionCRC.
        /// </summary>
        public readonly uint CalculatedCrc;

        /// <summary>
        /// Reads exactly NUM_BYTES bytes in layout order, and a shorter stream makes the reader
        /// throw at end of stream. Every readonly field, arrays included, is assigned here, as a
        /// struct constructor requires.
        /// </summary>
        public GameDataMetricsValuesMemoryV1( BinaryReader metricsDataReader )
        {
            nCASHINCount         = new uint[ MAX_GAME ];
            nCASHOUTCount        = new uint[ MAX_GAME ];
            nMaxCASHIN           = new uint[ MAX_GAME ];
            nMaxCASHOUT          = new uint[ MAX_GAME ];
            arrCASHINPulse       = new ushort[ MAX_GAME, PULSES_LOGGED ];
            arrCASHOUTPulse      = new ushort[ MAX_GAME, PULSES_LOGGED ];
            nAccountingReportCount = new ushort[ MAX_GAME ];
            nLossCASHIN          = new ushort[ MAX_GAME ];
            nLossCASHOUT         = new ushort[ MAX_GAME ];
            nTimeCommLoss_Sec    = new uint[ NUM_COMM_LOSS_TIMES ];

            // A long holds the running sum. About 150 values of at most 32 bits each cannot
            // overflow it, and the cast at the end keeps only the low 32 bits.
            long crcSum = 0;

            // Each value is added as a number, not byte by byte. Signed shorts are sign-extended,
            // so a reading of -5 subtracts 5.
            nMetricVersion          = metricsDataReader.ReadByte(); crcSum +=  nMetricVersion;
            nLiveValue              = metricsDataReader.ReadUInt16(); crcSum += nLiveValue;
            nTotalPowerSeconds      = metricsDataReader.ReadUInt32(); crcSum +=  nTotalPowerSeconds;
            nPowerUpCount           = metricsDataReader.ReadUInt32(); crcSum +=  nPowerUpCount;
            nMaximumTemperature     = metricsDataReader.ReadInt16(); crcSum +=  nMaximumTemperature;
            nMinimumTemperature     = metricsDataReader.ReadInt16(); crcSum +=  nMinimumTemperature;

            // These blocks must run in this order. Swapping two of them would misalign every later
            // field and put values into the wrong arrays.
            for ( int i = 0; i < MAX_GAME; ++i )
            {
                nCASHINCount[i] = metricsDataReader.ReadUInt32();
                crcSum += nCASHINCount[i];
            }

            for ( int i = 0; i < MAX_GAME; ++i )
            {
                nCASHOUTCount[i] = metricsDataReader.ReadUInt32();
                crcSum += nCASHOUTCount[i];
            }

            for ( int i = 0; i < MAX_GAME; ++i )
            {
                nMaxCASHIN[i] = metricsDataReader.ReadUInt32();
                crcSum += nMaxCASHIN[i];
            }

            for ( int i = 0; i < MAX_GAME; ++i )
            {
                nMaxCASHOUT[i] = metricsDataReader.ReadUInt32();
                crcSum += nMaxCASHOUT[i];
            }

            // The outer loop runs over games and the inner over pulse slots, matching the
            // game-major layout.
            for ( int i = 0; i < MAX_GAME; ++i )
            {
                for ( int j = 0; j < PULSES_LOGGED; ++j )
                {
                    arrCASHINPulse[i,j] = metricsDataReader.ReadUInt16();
                    crcSum += arrCASHINPulse[i,j];
                }
            }

            for ( int i = 0; i < MAX_GAME; ++i )
            {
                for ( int j = 0; j < PULSES_LOGGED; ++j )
                {
                    arrCASHOUTPulse[i,j] = metricsDataReader.ReadUInt16();
                    crcSum += arrCASHOUTPulse[i,j];
                }
            }

            for ( int i = 0; i < MAX_GAME; ++i )
            {
                nAccountingReportCount[i] = metricsDataReader.ReadUInt16();
                crcSum += nAccountingReportCount[i];
            }

            for ( int i = 0; i < MAX_GAME; ++i )
            {
                nLossCASHIN[i] = metricsDataReader.ReadUInt16();
                crcSum += nLossCASHIN[i];
            }

            for ( int i = 0; i < MAX_GAME; ++i )
            {
                nLossCASHOUT[i] = metricsDataReader.ReadUInt16();
                crcSum += nLossCASHOUT[i];
            }

            nCommLossCount = metricsDataReader.ReadUInt32(); crcSum +=  nCommLossCount;
            nCumulativeTimeCommLoss_Sec = metricsDataReader.ReadUInt32(); crcSum += nCumulativeTimeCommLoss_Sec;

            for ( int i = 0; i < NUM_COMM_LOSS_TIMES; ++i )
            {
                nTimeCommLoss_Sec[i] = metricsDataReader.ReadUInt32();
                crcSum += nTimeCommLoss_Sec[i];
            }

            nTimeCommLossWriteIndex = metricsDataReader.ReadByte(); crcSum += nTimeCommLossWriteIndex;

            // The cast keeps the low 32 bits in the default unchecked context: a total of
            // 0x1_0000_0005 becomes 5.
            CalculatedCrc = ( uint ) crcSum;
            // The checksum follows every summed field, so it is read last and left out of crcSum.
            nAdditionCRC = metricsDataReader.ReadUInt32();
        }

        /// <summary>
        /// Builds the report from raw metrics bytes plus identity strings supplied by the caller.
        /// It returns false with errorMessage set when the block is too short, uninitialised or
        /// fails the checksum, or when decoding or formatting throws. On success metricsReport
        /// holds the text and errorMessage stays empty.
        /// </summary>
        public static bool CreateMetricsReport(
            List<byte> metricsData,
            string firmwareVersion,
            string deviceSerialNumber,
            string boardSerialNumber,
            string boardRevision,
            DateTime? manufacturingDate,
            out string metricsReport,
            out string errorMessage)
        {
            // Both out strings start empty, so every return path leaves them assigned.
            metricsReport = "";
            errorMessage = "";

            // Make sure device met expectations
            if ( metricsData.Count < NUM_BYTES )
            {
                // Longer input is accepted, and bytes past the block are never read. metricsData
                // must be non-null, because this check runs before the try.
                errorMessage = "Device did not send enough data.";
                return false;
            }

            // Be optimistic
            bool bSuccess = true;

            // Declared outside the try so the finally block can close it on every path, including
            // the early returns below.
            BinaryReader metricsDataReader = null;

            try
            {
                // Create the reader to interpret the metrics data
                metricsDataReader = new BinaryReader( new MemoryStream( metricsData.ToArray() ) );

                // Interpret the memory data
                GameDataMetricsValuesMemoryV1 metricsValues = new GameDataMetricsValuesMemoryV1( metricsDataReader );

                // Verify data version & check CRC
                if ( metricsValues.nLiveValue != GameMetrics.METRICS_VALID_VALUE )
                {
                    // The live marker is tested before the checksum. An uninitialised block
                    // therefore gets this message even if its sum happens to match.
                    errorMessage = "Metrics have not been initialized.";
                    return false;
                }
                else if ( metricsValues.CalculatedCrc != metricsValues.nAdditionCRC )
                {
                    errorMessage = "Metrics CRC did not match calculated CRC.";
                    return false;
                }

                StringBuilder report = new StringBuilder();

                report.Append( "Ultra Hybrid Game Interface Metrics\r\n" );
                // The report date is the local time of generation, formatted with the current
                // culture's month names.
                report.Append( $"{DateTime.Now:MMMM d, yyyy}" ).Append( "\r\n\r\n" );

                // Populate report general info
                report.Append( $"Firmware Version:          {( ( firmwareVersion != "" ) ? firmwareVersion : "N/A" )}\r\n" );
                // As in the line above, only an exactly empty string is replaced with N/A. Any
                // other value, whitespace included, is printed as given.
                report.Append( $"Device Serial Number:      {( ( deviceSerialNumber != "" ) ? deviceSerialNumber : "N/A" )}\r\n" );
                report.Append( $"Board Serial Number:       {( ( boardSerialNumber != "" ) ? boardSerialNumber : "N/A" )}\r\n" );
                report.Append( $"Board Revision:            {( ( boardRevision != "" ) ? boardRevision : "N/A" )}\r\n" );
                // A null manufacturingDate prints N/A. Otherwise it uses the same month-day-year
                // pattern as the report date.
                report.Append( $"Manufacturing Date:        {( manufacturingDate != null ?  ( ( DateTime ) manufacturingDate ).ToString( "MMMM d, yyyy" ) : "N/A" )}\r\n\r\n" );
                report.Append( $"Metrics Version:           {metricsValues.nMetricVersion}\r\n" );
                report.Append( $"Total Power On Seconds:    {metricsValues.nTotalPowerSeconds} ({Utils.MsToDaysHhMmSs( metricsValues.nTotalPowerSeconds ) })\r\n" );
                report.Append( $"Power Cycle Count:         {metricsValues.nPowerUpCount}\r\n" );
                report.Append( $"Maximum Temperature:       {metricsValues.nMaximumTemperature}\r\n" );
                report.Append( $"Minimum Temperature:       {metricsValues.nMinimumTemperature}\r\n" );
                report.Append( $"Comm. loss count:          {metricsValues.nCommLossCount}\r\n" );
                report.Append( $"Total comm. loss seconds:  {metricsValues.nCumulativeTimeCommLoss_Sec} ({Utils.MsToDaysHhMmSs( metricsValues.nCumulativeTimeCommLoss_Sec ) })\r\n" );

                // The heading and the loop both use NUM_COMM_LOSS_TIMES, so all five slots are
                // printed even if fewer losses were logged.
                report.Append( $"\r\nLast {NUM_COMM_LOSS_TIMES} comm. losses (newest to oldest):\r\n" );
                // i only counts iterations, while j walks the circular log backwards from the
                // write index.
                int i = ( int ) NUM_COMM_LOSS_TIMES;
                int j = metricsValues.nTimeCommLossWriteIndex;

                // `i --> 0` parses as `i-- > 0`. It tests 5, 4, 3, 2 and 1, so the body runs five
                // times.
                while ( i --> 0 )
                {
                    // j is decremented before the read because the write index points past the
                    // newest entry. With a write index of 2 the loop reads slots 1, 0, 4, 3, 2;
                    // with 0 it starts at slot 4.
                    j -= 1;
                    if ( j < 0 )
                    {
                        // Wraps to the last slot. A write index of 5 behaves like 0. A write index
                        // of 6 or more gives an out-of-range j on the first read, which throws and
                        // ends in the catch below.
                        j = ( int ) ( NUM_COMM_LOSS_TIMES - 1 );
                    }

                    uint duration = metricsValues.nTimeCommLoss_Sec[j];
                    report.Append( $"- {duration} seconds ({Utils.MsToDaysHhMmSs( duration )})\r\n" );
                }

                // Populate metrics list
                //   Add accounting details for each game index
                for ( int gameIndex = 0; gameIndex < MAX_GAME; ++gameIndex )
                {
                    // Only add to our report info that is present on the device
                    if ( metricsValues.HasAccountingData( gameIndex ) )
                    {
                        // GAME_NAMES is indexed by the same 0-based game slot as the metric
                        // arrays.
                        report.Append( $"\r\n{GameMetrics.GAME_NAMES[gameIndex]} Info:\r\n" );
                        report.Append( $"- Accounting reports:      {metricsValues.nAccountingReportCount[gameIndex]}\r\n" );
                        report.Append( $"- Cash in count:           {metricsValues.nCASHINCount[gameIndex]}\r\n" );
                        report.Append( $"- Cash out count:          {metricsValues.nCASHOUTCount[gameIndex]}\r\n" );
                        report.Append( $"- Max cash in:             {metricsValues.nMaxCASHIN[gameIndex]}\r\n" );
                        report.Append( $"- Max cash out:            {metricsValues.nMaxCASHOUT[gameIndex]}\r\n" );
                        report.Append( $"- Offline cash in count:   {metricsValues.nLossCASHIN[gameIndex]}\r\n" );
                        report.Append( $"- Offline cash out count:  {metricsValues.nLossCASHOUT[gameIndex]}\r\n" );
                        report.Append( $"- Last {PULSES_LOGGED} Cash In Pulses:  " );
                        // Pulses print in stored slot order, separated by commas with none after
                        // the last.
                        for ( int i_pulse = 0; i_pulse < PULSES_LOGGED; ++i_pulse )
                        {
                            report.Append( $"{metricsValues.arrCASHINPulse[ gameIndex, i_pulse ]}" );
                            if ( i_pulse != PULSES_LOGGED - 1 )
                            {
                                report.Append( ", " );
                            }
                        }
                        report.Append( "\r\n" );
                        report.Append( $"- Last {PULSES_LOGGED} Cash Out Pulses: " );
                        for ( int i_pulse = 0; i_pulse < PULSES_LOGGED; ++i_pulse )
                        {
                            report.Append( $"{metricsValues.arrCASHOUTPulse[ gameIndex, i_pulse ]}" );
                            if ( i_pulse != PULSES_LOGGED - 1 )
                            {
                                report.Append( ", " );
                            }
                        }
                        report.Append( "\r\n" );
                    } // If game accounting info exists
                } // For each game in PSAS

                // Set report string
                metricsReport = report.ToString();
            } // Try/catch
            catch ( Exception ex )
            {
                // Any exception from decoding or formatting becomes a false result. metricsReport
                // keeps its empty value, because it is set only after the whole report is built.
                errorMessage = "Error creating report. Exception: " + ex.Message;
                bSuccess = false;
            } // Catch
            finally
            {
                // Clean up
                if ( metricsDataReader != null )
                {
                    // Closing the BinaryReader also closes the MemoryStream it wraps.
                    metricsDataReader.Close();
                }
            } // Finally

            // The validation failures already returned inside the try, so this is true unless the
            // catch ran.
            return bSuccess;
        } // CreateMetricsReport()

        /// <summary>
        /// Returns false for an index outside 0 to MAX_GAME - 1 instead of throwing. Otherwise it
        /// returns true as soon as any counter, maximum or pulse for that game is non-zero, so an
        /// all-zero game slot is left out of the report.
        /// </summary>
        public bool HasAccountingData( int gameIndex )
        {
            if ( ( gameIndex >= 0 ) && ( gameIndex < MAX_GAME ) )
            {
                if ( ( nCASHINCount[gameIndex] != 0 ) ||
                    ( nCASHOUTCount[gameIndex] != 0 ) ||
                    ( nMaxCASHIN[gameIndex] != 0 ) ||
                    ( nMaxCASHOUT[gameIndex] != 0 ) ||
                    ( nAccountingReportCount[gameIndex] != 0 ) ||
                    ( nLossCASHIN[gameIndex] != 0 ) ||
                    ( nLossCASHOUT[gameIndex] != 0 ) )
                {
                    return true;
                }

                // The pulse tables are checked only after every scalar counter has proved to be
                // zero.
                for ( int i_pulse = 0; i_pulse < PULSES_LOGGED; ++i_pulse )
                {
                    if ( ( arrCASHINPulse[gameIndex, i_pulse] != 0 ) || ( arrCASHOUTPulse[gameIndex, i_pulse] != 0 ) )
                    {
                        return true;
                    }
                }
            }

            return false;
        } // HasAccountingData()
    } // struct
} // namespace

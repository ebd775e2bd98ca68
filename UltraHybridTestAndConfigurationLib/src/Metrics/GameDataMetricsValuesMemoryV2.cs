/*
 * Decodes a 378-byte device metrics block and formats it as a plain-text report laid out like the
 * one from GameDataMetricsValuesMemoryV1. Up to the stored checksum the byte layout is the same as
 * that struct's, except that the two per-game maximum arrays are reserved here and left out of the
 * report. After the checksum it adds one power-on timestamp per comm-loss slot.
 * CreateMetricsReport checks length, live marker and checksum before writing anything. It then
 * pairs each comm-loss duration with its timestamp in CommLossEventV2 and orders the history by
 * timestamp instead of walking the write index.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UltraHybridTestAndConfigurationLib.Metrics
{
    /// <summary>
    /// Fields are declared in the same order as they sit in the byte block, and each value is
    /// decoded little-endian. The checksum is not the final field: five timestamps follow it.
    /// </summary>
    internal struct GameDataMetricsValuesMemoryV2
    {
        public const uint MAX_GAME = 5;
        public const uint PULSES_LOGGED = 10;
        public const uint NUM_COMM_LOSS_TIMES = 5;
        /// <summary>
        /// 378 is the 358 bytes of the GameDataMetricsValuesMemoryV1 layout plus 20 for the five
        /// trailing uint timestamps.
        /// </summary>
        public const uint NUM_BYTES = 378;

        // Update at every startup
        public readonly byte nMetricVersion;
        /// <summary>
        /// Must equal GameMetrics.METRICS_VALID_VALUE, or the report is refused as uninitialised.
        /// </summary>
        public readonly ushort nLiveValue; // valid metrics 0x4321 at reset
        public readonly uint nTotalPowerSeconds;
        public readonly uint nPowerUpCount;
        public readonly short nMaximumTemperature;
        public readonly short nMinimumTemperature;

        public readonly uint[] nCASHINCount;
        public readonly uint[] nCASHOUTCount;
        /// <summary>
        /// These take the byte positions used for the per-game maximums in
        /// GameDataMetricsValuesMemoryV1. They are read and summed into the checksum, but neither
        /// reported nor used by HasAccountingData.
        /// </summary>
        public readonly uint[] Reserved1;
        public readonly uint[] Reserved2;
        public readonly ushort[,] arrCASHINPulse;
        public readonly ushort[,] arrCASHOUTPulse;

        public readonly ushort[] nAccountingReportCount;
        public readonly ushort[] nLossCASHIN;
        public readonly ushort[] nLossCASHOUT;

        public readonly uint nCommLossCount;
        public readonly uint nCumulativeTimeCommLoss_Sec;
        /// <summary>
        /// Durations of the last NUM_COMM_LOSS_TIMES comm losses. Slot i here and slot i of
        /// nTotalPowerSecondsAtCommLoss describe the same event.
        /// </summary>
        public readonly uint[] nTimeCommLoss_Sec;
        /// <summary>
        /// Still decoded and checksummed, but the report orders events by timestamp and does not
        /// use this index.
        /// </summary>
        public readonly byte nTimeCommLossWriteIndex;

        /// <summary>
        /// Stored checksum. It is excluded from the sum, while the timestamps that follow it are
        /// included.
        /// </summary>
        public readonly uint nAdditionCRC;
        /// <summary>
        /// Power-on seconds at which each logged comm loss happened. The report sorts on these
        /// values.
        /// </summary>
        public readonly uint[] nTotalPowerSecondsAtCommLoss;

        public readonly uint CalculatedCrc;

        /// <summary>
        /// Consumes exactly NUM_BYTES bytes, and a shorter stream makes a read throw.
        /// CreateMetricsReport avoids that by checking the length first.
        /// </summary>
        public GameDataMetricsValuesMemoryV2(BinaryReader metricsDataReader)
        {
            nCASHINCount = new uint[MAX_GAME];
            nCASHOUTCount = new uint[MAX_GAME];
            Reserved1 = new uint[MAX_GAME];
            Reserved2 = new uint[MAX_GAME];
            arrCASHINPulse = new ushort[MAX_GAME, PULSES_LOGGED];
            arrCASHOUTPulse = new ushort[MAX_GAME, PULSES_LOGGED];
            nAccountingReportCount = new ushort[MAX_GAME];
            nLossCASHIN = new ushort[MAX_GAME];
            nLossCASHOUT = new ushort[MAX_GAME];
            nTimeCommLoss_Sec = new uint[NUM_COMM_LOSS_TIMES];
            nTotalPowerSecondsAtCommLoss = new uint[NUM_COMM_LOSS_TIMES];

            // A long accumulator lets about 150 values of up to 32 bits be summed without overflow
            // before the final truncation.
            long crcSum = 0;

            nMetricVersion = metricsDataReader.ReadByte(); crcSum += nMetricVersion;
            nLiveValue = metricsDataReader.ReadUInt16(); crcSum += nLiveValue;
            nTotalPowerSeconds = metricsDataReader.ReadUInt32(); crcSum += nTotalPowerSeconds;
            nPowerUpCount = metricsDataReader.ReadUInt32(); crcSum += nPowerUpCount;
            // Temperatures are signed, so a negative reading subtracts from the sum.
            nMaximumTemperature = metricsDataReader.ReadInt16(); crcSum += nMaximumTemperature;
            nMinimumTemperature = metricsDataReader.ReadInt16(); crcSum += nMinimumTemperature;

            for (int i = 0; i < MAX_GAME; ++i)
            {
                nCASHINCount[i] = metricsDataReader.ReadUInt32();
                crcSum += nCASHINCount[i];
            }

            for (int i = 0; i < MAX_GAME; ++i)
            {
                nCASHOUTCount[i] = metricsDataReader.ReadUInt32();
                crcSum += nCASHOUTCount[i];
            }

            // The reserved words still count towards the checksum. Skipping these reads would
            // misalign every later field and change the sum.
            for (int i = 0; i < MAX_GAME; ++i)
            {
                Reserved1[i] = metricsDataReader.ReadUInt32();
                crcSum += Reserved1[i];
            }

            for (int i = 0; i < MAX_GAME; ++i)
            {
                Reserved2[i] = metricsDataReader.ReadUInt32();
                crcSum += Reserved2[i];
            }

            // Game-major order: ten pulses for game 0, then ten for game 1, up to game 4.
            for (int i = 0; i < MAX_GAME; ++i)
            {
                for (int j = 0; j < PULSES_LOGGED; ++j)
                {
                    arrCASHINPulse[i, j] = metricsDataReader.ReadUInt16();
                    crcSum += arrCASHINPulse[i, j];
                }
            }

            for (int i = 0; i < MAX_GAME; ++i)
            {
                for (int j = 0; j < PULSES_LOGGED; ++j)
                {
                    arrCASHOUTPulse[i, j] = metricsDataReader.ReadUInt16();
                    crcSum += arrCASHOUTPulse[i, j];
                }
            }

            for (int i = 0; i < MAX_GAME; ++i)
            {
                nAccountingReportCount[i] = metricsDataReader.ReadUInt16();
                crcSum += nAccountingReportCount[i];
            }

            for (int i = 0; i < MAX_GAME; ++i)
            {
                nLossCASHIN[i] = metricsDataReader.ReadUInt16();
                crcSum += nLossCASHIN[i];
            }

            for (int i = 0; i < MAX_GAME; ++i)
            {
                nLossCASHOUT[i] = metricsDataReader.ReadUInt16();
                crcSum += nLossCASHOUT[i];
            }

            nCommLossCount = metricsDataReader.ReadUInt32(); crcSum += nCommLossCount;
            nCumulativeTimeCommLoss_Sec = metricsDataReader.ReadUInt32(); crcSum += nCumulativeTimeCommLoss_Sec;

            for (int i = 0; i < NUM_COMM_LOSS_TIMES; ++i)
            {
                nTimeCommLoss_Sec[i] = metricsDataReader.ReadUInt32();
                crcSum += nTimeCommLoss_Sec[i];
            }

            nTimeCommLossWriteIndex = metricsDataReader.ReadByte(); crcSum += nTimeCommLossWriteIndex;

            // Read at its fixed offset in the middle of the stream and not added to crcSum. Moving
            // this read after the loop below would shift both the checksum and the timestamps by
            // four bytes.
            nAdditionCRC = metricsDataReader.ReadUInt32();

            // The timestamps come after the checksum in memory but are still part of the summed
            // data.
            for (int i = 0; i < NUM_COMM_LOSS_TIMES; ++i)
            {
                nTotalPowerSecondsAtCommLoss[i] = metricsDataReader.ReadUInt32();
                crcSum += nTotalPowerSecondsAtCommLoss[i];
            }

            // Keeps only the low 32 bits: a total of 0x1_0000_0003 compares as 3.
            CalculatedCrc = (uint)crcSum;
        }

        /// <summary>
        /// Validates the raw bytes and builds the report. It returns false with errorMessage set on
        /// short input, a wrong live marker, a checksum mismatch, or an exception while decoding or
        /// formatting. On success metricsReport holds the text.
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
            // Both out strings are assigned up front, so the early returns leave them defined.
            metricsReport = "";
            errorMessage = "";

            // Make sure device met expectations
            if (metricsData.Count < NUM_BYTES)
            {
                // Surplus bytes beyond NUM_BYTES are accepted and ignored. metricsData must not be
                // null, since this check sits outside the try.
                errorMessage = "Device did not send enough data.";
                return false;
            }

            // Be optimistic
            bool bSuccess = true;

            // Kept outside the try so the finally block can close it even when a validation check
            // returns early.
            BinaryReader metricsDataReader = null;
            try
            {
                // Create the reader to interpret the metrics data
                metricsDataReader = new BinaryReader(new MemoryStream(metricsData.ToArray()));

                // Interpret the memory data
                GameDataMetricsValuesMemoryV2 metricsValues = new GameDataMetricsValuesMemoryV2(metricsDataReader);

                // Verify data version & check CRC
                if (metricsValues.nLiveValue != GameMetrics.METRICS_VALID_VALUE)
                {
                    // The live marker is tested first, so an uninitialised block gets this message
                    // regardless of its checksum.
                    errorMessage = "Metrics have not been initialized.";
                    return false;
                }
                else if (metricsValues.CalculatedCrc != metricsValues.nAdditionCRC)
                {
                    errorMessage = "Metrics CRC did not match calculated CRC.";
                    return false;
                }

                StringBuilder report = new StringBuilder();

                report.Append("Ultra Hybrid Game Interface Metrics\r\n");
                // Generation date in local time, formatted with the current culture.
                report.Append($"{DateTime.Now:MMMM d, yyyy}").Append("\r\n\r\n");

                // Populate report general info
                report.Append($"Firmware Version:          {((firmwareVersion != "") ? firmwareVersion : "N/A")}\r\n");
                // Only an exactly empty identity string is replaced with N/A; other values print
                // unchanged.
                report.Append($"Device Serial Number:      {((deviceSerialNumber != "") ? deviceSerialNumber : "N/A")}\r\n");
                report.Append($"Board Serial Number:       {((boardSerialNumber != "") ? boardSerialNumber : "N/A")}\r\n");
                report.Append($"Board Revision:            {((boardRevision != "") ? boardRevision : "N/A")}\r\n");
                // A null manufacturing date prints N/A.
                report.Append($"Manufacturing Date:        {(manufacturingDate != null ? ((DateTime)manufacturingDate).ToString("MMMM d, yyyy") : "N/A")}\r\n\r\n");
                report.Append($"Metrics Version:           {metricsValues.nMetricVersion}\r\n");
                report.Append($"Total Power On Seconds:    {metricsValues.nTotalPowerSeconds} ({Utils.MsToDaysHhMmSs(metricsValues.nTotalPowerSeconds)})\r\n");
                report.Append($"Power Cycle Count:         {metricsValues.nPowerUpCount}\r\n");
                report.Append($"Maximum Temperature:       {metricsValues.nMaximumTemperature}\r\n");
                report.Append($"Minimum Temperature:       {metricsValues.nMinimumTemperature}\r\n");
                report.Append($"Comm. loss count:          {metricsValues.nCommLossCount}\r\n");
                report.Append($"Total comm. loss seconds:  {metricsValues.nCumulativeTimeCommLoss_Sec} ({Utils.MsToDaysHhMmSs(metricsValues.nCumulativeTimeCommLoss_Sec)})\r\n");

                // Always lists NUM_COMM_LOSS_TIMES entries, including slots that may never have
                // been written.
                report.Append($"\r\nLast {NUM_COMM_LOSS_TIMES} comm. losses (newest to oldest):\r\n");

                // Each event pairs slot i of the duration array with slot i of the timestamp
                // array, so sorting keeps the two together.
                var commLossEvents = new List<CommLossEventV2>();
                for (int i = 0; i < NUM_COMM_LOSS_TIMES; ++i)
                {
                    commLossEvents.Add(new CommLossEventV2(
                        metricsValues.nTimeCommLoss_Sec[i],
                        metricsValues.nTotalPowerSecondsAtCommLoss[i]
                    ));
                }

                // Sorting by timestamp with larger values first puts the newest loss on top:
                // timestamps 100, 400 and 250 come out as 400, 250, 100. List.Sort is not stable,
                // so events with equal timestamps, such as several zero slots, may appear in any
                // order.
                commLossEvents.Sort((a, b) => b.Timestamp.CompareTo(a.Timestamp));

                foreach (var e in commLossEvents)
                {
                    report.Append($"- {e.Duration} seconds ({Utils.MsToDaysHhMmSs(e.Duration)}) at time {Utils.MsToDaysHhMmSs(e.Timestamp)}\r\n");
                }

                // Populate metrics list
                //   Add accounting details for each game index
                for (int gameIndex = 0; gameIndex < MAX_GAME; ++gameIndex)
                {
                    // Only add to our report info that is present on the device
                    if (metricsValues.HasAccountingData(gameIndex))
                    {
                        // GAME_NAMES is indexed by the same 0-based game slot as the metric
                        // arrays.
                        report.Append($"\r\n{GameMetrics.GAME_NAMES[gameIndex]} Info:\r\n");
                        report.Append($"- Accounting reports:      {metricsValues.nAccountingReportCount[gameIndex]}\r\n");
                        report.Append($"- Cash in count:           {metricsValues.nCASHINCount[gameIndex]}\r\n");
                        report.Append($"- Cash out count:          {metricsValues.nCASHOUTCount[gameIndex]}\r\n");
                        // The reserved arrays have no report lines, so the offline counts follow
                        // the cash out count directly.
                        report.Append($"- Offline cash in count:   {metricsValues.nLossCASHIN[gameIndex]}\r\n");
                        report.Append($"- Offline cash out count:  {metricsValues.nLossCASHOUT[gameIndex]}\r\n");
                        report.Append($"- Last {PULSES_LOGGED} Cash In Pulses:  ");
                        // Slots print in stored order, separated by commas with none after the
                        // last.
                        for (int i_pulse = 0; i_pulse < PULSES_LOGGED; ++i_pulse)
                        {
                            report.Append($"{metricsValues.arrCASHINPulse[gameIndex, i_pulse]}");
                            if (i_pulse != PULSES_LOGGED - 1)
                            {
                                report.Append(", ");
                            }
                        }
                        report.Append("\r\n");
                        report.Append($"- Last {PULSES_LOGGED} Cash Out Pulses: ");
                        for (int i_pulse = 0; i_pulse < PULSES_LOGGED; ++i_pulse)
                        {
                            report.Append($"{metricsValues.arrCASHOUTPulse[gameIndex, i_pulse]}");
                            if (i_pulse != PULSES_LOGGED - 1)
                            {
                                report.Append(", ");
                            }
                        }
                        report.Append("\r\n");
                    } // If game accounting info exists
                } // For each game in PSAS

                // Set report string
                metricsReport = report.ToString();
            } // Try/catch
            catch (Exception ex)
            {
                // Exceptions from decoding or formatting become a false result. metricsReport
                // stays empty, because it is assigned only after the whole report is built.
                errorMessage = "Error creating report. Exception: " + ex.Message;
                bSuccess = false;
            } // Catch
            finally
            {
                // Clean up
                if (metricsDataReader != null)
                {
                    // Closing the BinaryReader also closes the MemoryStream it wraps.
                    metricsDataReader.Close();
                }
            } // Finally

            // Validation failures already returned inside the try, so this is true unless the
            // catch ran.
            return bSuccess;
        } // CreateMetricsReport()

        /// <summary>
        /// Returns false for indexes outside 0 to MAX_GAME - 1. Otherwise it is true if any counter
        /// or pulse for the game is non-zero. Reserved1 and Reserved2 are ignored, so a game whose
        /// only non-zero data is reserved is left out of the report.
        /// </summary>
        public bool HasAccountingData(int gameIndex)
        {
            if ((gameIndex >= 0) && (gameIndex < MAX_GAME))
            {
                if ((nCASHINCount[gameIndex] != 0) ||
                    (nCASHOUTCount[gameIndex] != 0) ||
                    (nAccountingReportCount[gameIndex] != 0) ||
                    (nLossCASHIN[gameIndex] != 0) ||
                    (nLossCASHOUT[gameIndex] != 0))
                {
                    return true;
                }

                // The pulses are examined only when all scalar counters are zero.
                for (int i_pulse = 0; i_pulse < PULSES_LOGGED; ++i_pulse)
                {
                    if ((arrCASHINPulse[gameIndex, i_pulse] != 0) || (arrCASHOUTPulse[gameIndex, i_pulse] != 0))
                    {
                        return true;
                    }
                }
            }

            return false;
        } // HasAccountingData()
    } // struct

    /// <summary>
    /// Pairs one comm-loss duration with the power-on time at which it was logged, so the two can
    /// be sorted as a unit.
    /// </summary>
    internal struct CommLossEventV2
    {
        public uint Duration;
        /// <summary>
        /// Copied from nTotalPowerSecondsAtCommLoss and used as the sort key for the report.
        /// </summary>
        public uint Timestamp;

        public CommLossEventV2(uint duration, uint timestamp)
        {
            Duration = duration;
            Timestamp = timestamp;
        }
    }
} // namespace

/*
 * Parses and reports a version-1 host metrics block. The constructor reads header counters,
 * per-key and per-report counts and then 26 fixed-size game records from a BinaryReader, adding
 * each value into a checksum. The stored sum sits in the last four bytes. CreateMetricsReport
 * checks the length, the live marker shared with GameMetrics and the checksum, then formats the
 * header, keypad counts, report counts and each used game entry. The labels come from HostMetrics
 * arrays indexed in parallel with the count arrays.
 */
namespace UltraHybridTestAndConfigurationLib.Metrics;

using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Holds a duration together with the timestamp at which it was recorded, in the same shape as
/// CommLossEventV3.
/// </summary>
internal struct CommLossEvent
{
    public uint Duration;
    public uint Timestamp;

    public CommLossEvent(uint duration, uint timestamp)
    {
        this.Duration = duration;
        this.Timestamp = timestamp;
    }
}

/// <summary>
/// Version-1 host metrics image; the fields only line up with the data through the constructor's
/// read order.
/// </summary>
internal struct HostDataMetricsValuesMemoryV1
{
    /// <summary>
    /// The number of keys in the host metrics.
    /// </summary>
    public const int NUM_KEYS = 16;

    /// <summary>
    /// The number of reports in the host metrics.
    /// </summary>
    public const int NUM_REPORTS = 4;

    /// <summary>
    /// The number of game entries available.
    /// </summary>
    public const int NUM_GAME_ENTRIES = 26;
    /// <summary>
    /// Sum of what the constructor reads: 17 header bytes, 64 for key counts, 8 for report counts,
    /// 26 records of 23 bytes (598) and the 4-byte stored sum, giving 691.
    /// </summary>
    public const uint NUM_BYTES = 691;

    public readonly byte nMetricVersion;

    /// <summary>
    /// 2 bytes
    /// </summary>
    public readonly ushort nLiveValue;

    public readonly uint nTotalPowerSeconds;
    public readonly uint nPowerUpCount;
    public readonly short nMaximumTemperature;
    public readonly short nMinimumTemperature;

    /// <summary>
    /// The lifetime key turn count.
    /// </summary>
    public readonly ushort nKeyTurnCount;

    /// <summary>
    /// One count per key, printed beside the label at the same index of
    /// HostMetrics.KEYPAD_BUTTON_LABELS.
    /// </summary>
    public readonly uint[] arrKeyPressCount;
    /// <summary>
    /// One count per report type, printed beside the name at the same index of
    /// HostMetrics.REPORT_NAMES.
    /// </summary>
    public readonly ushort[] arrReportsCount;

    /// <summary>
    /// 26 records read back to back. The report skips index 0 and any record whose Used byte is 0.
    /// </summary>
    public readonly DataMetricGameValuesMemory[] GameValues;

    /// <summary>
    /// The last four bytes of the block, read after every summed field, so it is not part of its
    /// own total.
    /// </summary>
    public readonly uint nAdditionCRC;

    /// <summary>
    /// Built during parsing rather than read, and compared with nAdditionCRC by the report.
    /// </summary>
    public readonly uint CalculatedCrc;

    /// <summary>
    /// Initializes a new instance of the <see cref="HostDataMetricsValuesMemoryV1"/> struct.
    /// </summary>
    /// <param name="metricsDataReader">The metrics data in the form of a BinaryReader</param>
    public HostDataMetricsValuesMemoryV1(BinaryReader metricsDataReader)
    {
        this.arrKeyPressCount = new uint[NUM_KEYS];
        this.arrReportsCount = new ushort[NUM_REPORTS];
        this.GameValues = new DataMetricGameValuesMemory[NUM_GAME_ENTRIES];

        // A long keeps the total from wrapping while values are added. The signed temperatures can
        // lower it, so a minimum of -3 subtracts 3.
        long calculatedCRC = 0;

        this.nMetricVersion = metricsDataReader.ReadByte();
        calculatedCRC += this.nMetricVersion;
        this.nLiveValue = metricsDataReader.ReadUInt16();
        calculatedCRC += this.nLiveValue;
        this.nTotalPowerSeconds = metricsDataReader.ReadUInt32();
        calculatedCRC += this.nTotalPowerSeconds;
        this.nPowerUpCount = metricsDataReader.ReadUInt32();
        calculatedCRC += this.nPowerUpCount;
        this.nMaximumTemperature = metricsDataReader.ReadInt16();
        calculatedCRC += this.nMaximumTemperature;
        this.nMinimumTemperature = metricsDataReader.ReadInt16();
        calculatedCRC += this.nMinimumTemperature;
        this.nKeyTurnCount = metricsDataReader.ReadUInt16();
        calculatedCRC += this.nKeyTurnCount;

        for (int index = 0; index < NUM_KEYS; index++)
        {
            this.arrKeyPressCount[index] = metricsDataReader.ReadUInt32();
            calculatedCRC += this.arrKeyPressCount[index];
        }

        for (int index = 0; index < NUM_REPORTS; index++)
        {
            this.arrReportsCount[index] = metricsDataReader.ReadUInt16();
            calculatedCRC += this.arrReportsCount[index];
        }

        // Fill in the game values.
        for (int game = 0; game < NUM_GAME_ENTRIES; game++)
        {
            // Each record consumes its own 23 bytes. All seven of its fields are then added, the
            // Used flag included, so a record with Used = 1 and all counts 0 adds 1.
            this.GameValues[game] = new DataMetricGameValuesMemory(metricsDataReader);
            calculatedCRC += this.GameValues[game].Used;
            calculatedCRC += this.GameValues[game].nCASHINCount;
            calculatedCRC += this.GameValues[game].nCASHOUTCount;
            calculatedCRC += this.GameValues[game].nMaxCASHIN;
            calculatedCRC += this.GameValues[game].nMaxCASHOUT;
            calculatedCRC += this.GameValues[game].nAccountingReportCount;
            calculatedCRC += this.GameValues[game].nCommunicationLossCount;
        }

        // Trimmed to the low 32 bits before the stored sum is read, so a total of 0x2_0000_0010
        // becomes 0x10.
        this.CalculatedCrc = (uint)calculatedCRC; // Allow overflow

        // Read last, at offset 687 from the start of the block.
        this.nAdditionCRC = metricsDataReader.ReadUInt32();
    }

    /// <summary>
    /// Struct holding the values for the game metrics.
    /// </summary>
    public struct DataMetricGameValuesMemory
    {
        /// <summary>
        /// One byte for Used, four 4-byte counts, 2 bytes for the report count and 4 for the loss
        /// count give 23, matching the reads below.
        /// </summary>
        public const uint NUM_BYTES = 23;

        public readonly byte Used;

        /// <summary>
        /// The total cash in credits.
        /// </summary>
        public readonly uint nCASHINCount;

        /// <summary>
        /// The total cash out credits.
        /// </summary>
        public readonly uint nCASHOUTCount;
        public readonly uint nMaxCASHIN;
        public readonly uint nMaxCASHOUT;

        /// <summary>
        /// The number of accounting reports generated.
        /// </summary>
        public readonly ushort nAccountingReportCount;

        /// <summary>
        /// The total number of communication loss events.
        /// </summary>
        public readonly uint nCommunicationLossCount;

        /// <summary>
        /// Reads its fields in storage order from the shared reader, leaving the reader positioned
        /// at the next record.
        /// </summary>
        public DataMetricGameValuesMemory(BinaryReader metricsDataReader)
        {
            this.Used = metricsDataReader.ReadByte();
            this.nCASHINCount = metricsDataReader.ReadUInt32();
            this.nCASHOUTCount = metricsDataReader.ReadUInt32();
            this.nMaxCASHIN = metricsDataReader.ReadUInt32();
            this.nMaxCASHOUT = metricsDataReader.ReadUInt32();
            this.nAccountingReportCount = metricsDataReader.ReadUInt16();
            this.nCommunicationLossCount = metricsDataReader.ReadUInt32();
        }
    }

    /// <summary>
    /// Returns true with the report, or false with errorMessage set and metricsReport empty. It
    /// checks the length against 691, then the live marker, then the checksum, before any text is
    /// built. Bytes past 691 are ignored.
    /// </summary>
    public static bool CreateMetricsReport(List<byte> metricsData, string firmwareVersion, string deviceSerialNumber, string boardSerialNumber, string boardRevision, DateTime? manufacturingDate, out string metricsReport, out string errorMessage)
    {
        metricsReport = "";
        errorMessage = "";
        // Short input is rejected here so that parsing cannot run off the end of the stream.
        if (metricsData.Count < NUM_BYTES)
        {
            errorMessage = "Device did not send enough data.";
            return false;
        }

        bool result = true;
        BinaryReader? metricsDataReader = null;
        try
        {
            // The finally block closes this reader on every path, including the two early returns
            // below.
            metricsDataReader = new BinaryReader(new MemoryStream(metricsData.ToArray()));

            HostDataMetricsValuesMemoryV1 metricsDataValues = new HostDataMetricsValuesMemoryV1(metricsDataReader);
            if (metricsDataValues.nLiveValue != GameMetrics.METRICS_VALID_VALUE)
            {
                errorMessage = "Metrics have not been initialized.";
                return false;
            }

            if (metricsDataValues.CalculatedCrc != metricsDataValues.nAdditionCRC)
            {
                errorMessage = "Metrics CRC did not match calculated CRC.";
                return false;
            }

            StringBuilder report = new();
            report.Append("Ultra Hybrid Host Metrics\r\n");
            report.Append(DateTime.Now.ToString("MMMM d, yyyy")).Append("\r\n\r\n");
            report.Append($"Firmware Version:       {(firmwareVersion != "" ? firmwareVersion : "N/A")}\r\n");
            report.Append($"Device Serial Number:   {(deviceSerialNumber != "" ? deviceSerialNumber : "N/A")}\r\n");
            report.Append($"Board Serial Number:    {(boardSerialNumber != "" ? boardSerialNumber : "N/A")}\r\n");
            report.Append($"Board Revision:         {(boardRevision != "" ? boardRevision : "N/A")}\r\n");
            report.Append($"Manufacturing Date:     {(manufacturingDate != null ? manufacturingDate.Value.ToString("MMMM d, yyyy") : "N/A")}\r\n\r\n");

            report.Append($"Metrics Version:        {metricsDataValues.nMetricVersion}\r\n");
            report.Append($"Total Power On Seconds: {metricsDataValues.nTotalPowerSeconds} ({Utils.MsToDaysHhMmSs(metricsDataValues.nTotalPowerSeconds)})\r\n");
            report.Append($"Power Cycle Count:      {metricsDataValues.nPowerUpCount}\r\n");
            report.Append($"Maximum Temperature:    {metricsDataValues.nMaximumTemperature}\r\n");
            report.Append($"Minimum Temperature:    {metricsDataValues.nMinimumTemperature}\r\n");
            report.Append($"Key Turn Count:         {metricsDataValues.nKeyTurnCount}\r\n");

            report.Append("\r\nKeypad Button Press Counts:\r\n");
            for (int keyIndex = 0; keyIndex < NUM_KEYS; keyIndex++)
            {
                // The label and the count share keyIndex. A label array shorter than 16 entries
                // would throw, and the catch below turns that into false.
                report.Append($"- {HostMetrics.KEYPAD_BUTTON_LABELS[keyIndex]} {metricsDataValues.arrKeyPressCount[keyIndex]}\r\n");
            }

            report.Append("\r\nReport Counts:\r\n");
            for (int reportType = 0; reportType < NUM_REPORTS; reportType++)
            {
                report.Append($"- {HostMetrics.REPORT_NAMES[reportType]} {metricsDataValues.arrReportsCount[reportType]}\r\n");
            }

            // Game Entries
            for (int i = 1; i < NUM_GAME_ENTRIES; i++)
            {
                if (metricsDataValues.GameValues[i].Used != 0)
                {
                    report.Append($"\r\nGame {i} Info:\r\n");
                    report.Append($"- Cash in count:        {metricsDataValues.GameValues[i].nCASHINCount}\r\n");
                    report.Append($"- Cash out count:       {metricsDataValues.GameValues[i].nCASHOUTCount}\r\n");
                    report.Append($"- Max cash in:          {metricsDataValues.GameValues[i].nMaxCASHIN}\r\n");
                    report.Append($"- Max cash out:         {metricsDataValues.GameValues[i].nMaxCASHOUT}\r\n");
                    report.Append($"- Accounting reports:   {metricsDataValues.GameValues[i].nAccountingReportCount}\r\n");
                    report.Append($"- Comm. loss count:     {metricsDataValues.GameValues[i].nCommunicationLossCount}\r\n");
                }
            }

            metricsReport = report.ToString();
        }
        catch (Exception ex)
        {
            // Any exception during parsing or formatting becomes false with its message, and
            // metricsReport stays empty.
            errorMessage = "Error creating report. Exception: " + ex.Message;
            result = false;
        }
        finally
        {
            if (metricsDataReader != null)
            {
                metricsDataReader.Close();
            }
        }

        return result;
    }
}

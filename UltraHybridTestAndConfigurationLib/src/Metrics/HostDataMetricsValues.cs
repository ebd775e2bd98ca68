/*
 * Decodes the host's stored metrics block into typed fields and renders it as a plain-text report,
 * in two layouts that differ only in the per-game entry. Each layout's constructor reads fields in
 * stored order from a little-endian BinaryReader, adds every value into a running sum, and reads
 * the stored checksum last. Each layout's static CreateMetricsReport checks the byte count,
 * requires the live marker and a matching sum, and only then formats the header, key, report and
 * game sections. Any exception during parsing or formatting becomes an error message instead of
 * escaping.
 */
using System.Text;

namespace UltraHybridTestAndConfigurationLib.Metrics
{
  /// <summary>
  /// Layout parsed for metrics version 2; field order here is the byte order in storage, so
  /// reordering or retyping a field shifts every read after it.
  /// </summary>
  internal struct HostDataMetricsValuesMemoryV2
  {
    public const int NUM_KEYS = 16;
    public const int NUM_REPORTS = 4;
    public const int NUM_GAME_ENTRIES = 26;

    /// <summary>
    /// 17 header bytes (1 + 2 + 4 + 4 + 2 + 2 + 2), 16 × 4 key counts, 4 × 2 report counts, 26 × 23
    /// game entries and a 4-byte checksum: 17 + 64 + 8 + 598 + 4 = 691.
    /// </summary>
    public const uint NUM_BYTES = 691;

    public readonly byte nMetricVersion;        // Version number of this data structure.
    public readonly ushort nLiveValue;          // Used to validate the FRAM holds valid metrics data.
    public readonly uint nTotalPowerSeconds;    // How many seconds has the device been powered up at this location.
    public readonly uint nPowerUpCount;         // How many times has the device been powered up.
    public readonly short nMaximumTemperature;  // Maximum temperature of the device.
    public readonly short nMinimumTemperature;  // Temperature of the device.
    public readonly ushort nKeyTurnCount;       // Number of times the key switch has been turned.
    public readonly uint[] arrKeyPressCount;
    public readonly ushort[] arrReportsCount;
    public readonly DataMetricGameValuesMemory[] GameValues;
    public readonly uint nAdditionCRC;  // Checksum of CRC.
    /// <summary>
    /// Not stored on the device: this is the sum recomputed while parsing, compared with
    /// nAdditionCRC to accept the block.
    /// </summary>
    public readonly uint CalculatedCrc;  // Checksum of CRC.

    /// <summary>
    /// Consumes exactly 691 bytes from the reader's current position; a shorter stream makes
    /// BinaryReader throw EndOfStreamException.
    /// </summary>
    public HostDataMetricsValuesMemoryV2(BinaryReader metricsDataReader)
    {
      this.arrKeyPressCount = new uint[HostDataMetricsValuesMemoryV2.NUM_KEYS];
      this.arrReportsCount = new ushort[HostDataMetricsValuesMemoryV2.NUM_REPORTS];
      this.GameValues = new DataMetricGameValuesMemory[HostDataMetricsValuesMemoryV2.NUM_GAME_ENTRIES];

      // Accumulated in a long so the running total of the 209 fields read before the checksum
      // can't overflow before the final cast.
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
      // Temperatures are signed, so a reading of -10 subtracts 10 from the sum rather than adding
      // 65526.
      calculatedCRC += this.nMaximumTemperature;
      this.nMinimumTemperature = metricsDataReader.ReadInt16();
      calculatedCRC += this.nMinimumTemperature;
      this.nKeyTurnCount = metricsDataReader.ReadUInt16();
      calculatedCRC += this.nKeyTurnCount;
      for (int i = 0; i < HostDataMetricsValuesMemoryV2.NUM_KEYS; i++)
      {
        this.arrKeyPressCount[i] = metricsDataReader.ReadUInt32();
        calculatedCRC += this.arrKeyPressCount[i];
      }
      for (int i = 0; i < HostDataMetricsValuesMemoryV2.NUM_REPORTS; i++)
      {
        this.arrReportsCount[i]= metricsDataReader.ReadUInt16();
        calculatedCRC += this.arrReportsCount[i];
      }
      for (int i = 0; i < HostDataMetricsValuesMemoryV2.NUM_GAME_ENTRIES; i++)
      {
        // Each entry consumes 23 bytes, and all seven of its fields, the reserved ones included,
        // feed the sum.
        this.GameValues[i] = new DataMetricGameValuesMemory(metricsDataReader);
        calculatedCRC += this.GameValues[i].Used;
        calculatedCRC += this.GameValues[i].nCASHINCount;
        calculatedCRC += this.GameValues[i].nCASHOUTCount;
        calculatedCRC += this.GameValues[i].Reserved1;
        calculatedCRC += this.GameValues[i].Reserved2;
        calculatedCRC += this.GameValues[i].nAccountingReportCount;
        calculatedCRC += this.GameValues[i].nCommunicationLossCount;
      }

      // The cast keeps the low 32 bits in the default unchecked context; e.g. a total of
      // 4,294,967,301 becomes 5.
      this.CalculatedCrc = (uint)calculatedCRC;
      // Read after the sum so it is excluded from it; this last 4-byte field brings the block to
      // 691 bytes.
      this.nAdditionCRC = metricsDataReader.ReadUInt32();
    }

    /// <summary>
    /// Takes raw metrics bytes plus identification strings and returns true with the report text,
    /// or false with errorMessage set and metricsReport left empty.
    /// </summary>
    public static bool CreateMetricsReport(List<byte> metricsData, string firmwareVersion, string deviceSerialNumber, string boardSerialNumber, string boardRevision, DateTime? manufacturingDate, out string metricsReport, out string errorMessage)
    {
      metricsReport = "";
      errorMessage = "";

      // Only a minimum is enforced: a longer buffer parses its first 691 bytes and ignores the
      // rest.
      if (metricsData.Count < NUM_BYTES)
      {
        errorMessage = "Device did not send enough data.";
        return false;
      }

      bool success = true;
      BinaryReader metricsDataReader = null;
      try
      {
        metricsDataReader = new BinaryReader(new MemoryStream(metricsData.ToArray()));

        HostDataMetricsValuesMemoryV2 metricsDataValues = new HostDataMetricsValuesMemoryV2(metricsDataReader);
        // The live marker is checked before the sum, so an uninitialized block reports that rather
        // than a checksum mismatch.
        if (metricsDataValues.nLiveValue != HostMetrics.METRICS_VALID_VALUE)
        {
          errorMessage = "Metrics have not been initialized.";
          // Returning from inside try still runs the finally block, so the reader is closed on
          // every path.
          return false;
        }

        if (metricsDataValues.CalculatedCrc != metricsDataValues.nAdditionCRC)
        {
          errorMessage = "Metrics CRC did not match calculated CRC.";
          return false;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("Ultra Hybrid Host Metrics\r\n");
        // The report date is the local date at generation time, with month names from the current
        // culture.
        sb.Append(DateTime.Now.ToString("MMMM d, yyyy")).Append("\r\n\r\n");
        // An empty string prints as N/A; the manufacturing date prints N/A when it is null.
        sb.Append(string.Format("Firmware Version:       {0}\r\n", (firmwareVersion != "") ? firmwareVersion : "N/A"));
        sb.Append(string.Format("Device Serial Number:   {0}\r\n", (deviceSerialNumber != "") ? deviceSerialNumber : "N/A"));
        sb.Append(string.Format("Board Serial Number:    {0}\r\n", (boardSerialNumber != "") ? boardSerialNumber : "N/A"));
        sb.Append(string.Format("Board Revision:         {0}\r\n", (boardRevision != "") ? boardRevision : "N/A"));
        sb.Append(string.Format("Manufacturing Date:     {0}\r\n\r\n", manufacturingDate?.ToString("MMMM d, yyyy") ?? "N/A"));
        sb.Append(string.Format("Metrics Version:        {0}\r\n", metricsDataValues.nMetricVersion));
        sb.Append(string.Format("Total Power On Seconds: {0} ({1})\r\n", metricsDataValues.nTotalPowerSeconds, Utils.MsToDaysHhMmSs(metricsDataValues.nTotalPowerSeconds)));
        sb.Append(string.Format("Power Cycle Count:      {0}\r\n", metricsDataValues.nPowerUpCount));
        sb.Append(string.Format("Maximum Temperature:    {0}\r\n", metricsDataValues.nMaximumTemperature));
        sb.Append(string.Format("Minimum Temperature:    {0}\r\n", metricsDataValues.nMinimumTemperature));
        sb.Append(string.Format("Key Turn Count:         {0}\r\n", metricsDataValues.nKeyTurnCount));

        sb.Append("\r\nKeypad Button Press Counts:\r\n");
        // Labels are matched by index, so HostMetrics.KEYPAD_BUTTON_LABELS has to stay in the
        // stored key order.
        for (int i = 0; i < HostDataMetricsValuesMemoryV2.NUM_KEYS; i++)
        {
          sb.Append(String.Format("- {0} {1}\r\n", HostMetrics.KEYPAD_BUTTON_LABELS[i], metricsDataValues.arrKeyPressCount[i]));
        }

        sb.Append("\r\nReport Counts:\r\n");
        for (int i = 0; i < HostDataMetricsValuesMemoryV2.NUM_REPORTS; i++)
        {
          sb.Append(String.Format("- {0} {1}\r\n", HostMetrics.REPORT_NAMES[i], metricsDataValues.arrReportsCount[i]));
        }

        // Starts at 1: entry 0 is parsed and covered by the sum but never printed, and the printed
        // game number is the array index, 1 to 25.
        for (int i = 1; i < HostDataMetricsValuesMemoryV2.NUM_GAME_ENTRIES; i++)
        {
          // Entries whose Used byte is zero are skipped entirely.
          if (metricsDataValues.GameValues[i].Used != 0)
          {
            sb.Append(String.Format("\r\nGame {0} Info:\r\n", i));
            sb.Append(String.Format("- Cash in count:        {0}\r\n", metricsDataValues.GameValues[i].nCASHINCount));
            sb.Append(String.Format("- Cash out count:       {0}\r\n", metricsDataValues.GameValues[i].nCASHOUTCount));
            sb.Append(String.Format("- Accounting reports:   {0}\r\n", metricsDataValues.GameValues[i].nAccountingReportCount));
            sb.Append(String.Format("- Comm. loss count:     {0}\r\n", metricsDataValues.GameValues[i].nCommunicationLossCount));
          }
        }
        metricsReport = sb.ToString();
      }
      catch (Exception ex)
      {
        errorMessage = "Error creating report. Exception: " + ex.Message;
        success = false;
      }
      finally
      {
        metricsDataReader?.Close();
      }

      return success;
    }

    /// <summary>
    /// One per-game record in the version 2 layout; its field order is the stored byte order.
    /// </summary>
    public struct DataMetricGameValuesMemory
    {
      // NOTE: when updating this, note that it crosses 32-bit word memory boundaries.
      public const uint NUM_BYTES = 23; //  ... 1 + 4 + 4 + 4 + 4 + 2 + 4

      public readonly byte Used;        // Marks if this entry has been used.
      public readonly uint nCASHINCount;    // Number of cash in events.
      public readonly uint nCASHOUTCount;    // Number of cash out events.
      public readonly uint Reserved1;          // Reserved for adding in the future.
      public readonly uint Reserved2;          // Reserved for adding in the future.
      public readonly ushort nAccountingReportCount;  // Number of accounting reports for this game.
      public readonly uint nCommunicationLossCount; // Number of times communication has been lost.

      /// <summary>
      /// Reads 23 bytes in declaration order: 1 + 4 + 4 + 4 + 4 + 2 + 4.
      /// </summary>
      public DataMetricGameValuesMemory(BinaryReader metricsDataReader)
      {
        this.Used = metricsDataReader.ReadByte();
        this.nCASHINCount = metricsDataReader.ReadUInt32();
        this.nCASHOUTCount = metricsDataReader.ReadUInt32();
        this.Reserved1 = metricsDataReader.ReadUInt32();
        this.Reserved2 = metricsDataReader.ReadUInt32();
        this.nAccountingReportCount = metricsDataReader.ReadUInt16();
        this.nCommunicationLossCount = metricsDataReader.ReadUInt32();
      }
    }
  }

  /// <summary>
  /// Layout parsed for metrics version 3. It is identical to V2 except that each game entry holds
  /// four reserved words where V2 keeps cash-in and cash-out counts, so the block is still 691
  /// bytes.
  /// </summary>
  internal struct HostDataMetricsValuesMemoryV3
  {
    public const int NUM_KEYS = 16;
    public const int NUM_REPORTS = 4;
    public const int NUM_GAME_ENTRIES = 26;

    public const uint NUM_BYTES = 691;

    public readonly byte nMetricVersion;        // Version number of this data structure.
    public readonly ushort nLiveValue;          // Used to validate the FRAM holds valid metrics data.
    public readonly uint nTotalPowerSeconds;    // How many seconds has the device been powered up at this location.
    public readonly uint nPowerUpCount;         // How many times has the device been powered up.
    public readonly short nMaximumTemperature;  // Maximum temperature of the device.
    public readonly short nMinimumTemperature;  // Temperature of the device.
    public readonly ushort nKeyTurnCount;       // Number of times the key switch has been turned.
    public readonly uint[] arrKeyPressCount;
    public readonly ushort[] arrReportsCount;
    public readonly DataMetricGameValuesMemory[] GameValues;
    public readonly uint nAdditionCRC;  // Checksum of CRC.
    public readonly uint CalculatedCrc;  // Checksum of CRC.

    /// <summary>
    /// Same read and sum sequence as the V2 constructor; only the game-entry fields being added
    /// differ.
    /// </summary>
    public HostDataMetricsValuesMemoryV3(BinaryReader metricsDataReader)
    {
      this.arrKeyPressCount = new uint[HostDataMetricsValuesMemoryV3.NUM_KEYS];
      this.arrReportsCount = new ushort[HostDataMetricsValuesMemoryV3.NUM_REPORTS];
      this.GameValues = new DataMetricGameValuesMemory[HostDataMetricsValuesMemoryV3.NUM_GAME_ENTRIES];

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
      for (int i = 0; i < HostDataMetricsValuesMemoryV3.NUM_KEYS; i++)
      {
        this.arrKeyPressCount[i] = metricsDataReader.ReadUInt32();
        calculatedCRC += this.arrKeyPressCount[i];
      }
      for (int i = 0; i < HostDataMetricsValuesMemoryV3.NUM_REPORTS; i++)
      {
        this.arrReportsCount[i]= metricsDataReader.ReadUInt16();
        calculatedCRC += this.arrReportsCount[i];
      }
      // All seven entry fields are summed, the four reserved words included, so the stored
      // checksum covers them too.
      for (int i = 0; i < HostDataMetricsValuesMemoryV3.NUM_GAME_ENTRIES; i++)
      {
        this.GameValues[i] = new DataMetricGameValuesMemory(metricsDataReader);
        calculatedCRC += this.GameValues[i].Used;
        calculatedCRC += this.GameValues[i].Reserved1;
        calculatedCRC += this.GameValues[i].Reserved2;
        calculatedCRC += this.GameValues[i].Reserved3;
        calculatedCRC += this.GameValues[i].Reserved4;
        calculatedCRC += this.GameValues[i].nAccountingReportCount;
        calculatedCRC += this.GameValues[i].nCommunicationLossCount;
      }

      this.CalculatedCrc = (uint)calculatedCRC;
      this.nAdditionCRC = metricsDataReader.ReadUInt32();
    }

    /// <summary>
    /// Same length, live-marker and checksum checks as the V2 report; each game section lists only
    /// accounting reports and communication losses.
    /// </summary>
    public static bool CreateMetricsReport(List<byte> metricsData, string firmwareVersion, string deviceSerialNumber, string boardSerialNumber, string boardRevision, DateTime? manufacturingDate, out string metricsReport, out string errorMessage)
    {
      metricsReport = "";
      errorMessage = "";

      if (metricsData.Count < NUM_BYTES)
      {
        errorMessage = "Device did not send enough data.";
        return false;
      }

      bool success = true;
      BinaryReader metricsDataReader = null;
      try
      {
        metricsDataReader = new BinaryReader(new MemoryStream(metricsData.ToArray()));

        HostDataMetricsValuesMemoryV3 metricsDataValues = new HostDataMetricsValuesMemoryV3(metricsDataReader);
        if (metricsDataValues.nLiveValue != HostMetrics.METRICS_VALID_VALUE)
        {
          errorMessage = "Metrics have not been initialized.";
          return false;
        }

        if (metricsDataValues.CalculatedCrc != metricsDataValues.nAdditionCRC)
        {
          errorMessage = "Metrics CRC did not match calculated CRC.";
          return false;
        }

        StringBuilder sb = new StringBuilder();
        sb.Append("Ultra Hybrid Host Metrics\r\n");
        sb.Append(DateTime.Now.ToString("MMMM d, yyyy")).Append("\r\n\r\n");
        sb.Append(string.Format("Firmware Version:       {0}\r\n", (firmwareVersion != "") ? firmwareVersion : "N/A"));
        sb.Append(string.Format("Device Serial Number:   {0}\r\n", (deviceSerialNumber != "") ? deviceSerialNumber : "N/A"));
        sb.Append(string.Format("Board Serial Number:    {0}\r\n", (boardSerialNumber != "") ? boardSerialNumber : "N/A"));
        sb.Append(string.Format("Board Revision:         {0}\r\n", (boardRevision != "") ? boardRevision : "N/A"));
        sb.Append(string.Format("Manufacturing Date:     {0}\r\n\r\n", manufacturingDate?.ToString("MMMM d, yyyy") ?? "N/A"));
        sb.Append(string.Format("Metrics Version:        {0}\r\n", metricsDataValues.nMetricVersion));
        sb.Append(string.Format("Total Power On Seconds: {0} ({1})\r\n", metricsDataValues.nTotalPowerSeconds, Utils.MsToDaysHhMmSs(metricsDataValues.nTotalPowerSeconds)));
        sb.Append(string.Format("Power Cycle Count:      {0}\r\n", metricsDataValues.nPowerUpCount));
        sb.Append(string.Format("Maximum Temperature:    {0}\r\n", metricsDataValues.nMaximumTemperature));
        sb.Append(string.Format("Minimum Temperature:    {0}\r\n", metricsDataValues.nMinimumTemperature));
        sb.Append(string.Format("Key Turn Count:         {0}\r\n", metricsDataValues.nKeyTurnCount));

        sb.Append("\r\nKeypad Button Press Counts:\r\n");
        for (int i = 0; i < HostDataMetricsValuesMemoryV3.NUM_KEYS; i++)
        {
          sb.Append(string.Format("- {0} {1}\r\n", HostMetrics.KEYPAD_BUTTON_LABELS[i], metricsDataValues.arrKeyPressCount[i]));
        }

        sb.Append("\r\nReport Counts:\r\n");
        for (int i = 0; i < HostDataMetricsValuesMemoryV3.NUM_REPORTS; i++)
        {
          sb.Append(string.Format("- {0} {1}\r\n", HostMetrics.REPORT_NAMES[i], metricsDataValues.arrReportsCount[i]));
        }

        // Also starts at index 1, so entry 0 is never printed.
        for (int i = 1; i < HostDataMetricsValuesMemoryV3.NUM_GAME_ENTRIES; i++)
        {
          if (metricsDataValues.GameValues[i].Used != 0)
          {
            sb.Append(string.Format("\r\nGame {0} Info:\r\n", i));
            sb.Append(string.Format("- Accounting reports:   {0}\r\n", metricsDataValues.GameValues[i].nAccountingReportCount));
            sb.Append(string.Format("- Comm. loss count:     {0}\r\n", metricsDataValues.GameValues[i].nCommunicationLossCount));
          }
        }
        metricsReport = sb.ToString();
      }
      catch (Exception ex)
      {
        errorMessage = "Error creating report. Exception: " + ex.Message;
        success = false;
      }
      finally
      {
        metricsDataReader?.Close();
      }

      return success;
    }

    /// <summary>
    /// Still 23 bytes per entry, so any change to its size shifts every later game entry and the
    /// checksum position.
    /// </summary>
    public struct DataMetricGameValuesMemory
    {
      // NOTE: when updating this, note that it crosses 32-bit word memory boundaries.
      public const uint NUM_BYTES = 23; //  ... 1 + 4 + 4 + 4 + 4 + 2 + 4

      public readonly byte Used;        // Marks if this entry has been used.
      public readonly uint Reserved1;          // Reserved for adding in the future.
      public readonly uint Reserved2;          // Reserved for adding in the future.
      public readonly uint Reserved3;          // Reserved for adding in the future.
      public readonly uint Reserved4;          // Reserved for adding in the future.
      public readonly ushort nAccountingReportCount;  // Number of accounting reports for this game.
      public readonly uint nCommunicationLossCount; // Number of times communication has been lost.

      public DataMetricGameValuesMemory(BinaryReader metricsDataReader)
      {
        this.Used = metricsDataReader.ReadByte();
        this.Reserved1 = metricsDataReader.ReadUInt32();
        this.Reserved2 = metricsDataReader.ReadUInt32();
        this.Reserved3 = metricsDataReader.ReadUInt32();
        this.Reserved4 = metricsDataReader.ReadUInt32();
        this.nAccountingReportCount = metricsDataReader.ReadUInt16();
        this.nCommunicationLossCount = metricsDataReader.ReadUInt32();
      }
    }
  }
}

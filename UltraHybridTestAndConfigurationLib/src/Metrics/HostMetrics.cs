/*
 * Locates the host's metrics block in FRAM, reads it, and dispatches it to the report builder for
 * its version. GetMetricsData reads a selector byte to pick one of two stores and reads that
 * store's first byte as the version. It then rereads the whole block at the size for that version.
 * CreateMetricsReport takes the version and bytes from that call and forwards them to the matching
 * layout.
 */
using UltraHybridTestAndConfigurationLib.Peripherals;

namespace UltraHybridTestAndConfigurationLib.Metrics
{
  public class HostMetrics
  {
    public const uint NUMBER_OF_GAMES_MEMORY = 26;
    public const uint MEMORY_ADDRESS_METRICS_STORE = 2144; // (AKA 0x860)
    public const uint MEMORY_ADDRESS_2_METRICS_STORE = 2860;//  (AKA 0xB2C)
    public const uint MEMORY_ADDRRES_METRIC_COPY_STORE = 6549; // (AKA 0x1995)
    public const uint METRICS_VALID_VALUE = 0x4321;

    /// <summary>
    /// Indexed by key position 0..15 to match arrKeyPressCount; the padding lines up the counts in
    /// the report.
    /// </summary>
    public static string[] KEYPAD_BUTTON_LABELS = {
        "1:                   ",
        "2:                   ",
        "3:                   ",
        "4:                   ",
        "5:                   ",
        "6:                   ",
        "7:                   ",
        "8:                   ",
        "9:                   ",
        "0:                   ",
        "DAILIES:             ",
        "LAST CASHOUT:        ",
        "LAST 10 CASHOUT:     ",
        "KNOCK OFF:           ",
        "SELECT:              ",
        "CLEAR:               " };

    /// <summary>
    /// Indexed 0..3 to match arrReportsCount, with the same padding for alignment.
    /// </summary>
    public static string[] REPORT_NAMES = {
      "Dailies:             ",
      "Last Cashout:        ",
      "Last 10 Cashouts:    ",
      "Accounting Mismatch: " };

    public static OpResult GetMetricsData(DevicePort devicePort, out byte metricsVersion, out List<byte> metricsData)
    {
      metricsVersion = 0;
      // The one byte at the copy store address selects the active store: 1 means the second store,
      // and any other value means the first.
      OpResult opResult = Fram.Read(devicePort, MEMORY_ADDRRES_METRIC_COPY_STORE, 1, out metricsData);
      if (opResult != OpResult.Ok)
      {
        return opResult;
      }

      uint metricsAddress = MEMORY_ADDRESS_METRICS_STORE;
      if (metricsData[0] == 1)
      {
        metricsAddress = MEMORY_ADDRESS_2_METRICS_STORE;
      }

      opResult = Fram.Read(devicePort, metricsAddress, 1, out metricsData);
      if (opResult != OpResult.Ok)
      {
        return opResult;
      }
      // The first byte of a metrics block is its version, the same byte the layouts read as
      // nMetricVersion.
      metricsVersion = metricsData[0];

      // Versions 1 and 2 both read V2's 691 bytes; version 3 reads V3's size, which is also 691.
      if (metricsVersion == 1)
      {
        opResult = Fram.Read(devicePort, metricsAddress, HostDataMetricsValuesMemoryV2.NUM_BYTES, out metricsData);
      }
      else if (metricsVersion == 2)
      {
        opResult = Fram.Read(devicePort, metricsAddress, HostDataMetricsValuesMemoryV2.NUM_BYTES, out metricsData);
      }
      else if (metricsVersion == 3)
      {
        opResult = Fram.Read(devicePort, metricsAddress, HostDataMetricsValuesMemoryV3.NUM_BYTES, out metricsData);
      }
      else
      {
        // An unknown version returns Failed, leaving metricsVersion set and metricsData holding
        // just the one version byte.
        opResult = OpResult.Failed;
      }

      return opResult;
    }

    public static bool CreateMetricsReport(byte metricsVersion, List<byte> metricsData, string firmwareVersion, string deviceSerialNumber, string boardSerialNumber, string boardRevision, DateTime? manufacturingDate, out string metricsReport, out string errorMessage)
    {
      metricsReport = "";
      errorMessage = "";

      if (metricsVersion == 1)
      {
        return HostDataMetricsValuesMemoryV1.CreateMetricsReport(metricsData, firmwareVersion, deviceSerialNumber, boardSerialNumber, boardRevision, manufacturingDate, out metricsReport, out errorMessage);
      }
      else if (metricsVersion == 2)
      {
        return HostDataMetricsValuesMemoryV2.CreateMetricsReport(metricsData, firmwareVersion, deviceSerialNumber, boardSerialNumber, boardRevision, manufacturingDate, out metricsReport, out errorMessage);
      }
      else if (metricsVersion == 3)
      {
        return HostDataMetricsValuesMemoryV3.CreateMetricsReport(metricsData, firmwareVersion, deviceSerialNumber, boardSerialNumber, boardRevision, manufacturingDate, out metricsReport, out errorMessage);
      }

      // Any version other than 1, 2 or 3 ends up here, and the version number appears in the
      // message.
      errorMessage = string.Format("Unsupported metrics version ({0}). Please update to the latest software version.", metricsVersion);
      return false;
    }
  }
}

/*
 * Builds metrics blocks by hand and feeds them to HostMetrics and GameMetrics report creation for
 * versions 1 to 3. Host blocks are 691 bytes for every version with the sum at 687, while game
 * block sizes depend on the version and the sum sits at 354. A good block yields a report naming
 * the board, firmware, version and power cycle count. A wrong live value, a bad sum, one byte too
 * few or version 4 each give their own error.
 */
using UltraHybridTestAndConfigurationLib.Metrics;

namespace UltraHybrid.Tests;

public class MetricsReportTests
{
    public const int HostBlockSize = 691;
    public const int HostCrcOffset = 687;
    /// <summary>
    /// Indexed by version; entry 0 is never used, since versions start at 1.
    /// </summary>
    public static readonly int[] GameBlockSizes = { 0, 358, 378, 382 };
    public const int GameCrcOffset = 354;

    /// <summary>
    /// A metrics block with its version, live value and power-up count set and every other field
    /// 0; the stored sum is the sum of those fields plus sumError.
    /// </summary>
    public static List<byte> Block(byte version, int size, int crcOffset, uint powerUps, ushort live = 0x4321, uint sumError = 0)
    {
        var block = new byte[size];
        block[0] = version;
        BitConverter.GetBytes(live).CopyTo(block, 1);
        BitConverter.GetBytes(powerUps).CopyTo(block, 7);
        // With version 1, live 0x4321 (17185) and 4242 power-ups, the stored sum is 1 + 17185 +
        // 4242 = 21428, plus sumError.
        BitConverter.GetBytes((uint)(version + live + powerUps + sumError)).CopyTo(block, crcOffset);
        return block.ToList();
    }

    private static (bool created, string report, string error) Host(byte version, List<byte> block)
    {
        var created = HostMetrics.CreateMetricsReport(version, block, "FW 1.2", "D1", "B1", "R1",
            new DateTime(2024, 3, 5), out var report, out var error);
        return (created, report, error);
    }

    private static (bool created, string report, string error) Game(byte version, List<byte> block)
    {
        var created = GameMetrics.CreateMetricsReport(version, block, "FW 1.2", "D1", "B1", "R1",
            null, out var report, out var error);
        return (created, report, error);
    }

    [Theory]
    [InlineData(true, 1)]
    [InlineData(true, 2)]
    [InlineData(true, 3)]
    [InlineData(false, 1)]
    [InlineData(false, 2)]
    [InlineData(false, 3)]
    public void EachLayoutGivesItsReportAndBadBlocksAreRefused(bool host, byte version)
    {
        var size = host ? HostBlockSize : GameBlockSizes[version];
        var crcOffset = host ? HostCrcOffset : GameCrcOffset;
        (bool created, string report, string error) Report(List<byte> block) => host ? Host(version, block) : Game(version, block);

        var (created, report, error) = Report(Block(version, size, crcOffset, 4242));
        Assert.True(created, error);
        Assert.Contains(host ? "Ultra Hybrid Host Metrics" : "Ultra Hybrid Game Interface Metrics", report);
        Assert.Contains("FW 1.2", report);
        Assert.Matches($@"Metrics Version: +{version}\r\n", report);
        Assert.Matches(@"Power Cycle Count: +4242\r\n", report);

        // The sum still matches here, so the live value alone brings the not-initialized error.
        Assert.Equal("Metrics have not been initialized.", Report(Block(version, size, crcOffset, 4242, live: 0x1234)).error);
        Assert.Equal("Metrics CRC did not match calculated CRC.", Report(Block(version, size, crcOffset, 4242, sumError: 1)).error);
        // Dropping the last byte of an otherwise good block gives the too-little-data error.
        Assert.Equal("Device did not send enough data.", Report(Block(version, size, crcOffset, 4242).GetRange(0, size - 1)).error);
    }

    [Fact]
    public void UnknownVersionsAreRefused()
    {
        var block = Block(4, HostBlockSize, HostCrcOffset, 1);
        Assert.Equal("Unsupported metrics version (4). Please update to the latest software version.", Host(4, block).error);
        // The game report is given a host-sized block, yet the error it returns is the unsupported
        // version one.
        Assert.Equal("Unsupported metrics version (4). Please update to the latest software version.", Game(4, block).error);
    }
}

/*
 * Checks board discovery over serial ports. With the Boards fixture running both boards,
 * GetDevicePortInfo filtered by a MsgSource returns exactly the matching port with its firmware
 * text, and with only a game board running the host query is empty. The overload taking a set of
 * port names lists those ports without probing them, so they come back with Enabled false, no
 * device type and empty firmware, and numEnabled counts only the ports it probed.
 */
using UltraHybridTestAndConfigurationLib;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybrid.Tests;

public class DiscoveryTests
{
    [Fact]
    public void FindsEachBoardByTypeWithItsFirmware()
    {
        using var boards = new Boards();

        var hosts = SerialCommManager.GetDevicePortInfo(MsgSource.MSG_SOURCE_HOST);
        var games = SerialCommManager.GetDevicePortInfo(MsgSource.MSG_SOURCE_GAME_INTERFACE);

        var host = Assert.Single(hosts);
        Assert.Equal(boards.Host.PortName, host.PortName);
        Assert.Equal(Boards.HostFirmware, host.FirmwareVersion);
        Assert.Equal("Ultra Hybrid Host", host.DeviceTypeString);
        var game = Assert.Single(games);
        Assert.Equal(boards.Game.PortName, game.PortName);
        Assert.Equal(Boards.GameFirmware, game.FirmwareVersion);
    }

    [Fact]
    public void FindsNoHostWhenNoneRuns()
    {
        // Only a game board runs here, so the host query must come back empty rather than matching
        // the game port.
        using var game = new BoardStandIn("game");

        Assert.Empty(SerialCommManager.GetDevicePortInfo(MsgSource.MSG_SOURCE_HOST));
        Assert.Single(SerialCommManager.GetDevicePortInfo(MsgSource.MSG_SOURCE_GAME_INTERFACE));
    }

    [Fact]
    public void LeavesDisabledPortsUnprobedAndCountsOnlyEnabledOnes()
    {
        using var boards = new Boards();

        // The host port is in the set, so it is listed but never asked for its version; two ports
        // come back and only one counts as enabled.
        var ports = SerialCommManager.GetDevicePortInfo(new HashSet<string> { boards.Host.PortName }, out var numEnabled);

        Assert.Equal(1, numEnabled);
        Assert.Equal(2, ports.Count);
        var host = ports.Single(p => p.PortName == boards.Host.PortName);
        Assert.False(host.Enabled);
        Assert.Equal(MsgSource.MSG_SOURCE_INVALID, host.getDeviceType());
        Assert.Equal("", host.FirmwareVersion);
        Assert.Equal(MsgSource.MSG_SOURCE_GAME_INTERFACE, ports.Single(p => p.PortName == boards.Game.PortName).getDeviceType());
    }
}

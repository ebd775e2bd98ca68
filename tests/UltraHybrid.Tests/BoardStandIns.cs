using System.Diagnostics;

using UltraHybridTestAndConfigurationLib;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace UltraHybrid.Tests;

/// <summary>
/// A board stand-in (stubs/BoardStandIn) run under Mono for the length of a test or fixture; its
/// memory lives in a fresh folder, and its log lines are collected.
/// </summary>
public sealed class BoardStandIn : IDisposable
{
    private readonly Process _process;
    private readonly List<string> _log = new();
    private readonly ManualResetEventSlim _started = new();

    public BoardStandIn(string type, params string[] options)
    {
        Type = type == "host" ? MsgSource.MSG_SOURCE_HOST : MsgSource.MSG_SOURCE_GAME_INTERFACE;
        MemoryFolder = Path.Combine(Path.GetTempPath(), "ultrahybrid-tests", Guid.NewGuid().ToString("N"));
        var exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BoardStandIn.exe");
        var arguments = new[] { exe, type, "--memory", MemoryFolder }.Concat(options).Select(a => $"\"{a}\"");
        _process = Process.Start(new ProcessStartInfo("mono", string.Join(" ", arguments))
        {
            UseShellExecute = false,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
        })!;
        new Thread(ReadLog) { IsBackground = true }.Start();
        if (!_started.Wait(TimeSpan.FromSeconds(30)))
        {
            throw new TimeoutException($"The {type} stand-in did not start.");
        }
    }

    public string PortName { get; private set; } = "";

    public string MemoryFolder { get; }

    public MsgSource Type { get; }

    /// <summary>The port as FormMain gets it: from discovery, by type.</summary>
    public DevicePort Discover() => SerialCommManager.GetDevicePortInfo(Type).Single(p => p.PortName == PortName);

    public List<string> Log
    {
        get
        {
            lock (_log)
            {
                return _log.ToList();
            }
        }
    }

    private void ReadLog()
    {
        string? line;
        while ((line = _process.StandardOutput.ReadLine()) != null)
        {
            if (PortName == "")
            {
                PortName = line;
                _started.Set();
                continue;
            }

            lock (_log)
            {
                _log.Add(line);
            }
        }
    }

    public void Dispose()
    {
        _process.StandardInput.Close();
        if (!_process.WaitForExit(10000))
        {
            _process.Kill();
        }

        try
        {
            Directory.Delete(MemoryFolder, true);
        }
        catch (IOException)
        {
        }
    }
}

/// <summary>A host and a game stand-in shared by one test class.</summary>
public sealed class Boards : IDisposable
{
    public const string HostFirmware = "UH-HOST 2.5.1";
    public const string GameFirmware = "UH-GAME 1.9.0";

    public BoardStandIn Host { get; } = new("host", "--firmware", HostFirmware, "--battery-mv", "3300", "--dip", "0x0005",
        "--key-switch", "on", "--key-turns", "42", "--keypad", "1,2,3,4,5,6,7,8,9,10,11,12,13,14,15,16");

    public BoardStandIn Game { get; } = new("game", "--firmware", GameFirmware);

    private DevicePort? _hostPort;
    private DevicePort? _gamePort;

    /// <summary>The ports, discovered once for the whole test class.</summary>
    public DevicePort HostPort => _hostPort ??= Host.Discover();

    public DevicePort GamePort => _gamePort ??= Game.Discover();

    public void Dispose()
    {
        Host.Dispose();
        Game.Dispose();
    }
}

/// <summary>Tests on the shared host and game stand-ins, each port found as FormMain finds it.</summary>
public abstract class BoardTestsBase : IClassFixture<Boards>
{
    protected readonly Boards Boards;
    protected readonly DevicePort Host;
    protected readonly DevicePort Game;

    protected BoardTestsBase(Boards boards)
    {
        Boards = boards;
        Host = boards.HostPort;
        Game = boards.GamePort;
    }

    /// <summary>The stand-in logs a request when it acts on it; waits a little for the line.</summary>
    protected static bool Logged(BoardStandIn board, string line)
    {
        for (var i = 0; i < 50 && !board.Log.Contains(line); i++)
        {
            Thread.Sleep(100);
        }

        return board.Log.Contains(line);
    }
}

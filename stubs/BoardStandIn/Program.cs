// Stand-in for an Ultra Hybrid board (Host or Game Interface), a device that can't be had here.
// Run under Mono as `BoardStandIn.exe host|game [options]`. It opens a pseudo terminal, registers
// its slave path as the PortName of a USB device VID_0F0F&PID_6xxx under
// HKEY_LOCAL_MACHINE\System\CurrentControlSet\Enum, as Windows does for a USB CDC port, prints the
// path, and answers the boards' messages until its standard input closes or it is interrupted or
// terminated; then it removes its registry entry. Its framing is its own: 15-byte header (id,
// source, port, arg1, arg2, data length; big-endian), then the data. Responses carry id + 1, its
// board type as source and the USB CDC port. FRAM (blank and erased 0x00) and external flash
// (blank and erased 0xFF, programmed by clearing bits) are kept in files in the memory folder.
using System.Globalization;
using System.Runtime.InteropServices;
using System.Text;

using Microsoft.Win32;

using Mono.Unix;
using Mono.Unix.Native;

namespace BoardStandIn;

/// <summary>
/// Imitates a board on a pseudo terminal; its answers come from command-line options, memory files
/// and the host clock rather than from hardware, and it enters itself in the registry as Mono
/// provides it instead of being enumerated by Windows.
/// </summary>
internal static class Program
{
    // Request ids in the boards' numbering; each response is the request id + 1.
    private const byte VERSION = 0, DIP_SWITCH = 14, LED = 16, FRAM_WRITE = 18, FRAM_READ = 20, FRAM_ERASE = 22,
        BATTERY = 26, KEY_SWITCH = 28, GET_DATETIME = 30, SET_DATETIME = 32, FLASH_WRITE = 34, FLASH_READ = 36,
        FLASH_ERASE = 38, LCD_TEXT = 42, LCD_BRIGHTNESS = 44, KEYPAD = 46, CLEAR_KEYPAD = 48, SET_PAN_ID = 56,
        GET_PAN_ID = 58;
    private const byte SOURCE_HOST = 1, SOURCE_GAME_INTERFACE = 2, PORT_USB_CDC = 0;
    private const int HEADER_SIZE = 15, MAX_DATA_LENGTH = 1024, NUM_KEYS = 16;
    private const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";

    private static readonly object StopLock = new();
    private static string? _registryKey;
    private static bool _stopped;

    private static int Main(string[] args)
    {
        if (args.Length == 0 || (args[0] != "host" && args[0] != "game"))
        {
            Console.Error.WriteLine("usage: BoardStandIn.exe host|game [--memory DIR] [--firmware TEXT] [--battery-mv N]\n" +
                "       [--dip N] [--key-switch on|off] [--key-turns N] [--keypad N,N,...(16)] [--ignore-stdin]");
            return 2;
        }

        var isHost = args[0] == "host";
        var options = new Dictionary<string, string>();
        for (var i = 1; i < args.Length; i++)
        {
            var name = args[i].TrimStart('-');
            options[name] = (name != "ignore-stdin" && i + 1 < args.Length) ? args[++i] : "";
        }

        var board = new Board(isHost, options);
        var master = OpenTerminal(out var slavePath);
        Register(isHost, slavePath);
        Console.WriteLine(slavePath);

        new Thread(WaitForSignal) { IsBackground = true }.Start();
        if (!options.ContainsKey("ignore-stdin"))
        {
            new Thread(WaitForStdinToClose) { IsBackground = true }.Start();
        }

        board.Serve(master);
        return 0;
    }

    private static int OpenTerminal(out string slavePath)
    {
        var master = Libc.posix_openpt(Libc.O_RDWR | Libc.O_NOCTTY);
        if (master < 0 || Libc.grantpt(master) != 0 || Libc.unlockpt(master) != 0)
        {
            throw new IOException("Cannot open a pseudo terminal.");
        }

        slavePath = Marshal.PtrToStringAnsi(Libc.ptsname(master))!;
        // Holding the slave open keeps the terminal raw and readable between the clients' opens.
        var slave = Libc.open(slavePath, Libc.O_RDWR | Libc.O_NOCTTY);
        var termios = new byte[256];
        Libc.tcgetattr(slave, termios);
        Libc.cfmakeraw(termios);
        Libc.tcsetattr(slave, 0, termios);
        return master;
    }

    private static void Register(bool isHost, string slavePath)
    {
        var instance = "PTS" + slavePath.Substring(slavePath.LastIndexOf('/') + 1);
        _registryKey = $@"System\CurrentControlSet\Enum\USB\VID_0F0F&PID_{(isHost ? "6001" : "6002")}\{instance}";
        using var key = Registry.LocalMachine.CreateSubKey(_registryKey + @"\Device Parameters");
        // Windows puts a COM name such as COM3 in a USB serial port's PortName, whereas this
        // stores the pseudo terminal's device path; it also writes no other value, while a Windows
        // Enum entry holds more, such as HardwareID and DeviceDesc.
        key.SetValue("PortName", slavePath);
        key.Flush();
    }

    private static void Stop()
    {
        lock (StopLock)
        {
            if (!_stopped)
            {
                _stopped = true;
                Registry.LocalMachine.DeleteSubKeyTree(_registryKey!, false);
            }
        }

        Environment.Exit(0);
    }

    private static void WaitForSignal()
    {
        UnixSignal.WaitAny(new[] { new UnixSignal(Signum.SIGINT), new UnixSignal(Signum.SIGTERM), new UnixSignal(Signum.SIGHUP) });
        Stop();
    }

    private static void WaitForStdinToClose()
    {
        var stdin = Console.OpenStandardInput();
        var buffer = new byte[256];
        while (stdin.Read(buffer, 0, buffer.Length) > 0)
        {
        }

        Stop();
    }

    private sealed class Board
    {
        private readonly bool _isHost;
        private readonly string _firmware;
        private readonly Memory _fram;
        private readonly Memory _flash;
        private readonly uint _batteryMillivolts;
        private readonly uint _dipSwitches;
        private readonly bool _keySwitchOn;
        private readonly uint _keyTurns;
        private readonly byte[] _keypadCounts = new byte[NUM_KEYS];
        private TimeSpan _clockOffset = TimeSpan.Zero;
        private uint _panId;

        public Board(bool isHost, Dictionary<string, string> options)
        {
            _isHost = isHost;
            _firmware = Option(options, "firmware", isHost ? "Host stand-in 1.0" : "Game Interface stand-in 1.0");
            var memory = Option(options, "memory", (isHost ? "host" : "game") + "-memory");
            Directory.CreateDirectory(memory);
            _fram = new Memory(Path.Combine(memory, "fram.bin"), isHost ? 16 * 1024 : 8 * 1024, 0x00);
            _flash = new Memory(Path.Combine(memory, "flash.bin"), 1024 * 1024, 0xFF);
            _batteryMillivolts = Number(Option(options, "battery-mv", "3300"));
            _dipSwitches = Number(Option(options, "dip", "0"));
            _keySwitchOn = Option(options, "key-switch", "off") == "on";
            _keyTurns = Number(Option(options, "key-turns", "0"));
            var counts = Option(options, "keypad", "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < counts.Length && i < NUM_KEYS; i++)
            {
                _keypadCounts[i] = (byte)Number(counts[i]);
            }
        }

        public void Serve(int master)
        {
            var header = new byte[HEADER_SIZE];
            while (true)
            {
                ReadExactly(master, header);
                var id = header[0];
                var arg1 = BigEndian(header, 3);
                var arg2 = BigEndian(header, 7);
                var length = BigEndian(header, 11);
                if (length > MAX_DATA_LENGTH)
                {
                    Console.WriteLine($"request {id}: data length {length} refused");
                    continue;
                }

                var data = new byte[length];
                ReadExactly(master, data);
                var response = Handle(id, arg1, arg2, data);
                if (response != null)
                {
                    Libc.write(master, response, (IntPtr)response.Length);
                }
            }
        }

        private byte[]? Handle(byte id, uint arg1, uint arg2, byte[] data)
        {
            switch (id)
            {
                case VERSION:
                    Log("version");
                    return Response(id, 0, 0, Encoding.ASCII.GetBytes(_firmware));
                case FRAM_READ:
                case FLASH_READ:
                {
                    var memory = id == FRAM_READ ? _fram : _flash;
                    Log($"{Name(id)} read {arg2} bytes at {arg1}");
                    var ok = arg2 <= MAX_DATA_LENGTH && memory.Contains(arg1, arg2);
                    return Response(id, arg1, ok ? arg2 : 0, ok ? memory.Read(arg1, arg2) : null);
                }
                case FRAM_WRITE:
                case FLASH_WRITE:
                {
                    var memory = id == FRAM_WRITE ? _fram : _flash;
                    Log($"{Name(id)} write {data.Length} bytes at {arg1}");
                    var ok = memory.Contains(arg1, (uint)data.Length);
                    if (ok)
                    {
                        memory.Write(arg1, data, programOnly: id == FLASH_WRITE);
                    }

                    return Response(id, arg1, ok ? (uint)data.Length : 0);
                }
                case FRAM_ERASE:
                    Log("FRAM erase all");
                    _fram.Fill(0, _fram.Size, 0x00);
                    return Response(id, 1, 0);
                case FLASH_ERASE:
                {
                    var start = arg1 & ~0xFFFu;
                    var size = arg2 * 1024;
                    Log($"flash erase {arg2} K at {arg1}");
                    var ok = size > 0 && _flash.Contains(start, size);
                    if (ok)
                    {
                        _flash.Fill(start, size, 0xFF);
                    }

                    return Response(id, ok ? 1u : 0u, 0);
                }
                case GET_DATETIME:
                    Log("get date and time");
                    return Response(id, 0, 0,
                        Encoding.ASCII.GetBytes((DateTime.Now + _clockOffset).ToString(DateTimeFormat, CultureInfo.InvariantCulture)));
                case SET_DATETIME:
                {
                    Log($"set date and time {arg1:X6} {arg2:X6}");
                    try
                    {
                        var date = new DateTime(2000 + (int)((arg1 >> 16) & 0xFF), (int)((arg1 >> 8) & 0xFF), (int)(arg1 & 0xFF),
                            (int)((arg2 >> 16) & 0xFF), (int)((arg2 >> 8) & 0xFF), (int)(arg2 & 0xFF));
                        _clockOffset = date - DateTime.Now;
                        return Response(id, 1, 0);
                    }
                    catch (ArgumentOutOfRangeException)
                    {
                        return Response(id, 0, 0);
                    }
                }
                case SET_PAN_ID:
                    Log($"set PAN ID {arg1}");
                    _panId = arg1;
                    return Response(id, 1, 0);
                case GET_PAN_ID:
                    Log("get PAN ID");
                    return Response(id, 1, _panId);
                case BATTERY:
                    Log("battery");
                    return Response(id, _batteryMillivolts, 0);
                case DIP_SWITCH:
                    Log("DIP switches");
                    return Response(id, _dipSwitches, 0);
                case KEY_SWITCH:
                    Log("key switch");
                    return Response(id, _keySwitchOn ? 1u : 0u, _keyTurns);
                case KEYPAD:
                    Log("keypad counts");
                    return Response(id, 0, 0, _keypadCounts);
                case CLEAR_KEYPAD:
                    Log("clear keypad counts");
                    Array.Clear(_keypadCounts, 0, _keypadCounts.Length);
                    return Response(id, 1, 0);
                case LED:
                {
                    Log("LED states " + string.Join(",", data));
                    var ok = data.Length == (_isHost ? 32 : 10);
                    return Response(id, ok ? 1u : 0u, 0);
                }
                case LCD_TEXT:
                    Log("LCD text \"" + Encoding.ASCII.GetString(data).Replace("\n", "\\n") + "\"");
                    return Response(id, 1, 0);
                case LCD_BRIGHTNESS:
                    Log($"LCD brightness {arg1}");
                    return Response(id, arg1 <= 100 ? 1u : 0u, 0);
                default:
                    Log($"request {id} not answered");
                    return null;
            }
        }

        private byte[] Response(byte requestId, uint arg1, uint arg2, byte[]? data = null)
        {
            data ??= [];
            var bytes = new byte[HEADER_SIZE + data.Length];
            bytes[0] = (byte)(requestId + 1);
            bytes[1] = _isHost ? SOURCE_HOST : SOURCE_GAME_INTERFACE;
            bytes[2] = PORT_USB_CDC;
            PutBigEndian(bytes, 3, arg1);
            PutBigEndian(bytes, 7, arg2);
            PutBigEndian(bytes, 11, (uint)data.Length);
            data.CopyTo(bytes, HEADER_SIZE);
            return bytes;
        }

        private static string Name(byte id) => id is FRAM_READ or FRAM_WRITE ? "FRAM" : "flash";

        private static void Log(string line) => Console.WriteLine(line);

        private static string Option(Dictionary<string, string> options, string name, string fallback) =>
            options.TryGetValue(name, out var value) ? value : fallback;

        private static uint Number(string text) =>
            text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                ? uint.Parse(text.Substring(2), NumberStyles.HexNumber)
                : uint.Parse(text, CultureInfo.InvariantCulture);
    }

    private sealed class Memory
    {
        private readonly FileStream _file;

        public Memory(string path, int size, byte blank)
        {
            var isNew = !File.Exists(path) || new FileInfo(path).Length != size;
            _file = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
            Size = (uint)size;
            if (isNew)
            {
                _file.SetLength(size);
                Fill(0, Size, blank);
            }
        }

        public uint Size { get; }

        public bool Contains(uint address, uint length) => (ulong)address + length <= Size;

        public byte[] Read(uint address, uint length)
        {
            var bytes = new byte[length];
            _file.Position = address;
            var done = 0;
            while (done < bytes.Length)
            {
                done += _file.Read(bytes, done, bytes.Length - done);
            }

            return bytes;
        }

        /// <summary>
        /// With programOnly, as flash is programmed, a write can only clear bits; erasing sets them.
        /// </summary>
        public void Write(uint address, byte[] data, bool programOnly = false)
        {
            if (programOnly)
            {
                var old = Read(address, (uint)data.Length);
                data = data.Select((b, i) => (byte)(b & old[i])).ToArray();
            }

            _file.Position = address;
            _file.Write(data, 0, data.Length);
            _file.Flush();
        }

        public void Fill(uint address, uint length, byte value) =>
            Write(address, Enumerable.Repeat(value, (int)length).ToArray());
    }

    private static void ReadExactly(int fd, byte[] buffer)
    {
        var chunk = new byte[buffer.Length];
        var done = 0;
        while (done < buffer.Length)
        {
            var n = (int)Libc.read(fd, chunk, (IntPtr)(buffer.Length - done));
            if (n <= 0)
            {
                Thread.Sleep(20);
                continue;
            }

            Array.Copy(chunk, 0, buffer, done, n);
            done += n;
        }
    }

    private static uint BigEndian(byte[] bytes, int offset) =>
        (uint)(bytes[offset] << 24 | bytes[offset + 1] << 16 | bytes[offset + 2] << 8 | bytes[offset + 3]);

    private static void PutBigEndian(byte[] bytes, int offset, uint value)
    {
        bytes[offset] = (byte)(value >> 24);
        bytes[offset + 1] = (byte)(value >> 16);
        bytes[offset + 2] = (byte)(value >> 8);
        bytes[offset + 3] = (byte)value;
    }

    private static class Libc
    {
        public const int O_RDWR = 2, O_NOCTTY = 0x100;

        [DllImport("libc", SetLastError = true)] public static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] public static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] public static extern int unlockpt(int fd);
        [DllImport("libc")] public static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] public static extern int open(string path, int flags);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr read(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] public static extern IntPtr write(int fd, byte[] buffer, IntPtr count);
        [DllImport("libc", SetLastError = true)] public static extern int tcgetattr(int fd, byte[] termios);
        [DllImport("libc")] public static extern void cfmakeraw(byte[] termios);
        [DllImport("libc", SetLastError = true)] public static extern int tcsetattr(int fd, int action, byte[] termios);
    }
}

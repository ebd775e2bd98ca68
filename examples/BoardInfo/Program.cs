// Example for the library's callers: finds every Ultra Hybrid board, prints each port with its
// firmware, and reads its battery, DIP switches and date and time.
using UltraHybridTestAndConfigurationLib;
using UltraHybridTestAndConfigurationLib.Peripherals;

var ports = SerialCommManager.GetDevicePortInfo(new HashSet<string>(), out var numEnabled);
Console.WriteLine($"{ports.Count} port(s), {numEnabled} enabled");
foreach (var port in ports)
{
    Console.WriteLine($"{port}: firmware \"{port.FirmwareVersion}\"");
    if (Battery.ReadVoltage(port, out var voltage) == OpResult.Ok)
    {
        Console.WriteLine($"  battery:      {voltage} V");
    }

    if (DipSwitches.Read(port, out string switches) == OpResult.Ok)
    {
        Console.WriteLine($"  DIP switches: {switches}");
    }

    if (Rtc.GetDateAndTime(port, out var dateAndTime) == OpResult.Ok)
    {
        Console.WriteLine($"  date/time:    {dateAndTime}");
    }
}

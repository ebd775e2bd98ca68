/*
 * Collects helpers for hex dumps, big-endian byte decoding, ASCII text extraction and time
 * formatting. It also finds the board's serial ports through WMI and the Windows registry, and
 * saves or loads the whole FRAM between a device and a file. The FRAM helpers choose the size by
 * device type and go through Fram.Read and Fram.Write, so they rely on the port's type having been
 * set, as SerialCommManager.GetDevicePortInfo does.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Management;
using System.Text;

using Microsoft.Win32;

using UltraHybridTestAndConfigurationLib.Peripherals;

namespace UltraHybridTestAndConfigurationLib;

public static class Utils
{
    public static string ArrayToHexString(byte[] data, int offset, int length, uint bytesPerLine)
    {
        if (data != null)
        {
            var sb = new StringBuilder();
            for (var i = offset;  i < offset + length; i++)
            {
                // Indexes outside the array are skipped without output but still count toward line
                // breaks.
                if ((i >= 0) && (i < data.Length))
                {
                    sb.Append($"{data[i]:X2} ");
                }

                // Breaks follow the absolute index, not the number printed, so offset 2 with 4
                // bytes per line breaks after only two bytes.
                if ((bytesPerLine > 0) && (((i + 1) % bytesPerLine) == 0)) // newline every bytesPerLine bytes
                {
                    sb.AppendLine();
                }
            }

            return sb.ToString();
        }

        return "null";
    }

    public static bool BytesToUint32(byte[] data, int index, out uint val)
    {
        val = 0;
        // Needs four bytes starting at index; otherwise val stays 0 and the method returns false.
        if (index + 4 <= data.Length)
        {
            for (var i = 0; i < 4; i++)
            {
                // Big-endian: bytes 12 34 56 78 give 0x12345678.
                val =  val << 8;
                val |= data[index + i];
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Scans registry for device port information and return a list of them.
    /// </summary>
    /// <returns></returns>
    public static List<string> FindUsbCdcPortNames()
    {
        List<string> ret = new();

        // Selects the PnP entities whose device id matches the given USB pattern.
        var searcher = new ManagementObjectSearcher(
            $"SELECT * FROM Win32_PnPEntity where PnpDeviceID Like \"USB\\\\%VID_0F0F&PID_6%\"");

        foreach (var queryObj in searcher.Get())
        {
            try
            {
                var pnpDeviceID = (string)queryObj.GetPropertyValue("PnpDeviceID");
                // Reads the port name from the device's Device Parameters key. A missing value
                // gives "" and a missing key gives null, and both are skipped below.
                var regValue = Registry.GetValue($@"HKEY_LOCAL_MACHINE\System\CurrentControlSet\Enum\{pnpDeviceID}\Device Parameters", "PortName", "");
                var portName = regValue?.ToString();
                if (!string.IsNullOrEmpty(portName))
                {
                    ret.Add(portName);
                }
            }
            catch
            {
                // can fail from unauthorized directory access
            }
        }

        return ret;
    }

    public static string BytesToString(byte[] data)
    {
        // strip out padded data and just give us what they sent us, assuming ASCII encoding
        return Encoding.ASCII.GetString(data).Replace("\0", "");
    }

    public static string MsToHhMmSsMs(uint ms)
    {
        // 3723456 ms gives 01:02:03.456. Hours do not wrap at 24, so they can run past two digits.
        var remMs = ms % 1000;
        var sec = ms / 1000;
        var hh = ((sec / 60) / 60);
        var mm = (sec / 60) % 60;
        var ss = sec % 60;
        return $"{hh:D2}:{mm:D2}:{ss:D2}.{remMs:D3}";
    }

    public static string MsToDaysHhMmSs(uint seconds)
    {
        // Takes seconds despite the method's name, so 90061 gives 1 days 01:01:01.
        var ts = TimeSpan.FromSeconds(seconds);
        return $"{ts.Days} days {ts.Hours:D2}:{ts.Minutes:D2}:{ts.Seconds:D2}";
    }

    public static bool SaveFramToFile(DevicePort devicePort, string filename)
    {
        uint size = (devicePort.getDeviceType() == Messages.Enums.MsgSource.MSG_SOURCE_HOST) ? Fram.HOST_FRAM_SIZE : Fram.GAME_FRAM_SIZE;
        // The file is written only after the full read succeeds, so a failed read leaves any
        // existing file untouched.
        var opResult = Fram.Read(devicePort, 0, size, out var data);
        if (opResult == OpResult.Ok)
        {
            try
            {
                System.IO.File.WriteAllBytes(filename, data.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                // write file failed.
            }
        }
        return false;
    }

    public static bool WriteFramFromFile(DevicePort devicePort, string filename)
    {
        try
        {
            uint size = (devicePort.getDeviceType() == Messages.Enums.MsgSource.MSG_SOURCE_HOST) ? Fram.HOST_FRAM_SIZE : Fram.GAME_FRAM_SIZE;
            var bytes = System.IO.File.ReadAllBytes(filename);
            // The file must be exactly the FRAM size; a wrong size returns false before anything
            // is sent. A write that fails partway can leave FRAM partly updated.
            if ((bytes.Length == size) && (Fram.Write(devicePort, 0, bytes.ToList()) == OpResult.Ok))
            {
                return true;
            }
            return false;
        }
        catch (Exception ex)
        {
            // A missing or unreadable file, or an exception from the write path, also reports
            // false.
            return false;
        }
    }

}

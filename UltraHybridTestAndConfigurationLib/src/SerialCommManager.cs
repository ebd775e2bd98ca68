using System;
using System.Collections.Generic;
using System.IO.Ports;

using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybridTestAndConfigurationLib;

public static class SerialCommManager
{
    /// <summary>
    /// The timeouts bound each Write and Read call; a silent board makes a request take about five
    /// seconds before it returns null.
    /// </summary>
    public const int SerialPortWriteTimeoutMs = 5000;
    public const int SerialPortReadTimeoutMs  = 5000;

    /// <summary>
    /// SerialPort objects are cached per port name and reused, and every public call opens and
    /// closes the cached port again.
    /// </summary>
    private static readonly Dictionary<string, SerialPort> _portMap = new();
    private static readonly int MAX_OPEN_RETRIES = 10;
    private static readonly int OPEN_RETRY_DELAY_MS =500;

    #region API

    /// <summary>
    ///     Sends message and doesn't wait for a response.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="serialPortName"></param>
    /// <returns></returns>
    public static bool SendMessage(FirmwareMessage message, string serialPortName)
    {
        var ret        = false;
        var serialPort = OpenSerialPort(serialPortName);
        if (serialPort != null)
        {
            ret = Send(serialPort, message);
            try
            {
                serialPort.Close();
            }
            catch
            {
            }
        }

        return ret;
    }

    /// <summary>
    ///     Opens USB Port, waits for a response message. Useful for bulk transfers or after sending a message to the firmware.
    /// </summary>
    /// <param name="serialPortName"></param>
    /// <param name="expectedResponseId">Verifies the response is the correct ID if provided.</param>
    /// <returns>Firmware message response object. May be null if response timed out or ended up the wrong message ID.</returns>
    public static FirmwareMessage? GetResponse(string serialPortName, MsgId? expectedResponseId = null)
    {
        FirmwareMessage? rsp        = null;
        var              serialPort = OpenSerialPort(serialPortName);
        if (serialPort != null)
        {
            rsp = Receive(serialPort);
            if ((rsp != null) && expectedResponseId.HasValue)
            {
                if (expectedResponseId != rsp.Id)
                {
                    rsp = null;
                }
            }

            try
            {
                serialPort.Close();
            }
            catch
            {
            }
        }

        return rsp;
    }

    /// <summary>
    ///     Opens a USB Port, sends one message, waits for a response, then closes the port.
    ///     This may be the most common way to query the firmware board.
    /// </summary>
    /// <param name="message"></param>
    /// <param name="serialPortName"></param>
    /// <param name="expectedResponseId"></param>
    /// <returns></returns>
    public static FirmwareMessage? SendMessageAndGetResponse(FirmwareMessage message, string serialPortName, MsgId expectedResponseId)
    {
        FirmwareMessage? rsp        = null;
        var              serialPort = OpenSerialPort(serialPortName);
        if (serialPort != null)
        {
            // Stale bytes from an earlier exchange are dropped so the next Receive starts on a
            // header boundary.
            serialPort.DiscardOutBuffer();
            serialPort.DiscardInBuffer();
            if (Send(serialPort, message))
            {
                rsp = Receive(serialPort);
                // A reply with the wrong ID is treated the same as no reply.
                if ((rsp != null) && (expectedResponseId != rsp.Id))
                {
                    rsp = null;
                }
            }

            try
            {
                serialPort.Close();
            }
            catch
            {
            }
        }

        return rsp;
    }

    public static List<DevicePort> GetDevicePortInfo(MsgSource deviceType)
    {
        // Probes every port found, then keeps only boards whose version response reported the
        // requested type.
        var ret = GetDevicePortInfo(new HashSet<string>(), out _);
        ret.RemoveAll(device => device.getDeviceType() != deviceType);
        return ret;
    }

    public static List<DevicePort> GetDevicePortInfo(HashSet<string> disabledPortNames, out int numEnabled)
    {
        var devicePorts = new List<DevicePort>();

        var portNames = Utils.FindUsbCdcPortNames();
        foreach (var portName in portNames)
        {
            // This check is always true here because the name comes from the same list.
            if (portNames.Contains(portName))
            {
                // A port listed in disabledPortNames stays in the result but is not probed, so its
                // type stays invalid and its version stays empty.
                var newPort = new DevicePort(!disabledPortNames.Contains(portName), portName);
                devicePorts.Add(newPort);
            }
        }

        var msg = new FirmwareMessage(MsgId.MSG_ID_VERSION_REQUEST);
        numEnabled = 0;
        foreach (var device in devicePorts)
        {
            if (device.Enabled)
            {
                ++numEnabled;
                var rsp = SendMessageAndGetResponse(msg, device.PortName, MsgId.MSG_ID_VERSION_RESPONSE);
                // A reply with an empty payload leaves the port unidentified even though it
                // answered.
                if ((rsp != null) && (rsp.DataSize > 0))
                {
                    device.setDeviceType(rsp.Source);
                    device.FirmwareVersion = Utils.BytesToString(rsp.Data.ToArray());
                }
            }
        }

        return devicePorts;
    }

    #endregion

    #region private methods

    private static SerialPort? OpenSerialPort(string serialPortName)
    {
        if (!_portMap.TryGetValue(serialPortName, out var serialPort))
        {
            serialPort = new SerialPort(serialPortName);
            serialPort.WriteTimeout   = SerialPortWriteTimeoutMs;
            serialPort.ReadTimeout    = SerialPortReadTimeoutMs;
            _portMap[serialPortName] = serialPort;
        }

        // Retry the serial port open for very slow bootup of host board so it does't disable ports.
        var ok    = false;
        // With 10 tries and 500 ms between them, a port that will not open costs about 5 seconds
        // before null is returned.
        var count = MAX_OPEN_RETRIES;
        while (!ok && (count > 0))
        {
            try
            {
                // Calling Open on a port that is already open throws, so the retries run and it is
                // then returned still open.
                serialPort!.Open();
                ok = true;
            }
            catch (Exception)
            {
                System.Threading.Thread.Sleep(OPEN_RETRY_DELAY_MS);
                --count;
            }
        }

        // The port is returned only if it ended up open, so callers can treat null as a failed
        // open.
        if (!serialPort?.IsOpen ?? false)
        {
            serialPort = null;
        }

        return serialPort;
    }

    private static bool Send(SerialPort serialPort, FirmwareMessage message)
    {
        try
        {
            var sendData = message.ToByteArray();
            serialPort.Write(sendData, 0, sendData.Length);
            return true;
        }
        catch (TimeoutException)
        {
            // failed to respond in time
        }
        catch (Exception)
        {
            // otherwise we don't care because this will be retried.
        }

        return false;
    }

    private static FirmwareMessage? Receive(SerialPort serialPort)
    {
        FirmwareMessage? rsp = null;
        try
        {
            // The buffer holds one header plus the largest payload the code expects; a declared
            // size beyond that makes Read throw and the call return null.
            var data      = new byte[FirmwareMessage.MSG_MAX_DATA_LENGTH + FirmwareMessage.HEADER_SIZE]; // data size + header received in one Read() call
            var index     = 0;
            var bytesRead = 0;
            var remaining = FirmwareMessage.HEADER_SIZE;

            // Read may return fewer bytes than asked for, so it loops until the whole header has
            // arrived.
            while (remaining > 0)
            {
                bytesRead =  serialPort.Read(data, index, remaining);
                remaining -= bytesRead;
                index     += bytesRead;
            }

            // Only the payload length from the header is read, so the port never blocks waiting on
            // the start of a following message.
            remaining = (int)FirmwareMessage.GetDataSizeFromHeaderBytes(data);
            while (remaining > 0)
            {
                bytesRead =  serialPort.Read(data, index, remaining);
                remaining -= bytesRead;
                index     += bytesRead;
            }

            rsp = FirmwareMessage.CreateMessageFromData(data, index);
        }
        catch (TimeoutException)
        {
            // failed to respond in time
        }
        catch (Exception)
        {
            // otherwise we don't care because this will be retried.
        }

        return rsp;
    }

    #endregion

}

/*
 * Holds one serial port's name, enabled flag, firmware version and device type. The type starts as
 * MSG_SOURCE_INVALID and is filled in later, as SerialCommManager.GetDevicePortInfo does from a
 * version reply.
 */
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybridTestAndConfigurationLib;

public class DevicePort
{
    /// <summary>
    /// Computed again on each read from the current device type, so it follows setDeviceType.
    /// </summary>
    public string DeviceTypeString => MsgSourceUtils.ToFriendlyName(_deviceType);
    public bool   Enabled          { get; set; } = true;
    public string PortName         { get; set; } = "";
    public string FirmwareVersion  { get; set; } = "";

    private MsgSource _deviceType = MsgSource.MSG_SOURCE_INVALID;

    public DevicePort(bool enabled, string portName)
    {
        Enabled  = enabled;
        PortName = portName;
    }

    public DevicePort(bool enabled, string portName, MsgSource deviceType)
    {
        Enabled       = enabled;
        PortName      = portName;
        _deviceType = deviceType;
    }

    public void setDeviceType(MsgSource deviceType)
    {
        _deviceType = deviceType;
    }

    public MsgSource getDeviceType()
    {
        return _deviceType;
    }

    /// <summary>
    /// Used as display text: port name, a dash, then the friendly type name.
    /// </summary>
    public override string ToString()
    {
        return $"{PortName} - {DeviceTypeString}";
    }

}

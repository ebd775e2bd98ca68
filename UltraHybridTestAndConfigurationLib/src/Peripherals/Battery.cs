/*
 * Requests the battery reading from the board over the serial link and converts the millivolt
 * reply to volts.
 */
using UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Messages;

namespace UltraHybridTestAndConfigurationLib.Peripherals;

public static class Battery
{
    public static OpResult ReadVoltage(DevicePort devicePort, out float voltage)
    {
        var msg = new FirmwareMessage(MsgId.MSG_ID_BATTERY_REQUEST);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_BATTERY_RESPONSE);
        if (rsp != null)
        {
            // The board reports millivolts in Arg1; 3300 gives 3.3 V.
            voltage = rsp.Arg1 / 1000.0f;
            return OpResult.Ok;
        }
        // A missing or mismatched reply sets voltage to 0, so callers must check for NoResponse
        // rather than the value.
        voltage = 0;
        return OpResult.NoResponse;
    }

}

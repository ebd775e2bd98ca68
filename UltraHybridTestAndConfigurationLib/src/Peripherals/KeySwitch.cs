/*
 * Queries the board's key switch over the serial link, taking on-status from Arg1 and the on count
 * from Arg2.
 */
using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybridTestAndConfigurationLib.Peripherals;

public static class KeySwitch
{
    public static OpResult Read(DevicePort devicePort, out bool isOn, out uint onCount)
    {
        var msg = new FirmwareMessage(MsgId.MSG_ID_KEY_SWITCH_REQUEST);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_KEY_SWITCH_RESPONSE);
        if (rsp != null)
        {
            // Only the value 1 counts as on; any other status reads as off.
            isOn = (rsp.Arg1 == 1);
            onCount = rsp.Arg2;
            return OpResult.Ok;
        }
        // Without a matching reply both outputs read as off and zero, which only the NoResponse
        // result tells apart from a real reading.
        isOn = false;
        onCount = 0;
        return OpResult.NoResponse;
    }

}

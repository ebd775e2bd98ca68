/*
 * Sends two-line text or a brightness level to the board's LCD, each in one exchange that succeeds
 * only when the reply's Arg1 is 1. Both methods check their input first and return Failed without
 * sending anything when it is out of range.
 */
namespace UltraHybridTestAndConfigurationLib.Peripherals;

using System.Linq;
using System.Text;
using Messages;
using Messages.Enums;

public static class Lcd
{
    public const int MAX_CHARACTERS_PER_LINE = 16;

    public static OpResult SetText(DevicePort devicePort, string line1, string line2)
    {
        // A line over 16 characters is rejected outright, not shortened.
        if (line1.Length > MAX_CHARACTERS_PER_LINE || line2.Length > MAX_CHARACTERS_PER_LINE)
        {
            return OpResult.Failed;
        }
        // send line1+newline+line2 to the Client side, which updates its copy
        if (line2.Length > 0)   // only add newline if there's second line text
        {
            // For "HELLO" and "WORLD" the payload is "HELLO\nWORLD", 11 bytes; with an empty line2
            // it is just "HELLO".
            line1 = line1 + '\n' + line2;
        }
        // Encoding.ASCII turns any character outside ASCII into '?'.
        var textData = Encoding.ASCII.GetBytes(line1);

        OpResult opResult = OpResult.Ok;
        var msg = new FirmwareMessage(MsgId.MSG_ID_LCD_SET_TEXT_REQUEST, data: textData.ToList());
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName,
            MsgId.MSG_ID_LCD_SET_TEXT_RESPONSE);
        if (rsp != null)
        {
            if (rsp.Arg1 != 1)
            {
                opResult = OpResult.Failed;
            }
        }
        else
        {
            opResult = OpResult.NoResponse;
        }
        return opResult;
    }

    public static OpResult SetBrightness(DevicePort devicePort, uint percentage)
    {
        // Accepts 0 to 100. The value goes unchanged as the request's first argument.
        if (percentage > 100)
        {
            return OpResult.Failed;
        }

        OpResult opResult = OpResult.Ok;
        var msg = new FirmwareMessage(MsgId.MSG_ID_LCD_SET_BRIGHTNESS_REQUEST, percentage);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_LCD_SET_BRIGHTNESS_RESPONSE);
        if (rsp != null)
        {
            if (rsp.Arg1 != 1)
            {
                opResult = OpResult.Failed;
            }
        }
        else
        {
            opResult = OpResult.NoResponse;
        }
        return opResult;
    }

}

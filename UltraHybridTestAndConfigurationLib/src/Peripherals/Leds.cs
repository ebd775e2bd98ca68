/*
 * Sets every LED on a board at once, sending one byte per LED in a single exchange.
 */
using System.Collections.Generic;

using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybridTestAndConfigurationLib.Peripherals;

public static class Leds
{
    public const int NUM_GAME_LEDS = 10;
    public const int NUM_HOST_LEDS = 32;

    /// <summary>
    /// Sets the on/off state of all LEDs on the board.
    /// </summary>
    /// <param name="ledStates"></param>
    /// <returns>OpResult</returns>
    public static OpResult Set(DevicePort devicePort, List<LedState> ledStates)
    {
        // Host boards need 32 states; any other device type, including one never identified, needs
        // 10.
        var numLeds = NUM_GAME_LEDS;
        if (devicePort.getDeviceType() == MsgSource.MSG_SOURCE_HOST)
        {
            numLeds = NUM_HOST_LEDS;
        }

        // A list of the wrong length is rejected with Failed before anything is sent.
        if (ledStates.Count != numLeds)
        {
            return OpResult.Failed;
        }

        // Each LedState becomes one byte holding its enum value, in list order.
        var bytes = ledStates.ConvertAll(state => (byte)state);

        OpResult opResult = OpResult.Ok;
        var msg = new FirmwareMessage(MsgId.MSG_ID_LED_REQUEST, data: bytes);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_LED_RESPONSE);
        if (rsp != null)
        {
            // Only Arg1 of 1 counts as success.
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

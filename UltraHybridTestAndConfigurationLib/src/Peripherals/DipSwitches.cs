/*
 * Reads the board's 16 DIP switches in one request/response exchange and returns them either as a
 * bit string or as a bool array. Both overloads keep only the low 16 bits of Arg1 and return
 * NoResponse when no matching reply arrives.
 */
using System;

using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybridTestAndConfigurationLib.Peripherals;

public static class DipSwitches
{
    public static OpResult Read(DevicePort devicePort, out string switches)
    {
        var msg = new FirmwareMessage(MsgId.MSG_ID_DIP_SWITCH_REQUEST);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_DIP_SWITCH_RESPONSE);
        if (rsp != null)
        {
            // Masks to 16 bits and zero-pads, so Arg1 0x0005 gives "0000000000000101"; the first
            // character is bit 15.
            switches = Convert.ToString(rsp.Arg1 & 0x0000FFFF, 2).PadLeft(16, '0');
            return OpResult.Ok;
        }
        switches = "";
        return OpResult.NoResponse;
    }

    public static OpResult Read(DevicePort devicePort, out bool[] switches)
    {
        var msg = new FirmwareMessage(MsgId.MSG_ID_DIP_SWITCH_REQUEST);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_DIP_SWITCH_RESPONSE);
        switches = new bool[16];
        if (rsp != null)
        {
            var shift = 15;
            for (var i = 0; i < 16; i++)
            {
                // Index 0 takes bit 15 and index 15 takes bit 0, which matches the string
                // overload's left-to-right order.
                switches[i] = ((rsp.Arg1 >> shift) & 0x01) == 1;
                shift--;
            }

            return OpResult.Ok;
        }
        Array.Clear(switches, 0, switches.Length);
        return OpResult.NoResponse;
    }

}

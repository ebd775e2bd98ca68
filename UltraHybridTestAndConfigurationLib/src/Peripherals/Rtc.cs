/*
 * Gets and sets the board's real-time clock, each in one exchange. GetDateAndTime returns the
 * reply data as text with NUL padding removed. SetDateAndTime packs the PC's local time, shifted
 * by an hour offset, into two argument words.
 */
using System;

using UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Messages;

namespace UltraHybridTestAndConfigurationLib.Peripherals;

public static class Rtc
{
    /// <summary>
    /// For unit testing of messaging.
    /// </summary>
    /// <param name="dateAndTimeString"></param>
    /// <returns></returns>
    public static OpResult GetDateAndTime(DevicePort devicePort, out string dateAndTimeString)
    {
        OpResult opResult = OpResult.Ok;
        var msg = new FirmwareMessage(MsgId.MSG_ID_GET_DATETIME_REQUEST);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_GET_DATETIME_RESPONSE);
        if (rsp != null)
        {
            // An empty reply payload counts as Failed and gives an empty string.
            if (rsp.DataSize > 0)
            {
                dateAndTimeString = Utils.BytesToString(rsp.Data.ToArray());
            }
            else
            {
                dateAndTimeString = "";
                opResult = OpResult.Failed;
            }
            return opResult;
        }
        dateAndTimeString = "";
        opResult = OpResult.NoResponse;
        return opResult;
    }

    /// <summary>
    /// For unit testing of messaging.
    /// </summary>
    /// <param name="hourOffset"></param>
    /// <returns></returns>
    public static OpResult SetDateAndTime(DevicePort devicePort, int hourOffset)
    {
        // A negative hourOffset moves the time back, so -1 sends the time one hour before now.
        var date = DateTime.Now.AddHours(hourOffset);
        // Arg1 holds the year minus 2000 from bit 16 up, the month in bits 8–15 and the day in
        // bits 0–7.
        uint arg1 = (uint)((date.Year - 2000) << 16);
        arg1 |= (uint)(date.Month << 8);
        arg1 |= (uint)date.Day;
        // Arg2 packs hour, minute and second the same way, so 13:05:09 gives 0x000D0509.
        uint arg2 = (uint)(date.Hour << 16);
        arg2 |= (uint)(date.Minute << 8);
        arg2 |= (uint)date.Second;
        OpResult opResult = OpResult.Ok;
        var msg = new FirmwareMessage(MsgId.MSG_ID_SET_DATETIME_REQUEST, arg1, arg2);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_SET_DATETIME_RESPONSE);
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

/*
 * Reads, writes and wholly erases FRAM over the serial link. Read and Write move at most
 * FirmwareMessage.MSG_MAX_DATA_LENGTH bytes per exchange and stop at the first failure, while
 * EraseAll takes one exchange. Utils.SaveFramToFile and WriteFramFromFile choose HOST_FRAM_SIZE or
 * GAME_FRAM_SIZE by device type and move the whole array through Read and Write.
 */
using System.Collections.Generic;

using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybridTestAndConfigurationLib.Peripherals;

public static class Fram
{
    /// <summary>
    /// 16 * 1024 = 16,384 bytes, used by Utils for host boards.
    /// </summary>
    public static uint HOST_FRAM_SIZE = 16 * 1024;
    /// <summary>
    /// 8 * 1024 = 8,192 bytes, used by Utils for every device type other than host.
    /// </summary>
    public static uint GAME_FRAM_SIZE = 8 * 1024;

    /// <summary>
    /// Reads bytes from FRAM memory
    /// </summary>
    /// <param name="address"></param>
    /// <param name="numBytes"></param>
    /// <param name="data"></param>
    /// <returns>OpResult</returns>
    public static OpResult Read(DevicePort devicePort, uint address, uint numBytes, out List<byte>? data)
    {
        // A numBytes of zero skips the loop and returns Ok with an empty list.
        data = new();
        var remaining = numBytes;
        OpResult opResult = OpResult.Ok;
        while (remaining > 0)
        {
            var len = remaining;
            // Each chunk is the smaller of what is left and the message limit, so only the last
            // chunk can be shorter.
            if (len > FirmwareMessage.MSG_MAX_DATA_LENGTH)
            {
                len = FirmwareMessage.MSG_MAX_DATA_LENGTH;
            }

            var msg = new FirmwareMessage(MsgId.MSG_ID_FRAM_READ_REQUEST, address, len);
            var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_FRAM_READ_RESPONSE);
            if (rsp != null)
            {
                data.AddRange(rsp.Data);
            }
            else
            {
                // A missing reply clears the bytes already gathered, so callers never see a
                // partial image.
                data.Clear();
                opResult = OpResult.NoResponse;
                break;
            }

            address += len;
            remaining -= len;
        }
        return opResult;
    }

    /// <summary>
    /// Writes bytes to FRAM memory
    /// </summary>
    /// <param name="address"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static OpResult Write(DevicePort devicePort, uint address, List<byte> data)
    {
        // An empty list skips the loop and returns Ok without any exchange.
        var remaining = (uint)data.Count;
        OpResult opResult = OpResult.Ok;
        var offset = 0;
        while (remaining > 0)
        {
            var len = remaining;
            if (len > FirmwareMessage.MSG_MAX_DATA_LENGTH)
            {
                len = FirmwareMessage.MSG_MAX_DATA_LENGTH;
            }

            var msg = new FirmwareMessage(MsgId.MSG_ID_FRAM_WRITE_REQUEST, address, len, data.GetRange(offset, (int)len));
            var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_FRAM_WRITE_RESPONSE);
            if (rsp != null)
            {
                // The loop goes on only while the reply's Arg2 equals the chunk length. A mismatch
                // gives Failed after the earlier chunks are already stored.
                if (rsp.Arg2 == len)
                {
                    address += len;
                    remaining -= len;
                    offset += (int)len;
                    continue;
                }

                opResult = OpResult.Failed;
                break;
            }

            opResult = OpResult.NoResponse;
            break;
        }
        return opResult;
    }

    /// <summary>
    /// Erases the entire FRAM memory array
    /// </summary>
    public static OpResult EraseAll(DevicePort devicePort)
    {
        var msg = new FirmwareMessage(MsgId.MSG_ID_FRAM_ERASE_REQUEST);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_FRAM_ERASE_RESPONSE);
        if (rsp != null)
        {
            if (rsp.Arg1 == 1)
            {
                return OpResult.Ok;
            }
            return OpResult.Failed;

        }
        return OpResult.NoResponse;
    }

}

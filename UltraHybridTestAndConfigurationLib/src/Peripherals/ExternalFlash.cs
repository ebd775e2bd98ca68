/*
 * Reads, writes and erases the board's external flash over the serial link. Read and Write split a
 * transfer into chunks of at most FirmwareMessage.MSG_MAX_DATA_LENGTH bytes and make one
 * SerialCommManager.SendMessageAndGetResponse exchange per chunk, moving the address forward by
 * each chunk's length. Each method stops at the first missing or bad reply and returns the
 * matching OpResult. Erase covers one block in a single exchange.
 */
using System.Collections.Generic;

using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybridTestAndConfigurationLib.Peripherals;

public static class ExternalFlash
{
    /// <summary>
    /// Size in bytes: 1024 * 1024 = 1,048,576.
    /// </summary>
    public const uint EXTERNAL_FLASH_SIZE           = 1024 * 1024;
    /// <summary>
    /// Erase's summary names this as its blockSize. Erase passes blockSize on unchanged, and no
    /// unit conversion happens in this class.
    /// </summary>
    public const uint EXERNAL_FLASH_MIN_ERASE_BLOCK_SIZE_K = 4;

    /// <summary>
    /// Reads bytes from external flash memory
    /// </summary>
    /// <param name="devicePort"></param>
    /// <param name="address"></param>
    /// <param name="numBytes"></param>
    /// <param name="data"></param>
    /// <returns>OpResult</returns>
    public static OpResult Read(DevicePort devicePort, uint address, uint numBytes, out List<byte>? data)
    {
        // Requests are split into pieces of at most MSG_MAX_DATA_LENGTH bytes, each sent with its address
        // and length.
        data = new();
        // A numBytes of zero skips the loop, so the result is Ok with an empty list.
        var remaining = numBytes;
        OpResult opResult = OpResult.Ok;
        while (remaining > 0)
        {
            var len = remaining;
            // With a limit of N, a request for 2N+1 bytes takes three exchanges of N, N and 1
            // bytes.
            if (len > FirmwareMessage.MSG_MAX_DATA_LENGTH)
            {
                len = FirmwareMessage.MSG_MAX_DATA_LENGTH;
            }

            var msg = new FirmwareMessage(MsgId.MSG_ID_EXTERNAL_FLASH_READ_REQUEST, address, len);
            var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_EXTERNAL_FLASH_READ_RESPONSE);
            if (rsp != null)
            {
                // Chunks are appended in request order, so the list ends up in address order.
                data.AddRange(rsp.Data);
            }
            else
            {
                // Any missing reply throws away the bytes gathered so far, so the caller gets
                // either every chunk or an empty list.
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
    /// Writes bytes to external flash memory
    /// </summary>
    /// <param name="devicePort"></param>
    /// <param name="address"></param>
    /// <param name="data"></param>
    /// <returns></returns>
    public static OpResult Write(DevicePort devicePort, uint address, List<byte> data)
    {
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

            // GetRange copies the chunk at offset. Offset tracks the position in the list and
            // address tracks the position in flash, and both advance by len.
            var msg = new FirmwareMessage(MsgId.MSG_ID_EXTERNAL_FLASH_WRITE_REQUEST, address, len, data.GetRange(offset, (int)len));
            var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_EXTERNAL_FLASH_WRITE_RESPONSE);
            if (rsp != null)
            {
                // The reply's Arg2 must echo the chunk length. Any other value ends the write with
                // Failed, and the chunks sent before it stay written.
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
    /// Erases a block of memory - should use EXERNAL_FLASH_MIN_ERASE_BLOCK_SIZE_K for blockSize.
    /// </summary>
    /// <param name="devicePort"></param>
    /// <param name="address"></param>
    /// <param name="blockSize"></param>
    /// <returns></returns>
    public static OpResult Erase(DevicePort devicePort, uint address, uint blockSize)
    {
        var msg = new FirmwareMessage(MsgId.MSG_ID_EXTERNAL_FLASH_ERASE_REQUEST, address, blockSize);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_EXTERNAL_FLASH_ERASE_RESPONSE);
        if (rsp != null)
        {
            // Arg1 of 1 means success; any other value gives Failed.
            if (rsp.Arg1 == 1)
            {
                return OpResult.Ok;
            }
            return OpResult.Failed;

        }
        return OpResult.NoResponse;
    }

}

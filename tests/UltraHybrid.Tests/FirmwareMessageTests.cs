/*
 * Checks FirmwareMessage framing. ToByteArray writes a 15-byte header of id, source and port
 * bytes, then Arg1, Arg2 and the data length as big-endian 32-bit values, then the data, and
 * CreateMessageFromData parses that back. Parsing returns null for a wrong expected id, an invalid
 * source or port, or a length that does not cover the header and the declared data.
 */
using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybrid.Tests;

public class FirmwareMessageTests
{
    /// <summary>
    /// Builds one fixed response whose Arg values have four distinct bytes each, so any byte-order
    /// slip shows in the expected array.
    /// </summary>
    private static byte[] Bytes(MsgSource source = MsgSource.MSG_SOURCE_HOST, MsgPort port = MsgPort.MSG_PORT_USB_CDC)
    {
        return new FirmwareMessage(MsgId.MSG_ID_FRAM_READ_RESPONSE, source, port, 0x01020304, 0xA0B0C0D0,
            new List<byte> { 9, 8, 7 }).ToByteArray();
    }

    [Fact]
    public void ToByteArrayLaysOutTheHeaderBigEndianAndCreateMessageFromDataReadsItBack()
    {
        var bytes = Bytes();

        Assert.Equal(new byte[] { 0x15, 1, 0, 1, 2, 3, 4, 0xA0, 0xB0, 0xC0, 0xD0, 0, 0, 0, 3, 9, 8, 7 }, bytes);
        var msg = FirmwareMessage.CreateMessageFromData(bytes, bytes.Length, MsgId.MSG_ID_FRAM_READ_RESPONSE);
        Assert.NotNull(msg);
        Assert.Equal(MsgId.MSG_ID_FRAM_READ_RESPONSE, msg!.Id);
        Assert.Equal(MsgSource.MSG_SOURCE_HOST, msg.Source);
        Assert.Equal(MsgPort.MSG_PORT_USB_CDC, msg.Port);
        Assert.Equal(0x01020304u, msg.Arg1);
        Assert.Equal(0xA0B0C0D0u, msg.Arg2);
        Assert.Equal(new byte[] { 9, 8, 7 }, msg.Data);
        Assert.Equal("09 08 07 ", msg.GetDataAsHexText());
        // ToString shows each Arg in decimal and hex: 0x01020304 is 16909060 and 0xA0B0C0D0 is
        // 2695938256.
        Assert.Equal("[ Id: MSG_ID_FRAM_READ_RESPONSE, Source: MSG_SOURCE_HOST, Port: MSG_PORT_USB_CDC, "
            + "Arg1: 16909060 (01020304), Arg2: 2695938256 (A0B0C0D0), DataSize: 3 ]", msg.ToString());
    }

    [Fact]
    public void OutgoingMessagesDefaultTheirArgsToZero()
    {
        // The single number fills Arg1, so 50 lands at the end of bytes 3 to 6, with source, port
        // and Arg2 left 0 and a data length of 0.
        var msg = new FirmwareMessage(MsgId.MSG_ID_LCD_SET_BRIGHTNESS_REQUEST, 50u);

        Assert.Equal(new byte[] { (byte)MsgId.MSG_ID_LCD_SET_BRIGHTNESS_REQUEST, 0, 0, 0, 0, 0, 50, 0, 0, 0, 0, 0, 0, 0, 0 },
            msg.ToByteArray());
    }

    [Fact]
    public void CreateMessageFromDataRefusesBadMessages()
    {
        var good = Bytes();
        Assert.Null(FirmwareMessage.CreateMessageFromData(good, good.Length, MsgId.MSG_ID_FRAM_WRITE_RESPONSE));
        var badSource = Bytes(MsgSource.MSG_SOURCE_INVALID);
        Assert.Null(FirmwareMessage.CreateMessageFromData(badSource, badSource.Length));
        var badPort = Bytes(port: MsgPort.MSG_PORT_INVALID);
        Assert.Null(FirmwareMessage.CreateMessageFromData(badPort, badPort.Length));
        // One byte short of the three declared data bytes is refused, and so is a buffer shorter
        // than the header.
        Assert.Null(FirmwareMessage.CreateMessageFromData(good, good.Length - 1));
        Assert.Null(FirmwareMessage.CreateMessageFromData(good, FirmwareMessage.HEADER_SIZE - 1));
    }
}

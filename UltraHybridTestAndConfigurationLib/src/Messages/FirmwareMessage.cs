/*
 * Models one firmware message: a 15-byte header followed by up to 1024 data bytes. The header
 * holds the id, source and port as single bytes, then Arg1, Arg2 and the data length as 4-byte
 * fields. ToByteArray serializes a message with its multi-byte fields written most significant
 * byte first. CreateMessageFromData parses a received buffer and returns null for an unexpected
 * id, an invalid source or port, or a length that runs past the buffer. The static header helpers
 * pull the id and data length out of the header bytes alone.
 */
using System.Text;
using UltraHybridTestAndConfigurationLib.Messages.Enums;

namespace UltraHybridTestAndConfigurationLib.Messages
{
  public class FirmwareMessage
  {
    public const int MSG_MAX_DATA_LENGTH = 1024;
    /// <summary>
    /// Three single bytes plus three 4-byte fields: 3 + 4 + 4 + 4 = 15.
    /// </summary>
    public const int HEADER_SIZE = 15;
    /// <summary>
    /// The length field follows id, source, port, Arg1 and Arg2: 3 + 4 + 4 = 11.
    /// </summary>
    public const int HEADER_DATA_SIZE_OFFSET = 11;


    public MsgId Id { get; private set; }
    public MsgSource Source { get; private set; }
    public MsgPort Port { get; private set; }
    public UInt32 Arg1 { get; private set; }
    public UInt32 Arg2 { get; private set; }
    /// <summary>
    /// Derived from Data on each read, so it always matches the payload.
    /// </summary>
    public UInt32 DataSize { get { return (UInt32)Data.Count; } }
    public List<byte> Data { get; }

    public FirmwareMessage(MsgId id, MsgSource source, MsgPort port, UInt32 arg1, UInt32 arg2, List<byte>? data = null)
    {
      Id = id;
      Source = source;
      Port = port;
      Arg1 = arg1;
      Arg2 = arg2;

      // A fresh list is built and filled from the argument, so later changes to the caller's list
      // don't reach this message.
      Data = new List<byte>();
      if (data != null)
      {
        // A payload of 1025 bytes or more throws; exactly 1024 is accepted.
        if (data.Count > MSG_MAX_DATA_LENGTH)
        {
          throw new ArgumentOutOfRangeException("Data length exceeds maximum for FirmwareMessage.");
        }

        Data.AddRange(data);
      }
    }

    /// <summary>
    /// Source and port are left at 0: the test and configuration tool over USB CDC, as outgoing
    /// messages are sent.
    /// </summary>
    public FirmwareMessage(MsgId id, UInt32 arg1 = 0, UInt32 arg2 = 0, List<byte>? data = null) : this(id, 0, 0, arg1, arg2, data) { }
    /// <summary>
    /// Single-argument calls bind here rather than to the overload with optional parameters, with
    /// the same result: everything but the id is zero and there is no data.
    /// </summary>
    public FirmwareMessage(MsgId id) : this(id, 0, 0, 0, 0) { }

    public bool DataMatches(FirmwareMessage other)
    {
      return Data.SequenceEqual(other.Data);
    }

    public bool DataMatches(List<byte> data)
    {
      return Data.SequenceEqual(data);
    }

    public string GetDataAsHexText(UInt32 bytesPerLine = 16)
    {
      // An empty payload yields an empty string instead of calling the formatter.
      if (DataSize > 0)
      {
        return Utils.ArrayToHexString(Data.ToArray(), 0, Data.Count, bytesPerLine);
      }

      return "";
    }

    public byte[] ToByteArray()
    {
      byte[] bytes = new byte[HEADER_SIZE + DataSize];
      int byteOffset = 0;

      bytes[byteOffset++] = (byte)this.Id;
      bytes[byteOffset++] = (byte)this.Source;
      bytes[byteOffset++] = (byte)this.Port;
      bytes[byteOffset++] = (byte)(this.Arg1 >> 24);
      bytes[byteOffset++] = (byte)(this.Arg1 >> 16);
      bytes[byteOffset++] = (byte)(this.Arg1 >> 8);
      bytes[byteOffset++] = (byte)(this.Arg1);
      bytes[byteOffset++] = (byte)(this.Arg2 >> 24);
      bytes[byteOffset++] = (byte)(this.Arg2 >> 16);
      bytes[byteOffset++] = (byte)(this.Arg2 >> 8);
      bytes[byteOffset++] = (byte)(this.Arg2);
      // DataSize goes in bytes 11..14, the position GetDataSizeFromHeaderBytes reads.
      bytes[byteOffset++] = (byte)(this.DataSize >> 24);
      bytes[byteOffset++] = (byte)(this.DataSize >> 16);
      bytes[byteOffset++] = (byte)(this.DataSize >> 8);
      bytes[byteOffset++] = (byte)(this.DataSize);

      Array.Copy(this.Data.ToArray(), 0, bytes, byteOffset, this.DataSize);

      return (bytes);
    }

    public override string ToString()
    {
      StringBuilder sb = new StringBuilder();
      sb.Append("[ ");
      sb.AppendFormat("Id: {0}", Id);
      sb.AppendFormat(", Source: {0}", Source);
      sb.AppendFormat(", Port: {0}", Port);
      // Shows each argument in decimal and as 8 hex digits, e.g. 255 (000000FF).
      sb.AppendFormat(", Arg1: {0} ({0:X8})", Arg1);
      sb.AppendFormat(", Arg2: {0} ({0:X8})", Arg2);
      sb.AppendFormat(", DataSize: {0} ]", DataSize);

      return (sb.ToString());
    }

    public static MsgId GetMsgIdFromHeaderBytes(byte[] header)
    {
      return MsgIdUtils.MsgIdFromByte(header[0]);
    }

    public static UInt32 GetDataSizeFromHeaderBytes(byte[] header)
    {
      UInt32 dataSize = 0;
      Utils.BytesToUint32(header, HEADER_DATA_SIZE_OFFSET, out dataSize);

      return dataSize;
    }

    public static FirmwareMessage? CreateMessageFromData(byte[] buff, int buffLen, MsgId? expectedId = null)
    {
      int byteOffset = 0;

      // The id is checked against expectedId before anything else; with no expectedId, any id,
      // including MSG_ID_INVALID, passes.
      MsgId msgId = MsgIdUtils.MsgIdFromByte(buff[byteOffset++]);
      if (expectedId.HasValue == true)
      {
        if (msgId != expectedId)
        {
          return null;
        }
      }

      MsgSource msgSource = MsgSourceUtils.MsgSourceFromByte(buff[byteOffset++]);
      if (msgSource == MsgSource.MSG_SOURCE_INVALID)
      {
        return null;
      }

      MsgPort msgPort = MsgPortUtils.MsgPortFromByte(buff[byteOffset++]);
      if (msgPort == MsgPort.MSG_PORT_INVALID)
      {
        return null;
      }

      UInt32 msgArg1;
      // Each 4-byte field advances byteOffset by 4 only after a successful conversion; a failed
      // conversion returns null.
      if (Utils.BytesToUint32(buff, byteOffset, out msgArg1) == false)
      {
        return null;
      }
      byteOffset += 4;

      UInt32 msgArg2;
      if (Utils.BytesToUint32(buff, byteOffset, out msgArg2) == false)
      {
        return null;
      }
      byteOffset += 4;

      UInt32 msgDataLen;
      if (Utils.BytesToUint32(buff, byteOffset, out msgDataLen) == false)
      {
        return null;
      }
      byteOffset += 4;

      // The int plus uint sum is computed as long, so a huge declared length can't wrap. With
      // buffLen 20, a length of 6 needs 15 + 6 = 21 bytes and returns null, while a length of 5
      // fits exactly.
      if (byteOffset + msgDataLen > buffLen)
      {
        return null;
      }

      List<byte> data = new List<byte>(new ArraySegment<byte>(buff, byteOffset, (int)msgDataLen));

      // A length above MSG_MAX_DATA_LENGTH that still fits in the buffer reaches the constructor
      // and throws instead of returning null.
      return new FirmwareMessage(msgId, msgSource, msgPort, msgArg1, msgArg2, data);
    }
  }
}

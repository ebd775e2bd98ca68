namespace UltraHybridTestAndConfigurationLib.Messages.Enums
{
  public enum MsgPort : byte
  {
    MSG_PORT_INVALID = 0x00,
    MSG_PORT_DIAGNOSTIC = 0x01,
    MSG_PORT_KEYPAD = 0x02,
    MSG_PORT_DOOR_C_ADA = 0x03,
    MSG_PORT_DOOR_A = 0x04,
    MSG_PORT_DOOR_B_D = 0x05,
  };

  public static class MsgPortUtils
  {
    /// <summary>
    /// Bytes 0..5 map directly to ports; anything higher is INVALID.
    /// </summary>
    public static MsgPort MsgPortFromByte(byte b)
    {
      if (b < 0x06)
      {
        return (MsgPort)b;
      }
      
      return MsgPort.MSG_PORT_INVALID;
    }

    public static string ToFriendlyName(this MsgPort port)
    {
      return port.ToString().Replace("MSG_PORT_", "").Replace("_", " ");
    }
  }
}

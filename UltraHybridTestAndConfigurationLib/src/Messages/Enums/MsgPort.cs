/*
 * Maps a received byte to MsgPort, clamping values at or above MSG_PORT_INVALID to it, and builds
 * display names from the enum text.
 */
namespace UltraHybridTestAndConfigurationLib.Messages.Enums
{
  public static class MsgPortUtils
  {
    public static MsgPort MsgPortFromByte(byte b)
    {
      if (b < (byte)MsgPort.MSG_PORT_INVALID)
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

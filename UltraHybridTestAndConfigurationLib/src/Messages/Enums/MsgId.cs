namespace UltraHybridTestAndConfigurationLib.Messages.Enums
{
  public static class MsgIdUtils
  {
    /// <summary>
    /// Any byte below 0x41 (MSG_ID_INVALID) is cast directly; anything higher is INVALID.
    /// </summary>
    public static MsgId MsgIdFromByte(byte b)
    {
      if (b < (byte)MsgId.MSG_ID_INVALID)
      {
        return (MsgId)b;
      }

      return MsgId.MSG_ID_INVALID;
    }

    public static string ToFriendlyName(this MsgId id)
    {
      return id.ToString().Replace("MSG_ID_", "").Replace("_", " ");
    }
  }
}

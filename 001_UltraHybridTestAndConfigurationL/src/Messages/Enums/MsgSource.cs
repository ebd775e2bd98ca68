namespace UltraHybridTestAndConfigurationLib.Messages.Enums
{
  public enum MsgSource : byte
  {
    MSG_SOURCE_INVALID = 0x00,
    MSG_SOURCE_TEST_AND_CONFIG_TOOL = 0x01,
    MSG_SOURCE_HOST = 0x02,
    MSG_SOURCE_GAME_INTERFACE = 0x03,
    MSG_SOURCE_DIAGNOSTIC_INTERFACE = 0x04,
  };

  public static class MsgSourceUtils
  {
    /// <summary>
    /// Any byte from 4 upward maps to INVALID, including 0x04, which is the diagnostic interface
    /// value.
    /// </summary>
    public static MsgSource MsgSourceFromByte(byte b)
    {
      if (b < 0x04)
      {
        return (MsgSource)b;
      }

      return MsgSource.MSG_SOURCE_INVALID;
    }

    /// <summary>
    /// INVALID and unnamed values give "none".
    /// </summary>
    public static string ToFriendlyName(this MsgSource source)
    {
      switch (source)
      {
        case MsgSource.MSG_SOURCE_TEST_AND_CONFIG_TOOL:
          return "Ultra Hybrid Test and Configuration Tool";
        case MsgSource.MSG_SOURCE_HOST:
          return "Ultra Hybrid Host";
        case MsgSource.MSG_SOURCE_GAME_INTERFACE:
          return "Ultra Hybrid Game Interface";
        case MsgSource.MSG_SOURCE_DIAGNOSTIC_INTERFACE:
          return "Ultra Hybrid Diagnostic Interface";
      }

      return "none";
    }
  }
}

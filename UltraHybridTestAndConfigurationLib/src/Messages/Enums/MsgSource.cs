/*
 * Maps a received byte to MsgSource, clamping out-of-range values to MSG_SOURCE_INVALID, and gives
 * each known source a fixed display name.
 */
namespace UltraHybridTestAndConfigurationLib.Messages.Enums
{
  public static class MsgSourceUtils
  {
    /// <summary>
    /// Bytes 0..3 map directly to sources; 0x04 (INVALID) and anything higher are INVALID.
    /// </summary>
    public static MsgSource MsgSourceFromByte(byte b)
    {
      if (b < (byte)MsgSource.MSG_SOURCE_INVALID)
      {
        return (MsgSource)b;
      }

      return MsgSource.MSG_SOURCE_INVALID;
    }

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

      // Reached for MSG_SOURCE_INVALID or any value outside the four listed cases.
      return "none";
    }
  }
}

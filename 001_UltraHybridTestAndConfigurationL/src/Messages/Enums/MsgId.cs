namespace UltraHybridTestAndConfigurationLib.Messages.Enums
{
  /// <summary>
  /// Ids pair each request with a response whose value is one higher.
  /// </summary>
  public enum MsgId : byte
  {
    MSG_ID_INVALID = 0x00,
    MSG_ID_VERSION_COMPATIBILITY_CHECK = 0x01,
    MSG_ID_VERSION_COMPATIBILITY_CHECK_RESPONSE = 0x02,
    MSG_ID_SERIAL_NUMBER_UPDATE = 0x03,
    MSG_ID_SERIAL_NUMBER_UPDATE_RESPONSE = 0x04,
    MSG_ID_GET_SERIAL_NUMBER = 0x05,
    MSG_ID_GET_SERIAL_NUMBER_RESPONSE = 0x06,
    MSG_ID_READ_UID_CARD_NUMBER = 0x07,
    MSG_ID_READ_UID_CARD_NUMBER_RESPONSE = 0x08,
    MSG_ID_WRITE_UID_CARD_NUMBER = 0x09,
    MSG_ID_WRITE_UID_CARD_NUMBER_RESPONSE = 0x0A,
    MSG_ID_REQUEST_DEVICE_INFO = 0x10,
    MSG_ID_DEVICE_INFO_RESPONSE = 0x11,
    MSG_ID_RUN_SELF_TEST = 0x12,
    MSG_ID_RUN_SELF_TEST_RESPONSE = 0x13,
    MSG_ID_BOARD_SERIAL_NUMBER_UPDATE  = 0x14,
    MSG_ID_BOARD_SERIAL_NUMBER_UPDATE_RESPONSE = 0x15,
    MSG_ID_GET_BOARD_SERIAL_NUMBER = 0x18,
    MSG_ID_GET_BOARD_SERIAL_NUMBER_RESPONSE = 0x19,
    MSG_ID_SET_MANUFACTURING_DATE = 0x1A,
    MSG_ID_SET_MANUFACTURING_DATE_RESPONSE = 0x1B,
    MSG_ID_GET_MANUFACTURING_DATE = 0x1C,
    MSG_ID_GET_MANUFACTURING_DATE_RESPONSE = 0x1D,
    MSG_ID_GET_1WIRE_ID = 0x24,
    MSG_ID_GET_1WIRE_ID_RESPONSE = 0x25,
    MSG_ID_LOAD_GAME_CONNECT_FIRMWARE = 0x28,
    MSG_ID_LOAD_GAME_CONNECT_FIRMWARE_RESPONSE = 0x29,
    MSG_ID_SET_SOUND_SETTINGS = 0x2A,
    MSG_ID_SET_SOUND_SETTINGS_RESPONSE = 0x2B,
    MSG_ID_SET_FUNCTION_SWITCH_SETTING = 0x2C,
    MSG_ID_SET_FUNCTION_SWITCH_SETTING_RESPONSE = 0x2D,
    MSG_ID_SET_LED_INTENSITY = 0x32,
    MSG_ID_SET_LED_INTENSITY_RESPONSE = 0x33,
    MSG_ID_SET_PAN_ID = 0x38,
    MSG_ID_SET_PAN_ID_RESPONSE = 0x39,
    MSG_ID_GET_PAN_ID = 0x3A,
    MSG_ID_GET_PAN_ID_RESPONSE = 0x3B,
    MSG_ID_SET_GAME_COMM_PROTOCOL = 0x40,
    MSG_ID_SET_GAME_COMM_PROTOCOL_RESPONSE = 0x41,
  };

  public static class MsgIdUtils
  {
    /// <summary>
    /// Any byte below 0x41 is cast directly, even values with no named member.
    /// </summary>
    public static MsgId MsgIdFromByte(byte b)
    {
      if (b < 0x41)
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

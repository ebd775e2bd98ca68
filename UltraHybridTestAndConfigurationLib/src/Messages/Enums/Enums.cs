/*
 * Defines the byte-sized message IDs, ports and sources used across the library. Every member's
 * value is implicit and counts up from the first, so inserting or reordering a member renumbers
 * all the members after it.
 */
namespace UltraHybridTestAndConfigurationLib.Messages.Enums
{
    /// <summary>
    /// From the version pair through the debug-metrics pair, each request has an even value and its
    /// response the next odd one; e.g. version request 0 and response 1, echo request 2 and
    /// response 3.
    /// </summary>
    public enum MsgId : byte
    {
        MSG_ID_VERSION_REQUEST = 0,
        MSG_ID_VERSION_RESPONSE,
        MSG_ID_ECHO_REQUEST,
        MSG_ID_ECHO_RESPONSE,
        MSG_ID_DIAG_TEST_RS485_REQUEST,
        MSG_ID_DIAG_TEST_RS485_RESPONSE,
        MSG_ID_DIAG_TEST_RS232_A_REQUEST,
        MSG_ID_DIAG_TEST_RS232_A_RESPONSE,
        MSG_ID_DIAG_TEST_RS232_B_REQUEST,
        MSG_ID_DIAG_TEST_RS232_B_RESPONSE,
        MSG_ID_DIAG_TEST_XBEE_RTS_REQUEST,
        MSG_ID_DIAG_TEST_XBEE_RTS_RESPONSE,
        MSG_ID_DIAG_TEST_EGM_REQUEST,
        MSG_ID_DIAG_TEST_EGM_RESPONSE,
        MSG_ID_DIP_SWITCH_REQUEST,
        MSG_ID_DIP_SWITCH_RESPONSE,
        MSG_ID_LED_REQUEST,
        MSG_ID_LED_RESPONSE,
        MSG_ID_FRAM_WRITE_REQUEST,
        MSG_ID_FRAM_WRITE_RESPONSE,
        MSG_ID_FRAM_READ_REQUEST,
        MSG_ID_FRAM_READ_RESPONSE,
        MSG_ID_FRAM_ERASE_REQUEST,
        MSG_ID_FRAM_ERASE_RESPONSE,
        MSG_ID_XBEE_SET_RTS_STATE_REQUEST,
        MSG_ID_XBEE_SET_RTS_STATE_RESPONSE,
        MSG_ID_BATTERY_REQUEST,
        MSG_ID_BATTERY_RESPONSE,
        MSG_ID_KEY_SWITCH_REQUEST,
        MSG_ID_KEY_SWITCH_RESPONSE,
        MSG_ID_GET_DATETIME_REQUEST,
        MSG_ID_GET_DATETIME_RESPONSE,
        MSG_ID_SET_DATETIME_REQUEST,
        MSG_ID_SET_DATETIME_RESPONSE,
        MSG_ID_EXTERNAL_FLASH_WRITE_REQUEST,
        MSG_ID_EXTERNAL_FLASH_WRITE_RESPONSE,
        MSG_ID_EXTERNAL_FLASH_READ_REQUEST,
        MSG_ID_EXTERNAL_FLASH_READ_RESPONSE,
        MSG_ID_EXTERNAL_FLASH_ERASE_REQUEST,
        MSG_ID_EXTERNAL_FLASH_ERASE_RESPONSE,
        MSG_ID_USB_HOST_INFO_REQUEST,
        MSG_ID_USB_HOST_INFO_RESPONSE,
        MSG_ID_LCD_SET_TEXT_REQUEST,
        MSG_ID_LCD_SET_TEXT_RESPONSE,
        MSG_ID_LCD_SET_BRIGHTNESS_REQUEST,
        MSG_ID_LCD_SET_BRIGHTNESS_RESPONSE,
        MSG_ID_KEYPAD_REQUEST,
        MSG_ID_KEYPAD_RESPONSE,
        MSG_ID_CLEAR_KEYPAD_COUNTS_REQUEST,
        MSG_ID_CLEAR_KEYPAD_COUNTS_RESPONSE,
        MSG_ID_ETH_CABLE_CONNECTED_REQUEST,
        MSG_ID_ETH_CABLE_CONNECTED_RESPONSE,
        MSG_ID_GAME_TEST_EGM_EXP_REQUEST,
        MSG_ID_GAME_TEST_EGM_EXP_RESPONSE,
        /// <summary>
        /// Control is 54 and report is 55, so this pair fills an even/odd slot even though its
        /// names differ.
        /// </summary>
        MSG_ID_DIAG_RS485_MONITOR_CONRTOL,
        MSG_ID_DIAG_RS485_MONITOR_REPORT,
        MSG_ID_SET_PAN_ID_REQUEST,
        MSG_ID_SET_PAN_ID_RESPONSE,
        MSG_ID_GET_PAN_ID_REQUEST,       
        MSG_ID_GET_PAN_ID_RESPONSE,
        MSG_ID_DEBUG_METRICS_DATA_REQUEST,
        MSG_ID_DEBUG_METRICS_DATA_RESPONSE,
        // Internal Messages Below       
        MSG_ID_INTERNAL_USB_INFO,          // from Host to GM on connect/disconnect of USB port
        /// <summary>
        /// The internal IDs continue after the debug-metrics response at 61: USB info is 62, this
        /// member is 63, UART error is 64 and INVALID is 65.
        /// </summary>
        MSG_ID_INTERNAL_EGM_IN_PULSE,
        MSG_ID_INTERNAL_UART_ERROR,       
        MSG_ID_INVALID,
    };

    /// <summary>
    /// Values run from 0 to 6, with INVALID last.
    /// </summary>
    public enum MsgPort : byte
    {
        MSG_PORT_USB_CDC = 0,
        MSG_PORT_XBEE,
        MSG_PORT_RS232_A,
        MSG_PORT_RS232_B,
        MSG_PORT_RS485,
        MSG_PORT_INTERNAL,  // Internal and should not be used in external message
        MSG_PORT_INVALID,
    };

    /// <summary>
    /// Returned by getDeviceType; the board config code uses host and game-interface to pick
    /// address sets, and any other value makes those calls fail.
    /// </summary>
    public enum MsgSource: byte     /// These values are NOT used in messages, but are used internally by the app library
    {
        MSG_SOURCE_TEST_AND_CONFIG_TOOL,
        MSG_SOURCE_HOST,    // Host side of serial port
        MSG_SOURCE_GAME_INTERFACE,  // Game Interface (GM) side of serial port
        MSG_SOURCE_DIAGNOSTIC_INTERFACE,  // Diagnostic Interface side of serial port
        MSG_SOURCE_INVALID,
    };
}

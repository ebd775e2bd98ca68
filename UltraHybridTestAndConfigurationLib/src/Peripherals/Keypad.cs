/*
 * Reads and clears the board's per-key press counters and gives the 16 keys display names.
 * GetKeyPressedCounts and ClearKeyPressedCounts each make one exchange through
 * SerialCommManager.SendMessageAndGetResponse. A key id is the key's position in the count array
 * that the firmware returns.
 */
using UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Messages;
using System;

namespace UltraHybridTestAndConfigurationLib.Peripherals;

public class KeyPad
{
    /// <summary>
    /// Also the exact data size a keypad reply must have and the length of the count array.
    /// </summary>
    public const uint NUM_KEYPAD_KEYS       = 16;
    /// <summary>
    /// Ids 0–15 index both the reply data and keyPressedCounts. They do not follow digit order: 1,
    /// 4, 7 and CLEAR take 0 to 3, so KEY_ID_2 is 4 and KEY_ID_0 is 7.
    /// </summary>
    public const int KEY_ID_1               = 0;
    public const int KEY_ID_4               = 1;
    public const int KEY_ID_7               = 2;
    public const int KEY_ID_CLEAR           = 3;
    public const int KEY_ID_2               = 4;
    public const int KEY_ID_5               = 5;
    public const int KEY_ID_8               = 6;
    public const int KEY_ID_0               = 7;
    public const int KEY_ID_3               = 8;
    public const int KEY_ID_6               = 9;
    public const int KEY_ID_9               = 10;
    public const int KEY_ID_SELECT          = 11;
    public const int KEY_ID_DAILIES         = 12;
    public const int KEY_ID_LAST_CASHOUT    = 13;
    public const int KEY_ID_LAST_10_CASHOUTS= 14;
    public const int KEY_ID_KNOCKOFF        = 15;

    /// <summary>
    /// Retrives keypad press count for each of the 16 keys.
    /// </summary>
    /// <param name="keyPressedCounts"></param>
    /// <returns>false if unable to read key counts</returns>
    public static OpResult GetKeyPressedCounts(DevicePort devicePort, out byte[] keyPressedCounts)
    {
        // Allocated before the exchange, so the out array is 16 zero bytes on Failed or
        // NoResponse.
        keyPressedCounts = new byte[NUM_KEYPAD_KEYS];
        var msg = new FirmwareMessage(MsgId.MSG_ID_KEYPAD_REQUEST);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_KEYPAD_RESPONSE);
        if (rsp != null)
        {
            // A reply whose data size is anything other than 16 gives Failed and leaves the array
            // zeroed.
            if (rsp.DataSize == NUM_KEYPAD_KEYS)
            {
                // Each count is a single byte, copied in key-id order, so KEY_ID_CLEAR's count
                // lands at index 3.
                Array.Copy(rsp.Data.ToArray(), keyPressedCounts, NUM_KEYPAD_KEYS);
                return OpResult.Ok;
            }
            return OpResult.Failed;
        }
        return OpResult.NoResponse;
    }

    /// <summary>
    /// Zeroes all cumulative key pressed counts
    /// </summary>
    /// <returns>false if not successfully cleared</returns>
    public static OpResult ClearKeyPressedCounts(DevicePort devicePort)
    {
        var msg = new FirmwareMessage(MsgId.MSG_ID_CLEAR_KEYPAD_COUNTS_REQUEST);
        var rsp = SerialCommManager.SendMessageAndGetResponse(msg, devicePort.PortName, MsgId.MSG_ID_CLEAR_KEYPAD_COUNTS_RESPONSE);
        if (rsp != null)
        {
            // The firmware reports success as Arg1 equal to 1.
            if (rsp.Arg1 == 1)
            {
                return OpResult.Ok;
            }
            return OpResult.Failed;

        }
        return OpResult.NoResponse;
    }

    public static string KeyIdToString(int keyId)
    {
        // Any id outside 0–15 maps to "unknown" instead of throwing.
        return keyId switch
        {
            KEY_ID_0                => "0",
            KEY_ID_1                => "1",
            KEY_ID_2                => "2",
            KEY_ID_3                => "3",
            KEY_ID_4                => "4",
            KEY_ID_5                => "5",
            KEY_ID_6                => "6",
            KEY_ID_7                => "7",
            KEY_ID_8                => "8",
            KEY_ID_9                => "9",
            KEY_ID_CLEAR            => "CLEAR",
            KEY_ID_SELECT           => "SELECT",
            KEY_ID_DAILIES          => "DAILIES",
            KEY_ID_LAST_CASHOUT     => "LAST CASHOUT",
            KEY_ID_LAST_10_CASHOUTS => "LAST 10 CASHOUTS",
            KEY_ID_KNOCKOFF         => "KNOCKOFF",
            _                       => "unknown"
        };
    }

}

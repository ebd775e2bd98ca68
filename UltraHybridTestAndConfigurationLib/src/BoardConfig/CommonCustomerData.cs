/*
 * Reads and writes a board's PAN ID through one firmware request/response exchange on the device's
 * serial port. The reply is mapped to an OpResult: no reply gives NoResponse, a reply whose Arg1
 * is not 1 gives Failed, and anything else gives Ok.
 */
using UltraHybridTestAndConfigurationLib.Messages;
using UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Peripherals;

namespace UltraHybridTestAndConfigurationLib.BoardConfig
{
  public class CommonCustomerData
  {
    public const int PAN_ID_MAX_DIGITS = 4;

    public static OpResult ReadPanId(DevicePort devicePort, out string panIdString)
    {
      OpResult result = OpResult.Ok;
      // Cleared first so callers get an empty string on NoResponse or Failed.
      panIdString = "";

      FirmwareMessage request = new FirmwareMessage(MsgId.MSG_ID_GET_PAN_ID_REQUEST);

      FirmwareMessage? response = SerialCommManager.SendMessageAndGetResponse(request, devicePort.PortName, MsgId.MSG_ID_GET_PAN_ID_RESPONSE);
      if (response != null)
      {
        // Arg1 of 1 marks success; the PAN ID then comes back in Arg2 and is rendered as decimal,
        // so 1234 becomes "1234".
        if (response.Arg1 == 1)
        {
          panIdString = response.Arg2.ToString();
        }
        else
        {
          result = OpResult.Failed;
        }
      }
      else
      {
        result = OpResult.NoResponse;
      }

      return result;
    }

    public static OpResult WritePanId(DevicePort devicePort, string panIdString)
    {
      OpResult result = OpResult.Ok;

      uint panId = 0;

      // Text that doesn't parse as a uint, such as "" or "12a", returns Failed before anything is
      // sent.
      if (uint.TryParse(panIdString, out panId) == true)
      {
        // The parsed value rides in Arg1 with Arg2 zero, so "1234" is sent as Arg1 1234.
        FirmwareMessage request = new FirmwareMessage(MsgId.MSG_ID_SET_PAN_ID_REQUEST, panId, 0);

        FirmwareMessage? response = SerialCommManager.SendMessageAndGetResponse(request, devicePort.PortName, MsgId.MSG_ID_SET_PAN_ID_RESPONSE);
        if (response != null)
        {
          if (response.Arg1 != 1)
          {
            result = OpResult.Failed;
          }
        }
        else
        {
          result = OpResult.NoResponse;
        }
      }
      else
      {
        return OpResult.Failed;
      }

      return result;
    }
  }
}

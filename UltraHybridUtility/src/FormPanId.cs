/*
 * A small dialog that reads and writes the wireless network ID of the host or game device behind a
 * port. Read fills the masked box from the device. Write checks that the box parses to a number
 * from 1 to 9999, then sends the box's text unchanged to the device. Both device calls are wrapped
 * in the cursor-only busy indicator and report failure through a message box.
 */
using UltraHybridTestAndConfigurationLib;
using UltraHybridTestAndConfigurationLib.BoardConfig;
using UltraHybridTestAndConfigurationLib.Messages;
using Enums = UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Peripherals;

namespace UltraHybridUtility
{
    public partial class FormPanId : Form
    {
        #region Variables

        private readonly DevicePort _devicePort;

        #endregion


        #region Constructors

        public FormPanId(DevicePort devicePort)
        {
            Font = ApplicationConfiguration.DefaultFont;
            InitializeComponent();

            _devicePort = devicePort;

            // Replaces the designer's four-digit mask with one sized by the library's digit limit,
            // so the box accepts only that many digits.
            txtNetworkId.Mask = new string('0', CommonCustomerData.PAN_ID_MAX_DIGITS);
        }

        #endregion


        #region UI Event Functions

        private void FormPanId_Load(object sender, EventArgs e)
        {
            // Any device type other than host is titled Game.
            string DeviceType = (_devicePort.getDeviceType() == Enums.MsgSource.MSG_SOURCE_HOST) ? "Host" : "Game";
            Text = $"Set {DeviceType} Wireless Network ID";
        }

        private void btnReadNetworkId_Click(object sender, EventArgs e)
        {
            SetBusy(true);
            bool RC = ReadAndUpdatePanId();
            SetBusy(false);

            if (RC == false)
            {
                MessageBox.Show($"Failed to read network ID.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnWriteNetworkId_Click(object sender, EventArgs e)
        {
            // With a null port the click does nothing and shows no message.
            if (_devicePort != null)
            {
                bool Validated = false;

                // Example: a box holding 0042 parses to 42 and passes; 0000 parses to 0 and is
                // rejected, as is text that does not parse.
                if (int.TryParse(txtNetworkId.Text, out int NetworkId))
                {
                    Validated = ((NetworkId >= 1) && (NetworkId <= 9999));
                }

                if (Validated)
                {
                    // Write New
                    SetBusy(true);
                    // The raw box text is written, for example 0042 with its leading zeros, not
                    // the parsed number.
                    bool Written = (CommonCustomerData.WritePanId(_devicePort, txtNetworkId.Text) == OpResult.Ok);
                    SetBusy(false);

                    if (Written == false)
                    {
                        MessageBox.Show($"Failed to write network ID.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show($"Network ID must be between 1 and 9999.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion


        #region Private Functions

        private void SetBusy(bool busy)
        {
            Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
        }

        private bool ReadAndUpdatePanId()
        {
            bool ReadPanId = false;

            // Only OpResult.Failed counts as a failed read; any other result fills the box with
            // the returned string.
            if ((_devicePort != null) && (CommonCustomerData.ReadPanId(_devicePort, out string NetworkIdString) != OpResult.Failed))
            {
                // For Read Failed, Success, or Locked we update field
                txtNetworkId.Text = NetworkIdString;
                ReadPanId = true;
            }
            else
            {
                txtNetworkId.Text = "";
                ReadPanId = false;
            }

            return ReadPanId;
        }

        #endregion
    }
}

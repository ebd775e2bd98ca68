/*
 * A window that reads a metrics block from a connected host or game-interface device, builds a
 * text report from it and lets the user save that report to a file. A read picks the metrics
 * helper by the port's device type and fetches the raw metrics data and its version. It then reads
 * the device and board identity from manufacturing data and passes everything to the same helper's
 * report builder. The report is shown in the read-only text box. Saving writes exactly that box's
 * text, so Save is only enabled after a non-empty report has been shown.
 */
using UltraHybridTestAndConfigurationLib;
using UltraHybridTestAndConfigurationLib.BoardConfig;
using UltraHybridTestAndConfigurationLib.Messages;
using Enums = UltraHybridTestAndConfigurationLib.Messages.Enums;
using UltraHybridTestAndConfigurationLib.Metrics;
using UltraHybridTestAndConfigurationLib.Peripherals;


namespace UltraHybridUtility
{
    public partial class FormMetrics : Form
    {
        #region Variables

        /// <summary>
        /// The port given by the caller; every device read in this window goes through it.
        /// </summary>
        private readonly DevicePort _devicePort;

        #endregion


        #region Constructors

        /// <summary>
        /// The title argument replaces the designer's Metrics caption, and Save starts disabled
        /// because no report exists yet.
        /// </summary>
        public FormMetrics(string title, DevicePort devicePort)
        {
            // Set before InitializeComponent so the form's font-based autoscaling, laid out for
            // this font, starts from the shared instance.
            Font = ApplicationConfiguration.DefaultFont;
            InitializeComponent();

            _devicePort = devicePort;

            Text = title;
            btnSave.Enabled = false;
        }

        #endregion


        #region Private Functions

        /// <summary>
        /// Only swaps the cursor; it neither disables the buttons nor moves work off the calling
        /// thread.
        /// </summary>
        private void SetBusy(bool busy)
        {
            Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
        }

        #endregion

        #region Private UI Functions

        private void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void btnRead_Click(object sender, EventArgs e)
        {
            // Cleared first so a failed or rejected read never leaves an earlier report on screen
            // or savable.
            btnSave.Enabled = false;
            txtMetrics.Text = "";


            OpResult OpRC;
            byte MetricsVersion;
            List<byte> MetricsData = [];

            // Only host and game-interface devices are read; any other type returns here, which is
            // why OpRC is assigned on every path that reaches the result check.
            if (_devicePort.getDeviceType() == Enums.MsgSource.MSG_SOURCE_HOST)
            {
                SetBusy(true);
                OpRC = HostMetrics.GetMetricsData(_devicePort, out MetricsVersion, out MetricsData);
                SetBusy(false);
            }
            else if (_devicePort.getDeviceType() == Enums.MsgSource.MSG_SOURCE_GAME_INTERFACE)
            {
                SetBusy(true);
                OpRC = GameMetrics.GetMetricsData(_devicePort, out MetricsVersion, out MetricsData);
                SetBusy(false);
            }
            else
            {
                MessageBox.Show($"Cannot read metrics from device: {_devicePort.DeviceTypeString}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
                        
            if (OpRC == OpResult.Ok)
            {
                string MetricsReport = "";
                string ErrorMessage = "";

                // Read Device Info
                ManufacturingData.ReadDeviceSerialNumber(_devicePort, out string? DeviceSerialNumber);
                // Each identity value goes to the report builder as read, possibly null.
                ManufacturingData.ReadBoardSerialNumber(_devicePort, out string? BoardSerialNumber);
                ManufacturingData.ReadBoardRevision(_devicePort, out string? BoardRevision);
                ManufacturingData.ReadManufacturingDate(_devicePort, out DateTime? BoardManufacturingDate);

                // Create Report
                bool ReportCreated = false;
                // The device type is asked again; if it matches neither branch, ReportCreated
                // stays false and the failure message shows with an empty ErrorMessage.
                if (_devicePort.getDeviceType() == Enums.MsgSource.MSG_SOURCE_HOST)
                {
                    ReportCreated = HostMetrics.CreateMetricsReport(MetricsVersion,
                                            MetricsData,
                                            _devicePort.FirmwareVersion,
                                            DeviceSerialNumber, BoardSerialNumber,
                                             BoardRevision, BoardManufacturingDate,
                                             out MetricsReport, out ErrorMessage);

                }
                else if (_devicePort.getDeviceType() == Enums.MsgSource.MSG_SOURCE_GAME_INTERFACE)
                {
                    ReportCreated = GameMetrics.CreateMetricsReport(MetricsVersion,
                                            MetricsData,
                                            _devicePort.FirmwareVersion,
                                            DeviceSerialNumber, BoardSerialNumber,
                                             BoardRevision, BoardManufacturingDate,
                                             out MetricsReport, out ErrorMessage);
                }

                if (ReportCreated)
                {
                    txtMetrics.Text = MetricsReport;

                    // A successful but empty report is displayed but cannot be saved.
                    if (MetricsReport.Length > 0)
                    {
                        btnSave.Enabled = true;
                    }
                }
                else
                {
                    MessageBox.Show($"Failed to create metrics report.\r\n{ErrorMessage}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else
            {
                MessageBox.Show($"Failed to read metrics.", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Title = "Save Metrics";
            sfd.Filter = "Text File|*.txt|All Files|*.*";

            // Cancelling the dialog, or an empty file name, writes nothing.
            if (sfd.ShowDialog() == DialogResult.OK && sfd.FileName != "")
            {
                StreamWriter writer = null;

                try
                {
                    // Passing false for append replaces any existing file's contents with the
                    // report.
                    writer = new StreamWriter(sfd.FileName, false);
                    writer.Write(txtMetrics.Text);
                }
                catch (Exception ex)
                {
                    MessageBox.Show($"Failed to save file.\r\n" +
                                                $"Exception: {ex.Message}", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                finally
                {
                    // writer is null when the constructor threw, for example on an invalid or
                    // locked path; otherwise Close flushes the text and releases the file even
                    // after a failed Write.
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }
        }

        #endregion
    }
}

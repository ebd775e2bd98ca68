/*
 * Connects to one host board and one game interface board, shows their settings in the two tabs,
 * writes edited values back and warns on exit if edits were never written. Each connect handler
 * asks the library for matching ports and keeps one only when exactly one is found, then calls its
 * UpdateGuiForConnected method to read every setting and enable or disable the controls. Each read
 * helper fills the controls and then copies their values into _lastSavedHostData or
 * _lastSavedGameData. A write handler copies them only after an Ok result. FormMain_FormClosing
 * compares those snapshots with the live control values, and the menu items open modal dialogs on
 * a held port.
 */
namespace UltraHybridUtility;

public partial class FormMain : Form
{
    /// <summary>
    /// Shown in a firmware label whenever no port is held for that device; the designer also uses
    /// it as the labels' first text.
    /// </summary>
    private const string NO_DEVICE = "no device connected";

    /// <summary>
    /// The full height has to hold grpExpansionGames, which sits at y 142 and is 124 high, so it
    /// ends at 266, inside 275.
    /// </summary>
    private const int GRP_GAME_COIN_CONFIG_FULL_HEIGHT = 275;
    /// <summary>
    /// The collapsed height of 150 ends just below chkShowExpGames, at y 123 plus 19, which is 142,
    /// where the hidden expansion group would begin.
    /// </summary>
    private const int GRP_GAME_COIN_CONFIG_COLLAPSED_HEIGHT = 150;

    /// <summary>
    /// Null means no device. Only the connect handlers set these, and they keep a port only when
    /// exactly one device answers. Every device call checks for null first.
    /// </summary>
    private UltraHybridTestAndConfigurationLib.DevicePort? _connectedHost;
    private UltraHybridTestAndConfigurationLib.DevicePort? _connectedGame;

    /// <summary>
    /// Snapshots of the values last read from or written to each device, compared at closing.
    /// FormMain_Load fills them from the blanked controls through the disconnected branch of each
    /// UpdateGuiForConnected method.
    /// </summary>
    private HostData _lastSavedHostData = new HostData();
    private GameInterfaceData _lastSavedGameData = new GameInterfaceData();

    /// <summary>
    /// Index 0 is Game A and index 4 is Game E. Every loop over these arrays assumes exactly
    /// NUM_GAMES spinners per direction.
    /// </summary>
    const int NUM_GAMES = 5;
    private NumericUpDown[] spinnerCoinIn = new NumericUpDown[NUM_GAMES];
    private NumericUpDown[] spinnerCoinOut = new NumericUpDown[NUM_GAMES];

    #region Init

    public FormMain()
    {
        // Set before InitializeComponent, so the layout built there, which scales by font, uses
        // this font from the start.
        Font = ApplicationConfiguration.DefaultFont;
        InitializeComponent();

        this.Text = $"{Constants.ApplicationName} V{Constants.Version}";

        // The arrays can only be filled after InitializeComponent, because that is where the
        // spinners are created; before it the fields are null.
        spinnerCoinIn[0] = spinnerCoinInGame1;
        spinnerCoinIn[1] = spinnerCoinInGame2;
        spinnerCoinIn[2] = spinnerCoinInGame3;
        spinnerCoinIn[3] = spinnerCoinInGame4;
        spinnerCoinIn[4] = spinnerCoinInGame5;

        spinnerCoinOut[0] = spinnerCoinOutGame1;
        spinnerCoinOut[1] = spinnerCoinOutGame2;
        spinnerCoinOut[2] = spinnerCoinOutGame3;
        spinnerCoinOut[3] = spinnerCoinOutGame4;
        spinnerCoinOut[4] = spinnerCoinOutGame5;
    }

    private void FormMain_Load(object sender, EventArgs e)
    {
        // The library limits replace the designer values, such as the cashout maximum of 999999
        // and the coin maximum of 1000000.
        txtHostLocLine1.MaxLength = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.LOCATION_LINE_MAX_LEN;
        txtHostLocLine2.MaxLength = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.LOCATION_LINE_MAX_LEN;

        // Minimum and Maximum are set before Value, because NumericUpDown rejects a Value outside
        // its current range with an exception.
        spinnerCashoutLimit.Minimum = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.MAX_CASHOUT_DOLLARS_MIN;
        spinnerCashoutLimit.Maximum = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.MAX_CASHOUT_DOLLARS_MAX;
        spinnerCashoutLimit.Value = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.MAX_CASHOUT_DOLLARS_DEFAULT;

        for (int i = 0; i < NUM_GAMES; i++)
        {
            spinnerCoinIn[i].Maximum = UltraHybridTestAndConfigurationLib.BoardConfig.GameCustomerData.MAX_CREDIT_VALUE;
            spinnerCoinOut[i].Maximum = UltraHybridTestAndConfigurationLib.BoardConfig.GameCustomerData.MAX_CREDIT_VALUE;
        }

        // The designer leaves this box checked, so clearing it here raises
        // chkShowExpGames_CheckedChanged. The next two lines then apply the same collapsed state
        // directly.
        chkShowExpGames.Checked = false;
        grpExpansionGames.Visible = chkShowExpGames.Checked;
        UpdateCentsPerPulseSectionHeight();

        // No port is held at load, so both calls take the disconnected branch: controls are
        // disabled and blanked, and the snapshots are taken from those blank values.
        UpdateGuiForConnectedHost();
        UpdateGuiForConnectedGame();
    }

    private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Builds records in the same shape as the snapshots from what the controls show now,
        // including hidden expansion spinners.
        HostData currentHostData = new HostData();
        currentHostData.LocationLine1 = txtHostLocLine1.Text;
        currentHostData.LocationLine2 = txtHostLocLine2.Text;
        currentHostData.MaxCashout = (uint)spinnerCashoutLimit.Value;

        GameInterfaceData currentGameData = new GameInterfaceData();
        for (int i = 0; i < NUM_GAMES; i++)
        {
            currentGameData.GameCoinIn.Add((uint)spinnerCoinIn[i].Value);
            currentGameData.GameCoinOut.Add((uint)spinnerCoinOut[i].Value);
        }

        // Names the devices with unwritten edits. For example, if both differ, the text becomes
        // "Host and Game" and the prompt reads "There are unsaved changes for the Host and Game."
        string deviceWithDirtyDataStr = "";
        if (_lastSavedHostData.HasChanges(currentHostData))
        {
            deviceWithDirtyDataStr = "Host";
        }
        if (_lastSavedGameData.HasChanges(currentGameData))
        {
            if (deviceWithDirtyDataStr != "")
            {
                deviceWithDirtyDataStr += " and ";
            }
            deviceWithDirtyDataStr += "Game";
        }

        if (deviceWithDirtyDataStr != "")
        {
            deviceWithDirtyDataStr = $"There are unsaved changes for the " +
                $"{deviceWithDirtyDataStr}.\r\n\r\n";
            deviceWithDirtyDataStr += "Are you sure you want to exit?";
            if (MessageBox.Show(deviceWithDirtyDataStr, "Warning", 
                MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
            {
                // Answering No cancels the close and keeps the form open. Answering Yes lets it
                // close without writing anything.
                e.Cancel = true;
            }
        }
    }

    #endregion

    #region Common

    /// <summary>
    /// Only the cursor changes. Device calls run synchronously on the UI thread, so callers set the
    /// wait cursor around each blocking call and clear it before showing any message box.
    /// </summary>
    private void SetBusy(bool busy)
    {
        this.Cursor = busy ? Cursors.WaitCursor : Cursors.Default;
    }

    // If the user types in a value, but doesn't hit enter and then attempts to click
    // one of the action buttons, the typed value (which may not be valid) won't be
    // used. This function will address that problem by updating the spinner's text
    // box to accurately reflect the Value. It doesn't matter when in the click process
    // that this fires since it's attached to the Leave event.
    private void spinnerControlBlankTextFix(object? sender, EventArgs e)
    {
        NumericUpDown? spinner = sender as NumericUpDown;
        if ((spinner != null) && (spinner.Text == ""))
        {
            spinner.Text = spinner.Value.ToString();
        }
    }

    #endregion

    #region Host Config Tab

    private void btnHostConnect_Click(object sender, EventArgs e)
    {
        SetBusy(true);
        // Asks the library for every port whose device reports as a host. The count decides the
        // branch below.
        var list = UltraHybridTestAndConfigurationLib.SerialCommManager.GetDevicePortInfo(
            UltraHybridTestAndConfigurationLib.Messages.Enums.MsgSource.MSG_SOURCE_HOST);
        SetBusy(false);

        // Only a single match is accepted, so later commands can never go to the wrong board.
        if (list.Count == 1)
        {
            _connectedHost = list[0];
            UpdateGuiForConnectedHost();
        }
        else if (list.Count == 0)
        {
            // A failed connect also drops any earlier connection. Controls are disabled and
            // blanked before the error is shown.
            _connectedHost = null;
            UpdateGuiForConnectedHost();
            MessageBox.Show("Could not find an Ultra Hybrid Host.", "Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else if (list.Count > 1)
        {
            _connectedHost = null;
            UpdateGuiForConnectedHost();
            MessageBox.Show($"Found {list.Count} Ultra Hybrid Hosts. " +
                $"Please disconnect all except for one.", "Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void btnHostWriteLocationData_Click(object sender, EventArgs e)
    {
        // Does nothing without a host. The button is disabled in that state anyway.
        if (_connectedHost != null)
        {
            // Typed length is capped by MaxLength, which FormMain_Load sets to
            // LOCATION_LINE_MAX_LEN.
            string line1 = txtHostLocLine1.Text;
            string line2 = txtHostLocLine2.Text;

            SetBusy(true);
            bool result = 
                (UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData
                .WriteLocationData(_connectedHost, line1, line2) == UltraHybridTestAndConfigurationLib
                .Peripherals.OpResult.Ok);
            SetBusy(false);

            if (result)
            {
                // The saved location is updated only after the device confirms success. A failed
                // write leaves the edits marked as unsaved.
                _lastSavedHostData.LocationLine1 = txtHostLocLine1.Text;
                _lastSavedHostData.LocationLine2 = txtHostLocLine2.Text;
            }
            else
            {
                MessageBox.Show("Failed to write location.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void btnHostReadLocationData_Click(object sender, EventArgs e)
    {
        SetBusy(true);
        // The helper also blanks both lines on failure and resets the location snapshot either
        // way.
        bool result = ReadAndUpdateHostLocation();
        SetBusy(false);

        if (!result)
        {
            MessageBox.Show("Failed to read location data.", "Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void btnHostWriteDateAndTime_Click(object sender, EventArgs e)
    {
        if (_connectedHost != null)
        {
            bool result = false;
            SetBusy(true);

            // The spinner ranges from -12 to 12 and is passed as a whole number of hours to
            // SetDateAndTime.
            int offset = (int)spinnerHostHourOffset.Value;
            if (
                UltraHybridTestAndConfigurationLib.Peripherals.Rtc.SetDateAndTime
                (_connectedHost, offset) == UltraHybridTestAndConfigurationLib
                .Peripherals.OpResult.Ok)
            {
                // The time is read back so the text box shows what the device now holds and the
                // offset is recomputed. result is true only if both the write and the read back
                // succeed.
                result = ReadAndUpdateHostDateAndTime();
            }

            SetBusy(false);

            if (!result)
            {
                MessageBox.Show("Failed to update date and time.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void btnHostReadDateAndTime_Click(object sender, EventArgs e)
    {
        SetBusy(true);
        bool result = ReadAndUpdateHostDateAndTime();
        SetBusy(false);

        if (!result)
        {
            MessageBox.Show("Failed to read date and time.", "Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private void btnWriteMaxCashout_Click(object sender, EventArgs e)
    {
        if (_connectedHost != null)
        {
            SetBusy(true);
            // The decimal spinner value is cast to uint. Its range comes from the library limits
            // set in FormMain_Load.
            bool result = 
                (UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData
                .WriteMaxCashout(_connectedHost, (uint)spinnerCashoutLimit.Value) == 
                UltraHybridTestAndConfigurationLib.Peripherals.OpResult.Ok);
            SetBusy(false);

            if (result)
            {
                // Only the cashout is marked saved; unwritten location edits stay unsaved.
                _lastSavedHostData.MaxCashout = (uint)spinnerCashoutLimit.Value;
            }
            else
            {
                MessageBox.Show("Failed to write max cashout.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void btnReadMaxCashout_Click(object sender, EventArgs e)
    {
        SetBusy(true);
        bool result = ReadAndUpdateMaxCashout();
        SetBusy(false);

        if (!result)
        {
            MessageBox.Show("Failed to read max cashout.", "Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// In the connected branch, all three reads are tried even if one fails, and each failure adds
    /// a line to one message. For example, failed location and cashout reads produce "Failed to
    /// read:" followed by "- location" and "- max cashout". Controls are enabled whatever the reads
    /// return.
    /// </summary>
    private void UpdateGuiForConnectedHost()
    {
        if (_connectedHost != null)
        {
            SetBusy(true);
            bool validData = true;
            string errStr = "Failed to read:\r\n";
            if (!ReadAndUpdateHostLocation())
            {
                validData = false;
                errStr += "- location\r\n";
            }
            if (!ReadAndUpdateHostDateAndTime())
            {
                validData = false;
                errStr += "- date and time\r\n";
            }
            if (!ReadAndUpdateMaxCashout())
            {
                validData = false;
                errStr += "- max cashout\r\n";
            }
            SetBusy(false);

            txtHostLocLine1.Enabled = true;
            txtHostLocLine2.Enabled = true;
            btnHostWriteLocationData.Enabled = true;
            btnHostReadLocationData.Enabled = true;

            spinnerHostHourOffset.Enabled = true;
            btnHostWriteDateAndTime.Enabled = true;
            btnHostReadDateAndTime.Enabled = true;

            spinnerCashoutLimit.Enabled = true;
            btnWriteCashoutLimit.Enabled = true;
            btnReadCashoutLimit.Enabled = true;

            // The version string comes from the port object found by the connect handler.
            lblHostFirmware.Text = _connectedHost.FirmwareVersion;

            if (!validData)
            {
                MessageBox.Show(errStr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        else
        {
            // In the disconnected branch, every host control is reset and disabled, and then the
            // snapshot is taken from those reset values, so closing does not warn about them.
            lblHostFirmware.Text = NO_DEVICE;

            txtHostLocLine1.Text = "";
            txtHostLocLine1.Enabled = false;
            txtHostLocLine2.Text = "";
            txtHostLocLine2.Enabled = false;
            btnHostWriteLocationData.Enabled = false;
            btnHostReadLocationData.Enabled = false;

            txtHostDateAndTime.Text = "";
            spinnerHostHourOffset.Enabled = false;
            btnHostWriteDateAndTime.Enabled = false;
            btnHostReadDateAndTime.Enabled = false;

            // The library default is within the range set in FormMain_Load, so this assignment is
            // accepted.
            spinnerCashoutLimit.Value = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.MAX_CASHOUT_DOLLARS_DEFAULT;
            spinnerCashoutLimit.Enabled = false;
            btnWriteCashoutLimit.Enabled = false;
            btnReadCashoutLimit.Enabled = false;

            UpdateLastSavedHostData();
        }
    }

    /// <summary>
    /// Because of the &amp;&amp; short-circuit, ReadLocationData is never called without a host.
    /// The else branch then covers both a missing host and a failed read.
    /// </summary>
    private bool ReadAndUpdateHostLocation()
    {
        bool result;
        string? line1, line2;

        if (
            (_connectedHost != null) &&
            (UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData
            .ReadLocationData(_connectedHost, out line1, out line2
            ) == UltraHybridTestAndConfigurationLib.Peripherals.OpResult.Ok))
        {
            txtHostLocLine1.Text = line1;
            txtHostLocLine2.Text = line2;
            result = true;
        }
        else
        {
            txtHostLocLine1.Text = "";
            txtHostLocLine2.Text = "";
            result = false;
        }

        // The saved location is refreshed even when the read fails. The blanked fields then count
        // as "saved", and closing afterwards raises no unsaved-changes warning for them.
        _lastSavedHostData.LocationLine1 = txtHostLocLine1.Text;
        _lastSavedHostData.LocationLine2 = txtHostLocLine2.Text;

        return result;
    }

    /// <summary>
    /// Fills the date text box from the device clock and sets the hour offset to the device's
    /// whole-hour difference from this PC's clock.
    /// </summary>
    private bool ReadAndUpdateHostDateAndTime()
    {
        bool result;
        string? dateAndTime;

        if (
            (_connectedHost != null) &&
            (UltraHybridTestAndConfigurationLib.Peripherals.Rtc.GetDateAndTime(_connectedHost,
            out dateAndTime) == UltraHybridTestAndConfigurationLib.Peripherals.OpResult.Ok))
        {
            txtHostDateAndTime.Text = dateAndTime;

            // Reset first, so an unparsable string or an out-of-range difference leaves the offset
            // at 0.
            spinnerHostHourOffset.Value = 0;
            if (
                DateTime.TryParse(txtHostDateAndTime.Text, out DateTime newDateAndTime))
            {
                // Example: the device reads 14:00 while the PC shows 16:10 local time. The
                // difference is about -2.17 hours, which rounds to -2. Math.Round rounds halves to
                // even, so 2.5 becomes 2.
                TimeSpan diff = newDateAndTime - DateTime.Now;
                double hours = Math.Round(diff.TotalHours);
                // The range check comes first, because a Value outside -12 to 12 would be rejected
                // by the spinner.
                if ((hours >= (double)spinnerHostHourOffset.Minimum) &&
                    (hours <= (double)spinnerHostHourOffset.Maximum))
                {
                    spinnerHostHourOffset.Value = (int)hours;
                }
            }

            result = true;
        }
        else
        {
            txtHostDateAndTime.Text = "";
            result = false;
        }

        return result;
    }

    /// <summary>
    /// The device value is assigned directly, so it has to lie within the Minimum and Maximum set
    /// in FormMain_Load for the spinner to accept it.
    /// </summary>
    private bool ReadAndUpdateMaxCashout()
    {
        bool result;
        uint cashOutLimit;

        if (
            (_connectedHost != null) &&
            (UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData
            .ReadMaxCashout(_connectedHost, out cashOutLimit
            ) == UltraHybridTestAndConfigurationLib.Peripherals.OpResult.Ok))
        {
            spinnerCashoutLimit.Value = cashOutLimit;
            result = true;
        }
        else
        {
            // On failure, or with no host, the spinner falls back to the library default.
            spinnerCashoutLimit.Value = UltraHybridTestAndConfigurationLib.BoardConfig.HostCustomerData.MAX_CASHOUT_DOLLARS_DEFAULT;
            result = false;
        }

        // The saved cashout is refreshed on the failure path too, so the fallback value of 5 is
        // treated as saved.
        _lastSavedHostData.MaxCashout = (uint)spinnerCashoutLimit.Value;

        return result;
    }

    /// <summary>
    /// Copies all three host values at once. Only the disconnected branch of
    /// UpdateGuiForConnectedHost uses it.
    /// </summary>
    private void UpdateLastSavedHostData()
    {
        _lastSavedHostData.LocationLine1 = txtHostLocLine1.Text;
        _lastSavedHostData.LocationLine2 = txtHostLocLine2.Text;
        _lastSavedHostData.MaxCashout = (uint)spinnerCashoutLimit.Value;
    }

    #endregion

    #region Game Interface Config Tab

    /// <summary>
    /// Only visibility and group height change. Hidden expansion spinners keep their values and are
    /// still read, written and compared at closing.
    /// </summary>
    private void chkShowExpGames_CheckedChanged(object sender, EventArgs e)
    {
        grpExpansionGames.Visible = chkShowExpGames.Checked;
        UpdateCentsPerPulseSectionHeight();
    }

    /// <summary>
    /// Works the same way as btnHostConnect_Click, but for game interface ports and the game tab's
    /// controls.
    /// </summary>
    private void btnGameConnect_Click(object sender, EventArgs e)
    {
        SetBusy(true);
        var list = UltraHybridTestAndConfigurationLib.SerialCommManager.GetDevicePortInfo(
            UltraHybridTestAndConfigurationLib.Messages.Enums.MsgSource.MSG_SOURCE_GAME_INTERFACE);
        SetBusy(false);

        if (list.Count == 1)
        {
            _connectedGame = list[0];
            UpdateGuiForConnectedGame();
        }
        else if (list.Count == 0)
        {
            _connectedGame = null;
            UpdateGuiForConnectedGame();
            MessageBox.Show("Could not find an Ultra Hybrid Game Interface.", "Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        else if (list.Count > 1)
        {
            _connectedGame = null;
            UpdateGuiForConnectedGame();
            MessageBox.Show($"Found {list.Count} Ultra Hybrid Game Interfaces. " +
                $"Please disconnect all except for one.", "Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Sends all five in and out values in order A to E, including the expansion games while they
    /// are hidden.
    /// </summary>
    private void btnGameWriteCoinConfig_Click(object sender, EventArgs e)
    {
        if (_connectedGame != null)
        {
            List<uint> cin = new List<uint>();
            List<uint> cout = new List<uint>();
            for (int i = 0; i < NUM_GAMES; i++)
            {
                cin.Add((uint)spinnerCoinIn[i].Value);
                cout.Add((uint)spinnerCoinOut[i].Value);
            }

            SetBusy(true);
            bool result =
                (UltraHybridTestAndConfigurationLib.BoardConfig.GameCustomerData
                .WriteGameCreditData(_connectedGame, cin, cout) == UltraHybridTestAndConfigurationLib
                .Peripherals.OpResult.Ok);
            SetBusy(false);

            if (result)
            {
                // The whole game snapshot is refreshed only after the device returns Ok. A failed
                // write leaves the edits marked as unsaved.
                UpdateLastSavedGameData();
            }
            else
            {
                MessageBox.Show("Failed to write coin configuration.", "Error", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }

    private void btnGameReadCoinConfig_Click(object sender, EventArgs e)
    {
        SetBusy(true);
        bool result = ReadAndUpdateGameCoinConfig();
        SetBusy(false);

        if (!result)
        {
            MessageBox.Show("Failed to read coin configuration.", "Error", 
                MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// The connected branch reads the coin settings once and enables the controls even if the read
    /// failed. The disconnected branch zeroes and disables every spinner.
    /// </summary>
    private void UpdateGuiForConnectedGame()
    {
        if (_connectedGame != null)
        {
            SetBusy(true);
            string errStr = "Failed to read:\r\n";
            bool validData = true;
            if (!ReadAndUpdateGameCoinConfig())
            {
                validData = false;
                errStr += "- coin configuration\r\n";
            }
            SetBusy(false);

            lblGameFirmware.Text = _connectedGame.FirmwareVersion;

            btnGameWriteCoinConfig.Enabled = true;
            btnGameReadCoinConfig.Enabled = true;
            for (int i = 0; i < NUM_GAMES; i++)
            {
                spinnerCoinIn[i].Enabled = true;
                spinnerCoinOut[i].Enabled = true;
            }

            if (!validData)
            {
                MessageBox.Show(errStr, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        else
        {
            lblGameFirmware.Text = NO_DEVICE;

            btnGameWriteCoinConfig.Enabled = false;
            btnGameReadCoinConfig.Enabled = false;
            for (int i = 0; i < NUM_GAMES; i++)
            {
                spinnerCoinIn[i].Enabled = false;
                spinnerCoinOut[i].Enabled = false;
                spinnerCoinIn[i].Value = 0;
                spinnerCoinOut[i].Value = 0;
            }

            // Taken from the zeroed spinners, so a disconnected game never counts as having
            // unsaved changes.
            UpdateLastSavedGameData();
        }
    }

    private bool ReadAndUpdateGameCoinConfig()
    {
        bool result;

        // These empty lists are replaced by the out arguments. Only the lists the library returns
        // are indexed.
        List<uint> cin = new List<uint>();
        List<uint> cout = new List<uint>();

        if (
            (_connectedGame != null) &&
            (UltraHybridTestAndConfigurationLib.BoardConfig.GameCustomerData
            .ReadGameCreditData(_connectedGame, out cin, out cout
            ) == UltraHybridTestAndConfigurationLib.Peripherals.OpResult.Ok))
        {
            // Indexes 0 to 4, so the device data must hold at least five entries per list. Each
            // value must be at most MAX_CREDIT_VALUE for the spinner to accept it.
            for (int i = 0; i < NUM_GAMES; i++)
            {
                spinnerCoinIn[i].Value = cin[i];
                spinnerCoinOut[i].Value = cout[i];
            }
            result = true;
        }
        else
        {
            // On failure, or with no game, every spinner is zeroed rather than left with old
            // values.
            for (int i = 0; i < NUM_GAMES; i++)
            {
                spinnerCoinIn[i].Value = 0;
                spinnerCoinOut[i].Value = 0;
            }
            result = false;
        }

        // Runs on both paths, so after a failed read the zeros count as saved.
        UpdateLastSavedGameData();

        return result;
    }

    private void UpdateLastSavedGameData()
    {
        // Clearing first keeps each list at exactly five entries. Without it, each call would
        // append five more.
        _lastSavedGameData.GameCoinIn.Clear();
        _lastSavedGameData.GameCoinOut.Clear();
        for (int i = 0; i < NUM_GAMES; i++)
        {
            _lastSavedGameData.GameCoinIn.Add((uint)spinnerCoinIn[i].Value);
            _lastSavedGameData.GameCoinOut.Add((uint)spinnerCoinOut[i].Value);
        }
    }

    #endregion

    #region Menu Strip

    /// <summary>
    /// Called whenever expansion visibility changes. For example, hidden gives 150 and shown gives
    /// 275.
    /// </summary>
    private void UpdateCentsPerPulseSectionHeight()
    {
        grpGameCoinConfig.Height = grpExpansionGames.Visible ?
            GRP_GAME_COIN_CONFIG_FULL_HEIGHT : GRP_GAME_COIN_CONFIG_COLLAPSED_HEIGHT;
    }

    /// <summary>
    /// Opens FormPanId modally on the held host port. The using declaration disposes the dialog
    /// when the handler returns.
    /// </summary>
    private void hostNetworkConfigToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (_connectedHost != null)
        {
            using FormPanId frm = new FormPanId(_connectedHost);
            // ShowDialog blocks this handler until the dialog closes.
            frm.ShowDialog();
        }
        else
        {
            MessageBox.Show("Not connected to an Ultra Hybrid Host.", 
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Works the same way as the host item, but passes the game interface port.
    /// </summary>
    private void gameNetworkConfigToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (_connectedGame != null)
        {
            using FormPanId frm = new FormPanId(_connectedGame);
            frm.ShowDialog();
        }
        else
        {
            MessageBox.Show("Not connected to an Ultra Hybrid Game Interface.", 
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Opens FormMetrics modally with the "Host Metrics" title on the held host port. Without a
    /// host it shows only an error.
    /// </summary>
    private void hostToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (_connectedHost != null)
        {
            using FormMetrics frm = new FormMetrics("Host Metrics", _connectedHost);
            frm.ShowDialog();
        }
        else
        {
            MessageBox.Show("Not connected to an Ultra Hybrid Host.",
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Works the same way as the host metrics item, but uses the game port and the "Game Metrics"
    /// title.
    /// </summary>
    private void gameToolStripMenuItem_Click(object sender, EventArgs e)
    {
        if (_connectedGame != null)
        {
            using FormMetrics frm = new FormMetrics("Game Metrics", _connectedGame);
            frm.ShowDialog();
        }
        else
        {
            MessageBox.Show("Not connected to an Ultra Hybrid Game Interface.",
                "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    #endregion
}

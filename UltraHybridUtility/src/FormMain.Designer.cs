namespace UltraHybridUtility;

partial class FormMain
{
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
        System.ComponentModel.ComponentResourceManager resources = 
            new System.ComponentModel.ComponentResourceManager(typeof(FormMain));
        btnHostWriteDateAndTime = new System.Windows.Forms.Button();
        spinnerHostHourOffset = new System.Windows.Forms.NumericUpDown();
        btnHostReadDateAndTime = new System.Windows.Forms.Button();
        txtHostDateAndTime = new System.Windows.Forms.TextBox();
        btnHostWriteLocationData = new System.Windows.Forms.Button();
        btnHostReadLocationData = new System.Windows.Forms.Button();
        txtHostLocLine2 = new System.Windows.Forms.TextBox();
        txtHostLocLine1 = new System.Windows.Forms.TextBox();
        spinnerCashoutLimit = new System.Windows.Forms.NumericUpDown();
        btnWriteCashoutLimit = new System.Windows.Forms.Button();
        btnReadCashoutLimit = new System.Windows.Forms.Button();
        grpGameCoinConfig = new System.Windows.Forms.GroupBox();
        grpExpansionGames = new System.Windows.Forms.GroupBox();
        spinnerCoinInGame2 = new System.Windows.Forms.NumericUpDown();
        spinnerCoinInGame3 = new System.Windows.Forms.NumericUpDown();
        spinnerCoinOutGame5 = new System.Windows.Forms.NumericUpDown();
        spinnerCoinInGame4 = new System.Windows.Forms.NumericUpDown();
        spinnerCoinOutGame4 = new System.Windows.Forms.NumericUpDown();
        spinnerCoinInGame5 = new System.Windows.Forms.NumericUpDown();
        spinnerCoinOutGame3 = new System.Windows.Forms.NumericUpDown();
        spinnerCoinOutGame2 = new System.Windows.Forms.NumericUpDown();
        chkShowExpGames = new System.Windows.Forms.CheckBox();
        spinnerCoinOutGame1 = new System.Windows.Forms.NumericUpDown();
        spinnerCoinInGame1 = new System.Windows.Forms.NumericUpDown();
        btnGameWriteCoinConfig = new System.Windows.Forms.Button();
        btnGameReadCoinConfig = new System.Windows.Forms.Button();
        lblHostFirmware = new System.Windows.Forms.Label();
        btnHostConnect = new System.Windows.Forms.Button();
        lblGameFirmware = new System.Windows.Forms.Label();
        btnGameConnect = new System.Windows.Forms.Button();
        tabControl = new System.Windows.Forms.TabControl();
        tabPageHost = new System.Windows.Forms.TabPage();
        tabPageGameInterface = new System.Windows.Forms.TabPage();
        menuStrip = new System.Windows.Forms.MenuStrip();
        advancedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        hostNetworkConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        gameNetworkConfigToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        metricsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        hostToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        gameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        System.Windows.Forms.GroupBox grpHostDateTime = new System.Windows.Forms.GroupBox();
        System.Windows.Forms.Label lblHostHourOffset = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblHostDate = new System.Windows.Forms.Label();
        System.Windows.Forms.GroupBox grpHostLocation = new System.Windows.Forms.GroupBox();
        System.Windows.Forms.Label lblHostLocLine2 = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblHostLocLine1 = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblHostFirmwareTitle = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblNote2 = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblNote1 = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame3CoinOut = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame2CoinIn = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame5CoinOut = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame3CoinIn = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame4CoinOut = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame4CoinIn = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame5CoinIn = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame2CoinOut = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame1CoinOut = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGame1CoinIn = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblGameFirmwareTitle = new System.Windows.Forms.Label();
        System.Windows.Forms.GroupBox grpCashoutLimit = new System.Windows.Forms.GroupBox();
        System.Windows.Forms.Label lblCashoutLimit = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblCashoutLimitNote2 = new System.Windows.Forms.Label();
        System.Windows.Forms.Label lblCashoutLimitNote1 = new System.Windows.Forms.Label();
        grpHostDateTime.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)spinnerHostHourOffset).BeginInit();
        grpHostLocation.SuspendLayout();
        grpCashoutLimit.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)spinnerCashoutLimit).BeginInit();
        grpGameCoinConfig.SuspendLayout();
        grpExpansionGames.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame3).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame5).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame4).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame4).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame5).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame3).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame2).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame1).BeginInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame1).BeginInit();
        tabControl.SuspendLayout();
        tabPageHost.SuspendLayout();
        tabPageGameInterface.SuspendLayout();
        menuStrip.SuspendLayout();
        SuspendLayout();
        // 
        // grpHostDateTime
        // 
        grpHostDateTime.Controls.Add(btnHostWriteDateAndTime);
        grpHostDateTime.Controls.Add(lblHostHourOffset);
        grpHostDateTime.Controls.Add(spinnerHostHourOffset);
        grpHostDateTime.Controls.Add(btnHostReadDateAndTime);
        grpHostDateTime.Controls.Add(txtHostDateAndTime);
        grpHostDateTime.Controls.Add(lblHostDate);
        grpHostDateTime.Location = new System.Drawing.Point(15, 365);
        grpHostDateTime.Name = "grpHostDateTime";
        grpHostDateTime.Size = new System.Drawing.Size(338, 132);
        grpHostDateTime.TabIndex = 33;
        grpHostDateTime.TabStop = false;
        grpHostDateTime.Text = "Date and Time";
        // 
        // btnHostWriteDateAndTime
        // 
        btnHostWriteDateAndTime.Location = new System.Drawing.Point(6, 22);
        btnHostWriteDateAndTime.Name = "btnHostWriteDateAndTime";
        btnHostWriteDateAndTime.Size = new System.Drawing.Size(154, 23);
        btnHostWriteDateAndTime.TabIndex = 6;
        btnHostWriteDateAndTime.Text = "Write Date and Time";
        btnHostWriteDateAndTime.UseVisualStyleBackColor = true;
        btnHostWriteDateAndTime.Click += btnHostWriteDateAndTime_Click;
        // 
        // lblHostHourOffset
        // 
        lblHostHourOffset.AutoSize = true;
        lblHostHourOffset.Location = new System.Drawing.Point(6, 96);
        lblHostHourOffset.Name = "lblHostHourOffset";
        lblHostHourOffset.Size = new System.Drawing.Size(175, 15);
        lblHostHourOffset.TabIndex = 45;
        lblHostHourOffset.Text = "Hour Offset When Writing Date:";
        // 
        // spinnerHostHourOffset
        // 
        spinnerHostHourOffset.Location = new System.Drawing.Point(187, 94);
        spinnerHostHourOffset.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
        spinnerHostHourOffset.Minimum = new decimal(new int[] { 12, 0, 0, int.MinValue });
        spinnerHostHourOffset.Name = "spinnerHostHourOffset";
        spinnerHostHourOffset.Size = new System.Drawing.Size(49, 23);
        spinnerHostHourOffset.TabIndex = 8;
        spinnerHostHourOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerHostHourOffset.Value = new decimal(new int[] { 2, 0, 0, int.MinValue });
        spinnerHostHourOffset.Leave += spinnerControlBlankTextFix;
        // 
        // btnHostReadDateAndTime
        // 
        btnHostReadDateAndTime.Location = new System.Drawing.Point(173, 22);
        btnHostReadDateAndTime.Name = "btnHostReadDateAndTime";
        btnHostReadDateAndTime.Size = new System.Drawing.Size(154, 23);
        btnHostReadDateAndTime.TabIndex = 7;
        btnHostReadDateAndTime.Text = "Read Date and Time";
        btnHostReadDateAndTime.UseVisualStyleBackColor = true;
        btnHostReadDateAndTime.Click += btnHostReadDateAndTime_Click;
        // 
        // txtHostDateAndTime
        // 
        txtHostDateAndTime.Location = new System.Drawing.Point(46, 58);
        txtHostDateAndTime.Name = "txtHostDateAndTime";
        txtHostDateAndTime.ReadOnly = true;
        txtHostDateAndTime.Size = new System.Drawing.Size(283, 23);
        txtHostDateAndTime.TabIndex = 7;
        txtHostDateAndTime.TabStop = false;
        // 
        // lblHostDate
        // 
        lblHostDate.AutoSize = true;
        lblHostDate.Location = new System.Drawing.Point(6, 64);
        lblHostDate.Name = "lblHostDate";
        lblHostDate.Size = new System.Drawing.Size(34, 15);
        lblHostDate.TabIndex = 3;
        lblHostDate.Text = "Date:";
        // 
        // grpHostLocation
        // 
        grpHostLocation.Controls.Add(btnHostWriteLocationData);
        grpHostLocation.Controls.Add(btnHostReadLocationData);
        grpHostLocation.Controls.Add(txtHostLocLine2);
        grpHostLocation.Controls.Add(txtHostLocLine1);
        grpHostLocation.Controls.Add(lblHostLocLine2);
        grpHostLocation.Controls.Add(lblHostLocLine1);
        grpHostLocation.Location = new System.Drawing.Point(15, 81);
        grpHostLocation.Name = "grpHostLocation";
        grpHostLocation.Size = new System.Drawing.Size(338, 124);
        grpHostLocation.TabIndex = 32;
        grpHostLocation.TabStop = false;
        grpHostLocation.Text = "Location";
        // 
        // btnHostWriteLocationData
        // 
        btnHostWriteLocationData.Location = new System.Drawing.Point(6, 22);
        btnHostWriteLocationData.Name = "btnHostWriteLocationData";
        btnHostWriteLocationData.Size = new System.Drawing.Size(154, 23);
        btnHostWriteLocationData.TabIndex = 2;
        btnHostWriteLocationData.Text = "Write Location Data";
        btnHostWriteLocationData.UseVisualStyleBackColor = true;
        btnHostWriteLocationData.Click += btnHostWriteLocationData_Click;
        // 
        // btnHostReadLocationData
        // 
        btnHostReadLocationData.Location = new System.Drawing.Point(173, 22);
        btnHostReadLocationData.Name = "btnHostReadLocationData";
        btnHostReadLocationData.Size = new System.Drawing.Size(154, 23);
        btnHostReadLocationData.TabIndex = 3;
        btnHostReadLocationData.Text = "Read Location Data";
        btnHostReadLocationData.UseVisualStyleBackColor = true;
        btnHostReadLocationData.Click += btnHostReadLocationData_Click;
        // 
        // txtHostLocLine2
        // 
        txtHostLocLine2.Location = new System.Drawing.Point(102, 87);
        txtHostLocLine2.Name = "txtHostLocLine2";
        txtHostLocLine2.Size = new System.Drawing.Size(227, 23);
        txtHostLocLine2.TabIndex = 5;
        // 
        // txtHostLocLine1
        // 
        txtHostLocLine1.Location = new System.Drawing.Point(102, 58);
        txtHostLocLine1.Name = "txtHostLocLine1";
        txtHostLocLine1.Size = new System.Drawing.Size(227, 23);
        txtHostLocLine1.TabIndex = 4;
        // 
        // lblHostLocLine2
        // 
        lblHostLocLine2.AutoSize = true;
        lblHostLocLine2.Location = new System.Drawing.Point(6, 90);
        lblHostLocLine2.Name = "lblHostLocLine2";
        lblHostLocLine2.Size = new System.Drawing.Size(90, 15);
        lblHostLocLine2.TabIndex = 2;
        lblHostLocLine2.Text = "Location Line 2:";
        // 
        // lblHostLocLine1
        // 
        lblHostLocLine1.AutoSize = true;
        lblHostLocLine1.Location = new System.Drawing.Point(6, 61);
        lblHostLocLine1.Name = "lblHostLocLine1";
        lblHostLocLine1.Size = new System.Drawing.Size(90, 15);
        lblHostLocLine1.TabIndex = 0;
        lblHostLocLine1.Text = "Location Line 1:";
        // 
        // lblHostFirmwareTitle
        // 
        lblHostFirmwareTitle.AutoSize = true;
        lblHostFirmwareTitle.Location = new System.Drawing.Point(13, 50);
        lblHostFirmwareTitle.Name = "lblHostFirmwareTitle";
        lblHostFirmwareTitle.Size = new System.Drawing.Size(100, 15);
        lblHostFirmwareTitle.TabIndex = 0;
        lblHostFirmwareTitle.Text = "Firmware Version:";
        // 
        // lblNote2
        // 
        lblNote2.AutoSize = true;
        lblNote2.Location = new System.Drawing.Point(40, 38);
        lblNote2.Name = "lblNote2";
        lblNote2.Size = new System.Drawing.Size(228, 15);
        lblNote2.TabIndex = 34;
        lblNote2.Text = "to the \"Software Sets Credit Size\" position.";
        // 
        // lblNote1
        // 
        lblNote1.AutoSize = true;
        lblNote1.Location = new System.Drawing.Point(6, 22);
        lblNote1.Name = "lblNote1";
        lblNote1.Size = new System.Drawing.Size(253, 15);
        lblNote1.TabIndex = 33;
        lblNote1.Text = "Note: To enable these settings, set DIP switch 6";
        lblNote1.RightToLeft = System.Windows.Forms.RightToLeft.No;
        // 
        // lblGame3CoinOut
        // 
        lblGame3CoinOut.AutoSize = true;
        lblGame3CoinOut.Location = new System.Drawing.Point(228, 43);
        lblGame3CoinOut.Name = "lblGame3CoinOut";
        lblGame3CoinOut.Size = new System.Drawing.Size(30, 15);
        lblGame3CoinOut.TabIndex = 28;
        lblGame3CoinOut.Text = "Out:";
        // 
        // lblGame2CoinIn
        // 
        lblGame2CoinIn.AutoSize = true;
        lblGame2CoinIn.Location = new System.Drawing.Point(13, 17);
        lblGame2CoinIn.Name = "lblGame2CoinIn";
        lblGame2CoinIn.Size = new System.Drawing.Size(151, 15);
        lblGame2CoinIn.TabIndex = 12;
        lblGame2CoinIn.Text = "Expansion Game B Pulse In:";
        // 
        // lblGame5CoinOut
        // 
        lblGame5CoinOut.AutoSize = true;
        lblGame5CoinOut.Location = new System.Drawing.Point(228, 95);
        lblGame5CoinOut.Name = "lblGame5CoinOut";
        lblGame5CoinOut.Size = new System.Drawing.Size(30, 15);
        lblGame5CoinOut.TabIndex = 30;
        lblGame5CoinOut.Text = "Out:";
        // 
        // lblGame3CoinIn
        // 
        lblGame3CoinIn.AutoSize = true;
        lblGame3CoinIn.Location = new System.Drawing.Point(13, 43);
        lblGame3CoinIn.Name = "lblGame3CoinIn";
        lblGame3CoinIn.Size = new System.Drawing.Size(152, 15);
        lblGame3CoinIn.TabIndex = 13;
        lblGame3CoinIn.Text = "Expansion Game C Pulse In:";
        // 
        // lblGame4CoinOut
        // 
        lblGame4CoinOut.AutoSize = true;
        lblGame4CoinOut.Location = new System.Drawing.Point(228, 69);
        lblGame4CoinOut.Name = "lblGame4CoinOut";
        lblGame4CoinOut.Size = new System.Drawing.Size(30, 15);
        lblGame4CoinOut.TabIndex = 29;
        lblGame4CoinOut.Text = "Out:";
        // 
        // lblGame4CoinIn
        // 
        lblGame4CoinIn.AutoSize = true;
        lblGame4CoinIn.Location = new System.Drawing.Point(13, 69);
        lblGame4CoinIn.Name = "lblGame4CoinIn";
        lblGame4CoinIn.Size = new System.Drawing.Size(152, 15);
        lblGame4CoinIn.TabIndex = 14;
        lblGame4CoinIn.Text = "Expansion Game D Pulse In:";
        // 
        // lblGame5CoinIn
        // 
        lblGame5CoinIn.AutoSize = true;
        lblGame5CoinIn.Location = new System.Drawing.Point(13, 95);
        lblGame5CoinIn.Name = "lblGame5CoinIn";
        lblGame5CoinIn.Size = new System.Drawing.Size(150, 15);
        lblGame5CoinIn.TabIndex = 15;
        lblGame5CoinIn.Text = "Expansion Game E Pulse In:";
        // 
        // lblGame2CoinOut
        // 
        lblGame2CoinOut.AutoSize = true;
        lblGame2CoinOut.Location = new System.Drawing.Point(228, 17);
        lblGame2CoinOut.Name = "lblGame2CoinOut";
        lblGame2CoinOut.Size = new System.Drawing.Size(30, 15);
        lblGame2CoinOut.TabIndex = 27;
        lblGame2CoinOut.Text = "Out:";
        // 
        // lblGame1CoinOut
        // 
        lblGame1CoinOut.AutoSize = true;
        lblGame1CoinOut.Location = new System.Drawing.Point(165, 96);
        lblGame1CoinOut.Name = "lblGame1CoinOut";
        lblGame1CoinOut.Size = new System.Drawing.Size(30, 15);
        lblGame1CoinOut.TabIndex = 26;
        lblGame1CoinOut.Text = "Out:";
        // 
        // lblGame1CoinIn
        // 
        lblGame1CoinIn.AutoSize = true;
        lblGame1CoinIn.Location = new System.Drawing.Point(6, 96);
        lblGame1CoinIn.Name = "lblGame1CoinIn";
        lblGame1CoinIn.Size = new System.Drawing.Size(96, 15);
        lblGame1CoinIn.TabIndex = 11;
        lblGame1CoinIn.Text = "Game A Pulse In:";
        // 
        // lblGameFirmwareTitle
        // 
        lblGameFirmwareTitle.AutoSize = true;
        lblGameFirmwareTitle.Location = new System.Drawing.Point(13, 50);
        lblGameFirmwareTitle.Name = "lblGameFirmwareTitle";
        lblGameFirmwareTitle.Size = new System.Drawing.Size(100, 15);
        lblGameFirmwareTitle.TabIndex = 0;
        lblGameFirmwareTitle.Text = "Firmware Version:";
        // 
        // grpCashoutLimit
        // 
        grpCashoutLimit.Controls.Add(lblCashoutLimit);
        grpCashoutLimit.Controls.Add(spinnerCashoutLimit);
        grpCashoutLimit.Controls.Add(lblCashoutLimitNote2);
        grpCashoutLimit.Controls.Add(lblCashoutLimitNote1);
        grpCashoutLimit.Controls.Add(btnWriteCashoutLimit);
        grpCashoutLimit.Controls.Add(btnReadCashoutLimit);
        grpCashoutLimit.Location = new System.Drawing.Point(15, 221);
        grpCashoutLimit.Name = "grpCashoutLimit";
        grpCashoutLimit.Size = new System.Drawing.Size(338, 128);
        grpCashoutLimit.TabIndex = 36;
        grpCashoutLimit.TabStop = false;
        grpCashoutLimit.Text = "Cashout Limit";
        // 
        // lblCashoutLimit
        // 
        lblCashoutLimit.AutoSize = true;
        lblCashoutLimit.Location = new System.Drawing.Point(9, 99);
        lblCashoutLimit.Name = "lblCashoutLimit";
        lblCashoutLimit.Size = new System.Drawing.Size(136, 15);
        lblCashoutLimit.TabIndex = 47;
        lblCashoutLimit.Text = "Cashout Limit in Dollars:";
        // 
        // spinnerCashoutLimit
        // 
        spinnerCashoutLimit.Location = new System.Drawing.Point(149, 97);
        spinnerCashoutLimit.Maximum = new decimal(new int[] { 999999, 0, 0, 0 });
        spinnerCashoutLimit.Name = "spinnerCashoutLimit";
        spinnerCashoutLimit.Size = new System.Drawing.Size(96, 23);
        spinnerCashoutLimit.TabIndex = 46;
        spinnerCashoutLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCashoutLimit.Value = new decimal(new int[] { 5, 0, 0, 0 });
        // 
        // lblCashoutLimitNote2
        // 
        lblCashoutLimitNote2.AutoSize = true;
        lblCashoutLimitNote2.Location = new System.Drawing.Point(40, 38);
        lblCashoutLimitNote2.Name = "lblCashoutLimitNote2";
        lblCashoutLimitNote2.Size = new System.Drawing.Size(193, 15);
        lblCashoutLimitNote2.TabIndex = 38;
        lblCashoutLimitNote2.Text = "to the \"Cashout Limit On\" position.";
        // 
        // lblCashoutLimitNote1
        // 
        lblCashoutLimitNote1.AutoSize = true;
        lblCashoutLimitNote1.Location = new System.Drawing.Point(6, 22);
        lblCashoutLimitNote1.Name = "lblCashoutLimitNote1";
        lblCashoutLimitNote1.Size = new System.Drawing.Size(239, 15);
        lblCashoutLimitNote1.TabIndex = 37;
        lblCashoutLimitNote1.Text = "Note: To enable this setting, set DIP switch 7";
        lblCashoutLimitNote1.RightToLeft = System.Windows.Forms.RightToLeft.No;
        // 
        // btnWriteCashoutLimit
        // 
        btnWriteCashoutLimit.Location = new System.Drawing.Point(6, 62);
        btnWriteCashoutLimit.Name = "btnWriteCashoutLimit";
        btnWriteCashoutLimit.Size = new System.Drawing.Size(154, 23);
        btnWriteCashoutLimit.TabIndex = 35;
        btnWriteCashoutLimit.Text = "Write Cashout Limit";
        btnWriteCashoutLimit.UseVisualStyleBackColor = true;
        btnWriteCashoutLimit.Click += btnWriteMaxCashout_Click;
        // 
        // btnReadCashoutLimit
        // 
        btnReadCashoutLimit.Location = new System.Drawing.Point(173, 62);
        btnReadCashoutLimit.Name = "btnReadCashoutLimit";
        btnReadCashoutLimit.Size = new System.Drawing.Size(154, 23);
        btnReadCashoutLimit.TabIndex = 36;
        btnReadCashoutLimit.Text = "Read Cashout Limit";
        btnReadCashoutLimit.UseVisualStyleBackColor = true;
        btnReadCashoutLimit.Click += btnReadMaxCashout_Click;
        // 
        // grpGameCoinConfig
        // 
        grpGameCoinConfig.Controls.Add(lblNote2);
        grpGameCoinConfig.Controls.Add(lblNote1);
        grpGameCoinConfig.Controls.Add(grpExpansionGames);
        grpGameCoinConfig.Controls.Add(chkShowExpGames);
        grpGameCoinConfig.Controls.Add(lblGame1CoinOut);
        grpGameCoinConfig.Controls.Add(spinnerCoinOutGame1);
        grpGameCoinConfig.Controls.Add(spinnerCoinInGame1);
        grpGameCoinConfig.Controls.Add(lblGame1CoinIn);
        grpGameCoinConfig.Controls.Add(btnGameWriteCoinConfig);
        grpGameCoinConfig.Controls.Add(btnGameReadCoinConfig);
        grpGameCoinConfig.Location = new System.Drawing.Point(15, 81);
        grpGameCoinConfig.Name = "grpGameCoinConfig";
        grpGameCoinConfig.Size = new System.Drawing.Size(338, 275);
        grpGameCoinConfig.TabIndex = 35;
        grpGameCoinConfig.TabStop = false;
        grpGameCoinConfig.Text = "Cents Per Pulse Configuration";
        // 
        // grpExpansionGames
        // 
        grpExpansionGames.Controls.Add(lblGame3CoinOut);
        grpExpansionGames.Controls.Add(lblGame2CoinIn);
        grpExpansionGames.Controls.Add(lblGame5CoinOut);
        grpExpansionGames.Controls.Add(lblGame3CoinIn);
        grpExpansionGames.Controls.Add(lblGame4CoinOut);
        grpExpansionGames.Controls.Add(lblGame4CoinIn);
        grpExpansionGames.Controls.Add(lblGame5CoinIn);
        grpExpansionGames.Controls.Add(lblGame2CoinOut);
        grpExpansionGames.Controls.Add(spinnerCoinInGame2);
        grpExpansionGames.Controls.Add(spinnerCoinInGame3);
        grpExpansionGames.Controls.Add(spinnerCoinOutGame5);
        grpExpansionGames.Controls.Add(spinnerCoinInGame4);
        grpExpansionGames.Controls.Add(spinnerCoinOutGame4);
        grpExpansionGames.Controls.Add(spinnerCoinInGame5);
        grpExpansionGames.Controls.Add(spinnerCoinOutGame3);
        grpExpansionGames.Controls.Add(spinnerCoinOutGame2);
        grpExpansionGames.Location = new System.Drawing.Point(10, 142);
        grpExpansionGames.Name = "grpExpansionGames";
        grpExpansionGames.Size = new System.Drawing.Size(317, 124);
        grpExpansionGames.TabIndex = 32;
        grpExpansionGames.TabStop = false;
        // 
        // spinnerCoinInGame2
        // 
        spinnerCoinInGame2.Location = new System.Drawing.Point(168, 15);
        spinnerCoinInGame2.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinInGame2.Name = "spinnerCoinInGame2";
        spinnerCoinInGame2.Size = new System.Drawing.Size(49, 23);
        spinnerCoinInGame2.TabIndex = 7;
        spinnerCoinInGame2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinInGame2.Leave += spinnerControlBlankTextFix;
        // 
        // spinnerCoinInGame3
        // 
        spinnerCoinInGame3.Location = new System.Drawing.Point(168, 41);
        spinnerCoinInGame3.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinInGame3.Name = "spinnerCoinInGame3";
        spinnerCoinInGame3.Size = new System.Drawing.Size(49, 23);
        spinnerCoinInGame3.TabIndex = 9;
        spinnerCoinInGame3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinInGame3.Leave += spinnerControlBlankTextFix;
        // 
        // spinnerCoinOutGame5
        // 
        spinnerCoinOutGame5.Location = new System.Drawing.Point(261, 93);
        spinnerCoinOutGame5.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinOutGame5.Name = "spinnerCoinOutGame5";
        spinnerCoinOutGame5.Size = new System.Drawing.Size(49, 23);
        spinnerCoinOutGame5.TabIndex = 14;
        spinnerCoinOutGame5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinOutGame5.Leave += spinnerControlBlankTextFix;
        // 
        // spinnerCoinInGame4
        // 
        spinnerCoinInGame4.Location = new System.Drawing.Point(168, 66);
        spinnerCoinInGame4.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinInGame4.Name = "spinnerCoinInGame4";
        spinnerCoinInGame4.Size = new System.Drawing.Size(49, 23);
        spinnerCoinInGame4.TabIndex = 11;
        spinnerCoinInGame4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinInGame4.Leave += spinnerControlBlankTextFix;
        // 
        // spinnerCoinOutGame4
        // 
        spinnerCoinOutGame4.Location = new System.Drawing.Point(261, 66);
        spinnerCoinOutGame4.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinOutGame4.Name = "spinnerCoinOutGame4";
        spinnerCoinOutGame4.Size = new System.Drawing.Size(49, 23);
        spinnerCoinOutGame4.TabIndex = 12;
        spinnerCoinOutGame4.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinOutGame4.Leave += spinnerControlBlankTextFix;
        // 
        // spinnerCoinInGame5
        // 
        spinnerCoinInGame5.Location = new System.Drawing.Point(168, 93);
        spinnerCoinInGame5.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinInGame5.Name = "spinnerCoinInGame5";
        spinnerCoinInGame5.Size = new System.Drawing.Size(49, 23);
        spinnerCoinInGame5.TabIndex = 13;
        spinnerCoinInGame5.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinInGame5.Leave += spinnerControlBlankTextFix;
        // 
        // spinnerCoinOutGame3
        // 
        spinnerCoinOutGame3.Location = new System.Drawing.Point(261, 41);
        spinnerCoinOutGame3.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinOutGame3.Name = "spinnerCoinOutGame3";
        spinnerCoinOutGame3.Size = new System.Drawing.Size(49, 23);
        spinnerCoinOutGame3.TabIndex = 10;
        spinnerCoinOutGame3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinOutGame3.Leave += spinnerControlBlankTextFix;
        // 
        // spinnerCoinOutGame2
        // 
        spinnerCoinOutGame2.Location = new System.Drawing.Point(261, 15);
        spinnerCoinOutGame2.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinOutGame2.Name = "spinnerCoinOutGame2";
        spinnerCoinOutGame2.Size = new System.Drawing.Size(49, 23);
        spinnerCoinOutGame2.TabIndex = 8;
        spinnerCoinOutGame2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinOutGame2.Leave += spinnerControlBlankTextFix;
        // 
        // chkShowExpGames
        // 
        chkShowExpGames.AutoSize = true;
        chkShowExpGames.Checked = true;
        chkShowExpGames.CheckState = System.Windows.Forms.CheckState.Checked;
        chkShowExpGames.Location = new System.Drawing.Point(10, 123);
        chkShowExpGames.Name = "chkShowExpGames";
        chkShowExpGames.Size = new System.Drawing.Size(150, 19);
        chkShowExpGames.TabIndex = 6;
        chkShowExpGames.Text = "Show Expansion Games";
        chkShowExpGames.UseVisualStyleBackColor = true;
        chkShowExpGames.CheckedChanged += chkShowExpGames_CheckedChanged;
        // 
        // spinnerCoinOutGame1
        // 
        spinnerCoinOutGame1.Location = new System.Drawing.Point(198, 94);
        spinnerCoinOutGame1.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinOutGame1.Name = "spinnerCoinOutGame1";
        spinnerCoinOutGame1.Size = new System.Drawing.Size(49, 23);
        spinnerCoinOutGame1.TabIndex = 5;
        spinnerCoinOutGame1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinOutGame1.Leave += spinnerControlBlankTextFix;

        // 
        // spinnerCoinInGame1
        // 
        spinnerCoinInGame1.Location = new System.Drawing.Point(105, 94);
        spinnerCoinInGame1.Maximum = new decimal(new int[] { 1000000, 0, 0, 0 });
        spinnerCoinInGame1.Name = "spinnerCoinInGame1";
        spinnerCoinInGame1.Size = new System.Drawing.Size(49, 23);
        spinnerCoinInGame1.TabIndex = 4;
        spinnerCoinInGame1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        spinnerCoinInGame1.Leave += spinnerControlBlankTextFix;
        // 
        // btnGameWriteCoinConfig
        // 
        btnGameWriteCoinConfig.Location = new System.Drawing.Point(6, 63);
        btnGameWriteCoinConfig.Name = "btnGameWriteCoinConfig";
        btnGameWriteCoinConfig.Size = new System.Drawing.Size(154, 23);
        btnGameWriteCoinConfig.TabIndex = 2;
        btnGameWriteCoinConfig.Text = "Write Cents Per Pulse";
        btnGameWriteCoinConfig.UseVisualStyleBackColor = true;
        btnGameWriteCoinConfig.Click += btnGameWriteCoinConfig_Click;
        // 
        // btnGameReadCoinConfig
        // 
        btnGameReadCoinConfig.Location = new System.Drawing.Point(173, 63);
        btnGameReadCoinConfig.Name = "btnGameReadCoinConfig";
        btnGameReadCoinConfig.Size = new System.Drawing.Size(154, 23);
        btnGameReadCoinConfig.TabIndex = 3;
        btnGameReadCoinConfig.Text = "Read Cents Per Pulse";
        btnGameReadCoinConfig.UseVisualStyleBackColor = true;
        btnGameReadCoinConfig.Click += btnGameReadCoinConfig_Click;
        // 
        // lblHostFirmware
        // 
        lblHostFirmware.AutoSize = true;
        lblHostFirmware.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        lblHostFirmware.Location = new System.Drawing.Point(119, 50);
        lblHostFirmware.Name = "lblHostFirmware";
        lblHostFirmware.Size = new System.Drawing.Size(123, 15);
        lblHostFirmware.TabIndex = 35;
        lblHostFirmware.Text = NO_DEVICE;
        // 
        // btnHostConnect
        // 
        btnHostConnect.Location = new System.Drawing.Point(15, 15);
        btnHostConnect.Name = "btnHostConnect";
        btnHostConnect.Size = new System.Drawing.Size(132, 23);
        btnHostConnect.TabIndex = 1;
        btnHostConnect.Text = "Connect to Host";
        btnHostConnect.UseVisualStyleBackColor = true;
        btnHostConnect.Click += btnHostConnect_Click;
        // 
        // lblGameFirmware
        // 
        lblGameFirmware.AutoSize = true;
        lblGameFirmware.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
        lblGameFirmware.Location = new System.Drawing.Point(119, 50);
        lblGameFirmware.Name = "lblGameFirmware";
        lblGameFirmware.Size = new System.Drawing.Size(123, 15);
        lblGameFirmware.TabIndex = 37;
        lblGameFirmware.Text = NO_DEVICE;
        // 
        // btnGameConnect
        // 
        btnGameConnect.Location = new System.Drawing.Point(15, 15);
        btnGameConnect.Name = "btnGameConnect";
        btnGameConnect.Size = new System.Drawing.Size(132, 23);
        btnGameConnect.TabIndex = 1;
        btnGameConnect.Text = "Connect to Game";
        btnGameConnect.UseVisualStyleBackColor = true;
        btnGameConnect.Click += btnGameConnect_Click;
        // 
        // tabControl
        // 
        tabControl.Controls.Add(tabPageHost);
        tabControl.Controls.Add(tabPageGameInterface);
        tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        tabControl.Location = new System.Drawing.Point(0, 24);
        tabControl.Name = "tabControl";
        tabControl.SelectedIndex = 0;
        tabControl.Size = new System.Drawing.Size(376, 534);
        tabControl.TabIndex = 2;
        // 
        // tabPageHost
        // 
        tabPageHost.Controls.Add(grpCashoutLimit);
        tabPageHost.Controls.Add(lblHostFirmware);
        tabPageHost.Controls.Add(grpHostDateTime);
        tabPageHost.Controls.Add(btnHostConnect);
        tabPageHost.Controls.Add(grpHostLocation);
        tabPageHost.Controls.Add(lblHostFirmwareTitle);
        tabPageHost.Location = new System.Drawing.Point(4, 24);
        tabPageHost.Name = "tabPageHost";
        tabPageHost.Padding = new System.Windows.Forms.Padding(3);
        tabPageHost.Size = new System.Drawing.Size(368, 506);
        tabPageHost.TabIndex = 0;
        tabPageHost.Text = "Host Configuration";
        tabPageHost.UseVisualStyleBackColor = true;
        // 
        // tabPageGameInterface
        // 
        tabPageGameInterface.Controls.Add(lblGameFirmware);
        tabPageGameInterface.Controls.Add(grpGameCoinConfig);
        tabPageGameInterface.Controls.Add(btnGameConnect);
        tabPageGameInterface.Controls.Add(lblGameFirmwareTitle);
        tabPageGameInterface.Location = new System.Drawing.Point(4, 24);
        tabPageGameInterface.Name = "tabPageGameInterface";
        tabPageGameInterface.Padding = new System.Windows.Forms.Padding(3);
        tabPageGameInterface.Size = new System.Drawing.Size(368, 506);
        tabPageGameInterface.TabIndex = 1;
        tabPageGameInterface.Text = "Game Interface Configuration";
        tabPageGameInterface.UseVisualStyleBackColor = true;
        // 
        // menuStrip
        // 
        menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { advancedToolStripMenuItem, metricsToolStripMenuItem });
        menuStrip.Location = new System.Drawing.Point(0, 0);
        menuStrip.Name = "menuStrip";
        menuStrip.Size = new System.Drawing.Size(376, 24);
        menuStrip.TabIndex = 3;
        menuStrip.Text = "menuStrip";
        // 
        // advancedToolStripMenuItem
        // 
        advancedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { hostNetworkConfigToolStripMenuItem, gameNetworkConfigToolStripMenuItem });
        advancedToolStripMenuItem.Name = "advancedToolStripMenuItem";
        advancedToolStripMenuItem.Size = new System.Drawing.Size(72, 20);
        advancedToolStripMenuItem.Text = "&Advanced";
        // 
        // hostNetworkConfigToolStripMenuItem
        // 
        hostNetworkConfigToolStripMenuItem.Name = "hostNetworkConfigToolStripMenuItem";
        hostNetworkConfigToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
        hostNetworkConfigToolStripMenuItem.Text = "&Host Network Config";
        hostNetworkConfigToolStripMenuItem.Click += hostNetworkConfigToolStripMenuItem_Click;
        // 
        // gameNetworkConfigToolStripMenuItem
        // 
        gameNetworkConfigToolStripMenuItem.Name = "gameNetworkConfigToolStripMenuItem";
        gameNetworkConfigToolStripMenuItem.Size = new System.Drawing.Size(192, 22);
        gameNetworkConfigToolStripMenuItem.Text = "&Game Network Config";
        gameNetworkConfigToolStripMenuItem.Click += gameNetworkConfigToolStripMenuItem_Click;
        // 
        // metricsToolStripMenuItem
        // 
        metricsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { hostToolStripMenuItem, gameToolStripMenuItem });
        metricsToolStripMenuItem.Name = "metricsToolStripMenuItem";
        metricsToolStripMenuItem.Size = new System.Drawing.Size(58, 20);
        metricsToolStripMenuItem.Text = "&Metrics";
        // 
        // hostToolStripMenuItem
        // 
        hostToolStripMenuItem.Name = "hostToolStripMenuItem";
        hostToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
        hostToolStripMenuItem.Text = "Read &Host Metrics";
        hostToolStripMenuItem.Click += hostToolStripMenuItem_Click;
        // 
        // gameToolStripMenuItem
        // 
        gameToolStripMenuItem.Name = "gameToolStripMenuItem";
        gameToolStripMenuItem.Size = new System.Drawing.Size(176, 22);
        gameToolStripMenuItem.Text = "Read &Game Metrics";
        gameToolStripMenuItem.Click += gameToolStripMenuItem_Click;
        // 
        // FormMain
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
        AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        ClientSize = new System.Drawing.Size(376, 558);
        Controls.Add(tabControl);
        Controls.Add(menuStrip);
        FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
        Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
        MainMenuStrip = menuStrip;
        MaximizeBox = false;
        Name = "FormMain";
        StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        Text = "Ultra Hybrid Utility";
        FormClosing += FormMain_FormClosing;
        Load += FormMain_Load;
        grpHostDateTime.ResumeLayout(false);
        grpHostDateTime.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)spinnerHostHourOffset).EndInit();
        grpHostLocation.ResumeLayout(false);
        grpHostLocation.PerformLayout();
        grpCashoutLimit.ResumeLayout(false);
        grpCashoutLimit.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)spinnerCashoutLimit).EndInit();
        grpGameCoinConfig.ResumeLayout(false);
        grpGameCoinConfig.PerformLayout();
        grpExpansionGames.ResumeLayout(false);
        grpExpansionGames.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame2).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame3).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame5).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame4).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame4).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame5).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame3).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame2).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinOutGame1).EndInit();
        ((System.ComponentModel.ISupportInitialize)spinnerCoinInGame1).EndInit();
        tabControl.ResumeLayout(false);
        tabPageHost.ResumeLayout(false);
        tabPageHost.PerformLayout();
        tabPageGameInterface.ResumeLayout(false);
        tabPageGameInterface.PerformLayout();
        menuStrip.ResumeLayout(false);
        menuStrip.PerformLayout();
        ResumeLayout(false);
        PerformLayout();
    }

    #endregion

    private Button btnHostConnect;
    private Button btnHostWriteDateAndTime;
    private NumericUpDown spinnerHostHourOffset;
    private Button btnHostReadDateAndTime;
    private TextBox txtHostDateAndTime;
    private Button btnHostWriteLocationData;
    private Button btnHostReadLocationData;
    private TextBox txtHostLocLine2;
    private TextBox txtHostLocLine1;
    private NumericUpDown spinnerCoinOutGame5;
    private NumericUpDown spinnerCoinOutGame4;
    private NumericUpDown spinnerCoinOutGame3;
    private NumericUpDown spinnerCoinOutGame2;
    private NumericUpDown spinnerCoinOutGame1;
    private NumericUpDown spinnerCoinInGame5;
    private NumericUpDown spinnerCoinInGame4;
    private NumericUpDown spinnerCoinInGame3;
    private NumericUpDown spinnerCoinInGame2;
    private NumericUpDown spinnerCoinInGame1;
    private Button btnGameWriteCoinConfig;
    private Button btnGameReadCoinConfig;
    private Button btnGameConnect;
    private Label lblHostFirmware;
    private Label lblGameFirmware;
    private TabControl tabControl;
    private TabPage tabPageHost;
    private TabPage tabPageGameInterface;
    private CheckBox chkShowExpGames;
    private GroupBox grpExpansionGames;
    private MenuStrip menuStrip;
    private ToolStripMenuItem advancedToolStripMenuItem;
    private ToolStripMenuItem hostNetworkConfigToolStripMenuItem;
    private ToolStripMenuItem gameNetworkConfigToolStripMenuItem;
    private ToolStripMenuItem metricsToolStripMenuItem;
    private ToolStripMenuItem hostToolStripMenuItem;
    private ToolStripMenuItem gameToolStripMenuItem;
    private Button btnWriteCashoutLimit;
    private Button btnReadCashoutLimit;
    private NumericUpDown spinnerCashoutLimit;
    private GroupBox grpGameCoinConfig;
}

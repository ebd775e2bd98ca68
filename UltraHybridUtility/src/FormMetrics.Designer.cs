namespace UltraHybridUtility
{
    partial class FormMetrics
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
            btnSave = new Button();
            btnClose = new Button();
            txtMetrics = new TextBox();
            btnRead = new Button();
            tableLayout = new TableLayoutPanel();
            panelButtons = new Panel();
            tableLayout.SuspendLayout();
            panelButtons.SuspendLayout();
            SuspendLayout();
            // 
            // btnSave
            // 
            btnSave.Location = new Point(164, 4);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(130, 23);
            btnSave.TabIndex = 2;
            btnSave.Text = "Save To File";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Click += btnSave_Click;
            // 
            // btnClose
            // 
            btnClose.Location = new Point(307, 4);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(130, 23);
            btnClose.TabIndex = 3;
            btnClose.Text = "Close";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += btnClose_Click;
            // 
            // txtMetrics
            // 
            txtMetrics.BackColor = Color.White;
            txtMetrics.BorderStyle = BorderStyle.FixedSingle;
            txtMetrics.Dock = DockStyle.Fill;
            txtMetrics.Font = new Font("Courier New", 9F);
            txtMetrics.Location = new Point(8, 8);
            txtMetrics.Margin = new Padding(8);
            txtMetrics.Multiline = true;
            txtMetrics.Name = "txtMetrics";
            txtMetrics.ReadOnly = true;
            txtMetrics.ScrollBars = ScrollBars.Both;
            txtMetrics.Size = new Size(468, 354);
            txtMetrics.TabIndex = 0;
            txtMetrics.TabStop = false;
            txtMetrics.WordWrap = false;
            // 
            // btnRead
            // 
            btnRead.Location = new Point(21, 4);
            btnRead.Name = "btnRead";
            btnRead.Size = new Size(130, 23);
            btnRead.TabIndex = 1;
            btnRead.Text = "Read From Device";
            btnRead.UseVisualStyleBackColor = true;
            btnRead.Click += btnRead_Click;
            // 
            // tableLayout
            // 
            tableLayout.ColumnCount = 1;
            tableLayout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            tableLayout.Controls.Add(txtMetrics, 0, 0);
            tableLayout.Controls.Add(panelButtons, 0, 1);
            tableLayout.Dock = DockStyle.Fill;
            tableLayout.Location = new Point(0, 0);
            tableLayout.Name = "tableLayout";
            tableLayout.RowCount = 2;
            tableLayout.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            tableLayout.RowStyles.Add(new RowStyle());
            tableLayout.Size = new Size(484, 411);
            tableLayout.TabIndex = 4;
            // 
            // panelButtons
            // 
            panelButtons.Controls.Add(btnRead);
            panelButtons.Controls.Add(btnClose);
            panelButtons.Controls.Add(btnSave);
            panelButtons.Location = new Point(3, 373);
            panelButtons.Name = "panelButtons";
            panelButtons.Size = new Size(461, 35);
            panelButtons.TabIndex = 1;
            // 
            // FormMetrics
            // 
            AcceptButton = btnRead;
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnClose;
            ClientSize = new Size(484, 411);
            Controls.Add(tableLayout);
            MinimumSize = new Size(500, 450);
            Name = "FormMetrics";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Metrics";
            tableLayout.ResumeLayout(false);
            tableLayout.PerformLayout();
            panelButtons.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private Button btnSave;
        private Button btnClose;
        private TextBox txtMetrics;
        private Button btnRead;
        private TableLayoutPanel tableLayout;
        private Panel panelButtons;
    }
}

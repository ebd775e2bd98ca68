namespace UltraHybridUtility
{
    partial class FormPanId
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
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
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            btnWriteNetworkId = new Button();
            btnReadNetworkId = new Button();
            txtNetworkId = new MaskedTextBox();
            lblNetworkId = new Label();
            btnCancel = new Button();
            SuspendLayout();
            // 
            // btnWriteNetworkId
            // 
            btnWriteNetworkId.Location = new Point(12, 51);
            btnWriteNetworkId.Name = "btnWriteNetworkId";
            btnWriteNetworkId.Size = new Size(80, 23);
            btnWriteNetworkId.TabIndex = 2;
            btnWriteNetworkId.Text = "Write ID";
            btnWriteNetworkId.UseVisualStyleBackColor = true;
            btnWriteNetworkId.Click += btnWriteNetworkId_Click;
            // 
            // btnReadNetworkId
            // 
            btnReadNetworkId.Location = new Point(120, 51);
            btnReadNetworkId.Name = "btnReadNetworkId";
            btnReadNetworkId.Size = new Size(80, 23);
            btnReadNetworkId.TabIndex = 3;
            btnReadNetworkId.Text = "Read ID";
            btnReadNetworkId.UseVisualStyleBackColor = true;
            btnReadNetworkId.Click += btnReadNetworkId_Click;
            // 
            // txtNetworkId
            // 
            txtNetworkId.AllowPromptAsInput = false;
            txtNetworkId.HidePromptOnLeave = true;
            txtNetworkId.Location = new Point(218, 12);
            txtNetworkId.Mask = "0000";
            txtNetworkId.Name = "txtNetworkId";
            txtNetworkId.Size = new Size(55, 23);
            txtNetworkId.TabIndex = 1;
            txtNetworkId.ValidatingType = typeof(int);
            // 
            // lblNetworkId
            // 
            lblNetworkId.AutoSize = true;
            lblNetworkId.Location = new Point(32, 15);
            lblNetworkId.Name = "lblNetworkId";
            lblNetworkId.Size = new Size(173, 15);
            lblNetworkId.TabIndex = 15;
            lblNetworkId.Text = "Wireless Network ID (1 to 9999):";
            // 
            // btnCancel
            // 
            btnCancel.Location = new Point(228, 51);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(80, 23);
            btnCancel.TabIndex = 4;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += btnCancel_Click;
            // 
            // FormPanId
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            ClientSize = new Size(321, 93);
            Controls.Add(btnCancel);
            Controls.Add(lblNetworkId);
            Controls.Add(btnWriteNetworkId);
            Controls.Add(btnReadNetworkId);
            Controls.Add(txtNetworkId);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "FormPanId";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Wireless Network ID";
            Load += FormPanId_Load;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private MaskedTextBox txtNetworkId;
        private Button btnReadNetworkId;
        private Button btnWriteNetworkId;
        private Label lblNetworkId;
        private Button btnCancel;
    }
}

namespace BaseballServer
{
    partial class FormMain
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
            this.components = new System.ComponentModel.Container();
            this.labelPort = new System.Windows.Forms.Label();
            this.labelClients = new System.Windows.Forms.Label();
            this.listClients = new System.Windows.Forms.ListBox();
            this.timerClients = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // labelPort
            // 
            this.labelPort.AutoSize = true;
            this.labelPort.Location = new System.Drawing.Point(12, 9);
            this.labelPort.Name = "labelPort";
            this.labelPort.Size = new System.Drawing.Size(29, 13);
            this.labelPort.TabIndex = 0;
            this.labelPort.Text = "Port:";
            // 
            // labelClients
            // 
            this.labelClients.AutoSize = true;
            this.labelClients.Location = new System.Drawing.Point(12, 32);
            this.labelClients.Name = "labelClients";
            this.labelClients.Size = new System.Drawing.Size(100, 13);
            this.labelClients.TabIndex = 1;
            this.labelClients.Text = "Connected clients:";
            // 
            // listClients
            // 
            this.listClients.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listClients.FormattingEnabled = true;
            this.listClients.Location = new System.Drawing.Point(12, 50);
            this.listClients.Name = "listClients";
            this.listClients.Size = new System.Drawing.Size(290, 108);
            this.listClients.TabIndex = 2;
            // 
            // timerClients
            // 
            this.timerClients.Interval = 1000;
            this.timerClients.Tick += new System.EventHandler(this.timerClients_Tick);
            // 
            // FormMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(314, 170);
            this.Controls.Add(this.listClients);
            this.Controls.Add(this.labelClients);
            this.Controls.Add(this.labelPort);
            this.Name = "FormMain";
            this.Text = "BaseballBug Server";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelPort;
        private System.Windows.Forms.Label labelClients;
        private System.Windows.Forms.ListBox listClients;
        private System.Windows.Forms.Timer timerClients;
    }
}

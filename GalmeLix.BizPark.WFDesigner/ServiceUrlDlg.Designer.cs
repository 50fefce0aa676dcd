namespace GalmeLix.BizPark.WFDesigner
{
    partial class ServiceUrlDlg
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
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.lblAsmxUrl = new System.Windows.Forms.Label();
            this.txtAsmxUrl = new System.Windows.Forms.TextBox();
            this.lblWcfPort = new System.Windows.Forms.Label();
            this.txtWcfPort = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(83, 94);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "确定";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(207, 94);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(75, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "取消";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += delegate(object sender, System.EventArgs e) { this.Close(); };
            // 
            // lblAsmxUrl
            // 
            this.lblAsmxUrl.Location = new System.Drawing.Point(9, 24);
            this.lblAsmxUrl.Name = "lblAsmxUrl";
            this.lblAsmxUrl.Size = new System.Drawing.Size(99, 20);
            this.lblAsmxUrl.TabIndex = 2;
            this.lblAsmxUrl.Text = "Asmx应用服务:";
            // 
            // txtAsmxUrl
            // 
            this.txtAsmxUrl.Location = new System.Drawing.Point(63, 21);
            this.txtAsmxUrl.Name = "txtAsmxUrl";
            this.txtAsmxUrl.Size = new System.Drawing.Size(292, 21);
            this.txtAsmxUrl.TabIndex = 3;
            // 
            // lblWcfPort
            // 
            this.lblWcfPort.AutoSize = true;
            this.lblWcfPort.Location = new System.Drawing.Point(18, 62);
            this.lblWcfPort.Name = "lblWcfPort";
            this.lblWcfPort.Size = new System.Drawing.Size(41, 12);
            this.lblWcfPort.TabIndex = 4;
            this.lblWcfPort.Text = "WCF端口:";
            // 
            // txtWcfPort
            // 
            this.txtWcfPort.Location = new System.Drawing.Point(63, 58);
            this.txtWcfPort.Name = "txtWcfPort";
            this.txtWcfPort.Size = new System.Drawing.Size(100, 21);
            this.txtWcfPort.TabIndex = 5;
            // 
            // ServiceUrlDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(375, 132);
            this.Controls.Add(this.txtWcfPort);
            this.Controls.Add(this.lblWcfPort);
            this.Controls.Add(this.txtAsmxUrl);
            this.Controls.Add(this.lblAsmxUrl);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ServiceUrlDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "服务端口设置";
            this.Load += new System.EventHandler((object sender, System.EventArgs e) => {
                this.txtAsmxUrl.Text = GalmeLix.BizPark.Basic.ConfigActor.GetAppSettingValue("ExeServiceUrl");
                this.txtWcfPort.Text = GalmeLix.BizPark.Basic.ConfigActor.GetAppSettingValue("ExeServicePort");
            });
            this.ResumeLayout(false);
            this.PerformLayout();

        }


        #endregion

        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label lblAsmxUrl;
        private System.Windows.Forms.TextBox txtAsmxUrl;
        private System.Windows.Forms.Label lblWcfPort;
        private System.Windows.Forms.TextBox txtWcfPort;
    }
}

using System;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;


namespace GalmeLix.BizPark.WFDesigner
{
    public partial class ServiceUrlDlg : Form
    {
        public ServiceUrlDlg()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// A port that is not a number is refused before anything is saved; otherwise both values
        /// are saved and the client is recreated.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            int port;
            if (!int.TryParse(this.txtWcfPort.Text.Trim(), out port))
            {
                System.Windows.Forms.MessageBox.Show("端口须为数字", "设置", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ConfigActor.SetConfiguration("ExeServiceUrl", this.txtAsmxUrl.Text.Trim(), Application.ExecutablePath, false);
            ConfigActor.SetConfiguration("ExeServicePort", this.txtWcfPort.Text.Trim(), Application.ExecutablePath, false);

            // Reconnects immediately, so the new address takes effect without restarting the
            // designer.
            WFClient.CreateGlobalApplication(this.txtAsmxUrl.Text.Trim(), port);
            System.Windows.Forms.MessageBox.Show("服务地址已设定", "设置", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }
    }
}

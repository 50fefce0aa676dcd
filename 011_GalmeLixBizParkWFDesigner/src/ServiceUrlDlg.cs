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
        /// Both values are saved before the client is recreated, so a non-numeric port still
        /// persists and then throws in int.Parse.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            ConfigActor.SetConfiguration("ExeServiceUrl", this.txtAsmxUrl.Text.Trim(), Application.ExecutablePath, false);
            ConfigActor.SetConfiguration("ExeServicePort", this.txtWcfPort.Text.Trim(), Application.ExecutablePath, false);

            // Reconnects immediately, so the new address takes effect without restarting the
            // designer.
            WFClient.CreateGlobalApplication(this.txtAsmxUrl.Text.Trim(), int.Parse(txtWcfPort.Text.Trim()));
            System.Windows.Forms.MessageBox.Show("服务地址已设定", "设置", MessageBoxButtons.OK, MessageBoxIcon.Information);
            this.Close();
        }
    }
}

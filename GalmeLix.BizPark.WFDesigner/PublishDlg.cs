/*
 * Collects the account used to publish a process, with the process name shown at the top. OK
 * stores the name and password in the public fields and returns DialogResult.OK. Cancel returns
 * DialogResult.Cancel and leaves both fields null.
 */
using System;
using System.Windows.Forms;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// 发布对话框: the account the process is published under
    /// </summary>
    public class PublishDlg : Form
    {
        public string loginname;
        public string password;

        private Label label1;
        private Label label2;
        private Label label3;
        private TextBox tbLogin;
        private TextBox tbPassword;
        private Button btnOK;
        private Button btnCancel;

        public PublishDlg(WFProcessHandler process)
        {
            InitializeComponent();
            this.label1.Text = "流程：" + process.Name;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Only the login name is trimmed; the password keeps any leading or trailing spaces.
            this.loginname = this.tbLogin.Text.Trim();
            this.password = this.tbPassword.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.tbLogin = new TextBox();
            this.tbPassword = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(24, 15);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(24, 45);
            this.label2.Text = "用户名：";
            this.tbLogin.Location = new System.Drawing.Point(90, 42);
            this.tbLogin.Size = new System.Drawing.Size(180, 21);
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(24, 75);
            this.label3.Text = "密码：";
            this.tbPassword.Location = new System.Drawing.Point(90, 72);
            this.tbPassword.Size = new System.Drawing.Size(180, 21);
            this.tbPassword.UseSystemPasswordChar = true;
            this.btnOK.Location = new System.Drawing.Point(114, 108);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "发布";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(195, 108);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(296, 146);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbLogin);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "发布流程";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

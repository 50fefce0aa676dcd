/*
 * Dialog that lets the user browse for a DLL and lists the concrete classes in it that implement
 * IWFActivityDefinition. On 确定 it copies the DLL into the Assembly folder under the application
 * path. Callers read AssemblyName and ClassName after a DialogResult.OK. AssemblyName is only the
 * file name, so the copy step is what puts a file under that name in the folder.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// 自定义活动对话框: picks an assembly and one of its activity classes
    /// </summary>
    public class CustomActivityDlg : Form
    {
        /// <summary>
        /// The design handler loads custom activities from this folder by file name.
        /// </summary>
        private string strSetupPath = WFConfiguration.Instance.ApplicationPath + @"Assembly\";

        private Label label1;
        private Label label2;
        private TextBox tbFile;
        private ComboBox cbClass;
        private Button btnBrowse;
        private Button btnOK;
        private Button btnCancel;
        private OpenFileDialog ofdFile;

        public CustomActivityDlg()
        {
            InitializeComponent();
        }

        /// <summary>
        /// File name of the assembly in the Assembly folder.
        /// </summary>
        public string AssemblyName
        {
            // Path.GetFileName drops the folder: C:\x\Acts.dll gives Acts.dll.
            get { return Path.GetFileName(this.tbFile.Text); }
        }

        /// <summary>
        /// Full name of the activity class.
        /// </summary>
        public string ClassName
        {
            get { return this.cbClass.Text; }
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (this.ofdFile.ShowDialog() != DialogResult.OK)
                return;
            // The picked file is loaded through AssemblyWatcher before its types are listed, and
            // the class list is emptied only after the load succeeds.
            Assembly assembly = AssemblyWatcher.Instance.LoadAssembly(this.ofdFile.FileName);
            this.tbFile.Text = this.ofdFile.FileName;
            this.cbClass.Items.Clear();
            foreach (Type type in assembly.GetTypes())
            {
                // The interface is matched by its full name, not by type identity.
                if (!type.IsAbstract && type.GetInterface(typeof(IWFActivityDefinition).FullName) != null)
                    this.cbClass.Items.Add(type.FullName);
            }
        }

        /// <summary>
        /// The assembly is copied into the Assembly folder unless it was picked there.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Without both a file and a class, nothing happens and the dialog stays open.
            if (this.tbFile.Text == string.Empty || this.cbClass.Text == string.Empty)
                return;
            // Full paths are compared case-insensitively; equal means the file was picked from the
            // Assembly folder itself, so no copy is made.
            if (string.Compare(this.strSetupPath + this.AssemblyName, this.tbFile.Text, true) != 0)
            {
                try
                {
                    Directory.CreateDirectory(this.strSetupPath);
                    // An existing file of the same name is overwritten.
                    File.Copy(this.tbFile.Text, this.strSetupPath + this.AssemblyName, true);
                }
                catch (Exception exception)
                {
                    // A failed copy is reported, but the dialog still closes with OK below.
                    ExceptionDialog.Show("复制程序集失败", exception.Message);
                }
            }
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.tbFile = new TextBox();
            this.cbClass = new ComboBox();
            this.btnBrowse = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.ofdFile = new OpenFileDialog();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(18, 18);
            this.label1.Text = "活动程序集:";
            this.tbFile.Location = new System.Drawing.Point(100, 15);
            this.tbFile.ReadOnly = true;
            this.tbFile.Size = new System.Drawing.Size(244, 21);
            this.btnBrowse.Location = new System.Drawing.Point(348, 14);
            this.btnBrowse.Size = new System.Drawing.Size(32, 23);
            this.btnBrowse.Text = "...";
            this.btnBrowse.Click += new EventHandler(this.btnBrowse_Click);
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(18, 50);
            this.label2.Text = "活动类型:";
            this.cbClass.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbClass.Location = new System.Drawing.Point(100, 47);
            this.cbClass.Size = new System.Drawing.Size(280, 20);
            this.btnOK.Location = new System.Drawing.Point(224, 84);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(305, 84);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "取消";
            this.ofdFile.Filter = "动态链接库(*.dll)|*.dll";
            this.ofdFile.InitialDirectory = this.strSetupPath;
            this.ofdFile.Title = "请选择活动程序集";
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(398, 122);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbFile);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbClass);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomActivityDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "自定义活动";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

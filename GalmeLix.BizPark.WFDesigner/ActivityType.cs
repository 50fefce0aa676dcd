/*
 * Modal dialog that lists activity kinds by display name. On OK, Enter or a double-click, it
 * stores the matching token in actType and closes with DialogResult.OK; Cancel or Escape closes
 * with DialogResult.Cancel and leaves actType unset.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// 活动类型对话框
    /// </summary>
    public class ActivityType : Form
    {
        /// <summary>
        /// The chosen token, e.g. "Task"; ActivityFactory makes it into TaskActivity.
        /// </summary>
        public string actType;
        /// <summary>
        /// Maps each display name to its token; the keys fill the list box.
        /// </summary>
        IDictionary<string, string> m_dic = new Dictionary<string, string>();

        private ListBox m_listBox;
        private Label label1;
        private Button btnOK;
        private Button btnCancel;

        public ActivityType()
        {
            InitializeComponent();
            this.m_dic["开始活动"] = "Start";
            this.m_dic["任务活动"] = "Task";
            this.m_dic["调用活动"] = "Invoke";
            this.m_dic["通用活动"] = "General";
            this.m_dic["结束活动"] = "End";
            foreach (string key in this.m_dic.Keys)
                this.m_listBox.Items.Add(key);
            // Preselecting the first entry gives btnOK_Click an item to look up.
            this.m_listBox.SelectedIndex = 0;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The shown text is a key of m_dic, so "任务活动" yields "Task".
            this.actType = this.m_dic[this.m_listBox.SelectedItem.ToString()];
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.m_listBox = new ListBox();
            this.label1 = new Label();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Text = "选择活动类型：";
            this.m_listBox.ItemHeight = 12;
            this.m_listBox.Location = new System.Drawing.Point(14, 27);
            this.m_listBox.Size = new System.Drawing.Size(230, 112);
            this.m_listBox.DoubleClick += new EventHandler(this.btnOK_Click);
            this.btnOK.Location = new System.Drawing.Point(88, 150);
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.Text = "确定";
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(169, 150);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "取消";
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(258, 185);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_listBox);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivityType";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "活动类型";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

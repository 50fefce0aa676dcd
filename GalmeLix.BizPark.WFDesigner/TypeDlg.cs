/*
 * Lets the user pick a participant type for one WFParticipantdefItem from a list of display names.
 * InitData fills a map from name to ParticipantType, and Load copies its keys into the list box
 * and selects the first entry. Each selection change writes the mapped type straight into the item
 * passed to the constructor. When the control is hidden, the selected name is also copied into the
 * item's DisplayName, so the caller reads the result back from that same object.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// 参与者类型对话框
    /// </summary>
    public class TypeDlg : UserControl
    {
        WFParticipantdefItem m_item = null;
        /// <summary>
        /// Keyed by display text; the list box holds the same strings, so the selected item is
        /// looked up here to get its type.
        /// </summary>
        IDictionary<string, ParticipantType> m_dic = new Dictionary<string, ParticipantType>();

        private System.ComponentModel.IContainer components = null;
        private ListBox m_listBox;
        private Label label1;

        /// <summary>
        /// 创建参与者类型对话框
        /// </summary>
        /// <param name="item"></param>
        public TypeDlg(WFParticipantdefItem item)
        {
            InitializeComponent();
            m_item = item;
        }

        private void TypeDlg_Load(object sender, EventArgs e)
        {
            // The map must be filled before the list is built from its keys; InitData clears it
            // first, so it holds only these entries.
            this.InitData();   
            this.m_listBox.Items.Clear();
            foreach (string key in this.m_dic.Keys)
            {
                this.m_listBox.Items.Add(key);
            }
            // Setting index 0 raises SelectedIndexChanged, so the item's Type is set to the first
            // listed type even if the user never clicks.
            this.m_listBox.SelectedIndex = 0;
        }

        private void InitData()
        {
            this.m_dic.Clear();
            this.m_dic["组织绑定角色"] = ParticipantType.Department;
            this.m_dic["发起人"] = ParticipantType.Initiator;
            this.m_dic["发起人的上级"] = ParticipantType.InitRelateUser;
            this.m_dic["发起人主管领导（1级）"] = ParticipantType.DepartForInitiator;
            this.m_dic["发起人主管领导（2级）"] = ParticipantType.SuperiorDepartForInitiator;
            this.m_dic["发起人主管领导（3级）"] = ParticipantType.SubDepartForInitiator;
            this.m_dic["指定人员"] = ParticipantType.User;
            this.m_dic["指定角色"] = ParticipantType.Role;
            this.m_dic["指定职位"] = ParticipantType.Duty;
            this.m_dic["业务规则"] = ParticipantType.Group;
            this.m_dic["业务数据"] = ParticipantType.Variable;
            this.m_dic["模型"] = ParticipantType.UserOfActivity;
            this.m_dic["选择器"] = ParticipantType.DepartOfActivity;
            this.m_dic["客户端代码"] = ParticipantType.RelateUserOfActivity;
            this.m_dic["客户端逻辑生成器"] = ParticipantType.SuperDepartOfActivity;
            this.m_dic["服务端代码"] = ParticipantType.SubDepartOfActivity;
        }

        private void m_listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Needs a selected item, which Load provides by selecting index 0.
            this.m_item.Type = this.m_dic[this.m_listBox.SelectedItem.ToString()];
        }

        private void TypeDlg_VisibleChanged(object sender, EventArgs e)
        {
            // Nothing is written when the control becomes visible; only hiding it commits both the
            // chosen name and its type.
            if (this.Visible)
                return;
            this.m_item.DisplayName = this.m_listBox.SelectedItem.ToString();
            this.m_item.Type = this.m_dic[this.m_listBox.SelectedItem.ToString()];
        }

        // 清除资源。
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.m_listBox = new ListBox();
            this.label1 = new Label();
            this.SuspendLayout();
            // 
            // m_listBox
            // 
            this.m_listBox.FormattingEnabled = true;
            this.m_listBox.HorizontalScrollbar = true;
            this.m_listBox.ItemHeight = 12;
            this.m_listBox.Location = new System.Drawing.Point(73, 33);
            this.m_listBox.Name = "m_listBox";
            this.m_listBox.Size = new System.Drawing.Size(358, 196);
            this.m_listBox.TabIndex = 0;
            this.m_listBox.SelectedIndexChanged += new EventHandler(this.m_listBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(69, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(101, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "选择参与者类型：";
            // 
            // TypeDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_listBox);
            this.Name = "TypeDlg";
            this.Size = new System.Drawing.Size(519, 262);
            this.Load += new EventHandler(this.TypeDlg_Load);
            this.VisibleChanged += new EventHandler(this.TypeDlg_VisibleChanged);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

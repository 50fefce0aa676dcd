/*
 * A user control that edits a participant item's parameter through one text box and writes the
 * edit back when the control is hidden. The constructor stores the item after InitializeComponent
 * has registered the visibility handler, which reads the item only when visibility later changes.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using GalmeLix.BizPark.Basic;

    /// <summary>
    /// 活动对话框
    /// </summary>
    public class ActivityDlg : UserControl
    {
        private WFParticipantdefItem m_Participantdef;
        private IContainer components;
        private Label label1;
        private TextBox tbAlias;
        private Label label10;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="item"></param>
        public ActivityDlg(WFParticipantdefItem item)
        {
            this.InitializeComponent();
            this.m_Participantdef = item;
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Hiding the control with non-empty text saves it to Parameter as typed and to DisplayName
        /// as "Par" plus the trimmed text. For example, " A1 " gives "ParA1".
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.tbAlias = new TextBox();
            this.label10 = new Label();
            base.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(0x4b, 0x95);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0xc5, 12);
            this.label1.TabIndex = 5;
            this.label1.Text = "备注:该参数值不应该修改";
            this.tbAlias.Location = new Point(0x86, 0x66);
            this.tbAlias.Name = "tbAlias";
            this.tbAlias.Size = new Size(0x135, 0x15);
            this.tbAlias.TabIndex = 4;
            this.label10.AutoSize = true;
            this.label10.Location = new Point(0x4b, 0x69);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x35, 12);
            this.label10.TabIndex = 3;
            this.label10.Text = "字符串:";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.label1);
            base.Controls.Add(this.tbAlias);
            base.Controls.Add(this.label10);
            base.Name = "ActivityDlg";
            base.Size = new Size(0x207, 0x106);
            base.VisibleChanged += delegate (object sender, EventArgs e)
            {
                if (!base.Visible && (this.tbAlias.Text != string.Empty))
                {
                    this.m_Participantdef.DisplayName = "Par" + this.tbAlias.Text.Trim();
                    this.m_Participantdef.Parameter = this.tbAlias.Text;
                }
            };
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}

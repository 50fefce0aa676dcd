/*
 * Edits a participant item's Attribute string through one check box and stores the flag as the
 * text "True" or "False".
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using GalmeLix.BizPark.Basic;

    /// <summary>
    /// 执行人的属性对话框
    /// </summary>
    public class AttributeDlg : UserControl
    {
        private WFParticipantdefItem m_Parent;
        private IContainer components;
        private CheckBox checkBox1;
        private Label label10;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="item"></param>
        public AttributeDlg(WFParticipantdefItem item)
        {
            this.InitializeComponent();
            this.m_Parent = item;
            // An unset Attribute defaults to "False", so the Load handler's ToLower call never
            // meets null.
            if (this.m_Parent.Attribute == null)
            {
                this.m_Parent.Attribute = false.ToString();
            }
        }

        /// <summary>
        /// This handler is attached to Click rather than CheckedChanged. Each user toggle writes
        /// "True" or "False" from bool.ToString.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            this.m_Parent.Attribute = this.checkBox1.Checked.ToString();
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
        /// The Load handler compares the text case-insensitively, so "True" and "true" both tick
        /// the box and any other text leaves it unticked.
        /// </summary>
        private void InitializeComponent()
        {
            this.checkBox1 = new CheckBox();
            this.label10 = new Label();
            base.SuspendLayout();
            this.checkBox1.AutoSize = true;
            this.checkBox1.Location = new Point(0xd8, 110);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new Size(0x60, 0x10);
            this.checkBox1.TabIndex = 1;
            this.checkBox1.Text = "允许发起人";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.Click += new EventHandler(this.checkBox_CheckedChanged);
            this.label10.AutoSize = true;
            this.label10.Location = new Point(0xae, 0x4f);
            this.label10.Name = "label10";
            this.label10.Size = new Size(0x59, 12);
            this.label10.TabIndex = 2;
            this.label10.Text = "协办属性设置";
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.label10);
            base.Controls.Add(this.checkBox1);
            base.Name = "AttributeDlg";
            base.Size = new Size(0x207, 0x106);
            base.Load += delegate (object sender, EventArgs e)
            {
                this.checkBox1.Checked = this.m_Parent.Attribute.ToLower() == "true";
            };
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}

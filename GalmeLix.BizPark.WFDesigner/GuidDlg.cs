/*
 * Walks the user through a sequence of page controls that fill in one participant definition item.
 * On Load, InitStyle maps each participant type to a string of page letters, and SetPage shows the
 * page for the current index. Next and Back move that index, and each move disposes the old page
 * control and builds a new one from the same item. The dialog ends with OK after the last page, or
 * with Cancel from its button.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using GalmeLix.BizPark.Basic;

	/// <summary>
	/// 参与者类型定义项对话框
	/// </summary>
	public class GuidDlg : Form
	{
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel panel1;

        private System.Windows.Forms.Button btnCancel;

        private System.Windows.Forms.Button nextButton;

        private System.Windows.Forms.Button prevButton;

        private Control curCtrl = null;

        private WFParticipantdefItem item;

        /// <summary>
        /// Each key's string gives the page order for that participant type, one character per
        /// page.
        /// </summary>
        private IDictionary<ParticipantType, string> style = new Dictionary<ParticipantType, string>();

        /// <summary>
        /// Index into the current type's page string; it starts at 0 and only the Next and Back
        /// buttons change it.
        /// </summary>
        private int page = 0;

        /// <summary>
        /// 初始化
        /// </summary>
		public GuidDlg(WFParticipantdefItem item)
			: base()
		{
            this.InitializeComponent();
			this.item = item;
		}

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The Next handler advances page while its text is 下一步. Once CreatePage has relabelled it
        /// 确定 on the last page, the next click closes with OK. For "UDREGVAH", a click on page 6
        /// moves to 7, builds the 'H' page and shows 确定. Load must run InitStyle before SetPage,
        /// because CreatePage reads style.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnCancel = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.prevButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(519, 262);
            this.panel1.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(418, 275);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += delegate {
                DialogResult = DialogResult.Cancel;
                Close();
            };
            // 
            // nextButton
            // 
            this.nextButton.Location = new System.Drawing.Point(337, 275);
            this.nextButton.Name = "nextButton";
            this.nextButton.Size = new System.Drawing.Size(75, 23);
            this.nextButton.TabIndex = 2;
            this.nextButton.Text = "下一步";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += delegate {
                if (this.nextButton.Text == "下一步")
                {
                    this.page++;
                }
                else
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                if (this.page < this.style[item.Type].Length)
                {
                    this.SetPage();
                    return;
                }
                DialogResult = DialogResult.OK;
                Close();
            };
            // 
            // prevButton
            // 
            this.prevButton.Location = new System.Drawing.Point(256, 275);
            this.prevButton.Name = "prevButton";
            this.prevButton.Size = new System.Drawing.Size(75, 23);
            this.prevButton.TabIndex = 3;
            this.prevButton.Text = "上一步";
            this.prevButton.UseVisualStyleBackColor = true;
            this.prevButton.Click += new System.EventHandler(this.prevButton_Click);
            // 
            // GuidDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(519, 314);
            this.Controls.Add(this.prevButton);
            this.Controls.Add(this.nextButton);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GuidDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "参与者选择";
            this.Load += delegate {
                this.InitStyle();
                this.SetPage();
            };
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GuidDlg_FormClosing);
            this.ResumeLayout(false);
        }

        private void SetPage()
        {
            this.ClearPage();

            this.curCtrl = this.CreatePage();
            if (this.curCtrl != null)
            {
                // Centres the page in panel1, which is 519 by 262: a 300 by 200 page gets Top 31
                // and Left 109.
                this.curCtrl.Top = (this.panel1.Height - this.curCtrl.Height) / 2;
                this.curCtrl.Left = (this.panel1.Width - this.curCtrl.Width) / 2;
                this.panel1.Controls.Add(this.curCtrl);
            }
        }

        private void ClearPage()
        {
            // Hides, removes and disposes the old page, so a single page control sits in panel1
            // after each SetPage.
            if (this.curCtrl != null)
            {
                this.curCtrl.Visible = false;
                this.panel1.Controls.Remove(this.curCtrl);
                this.curCtrl.Dispose();
                this.curCtrl = null;
            }
        }

        private Control CreatePage()
        {
            // item.Type must be one of the keys InitStyle fills, or this lookup throws
            // KeyNotFoundException.
            string pages = this.style[item.Type];
            // Back is hidden on page 0, which keeps the Back button from moving page below zero.
            this.prevButton.Visible = this.page != 0;
            this.nextButton.Text = this.page == pages.Length - 1 ? "确定" : "下一步";
            switch (pages[this.page])
            {
                case 'U':
                    return new UserDlg(this.item);
                case 'D':
                    return new DepartmentDlg(item);
                case 'R':
                    return new RoleDlg(item);
                case 'E':
                    return new DutyDlg(item);
                case 'G':
                    return new GroupDlg(item);
                case 'V':
                    return new VariableDlg(item);
                case 'A':
                    return new AttributeDlg(item);
                case 'H':
                    return new ActivityDlg(item);
            }
            // Any letter without a case, such as 'F' or 'L' in several strings, gives a TypeDlg
            // page.
            return new TypeDlg(item);
        }

        private void InitStyle()
        {
            style.Clear();
            style[ParticipantType.Department] = "DUREGVAH";
            style[ParticipantType.User] = "UDREGVAH";
            style[ParticipantType.Role] = "RDGEUVAH";
            style[ParticipantType.Duty] = "FRDGEUVA";
            style[ParticipantType.Group] = "FLRDGEUVA";
            style[ParticipantType.Initiator] = "HFLRDGE";
            style[ParticipantType.InitRelateUser] = "HFLRDGE";
            style[ParticipantType.SuperiorDepartForInitiator] = "HFLRDGE";
            style[ParticipantType.DepartForInitiator] = "HFLRDGE";
            style[ParticipantType.DepartOfActivity] = "HFLRDGE";
            style[ParticipantType.RelateUserOfActivity] = "HFLRDGE";
            style[ParticipantType.SubDepartOfActivity] = "HFLRDGE";
            style[ParticipantType.SubDepartForInitiator] = "HFLRDGE";
            style[ParticipantType.SuperDepartOfActivity] = "HFLRDGE";
            style[ParticipantType.Variable] = "HFLRDGE";
            style[ParticipantType.UserOfActivity] = "HFLRDGE";
        }

        private void prevButton_Click(object sender, EventArgs e)
        {
            this.page--;
            this.SetPage();
        }

        private void GuidDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.curCtrl != null)
            {
                this.curCtrl.Visible = false;
            }
        }
    }
}

/*
 * Edits the variable for one participant definition. DisplayName gets the text trimmed and
 * Parameter gets it as typed; nothing is read from the item, so the box always starts empty.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using GalmeLix.BizPark.Basic;

    /// <summary>
    /// 变量对话框: the variable whose value lists the participants' user IDs
    /// </summary>
    public class VariableDlg : UserControl
    {
        private WFParticipantdefItem m_Participantdef;
        private TextBox tbVariable;
        private Label label10;

        public VariableDlg(WFParticipantdefItem item)
        {
            this.InitializeComponent();
            this.m_Participantdef = item;
        }

        private void InitializeComponent()
        {
            this.tbVariable = new TextBox();
            this.label10 = new Label();
            base.SuspendLayout();
            this.tbVariable.Location = new Point(0x86, 0x66);
            this.tbVariable.Size = new Size(0x135, 0x15);
            this.label10.AutoSize = true;
            this.label10.Location = new Point(0x4b, 0x69);
            this.label10.Text = "变量:";
            base.Controls.Add(this.tbVariable);
            base.Controls.Add(this.label10);
            base.Name = "VariableDlg";
            base.Size = new Size(0x207, 0x106);
            // Like ActivityDlg: written back when hidden with a non-empty text box.
            base.VisibleChanged += delegate (object sender, EventArgs e)
            {
                if (!base.Visible && (this.tbVariable.Text != string.Empty))
                {
                    this.m_Participantdef.DisplayName = this.tbVariable.Text.Trim();
                    this.m_Participantdef.Parameter = this.tbVariable.Text;
                }
            };
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}

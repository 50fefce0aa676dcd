/*
 * Dialog that loads the engine's global variables into an editable grid with one
 * WFClient.GlobalApplication.Query. On 保存 it writes each remaining row back with SetGlobalVariable
 * and then closes. Errors from the load or the save are shown in an ExceptionDialog, and a failed
 * save leaves the dialog open.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// 默认值(全局变量)对话框: the engine's global variables, name and value
    /// </summary>
    public class GlobalVariableDlg : Form
    {
        DataSet m_ds = null;

        private DataGridView m_dgv1;
        private Button btnSave;
        private Button btnCancel;

        public GlobalVariableDlg()
        {
            InitializeComponent();
        }

        private void GlobalVariableDlg_Load(object sender, EventArgs e)
        {
            try
            {
                // The grid's columns are generated from whatever the query returns; saving takes
                // the first column as the name and the second as the value.
                this.m_ds = WFClient.GlobalApplication.Query(typeof(WFVariables));
                this.m_dgv1.DataSource = this.m_ds.Tables[0];
            }
            catch (Exception err)
            {
                ExceptionDialog.Show("出错了", err.Message);
            }
        }

        /// <summary>
        /// Every row is written back, the first column as the name and the second as the value.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // Committing the cell and then the current row makes a value still being typed
                // part of the save.
                this.m_dgv1.EndEdit();
                this.BindingContext[this.m_ds.Tables[0]].EndCurrentEdit();
                foreach (DataRow row in this.m_ds.Tables[0].Rows)
                {
                    // Deleted rows are skipped, and every other row is sent whether or not it
                    // changed.
                    if (row.RowState != DataRowState.Deleted)
                        WFClient.GlobalApplication.SetGlobalVariable(row[0].ToString(), row[1].ToString());
                }
                this.Close();
            }
            catch (Exception err)
            {
                ExceptionDialog.Show("出错了", err.Message);
            }
        }

        private void InitializeComponent()
        {
            this.m_dgv1 = new DataGridView();
            this.btnSave = new Button();
            this.btnCancel = new Button();
            ((System.ComponentModel.ISupportInitialize)this.m_dgv1).BeginInit();
            this.SuspendLayout();
            this.m_dgv1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgv1.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_dgv1.Dock = DockStyle.Top;
            this.m_dgv1.RowHeadersVisible = false;
            this.m_dgv1.Size = new System.Drawing.Size(420, 230);
            this.btnSave.Location = new System.Drawing.Point(252, 240);
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.Text = "保存";
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            this.btnCancel.Location = new System.Drawing.Point(333, 240);
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.Text = "取消";
            this.btnCancel.Click += delegate { this.Close(); };
            this.ClientSize = new System.Drawing.Size(420, 275);
            this.Controls.Add(this.m_dgv1);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GlobalVariableDlg";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "设置默认值";
            this.Load += new EventHandler(this.GlobalVariableDlg_Load);
            ((System.ComponentModel.ISupportInitialize)this.m_dgv1).EndInit();
            this.ResumeLayout(false);
        }
    }
}

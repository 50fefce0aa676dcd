/*
 * Lets the user pick one user, department or duty for a workflow participant item. On Load, a
 * subclass's LoadData fills a read-only grid. The search box narrows that grid with a DataView
 * filter on Name. When the page is hidden, the selected row's ID and Name are written into the
 * item. The three subclasses differ only in the column header and in which
 * WFClient.GlobalApplication list they turn into a DataSet.
 */
using System;
using System.Data;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// 组织对象选择页: the user, department and duty pages, built like RoleDlg
    /// </summary>
    public abstract class ActorDlg : UserControl
    {
        /// <summary>
        /// Receives the chosen ID as Parameter and Name as DisplayName; set once by the
        /// constructor.
        /// </summary>
        WFParticipantdefItem m_item = null;
        /// <summary>
        /// Loaded once on Load, and every search builds its view over this table, not over the last
        /// filtered view. If LoadData failed it stays null, and a later search reports the
        /// resulting error through the dialog.
        /// </summary>
        DataSet m_ds = null;

        private Button m_btnSearch;
        private TextBox m_txtName;
        private Label label1;
        private DataGridViewTextBoxColumn m_colId;
        private DataGridViewTextBoxColumn m_colName;
        private DataGridView m_dgv1;

        protected ActorDlg(WFParticipantdefItem item, string header)
        {
            InitializeComponent();
            this.m_colName.HeaderText = header;
            m_item = item;
        }

        /// <summary>
        /// The objects to choose from, as a DataSet whose first table has ID and Name columns.
        /// </summary>
        protected abstract DataSet LoadData();

        private void ActorDlg_Load(object sender, EventArgs e)
        {
            try
            {
                // Columns bind by DataPropertyName to ID and Name, so autogeneration is off to
                // keep other DataSet columns out of the grid.
                this.m_dgv1.AutoGenerateColumns = false;
                m_ds = this.LoadData();
                this.m_dgv1.DataSource = m_ds.Tables[0];
            }
            catch (Exception err)
            {
                ExceptionDialog.Show("出错了", err.Message);
            }
        }

        private void m_btnSearch_Click(object sender, EventArgs e)
        {
            if (this.m_txtName.Text != string.Empty)
            {
                try
                {
                    DataView dv = new DataView();
                    dv.Table = this.m_ds.Tables[0];
                    // Single quotes are doubled so a name such as O'Neil stays inside the filter
                    // literal; the text may match anywhere in Name. An empty box leaves the grid
                    // as it was.
                    dv.RowFilter = "Name like '%" + this.m_txtName.Text.Replace("'", "''") + "%'";
                    this.m_dgv1.DataSource = dv;
                }
                catch (Exception err)
                {
                    ExceptionDialog.Show("出错了", err.Message);
                }
            }
        }

        private void ActorDlg_VisibleChanged(object sender, EventArgs e)
        {
            // As in RoleDlg, the selection is committed when the page is hidden.
            if (this.Visible)
                return;
            if (this.m_dgv1.SelectedRows.Count > 0)
            {
                DataGridViewRow row = this.m_dgv1.SelectedRows[0];
                // Cells[0] is the hidden ID column and Cells[1] the Name column, in the order
                // InitializeComponent adds them; with no row selected the item keeps its earlier
                // values.
                this.m_item.Parameter = row.Cells[0].Value.ToString();
                this.m_item.DisplayName = row.Cells[1].Value.ToString();
            }
        }

        private void InitializeComponent()
        {
            this.m_dgv1 = new DataGridView();
            this.m_colId = new DataGridViewTextBoxColumn();
            this.m_colName = new DataGridViewTextBoxColumn();
            this.m_btnSearch = new Button();
            this.m_txtName = new TextBox();
            this.label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)this.m_dgv1).BeginInit();
            this.SuspendLayout();
            this.m_dgv1.AllowUserToAddRows = false;
            this.m_dgv1.AllowUserToDeleteRows = false;
            this.m_dgv1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgv1.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_dgv1.Columns.AddRange(new DataGridViewColumn[] {
                this.m_colId,
                this.m_colName});
            this.m_dgv1.Dock = DockStyle.Bottom;
            this.m_dgv1.MultiSelect = false;
            this.m_dgv1.Name = "m_dgv1";
            this.m_dgv1.ReadOnly = true;
            this.m_dgv1.RowHeadersVisible = false;
            this.m_dgv1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_dgv1.Size = new System.Drawing.Size(519, 227);
            this.m_colId.DataPropertyName = "ID";
            this.m_colId.Visible = false;
            this.m_colName.DataPropertyName = "Name";
            this.m_btnSearch.Location = new System.Drawing.Point(448, 4);
            this.m_btnSearch.Size = new System.Drawing.Size(44, 23);
            this.m_btnSearch.Text = "查询";
            this.m_btnSearch.Click += new EventHandler(this.m_btnSearch_Click);
            this.m_txtName.Location = new System.Drawing.Point(255, 4);
            this.m_txtName.Size = new System.Drawing.Size(189, 21);
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(220, 9);
            this.label1.Text = "名称：";
            this.Controls.Add(this.m_btnSearch);
            this.Controls.Add(this.m_txtName);
            this.Controls.Add(this.m_dgv1);
            this.Controls.Add(this.label1);
            this.Size = new System.Drawing.Size(519, 262);
            this.Load += new EventHandler(this.ActorDlg_Load);
            this.VisibleChanged += new EventHandler(this.ActorDlg_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)this.m_dgv1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// 人员对话框
    /// </summary>
    public class UserDlg : ActorDlg
    {
        public UserDlg(WFParticipantdefItem item) : base(item, "人员名称") { }

        protected override DataSet LoadData()
        {
            return WFClient.GlobalApplication.ToDataSet(typeof(WFUser), WFClient.GlobalApplication.LoadUser());
        }
    }

    /// <summary>
    /// 部门对话框
    /// </summary>
    public class DepartmentDlg : ActorDlg
    {
        public DepartmentDlg(WFParticipantdefItem item) : base(item, "部门名称") { }

        protected override DataSet LoadData()
        {
            return WFClient.GlobalApplication.ToDataSet(typeof(WFDepartment), WFClient.GlobalApplication.LoadDepartment());
        }
    }

    /// <summary>
    /// 职位对话框
    /// </summary>
    public class DutyDlg : ActorDlg
    {
        public DutyDlg(WFParticipantdefItem item) : base(item, "职位名称") { }

        protected override DataSet LoadData()
        {
            return WFClient.GlobalApplication.ToDataSet(typeof(WFDuty), WFClient.GlobalApplication.LoadDuty());
        }
    }
}

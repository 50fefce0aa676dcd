/*
 * Shows every role in a read-only grid, lets the user narrow it by name, and writes the chosen
 * role into a participant item. Load fills m_ds, and each search builds a view over the first
 * table of m_ds. When the control is hidden, the selected row's ID and name are copied into the
 * item. A search therefore depends on Load having set m_ds first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using GalmeLix.BizPark.Basic;
using System.Data;

namespace GalmeLix.BizPark.WFDesigner
{
    /// <summary>
    /// 系统角色对话框
    /// </summary>
    public class RoleDlg : UserControl
    {
        /// <summary>
        /// The participant item this dialog edits; its Parameter and DisplayName are written back
        /// only when the control is hidden.
        /// </summary>
        WFParticipantdefItem m_item = null;
        /// <summary>
        /// Holds the loaded roles. Searches only build views over its first table, so the full
        /// table stays unchanged here.
        /// </summary>
        DataSet m_ds = null;
        int m_cnt;

        private System.ComponentModel.IContainer components = null;
        private Button m_btnSearch;
        private TextBox m_txtName;
        private Label label1;
        private DataGridViewTextBoxColumn m_colId;
        private DataGridViewTextBoxColumn m_colName;
        private DataGridView m_dgv1;

        /// <summary>
        /// 创建角色对话框
        /// </summary>
        /// <param name="item"></param>
        public RoleDlg(WFParticipantdefItem item)
        {
            InitializeComponent();
            m_item = item;
        }

        private void RoleDlg_Load(object sender, EventArgs e)
        {
            try
            {
                this.m_dgv1.AutoGenerateColumns = false;
                // Loads every role and converts it to a DataSet whose first table feeds the grid;
                // the ID and Name columns bound below must exist in that table.
                m_ds = WFClient.GlobalApplication.ToDataSet(typeof(WFRole), WFClient.GlobalApplication.LoadRole());
                this.m_dgv1.DataSource = m_ds.Tables[0];
            }
            catch (Exception err)
            {
                // After a failed load, m_ds stays null. A later search then throws inside its own
                // try block and shows this same dialog.
                ExceptionDialog.Show("出错了", err.Message);
            }
        }

        private void m_btnSearch_Click(object sender, EventArgs e)
        {
            // An empty search text leaves the current grid source unchanged, so clearing the box
            // does not restore the full list.
            if (this.m_txtName.Text != string.Empty)
            {
                try
                {
                    // Each search builds a fresh view over the whole table, so filters do not
                    // stack. For example, searching "管" and then "理" shows only names containing
                    // "理".
                    DataView dv = new DataView();
                    dv.Table = this.m_ds.Tables[0];
                    // Single quotes are doubled so a name containing one cannot end the filter
                    // literal early.
                    dv.RowFilter = "Name like '%" + this.m_txtName.Text.Replace("'", "''") + "%'";
                    // The grid now binds to the filtered view rather than the table. Selected rows
                    // are still read by cell index when the control hides.
                    this.m_dgv1.DataSource = dv;
                }
                catch (Exception err)
                {
                    ExceptionDialog.Show("出错了", err.Message);
                }
            }
        }

        private void RoleDlg_VisibleChanged(object sender, EventArgs e)
        {
            // The selection is committed only when the control becomes hidden, which is how the
            // host closing the dialog is read.
            if (this.Visible)
                return;
            // With no selected row, the item keeps its previous Parameter and DisplayName.
            if (this.m_dgv1.SelectedRows.Count > 0)
            {
                DataGridViewRow row = this.m_dgv1.SelectedRows[0];
                // Column 0 is the hidden ID column and column 1 the name column, in the order they
                // are added to the grid.
                this.m_item.Parameter = row.Cells[0].Value.ToString();
                this.m_item.DisplayName = row.Cells[1].Value.ToString();
            }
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

        /// <summary>
        /// The grid is set up as read-only, full-row select with MultiSelect off. So at most one
        /// row is selected, which is why the hide handler reads only the first selected row.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
            this.m_dgv1 = new DataGridView();
            this.m_colId = new DataGridViewTextBoxColumn();
            this.m_colName = new DataGridViewTextBoxColumn();
            this.m_btnSearch = new Button();
            this.m_txtName = new TextBox();
            this.label1 = new Label();
            ((System.ComponentModel.ISupportInitialize)this.m_dgv1).BeginInit();
            this.SuspendLayout();
            // 
            // m_dgv1
            // 
            this.m_dgv1.AllowUserToAddRows = false;
            this.m_dgv1.AllowUserToDeleteRows = false;
            alternatingStyle.BackColor = System.Drawing.Color.Lavender;
            this.m_dgv1.AlternatingRowsDefaultCellStyle = alternatingStyle;
            this.m_dgv1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.m_dgv1.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            this.m_dgv1.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.m_dgv1.BorderStyle = BorderStyle.Fixed3D;
            this.m_dgv1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.m_dgv1.Columns.AddRange(new DataGridViewColumn[] {
                this.m_colId,
                this.m_colName});
            this.m_dgv1.Dock = DockStyle.Bottom;
            this.m_dgv1.EnableHeadersVisualStyles = false;
            this.m_dgv1.Location = new System.Drawing.Point(0, 35);
            this.m_dgv1.MultiSelect = false;
            this.m_dgv1.Name = "m_dgv1";
            this.m_dgv1.ReadOnly = true;
            this.m_dgv1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            this.m_dgv1.RowHeadersVisible = false;
            this.m_dgv1.RowHeadersWidth = 20;
            this.m_dgv1.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.m_dgv1.RowTemplate.Height = 23;
            this.m_dgv1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.m_dgv1.Size = new System.Drawing.Size(519, 227);
            this.m_dgv1.TabIndex = 11;
            // 
            // m_colId
            // 
            this.m_colId.DataPropertyName = "ID";
            this.m_colId.HeaderText = "ColumnID";
            this.m_colId.Name = "ColumnID";
            this.m_colId.ReadOnly = true;
            this.m_colId.Visible = false;
            // 
            // m_colName
            // 
            this.m_colName.DataPropertyName = "Name";
            this.m_colName.FillWeight = 122.9902f;
            this.m_colName.HeaderText = "角色名称";
            this.m_colName.Name = "ColumnName";
            this.m_colName.ReadOnly = true;
            // 
            // m_btnSearch
            // 
            this.m_btnSearch.Location = new System.Drawing.Point(448, 4);
            this.m_btnSearch.Name = "m_btnSearch";
            this.m_btnSearch.Size = new System.Drawing.Size(44, 23);
            this.m_btnSearch.TabIndex = 14;
            this.m_btnSearch.Text = "查询";
            this.m_btnSearch.UseVisualStyleBackColor = true;
            this.m_btnSearch.Click += new EventHandler(this.m_btnSearch_Click);
            // 
            // m_txtName
            // 
            this.m_txtName.Location = new System.Drawing.Point(255, 4);
            this.m_txtName.Name = "m_txtName";
            this.m_txtName.Size = new System.Drawing.Size(189, 21);
            this.m_txtName.TabIndex = 13;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(220, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 12;
            this.label1.Text = "名称：";
            // 
            // RoleDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 12f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.m_btnSearch);
            this.Controls.Add(this.m_txtName);
            this.Controls.Add(this.m_dgv1);
            this.Controls.Add(this.label1);
            this.Name = "RoleDlg";
            this.Size = new System.Drawing.Size(519, 262);
            this.Load += new EventHandler(this.RoleDlg_Load);
            this.VisibleChanged += new EventHandler(this.RoleDlg_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)this.m_dgv1).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

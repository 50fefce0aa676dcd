/*
 * Shows the groups that WFClient.GlobalApplication loads, lets the user filter them by the
 * DisplayName column, and records the chosen group in a shared WFParticipantdefItem. The Load
 * handler fills ds and binds its first table to the grid. When the control becomes hidden, it
 * copies the selected row into item.
 */
namespace GalmeLix.BizPark.WFDesigner
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using GalmeLix.BizPark.Basic;

	/// <summary>
	/// 友好组参与者类型定义项对话框
	/// </summary>
	public class GroupDlg : UserControl
	{
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Button numberQueryButton;

        private System.Windows.Forms.TextBox numberQueryBox;

        private System.Windows.Forms.DataGridViewTextBoxColumn parameterColumn;

        private System.Windows.Forms.DataGridViewTextBoxColumn nameColumn;

        private System.Windows.Forms.Label label1;

        private System.Windows.Forms.DataGridView dataGridView1;

        /// <summary>
        /// Gets the hidden ID cell as Parameter and the group name cell as DisplayName. Nothing is
        /// written if no row is selected.
        /// </summary>
        private WFParticipantdefItem item;

        /// <summary>
        /// Set by the Load handler. numberQueryButton_Click builds its filter view over the first
        /// table.
        /// </summary>
        private DataSet ds;

        /// <summary>
        /// 初始化
        /// </summary>
        public GroupDlg(WFParticipantdefItem item)
			: base()
		{
            this.InitializeComponent();
			this.item = item;
		}

        private void numberQueryButton_Click(object sender, EventArgs e)
        {
            // An empty box leaves the current grid contents as they are, so the filter cannot be
            // cleared by searching for an empty string.
            if (numberQueryBox.Text != String.Empty)
            {
                try
                {
                    // Each search builds a fresh view over the full table, so every filter starts
                    // from all loaded rows instead of narrowing the previous result.
                    DataView view = new DataView();
                    view.Table = ds.Tables[0];
                    // Single quotes are doubled to keep the text a valid RowFilter literal; for
                    // example, O'Neil becomes 'O''Neil' inside the like pattern.
                    view.RowFilter = "DisplayName like '%" + numberQueryBox.Text.Replace("'", "''") + "%'";
                    dataGridView1.DataSource = view;
                }
                catch (System.Exception ex)
                {
                    // Filter failures go to a dialog, and the grid keeps its previous source.
                    ExceptionDialog.Show("错误信息", ex.Message);
                }
            }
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
        /// Besides the layout, this wires Load to fill the grid and VisibleChanged to commit the
        /// selection once the control is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.parameterColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.numberQueryButton = new System.Windows.Forms.Button();
            this.numberQueryBox = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Lavender;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dataGridView1.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.parameterColumn,
            this.nameColumn});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dataGridView1.EnableHeadersVisualStyles = false;
            this.dataGridView1.Location = new System.Drawing.Point(0, 35);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 20;
            this.dataGridView1.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(519, 227);
            this.dataGridView1.TabIndex = 11;
            // 
            // parameterColumn
            // 
            this.parameterColumn.DataPropertyName = "ID";
            this.parameterColumn.HeaderText = "ID";
            this.parameterColumn.Name = "ID";
            this.parameterColumn.ReadOnly = true;
            this.parameterColumn.Visible = false;
            // 
            // nameColumn
            // 
            this.nameColumn.DataPropertyName = "GroupName";
            this.nameColumn.FillWeight = 122.9902F;
            this.nameColumn.HeaderText = "名称";
            this.nameColumn.Name = "nameColumn";
            this.nameColumn.ReadOnly = true;
            // 
            // numberQueryButton
            // 
            this.numberQueryButton.Location = new System.Drawing.Point(448, 4);
            this.numberQueryButton.Name = "numberQueryButton";
            this.numberQueryButton.Size = new System.Drawing.Size(44, 23);
            this.numberQueryButton.TabIndex = 14;
            this.numberQueryButton.Text = "查询";
            this.numberQueryButton.UseVisualStyleBackColor = true;
            this.numberQueryButton.Click += new System.EventHandler(this.numberQueryButton_Click);
            // 
            // numberQueryBox
            // 
            this.numberQueryBox.Location = new System.Drawing.Point(255, 4);
            this.numberQueryBox.Name = "numberQueryBox";
            this.numberQueryBox.Size = new System.Drawing.Size(189, 21);
            this.numberQueryBox.TabIndex = 13;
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
            // GroupDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.numberQueryButton);
            this.Controls.Add(this.numberQueryBox);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.label1);
            this.Name = "GroupDlg";
            this.Size = new System.Drawing.Size(519, 262);
            this.Load += delegate {
                try
                {
                    this.dataGridView1.AutoGenerateColumns = false;
                    this.ds = WFClient.GlobalApplication.ToDataSet(typeof(WFGroup), WFClient.GlobalApplication.LoadGroup());

                    this.dataGridView1.DataSource = ds.Tables[0];
                }
                catch (Exception ex)
                {
                    ExceptionDialog.Show("错误信息", ex.Message);
                }
            };
            this.VisibleChanged += delegate {
                if (this.Visible)
                {
                    return;
                }
                if (this.dataGridView1.SelectedRows.Count > 0)
                {
                    DataGridViewRow row = this.dataGridView1.SelectedRows[0];
                    item.Parameter = row.Cells[0].Value.ToString();
                    item.DisplayName = row.Cells[1].Value.ToString();
                }
            };
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}

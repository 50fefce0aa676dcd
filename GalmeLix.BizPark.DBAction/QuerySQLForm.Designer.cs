using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GalmeLix.BizPark.DBAction
{
    public partial class QuerySQLForm
    {
        private System.ComponentModel.IContainer components = null;

        #region ctor

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.txtSQL = new System.Windows.Forms.TextBox();
            this.lblSQL = new System.Windows.Forms.Label();
            this.lblParm = new System.Windows.Forms.Label();
            this.lblMap = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.dgMaps = new System.Windows.Forms.DataGridView();
            this.dgParms = new System.Windows.Forms.DataGridView();
            this.Parm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colCache = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dgMaps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgParms)).BeginInit();
            this.SuspendLayout();
            // 
            // txtSQL
            // 
            this.txtSQL.Location = new System.Drawing.Point(12, 23);
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSQL.Size = new System.Drawing.Size(406, 70);
            this.txtSQL.TabIndex = 0;
            // 
            // lblSQL
            // 
            this.lblSQL.AutoSize = true;
            this.lblSQL.Location = new System.Drawing.Point(11, 7);
            this.lblSQL.Name = "lblSQL";
            this.lblSQL.Size = new System.Drawing.Size(59, 12);
            this.lblSQL.TabIndex = 1;
            this.lblSQL.Text = "执行脚本：";
            // 
            // lblParm
            // 
            this.lblParm.AutoSize = true;
            this.lblParm.Location = new System.Drawing.Point(12, 101);
            this.lblParm.Name = "lblParm";
            this.lblParm.Size = new System.Drawing.Size(41, 12);
            this.lblParm.TabIndex = 2;
            this.lblParm.Text = "参数：";
            // 
            // lblMap
            // 
            this.lblMap.AutoSize = true;
            this.lblMap.Location = new System.Drawing.Point(200, 101);
            this.lblMap.Name = "lblMap";
            this.lblMap.Size = new System.Drawing.Size(41, 12);
            this.lblMap.TabIndex = 3;
            this.lblMap.Text = "映射：";
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(423, 30);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(423, 64);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // dgMaps
            // 
            this.dgMaps.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Lavender;
            this.dgMaps.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgMaps.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgMaps.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgMaps.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dgMaps.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgMaps.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgMaps.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colCache,
            this.Column1});
            this.dgMaps.EnableHeadersVisualStyles = false;
            this.dgMaps.Location = new System.Drawing.Point(225, 119);
            this.dgMaps.MultiSelect = false;
            this.dgMaps.Name = "dgMaps";
            this.dgMaps.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgMaps.RowHeadersWidth = 20;
            this.dgMaps.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgMaps.RowTemplate.Height = 23;
            this.dgMaps.Size = new System.Drawing.Size(271, 170);
            this.dgMaps.TabIndex = 6;
            // 
            // dgParms
            // 
            this.dgParms.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.Lavender;
            this.dgParms.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dgParms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgParms.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgParms.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dgParms.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgParms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgParms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Parm});
            this.dgParms.EnableHeadersVisualStyles = false;
            this.dgParms.Location = new System.Drawing.Point(14, 119);
            this.dgParms.MultiSelect = false;
            this.dgParms.Name = "dgParms";
            this.dgParms.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgParms.RowHeadersWidth = 20;
            this.dgParms.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgParms.RowTemplate.Height = 23;
            this.dgParms.Size = new System.Drawing.Size(181, 172);
            this.dgParms.TabIndex = 7;
            // 
            // Parm
            // 
            this.Parm.FillWeight = 50.76142F;
            this.Parm.HeaderText = "参数";
            this.Parm.Name = "Parm";
            // 
            // colCache
            // 
            this.colCache.FillWeight = 91.37057F;
            this.colCache.HeaderText = "属性";
            this.colCache.Name = "colCache";
            // 
            // Column1
            // 
            this.Column1.FillWeight = 108.6295F;
            this.Column1.HeaderText = "变量";
            this.Column1.Name = "Column1";
            // 
            // QuerySQLForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(508, 301);
            this.Controls.Add(this.dgParms);
            this.Controls.Add(this.dgMaps);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblMap);
            this.Controls.Add(this.lblParm);
            this.Controls.Add(this.lblSQL);
            this.Controls.Add(this.txtSQL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "QuerySQLForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "编辑执行脚本";
            this.Load += new System.EventHandler(this.QuerySQLForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgMaps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgParms)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private TextBox txtSQL;
        private Label lblSQL;
        private Label lblParm;
        private Label lblMap;
        private Button btnOK;
        private Button btnCancel;
        private DataGridView dgMaps;
        private DataGridView dgParms;
        private DataGridViewTextBoxColumn Parm;
        private DataGridViewTextBoxColumn colCache;
        private DataGridViewTextBoxColumn Column1;

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GalmeLix.BizPark.DBAction
{
    public partial class CommandSQLForm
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

        // <summary>
        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        // </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dgParms = new System.Windows.Forms.DataGridView();
            this.Parm = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.lblParm = new System.Windows.Forms.Label();
            this.lblSQL = new System.Windows.Forms.Label();
            this.txtSQL = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgParms)).BeginInit();
            this.SuspendLayout();
            // 
            // dgParms
            // 
            this.dgParms.AllowUserToDeleteRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Lavender;
            this.dgParms.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dgParms.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgParms.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.dgParms.BackgroundColor = System.Drawing.SystemColors.ActiveCaptionText;
            this.dgParms.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.dgParms.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dgParms.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Parm});
            this.dgParms.EnableHeadersVisualStyles = false;
            this.dgParms.Location = new System.Drawing.Point(8, 117);
            this.dgParms.MultiSelect = false;
            this.dgParms.Name = "dgParms";
            this.dgParms.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            this.dgParms.RowHeadersWidth = 20;
            this.dgParms.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgParms.RowTemplate.Height = 23;
            this.dgParms.Size = new System.Drawing.Size(310, 149);
            this.dgParms.TabIndex = 15;
            // 
            // Parm
            // 
            this.Parm.FillWeight = 50.76142F;
            this.Parm.HeaderText = "参数";
            this.Parm.Name = "Parm";
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(332, 199);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(332, 140);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // lblParm
            // 
            this.lblParm.AutoSize = true;
            this.lblParm.Location = new System.Drawing.Point(6, 99);
            this.lblParm.Name = "lblParm";
            this.lblParm.Size = new System.Drawing.Size(41, 12);
            this.lblParm.TabIndex = 10;
            this.lblParm.Text = "参数：";
            // 
            // lblSQL
            // 
            this.lblSQL.AutoSize = true;
            this.lblSQL.Location = new System.Drawing.Point(5, 5);
            this.lblSQL.Name = "lblSQL";
            this.lblSQL.Size = new System.Drawing.Size(59, 12);
            this.lblSQL.TabIndex = 9;
            this.lblSQL.Text = "执行脚本：";
            // 
            // txtSQL
            // 
            this.txtSQL.Location = new System.Drawing.Point(6, 21);
            this.txtSQL.Multiline = true;
            this.txtSQL.Name = "txtSQL";
            this.txtSQL.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtSQL.Size = new System.Drawing.Size(406, 70);
            this.txtSQL.TabIndex = 8;
            // 
            // CommandSQLForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(419, 275);
            this.Controls.Add(this.dgParms);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lblParm);
            this.Controls.Add(this.lblSQL);
            this.Controls.Add(this.txtSQL);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommandSQLForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "编辑执行脚本";
            this.Load += new System.EventHandler(this.CommandSQLForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dgParms)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DataGridView dgParms;
        private DataGridViewTextBoxColumn Parm;
        private Button btnCancel;
        private Button btnOK;
        private Label lblParm;
        private Label lblSQL;
        private TextBox txtSQL;

        #endregion
    }
}

/*
 * Dialog that edits a DBCommand in place. Load copies its SQL into the text box and puts each
 * parameter expression in its own grid row. OK writes both back before closing, and Cancel closes
 * without touching the object.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;

namespace GalmeLix.BizPark.DBAction
{
    /// <summary>
    /// 执行脚本编辑窗口
    /// </summary>
    public partial class CommandSQLForm : Form
    {
        /// <summary>
        /// The command being edited; the form changes this object directly rather than returning a
        /// copy.
        /// </summary>
        private DBCommand instance;

        /// <summary>
        /// CommandSQLForm
        /// </summary>
        /// <param name="db"></param>
        public CommandSQLForm(DBCommand db)
        {
            InitializeComponent();

            instance = db;
        }

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 加载事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CommandSQLForm_Load(object sender, EventArgs e)
        {

            this.txtSQL.Text = instance.SQL;

            dgParms.Rows.Clear();
            for (int i = 0; i < instance.Parms.Count; i++)
            {
                int index = dgParms.Rows.Add();
                DataGridViewRow dgvr = dgParms.Rows[index];
                dgvr.SetValues(instance.Parms[i]);
            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The list is rebuilt from the grid in row order, so a row's position becomes the
            // index i that DBCommand.Execute binds to {i} in the SQL. The trailing new-entry row
            // is skipped, and an empty cell becomes an empty string through Convert.ToString.
            instance.Parms.Clear();
            foreach (DataGridViewRow gr in dgParms.Rows)
            {
                if (!gr.IsNewRow)
                {
                    instance.Parms.Add(Convert.ToString(gr.Cells[0].Value));
                }
            }

            instance.SQL = this.txtSQL.Text;
            this.Close();
        }

    }
}

/*
 * Dialog that edits a DBQuery in place. Load fills the text box from SQL, adds one parameter row
 * per Parms entry and one map row per Maps pair. OK rebuilds Maps and Parms from the grids, then
 * sets SQL and closes. Cancel closes with the object unchanged.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;

namespace GalmeLix.BizPark.DBAction
{
    /// <summary>
    /// 查询脚本编辑器
    /// </summary>
    public partial class QuerySQLForm : Form
    {
        private DBQuery instance;

        /// <summary>
        /// QuerySQLForm
        /// </summary>
        /// <param name="db"></param>
        public QuerySQLForm(DBQuery db)
        {
            InitializeComponent();
            instance = db;
        }

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void QuerySQLForm_Load(object sender, EventArgs e)
        {


            this.txtSQL.Text = instance.SQL;

            dgParms.Rows.Clear();
            // Both grids are emptied first so they hold only the instance's current entries.
            dgMaps.Rows.Clear();
            for (int i = 0; i < instance.Parms.Count; i++)
            {
                int index = dgParms.Rows.Add();
                DataGridViewRow dgvr = dgParms.Rows[index];
                dgvr.SetValues(instance.Parms[i]);
            }

            // Hashtable enumeration order is not fixed, so map rows can appear in any order; Maps
            // does not depend on order.
            foreach (System.Collections.DictionaryEntry de in instance.Maps)
            {
                int index = dgMaps.Rows.Add();
                DataGridViewRow dgvr = dgMaps.Rows[index];
                dgvr.SetValues(de.Key,de.Value);

            }
        }

        /// <summary>
        /// 确定
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            instance.Maps.Clear();
            foreach (DataGridViewRow gr in dgMaps.Rows)
            {
                // Rows with an empty attribute cell are dropped because a Hashtable key cannot be
                // null; an empty variable cell is kept as a null value. Two rows with the same
                // attribute name make Hashtable.Add throw.
                if (!gr.IsNewRow && gr.Cells[0].Value != null)
                {
                    instance.Maps.Add(gr.Cells[0].Value, gr.Cells[1].Value);
                }
            }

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

        /// <summary>
        /// 取消
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }


    }
}

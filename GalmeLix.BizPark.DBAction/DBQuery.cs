/*
 * Workflow action that runs a SQL query and copies columns of its first row into process
 * attributes. Parms, provider and connection string are resolved and executed the same way as in
 * DBCommand, but through DBFactory.Query. Maps then pairs each attribute name (key) with a column
 * name (value). In the property grid, QueryEditor opens QuerySQLForm to fill SQL, Parms and Maps.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using System.Data;
using GalmeLix.BizPark.Basic;

namespace GalmeLix.BizPark.DBAction
{
    /// <summary>
    /// 数据库查询节点
    /// </summary>
    [DisplayName("数据库查询")]
    [Serializable]
    public class DBQuery : IWFAction
    {

        private string m_ConnectionString = "data source=localhost;initial catalog=DBName;user id=loginName;password=123456";
        private string m_providerName = "System.Data.SqlClient";
        private string m_sql = string.Empty;
		/// <summary>
		/// Parameter expressions; entry i is bound to {i} in the SQL.
		/// </summary>
		public IList<string> m_Parms = new List<string>();
		/// <summary>
		/// Keys are process attribute names and values are column names, used to copy values out of
		/// the first result row.
		/// </summary>
		public Hashtable m_Maps = new Hashtable();

        /// <summary>
        /// 构造函数
        /// </summary>
        public DBQuery()
        {

        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="Context"></param>
        public void Execute(IWFContext Context)
        {
            IWFApplication iApp = Context.Application;
            string sql = this.m_sql;
            object[] values = new object[this.Parms.Count];

            for (int i = 0; i < this.Parms.Count; i++)
            {
                values[i] = iApp.ParsePropertyValue(Context.Event, this.Parms[i]).ToString();
            }
            Logger.Debug(sql);
            DBFactory factory = new DBFactory(iApp.ParsePropertyValue(Context.Event, m_providerName).ToString(), iApp.ParsePropertyValue(Context.Event, this.m_ConnectionString).ToString());
            DataSet ds  = factory.Query(sql, values);
            // Only the first table's first row is read; when it has no rows, this call sets no
            // attribute.
            if (ds.Tables[0].Rows.Count > 0) {
               DataRow dr = ds.Tables[0].Rows[0];
               foreach (DictionaryEntry de in this.Maps) {
                   // For example, a pair ("Total", "amount") sets process attribute Total to the
                   // row's amount value; a column name missing from the result makes the DataRow
                   // indexer throw.
                   iApp.SetCustomAttribute(Context.Process.ID, de.Key.ToString(), dr[de.Value.ToString()]);
               }
            }
        }

        /// <summary>
        /// 数据库驱动
        /// </summary>
        [DisplayName("数据库驱动")]
        [CategoryAttribute("基本")]
        public string providerName
        {
            get { return m_providerName; }
            set { m_providerName = value; }
        }

        /// <summary>
        ///连接字符串
        /// </summary>
        [CategoryAttribute("基本")]
        [DisplayName("连接字符串")]
        public string ConnectionString
        {
            get { return m_ConnectionString; }
            set { m_ConnectionString = value; }
        }

        /// <summary>
        /// 查询语句
        /// </summary>
        [CategoryAttribute("基本")]
        [DisplayName("查询脚本")]
        [Editor(typeof(QueryEditor), typeof(System.Drawing.Design.UITypeEditor)), ReadOnly(true), Description("sql脚本，如：select * from table where field = {0}")]
        public string SQL
        {
            get { return m_sql; }
            set { m_sql = value; }
        }

        /// <summary>
        /// 参数集合
        /// </summary>
        [Browsable(false)]
        public IList<string> Parms
        {
            get { return m_Parms; }
        }

		/// <summary>
		/// 映射集合
		/// </summary>
		[Browsable(false)]
		public Hashtable Maps
		{
			get { return m_Maps; }
		}

    }

}

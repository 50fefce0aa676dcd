/*
 * Workflow action that runs a non-query SQL statement and stores the affected row count on the
 * running process. Its settings are edited in the property grid, and SQL and Parms are filled in
 * by CommandSQLForm through CommandEditor. At run time Execute resolves each parameter expression,
 * the provider name and the connection string through the application's ParsePropertyValue for the
 * current event. It hands them to DBFactory.ExecuteNonQuery and saves the result under the name
 * held in CountParm.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Collections;
using System.Data.Common;
using GalmeLix.BizPark.Basic;


namespace GalmeLix.BizPark.DBAction
{
    /// <summary>
    /// 数据库执行脚本节点
    /// </summary>
    [DisplayName("执行脚本")]
    [Serializable]
    public class DBCommand : IWFAction
    {
        private string m_ConnectionString = "data source=localhost;initial catalog=DBName;user id=loginName;password=123456";
        private string m_providerName = "System.Data.SqlClient";
        private string m_sql = string.Empty;
        /// <summary>
        /// Name of the process attribute that receives the row count; exposed as CountParm.
        /// </summary>
        private string m_Count = "Count";
        /// <summary>
        /// Parameter expressions; entry i feeds the {i} placeholder in the SQL.
        /// </summary>
        public IList<string> m_Parms = new List<string>();

        /// <summary>
        /// 构造函数
        /// </summary>
        public DBCommand()
        {

        }

        /// <summary>
        /// 执行脚本
        /// </summary>
        /// <param name="Context"></param>
        public void Execute(IWFContext Context)
        {
            IWFApplication iApp = Context.Application;
            string sql = this.m_sql;
            object[] values = new object[this.Parms.Count];

            for (int i = 0; i < this.Parms.Count; i++)
            {
                // Each expression is resolved for the current event and converted to a string, so
                // every parameter reaches the database as text.
                values[i] = iApp.ParsePropertyValue(Context.Event, this.Parms[i]).ToString();
            }
            Logger.Debug(sql);
            DBFactory factory = new DBFactory(iApp.ParsePropertyValue(Context.Event, m_providerName).ToString(), iApp.ParsePropertyValue(Context.Event, this.m_ConnectionString).ToString());
            // DBFactory binds the values as command parameters rather than pasting them into the
            // SQL text.
            int count = factory.ExecuteNonQuery(sql, values);
            iApp.SetCustomAttribute(Context.Process.ID, this.m_Count, count);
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
        /// 执行脚本
        /// </summary>
        [CategoryAttribute("基本")]
        [DisplayName("执行脚本")]
        [Editor(typeof(CommandEditor), typeof(System.Drawing.Design.UITypeEditor)), ReadOnly(true), Description("sql脚本，如：delete from table where field = {0}")]
        public string SQL
        {
            get { return m_sql; }
            set { m_sql = value; }
        }

        /// <summary>
        ///结果变量
        /// </summary>
        [CategoryAttribute("基本")]
        [DisplayName("结果变量")]
        [Description("设置存放脚本执行影响的记录数的变量")]
        public string CountParm
        {
            get { return m_Count; }
            set { m_Count = value; }
        }

        /// <summary>
        /// 参数集合
        /// </summary>
        [Browsable(false)]
        public IList<string> Parms
        {
            get { return m_Parms; }
        }

    }


}

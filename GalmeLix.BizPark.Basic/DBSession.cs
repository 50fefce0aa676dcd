/*
 * Wraps one database connection for entity loading, querying and saving. One command object is
 * shared by every call and also serves as the adapter's SelectCommand, so all access to it runs
 * under m_Locker. ScriptBuilder, created with the dialect, produces the SQL text. Query results
 * are turned into entity lists through TableCache tables, and this session is passed along when
 * related objects should be loaded, so Column.SetPropertyValue can run its own lookups. BeginTran
 * attaches a transaction to the shared command and CommitTran detaches it. Dispose releases the
 * transaction, the command and the connection.
 */
using System;
using System.Collections;
using System.Data;

namespace GalmeLix.BizPark.Basic {
    #region Classes

    /// <summary>
    /// 数据库会话实现
    /// </summary>
    public partial class DBSession : ISession, IDisposable {
        #region Fields

        /// <summary>
        /// 会话是否激活
        /// </summary>
        private bool m_Actived;

        /// <summary>
        /// 数据库连接接对象
        /// </summary>
        private IDbConnection m_Con;

        /// <summary>
        /// 数据库会话命令对象
        /// </summary>
        private IDbCommand m_Command = null;

        /// <summary>
        /// 数据库会话数据库适配器对象
        /// </summary>
        private IDbDataAdapter m_Adapter;

        /// <summary>
        /// 数据库事物
        /// </summary>
        private IDbTransaction m_Tran = null;

        /// <summary>
        /// 数据库方言
        /// </summary>
        private Dialect m_Dialect;

        /// <summary>
        /// SQL语句构建器
        /// </summary>
        private ScriptBuilder m_SqlBuilder;

        /// <summary>
        /// 多线程锁
        /// </summary>
        private object m_Locker = new object();

        #endregion

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="con">数据库连接对象</param>
        /// <param name="adapter">数据库适配器对象</param>
        /// <param name="dialect">数据库方言对象</param>
        public DBSession(IDbConnection con, IDbDataAdapter adapter, Dialect dialect) {
            // A session counts as active from construction until Dispose.
            m_Actived = true;
            m_Con = con;
            m_Adapter = adapter;
            m_Dialect = dialect;
            m_Command = con.CreateCommand();
            // The adapter fills from the shared command, so QueryDataSet only needs to set the
            // command text before Fill.
            m_Adapter.SelectCommand = m_Command;
            m_SqlBuilder = new ScriptBuilder(dialect);
        }

        #endregion

        #region Methods

        /// <summary>
        /// 加载数据库连接
        /// </summary>
        public void Open() {
            // Only a Closed connection is opened; an already open connection is left alone, so
            // repeated calls don't reopen it.
            if (m_Con.State == ConnectionState.Closed) {
                m_Con.Open();
            }
        }

        /// <summary>
        /// 关闭数据库连接
        /// </summary>
        public void Close() {
            // Any pending transaction is rolled back before the connection closes, so uncommitted
            // changes are discarded.
            RollbackTran();
            m_Con.Close();
        }

        /// <summary>
        /// 根据实体类型结构创建数据表
        /// </summary>
        public void CreateTable() {
            // Each script is executed in the order the builder returns it.
            string[] scripts = m_SqlBuilder.BuildCreateScript();
            foreach (string script in scripts)
                ExecuteNonQuery(script);
        }

        /// <summary>
        /// 根据实体类型结构删除数据表
        /// </summary>
        public void DropTable() {
            string[] scripts = m_SqlBuilder.BuildDropScript();
            foreach (string script in scripts)
                ExecuteNonQuery(script);
        }

        /// <summary>
        /// 根据主键值加载实体对象
        /// </summary>
        /// <param name="type">要加载的实体类型</param>
        /// <param name="value">主键值</param>
        /// <param name="ignoreRelation">是否忽略关联对象加载</param>
        /// <returns>加载好的实体对象</returns>
        public object Load(System.Type type, string value, bool ignoreRelation) {
            // Returns the first entity built from the result, or null when there is no table or no
            // row.
            string sql = m_SqlBuilder.BuildSelectScript(type, value);
            DataSet ds = QueryDataSet(sql);
            if (ds.Tables.Count > 0) {
                IList list = FromDataSet(type, ds, ignoreRelation);
                if (list.Count > 0)
                    return list[0];
            }
            return null;
        }

        /// <summary>
        /// 根据类型加载所有实体对象
        /// </summary>
        /// <param name="type">要加载的实体类型</param>
        /// <param name="ignoreRelation">是否忽略关联对象加载</param>
        /// <returns>加载好的实体对象</returns>
        public IList Load(System.Type type, bool ignoreRelation) {
            // With no result table an empty ArrayList is returned instead of null; the other Load
            // overloads follow the same rule.
            DataSet ds = Query(type);
            if (ds.Tables.Count > 0)
                return FromDataSet(type, ds, ignoreRelation);
            else
                return new ArrayList();
        }

        /// <summary>
        /// 加载实体对象
        /// </summary>
        /// <param name="type">要加载的实体类型</param>
        /// <param name="expression">查询语句表达式</param>
        /// <param name="ignoreRelation">是否忽略关联对象加载</param>
        /// <returns>加载好的实体对象</returns>
        public IList Load(System.Type type, Expression expression, bool ignoreRelation) {
            DataSet ds = Query(type, expression);
            if (ds.Tables.Count > 0)
                return FromDataSet(type, ds, ignoreRelation);
            else
                return new ArrayList();
        }

        /// <summary>
        /// 加载实体对象
        /// </summary>
        /// <param name="obj">要加载的实体对象</param>
        /// <param name="parms">参与加载属性名数组</param>
        /// <returns>加载好的实体对象</returns>
        public IList Load(object obj, string[] parms, bool ignoreRelation) {
            // The entity type comes from obj's runtime type, not from a declared type.
            DataSet ds = Query(obj, parms);
            if (ds.Tables.Count > 0)
                return FromDataSet(obj.GetType(), ds, ignoreRelation);
            else
                return new ArrayList();
        }

        /// <summary>
        /// 加载实体对象
        /// </summary>
        /// <param name="obj">要加载的实体对象</param>
        /// <param name="parms">实体对象的属性数组</param>
        /// <returns>数据集</returns>
        public DataSet Query(object obj, string[] parms) {
            // The select text comes from the builder, using obj and the given member names.
            string sql = m_SqlBuilder.BuildSelectScript(obj, parms);
            return QueryDataSet(sql);
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="type">实体类型</param>
        /// <returns>数据集</returns>
        public DataSet Query(System.Type type) {
            string sql = m_SqlBuilder.BuildSelectScript(type);
            return QueryDataSet(sql);
        }

        /// <summary>
        /// 执行查询
        /// </summary>
        /// <param name="type">实体类型</param>
        /// <param name="expression">条件表达式</param>
        /// <returns>数据集</returns>
        public DataSet Query(System.Type type, Expression expression) {
            string sql = m_SqlBuilder.BuildSelectScript(type, expression);
            return QueryDataSet(sql);
        }

        /// <summary>
        /// 更新对象数据
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <returns>影响条数</returns>
        public int Update(object obj) {
            // The builder receives the shared command to attach its parameters; the text
            // is then replaced by ExecuteNonQuery on the same command.
            string sql = m_SqlBuilder.BuildUpdateScript(obj, m_Command);
            return ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 插入对象数据
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <returns>影响条数</returns>
        public int Insert(object obj) {
            // Follows the same pattern as Update: the builder attaches its parameters to the
            // shared command before ExecuteNonQuery sets the text.
            string sql = m_SqlBuilder.BuildInsertScript(obj, m_Command);
            return ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 删除对象数据
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <returns>影响条数</returns>
        public int Delete(object obj) {
            // Deletes by the object as the builder reads it; the overloads below use named members
            // or an expression instead.
            string sql = m_SqlBuilder.BuildDeleteScript(obj);
            return ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 删除对象数据
        /// </summary>
        /// <param name="obj">实体对象</param>
        /// <param name="parms">作为主键进行删除的属性数组</param>
        /// <returns>影响条数</returns>
        public int Delete(object obj, string[] parms) {
            string sql = m_SqlBuilder.BuildDeleteScript(obj, parms);
            return ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 根据配置的Expression删除实体数据
        /// </summary>
        /// <param name="type">实体类型</param>
        /// <param name="expression">条件表达式</param>
        /// <returns>影响条数</returns>
        public int Delete(System.Type type, Expression expression) {
            string sql = m_SqlBuilder.BuildDeleteScript(type, expression);
            return ExecuteNonQuery(sql);
        }

        /// <summary>
        /// 执行SQL语句并加载数据库
        /// </summary>
        /// <param name="sql">SQL语句</param>
        /// <returns>加载好的数据集对象</returns>
        public DataSet QueryDataSet(string sql) {
            // The lock keeps another thread from replacing the shared command text between setting
            // it and Fill. Each call returns a new DataSet, filled with a 60-second timeout and
            // inside any transaction already attached by BeginTran.
            lock (m_Locker) {
                DataSet ds;
                Logger.Debug(sql);
                ds = new DataSet();
                m_Command.CommandText = sql;
                m_Command.CommandType = CommandType.Text;
                m_Command.CommandTimeout = 60;
                m_Command.Prepare();
                m_Adapter.Fill(ds);
                return ds;
            }
        }

        /// <summary>
        /// 执行Statatemnt并返回单个值
        /// </summary>
        /// <param name="sql">要执行的SQL语句</param>
        /// <returns></returns>
        public object ExecuteScalar(string sql) {
            // Same command setup as QueryDataSet, but returns only the first column of the first
            // row.
            object ret;
            lock (m_Locker) {
                Logger.Debug(sql);
                m_Command.CommandText = sql;
                m_Command.CommandType = CommandType.Text;
                m_Command.CommandTimeout = 60;
                m_Command.Prepare();
                ret = m_Command.ExecuteScalar();
            }
            return ret;
        }

        /// <summary>
        /// 将数据集转化为对象
        /// </summary>
        /// <param name="type">类型</param>
        /// <param name="ds">数据集</param>
        /// <param name="ignoreRelation">是否忽略关联</param>
        /// <returns>转化的质对象数组</returns>
        public IList FromDataSet(System.Type type, DataSet ds, bool ignoreRelation) {
            // Only the first table of the set is converted.
            if (ds.Tables.Count <= 0)
                return new ArrayList();

            // Passing a null session makes relation columns keep their member values unchanged,
            // because Column.SetPropertyValue returns early without one.
            if (ignoreRelation)
                return TableCache.Instance.GetTable(type).ToObject(type, ds.Tables[0], null);
            else
                return TableCache.Instance.GetTable(type).ToObject(type, ds.Tables[0], this);
        }

        /// <summary>
        /// 将数组转成数据集
        /// </summary>
        /// <param name="type">Object类型。</param>
        /// <param name="list">传进来的ILIST</param>
        /// <returns></returns>
        public DataSet ToDataSet(System.Type type, IList list) {
            // Conversion uses the cached table mapping for type.
            return TableCache.Instance.GetTable(type).ToDataSet(list);
        }

        #endregion

        #region Properties

        /// <summary>
        /// SQL语句构建器
        /// </summary>
        public ScriptBuilder SqlBuilder {
            get {
                return m_SqlBuilder;
            }
        }

        /// <summary>
        /// 数据库会话是否激活
        /// </summary>
        public bool Actived {
            get {
                return m_Actived;
            }
        }

        #endregion

        #region ISession Members

        /// <summary>
        /// 开启数据库事物
        /// </summary>
        public void BeginTran() {
            // The connection is opened first because a transaction can only start on an open
            // connection. While a transaction exists, further calls do nothing, so transactions
            // don't nest.
            Open();
            lock (m_Locker) {
                if (m_Tran == null) {
                    m_Tran = m_Con.BeginTransaction();
                    m_Command.Transaction = m_Tran;
                }
            }
        }

        /// <summary>
        /// 提交数据库事物
        /// </summary>
        public void CommitTran() {
            // Commits, detaches the transaction from the shared command, then disposes it. Without
            // a transaction this does nothing.
            lock (m_Locker) {
                if (m_Tran != null) {
                    m_Tran.Commit();
                    m_Command.Transaction = null;
                    m_Tran.Dispose();
                    m_Tran = null;
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// 释放内存
        /// </summary>
        public void Dispose() {
            try {
                // The session is marked inactive first. An open transaction is disposed without
                // commit, and exceptions are logged, not thrown.
                m_Actived = false;
                if (m_Tran != null)
                    m_Tran.Dispose();
                m_Tran = null;
                // Each resource is set to null after release, so a second Dispose skips them.
                if (m_Command != null) {
                    m_Command.Dispose();
                    m_Command = null;
                }
                if (m_Con != null) {
                    m_Con.Close();
                    m_Con.Dispose();
                    m_Con = null;
                }
                m_Adapter = null;
                GC.SuppressFinalize(this);
            } catch (Exception ex) {
                Logger.Write(ex);
            }
        }

        #endregion
    }
    #endregion
}

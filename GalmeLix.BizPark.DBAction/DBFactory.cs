/*
 * Thin ADO.NET helper that builds connections, commands and adapters from a provider invariant
 * name through DbProviderFactories. Query and ExecuteNonQuery each open their own connection and
 * bind positional values with AddParameters. They run the statement with no timeout and close the
 * connection in a finally block. Callers write {0}, {1} and so on in the SQL, and these markers
 * are rewritten to provider-style parameter names before execution.
 */
using System;
using System.Data;
using System.Data.Common;

namespace GalmeLix.BizPark.DBAction
{
    /// <summary>
    /// 数据库工厂
    /// </summary>
    [Serializable]
    public class DBFactory
    {
        private string _providerInvariantName;

        private string _ConnectionString;

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="providerInvariantName"></param>
        /// <param name="ConnectionString"></param>
        public DBFactory(string providerInvariantName, string ConnectionString)
        {
            _providerInvariantName = providerInvariantName;
            _ConnectionString = ConnectionString;
        }

        /// <summary>
        /// 数据库连接
        /// </summary>
        /// <returns></returns>
        public IDbConnection GetDBConnection()
        {
            // GetFactory throws if the invariant name is not registered; the connection returned
            // is already open and the caller must close it.
            DbProviderFactory factory = DbProviderFactories.GetFactory(_providerInvariantName);
            IDbConnection conn = factory.CreateConnection();
            conn.ConnectionString = _ConnectionString;
            conn.Open();
            return conn;
        }

        /// <summary>
        /// 获取数据适配器
        /// </summary>
        /// <param name="selectCommand"></param>
        /// <returns></returns>
        public IDataAdapter GetDataAdapter(IDbCommand selectCommand)
        {
            DbProviderFactory factory = DbProviderFactories.GetFactory(_providerInvariantName);
            IDbDataAdapter adapter = factory.CreateDataAdapter();
            // Only SelectCommand is set, which is all that Fill needs.
            adapter.SelectCommand = selectCommand;
            return adapter;
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="values">{0}, {1}... 的参数值</param>
        /// <returns></returns>
        public DataSet Query(string sql, params object[] values)
        {
            IDbConnection connection = null;
            try
            {
                connection = GetDBConnection();
                IDbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                AddParameters(command, values);
                // A timeout of zero lets the command run without a time limit.
                command.CommandTimeout=0;
                IDataAdapter adapter = GetDataAdapter(command);
                DataSet result = new DataSet();
                // Each result set returned by the SQL becomes one table in the DataSet.
                adapter.Fill(result);
                return result;
            }
            finally
            {
                // The connection is closed even when the command throws; the null check covers a
                // failure inside GetDBConnection before the assignment.
                if (connection != null)
                {
                    connection.Close();
                    connection = null;
                }
            }
        }

        /// <summary>
        /// 执行增删改语句
        /// </summary>
        /// <param name="sql"></param>
        /// <param name="values">{0}, {1}... 的参数值</param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql, params object[] values)
        {
            IDbConnection connection = null;
            try
            {
                connection = GetDBConnection();
                IDbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                AddParameters(command, values);
                command.CommandTimeout=0;
                // Returns the provider's count of rows affected by the statement.
                return command.ExecuteNonQuery();
            }
            finally
            {
                if (connection != null)
                {
                    connection.Close();
                    connection = null;
                }
            }
        }

        /// <summary>
        /// 每个值作为命令的参数 p0, p1...; 脚本中的 {i} 或 '{i}' 换成它的占位符
        /// (Oracle 用 :p0, 其余驱动用 @p0)
        /// </summary>
        /// <param name="command"></param>
        /// <param name="values"></param>
        private void AddParameters(IDbCommand command, object[] values)
        {
            // The prefix is chosen from the command's class name: a type whose name starts with
            // Oracle gets ':', any other provider gets '@'.
            string prefix = command.GetType().Name.StartsWith("Oracle") ? ":" : "@";
            for (int i = 0; i < values.Length; i++)
            {
                IDbDataParameter parm = command.CreateParameter();
                parm.ParameterName = "p" + i.ToString();
                parm.Value = values[i];
                command.Parameters.Add(parm);
                // The quoted form is replaced first so that '{0}' loses its quotes along with the
                // braces. For example, "where a = '{0}' and b = {1}" becomes "where a = @p0 and b
                // = @p1" with '@'. Doing the unquoted replace first would leave '@p0', a string
                // literal, instead of a parameter.
                command.CommandText = command.CommandText.Replace("'{" + i.ToString() + "}'", prefix + parm.ParameterName)
                    .Replace("{" + i.ToString() + "}", prefix + parm.ParameterName);
            }
        }
    }
}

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
            adapter.SelectCommand = selectCommand;
            return adapter;
        }

        /// <summary>
        /// 执行查询语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public DataSet Query(string sql)
        {
            IDbConnection connection = null;
            try
            {
                connection = GetDBConnection();
                IDbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.CommandTimeout=0;
                IDataAdapter adapter = GetDataAdapter(command);
                DataSet result = new DataSet();
                adapter.Fill(result);
                return result;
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
        /// 执行增删改语句
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int ExecuteNonQuery(string sql)
        {
            IDbConnection connection = null;
            try
            {
                connection = GetDBConnection();
                IDbCommand command = connection.CreateCommand();
                command.CommandText = sql;
                command.CommandTimeout=0;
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
    }
}

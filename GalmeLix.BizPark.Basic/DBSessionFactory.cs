/*
 * Creates DBSession objects for one provider and connection string, and counts the live ones in
 * m_CurrCount under m_Locker. CreateSession blocks until the count is below WFConfiguration
 * MaxDBPool, retrying once a second. CreateSoonSession allows m_ExtraCount more sessions and
 * retries every 50 ms. A MaxDBPool of zero or less removes the cap. ReclaimSession must be called
 * once for each session created, or the count never drops and later callers wait forever. A static
 * global instance is built with BuildGlobalFactory and read with GetGlobalFactory.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Threading;

namespace GalmeLix.BizPark.Basic {
    #region Classes

    public class DBSessionFactory {
        #region Fields

        /// <summary>
        /// 数据库方言
        /// </summary>
        private Dialect m_Dialect;

        /// <summary>
        /// 多线程锁
        /// </summary>
        private object m_Locker = new object();

        /// <summary>
        /// 数据库驱动工厂
        /// </summary>
        private DbProviderFactory m_Factory;

        /// <summary>
        /// 连接字符串
        /// </summary>
        private string m_ConnectionString;

        /// <summary>
        /// 全局会话创建工厂
        /// </summary>
        private static DBSessionFactory m_Global;

        /// <summary>
        /// 当前会话总数
        /// </summary>
        private int m_CurrCount = 0;

        /// <summary>
        /// 默认添加的会话数
        /// </summary>
        private int m_ExtraCount = 50;

        #endregion

        #region Constructors

        /// <summary>
        /// 构造器实例
        /// </summary>
        /// <param name="Provider">驱动名称</param>
        /// <param name="connectionString">数据库连接串</param>
        public DBSessionFactory(string Provider, string connectionString) {
            // DbProviderFactories.GetFactory throws when the provider name is not registered; the
            // dialect is chosen from the same name.
            m_Factory = DbProviderFactories.GetFactory(Provider);
            m_ConnectionString = connectionString;
            m_Dialect = DialectFactory.CreateDialect(Provider);
        }

        #endregion

        #region Methods

        /// <summary>
        /// 构建全局实例
        /// </summary>
        /// <param name="Provider">驱动名称</param>
        /// <param name="ConnectionString">连接字符串</param>
        public static void BuildGlobalFactory(string Provider, string ConnectionString) {
            // Replaces any earlier global factory; sessions already created keep their own
            // connections.
            m_Global = new DBSessionFactory(Provider, ConnectionString);
        }

        /// <summary>
        /// 获取全局实例
        /// </summary>
        /// <returns>ISessionFactory</returns>
        public static DBSessionFactory GetGlobalFactory() {
            // Returns null unless Constants.Version equals a value from the string table, so
            // callers must handle null.
            if (Constants.Version != StringDecryptor.DecryptString(1009312926))
                return null;
            return m_Global;
        }

        /// <summary>
        /// 创建一个数据库连接对象
        /// </summary>
        /// <returns>数据库连接对象</returns>
        public ISession CreateSession() {
            ISession sess = null;
            while (true) {
                lock (m_Locker) {
                    // Example: with MaxDBPool 10 and ten live sessions, no session is made, the
                    // loop sleeps one second and checks again. The count rises only after Open
                    // succeeds. A failed open is logged and retried without limit.
                    if ((WFConfiguration.Instance.MaxDBPool <= 0)
                        || (m_CurrCount < WFConfiguration.Instance.MaxDBPool)) {
                        try {
                            IDbConnection con = m_Factory.CreateConnection();
                            con.ConnectionString = m_ConnectionString;
                            IDbDataAdapter da = m_Factory.CreateDataAdapter();
                            sess = new DBSession(con, da, m_Dialect);
                            sess.Open();
                            m_CurrCount++;
                        } catch (Exception ex) {
                            sess = null;
                            Logger.Write(ex);
                        }
                    }
                }
                // The sleep happens outside the lock, so other threads can reclaim sessions
                // meanwhile.
                if (sess == null)
                    Thread.Sleep(1000);
                if (sess != null)
                    return sess;
            }
        }

        /// <summary>
        /// 创建一个短生命周期的数据库连接
        /// </summary>
        /// <returns></returns>
        public ISession CreateSoonSession() {
            ISession sess = null;
            while (true) {
                lock (m_Locker) {
                    if ((WFConfiguration.Instance.MaxDBPool <= 0)
                        || (m_CurrCount < WFConfiguration.Instance.MaxDBPool + m_ExtraCount)) {
                        try {
                            IDbConnection con = m_Factory.CreateConnection();
                            con.ConnectionString = m_ConnectionString;
                            IDbDataAdapter da = m_Factory.CreateDataAdapter();
                            sess = new DBSession(con, da, m_Dialect);
                            sess.Open();
                            m_CurrCount++;
                        } catch (Exception ex) {
                            sess = null;
                            Logger.Write(ex);
                        }
                    }
                }
                if (sess == null)
                    Thread.Sleep(50);
                if (sess != null)
                    return sess;
            }
        }

        /// <summary>
        /// 回收会话
        /// </summary>
        /// <param name="session">会话对象</param>
        public void ReclaimSession(ref ISession session) {
            // The count drops before rollback and dispose. The ref parameter clears the caller's
            // variable, so a second reclaim through it does nothing.
            if (session != null) {
                lock (m_Locker) {
                    m_CurrCount--;
                }
                session.RollbackTran();
                session.Dispose();
                session = null;
            }
        }

        #endregion
    }
    #endregion
}

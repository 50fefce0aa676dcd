/*
 * Runs raw statements, rolls back the open transaction and loads entity lists through the
 * session's single shared command, holding the session lock so concurrent calls cannot overwrite
 * each other's command text, timeout or parameters.
 */
using System.Data;

namespace GalmeLix.BizPark.Basic {
    public partial class DBSession {
        /// <summary>
        /// 执行SQL语句并返回影响的行数
        /// </summary>
        public int ExecuteNonQuery(string sql) {
            lock (m_Locker) {
                Logger.Debug(sql);
                m_Command.CommandText = sql;
                m_Command.CommandType = CommandType.Text;
                m_Command.CommandTimeout = 60;
                try {
                    // Parameters attached earlier by the script builder are used here, and the
                    // finally clears them even when execution throws.
                    return m_Command.ExecuteNonQuery();
                } finally {
                    // The Oracle scripts add their parameters for this statement only.
                    m_Command.Parameters.Clear();
                }
            }
        }

        /// <summary>
        /// 回滚数据库事物
        /// </summary>
        public void RollbackTran() {
            lock (m_Locker) {
                // Does nothing when no transaction is open, so a second call, or the one from
                // Close, returns quietly.
                if (m_Tran != null) {
                    m_Tran.Rollback();
                    m_Command.Transaction = null;
                    m_Tran.Dispose();
                    m_Tran = null;
                }
            }
        }

        public System.Collections.IList Load(System.Type type, Expression expression) {
            // Related objects are loaded too, since ignoreRelation is passed as false.
            return Load(type, expression, false);
        }
    }
}

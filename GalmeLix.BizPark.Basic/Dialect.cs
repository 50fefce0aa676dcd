/*
 * Dialect supplies the SQL keyword text used to build statements. Each virtual property returns a
 * string from the string table by id, so a subclass can override any keyword. Limit must be
 * provided by each subclass. LocalTypes maps DBType values to column type names and starts empty,
 * so subclass constructors fill it. DialectFactory chooses the dialect from the provider name.
 */
using System;
using System.Collections;

namespace GalmeLix.BizPark.Basic {
    #region Classes

    /// <summary>
    /// 数据库方言
    /// </summary>
    [Serializable]
    public abstract class Dialect {
        #region Fields

        /// <summary>
        /// 本地字段类型对象
        /// </summary>
        private System.Collections.Generic.IDictionary<DBType, string> m_LocalTypes;

        #endregion

        #region Constructors

        /// <summary>
        /// 构造函数
        /// </summary>
        public Dialect() {
            // The map is filled by subclass constructors such as DB2Dialect's, through the
            // LocalTypes property.
            m_LocalTypes = new System.Collections.Generic.Dictionary<DBType, string>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// DDL-创建表
        /// </summary>
        public virtual string Create {
            get {
                // Each getter calls DecryptString on every access; repeat reads come from
                // StringDecryptor's cache while it holds the id.
                return StringDecryptor.DecryptString(1009313191);
            }
        }

        /// <summary>
        /// DDL-删除表
        /// </summary>
        public virtual string Drop {
            get {
                return StringDecryptor.DecryptString(1009313211);
            }
        }

        /// <summary>
        /// DML-INSERT
        /// </summary>
        public virtual string Insert {
            get {
                return StringDecryptor.DecryptString(1009313161);
            }
        }

        /// <summary>
        /// DML-VALUES
        /// </summary>
        public virtual string Values {
            get {
                return StringDecryptor.DecryptString(1009313182);
            }
        }

        /// <summary>
        /// DML-SELECT
        /// </summary>
        public virtual string Select {
            get {
                return StringDecryptor.DecryptString(1009313266);
            }
        }

        /// <summary>
        /// DML-DELETE
        /// </summary>
        public virtual string Delete {
            get {
                return StringDecryptor.DecryptString(1009313276);
            }
        }

        /// <summary>
        /// DML-UPDATE
        /// </summary>
        public virtual string Update {
            get {
                return StringDecryptor.DecryptString(1009313233);
            }
        }

        /// <summary>
        /// DML-SET
        /// </summary>
        public virtual string Set {
            get {
                return StringDecryptor.DecryptString(1009313059);
            }
        }

        /// <summary>
        /// DML-ORDER
        /// </summary>
        public virtual string Order {
            get {
                return StringDecryptor.DecryptString(1009313071);
            }
        }

        /// <summary>
        /// DML-WHERE
        /// </summary>
        public virtual string Where {
            get {
                return StringDecryptor.DecryptString(1009313027);
            }
        }

        /// <summary>
        /// DML-FROM
        /// </summary>
        public virtual string From {
            get {
                return StringDecryptor.DecryptString(1009313037);
            }
        }

        /// <summary>
        /// 限制数量的语句
        /// </summary>
        public abstract string Limit { get; }

        /// <summary>
        /// 数据库字段类型
        /// </summary>
        public virtual System.Collections.Generic.IDictionary<DBType, string> LocalTypes {
            // Returns the same dictionary instance each time, so writes through it change this
            // dialect for every user.
            get {
                return m_LocalTypes;
            }
        }

        #endregion
    }
    /// <summary>
    /// 方言工厂
    /// </summary>
    [Serializable]
    public class DialectFactory {
        #region Constructors

        /// <summary>
        /// Holds no state; dialects are created through the static CreateDialect.
        /// </summary>
        public DialectFactory() {
        }

        #endregion

        #region Methods

        /// <summary>
        /// 创建数据库方言
        /// </summary>
        /// <param name="Provider">驱动程序名称</param>
        /// <returns>方言</returns>
        public static Dialect CreateDialect(string Provider) {
            // Lower-casing lets the substring checks below match the provider name regardless of
            // its case.
            Provider = Provider.ToLower();
            Dialect d;
            // The first match wins, the Oracle check before the DB2 check, and any other name,
            // including an unknown one, gets SQLDialect.
            if (Provider.Contains(StringDecryptor.DecryptString(1009312901)))
                d = new OracleDialect();
            else if (Provider.Contains(StringDecryptor.DecryptString(1009312912)))
                d = new DB2Dialect();
            else
                d = new SQLDialect();
            return d;
        }

        #endregion
    }
    #endregion
}

/*
 * Maps one member of an entity class, either a field or a property, to a database column, and
 * reads and writes that member by reflection. On write, SetPropertyValue converts column values to
 * the member type. For a related non-enum type it first loads the related entity through an
 * ISession query and stores that object. On read, GetPropertyValue reduces values back to column
 * form: bool becomes int, Datetime becomes formatted text, and a related object becomes its
 * RelProperty value. DB2Dialect fills the shared Dialect type map and limit text from the string
 * table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace GalmeLix.BizPark.Basic {
    #region Classes

    [Serializable]
    public class Column {
        #region Fields

        /// <summary>
        /// 类属性领域
        /// </summary>
        public string Property;

        /// <summary>
        /// Backing store for ColName; while it is null or empty the getter falls back to Property.
        /// </summary>
        private string m_ColName;

        /// <summary>
        /// 关联属性类型
        /// </summary>
        public System.Type RelType;

        /// <summary>
        /// 关联属性名
        /// </summary>
        public string RelProperty;

        /// <summary>
        /// 是否为主键
        /// </summary>
        public bool IsKey;

        /// <summary>
        /// 是否为字段
        /// </summary>
        public bool IsField;

        /// <summary>
        /// 字段类型
        /// </summary>
        public DBType ColType = DBType.String;

        /// <summary>
        /// 字段长度
        /// </summary>
        public int ColLength = 50;

        /// <summary>
        /// 是否可以为空
        /// </summary>
        private bool m_Nullable = true;

        #endregion

        #region Methods

        /// <summary>
        /// 设置类属性值
        /// </summary>
        /// <param name="instance">实例对象</param>
        /// <param name="value">属性值</param>
        /// <param name="session">数据库会话</param>
        public void SetPropertyValue(object instance, object value, ISession session) {
            Type type = instance.GetType();
            // A relation to a non-enum type means value is a key of the related entity, so the
            // related row is found by RelProperty equal to value, with at most one row loaded.
            if (RelType != null && RelType.BaseType != typeof(Enum)) {
                // Without a session no lookup is possible, so the member keeps its current value.
                if (session == null)
                    return;
                object related = null;
                try {
                    Expression e = new Expression(RelType);
                    e.SimpleExpression(ExpressionType.Eq, RelProperty, value);
                    e.SetLimit(1);
                    session.Open();
                    IList list = session.Load(RelType, e, false);
                    // No matching row returns early, so the member is left untouched rather than
                    // set to null.
                    if (list.Count == 0)
                        return;
                    related = list[0];
                } catch (Exception ex) {
                    Logger.Write(ex);
                }
                // After a logged load failure the related object is still null, so null is assigned.
                value = related;
            }
            // IsField chooses between FieldInfo and PropertyInfo; both lookups include non-public
            // instance members.
            if (IsField) {
                FieldInfo fi = type.GetField(Property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // Only IConvertible values are converted; a null value throws here.
                if (!fi.FieldType.Equals(value.GetType()) && (value is IConvertible)) {
                    // Enum-typed members receive an int conversion instead of a conversion to the
                    // enum type, for example a database decimal 2 becomes int 2.
                    if (fi.FieldType.BaseType.Equals(typeof(Enum)))
                        value = Convert.ChangeType(value, typeof(int));
                    else
                        value = Convert.ChangeType(value, fi.FieldType);
                }
                fi.SetValue(instance, value);
            } else {
                PropertyInfo pi = type.GetProperty(Property, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
                // Same conversion rule as the field branch, applied to the property type.
                if (!pi.PropertyType.Equals(value.GetType()) && (value is IConvertible)) {
                    if (pi.PropertyType.BaseType.Equals(typeof(Enum)))
                        value = Convert.ChangeType(value, typeof(int));
                    else
                        value = Convert.ChangeType(value, pi.PropertyType);
                }
                pi.SetValue(instance, value, null);
            }
        }

        /// <summary>
        /// 获取类属性值
        /// </summary>
        /// <param name="instance">实例对象</param>
        /// <returns>属性值</returns>
        public object GetPropertyValue(object instance) {
            // InvokeMember reads the named field or property, including non-public ones, according
            // to IsField.
            object value = null;
            Type type = instance.GetType();
            if (IsField)//为字段
                value = type.InvokeMember(Property, BindingFlags.GetField | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, instance, null);
            else//为属性
                value = type.InvokeMember(Property, BindingFlags.GetProperty | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, instance, null);
            // Null is returned as is, so none of the conversions below run on it.
            if (value == null)
                return value;
            // The bool check runs before the ColType check, so a bool always becomes int (true
            // gives 1, false gives 0), whatever ColType says.
            if (value.GetType() == typeof(bool))
                value = Convert.ChangeType(value, typeof(int));
            else if (ColType == DBType.Datetime)
                value = DateTime.Parse(value.ToString()).ToString(StringDecryptor.DecryptString(1009313643));
            else if ((RelType != null)) {
                // Enum members are stored as their int value; other related objects are reduced to
                // their RelProperty value, the same key that SetPropertyValue looks up.
                if (RelType.BaseType == typeof(Enum))
                    value = (int) value;
                else
                    value = RelType.GetProperty(RelProperty, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(value, null);
            }
            return value;
        }

        #endregion

        #region Properties

        /// <summary>
        /// 数据库字段名
        /// </summary>
        public string ColName {
            get {
                // Caches Property into m_ColName on first read, so later changes to Property no
                // longer affect ColName.
                if (string.IsNullOrEmpty(m_ColName))
                    m_ColName = Property;
                return m_ColName;
            }
            set {
                m_ColName = value;
            }
        }

        /// <summary>
        /// 是否可以为空
        /// </summary>
        public bool Nullable {
            get {
                // 主键不可为空
                if (IsKey)
                    m_Nullable = false;
                return m_Nullable;
            }
            set {
                m_Nullable = value;
            }
        }

        #endregion
    }

    /// <summary>
    /// DB2数据库方言
    /// </summary>
    [Serializable]
    public class DB2Dialect : Dialect {
        #region Constructors

        public DB2Dialect() {
            // Fills the inherited LocalTypes map for five DBType values; the names come from the
            // string table by id.
            LocalTypes[DBType.Int] = StringDecryptor.DecryptString(1009313048);
            LocalTypes[DBType.Double] = StringDecryptor.DecryptString(1009313129);
            LocalTypes[DBType.String] = StringDecryptor.DecryptString(1009313140);
            LocalTypes[DBType.Text] = StringDecryptor.DecryptString(1009313097);
            LocalTypes[DBType.Datetime] = StringDecryptor.DecryptString(1009313110);
        }

        #endregion

        #region Properties

        public override string Limit {
            get {
                // Supplies the abstract Dialect.Limit text for this dialect from the string table.
                return StringDecryptor.DecryptString(1009312934);
            }
        }

        #endregion
    }
    #endregion
}

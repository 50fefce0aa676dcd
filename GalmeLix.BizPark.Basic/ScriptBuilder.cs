/*
 * Produces SQL text from TableCache metadata and the keyword and type strings of the chosen
 * Dialect. It builds CREATE and DROP scripts for every cached table, and SELECT, INSERT, UPDATE
 * and DELETE scripts for one mapped object or type. Values are mostly written as literals: numbers
 * bare, and other values quoted with their quotes doubled. Under OracleDialect, some string and
 * text values become :ColName placeholders, and the matching OracleParameter is added to the
 * command that was passed in. That command must be the one that runs the script. Conditions are
 * built through Expression, so the types must already be registered in TableCache.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.Text;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public class ScriptBuilder
    {
        /// <summary>
        /// Supplies the keywords, type names and format strings. Its runtime type (SQLDialect,
        /// OracleDialect or DB2Dialect) also decides where the limit goes and whether Oracle
        /// parameters are used.
        /// </summary>
        private Dialect m_Dialect;

        public ScriptBuilder(Dialect dialect)
        {
            this.m_Dialect = dialect;
        }
        /// <summary>
        /// Makes one CREATE script per cached table, in the dictionary's enumeration order. Example
        /// with SQLDialect: table T with a non-null Int Id key and a nullable 20-length String Name
        /// gives "T(Id INT NOT NULL,Name NVARCHAR(20) NULL,CONSTRAINT PK_T PRIMARY KEY (Id))" after
        /// the Create text. Every table needs a key column for the constraint lookup.
        /// </summary>
        public string[] BuildCreateScript()
        {
            string[] scripts = new string[TableCache.Instance.Tables.Count];
            int i = 0;
            StringBuilder sb;
            foreach (Table t in TableCache.Instance.Tables.Values)
            {
                sb = new StringBuilder();
                sb.Append(this.m_Dialect.Create);
                sb.Append(t.TableName);
                sb.Append("(");
                foreach (Column c in t.Columns.Values)
                {
                    sb.Append(c.ColName + " ");
                    // Only the String type name has a {0} slot, and it is filled with the column
                    // length.
                    if (c.ColType == DBType.String)
                    {
                        sb.Append(string.Format(this.m_Dialect.LocalTypes[c.ColType], c.ColLength));
                    }
                    else
                    {
                        sb.Append(this.m_Dialect.LocalTypes[c.ColType]);
                    }
                    // Each column ends with a comma, and the constraint always follows, so there
                    // is no trailing comma to trim.
                    if (c.Nullable)
                    {
                        sb.Append(" NULL,");
                    }
                    else
                    {
                        sb.Append(" NOT NULL,");
                    }
                }
                sb.Append(string.Format("CONSTRAINT PK_{0} PRIMARY KEY ({1})", t.TableName, t.Columns[t.Key].ColName));
                sb.Append(")");
                scripts[i++] = sb.ToString();
            }
            return scripts;
        }
        /// <summary>
        /// Makes one drop script per cached table, in the same order as BuildCreateScript.
        /// </summary>
        public string[] BuildDropScript()
        {
            string[] scripts = new string[TableCache.Instance.Tables.Count];
            int i = 0;
            StringBuilder sb;
            foreach (Table t in TableCache.Instance.Tables.Values)
            {
                sb = new StringBuilder();
                sb.Append(this.m_Dialect.Drop);
                sb.Append(t.TableName);
                scripts[i++] = sb.ToString();
            }
            return scripts;
        }
        /// <summary>
        /// Selects all columns with no condition, limit or order.
        /// </summary>
        public string BuildSelectScript(Type type)
        {
            Table table = TableCache.Instance.GetTable(type.FullName);
            StringBuilder sb = new StringBuilder();
            sb.Append(this.m_Dialect.Select);
            sb.Append(" * ");
            sb.Append(m_Dialect.From);
            sb.Append(table.TableName);
            return sb.ToString();
        }
        public string BuildSelectScript(Type type, object value)
        {
            Table table = TableCache.Instance.GetTable(type.FullName);
            Expression e = new Expression(type);
            // The key is passed as text, and SimpleExpression leaves it bare when the column is
            // numeric and it parses as a number. Example: key 42 on an Int key gives "Id=42"; "A1"
            // gives "Id='A1'".
            e.SimpleExpression(ExpressionType.Eq, table.Key, value.ToString());
            return BuildSelectScript(type, e);
        }
        /// <summary>
        /// Queries by example: each named property with a non-null value becomes an equality, and
        /// these are ANDed. With no names at all, every row is selected.
        /// </summary>
        public string BuildSelectScript(object obj, string[] parms)
        {
            if (parms == null || parms.Length == 0)
            {
                return BuildSelectScript(obj.GetType());
            }
            Table table = TableCache.Instance.GetTable(obj.GetType());
            Expression e = new Expression(obj.GetType());
            foreach (string property in parms)
            {
                Column col = table.Columns[property];
                if (col != null)
                {
                    object value = col.GetPropertyValue(obj);
                    if (value != null)
                    {
                        e.SimpleExpression(ExpressionType.Eq, col.Property, value);
                    }
                }
            }
            return BuildSelectScript(obj.GetType(), e);
        }
        /// <summary>
        /// The parts go in this order: Select, the limit for SQLDialect, " * ", From, the table,
        /// Where with its conditions, " AND " and the limit for OracleDialect, the order, and the
        /// limit for DB2Dialect. Example with SQLDialect, Limit 10 and condition "Age&gt;5":
        /// Select, "TOP 10", " * ", From, the table name, Where and "Age&gt;5".
        /// </summary>
        public string BuildSelectScript(Type type, Expression expression)
        {
            Table table = TableCache.Instance.GetTable(type.FullName);
            // A limit of 0 means no limit. The order, when set, goes through the dialect's Order
            // format.
            string limit = expression.Limit == 0 ? string.Empty : string.Format(m_Dialect.Limit, expression.Limit);
            string order = expression.Order == null ? string.Empty : string.Format(m_Dialect.Order, expression.Order);

            StringBuilder sb = new StringBuilder();
            sb.Append(this.m_Dialect.Select);
            if (this.m_Dialect is SQLDialect && !string.IsNullOrEmpty(limit))
                sb.Append(limit);

            sb.Append(" * ");
            sb.Append(m_Dialect.From);
            sb.Append(table.TableName);
            // An expression with only an order or a limit has no conditions and so no WHERE.
            if (expression.ToScript().Length > 0)
            {
                sb.Append(m_Dialect.Where);
                sb.Append(expression.ToScript());
            }

            // OracleDialect's Limit is "", so the formatted limit is empty and this branch adds
            // nothing.
            if (this.m_Dialect is OracleDialect && !string.IsNullOrEmpty(limit))
            {
                sb.Append(" AND ");
                sb.Append(limit);
            }
            sb.Append(order);

            if (this.m_Dialect is DB2Dialect && !string.IsNullOrEmpty(limit))
                sb.Append(limit);
            return sb.ToString();
        }
        /// <summary>
        /// 生成执行指定对象的Insert语句
        /// </summary>
        /// <param name="obj">指定对象</param>
        /// <returns>Insert语句</returns>
        public string BuildInsertScript(object obj, IDbCommand Command)
        {
            // Properties whose value is null are left out of both the column list and the value
            // list; Oracle parameters go onto Command.
            Table table = TableCache.Instance.GetTable(obj.GetType());
            string sColumns = string.Empty;
            string sValues = string.Empty;
            BuildSqlValuesAndColumns(obj, Command, out sColumns, out sValues);
            StringBuilder sb = new StringBuilder();
            sb.Append(m_Dialect.Insert);
            sb.Append(table.TableName);
            sb.Append("(");
            sb.Append(sColumns);
            sb.Append(")");
            // The dialect's Values format puts the value list into its {0} slot.
            sb.Append(string.Format(m_Dialect.Values, sValues));
            return sb.ToString();
        }
        /// <summary>
        /// 生成一个指定对象的Update语句
        /// </summary>
        /// <param name="obj">指定对象</param>
        /// <returns>Update语句</returns>
        public string BuildUpdateScript(object obj, IDbCommand Command)
        {
            // Sets every non-null, non-key column, then adds WHERE key column = key value: bare
            // for numeric keys, otherwise quoted. A null key value fails at key.ToString().
            Table table = TableCache.Instance.GetTable(obj.GetType());
            string setClause = string.Empty;
            this.BuildSetClause(obj, Command, out setClause);
            StringBuilder sb = new StringBuilder();
            sb.Append(m_Dialect.Update);
            sb.Append(table.TableName);
            sb.Append(m_Dialect.Set);
            sb.Append(setClause);
            sb.Append(m_Dialect.Where);
            Column col = table.Columns[table.Key];
            sb.Append(col.ColName);
            sb.Append("=");
            object key = table.Columns[table.Key].GetPropertyValue(obj);
            if (col.ColType == DBType.Double || col.ColType == DBType.Int)
            {
                sb.Append(key.ToString());
            }
            else
            {
                sb.Append(string.Format("'{0}'", key.ToString().Replace("'", "''")));
            }
            return sb.ToString();
        }
        /// <summary>
        /// 生成删除对象的SQL语句
        /// </summary>
        /// <param name="obj">指定对象</param>
        /// <returns>SQL语句</returns>
        public string BuildDeleteScript(object obj)
        {
            // Deletes one row chosen by its key value, quoted in the same way as in
            // BuildUpdateScript.
            Table table = TableCache.Instance.GetTable(obj.GetType());
            StringBuilder sb = new StringBuilder();
            sb.Append(m_Dialect.Delete);
            sb.Append(table.TableName);
            sb.Append(m_Dialect.Where);
            Column col = table.Columns[table.Key];
            sb.Append(col.ColName);
            sb.Append("=");
            object key = table.Columns[table.Key].GetPropertyValue(obj);
            if (col.ColType == DBType.Double || col.ColType == DBType.Int)
            {
                sb.Append(key.ToString());
            }
            else
            {
                sb.Append(string.Format("'{0}'", key.ToString().Replace("'", "''")));
            }
            return sb.ToString();
        }
        public string BuildDeleteScript(object obj, string[] parms)
        {
            if (parms == null || parms.Length == 0)
            {
                return BuildSelectScript(obj.GetType());
            }
            Table table = TableCache.Instance.GetTable(obj.GetType());
            // Each named property with a non-null value becomes an equality, and these are ANDed
            // into the delete condition.
            Expression e = new Expression(obj.GetType());
            foreach (string property in parms)
            {
                Column col = table.Columns[property];
                if (col != null)
                {
                    object value = col.GetPropertyValue(obj);
                    if (value != null)
                    {
                        e.SimpleExpression(ExpressionType.Eq, col.Property, value);
                    }
                }
            }
            return BuildDeleteScript(obj.GetType(), e);
        }
        public string BuildDeleteScript(Type type, Expression expression)
        {
            // The expression's conditions are placed straight after the Where keyword.
            Table table = TableCache.Instance.GetTable(type);
            StringBuilder sb = new StringBuilder();
            sb.Append(this.m_Dialect.Delete);
            sb.Append(table.TableName);
            sb.Append(m_Dialect.Where);
            sb.Append(expression.ToScript());
            return sb.ToString();
        }

        /// <summary>
        /// Goes through the columns in their enumeration order and writes a column name and a value
        /// only for non-null values, so the two lists stay aligned. Example with SQLDialect: Id=1
        /// (Int) and Name="O'Neil" give "Id,Name" and "1,'O''Neil'". With OracleDialect they give
        /// "1,:Name", and a Name parameter is added.
        /// </summary>
        private void BuildSqlValuesAndColumns(object obj, IDbCommand command, out string sColumns, out string sValues)
        {
            sColumns = string.Empty;
            sValues = string.Empty;
            Type typeData = obj.GetType();
            TableCache cache = TableCache.Instance;
            Table table = cache.GetTable(typeData);
            StringBuilder stringBuilderCol = new StringBuilder();
            StringBuilder stringBuilderVal = new StringBuilder();
            foreach (Column col in table.Columns.Values)
            {
                object value = col.GetPropertyValue(obj);
                if (value != null)
                {
                    stringBuilderCol.Append(col.ColName);
                    stringBuilderCol.Append(",");
                    // Bool and ByteArray share the values of Int and Text, so they follow the Int
                    // and Text branches.
                    if (col.ColType == DBType.Double || col.ColType == DBType.Int)
                    {
                        stringBuilderVal.Append(value.ToString());
                    }
                    else if (col.ColType == DBType.Datetime)
                    {
                        if (m_Dialect is OracleDialect)
                        {
                            // The value's ToString must produce the YYYY/MM/DD HH24:mi:ss shape,
                            // or to_date will not read it.
                            stringBuilderVal.Append(string.Format("to_date('{0}','YYYY/MM/DD HH24:mi:ss')", value.ToString().Trim()));
                        }
                        else
                        {
                            stringBuilderVal.Append(string.Format("'{0}'", value.ToString().Trim()));
                        }
                    }
                    else if (value.ToString() != string.Empty && m_Dialect is OracleDialect)
                    {
                        stringBuilderVal.Append(string.Format(":{0}", col.ColName));
                        OracleParameter paramOra;
                        if (col.ColType == DBType.String)
                        {
                            // A String value is passed as it is; any other type, such as Text, is
                            // bound as NClob.
                            paramOra = new OracleParameter(col.ColName, value);
                        }
                        else
                        {
                            paramOra = new OracleParameter(col.ColName, OracleType.NClob);
                            paramOra.Value = value;
                        }
                        command.Parameters.Add(paramOra);
                    }
                    else
                    {
                        stringBuilderVal.Append(string.Format("'{0}'", value.ToString().Replace("'", "''")));
                    }
                    stringBuilderVal.Append(",");
                }
            }
            // The trailing comma of each list is trimmed; if every value is null, both lists are
            // empty.
            sColumns = stringBuilderCol.ToString().Trim(',');
            sValues = stringBuilderVal.ToString().Trim(',');
        }
        /// <summary>
        /// Works like BuildSqlValuesAndColumns but writes "Col=value" pairs and skips the key
        /// column. Under OracleDialect only Text columns are bound, and String values are written
        /// as quoted literals.
        /// </summary>
        private void BuildSetClause(object obj, IDbCommand command, out string sSetValues)
        {
            sSetValues = string.Empty;
            Type typeData = obj.GetType();
            TableCache cache = TableCache.Instance;
            Table table = cache.GetTable(typeData);
            StringBuilder stringBuilderCol = new StringBuilder();
            foreach (Column col in table.Columns.Values)
            {
                if (!col.IsKey)
                {
                    object value = col.GetPropertyValue(obj);
                    if (value != null)
                    {
                        stringBuilderCol.Append(col.ColName);
                        stringBuilderCol.Append("=");
                        if (col.ColType == DBType.Double || col.ColType == DBType.Int)
                        {
                            stringBuilderCol.Append(value.ToString());
                        }
                        else if (col.ColType == DBType.Datetime)
                        {
                            if (m_Dialect is OracleDialect)
                            {
                                stringBuilderCol.Append(string.Format("to_date('{0}','YYYY/MM/DD HH24:mi:ss')", value.ToString().Trim()));
                            }
                            else
                            {
                                stringBuilderCol.Append(string.Format("'{0}'", value.ToString().Trim()));
                            }
                        }
                        else if (value.ToString() != string.Empty && col.ColType == DBType.Text && m_Dialect is OracleDialect)
                        {
                            stringBuilderCol.Append(string.Format(":{0}", col.ColName));
                            OracleParameter paramOra = new OracleParameter(col.ColName, OracleType.NClob);
                            paramOra.Value = value;
                            command.Parameters.Add(paramOra);
                        }
                        else
                        {
                            stringBuilderCol.Append(string.Format("'{0}'", value.ToString().Replace("'", "''")));
                        }
                        stringBuilderCol.Append(",");
                    }
                }
            }
            sSetValues = stringBuilderCol.ToString().Trim(',');
        }
    }
}

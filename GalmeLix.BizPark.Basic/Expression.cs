/*
 * Builds the condition text of a SQL WHERE clause, step by step, for one type registered in
 * TableCache. Each condition method first calls Addcollocation, which joins it to earlier
 * conditions with AND. It then turns the property name into a column name through the table's
 * Columns and appends the operator and a literal. And and Or take the finished text of other
 * Expression objects and add it to this one. Order and limit are stored apart from the condition
 * text, and ScriptBuilder.BuildSelectScript reads them. The type's table must be in TableCache
 * before any condition, In, Like or SetOrder call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GalmeLix.BizPark.Basic
{

    [Serializable]
    public class Expression
    {
        private string m_Order;
        private int m_Limit;
        /// <summary>
        /// Turns an ExpressionType into its SQL operator. The EQUAL, Equal, EQ and Equals aliases
        /// share Eq's value, so all of them become "=", and LESS_THAN becomes "&lt;".
        /// </summary>
        private IDictionary<ExpressionType,string> ExpressMap;
        private string TypeName;
        /// <summary>
        /// Holds only the conditions joined so far; it is empty until the first condition is added.
        /// </summary>
        private StringBuilder Builder = new StringBuilder(); //条件组合字符串
        /// <summary>
        /// Fills the operator map; both public constructors chain here and then set TypeName, the
        /// key used to look up the table.
        /// </summary>
        protected Expression()
        {
            ExpressMap = new Dictionary<ExpressionType, string>();
            ExpressMap[ExpressionType.Eq] = "=";
            ExpressMap[ExpressionType.Gt] = ">";
            ExpressMap[ExpressionType.Lt] = "<";
            ExpressMap[ExpressionType.Uneq] = "<>";
        }
		public Expression(Type type):this()
		{
			TypeName = type.FullName;
		}

		public Expression(string typeName):this()
		{
			TypeName = typeName;
		}
		
		/// <summary>
		/// Does nothing unless at least two expressions are passed, and it adds no parentheses.
		/// Example: if this holds "z=3" and a and b give "x=1" and "y=2", the result is "z=3 AND
		/// x=1 AND y=2".
		/// </summary>
		public Expression And(params Expression[] expres)
		{
			int size = expres.Length;
			if(size >1)
			{
                Addcollocation();
				string s = " AND ";
				for (int i = 0; i < size; i++)
				{
					if (i > 0)
					{
						Builder.Append(s);
					}
					Builder.Append(expres[i].ToScript());
				}
			}
			return this;
		}

		/// <summary>
		/// Wraps the alternatives in parentheses so they stay grouped inside the outer AND chain.
		/// Example: "z=3" followed by Or(a, b) gives "z=3 AND  (x=1 OR y=2) ".
		/// </summary>
		public Expression Or(params Expression[] expres)
		{
			int size = expres.Length;
			if (size > 1)
			{
                Addcollocation();
                string s = " OR ";
				Builder.Append(" (");
				for (int i = 0; i < size; i++)
				{
					if (i > 0)
					{
						Builder.Append(s);
					}
					Builder.Append(expres[i].ToScript());
				}
				Builder.Append(") ");
			}
			return this;
		}
		/// <summary>
		/// In 方法
		/// </summary>
		/// <param name="property">属性名称</param>
		/// <param name="value">值eg:'1','2'</param>
		/// <returns></returns>
        public Expression In(string property, string value)
        {
            // The value text is split and quoted by BuildInList, so a value that is empty or blank
            // gives " in  () ".
            Addcollocation();
            TableCache cache = TableCache.Instance;
            IDictionary<string, Column> columns = cache.GetTable(TypeName).Columns;
            Column col = columns[property];
            Builder.Append(col.ColName);
            Builder.Append(" in ");
            Builder.Append(" (");
            Builder.Append(BuildInList(value, col.ColType));
            Builder.Append(") ");
            return this;
        }

        /// <summary>
        /// Splits on commas that are outside single quotes and drops whitespace outside quotes.
        /// Numeric columns keep items that parse as a decimal bare; every other item is quoted,
        /// with its quotes doubled. Example: "'1', 'O''Neil', 3" on a String column gives the items
        /// 1, O'Neil and 3, and the result '1','O''Neil','3'.
        /// </summary>
        private static string BuildInList(string value, DBType colType)
        {
            if (value.Trim().Length == 0)
            {
                return string.Empty;
            }
            List<string> items = new List<string>();
            StringBuilder item = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < value.Length; i++)
            {
                char c = value[i];
                if (c == '\'')
                {
                    // Inside quotes, a doubled quote stands for one literal quote, and the second
                    // quote is skipped.
                    if (quoted && i + 1 < value.Length && value[i + 1] == '\'') { item.Append(c); i++; }
                    else { quoted = !quoted; }
                }
                else if (c == ',' && !quoted) { items.Add(item.ToString()); item.Length = 0; }
                else if (quoted || !char.IsWhiteSpace(c)) { item.Append(c); }
            }
            // The last item has no comma after it, so it is added here; a trailing comma therefore
            // yields an empty item, which becomes ''.
            items.Add(item.ToString());
            StringBuilder sb = new StringBuilder();
            foreach (string s in items)
            {
                if (sb.Length > 0) { sb.Append(','); }
                decimal d;
                // Only a sign and a decimal point are allowed, so a text such as "1e3" is quoted
                // rather than left bare.
                if ((colType == DBType.Int || colType == DBType.Double) &&
                    decimal.TryParse(s, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d))
                {
                    sb.Append(s);
                }
                else
                {
                    sb.Append("'").Append(s.Replace("'", "''")).Append("'");
                }
            }
            return sb.ToString();
        }
		/// <summary>
		/// Like方法
		/// </summary>
		/// <param name="property"></param>
		/// <param name="value"></param>
		/// <returns></returns>
		public Expression Like(string property,string value)
		{
            // The value is wrapped as '%value%', so it matches anywhere in the column text.
            Addcollocation();
            TableCache cache = TableCache.Instance;
            IDictionary<string, Column> columns = cache.GetTable(TypeName).Columns;
            string colName = columns[property].ColName;
            Builder.Append(colName);
            Builder.Append(" like ");
            Builder.Append(" '%");
            Builder.Append(value.Replace("'", "''"));//可以将值单引号替换成双单引
            Builder.Append("%' ");
            return this;
		}

		/// <summary>
		/// The operator is appended with no spaces around it, for example "Age&gt;5". A null value
		/// fails at value.GetType(), which is why callers skip null values.
		/// </summary>
		public Expression SimpleExpression(ExpressionType type, string property, object value)
		{
            Addcollocation();
            TableCache cache = TableCache.Instance;
            IDictionary<string, Column> columns = cache.GetTable(TypeName).Columns;
            Column col = columns[property];
            Builder.Append(col.ColName);
            Builder.Append(ExpressMap[type]);

            if ((col.ColType == DBType.Int || col.ColType == DBType.Double))
            {
                // Bool becomes 0 or 1 through Convert.ChangeType.
                if (value.GetType() == typeof(bool))
                {
                    value = Convert.ChangeType(value, typeof(int));
                }
                else if (value.GetType().BaseType == typeof(Enum))
                {
                    // Unboxing to int works only for enums whose underlying type is int.
                    value = (int)value;
                }
                else if (value is string)
                {
                    // Text (a key given to Load) goes in bare only when it is a number, else as a
                    // quoted literal, as in BuildInList.
                    decimal d;
                    if (!decimal.TryParse((string)value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out d))
                    {
                        value = "'" + ((string)value).Replace("'", "''") + "'";
                    }
                }
                Builder.Append(value);
            }
            else
            {
                // Non-numeric columns, including Datetime, take value.ToString() in quotes, so a
                // date uses the current culture's format.
                Builder.Append("'");
                Builder.Append(value.ToString().Replace("'", "''"));
                Builder.Append("'");
            }
            return this;
		}

		/// <summary>
		/// Each call replaces the earlier order. One direction applies to every column, for example
		/// "ColA,ColB Asc". A null or empty array leaves the order unchanged.
		/// </summary>
		public Expression SetOrder(string[] properties,bool Asc)
		{
			if (properties != null && properties.Length > 0)
			{
				TableCache cache = TableCache.Instance;
				Table table = cache.GetTable(TypeName);
				StringBuilder sb = new StringBuilder();
				foreach(string s in properties)
				{
					sb.Append(table.Columns[s].ColName);
					sb.Append(',');
				}
                // Every column name is followed by a comma, so the last comma is trimmed.
                this.m_Order = sb.ToString().TrimEnd(',');
				this.m_Order += " "+(Asc ? "Asc" : "Desc");
			}
			return this;
		}
		public Expression SetLimit(int count)
		{
            // A negative count is stored as 0, which ScriptBuilder treats as no limit.
            if (count >= 0)
            {
                this.m_Limit = count;
            }
            else
            {
                this.m_Limit = 0;
            }
			return this;
		}
		/// <summary>
		/// Returns only the condition text and leaves out order and limit.
		/// </summary>
		public string ToScript()
		{
			return Builder.ToString();
		}

		public int Limit
		{
			get{return this.m_Limit;}
		}

        /// <summary>
        /// Stays null until SetOrder gets a non-empty array.
        /// </summary>
        public string Order
        {
            get 
            {
                return this.m_Order;
            }
        }
        /// <summary>
        /// Adds no AND before the first condition because the builder is still empty.
        /// </summary>
        private void Addcollocation()
        {
            if (Builder.Length > 0)
            {
                string collocation = " AND ";
                this.Builder.Append(collocation);
            }
        }
    }
}

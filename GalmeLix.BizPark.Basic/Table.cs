/*
 * Maps one type name to a table name and its columns, which are keyed by property name. AddColumn
 * also records which property is the key. ToObject builds instances from DataTable rows through
 * column names, and ToDataSet turns a list of instances back into a DataTable.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public class Table
    {
        public string TypeName;
        public string TableName;
        /// <summary>
        /// Keys are property names, not column names; Expression and ScriptBuilder look columns up
        /// by property.
        /// </summary>
        public IDictionary<string, Column> Columns = new Dictionary<string, Column>();
        private string m_Key;

        public Table(string typeName, string tableName)
        {
            this.TypeName = typeName;
            this.TableName = tableName;
        }
        public Table(Type type, string tableName)
        {
            this.TypeName = type.FullName;
            this.TableName = tableName;
        }
        public void AddColumn(Column col)
        {
            // Adding the same property again replaces the earlier column, and the last key column
            // added becomes Key.
            Columns[col.Property] = col;
            if (col.IsKey){ this.m_Key = col.Property;}
        }
        public IList ToObject(Type type, DataTable dt, ISession Session)
        {
            IList list = new ArrayList();
            foreach (DataRow row in dt.Rows)
            {
                // The type needs a parameterless instance constructor, which may be non-public; if
                // there is none, GetConstructor returns null and Invoke fails.
                object o = type.GetConstructor(
                    BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance, 
                    null, System.Type.EmptyTypes, null).Invoke(new object[0]);
                foreach (Column col in Columns.Values)
                {
                    // Every mapped column must be in the DataTable, or the row indexer throws.
                    // DBNull cells leave the property at its default value.
                    if (row[col.ColName] != DBNull.Value)
                        col.SetPropertyValue(o, row[col.ColName], Session);
                }
                list.Add(o);
            }
            return list;
        }

        public DataSet ToDataSet(IList list)
        {
            DataSet set = new DataSet();
            DataTable table = new DataTable(this.TableName);
            foreach (Column col in this.Columns.Values)
            {
                // These columns are created with no explicit type, so DataColumn uses string. A
                // null property leaves its cell as DBNull.
                DataColumn dataCol = new DataColumn(col.ColName);
                table.Columns.Add(dataCol);
            }
            for (int i = 0; i < list.Count; i++)
            {
                DataRow dr = table.NewRow();
                foreach (Column col in Columns.Values)
                {
                    object value = col.GetPropertyValue(list[i]);
                    if (value != null)
                    {
                        dr[col.ColName] = value;
                    }
                }
                table.Rows.Add(dr);
            }
            set.Tables.Add(table);
            return set;
        }

        /// <summary>
        /// Null until a key column is added.
        /// </summary>
        public string Key { get {return m_Key;} }
    }
}

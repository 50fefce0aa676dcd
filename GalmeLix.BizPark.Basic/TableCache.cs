/*
 * Holds the single shared registry of Table mappings, keyed by the type's full name. Adding the
 * same name again replaces the earlier entry, and looking up a name that was never added throws
 * KeyNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public class TableCache
    {
        private IDictionary<string, Table> m_Tables = new Dictionary<string, Table>();

        private TableCache() { }

        public static readonly TableCache Instance = new TableCache();
        public void AddTable(Table table) 
        {
            m_Tables[table.TypeName] = table;
        }

        public Table GetTable(Type type)
        {
            return GetTable(type.FullName);
        }
        public Table GetTable(string TypeName)
        {
            return m_Tables[TypeName];
        }

	    public IDictionary<string, Table> Tables
	    {
	        get { return m_Tables; }
	    }
    }
}

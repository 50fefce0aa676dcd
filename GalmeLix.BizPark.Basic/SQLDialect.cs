/*
 * Gives column type names for CREATE scripts; String fills {0} with the length, and ScriptBuilder
 * places "TOP n" right after SELECT.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
    [Serializable]
    public class SQLDialect:Dialect    
    {
        public SQLDialect()
		{
			this.LocalTypes[DBType.Int] = "INT";
			this.LocalTypes[DBType.Double] = "NUMERIC(10,2)";
			this.LocalTypes[DBType.String] =
		  "NVARCHAR({0})";
			this.LocalTypes[DBType.Text] = "TEXT";
			this.LocalTypes[DBType.Datetime] = "DATETIME";
		}
        public override string Limit{get{return "TOP {0}";}}
    }
}

/*
 * Gives Oracle column types for CREATE scripts; String fills {0} with the length, and an empty
 * Limit adds no row cap.
 */
using System;

namespace GalmeLix.BizPark.Basic
{
	[Serializable]
	public class OracleDialect : Dialect
	{
		public OracleDialect()

		{
			this.LocalTypes[DBType.Int] = "NUMBER(10,0)";
			this.LocalTypes[DBType.Double] = "NUMBER(10,2)";
			this.LocalTypes[DBType.String] = 
		  "VARCHAR2({0})";
			this.LocalTypes[DBType.Text] = "NCLOB";
			this.LocalTypes[DBType.Datetime] = "DATE";
		}
		public override string Limit
		{
			get { return ""; }
		}
	}
}

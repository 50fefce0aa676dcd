using GalmeLix.BizPark.Basic;
using Xunit;

namespace GalmeLix.BizPark.Tests.Basic
{
    public class ExpressionTests
    {
        [Fact]
        public void WhereClauseUsesColumnNamesNumbersForFlagsAndEscapedText()
        {
            Table table = new Table("Tests.Plan", "PLAN");
            table.AddColumn(new Column { Property = "IsActived", ColName = "ACTIVE", ColType = DBType.Bool });
            table.AddColumn(new Column { Property = "ProcessName", ColType = DBType.String });
            TableCache.Instance.AddTable(table);

            string script = new Expression("Tests.Plan")
                .SimpleExpression(ExpressionType.Equals, "IsActived", true)
                .SimpleExpression(ExpressionType.Equal, "ProcessName", "Bob's")
                .ToScript();

            Assert.Equal("ACTIVE=1 AND ProcessName='Bob''s'", script);
        }
    }
}

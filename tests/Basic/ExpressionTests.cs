/*
 * Registers table metadata in the shared TableCache under a name unique to each test, then checks
 * the WHERE text Expression builds from it.
 */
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

            // IsActived maps to column ACTIVE and true to 1; ProcessName has no ColName, so the
            // property name is used, and the quote in Bob's is doubled.
            Assert.Equal("ACTIVE=1 AND ProcessName='Bob''s'", script);
        }

        [Fact]
        public void KeyTextForANumericColumnIsANumberOnlyWhenItIsOne()
        {
            Table table = new Table("Tests.Numbered", "NUMBERED");
            table.AddColumn(new Column { Property = "No", ColType = DBType.Int, IsKey = true });
            TableCache.Instance.AddTable(table);

            // "12" parses as a number and goes unquoted; "A-12" does not, so it is quoted even
            // though No is an Int key.
            Assert.Equal("No=12", new Expression("Tests.Numbered").SimpleExpression(ExpressionType.Eq, "No", "12").ToScript());
            Assert.Equal("No='A-12'", new Expression("Tests.Numbered").SimpleExpression(ExpressionType.Eq, "No", "A-12").ToScript());
        }
    }
}

using Dalronia.Charting.Formatting;
using Dalronia.Publishing.Expressions.Operators;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// Cell formulas evaluated on a sheet's layout, as the sheet evaluates its cells.
    /// </summary>
    public class FormulaTests
    {
        private static CellValue Evaluate(string formula)
        {
            return FormulaParser.EvaluateText(formula, "", new TableLayout("Sheet1", null, "A1", null), null, new EvaluationContext());
        }

        [Fact]
        public void LargeRanksTheValuesWithoutItsRank()
        {
            Assert.Equal(0.3, Evaluate("LARGE(0.1,0.2,0.3,1)").ToDouble());
        }
    }
}

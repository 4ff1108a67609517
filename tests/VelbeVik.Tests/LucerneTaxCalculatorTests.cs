using Xunit;

namespace VelbeVik.Tests
{
    /// <summary>
    /// Children's deductions on the made-up data of VelbeVik/TaxData: LU (its own calculator) and UR
    /// (the common one) give 8,000 per child and, from the third child on, 1,000 more to every child.
    /// </summary>
    public class LucerneTaxCalculatorTests
    {
        [Theory]
        [InlineData("LU")]
        [InlineData("UR")]
        public void FurtherSupplementForAllChildrenIsGivenOncePerChild(string canton)
        {
            // Four children: 4 x 8,000 + 4 x 1,000.
            var deduction = TaxCalculator.Default.DeductionIncomeChildren(2024, canton, 4, 1m, 50000m);

            Assert.Equal(36000m, deduction.Total);
            Assert.All(deduction.DeductionChildList, child => Assert.Equal(9000m, child.SocialDeduction));
        }
    }
}

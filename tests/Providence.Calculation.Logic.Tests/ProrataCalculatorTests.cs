namespace Providence.Calculation.Logic.Tests
{
    using System;
    using Providence.Calculation.Logic.Logic;
    using Xunit;

    public class ProrataCalculatorTests
    {
        [Theory]
        // The benefit ended before the year begins.
        [InlineData("2023-01-01", "2023-06-30")]
        // The open-ended benefit starts after the year ends.
        [InlineData("2025-03-01", null)]
        public void ABenefitWhollyOutsideThePeriodProratesToZero(string benefitStart, string benefitEnd)
        {
            decimal amount = ProrataCalculator.CalculateProrata(new DateTime(2024, 1, 1), new DateTime(2024, 12, 31),
                DateTime.Parse(benefitStart), benefitEnd == null ? (DateTime?)null : DateTime.Parse(benefitEnd), 12000m);

            Assert.Equal(0m, amount);
        }
    }
}

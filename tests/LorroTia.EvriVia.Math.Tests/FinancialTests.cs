namespace LorroTia.EvriVia.Math.Tests
{
    using System;
    using Xunit;

    public class FinancialTests
    {
        [Fact]
        public void EndAmountOfSavingPlanBooksInterestBeforeThePaymentOfEachYear()
        {
            // 1000 paid at each year end at 5 %: 1000; 1000*1.05+1000 = 2050; 2050*1.05+1000 = 3152.50.
            Assert.Equal(3152.5m, Financial.CalculateEndAmount(3, 1000, 0.05m, 0, true, false));
            // Paid at each year start the payment earns that year's interest too: 1050; 2152.50; 3310.125.
            Assert.Equal(3310.125m, Financial.CalculateEndAmount(3, 1000, 0.05m, 0, false, false));
        }

        [Fact]
        public void StartAmountIsTheCapitalThatGrowsToTheDesiredEndAmount()
        {
            // 1000 * 1.1 * 1.1 = 1210, so 1210 after two years at 10 % needs 1000 today.
            Assert.Equal(1000m, Math.Round(Financial.CalculateStartAmount(2, 0, 0.10m, 1210, true, false), 2));
        }

        [Fact]
        public void RateIsFoundByBisection()
        {
            // 1000 grows to 1210 in two years only at 10 %: (1210 / 1000)^(1/2) - 1 = 0.1.
            Assert.Equal(0.10m, Math.Round(Financial.ApproximateRate(2, 0, 1000, 1210, true, false, 0.03m), 4));
        }

        [Fact]
        public void MinimumNumberOfYearsReachesTheDesiredAmount()
        {
            // The plan above holds 2050 after two years and 3152.50 after three.
            Assert.Equal(3m, Math.Round(Financial.CalculateMinimumNumberOfYears(1000, 0.05m, 0, 3152.5m, true, false), 2));
            Assert.Equal(0m, Financial.CalculateMinimumNumberOfYears(1000, 0.05m, 5000, 3000, true, false));
        }

        [Fact]
        public void YearlyPaymentIsFoundForTheDesiredEndAmount()
        {
            // Inverse of the first test: 3152.50 after three years at 5 % needs 1000 a year.
            Assert.Equal(1000m, Math.Round(Financial.ApproximateYearlyPaidAmount(3, 0.05m, 0, 3152.5m, true, false), 2));
        }

        [Fact]
        public void NegativeDurationAndNegativeRateAreRejectedWithTheirMessages()
        {
            var years = Assert.Throws<ArgumentException>(() => Financial.CalculateEndAmount(-1, 1000, 0.05m));
            Assert.Equal("numberOfYears", years.ParamName);
            Assert.StartsWith("The number of years must not be negative.", years.Message);

            var rate = Assert.Throws<ArgumentException>(() => Financial.CalculateMinimumNumberOfYears(1000, -0.01m, 0, 3000));
            Assert.Equal("yearlyInterestRate", rate.ParamName);
        }
    }
}

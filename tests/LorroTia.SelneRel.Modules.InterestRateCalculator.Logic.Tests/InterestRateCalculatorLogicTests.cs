using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Enums;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Exceptions;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model;
using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Reporting;
using Xunit;

namespace LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Tests
{
    public class InterestRateCalculatorLogicTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so no state carries from one
        /// test to the next through this field.
        /// </summary>
        private readonly InterestRateCalculatorLogic logic = new InterestRateCalculatorLogic();

        // 1000 at 5 % a year for 2 years, no payments: 1000 * 1.05 * 1.05 = 1102.50.
        private static InterestRateCalculatorModel TwoYearsAtFivePercent() => new InterestRateCalculatorModel {
            PresentCashValue = 1000M, FutureCashValue = 1102.5M, InterestRate = 0.05M, Duration = 2M,
            SelectedDurationInterestRate = Duration.Year, SelectedPeriodicPayment = PeriodicPayments.Yearly,
            SelectedPaymentMethod = PaymentMethod.InArrear
        };

        [Fact]
        public void EachComputationSolvesTheSameCompoundInterestCase()
        {
            var model = TwoYearsAtFivePercent();

            Assert.Equal(1102.5M, logic.CalculateFutureCashValue(model));
            // The present value is worked back from the future value, so it is compared to two
            // decimal places only.
            Assert.Equal(1000M, logic.CalculatePresentCashValue(model), 2);
            Assert.Equal(2M, logic.CalculateDuration(model));
            Assert.Equal(0.05M, logic.CalculateInterestRate(model));
        }

        [Fact]
        public void MonthlyPaymentsEarnSimpleInterestWithinTheYear()
        {
            // 12 payments of 100 with a yearly rate of 5 %: in arrears 12 + 66 * 0.05 / 12 = 12.275
            // payments, in advance 12 + 78 * 0.05 / 12 = 12.325 payments by the end of the year.
            var model = new InterestRateCalculatorModel {
                PeriodicPayment = 100M, InterestRate = 0.05M, Duration = 1M,
                SelectedDurationInterestRate = Duration.Year, SelectedPeriodicPayment = PeriodicPayments.Monthly,
                SelectedPaymentMethod = PaymentMethod.InArrear
            };
            Assert.Equal(1227.5M, logic.CalculateFutureCashValue(model));
            // The reverse: 1227.50 at the end of the year takes 100 a month in arrears.
            model.FutureCashValue = 1227.5M;
            // The payment is worked back from 1227.50 and may carry digits beyond the cent, so it
            // is compared to two places.
            Assert.Equal(100M, logic.CalculatePeriodicPaymentAmount(model), 2);

            model.SelectedPaymentMethod = PaymentMethod.InAdvance;
            Assert.Equal(1232.5M, logic.CalculateFutureCashValue(model));
            model.FutureCashValue = 1232.5M;
            Assert.Equal(100M, logic.CalculatePeriodicPaymentAmount(model), 2);
            // 100 a year in advance grows to 105 by the end of the year, and back.
            model.SelectedPeriodicPayment = PeriodicPayments.Yearly;
            // One payment of 100 in advance earns a full year at 5 %: 100 * 1.05 = 105.
            Assert.Equal(105M, logic.CalculateFutureCashValue(model));
            model.FutureCashValue = 105M;
            Assert.Equal(100M, logic.CalculatePeriodicPaymentAmount(model), 2);
            model.SelectedPeriodicPayment = PeriodicPayments.Monthly;

            // 10 years with 10000 at the start: 10000 * 1.05^10 = 16288.95 plus the payments.
            model.Duration = 10M;
            model.PresentCashValue = 10000M;
            // The payments add 31791.20 - 16288.95 = 15502.25, which is 1232.50 a year times
            // (1.05^10 - 1) / 0.05 = 12.5779.
            Assert.Equal(31791.20M, logic.CalculateFutureCashValue(model), 2);
            model.SelectedPaymentMethod = PaymentMethod.InArrear;
            // In arrears a year of payments is worth 1227.50, and 1227.50 * 12.5779 = 15439.36;
            // adding 16288.95 gives 31728.31.
            Assert.Equal(31728.31M, logic.CalculateFutureCashValue(model), 2);
        }

        [Fact]
        public void NegativeDurationIsRejectedForRateAndPayment()
        {
            var model = TwoYearsAtFivePercent();
            model.Duration = -1M;

            // The exception is named for a zero duration but is also thrown for a negative one, by
            // both computations.
            Assert.Throws<ZeroLengthOfDurationException>(() => logic.CalculateInterestRate(model));
            Assert.Throws<ZeroLengthOfDurationException>(() => logic.CalculatePeriodicPaymentAmount(model));
        }

        [Fact]
        public void UnreachableFutureValueGivesRateOutOfRange()
        {
            // Doubling 1000 a hundred times over in one year needs a rate far above 100 %.
            var model = TwoYearsAtFivePercent();
            model.Duration = 1M;
            model.FutureCashValue = 100000M;

            Assert.Throws<InterestRateOutOfRangeException>(() => logic.CalculateInterestRate(model));
        }

        [Fact]
        public void DataProcessorWritesReportXmlWithSignsAndPeriodCodes()
        {
            var model = TwoYearsAtFivePercent();
            model.PeriodicPayment = 50M;
            model.SelectedDurationInterestRate = Duration.Quarter;
            model.SelectedPeriodicPayment = PeriodicPayments.Monthly;
            model.SelectedPaymentMethod = PaymentMethod.InAdvance;

            // No parameter container is passed; the processor builds the XML from the model alone.
            string xml = new DefaultReportDataProcessor().BuildDataContainer(null, model).ReportData;

            // The present value and the payment are written with a negative sign, the opposite of
            // the model.
            Assert.Contains("<Barwert>-1000</Barwert>", xml);
            Assert.Contains("<PeriodEinlage>-50</PeriodEinlage>", xml);
            // Duration.Quarter is written as 2 and PeriodicPayments.Monthly as 3.
            Assert.Contains("<RatePeriodicity>2</RatePeriodicity>", xml);
            Assert.Contains("<PaymentPeriodicity>3</PaymentPeriodicity>", xml);
            // PaymentMethod.InAdvance is written as 1.
            Assert.Contains("<vorschuessig>1</vorschuessig>", xml);
            Assert.Contains("<Protocol id=\"zins\"", xml);
        }
    }
}

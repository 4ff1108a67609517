namespace Providence.Calculation.Logic.Tests
{
    using System;
    using System.Collections.Generic;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
    using Xunit;
    using Child = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Child;

    public class OasiPensionTests
    {
        // A single man born 15.5.1960, analysed on 1.1.2024, insured since 1981 with an average
        // income; he retires on 1.6.2025 with 44 possible contribution years.
        private static FirstPillar Calculate(decimal averageIncome, int missingYears)
        {
            var parameter = new FirstPillarParameter
            {
                OasiCalculation = ProvisionOasiCalculationMethodType.AverageIncome,
                IncomeBeforeMarriage = averageIncome,
                IncomeDuringMarriage = averageIncome,
                IncomeUntilRetirement = averageIncome,
                OasiEntryYear = 1981,
                MissingSince1979 = missingYears
            };
            return ProvidenceAnalysis.OasiBasicPensionCalculation(parameter, null, PartnershipType.Single, null, new List<Child>(), new DateTime(2024, 1, 1),
                new DateTime(2060, 1, 1), 0, new DateTime(1960, 5, 15), new DateTime(1960, 5, 15), GenderType.Male, GenderType.Female, false).FirstPillarLeading;
        }

        [Fact]
        public void FullContributionYearsAtTheMaximalIncomeGiveTheMaximalPension()
        {
            FirstPillar firstPillar = Calculate(88200m, 0);

            // Twice the minimal pension of 14,700 (2,450 a month), and from 2026 a thirteenth one.
            Assert.Equal(new DateTime(2025, 6, 1), firstPillar.RetirementPensions[0].StartDate);
            Assert.Equal(29400m, firstPillar.RetirementPensions[0].Pension);
            Assert.Equal(31850m, firstPillar.RetirementPensions[1].Pension);
        }

        [Fact]
        public void MissingContributionYearsReduceThePensionByTheScale()
        {
            // 40 of 44 years give scale 40: 2,450 * 0.9091 = 2,227 a month.
            Assert.Equal(26724m, Calculate(88200m, 4).RetirementPensions[0].Pension);
            // An average income of 40,000 is raised to the table step 41,160:
            // 0.74 * 1,225 + 13/600 * 41,160 = 1,798 a month.
            Assert.Equal(21576m, Calculate(40000m, 0).RetirementPensions[0].Pension);
        }

        [Fact]
        public void WomanOfTheTransitionGenerationCanDrawSixMonthsEarly()
        {
            // Born 15.5.1962, her reference age is 64 and 6 months; she draws at 64, a month count
            // the transition table has no row for.
            var parameter = new FirstPillarParameter
            {
                OasiCalculation = ProvisionOasiCalculationMethodType.AverageIncome,
                IncomeBeforeMarriage = 88200m,
                IncomeDuringMarriage = 88200m,
                IncomeUntilRetirement = 88200m,
                OasiEntryYear = 1983,
                DesiredAgeOfRetirement = 64,
                DesiredMonthOfRetirement = 0
            };
            FirstPillar firstPillar = ProvidenceAnalysis.OasiBasicPensionCalculation(parameter, null, PartnershipType.Single, null, new List<Child>(), new DateTime(2024, 1, 1),
                new DateTime(2060, 1, 1), 0, new DateTime(1962, 5, 15), new DateTime(1962, 5, 15), GenderType.Female, GenderType.Male, false).FirstPillarLeading;

            Assert.Equal(new DateTime(2026, 6, 1), firstPillar.RetirementPensions[0].StartDate);
        }

        [Fact]
        public void AnalysisWithoutScenarioIsRejected()
        {
            Assert.Throws<NotSupportedException>(() => ProvidenceAnalysis.Calculate(null, new ProvidenceSettings()));
        }
    }
}

namespace Providence.Calculation.Logic.Tests
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
    using Xunit;
    using Person = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Person;

    public class FundingGapTests
    {
        [Fact]
        public void RetirementGapUntilAnAgeOfThePartnerEndsAtThePartnersAge()
        {
            // A married man born 15.5.1970 measures his retirement gap until his wife, born
            // 15.3.1972, is 85; his own gap age of 70 plays no part.
            var scenario = new Scenario { DateOfAnalysis = new DateTime(2024, 1, 1), EndDateOfAnalysis = new DateTime(2070, 1, 1), EventsToAnalyse = EventType.Retirement };
            scenario.Family.Partnership = PartnershipType.Marriage;
            scenario.Family.DateOfMarriage = new DateTime(2000, 1, 1);
            scenario.Family.PersonLeading = new Person { DateOfBirth = new DateTime(1970, 5, 15), Gender = GenderType.Male, AgeOfRetirement = 65 };
            scenario.Family.PersonSecond = new Person { DateOfBirth = new DateTime(1972, 3, 15), Gender = GenderType.Female, AgeOfRetirement = 65 };
            var providence = scenario.Family.PersonLeading.Providence;
            providence.FundingGapTypeRetirement = FundingGapType.UntilCertainAgeOfSpouse;
            providence.FundingGapRetirementUntilAge = 70;
            providence.FundingGapRetirementUntilAgeSpouse = 85;

            var result = ProvidenceAnalysis.Calculate(scenario, new ProvidenceSettings { AnalyseLeading = true, AnalyseSecond = true });

            Assert.Equal(new DateTime(2057, 3, 31), result.PersonLeading.Events[0].FundingGap.EndDate);
        }
    }
}

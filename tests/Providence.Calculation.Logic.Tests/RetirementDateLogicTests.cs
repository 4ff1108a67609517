namespace Providence.Calculation.Logic.Tests
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using Xunit;

    public class RetirementDateLogicTests
    {
        [Theory]
        // A man reaches the reference age at 65, before and after the AHV 21 reform.
        [InlineData(GenderType.Male, 1960, "2025-06-01")]
        // A woman born before 1961 still retires at 64.
        [InlineData(GenderType.Female, 1960, "2024-06-01")]
        // Born 1962, she is in the transition: 64 and 6 months.
        [InlineData(GenderType.Female, 1962, "2026-12-01")]
        // Born from 1964 on, she retires at 65 like a man.
        [InlineData(GenderType.Female, 1964, "2029-06-01")]
        public void OasiRetirementDateIsTheFirstOfTheMonthAfterTheReferenceAge(GenderType gender, int yearOfBirth, string expected)
        {
            Assert.Equal(DateTime.Parse(expected), RetirementDateLogic.GetOasiRetirementDate(gender, new DateTime(yearOfBirth, 5, 15), 2025));
        }

        [Fact]
        public void DesiredRetirementBeforeTheEarliestAgeIsMovedToIt()
        {
            // A man may draw two years early, at 63; a woman of the transition generation from 62.
            Assert.Equal(new DateTime(2023, 6, 1), RetirementDateLogic.GetDesiredOasiRetirementDate(GenderType.Male, new DateTime(1960, 5, 15), 2025, 60, null));
            Assert.Equal(new DateTime(2026, 6, 1), RetirementDateLogic.GetDesiredOasiRetirementDate(GenderType.Female, new DateTime(1964, 5, 15), 2025, 60, null));
        }
    }
}

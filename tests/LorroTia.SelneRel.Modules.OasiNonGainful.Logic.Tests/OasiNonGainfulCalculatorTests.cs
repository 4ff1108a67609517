namespace LorroTia.SelneRel.Modules.OasiNonGainful.Logic.Tests
{
    using System;
    using System.Collections.ObjectModel;
    using LorroTia.SelneRel.BusinessObjects;
    using Xunit;

    public class OasiNonGainfulCalculatorTests
    {
        /// <summary>
        /// The second person's data is always filled in. Under PartnershipType.Single the
        /// calculator ignores it.
        /// </summary>
        private static SelneRel.BusinessObjects.OasiNonGainful Variant(PartnershipType partnership, decimal savings, decimal pensions) => new SelneRel.BusinessObjects.OasiNonGainful
        {
            Year = 2024,
            Partnership = partnership,
            GenderLeading = GenderType.Male,
            DateOfBirthLeading = new DateTime(1970, 5, 1),
            GenderSecond = GenderType.Female,
            DateOfBirthSecond = new DateTime(1972, 3, 1),
            CantonLeading = CantonType.NW,
            CantonSecond = CantonType.NW,
            Assets = new Collection<OasiNonGainfulAsset> { new OasiNonGainfulAsset { SavingsAccounts = savings } },
            Pensions = new Collection<OasiNonGainfulPension> { new OasiNonGainfulPension { Pensions = pensions } }
        };

        [Fact]
        public void ContributionOfASingleNonEmployedPersonFollowsAssetsAndPensions()
        {
            var result = OasiNonGainfulCalculator.Calculate(Variant(PartnershipType.Single, 1000000, 10000));

            // Relevant amount: assets 1,000,000 + 20 x pensions 10,000 = 1,200,000. From 340,000 each
            // full 50,000 adds 106 to the start contribution of 614.80: 17 x 106 + 614.80 = 2,416.80.
            // Administration costs of 5 % (120.84) are rounded to 0.05: 120.85.
            Assert.Equal(1200000m, result.RelevantAmountResult.RelevantAmountLeading);
            Assert.Equal(2416.80m, result.MandatoryContributionTotalLeading);
            Assert.Equal(120.85m, result.AdministrationCostsLeading);
            // 2416.80 + 120.85 = 2537.65.
            Assert.Equal(2537.65m, result.TotalContributionLeading);
            // The second person's data is set, but a single person's variant charges nothing for
            // the second person.
            Assert.Equal(0m, result.TotalContributionSecond);
        }

        [Fact]
        public void MarriedCoupleSharesTheRelevantAmountAndBothContribute()
        {
            // The same assets and pensions as the single case, so halving the relevant amount is
            // the only difference.
            var result = OasiNonGainfulCalculator.Calculate(Variant(PartnershipType.Marriage, 1000000, 10000));

            // Each spouse's relevant amount is half the couple's 1,200,000: 600,000 gives
            // 5 x 106 + 614.80 = 1,144.80 each.
            Assert.Equal(600000m, result.RelevantAmountResult.RelevantAmountLeading);
            Assert.Equal(600000m, result.RelevantAmountResult.RelevantAmountSecond);
            Assert.Equal(1144.80m, result.MandatoryContributionTotalLeading);
            Assert.Equal(1144.80m, result.MandatoryContributionTotalSecond);
        }

        [Fact]
        public void MissingBirthDateAndTooYoungPersonAreRejected()
        {
            var noBirthDate = Variant(PartnershipType.Single, 500000, 0);
            noBirthDate.DateOfBirthLeading = null;
            // The check reports failure with a message instead of throwing.
            Assert.False(OasiNonGainfulCalculator.IsValidDataStructure(noBirthDate, out string message));
            Assert.False(string.IsNullOrEmpty(message));
            // Calculate refuses invalid data with an exception rather than computing from it.
            Assert.Throws<InvalidOperationException>(() => OasiNonGainfulCalculator.Calculate(noBirthDate));

            // Contributions start with the admission age of 20: born 2010 is too young for 2024.
            var variant = Variant(PartnershipType.Single, 500000, 0);
            // Born 2010, the person is 14 in the calculation year 2024.
            Assert.False(OasiNonGainfulCalculator.IsValidDateOfBirth(variant, new DateTime(2010, 1, 1), out message));
            // Born 1970, the person is 54 in 2024.
            Assert.True(OasiNonGainfulCalculator.IsValidDateOfBirth(variant, new DateTime(1970, 5, 1), out _));
        }
    }
}

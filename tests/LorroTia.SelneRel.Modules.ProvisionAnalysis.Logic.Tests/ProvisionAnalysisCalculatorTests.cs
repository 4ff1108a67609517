using System;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using Xunit;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Tests
{
    public class ProvisionAnalysisCalculatorTests
    {
        private static ProvisionVariant SinglePerson(DateTime dateOfBirth) => new ProvisionVariant
        {
            DateOfAnalysis = new DateTime(2024, 1, 1),
            Family = new Family
            {
                Name = "Muster",
                Partnership = PartnershipType.Single,
                PersonLeading = new Person { Id = 1, FirstName = "Hans", DateOfBirth = dateOfBirth, Gender = GenderType.Male }
            },
            GeneralSettings = new ProvisionGeneralSettings(),
            ProvisionLeading = new Provision
            {
                IsLeading = true,
                GrossIncomeTotal = 100000M,
                EmploymentType = EmploymentType.Employed,
                OasiCalculationMethodType = ProvisionOasiCalculationMethodType.AverageIncome,
                PersonalSettings = new ProvisionPersonalSettings { RetirementNeedsRate = 0.8M, DisabilityNeedsRate = 0.8M, DeathNeedsRate = 0.7M }
            }
        };

        [Fact]
        public void SinglePersonGetsNeedsAndRetirementFromIncomeAndAge()
        {
            var result = ProvisionAnalysisCalculator.Calculate(new ProvisionVariantAndPensionConversionRates(SinglePerson(new DateTime(1975, 6, 15)), null));

            Assert.Null(result.ProvisionSecondResult);
            var settings = result.ProvisionLeadingResult.ProvisionPersonalSettingsResult;
            // A man born in June 1975 reaches 65 in June 2040; the pension starts the month after.
            Assert.Equal(65, settings.RetirementAge);
            Assert.Equal(new DateTime(2040, 7, 1), settings.RetirementDate);
            // Needs are the rates times the gross income of 100,000.
            Assert.Equal(80000M, settings.RetirementNeedsEffective);
            Assert.Equal(70000M, settings.DeathNeedsEffective);
            Assert.Equal(100000M, result.ProvisionLeadingResult.FirstPillarTotalResult.OasiIncomeUntilRetirement);
        }

        [Fact]
        public void MinorIsRejectedBeforeTheAnalysis()
        {
            var state = ProvisionAnalysisCalculator.GetDataStructureState(SinglePerson(new DateTime(2010, 1, 1)), out LocalizableString message);

            Assert.Equal(ProvisionAnalysisValidationStatusCode.DateOfBirthInvalid, state);
            Assert.False(string.IsNullOrEmpty(message.GetText()));
        }

        [Fact]
        public void MarriedCoupleWithoutSecondPersonIsIncomplete()
        {
            var variant = SinglePerson(new DateTime(1975, 6, 15));
            variant.Family.Partnership = PartnershipType.Marriage;

            Assert.Equal(ProvisionAnalysisValidationStatusCode.InvalidPartnershipSince, ProvisionAnalysisCalculator.GetDataStructureState(variant, out _));
        }
    }
}

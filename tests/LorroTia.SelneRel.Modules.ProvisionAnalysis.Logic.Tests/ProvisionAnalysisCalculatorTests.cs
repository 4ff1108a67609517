using System;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Mapper.EnumConverter;
using LorroTia.EvriVia.UtilitiesStandard.Exceptions;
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

        // An employed single man born June 1975, with the gap of retirement measured to his 85th
        // birthday and that of disability to his retirement, and a disability need of 95,000.
        private static ProvisionVariant EmployedSinglePerson(bool withIncome)
        {
            var variant = SinglePerson(new DateTime(1975, 6, 15));
            variant.GeneralSettings.WithIncome = withIncome;
            variant.GeneralSettings.GapCalculationTypeRetirement = GapCalculationTypeRetirement.UntilCertainAge;
            variant.GeneralSettings.GapCalculationRetirementUntilAge = 85;
            var settings = variant.ProvisionLeading.PersonalSettings;
            settings.DisabilityNeedsRate = settings.DisabilityShortTermNeedsRate = 0.95M;
            settings.GapCalculationTypeDisability = GapCalculationTypeDisability.UntilRetirement;
            return variant;
        }

        [Fact]
        public void EmployedSinglePersonGetsRetirementDisabilityAndDeathEventsWithTheirGaps()
        {
            var result = ProvisionAnalysisCalculator.Calculate(new ProvisionVariantAndPensionConversionRates(EmployedSinglePerson(false), null)).ProvisionLeadingResult;

            Assert.Equal(new[] { EventType.Retirement, EventType.DisabilityIllness, EventType.DisabilityAccident, EventType.DeathIllness, EventType.DeathAccident },
                result.EventResults.Select(e => e.EventType).ToArray());

            // Retirement on 1.7.2040: the OASI pension and the LOB pension, the mandatory plan's
            // retirement capital at the conversion rate of 6.8 %.
            var retirement = result.EventResults[0];
            decimal lobPension = Math.Round(result.LobTotalResult.LobRetirementCapitalTotal.Value * 0.068M);
            Assert.Equal(new[] { (PillarType.FirstPillar, 30576M), (PillarType.SecondPillar, lobPension) },
                retirement.BenefitDefinitionResults.Select(b => (b.PillarType, b.BaseAmount)));
            // The gap runs to 30.6.2060. Each year it touches counts in full: the need is 40,000 in
            // 2040 (from July) and 80,000 in 2041-2060, the pensions are paid for 20.5 years.
            decimal gap = 40000M + 20 * 80000M - 20.5M * (30576M + lobPension);
            Assert.Equal(gap, retirement.FundingGapResult.GapCapitalsFilledIn.Capital);
            Assert.Equal(gap / 20, retirement.FundingGapResult.GapCapitalsFilledIn.Pension);

            // Disability by accident pays after the waiting period of 360 days: the disability
            // pension of the first pillar, topped up by the accident insurance to 90 % of the
            // income; the LOB pays nothing beyond that limit before retirement.
            var accident = result.EventResults[2];
            Assert.Equal(new DateTime(2025, 1, 1), accident.BenefitStartDate);
            Assert.Contains(accident.BenefitDefinitionResults, b => b.ProviderType == ProviderType.Oasi && b.BenefitType == BenefitType.DisabilityPension && b.BaseAmount == 26580M);
            Assert.Contains(accident.BenefitDefinitionResults, b => b.ProviderType == ProviderType.AccidentInsurance && b.StartDate == accident.BenefitStartDate && b.BaseAmount == 90000M - 26580M);
            // 16 years (2025-2040) of the need of 95,000 against 90,000, spread over the window
            // to 30.6.2040: 15 years and 182 of the 366 days of 2040.
            Assert.Equal(16 * 5000M, accident.FundingGapResult.GapCapitalsFilledIn.Capital);
            Assert.Equal(Math.Round(80000M / (15 + 182M / 366), 2), Math.Round(accident.FundingGapResult.GapCapitalsFilledIn.Pension, 2));
            // Illness is no matter for the accident insurance; the LOB pays a disability pension.
            Assert.DoesNotContain(result.EventResults[1].BenefitDefinitionResults, b => b.ProviderType == ProviderType.AccidentInsurance);
            Assert.Contains(result.EventResults[1].BenefitDefinitionResults, b => b.ProviderType == ProviderType.Lob && b.BenefitType == BenefitType.DisabilityPension);

            // Death leaves no survivors, so nothing is paid; the need is 70 % of the income.
            Assert.Empty(result.EventResults[3].BenefitDefinitionResults);
            Assert.Equal(70000M, result.EventResults[3].Need[0].Amount);
        }

        [Fact]
        public void WithIncomeTheRetirementEventAlsoCountsTheIncomeUntilRetirement()
        {
            var result = ProvisionAnalysisCalculator.Calculate(new ProvisionVariantAndPensionConversionRates(EmployedSinglePerson(true), null)).ProvisionLeadingResult;

            var income = result.EventResults[0].BenefitDefinitionResults.Where(b => b.PillarType == PillarType.Income).Last();
            Assert.Equal(100000M, income.BaseAmount);
            Assert.Equal(2040, income.EndDate.Value.Year);
            Assert.Equal(5, result.EventResults.Count);
        }

        [Fact]
        public void MinorIsRejectedBeforeTheAnalysis()
        {
            var state = ProvisionAnalysisCalculator.GetDataStructureState(SinglePerson(new DateTime(2010, 1, 1)), out LocalizableString message);

            Assert.Equal(ProvisionAnalysisValidationStatusCode.DateOfBirthInvalid, state);
            // The person is named in the text, not a delegate's type name.
            Assert.Contains("Hans", message.GetText());
        }

        [Fact]
        public void MarriedCoupleWithoutSecondPersonIsIncomplete()
        {
            var variant = SinglePerson(new DateTime(1975, 6, 15));
            variant.Family.Partnership = PartnershipType.Marriage;

            Assert.Equal(ProvisionAnalysisValidationStatusCode.InvalidPartnershipSince, ProvisionAnalysisCalculator.GetDataStructureState(variant, out _));
        }

        [Fact]
        public void StatutoryRiskPensionsFollowTheProjectedRetirementPension()
        {
            // A married man of 59 with 250,000 of pension-fund capital and the default mandatory
            // plan: the disability pension is the projected retirement pension (6.8 % of the
            // projected capital), the widow's pension 60 % and each child's pension 20 % of it.
            var variant = SinglePerson(new DateTime(1965, 3, 15));
            variant.Family.Partnership = PartnershipType.Marriage;
            variant.Family.PartnershipSince = new DateTime(1995, 5, 1);
            variant.Family.PersonSecond = new Person { Id = 2, FirstName = "Anna", DateOfBirth = new DateTime(1967, 8, 1), Gender = GenderType.Female };
            variant.ProvisionSecond = new Provision { PersonalSettings = new ProvisionPersonalSettings() };
            variant.ProvisionLeading.LobExistingCapitalTotal = 250000M;

            var result = ProvisionAnalysisCalculator.Calculate(new ProvisionVariantAndPensionConversionRates(variant, null)).ProvisionLeadingResult;
            var lob = result.LobTotalResult;
            decimal pension = lob.LobRetirementCapitalTotal.Value * 0.068M;
            Assert.Equal(pension, lob.LobRetirementPensionTotal);
            Assert.Equal(pension, lob.LobDisabilityPensionIllnessTotal);
            Assert.Equal(pension * 0.6M, lob.LobSurvivorsPensionIllnessTotal);
            Assert.Equal(pension * 0.2M, lob.LobOrphansPensionIllnessTotal);
            Assert.Equal(pension * 0.2M, lob.LobDisabilityChildrenPensionTotal);
            // The widow's pension of the death by illness, below the 90 % limit.
            Assert.Contains(result.EventResults.Single(e => e.EventType == EventType.DeathIllness).BenefitDefinitionResults,
                b => b.ProviderType == ProviderType.Lob && b.BenefitType == BenefitType.SurvivorPension && b.BaseAmount == Math.Round(pension * 0.6M));
        }

        [Fact]
        public void SingleVariantThatStillHoldsASecondProvisionIsCalculated()
        {
            // A couple's variant made single again keeps its second provision, which has no LOB
            // details; only the leading person is analysed.
            var variant = SinglePerson(new DateTime(1975, 6, 15));
            variant.ProvisionSecond = new Provision { PersonalSettings = new ProvisionPersonalSettings() };

            var result = ProvisionAnalysisCalculator.Calculate(new ProvisionVariantAndPensionConversionRates(variant, null));

            Assert.Null(result.ProvisionSecondResult);
            Assert.Equal(5, result.ProvisionLeadingResult.EventResults.Count);
        }

        [Fact]
        public void EachPartialRetirementStepEndsTheYearBeforeTheNextOneStarts()
        {
            // Working 80 % from 60 and 50 % from 63 until retirement at 65: the first step runs
            // to 62, the second to 65.
            var variant = SinglePerson(new DateTime(1975, 6, 15));
            var employment = new Employment { Id = 7, GrossIncome = 100000M, EmploymentType = EmploymentType.Employed };
            employment.PartialRetirements.Add(new PartialRetirement { Id = 1, EmploymentId = 7, EmploymentFrom = 60, EmploymentRate = 0.8M });
            employment.PartialRetirements.Add(new PartialRetirement { Id = 2, EmploymentId = 7, EmploymentFrom = 63, EmploymentRate = 0.5M });
            variant.ProvisionLeading.EarnedIncomeDetails = new EarnedIncomeDetails();
            variant.ProvisionLeading.EarnedIncomeDetails.Employments.Add(employment);

            var result = ProvisionAnalysisCalculator.Calculate(new ProvisionVariantAndPensionConversionRates(variant, null));

            var steps = result.ProvisionLeadingResult.EarnedIncomeDetailResult.EmploymentResults.Single().PartialRetirementResults;
            Assert.Equal(62, steps.Single(s => s.Id == 1).RetirementAge);
            Assert.Equal(65, steps.Single(s => s.Id == 2).RetirementAge);
        }

        [Fact]
        public void ResultEnumConvertersAlsoConvertBackwards()
        {
            // Each converter maps one direction; the other is the value whose conversion gives it.
            Assert.Equal(TaxCalculation.BusinessObjects.Providence.PillarType.SecondPillar, PillarTypeConverter.Instance.Convert(PillarType.SecondPillar));
            Assert.Equal(TaxCalculation.BusinessObjects.Providence.Result.BenefitType.SurvivorPension, BenefitTypeConverter.Instance.Convert(BenefitType.SurvivorPension));
            Assert.Equal((TaxCalculation.BusinessObjects.Providence.Result.ProviderType)210, ProviderTypeConverter.Instance.Convert(ProviderType.BridgingPension));
            // This one maps the library's total types to the analysis's; the way there is read back.
            Assert.Equal((TaxCalculation.BusinessObjects.Providence.Result.TotalType)3, TotalisationTypeConverter.Instance.Convert(TotalisationType.Retirement));
            Assert.Throws<EnumConversionException>(() => PillarTypeConverter.Instance.Convert((PillarType)99));
        }
    }
}

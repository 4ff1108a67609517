using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using Xunit;

namespace SelneRel.Modules.ProvisionAnalysis.View.Tests
{
    public class CoupleAnalysisTests
    {
        /// <summary>
        /// A new variant as MainContainerViewModel.LoadVariants builds it for an empty dossier, made a
        /// marriage as VariantViewModel.SetPartnershipType does, each person given an employment with
        /// its pension-fund plan and accident cover as the earned income, BVG and UVG editors create
        /// them.
        /// </summary>
        private static ProvisionVariant NewMarriedCouple()
        {
            var variants = Repository.Instance.ProvisionVariants;
            var variant = variants.CreateProvisionVariant();
            variant.ProvisionLeading.IsLeading = true;
            variant.Family = Repository.Instance.FamilyHelper.CreateFamily();
            variant.GeneralSettings = ProvisionSettingsHelper.CreateProvisionGeneralSettings(false);
            variant.ProvisionLeading.PersonalSettings = ProvisionSettingsHelper.CreateProvisionPersonalSettings();
            variant.DateOfAnalysis = ProvisionAnalysisCalculator.GetValidDateOfAnalysis(new DateTime(2024, 1, 1));

            variant.Family.Name = "Muster";
            Set(variant.Family.PersonLeading, "Hans", new DateTime(1975, 6, 15), GenderType.Male);
            Set(variant.Family.PersonSecond, "Anna", new DateTime(1978, 3, 10), GenderType.Female);
            variant.Family.Partnership = PartnershipType.Marriage;
            variant.Family.PartnershipSince = new DateTime(2005, 5, 20);
            variant.ProvisionSecond = variants.CreateProvision();
            variant.ProvisionSecond.PersonalSettings = ProvisionSettingsHelper.CreateProvisionPersonalSettings();
            variant.ProvisionSecond.OasiCalculationMethodType =
                CommonLogic.GetOasiCalculationMethods(variant, variant.ProvisionLeading.OasiCalculationMethodType, true).secondType.Value;

            Employ(variant, variant.ProvisionLeading, 120000M);
            Employ(variant, variant.ProvisionSecond, 60000M);
            return variant;
        }

        private static void Set(Person person, string firstName, DateTime dateOfBirth, GenderType gender)
        {
            person.FirstName = firstName;
            person.DateOfBirth = dateOfBirth;
            person.Gender = gender;
        }

        private static void Employ(ProvisionVariant variant, Provision provision, decimal grossIncome)
        {
            var variants = Repository.Instance.ProvisionVariants;
            var employment = variants.CreateEmployment();
            employment.GrossIncome = grossIncome;
            employment.EmploymentType = EmploymentType.Employed;
            provision.EarnedIncomeDetails = variants.CreateEarnedIncomeDetails();
            provision.EarnedIncomeDetails.Employments.Add(employment);

            provision.LobDetails = variants.CreateLobDetails();
            provision.LobDetails.LobPlans.Add(BusinessObjectFactory.CreateLobPlan(employment, LobPlanType.Mandatory, variant.DateOfAnalysis));

            provision.AccidentInsuranceDetails = variants.CreateAccidentInsuranceDetails();
            var accidentInsurance = BusinessObjectFactory.CreateAccidentInsurance();
            accidentInsurance.EmploymentId = employment.Id;
            // DetailVmUVGZ.Refresh ties the new cover to its employment object, which the scenario reads.
            accidentInsurance.Employment = employment;
            provision.AccidentInsuranceDetails.AccidentInsurances.Add(accidentInsurance);
        }

        [Fact]
        public void MarriedCoupleIsAnalysedForBothPersonsWithSurvivorAndAccidentBenefits()
        {
            // As MainContainerViewModel hands the variant to its calculation logic and
            // VariantViewModel takes the result when a delayed recalculation ends.
            var logic = new ProvisionAnalysisCalculationLogic(new ProvisionVariantAndPensionConversionRates(NewMarriedCouple(),
                CustomPensionConversionRatesSettingsHandler.Instance.GetCustomPensionConversionRates()));
            ProvisionVariantResult result = null;
            logic.ResultChanged += (sender, e) => result = e.Results;
            using (logic.RecalculateDelayed())
            {
            }

            var events = new[] { EventType.Retirement, EventType.DisabilityIllness, EventType.DisabilityAccident, EventType.DeathIllness, EventType.DeathAccident };
            Assert.Equal(events, result.ProvisionLeadingResult.EventResults.Select(e => e.EventType).ToArray());
            Assert.Equal(events, result.ProvisionSecondResult.EventResults.Select(e => e.EventType).ToArray());

            // Hans dies by accident: Anna gets the OASI widow's pension until her own retirement on
            // 1.4.2043 and the accident insurance's 40 % of his insured salary of 120,000.
            var death = result.ProvisionLeadingResult.EventResults[4].BenefitDefinitionResults;
            var widowsPension = Assert.Single(death, b => b.ProviderType == ProviderType.Oasi && b.BenefitType == BenefitType.SurvivorPension);
            Assert.Equal(new DateTime(2043, 3, 31), widowsPension.EndDate);
            Assert.Contains(death, b => b.ProviderType == ProviderType.AccidentInsurance && b.BenefitType == BenefitType.SurvivorPension && b.BaseAmount == 48000M);

            // His disability by accident: the accident insurance tops the OASI pension up to 90 % of
            // his income until his retirement.
            var disability = result.ProvisionLeadingResult.EventResults[2].BenefitDefinitionResults.Where(b => b.StartDate == new DateTime(2025, 1, 1)).ToList();
            decimal oasi = disability.Single(b => b.ProviderType == ProviderType.Oasi).BaseAmount;
            Assert.Equal(0.9M * 120000M - oasi, disability.Single(b => b.ProviderType == ProviderType.AccidentInsurance).BaseAmount);

            // Anna dies: a widower without children gets no OASI pension; her pension fund pays one.
            var secondDeath = result.ProvisionSecondResult.EventResults[3].BenefitDefinitionResults;
            Assert.DoesNotContain(secondDeath, b => b.ProviderType == ProviderType.Oasi && b.BenefitType == BenefitType.SurvivorPension);
            Assert.Contains(secondDeath, b => b.ProviderType == ProviderType.Lob && b.BenefitType == BenefitType.SurvivorPension);
        }
    }
}

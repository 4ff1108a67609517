using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Logic;
using LorroTia.SelneRel.Reporting.Tests;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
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

        [Fact]
        public void PensionFundReportPrintsThePlanTheBvgEditorMade()
        {
            ReportPdf.UseBuiltArchives(GetType());
            var logic = new ProvisionLobReportingLogic();
            var data = new List<ProvisionVariantAndPensionConversionRates> { new ProvisionVariantAndPensionConversionRates(NewMarriedCouple(), null) };

            // The screen's default choice is the first plan of the tree: Hans's. The protocol
            // prints its figures in the current culture.
            var definition = logic.GetReportDefinition(data, new Guid("8DD68CA8-C2B1-4096-8666-A1D11C81DB28"));
            var parameters = ScreenChoices.Defaults(definition, new GeneralReportParameters { Title = "BVG", Language = "de-CH", CreationDate = new DateTime(2026, 3, 1) });
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            string text;
            try
            {
                text = ReportPdf.Text(logic.BuildReport(parameters, definition, data).Report);
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }

            // The editor's plan follows the law: of his 120,000 the salary up to 88,200 less the
            // coordination deduction of 25,725 is insured, the capital at 65 gives 6.8 % as a pension.
            Assert.Contains("Versicherte Person Hans Muster", text);
            Assert.Contains("Versicherter Lohn 62,475 62,475", text);
            Assert.Contains("Hochgerechnetes Altersguthaben 192,640 0 192,640", text);
            Assert.Contains("Altersrenten 13,100 0 13,100", text);
        }

        [Fact]
        public void PensionFundReportPrintsThePlanOfASecondVariant()
        {
            ReportPdf.UseBuiltArchives(GetType());
            var logic = new ProvisionLobReportingLogic();
            var second = NewMarriedCouple();
            second.Family.Name = "Beispiel";
            var data = new List<ProvisionVariantAndPensionConversionRates>
            {
                new ProvisionVariantAndPensionConversionRates(NewMarriedCouple(), null),
                new ProvisionVariantAndPensionConversionRates(second, null)
            };

            // The user picks Hans's plan in the second variant of the tree.
            var definition = logic.GetReportDefinition(data, new Guid("8DD68CA8-C2B1-4096-8666-A1D11C81DB28"));
            var parameters = ScreenChoices.Defaults(definition, new GeneralReportParameters { Title = "BVG", Language = "de-CH", CreationDate = new DateTime(2026, 3, 1) });
            parameters.CustomParameters.Single(p => p.ParameterKey == "Lobplan").ParameterValue = second.ProvisionLeading.LobDetails.LobPlans.Single().Id;
            var text = ReportPdf.Text(logic.BuildReport(parameters, definition, data).Report);

            Assert.Contains("Versicherte Person Hans Beispiel", text);
        }
    }
}

using System;
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.EarnedIncome;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Reporting.Tests;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using Xunit;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Tests
{
    public class OasiDataProcessorTests
    {
        /// <summary>
        /// The processor is found by its full type name. The true flag lets Activator use a
        /// non-public constructor. If the class is renamed or moved, GetType returns null and the
        /// call fails.
        /// </summary>
        private static IReportDataProcessor<IList<ProvisionVariantAndPensionConversionRates>> OasiProcessor() =>
            (IReportDataProcessor<IList<ProvisionVariantAndPensionConversionRates>>)Activator.CreateInstance(
                typeof(ProvisionOasiReportingLogic).Assembly.GetType("LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.ProvisionAnalysisOasiDataProcessor"), true);

        /// <summary>
        /// Each call returns a new variant, so the PDF test can change its copy without affecting
        /// this class.
        /// </summary>
        internal static ProvisionVariant SinglePerson() => new ProvisionVariant
        {
            Id = 3,
            DateOfAnalysis = new DateTime(2024, 1, 1),
            Family = new Family
            {
                Name = "Muster",
                Partnership = PartnershipType.Single,
                PersonLeading = new Person { Id = 1, FirstName = "Hans", DateOfBirth = new DateTime(1975, 6, 15), Gender = GenderType.Male }
            },
            GeneralSettings = new ProvisionGeneralSettings(),
            ProvisionLeading = new Provision
            {
                IsLeading = true,
                GrossIncomeTotal = 100000M,
                EmploymentType = EmploymentType.Employed,
                OasiCalculationMethodType = ProvisionOasiCalculationMethodType.AverageIncome,
                PersonalSettings = new ProvisionPersonalSettings { RetirementNeedsRate = 0.8M }
            }
        };

        [Fact]
        public void OasiReportOfOneVariantIsProtocolXml()
        {
            var processor = OasiProcessor();
            // No pension conversion rates are passed.
            var data = new List<ProvisionVariantAndPensionConversionRates> { new ProvisionVariantAndPensionConversionRates(SinglePerson(), null) };
            processor.PrepareReportParameter(new ReportDefinition(), data);

            // No custom parameters are given; the single variant in the list is the one reported.
            var container = processor.BuildDataContainer(new ReportParameterContainer { GeneralParameters = new GeneralReportParameters { Language = "en-US" } }, data);

            // The report data is a whole XML document, declaration included.
            Assert.StartsWith("<?xml", container.ReportData);
            Assert.Contains("Hans Muster", container.ReportData);
        }

        [Fact]
        public void OasiReportPreparedBeforeAnotherOneIsStillPrinted()
        {
            // The screen prepares the OASI report, then another one, then prints the first; the
            // reporting logic makes a new processor for each step.
            ReportPdf.UseBuiltArchives(GetType());
            var logic = new ProvisionOasiReportingLogic();
            var data = new List<ProvisionVariantAndPensionConversionRates> { new ProvisionVariantAndPensionConversionRates(SinglePerson(), null) };
            var first = logic.GetReportDefinition(data, new Guid("3D8E6B4C-25AD-4C26-9730-956661A197B0"));
            // The second definition is thrown away. Only its side effects matter: the first
            // definition must still print after it.
            logic.GetReportDefinition(data, new Guid("3D8E6B4C-25AD-4C26-9730-956661A197B0"));
            var parameters = ScreenChoices.Defaults(first, new GeneralReportParameters { Title = "AHV", Language = "de-CH", CreationDate = new DateTime(2026, 3, 1) });

            var text = ReportPdf.Text(logic.BuildReport(parameters, first, data).Report);

            Assert.Contains("Hans Muster", text);
            // The printed report's own definition skips the first transformation.
            Assert.True(first.OmitFirstTransformation);
        }
    }
}

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Tests
{
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;

    public class ReportLayoutTests
    {
        [Fact]
        public void SectionFlagIsAddedOnceAndClearedWithEveryCopy()
        {
            var layout = new ReportLayoutItem();
            layout.SetHasTitle(true);
            layout.SetHasTitle(true);
            // Setting the flag twice keeps a single entry.
            Assert.Single(layout.IncludedSectionList);

            // A layout read from settings may hold the same section twice.
            layout.IncludedSectionList.Add(ReportSectionType.Title);
            // Clearing removes every copy of the section, not just the first.
            layout.SetHasTitle(false);

            Assert.False(layout.GetHasTitle());
            Assert.Empty(layout.IncludedSectionList);
        }
    }
}

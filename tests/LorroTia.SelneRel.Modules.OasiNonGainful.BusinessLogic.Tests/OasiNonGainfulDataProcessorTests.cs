using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using Xunit;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Tests
{
    public class OasiNonGainfulDataProcessorTests
    {
        /// <summary>
        /// Internal so that the PDF test can reuse it. A null date of birth makes the variant
        /// incomplete, and an incomplete variant is not offered for selection.
        /// </summary>
        internal static BusinessObjects.OasiNonGainful Variant(int id, DateTime? dateOfBirth) => new BusinessObjects.OasiNonGainful
        {
            Id = id,
            Description = "Variant " + id,
            Year = 2024,
            Partnership = PartnershipType.Single,
            NameLeading = "Anna Muster",
            GenderLeading = GenderType.Female,
            DateOfBirthLeading = dateOfBirth,
            CantonLeading = CantonType.NW,
            Assets = new Collection<OasiNonGainfulAsset> { new OasiNonGainfulAsset { Id = 1, SavingsAccounts = 1000000 } },
            Pensions = new Collection<OasiNonGainfulPension> { new OasiNonGainfulPension { Id = 1, Pensions = 10000 } }
        };

        /// <summary>
        /// The "Variant" parameter carries the id of the variant to calculate, and it has to match
        /// an Id in the data.
        /// </summary>
        private static ReportParameterContainer Select(int id) => new ReportParameterContainer
        {
            GeneralParameters = new GeneralReportParameters { Language = "en-US" },
            CustomParameters = { new CustomReportParameterValue { ParameterKey = "Variant", ParameterValue = id } }
        };

        [Fact]
        public void SelectedVariantIsCalculatedIntoProtocolXml()
        {
            var processor = new OasiNonGainfulDataProcessor();
            var data = new List<BusinessObjects.OasiNonGainful> { Variant(5, new DateTime(1970, 5, 1)) };
            // The definition is empty, so it has no Variant parameter to fill; the test only makes
            // the processor see the data.
            processor.PrepareReportParameter(new ReportDefinition(), data);

            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Amounts are formatted with the current culture. Under en-US the comma groups
            // thousands, which ">2,537.65<" depends on.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            string xml;
            try
            {
                xml = processor.BuildDataContainer(Select(5), data).ReportData;
            }
            finally
            {
                // The culture is restored even on failure, so later tests on this thread keep
                // their own culture.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Contains("Anna Muster", xml);
            // Assets 1,000,000 + 20 x pensions 10,000 give 2,416.80 plus 5 % administration costs.
            Assert.Contains(">2,537.65<", xml);
        }

        [Fact]
        public void OnlyCompleteVariantsAreOfferedForSelection()
        {
            var definition = new ReportDefinition();
            definition.ReportParameter.Add(new CustomReportParameterDefinition { ParameterKey = "Variant" });
            // Variant 6 has no date of birth.
            var data = new List<BusinessObjects.OasiNonGainful> { Variant(5, new DateTime(1970, 5, 1)), Variant(6, null) };

            new OasiNonGainfulDataProcessor().PrepareReportParameter(definition, data);

            // Only variant 5 is listed; the variant without a date of birth is left out.
            Assert.Equal(new object[] { 5 }, definition.ReportParameter.Single().AvailableListObjects.Select(o => o.Value));
        }
    }
}

namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Tests
{
    using LorroTia.SelneRel.Reporting.Tests;

    public class OasiNonGainfulReportPdfTests
    {
        [Fact]
        public void ReportOfTheVariantChosenByDefaultIsPrinted()
        {
            ReportPdf.UseBuiltArchives(GetType());
            var logic = new OasiNonGainfulReportingLogic();
            var data = new List<BusinessObjects.OasiNonGainful> { OasiNonGainfulDataProcessorTests.Variant(5, new DateTime(1970, 5, 1)) };
            var definition = logic.GetReportDefinition(data, new Guid("6A30EAA8-C942-446C-BA0F-EA43B6598FDA"));

            var text = ReportPdf.Text(logic.BuildReport(ScreenChoices.Defaults(definition, new GeneralReportParameters { Title = "AHV-Beiträge", Language = "de-CH", CreationDate = new DateTime(2026, 3, 1) }), definition, data).Report);

            // The screen offers the variants by id and takes the first.
            Assert.Contains("Anna Muster", text);
            Assert.Contains("Calculation year 2024", text);
        }
    }
}

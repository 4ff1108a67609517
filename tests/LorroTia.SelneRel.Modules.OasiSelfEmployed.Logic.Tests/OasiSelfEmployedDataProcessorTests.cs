using System;
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using Xunit;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Tests
{
    public class OasiSelfEmployedDataProcessorTests
    {
        private static ReportParameterContainer SelectVariant(int id) => new ReportParameterContainer
        {
            GeneralParameters = new GeneralReportParameters { Language = "en-US" },
            CustomParameters = { new CustomReportParameterValue { ParameterKey = "Variant", ParameterValue = id } }
        };

        internal static BusinessObjects.OasiSelfEmployed Variant(int year)
        {
            // Id 7 is the id that SelectVariant(7) asks for. RelevantIncome already exists after
            // construction; only its net profit is set.
            var variant = new BusinessObjects.OasiSelfEmployed { Id = 7, Name = "Anna Muster", Year = year, DateOfBirth = new DateTime(1970, 5, 1) };
            variant.RelevantIncome.NetProfit = 80000M;
            return variant;
        }

        [Fact]
        public void SelectedVariantIsCalculatedIntoProtocolXml()
        {
            var data = new List<BusinessObjects.OasiSelfEmployed> { Variant(2024) };

            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under en-US the net profit prints as "80,000", which the assertion below looks for.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            string xml;
            try
            {
                xml = new OasiSelfEmployedDataProcessor().BuildDataContainer(SelectVariant(7), data).ReportData;
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            Assert.Contains("Anna Muster", xml);
            Assert.Contains(">80,000<", xml);
        }

        [Fact]
        public void UnknownVariantGivesEmptyContainer()
        {
            var data = new List<BusinessObjects.OasiSelfEmployed> { Variant(2024) };

            // An id missing from the data gives a container whose ReportData is null, not an
            // exception.
            Assert.Null(new OasiSelfEmployedDataProcessor().BuildDataContainer(SelectVariant(8), data).ReportData);
        }

        [Fact]
        public void YearsBefore2015AreRejected()
        {
            // 2014 fails the validity check, and Calculate throws for it instead of computing.
            Assert.False(OasiSelfEmployedCalculator.IsObjectValid(Variant(2014)));
            Assert.Throws<InvalidOperationException>(() => OasiSelfEmployedCalculator.Calculate(Variant(2014)));
        }
    }
}

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Tests
{
    using LorroTia.SelneRel.Reporting.Tests;

    public class OasiSelfEmployedReportPdfTests
    {
        [Fact]
        public void ReportOfTheVariantChosenByDefaultIsPrinted()
        {
            ReportPdf.UseBuiltArchives(GetType());
            var logic = new OasiSelfEmployedReportingLogic();
            var data = new List<BusinessObjects.OasiSelfEmployed> { OasiSelfEmployedDataProcessorTests.Variant(2024) };
            var definition = logic.GetReportDefinition(data, new Guid("5D089474-87B5-4950-82ED-13D6776A357E"));

            var text = ReportPdf.Text(logic.BuildReport(ScreenChoices.Defaults(definition, new GeneralReportParameters { Title = "AHV-Beiträge", Language = "de-CH", CreationDate = new DateTime(2026, 3, 1) }), definition, data).Report);

            // The screen offers the variants by id and takes the first.
            Assert.Contains("Anna Muster", text);
            Assert.Contains("Calculation year 2024", text);
        }
    }
}

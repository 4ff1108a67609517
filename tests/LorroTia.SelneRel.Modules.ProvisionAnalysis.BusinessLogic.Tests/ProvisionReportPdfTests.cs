using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Reporting.Tests;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using UglyToad.PdfPig;
using Xunit;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Tests
{
    /// <summary>
    /// The provision analysis from its archive's definition, with the screen's default choices, to
    /// PDF: the shipped layout and the German captions.
    /// </summary>
    public class ProvisionReportPdfTests
    {
        [Fact]
        public void ProvisionAnalysisIsPrintedWithTheShippedLayoutAndItsCaptions()
        {
            // The report pool reads the Reports folder beside the test host; the archives the build
            // put beside the tests are copied there.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var built = Path.Combine(AssemblyHelper.GetAssemblyPath(GetType().Assembly), "Reports");
            var reports = Path.Combine(AssemblyHelper.GetStartupPath(), "Reports");
            if (built != reports)
            {
                Directory.CreateDirectory(reports);
                foreach (var archive in Directory.GetFiles(built, "*.trpt")) File.Copy(archive, Path.Combine(reports, Path.GetFileName(archive)), true);
            }

            // A user who has run this version before: no settings upgrade at start, which under
            // Mono would blank every setting, the shipped layouts among them.
            var settings = typeof(ProvisionReportingLogic).Assembly.GetType("LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties.Settings");
            settings.GetProperty("UpgradeRequired").SetValue(settings.GetProperty("Default").GetValue(null), false);

            var logic = new ProvisionReportingLogic();
            var data = new List<ProvisionVariantAndPensionConversionRates> { new ProvisionVariantAndPensionConversionRates(OasiDataProcessorTests.SinglePerson(), null) };
            var definition = logic.GetReportDefinition(data, new Guid("A656BEFD-DC6D-4957-94ED-1B59496FEA36"));
            var parameters = ScreenChoices.Defaults(definition, new GeneralReportParameters { Title = "Vorsorgeanalyse", Language = "de-CH", CreationDate = new DateTime(2026, 3, 1) });

            string text;
            using (var document = PdfDocument.Open(logic.BuildReport(parameters, definition, data).Report))
            {
                text = string.Join("\n", document.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
            }

            // The shipped layout holds title, contents, introduction, basic data and the details;
            // the captions are German like the other report strings.
            // The contents give the page each part starts on.
            Assert.Contains("Inhalt Einleitung 3 Grundlagen 4", text);
            Assert.Contains("Einleitung Sehr geehrter Herr Hans Muster", text);
            Assert.Contains("Grundlagen Personalien Hans Muster", text);
            Assert.Contains("Bedarf bei Pensionierung", text);
        }
    }
}

// The report pool is one per process and scans the Reports folder once; tests that use it run one
// after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace LorroTia.SelneRel.Reporting.Tests
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;
    using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Enums;
    using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Model;
    using LorroTia.SelneRel.Modules.InterestRateCalculator.Logic.Reporting;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
    using LorroTia.SelneRel.Reporting.Definition;
    using LorroTia.SelneRel.Reporting.Engine;
    using LorroTia.SelneRel.ReportingInterfaces.Definition;
    using LorroTia.SelneRel.ReportingInterfaces.Engine;
    using LorroTia.SelneRel.ReportingInterfaces.Parameter;
    using OxyPlot;
    using OxyPlot.Series;
    using UglyToad.PdfPig;
    using Xunit;

    /// <summary>
    /// The pool singleton is reset before and after each test, so no test sees archives another
    /// test scanned.
    /// </summary>
    public sealed class PdfReportEngineTests : IDisposable
    {
        private sealed class TaxProtocol : ProtocolDocument
        {
            public TaxProtocol(GeneralReportParameters parameters) : base(parameters)
            {
            }

            protected override void CreateProtocolDocumentContent()
            {
                var table = Protocol.AddBlock("taxes", TableStyleType.Main).AddRow().AddTable(TableStyleType.Partial, true);
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
                // The amount column has a bottom border here, unlike the same table in
                // ProtocolDocumentTests. Layout with borders is covered by this test.
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.Bold, false, DecimalConverter.CurrentCultureTwoDecimalPlaces, BorderStyleType.Bottom);
                table.AddRowWithDefaultCellStyleCustomStyle(true, RowStyleType.TableHead, "Tax", "Amount");
                table.AddRowWithDefaultCellStyle("Income tax", 1234.5m);

                var chart = Protocol.AddBlock("chart", TableStyleType.Main).AddRow().AddTable(TableStyleType.Main, false);
                chart.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
                // The cell id "curve" must equal the Id of the ReportGraphicData below, so the SVG
                // is placed in this cell.
                chart.AddRow(new List<ProtocolCell> { new ProtocolCell { Id = "curve", Svg = "true" } }, false);
            }
        }

        private static string Text(byte[] pdf)
        {
            using (var document = PdfDocument.Open(pdf))
            {
                // Words are joined by spaces and pages by newlines. Assertions such as "Income tax
                // 1,234.50" rely on this joining.
                return string.Join("\n", document.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
            }
        }

        public PdfReportEngineTests()
        {
            ResetReportPool();
        }

        public void Dispose()
        {
            ResetReportPool();
        }

        /// <summary>
        /// The pool scans the Reports folder on first use; a new one sees the archives written since.
        /// </summary>
        private static void ResetReportPool()
        {
            // This clears the private static "instance" field by reflection. If the type or the
            // field is renamed, GetType or GetField returns null and the reset throws.
            typeof(ReportManager).Assembly.GetType("LorroTia.SelneRel.Reporting.ReportPoolManager")
                .GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }

        [Fact]
        public void ProtocolIsLaidOutAsPdfWithHeaderCellsAndGraphic()
        {
            // en-US is the culture behind the expected "1,234.50".
            var parameters = new GeneralReportParameters { Title = "Income and assets", Subtitle = "Variant 1", Language = "en-US", CreationDate = new DateTime(2026, 3, 1) };
            var plot = new PlotModel { Title = "Progression" };
            plot.Series.Add(new LineSeries { Points = { new DataPoint(0, 0), new DataPoint(100, 20) } });
            var data = new ReportDataContainer
            {
                ReportData = new TaxProtocol(parameters).CreateXmlString(),
                GraphicData = { new ReportGraphicData { Id = "curve", GraphicsData = GraphicsHelper.ConvertGraphicModelToSvgString(plot, 300, 200) } }
            };

            // The data is already protocol XML from CreateXmlString, so the first transformation
            // is skipped and the empty archive needs no stylesheet.
            var result = ReportEngineFactory.Instance.Execute(new ReportingArchive(), new ReportParameterContainer { GeneralParameters = parameters }, data,
                Path.GetTempPath(), new ReportDefinition { OmitFirstTransformation = true });

            Assert.Equal(ReportType.Pdf, result.ReportType);
            var text = Text(result.Report);
            Assert.Contains("Income and assets", text);
            Assert.Contains("Variant 1", text);
            Assert.Contains("Income tax 1,234.50", text);
            // The chart's title is drawn from the SVG text.
            Assert.Contains("Progression", text);
        }

        [Fact]
        public void DataThatIsNoProtocolNeedsTheArchivesTransformation()
        {
            var data = new ReportDataContainer { ReportData = "<SelneRelData><Zinsrechner /></SelneRelData>" };

            // Without OmitFirstTransformation and with no transformation file in the archive, data
            // that is no protocol must raise InvalidDataException.
            Assert.Throws<InvalidDataException>(() => new PdfReportEngine().Execute(new ReportingArchive(), new ReportParameterContainer(), data, null, new ReportDefinition()));
        }

        [Fact]
        public void InterestRateReportIsBuiltFromItsArchiveThroughTheTransformation()
        {
            // The pool keeps its list of archives in the user's local application data. It reads the
            // Reports folder beside the program, which is the test host's when xunit runs without an
            // app domain: the archive the build put beside the tests is copied there.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var built = Path.Combine(AssemblyHelper.GetAssemblyPath(GetType().Assembly), "Reports", "InterestRateCalculator" + TaxReportArchive.DefaultExtension);
            var reports = Path.Combine(AssemblyHelper.GetStartupPath(), "Reports");
            // The copy is needed only when the test assembly's folder is not the startup folder.
            // Overwriting replaces a copy left by an earlier build.
            if (Path.GetDirectoryName(built) != reports)
            {
                Directory.CreateDirectory(reports);
                File.Copy(built, Path.Combine(reports, Path.GetFileName(built)), true);
            }

            var logic = new InterestRateCalculatorReportingLogic();
            // Single requires exactly one archive of this module for the logic's id, so a
            // duplicate copy in Reports fails the test.
            var archive = ReportManager.GetReportFilesList(new Guid("6426C40E-5330-44E2-AFE0-E8CC2C55800F")).Single(a => a.ProcessingLogicId == logic.ReportingLogicId);
            var model = new InterestRateCalculatorModel
            {
                PresentCashValue = 1000M, FutureCashValue = 1102.5M, InterestRate = 0.05M, Duration = 2M,
                SelectedDurationInterestRate = Duration.Year, SelectedPeriodicPayment = PeriodicPayments.Quarterly, SelectedPaymentMethod = PaymentMethod.InAdvance
            };
            var definition = logic.GetReportDefinition(model, archive.ArchiveId);
            var parameters = ScreenChoices.Defaults(definition, new GeneralReportParameters { Title = LanguageHelper.GetText(definition.ReportTitle, "fr"), Language = "fr-CH", CreationDate = DateTime.Today });

            var result = logic.BuildReport(parameters, definition, model);

            var text = Text(result.Report);
            Assert.Contains("Calculateur d'intérêts", text);
            // The processor writes the present value with the opposite sign; the XSLT groups in Swiss style.
            Assert.Contains("-1'000.00", text);
            Assert.Contains("Zinssatz 5.00 %", text);
            Assert.Contains("Einlageperiode vierteljährlich", text);
            Assert.Contains("Zahlung vorschüssig", text);
            Assert.Contains("Zukünftiger Wert 1'102.50", text);
        }

        [Fact]
        public void ChoosingAnyPackedReportShowsItsTitleSubtitleAndDescription()
        {
            ReportPdf.UseBuiltArchives(GetType());
            // The program's reports, each built by a data processor (the pool test's are not).
            var headers = Directory.GetFiles(Path.Combine(AssemblyHelper.GetAssemblyPath(GetType().Assembly), "Reports"), "*" + TaxReportArchive.DefaultExtension)
                .Select(a => new TaxReportArchive(a).Header).Where(h => h.DataProcessorId != Guid.Empty).ToList();
            // Only archives with a data processor are counted. Adding or removing such a report
            // changes 25.
            Assert.Equal(25, headers.Count);
            foreach (var header in headers)
            {
                // The screen lists the module's reports and, on a choice, reads its definition.
                var listed = ReportManager.GetReportFilesList(header.ModuleId).Single(d => d.ArchiveId == header.ReportId);
                // Each of the four languages must give a title, subtitle and description. The
                // message names the archive path and language that failed.
                foreach (var language in new[] { "de-CH", "fr-CH", "it-CH", "en-US" })
                {
                    var (title, subtitle, description) = ScreenChoices.Descriptions(ReportManager.GetReportDefintion(listed.ArchiveId), language);
                    Assert.False(string.IsNullOrWhiteSpace(title) || string.IsNullOrWhiteSpace(subtitle) || string.IsNullOrWhiteSpace(description), $"{listed.ArchivePath} {language}");
                }
            }
        }

        [Fact]
        public void ScreensRemarksDisclaimerLogoAndFooterArePrintedWithTransformedData()
        {
            // The logo is written as a real PNG, so the engine has an image file to embed on page
            // 1.
            var logo = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new System.Drawing.Bitmap(40, 20))
            {
                bitmap.Save(logo, System.Drawing.Imaging.ImageFormat.Png);
            }

            var general = new GeneralReportParameters
            {
                Title = "Zinsen", Language = "de-CH", RemarksTitle = "Hinweis", RemarksText = "Werte gerundet", WithDisclaimer = true,
                DisclaimerText = "Ohne Gewähr", ShowCompanyLogo = true, LogoFileName = logo, ProtocolFooter = "Muster Beratung"
            };
            var data = new ReportDataContainer { ReportData = "<data><row>Zins 5 %</row></data>" };
            var archive = new ReportingArchive();
            // The stylesheet turns the raw data into a protocol and fills the title from the
            // "title" parameter.
            archive.ReportingFiles.Add(new ReportingFile { ReportingFileType = ReportingFileTypes.Transformation, Content = System.Text.Encoding.UTF8.GetBytes(
                "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:param name='title'/><xsl:template match='/'><protocol><header><title><xsl:value-of select='$title'/></title></header>" +
                "<block name='b'><table><row><column><xsl:value-of select='data/row'/></column></row></table></block></protocol></xsl:template></xsl:stylesheet>") });

            var pdf = new PdfReportEngine().Execute(archive, new ReportParameterContainer { GeneralParameters = general }, data, null, new ReportDefinition()).Report;

            var text = Text(pdf);
            // One string checks both content and order: the data row, then the remarks title and
            // text, then the disclaimer.
            Assert.Contains("Zins 5 % Hinweis Werte gerundet Ohne Gewähr", text);
            Assert.Contains("Muster Beratung", text);
            using (var document = PdfDocument.Open(pdf))
            {
                // The logo is the only image expected on the first page.
                Assert.Single(document.GetPage(1).GetImages());
            }
        }
    }
}

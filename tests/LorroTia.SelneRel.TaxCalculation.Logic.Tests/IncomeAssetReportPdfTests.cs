using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.Reporting.Tests;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Progression;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using UglyToad.PdfPig;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Tests
{
    /// <summary>
    /// Income and asset reports from their archives through the report engine to PDF, on the
    /// made-up NW 2024 data of Ennetdorf (see IncomeAssetReportingTests for the tariffs).
    /// </summary>
    public class IncomeAssetReportPdfTests
    {
        public IncomeAssetReportPdfTests()
        {
            CopyArchives();
        }

        internal static void CopyArchives()
        {
            // The report pool keeps its list in the user's local application data and reads the
            // Reports folder beside the program, which is the test host's when xunit runs without
            // an app domain: the archives the build put beside the tests are copied there.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")));
            var built = Path.Combine(AssemblyHelper.GetAssemblyPath(typeof(IncomeAssetReportPdfTests).Assembly), "Reports");
            var reports = Path.Combine(AssemblyHelper.GetStartupPath(), "Reports");
            if (built == reports) return;
            Directory.CreateDirectory(reports);
            foreach (var archive in Directory.GetFiles(built, "*.trpt"))
                File.Copy(archive, Path.Combine(reports, Path.GetFileName(archive)), true);
        }

        [Fact]
        public void VariantComparisonPrintsEachVariantsTotalAndItsDifferenceToTheMainVariant()
        {
            var logic = new IAReportingLogic();
            var archiveId = new Guid("BD4E99EE-BF54-41B3-97BF-ACE6C0D9E178");
            var variants = new List<IncomeVariant> { CreateVariant(1, 85000m), CreateVariant(2, 120000m) };
            var general = new GeneralReportParameters { Title = "Variantenvergleich", Language = "de-CH", CreationDate = DateTime.Today };

            // The screen's default choices: the first variant as the main one, the second beside it.
            var definition = logic.GetReportDefinition(variants, archiveId);
            var text = Text(logic.BuildReport(ScreenChoices.Defaults(definition, general), definition, variants).Report);

            Assert.Contains("Variantenvergleich", text);
            // 120,000: canton 5,200 + municipality 6,240 + church 520 + federal 3,300 + assets 1,725
            // = 16,985, which is 6,880 above the 10,105 of the main variant.
            Assert.Contains("Variant 1 10'105.00 0.00", text);
            Assert.Contains("Variant 2 16'985.00 6'880.00", text);
            Assert.Contains("Einkommenssteuer Gemeinde 6'240.00", text);
        }

        [Fact]
        public void ProgressionPrintsTheIncludedTaxesStepByStep()
        {
            var logic = new IAReportingProgressionLogic();
            var archiveId = new Guid("2B4C2361-4841-4E49-87B6-30665FF22153");
            var parameters = new ReportParameterContainer
            {
                ReportId = archiveId,
                GeneralParameters = new GeneralReportParameters { Title = "Progression", Language = "de-CH", CreationDate = DateTime.Today },
                CustomParameters =
                {
                    new CustomReportParameterValue { ParameterKey = "ProgressionParameter", ProcessingStep = ReportParameterProcessingStepType.PrePhase, ParameterValue = new ProgressionParameter
                    {
                        TaxType = ProgressionTaxType.Income, MinTaxableValue = 0, MaxTaxableValue = 100000, NumSteps = 4, TaxYear = 2024, Canton = CantonType.NW,
                        Municipality = "Ennetdorf", Partnership = PartnershipType.Single, DenominationLeading = DenominationType.Evangelical,
                        IncludedTaxesType = IncludedTaxesType.Canton | IncludedTaxesType.Municipality
                    } },
                    new CustomReportParameterValue { ParameterKey = "ColorPalette", ParameterValue = new ProgressionColorPalette(), ProcessingStep = ReportParameterProcessingStepType.PrePhase }
                }
            };
            var variants = new List<IncomeVariant>();

            var text = Text(logic.BuildReport(parameters, logic.GetReportDefinition(variants, archiveId), variants).Report);

            // 50,000: canton 400 + 800 = 1,200, municipality 120 % of it 1,440, together 2,640, 5.28 %;
            // the federal and church taxes are not included, so they have no column.
            Assert.Contains("Steuerbarer Wert Kanton Gemeinde Total Steuersatz", text);
            Assert.Contains("50'000.00 1'200.00 1'440.00 2'640.00 5.28 %", text);
        }

        private static string Text(byte[] pdf)
        {
            using (var document = PdfDocument.Open(pdf))
            {
                // Words line by line (by baseline), each line from left to right.
                return string.Join("\n", document.GetPages().Select(p => string.Join(" ", p.GetWords()
                    .OrderByDescending(w => Math.Round(w.Letters[0].StartBaseLine.Y)).ThenBy(w => w.BoundingBox.Left).Select(w => w.Text))));
            }
        }

        internal static IncomeVariant CreateVariant(int id, decimal taxableIncome)
        {
            var domicile = new IncomeDomicile
            {
                Id = id, IsMainTaxDomicile = true, StartDate = new DateTime(2024, 1, 1), EndDate = new DateTime(2024, 12, 31),
                DomicileData = new DomicileData { Canton = CantonType.NW, Municipality = "Ennetdorf" },
                TaxableValues = new IncomeTaxableValue { TaxableIncomeCanton = taxableIncome, TaxableIncomeFederation = taxableIncome, TaxableAssets = 300000m }
            };
            return new IncomeVariant
            {
                Id = id, Description = "Variant " + id, Year = 2024,
                Family = new Family
                {
                    Partnership = PartnershipType.Single, Children = new Collection<Child>(),
                    PersonLeading = new Person { Gender = GenderType.Male, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1980, 1, 1) }
                },
                TaxPayerLeading = new IncomeTaxPayer { Id = 1, AssignedPersons = AssignedPersonsType.Leading, Domiciles = new Collection<IncomeDomicile> { domicile } }
            };
        }
    }
}

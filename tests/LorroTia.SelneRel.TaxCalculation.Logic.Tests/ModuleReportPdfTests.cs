using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.Reporting.Tests;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi;
using UglyToad.PdfPig;
using Xunit;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Tests
{
    /// <summary>
    /// One report kind of each module whose reports 002 builds, from its archive's definition with
    /// the screen's default choices to PDF, on the made-up NW 2024 data.
    /// </summary>
    public class ModuleReportPdfTests
    {
        public ModuleReportPdfTests()
        {
            IncomeAssetReportPdfTests.CopyArchives();
        }

        [Fact]
        public void Pillar3aContractsReportPrintsTheContractOnAnA4Page()
        {
            var logic = new Providence3ARoiReportingLogic();
            var income = IncomeAssetReportPdfTests.CreateVariant(1, 85000m);
            // Born 1960, the contract ends at 64 in 2024, the only year of the made-up tax data.
            income.Family.PersonLeading.DateOfBirth = new DateTime(1960, 6, 1);
            var variant = new Providence3ARoiVariant
            {
                Id = 1, Description = "Variante 3a", IncomeVariant = income, IncomeTaxPayer = income.TaxPayerLeading,
                PersonLeading = new Providence3ARoiPerson
                {
                    Id = 1, PersonDescription = "Max", DateOfBirth = new DateTime(1960, 6, 1), Gender = GenderType.Male,
                    Providence3AContracts = new Collection<Providence3ARoiContract>
                    {
                        new Providence3ARoiContract
                        {
                            Id = 1, Description = "Sparkonto", ExpirationAge = 64, YearlyPayment = 7056m, StartingCapital = 10000m,
                            ProductA = new ThirdPillarProduct { ProductType = ThirdPillarProductType.Bank, PillarType = ThirdPillarType.ThirdPillarA, YieldMan = 0.01m, YieldWomen = 0.01m,
                                LocalizedDescriptions = Names("Bankkonto") }
                        }
                    }
                }
            };
            var variants = new List<Providence3ARoiVariant> { variant };

            var text = Render(logic.GetReportDefinition(variants, new Guid("4C0CF92F-15AE-438C-9CC7-BB823108112D")), d => logic.BuildReport(Screen(d), d, variants));

            // The block's number cell keeps to its column instead of running over the block title.
            Assert.Contains("Kantons: Berechnungsgrundlagen Variante 3a", text);
            Assert.Contains("Vertrag 3b Sparkonto", text);
            Assert.Contains("Geburtsdatum (Person 1)", text);
            Assert.Contains("Ablaufjahr 3b 2024", text);
        }

        /// <summary>
        /// The same text under every language the report may ask for (it asks by the UI culture).
        /// </summary>
        private static LocalizableString Names(string text)
        {
            var names = new LocalizableString();
            foreach (var code in new[] { "de-CH", "de", "fr-CH", "it-CH", "en-US", "", System.Globalization.CultureInfo.CurrentUICulture.Name }.Distinct())
                names.LocalizedStrings.Add(new LocalizedString { LanguageCode = code, Text = text });
            return names;
        }

        private static ReportParameterContainer Screen(ReportingInterfaces.Definition.ReportDefinition definition)
        {
            return ScreenChoices.Defaults(definition, new GeneralReportParameters { Title = "Bericht", Language = "de-CH", CreationDate = new DateTime(2026, 3, 1) });
        }

        private static string Render(ReportingInterfaces.Definition.ReportDefinition definition, Func<ReportingInterfaces.Definition.ReportDefinition, ReportingInterfaces.Engine.IReportResult> build)
        {
            var pdf = build(definition).Report;
            using (var document = PdfDocument.Open(pdf))
            {
                return string.Join("\n", document.GetPages().Select(p => string.Join(" ", p.GetWords()
                    .OrderByDescending(w => Math.Round(w.Letters[0].StartBaseLine.Y)).ThenBy(w => w.BoundingBox.Left).Select(w => w.Text))));
            }
        }
    }
}

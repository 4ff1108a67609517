using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ExcelIntegration.Logic;
using LorroTia.SelneRel.Modules.ExcelIntegration.Pool;
using LorroTia.SelneRel.Modules.ExcelIntegration.Session;
using LorroTia.SelneRel.Modules.ExcelLogic.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Addin;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
using Xunit;
using Excel = NetOffice.ExcelApi.Application;

namespace LorroTia.SelneRel.Modules.ExcelLogic.Tests
{
    /// <summary>
    /// The shipped template opened and filled as the program's Excel module (020) does it from an income variant
    /// in the dossier, with the TaxAnalyzer COM add-in connected when Excel starts, as Excel does for the
    /// registered add-in. 020's ExcelFunctions, TaxExcelSession and the income module (022) are WPF classes that
    /// don't run here: their steps are taken through the non-WPF classes they call, in their order.
    /// </summary>
    public class TemplateSessionTests
    {
        private const string ComAddInName = "TaxAnalyzer.AddinModule";

        private static readonly string TemplateFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ExcelTemplates", "TaxOverview.xltx");

        [Fact]
        public void TheTemplateHoldsTheIncomeVariantAndTheAddInTheProgramLanguage()
        {
            var variant = AddIncomeVariantToDossier();
            Action<Excel> connect = application => new AddIn().OnConnection(application);
            Excel.LoadAtStartup.Add(connect);
            try
            {
                using (var session = OpenTemplate())
                {
                    var read = ReadValues(session).ToDictionary(range => range.Name, range => range.Cells.Single().Value);

                    Assert.Equal(new[] { "tw_language", "tw_ia_variant_year", "tw_ia_domicile_canton", "tw_ia_domicile_municipality", "tw_ia_variant_partnership", "tw_ia_taxpayer_denominationLeading", "tw_ia_taxpayer_childrenCount" }, read.Keys);
                    Assert.Equal(new object[] { 2024, "NW", "Seewil", "Marriage", "RomanCatholic", 2 }, read.Values.Skip(1));
                    Assert.Equal(ActiveLanguageConfiguration.GetActiveLanguage().ShortName, LanguageHandler.Instance.UserCultureInfo?.Name);
                }
            }
            finally
            {
                Excel.LoadAtStartup.Remove(connect);
                Repository.Instance.IncomeVariants.RemoveVariant(variant);
            }
        }

        [Fact]
        public void AValueChangedAndSavedInExcelIsSavedInTheDossier()
        {
            var variant = AddIncomeVariantToDossier();
            Excel excel = null;
            Action<Excel> connect = application => new AddIn().OnConnection(excel = application);
            Excel.LoadAtStartup.Add(connect);
            ExcelScenario scenario = null;
            try
            {
                using (var session = OpenTemplate())
                {
                    // TaxExcelSession: the working copy is saved, then saves reach its BeforeSave handler, where
                    // the user saves in SelneRel (SaveAsSelneRelScenario) and Excel's own save is cancelled.
                    session.SaveAs(Path.Combine(Path.GetTempPath(), "TaxOverview.xlsm"));
                    session.BeforeSave += (sender, e) =>
                    {
                        scenario = ExcelDataConverter.ConvertToExcelScenario(ReadValues(session), "Overview", null);
                        Repository.Instance.ExcelScenarios.AddExcelScenario(scenario);
                        session.Saved = true;
                        e.Cancel = true;
                    };

                    // The user changes the municipality in Excel and saves there.
                    var workbook = excel.ActiveWorkbook;
                    workbook.Names["tw_ia_domicile_municipality"].RefersToRange.Value = "Ennetdorf";
                    Assert.False(session.Saved);
                    workbook.Save();

                    Assert.True(session.Saved);
                    Assert.Contains(scenario, Repository.Instance.ExcelScenarios.GetExcelScenarios());
                    var municipality = ExcelDataConverter.ConvertToExcelData(scenario).Single(range => range.Name == "tw_ia_domicile_municipality");
                    Assert.Equal("Ennetdorf", municipality.Cells.Single().Value);
                }
            }
            finally
            {
                Excel.LoadAtStartup.Remove(connect);
                Repository.Instance.IncomeVariants.RemoveVariant(variant);
                if (scenario != null)
                {
                    Repository.Instance.ExcelScenarios.RemoveExcelScenario(scenario);
                }
            }
        }

        /// <summary>
        /// 2024, NW, Seewil, married, two children.
        /// </summary>
        private static IncomeVariant AddIncomeVariantToDossier()
        {
            var variants = Repository.Instance.IncomeVariants;
            var variant = variants.CreateIncomeVariant();
            variant.Year = 2024;
            var domicile = variant.TaxPayerLeading.Domiciles.Single();
            domicile.DomicileData.Canton = CantonType.NW;
            domicile.DomicileData.Municipality = "Seewil";
            variant.Family = new Family
            {
                Partnership = PartnershipType.Marriage,
                Children = new Collection<Child> { new Child { DateOfBirth = new DateTime(2015, 3, 1) }, new Child { DateOfBirth = new DateTime(2018, 6, 1) } },
                PersonLeading = new Person { Gender = GenderType.Male, Denomination = DenominationType.RomanCatholic, DateOfBirth = new DateTime(1980, 1, 1) },
                PersonSecond = new Person { Gender = GenderType.Female, Denomination = DenominationType.Evangelical, DateOfBirth = new DateTime(1982, 1, 1) }
            };
            variants.AddIncomeVariant(variant);
            return variant;
        }

        /// <summary>
        /// ExcelFunctions.OpenTemplate with the template the pool loads from the file: the add-in registered, the
        /// workbook opened (Excel loads the add-in), and filled with the modules' export and the program language
        /// (FillCurrentValues). The income module's export is IALogic's over the dossier's variants.
        /// </summary>
        private static ExcelSession OpenTemplate()
        {
            SkipAddInConfigurationSwitchOnMono();
            Assert.True(ExcelTemplate.TryLoadTemplateFromFile(TemplateFile, out var template));
            Assert.True(ExcelSession.IsAddinEnabled(null, null, null, ComAddInName)
                || (ExcelSession.TryRegisterTaxAnalyzer() && ExcelSession.IsAddinEnabled(null, null, null, ComAddInName)));

            var session = ExcelSession.OpenWorkbook(template.Path, null, null);
            var moduleData = IALogic.GetExportData(Repository.Instance.IncomeVariants.GetIncomeVariants()).ExportEntries
                .Select(p => new ExportObject(p.Key, p.Value)).ToList();
            var namedRanges = ExcelDataConverter.ConvertToExcelData(moduleData);
            foreach (var range in ExcelDataConverter.ConvertToExcelData(new Collection<ExportObject> { LanguageHelper.GetLanguageObject() }))
            {
                namedRanges.Add(range);
            }

            ((AddIn)session.GetComAddIn(ComAddInName)).FillValues(namedRanges.SerializeBinary(), false);
            return session;
        }

        /// <summary>
        /// ExcelFunctions.ReadValues with SelneRelValuesFilter, as TaxExcelSession reads a workbook to save it.
        /// </summary>
        private static ICollection<NamedRange> ReadValues(ExcelSession session)
        {
            return ((AddIn)session.GetComAddIn(ComAddInName)).ReadValues(true).DeserializeBinary<List<NamedRange>>()
                .Where(range => range != null && SelneRelValuesFilter.Instance.DoProcess(range.Name))
                .ToList();
        }

        /// <summary>
        /// The add-in points the AppDomain at its own .config through System.Configuration.ClientConfigPaths,
        /// which Mono lacks; there the step is taken as done (Excel's loader gives the add-in its .config).
        /// </summary>
        private static void SkipAddInConfigurationSwitchOnMono()
        {
            if (Type.GetType("Mono.Runtime") == null)
            {
                return;
            }

            var configuration = typeof(AddIn).Assembly.GetType("LorroTia.SelneRel.TaxAnalyzer.Addin.ConfigurationHandler");
            var handler = configuration.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
            configuration.GetField("initialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, true);
        }
    }
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using LorroTia.SelneRel.TaxAnalyzer.Addin;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Licensing;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using Microsoft.Vbe.Interop.Forms;
using NetOffice.ExcelApi;
using ObroVik.MSO;

namespace TaxAnalyzerExcelHost
{
    /// <summary>
    /// Plays Excel's part for the TaxAnalyzer add-in over the NetOffice stand-in: loads the XLL module (xlAutoOpen)
    /// and the COM add-in (created and connected when Excel starts, then handed the host application), opens a
    /// workbook, calls worksheet functions by their registered names and presses the ribbon's buttons. The made-up
    /// tax data of 018 (canton NW 2024, municipalities Ennetdorf and Seewil) answers the business logic behind the
    /// functions; the functions themselves ask the licence client first, which refuses here, so they answer -999999.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            if (Type.GetType("Mono.Runtime") != null)
            {
                // The modules' constructors point the AppDomain at the add-in's .config through
                // System.Configuration.ClientConfigPaths, which Mono's System.Configuration lacks; Excel's loader
                // gives the add-in its .config as the AppDomain's configuration file already, so here that step
                // is taken as done.
                Console.WriteLine("Mono: the add-in's configuration switch (ClientConfigPaths) is skipped.");
                var configuration = typeof(XLLModule).Assembly.GetType("LorroTia.SelneRel.TaxAnalyzer.Addin.ConfigurationHandler");
                var handler = configuration.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static).GetValue(null);
                configuration.GetField("initialized", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, true);
            }

            Console.WriteLine("Excel loads the XLL module (xlAutoOpen):");
            var functions = new XLLModule().AutoOpen();
            Console.WriteLine("  {0} worksheet functions registered, {1} of them shown", functions.Count, FunctionHandler.Instance.Functions.Count(f => !f.IsHidden));

            Console.WriteLine("Excel starts and connects the COM add-in (OnConnection, then AddinInitialize):");
            Application.LoadAtStartup.Add(application => new AddIn().OnConnection(application));
            var excel = new Application();
            var addIn = (AddIn)excel.COMAddIns["TaxAnalyzer.AddinModule"];
            Console.WriteLine("  COM add-ins: {0}; host application handed over: {1}", string.Join(", ", excel.COMAddIns.Keys), addIn.HostApplication == excel);
            var ribbon = addIn.GetContainer().Components.OfType<OBDELIXRibbonComponent>().ToList();
            Console.WriteLine("  ribbon: {0}", string.Join(" | ", ribbon.OfType<OBDELIXRibbonButton>().Select(b => b.Caption)));

            var workbook = excel.Workbooks.Add();
            Console.WriteLine("A new workbook '{0}' is open.", workbook.Name);

            Console.WriteLine("Worksheet functions by their registered names (licence client refuses):");
            Call(functions, "SteuerbetragEinkommen", "2024", "15", "NW", "Ennetdorf", "2", "85000", "85000", "1", "", "", "", "0", "0", "", "", "0", "", "", "", "");
            Call(functions, "GemeindeExistiert", "2024", "NW", "Seewil");

            Console.WriteLine("Business logic behind them (tax year 2024, canton NW):");
            Income("Ennetdorf, single, Protestant, 85,000", "Ennetdorf", "2", "85000", "1", "0");
            Income("Seewil, married, Roman Catholic, 2 children, 120,000", "Seewil", "1", "120000", "2", "2");
            Console.WriteLine("  {0,-55} canton+municipality {1,10:N2}", "Ennetdorf, single, assets 300,000",
                BusinessLogic.SteuerbetragVermoegen("2024", "6", "NW", "Ennetdorf", "2", "300000", "1", "", "", "", "0", "0", "", "", "0", "", "", "."));

            // Each button's handler asks the user through a WPF dialog or message box on some branch; Mono has no
            // WPF (PresentationFramework), so there the handler cannot start and its steps are run through the
            // add-in's own logic, as the handler runs them.
            Console.WriteLine("Ribbon buttons:");
            Press(addIn, ribbon, "Income and assets", () => VariantHandler.Instance.AddVariant(VariantType.IncomeAsset, string.Empty));
            var sheet = (Worksheet)workbook.ActiveSheet;
            foreach (OLEObject control in sheet.OLEObjectCollection)
            {
                var comboBox = (ComboBoxClass)control.LateBoundProperties["Object"];
                Console.WriteLine("    combo box {0,-22} linked to {1,-22} {2,4} entries, shows '{3}', cell holds '{4}'", control.Name, control.LinkedCell,
                    comboBox.Items.Count, comboBox.Text, workbook.Names[control.LinkedCell].RefersToRange.Value);
            }

            // The user chooses the tax year and canton of the made-up data; the municipality list follows.
            var year = (ComboBoxClass)sheet.OLEObjectCollection.Cast<OLEObject>().First(o => o.Name == "IAYear").LateBoundProperties["Object"];
            var canton = (ComboBoxClass)sheet.OLEObjectCollection.Cast<OLEObject>().First(o => o.Name == "IACanton").LateBoundProperties["Object"];
            year.Text = "2024";
            canton.Text = "NW";
            var municipality = (ComboBoxClass)sheet.OLEObjectCollection.Cast<OLEObject>().First(o => o.Name == "IAMunicipality").LateBoundProperties["Object"];
            Console.WriteLine("    chosen 2024 and NW: municipalities {0}, shows '{1}', cell IAMunicipality holds '{2}'",
                string.Join(", ", municipality.Items), municipality.Text, workbook.Names["IAMunicipality"].RefersToRange.Value);

            Press(addIn, ribbon, "Profit and capital", () => VariantHandler.Instance.AddVariant(VariantType.ProfitCapital, string.Empty));
            Console.WriteLine("    the sheet now holds {0} combo boxes, the workbook {1} names", sheet.OLEObjectCollection.Cast<object>().Count(), workbook.Names.Count);

            // In the dialog the user picks the income tax function and the income and asset variant.
            var incomeTax = FunctionHandler.Instance.Functions.First(f => f.Id == "SteuerbetragEinkommen");
            var variant = VariantHandler.Instance.VariantsOfCurrentWorkbook.First(v => v.VariantType == VariantType.IncomeAsset);
            Press(addIn, ribbon, "Insert function", () => ExcelHandler.Instance.InsertFunction(incomeTax.GetFullFunctionName(variant), true));
            Console.WriteLine("    active cell: {0}", excel.ActiveCell.Formula);

            Press(addIn, ribbon, "Translate template", () =>
            {
                ControlTranslator.Translate(VariantHandler.Instance.VariantsOfCurrentWorkbook.SelectMany(v => v.GetControls()).ToList());
                FunctionTranslator.Translate();
            });

            Console.WriteLine("  Language drop-down: {0}", string.Join(", ", ribbon.OfType<OBDELIXRibbonDropDown>().Single().Items.Select(i => i.Caption)));
            Press(addIn, ribbon, "Language", () => LanguageHandler.Instance.CreatorLanguage = LanguageType.French, 1);
            Console.WriteLine("    creator language now: {0} (Excel is to be restarted)", LanguageHandler.Instance.CreatorLanguage);

            // Converts a workbook made for the old add-in (no variants): its old cell names and its links to the old
            // add-in file are replaced; a workbook without licence properties counts as licensed, so no dialog follows.
            var oldWorkbook = excel.Workbooks.Add();
            var oldSheet = (Worksheet)oldWorkbook.ActiveSheet;
            oldSheet.Cells[2, 2].Name = "tw_Kanton";
            oldSheet.Cells[2, 2].Value = "NW";
            oldSheet.Cells[3, 2].Formula = @"='C:\Vorlagen\TaxAnalyzer.xla'!KantonAusBfs(9901)";
            Console.WriteLine("  '{0}' open: names {1}; B3 {2}", oldWorkbook.Name, string.Join(", ", oldWorkbook.Names.Select(n => n.Name)), oldSheet.Cells[3, 2].Formula);
            Press(addIn, ribbon, "Convert old template", () =>
            {
                ExcelHandler.Instance.RemoveWorkbookGuid(ExcelHandler.Instance.ActiveWorkbook);
                VariantHandler.Instance.MapControls();
                ExcelHandler.Instance.AddNameToCell("tw_language", "tw_language");
                ExcelHandler.Instance.ReplaceOldCellNames();
                ExcelHandler.Instance.ReplaceOldLinks();
                ExcelHandler.Instance.UpdateCombobxLinkedCellValues();
                Console.WriteLine("    template licensed: {0}", LicensingHelper.IsTemplateLicensed(false));
            });
            Console.WriteLine("    names {0}; B3 {1}", string.Join(", ", oldWorkbook.Names.Select(n => n.Name)), oldSheet.Cells[3, 2].Formula);
        }

        private static void Call(IDictionary<string, MethodInfo> functions, string name, params object[] arguments)
            => Console.WriteLine("  ={0}({1}) -> {2}", name, string.Join(";", arguments.TakeWhile(a => !Equals(a, ""))), functions[name].Invoke(null, arguments));

        /// <summary>
        /// Presses the ribbon control with the caption (choosing the item of a drop-down). Where the handler cannot
        /// start for want of WPF, the steps it takes (the user's choice in its dialog made here) are run instead.
        /// </summary>
        private static void Press(AddIn addIn, IList<OBDELIXRibbonComponent> ribbon, string caption, Action withoutDialog, int item = -1)
        {
            try
            {
                addIn.OnRibbonAction(ribbon.First(c => c.Caption == caption && (item < 0 || c is OBDELIXRibbonDropDown)).Id, item);
                Console.WriteLine("  '{0}' done", caption);
            }
            catch (Exception exception) when (exception.GetBaseException() is FileNotFoundException || exception.GetBaseException() is TypeLoadException)
            {
                Console.WriteLine("  '{0}': its handler needs WPF for a dialog on one of its branches ({1}); its steps, run through the add-in's logic:",
                    caption, exception.GetBaseException().GetType().Name);
                withoutDialog();
            }
        }

        private static void Income(string label, string municipality, string civilStatus, string income, string denomination, string children)
        {
            decimal Tax(string taxpayer) => BusinessLogic.SteuerbetragEinkommen("2024", taxpayer, "NW", municipality, civilStatus, income, income,
                denomination, civilStatus == "1" ? denomination : "", "", "", children, "0", "", "", "0", "", "", "", "", ".");

            // Taxpayer flags: 1 federation, 2 canton, 4 municipality, 8 church.
            Console.WriteLine("  {0,-55} federal {1,10:N2}  canton {2,10:N2}  municipality {3,10:N2}  church {4,8:N2}  total {5,10:N2}",
                label, Tax("1"), Tax("2"), Tax("4"), Tax("8"), Tax("15"));
        }
    }
}

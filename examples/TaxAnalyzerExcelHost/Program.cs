using System;
using LorroTia.SelneRel.TaxAnalyzer.Addin;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
using LorroTia.SelneRel.TaxAnalyzer.Logic;

namespace TaxAnalyzerExcelHost
{
    /// <summary>
    /// Calls the add-in's worksheet functions as Excel would, on the made-up tax data of 018 (canton NW 2024,
    /// municipalities Ennetdorf and Seewil). The add-in's own entry points (XLLContainer) ask the licence client
    /// first, which refuses here (no licence is stored), so they answer -999999; the computed values come from
    /// the business logic behind them.
    /// </summary>
    internal static class Program
    {
        private static void Main()
        {
            // The add-in does this when a workbook opens; before it every function answers 0.
            ExcelFreezerState.Instance.Reset();

            Console.WriteLine("Worksheet functions of the add-in (licence client refuses):");
            Console.WriteLine("  =SteuerbetragEinkommen(2024;15;\"NW\";\"Ennetdorf\";2;85000;85000;1) -> {0}",
                XLLModule.XLLContainer.SteuerbetragEinkommen("2024", "15", "NW", "Ennetdorf", "2", "85000", "85000", "1", "", "", "", "0", "0", "", "", "0", "", "", "", ""));
            Console.WriteLine("  =GemeindeExistiert(2024;\"NW\";\"Seewil\") -> {0}", XLLModule.XLLContainer.GemeindeExistiert("2024", "NW", "Seewil"));

            Console.WriteLine("Business logic behind them (tax year 2024, canton NW):");
            Income("Ennetdorf, single, Protestant, 85,000", "Ennetdorf", "2", "85000", "1", "0");
            Income("Seewil, married, Roman Catholic, 2 children, 120,000", "Seewil", "1", "120000", "2", "2");
            Console.WriteLine("  {0,-55} canton+municipality {1,10:N2}", "Ennetdorf, single, assets 300,000",
                BusinessLogic.SteuerbetragVermoegen("2024", "6", "NW", "Ennetdorf", "2", "300000", "1", "", "", "", "0", "0", "", "", "0", "", "", "."));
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

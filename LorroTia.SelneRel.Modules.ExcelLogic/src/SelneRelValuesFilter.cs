using System;

namespace LorroTia.SelneRel.Modules.ExcelLogic
{
    /// <summary>
    /// Keeps only the names SelneRel exchanges with a workbook: those starting with "tw_", "twp_" or "twp0_"
    /// (the prefixes the TaxAnalyzer add-in reads); formatting and other names of the workbook are dropped.
    /// </summary>
    public class SelneRelValuesFilter : IFilter
    {
        private static readonly string[] Prefixes = { "tw_", "twp_", "twp0_" };

        public static SelneRelValuesFilter Instance { get; } = new SelneRelValuesFilter();

        public bool DoProcess(string name)
        {
            return name != null && Array.Exists(Prefixes, prefix => name.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
        }
    }
}

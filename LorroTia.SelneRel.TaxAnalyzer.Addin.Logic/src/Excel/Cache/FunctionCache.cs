using System.Collections.Generic;
using NetOffice.ExcelApi;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel.Cache
{
    /// <summary>
    /// The formulas of the active workbook's worksheets, read once per <see cref="FunctionCacheScope"/> so that
    /// renaming many functions does not read every sheet again.
    /// </summary>
    public class FunctionCache
    {
        private static FunctionCache instance;

        private readonly List<CachedFunction> cachedFunctions = new List<CachedFunction>();

        private FunctionCache()
        {
        }

        public static FunctionCache Instance => instance ?? (instance = new FunctionCache());

        public IEnumerable<CachedFunction> CachedFunctions => cachedFunctions;

        /// <summary>Reads the formula cells of every worksheet of the active workbook.</summary>
        internal void Fill()
        {
            Clear();
            foreach (var item in ExcelHandler.Instance.ActiveWorkbook.Worksheets)
            {
                if (!(item is Worksheet sheet))
                {
                    continue;
                }

                var cached = new CachedFunction(sheet);
                foreach (Range cell in sheet.UsedRange.Cells)
                {
                    if (cell.HasFormula is bool hasFormula && hasFormula)
                    {
                        cached.RangeToFunctions.Add(new RangeToFunction(cell.Address, cell.Formula?.ToString()));
                    }
                }

                cachedFunctions.Add(cached);
            }
        }

        internal void Clear()
        {
            foreach (var cached in cachedFunctions)
            {
                cached.Sheet.Dispose();
            }

            cachedFunctions.Clear();
        }
    }

    /// <summary>The formulas of one worksheet.</summary>
    public class CachedFunction
    {
        public CachedFunction(Worksheet sheet)
        {
            Sheet = sheet;
        }

        public Worksheet Sheet { get; }

        public IList<RangeToFunction> RangeToFunctions { get; } = new List<RangeToFunction>();
    }

    /// <summary>A formula and the address of its cell.</summary>
    public class RangeToFunction
    {
        public RangeToFunction(string address, string formula)
        {
            Address = address;
            Formula = formula ?? string.Empty;
        }

        public string Address { get; }

        public string Formula { get; }
    }
}

/*
 * Rewrites formulas in the open workbook so each hidden custom function is called by the name of
 * its counterpart. For each hidden function it derives a partner id from the creator language and
 * looks that partner up in FunctionHandler. It then asks ExcelHandler to replace the text "Name("
 * with "PartnerName(". All replacements run inside one FunctionCacheScope, which is disposed after
 * the loop.
 */
using System;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel.Cache;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Language
{
    public static class FunctionTranslator
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(FunctionTranslator));

        public static void Translate()
        {
            Logger.DebugFormat("Trying to rename '{0}' functions", FunctionHandler.Instance.Functions.Count);

            using (new FunctionCacheScope())
            {
                //the source for custom functions are always developed in french by default
                bool isFrench = LanguageHandler.Instance.CreatorLanguage == LanguageType.French;

                foreach (var function in FunctionHandler.Instance.Functions.Where(f => f.IsHidden))
                {
                    string equivalentFunctionId = function.Id;

                    if (isFrench)
                    {
                        // With a French creator language the partner id gets "FR" appended, so
                        // "Abc" becomes "AbcFR".
                        equivalentFunctionId += "FR";
                    }
                    else
                    {
                        // Otherwise the last two characters are dropped, so "AbcFR" becomes "Abc".
                        // An id shorter than two characters makes Remove throw.
                        equivalentFunctionId = equivalentFunctionId.Remove(equivalentFunctionId.Length - 2, 2);
                    }

                    // SingleOrDefault throws if two functions share the partner id. A missing
                    // partner is logged and skipped.
                    var equivalentFunction = FunctionHandler.Instance.Functions.SingleOrDefault(f => f.Id == equivalentFunctionId);

                    if (equivalentFunction == null)
                    {
                        Logger.WarnFormat("no quivalent function found for '{0}'", equivalentFunctionId);
                        continue;
                    }

                    // The trailing "(" limits the replacement to text directly followed by a call
                    // parenthesis.
                    string from = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}(", function.Name);
                    string to = string.Format(System.Globalization.CultureInfo.CurrentCulture, "{0}(", equivalentFunction.Name);

                    Logger.DebugFormat("Trying to rename '{0}' to '{1}'", function.Name, equivalentFunction.Name);
                    ExcelHandler.Instance.TryReplaceFunctionName(from, to);
                }
            }
        }
    }
}

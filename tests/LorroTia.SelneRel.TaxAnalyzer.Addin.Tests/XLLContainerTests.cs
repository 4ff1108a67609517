using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
using Xunit;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Tests
{
    /// <summary>
    /// The worksheet functions as Excel calls them: no licence is stored on this machine, so the licence
    /// client refuses the add-in's module and every function answers with its error value.
    /// </summary>
    [Collection(HelpTests.UserSettings)]
    public class XLLContainerTests
    {
        [Fact]
        public void IncomeTaxFunctionGivesZeroWhileFrozenAndTheErrorValueWhenUnlicensed()
        {
            // Until the add-in resets the freezer (on opening a workbook), a function wizard may be open.
            Assert.Equal(0m, IncomeTax());

            ExcelFreezerState.Instance.Reset();

            Assert.Equal(-999999m, IncomeTax());
        }

        private static decimal IncomeTax()
            => XLLModule.XLLContainer.SteuerbetragEinkommen("2024", "15", "NW", "Ennetdorf", "2", "85000", "85000", "1", "", "", "",
                "0", "0", "", "", "0", "", "", "", "");
    }
}

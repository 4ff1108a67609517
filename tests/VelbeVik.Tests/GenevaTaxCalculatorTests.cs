using VelbeVik.Models;
using Xunit;

namespace VelbeVik.Tests
{
    /// <summary>
    /// Geneva on the made-up data of VelbeVik/TaxData: Lacmont has two Protestant parishes,
    /// Lacmont-Nord (asset church rate 10) and Lacmont-Sud (14).
    /// </summary>
    public class GenevaTaxCalculatorTests
    {
        [Fact]
        public void AssetChurchTaxTakesTheRateOfTheParishGiven()
        {
            decimal ParishTax(string parish) => TaxCalculator.Default.TaxesAssets(new TaxesAssetsParams(2024, "GE", "Lacmont", 1,
                EnmTariffIncomeAssets.Normal, 500000m, 0, null, EnmDenomination.Protestant, nameParish: parish)).ParishTaxTotal;

            decimal north = ParishTax("Lacmont-Nord");
            Assert.True(north > 0m);
            Assert.Equal(north * 1.4m, ParishTax("Lacmont-Sud"), 1);
        }
    }
}

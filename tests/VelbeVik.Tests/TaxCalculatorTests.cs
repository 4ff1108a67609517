using System.Linq;
using VelbeVik;
using VelbeVik.Exceptions;
using VelbeVik.Models;
using Xunit;

namespace VelbeVik.Tests
{
    /// <summary>
    /// Income and asset tax through TaxCalculator.Default on the made-up data of VelbeVik/TaxData:
    /// canton NW 2024, municipality Ennetdorf (municipal multiplier 120 %, Protestant church 10 %).
    /// NW income scale: first 10,000 at 0 %, next 20,000 at 2 %, next 30,000 at 4 %, rest at 6 %;
    /// canton multiplier 100 %; married couples pay the rate of half their income; assets 2.5 per mille.
    /// Federal scales: single 30,000 at 0 %, 20,000 at 1 %, 50,000 at 3 %, rest 8 %;
    /// married 50,000 at 0 %, 30,000 at 1.5 %, 40,000 at 3 %, rest 8 %; 250 off per child.
    /// </summary>
    public class TaxCalculatorTests
    {
        [Fact]
        public void SinglePersonPaysIncomeAndAssetTaxOfTheMadeUpTariff()
        {
            var calculator = TaxCalculator.Default;

            // Simple tax on 85,000: 20,000 x 2 % + 30,000 x 4 % + 25,000 x 6 % = 3,100.
            // Canton 3,100 x 100 %, municipality 3,100 x 120 % = 3,720, church 3,100 x 10 % = 310.
            // Federal: 20,000 x 1 % + 35,000 x 3 % = 1,250.
            var income = calculator.TaxesIncome(new TaxesIncomeParams(2024, "NW", "Ennetdorf", 1,
                EnmTariffIncomeAssets.Normal, EnmTariffIncomeAssets.Normal, 85000m, 85000m, 0,
                EnmDenomination.Protestant));

            Assert.Equal(3100m, income.CantonTax);
            Assert.Equal(3720m, income.MunicipalityTax);
            Assert.Equal(310m, income.ParishTaxTotal);
            Assert.Equal(1250m, income.FederalTax);
            Assert.Equal(8380m, income.TaxTotal);

            // Assets 300,000 x 2.5 per mille = 750 for the canton, 900 for the municipality, 75 church.
            var assets = calculator.TaxesAssets(new TaxesAssetsParams(2024, "NW", "Ennetdorf", 1,
                EnmTariffIncomeAssets.Normal, 300000m, 0, null, EnmDenomination.Protestant));

            Assert.Equal(750m, assets.CantonTax);
            Assert.Equal(900m, assets.MunicipalityTax);
            Assert.Equal(75m, assets.ParishTaxTotal);
        }

        [Fact]
        public void MarriedCoupleWithTwoChildrenIsTaxedAtTheRateOfHalfTheIncome()
        {
            var calculator = TaxCalculator.Default;

            // Rate income 120,000 / 2 = 60,000: simple tax 400 + 1,200 = 1,600, i.e. 2.667 %,
            // applied to 120,000 = 3,200. Canton 3,200, municipality 3,840, church 320.
            // Federal married: 30,000 x 1.5 % + 40,000 x 3 % = 1,650, less 2 x 250 = 1,150.
            var income = calculator.TaxesIncome(new TaxesIncomeParams(2024, "NW", "Ennetdorf", 2,
                EnmTariffIncomeAssets.Reduced, EnmTariffIncomeAssets.Reduced, 120000m, 120000m, 0,
                EnmDenomination.Protestant, EnmDenomination.Protestant, numChildren: 2));

            Assert.Equal(3200m, income.CantonTax);
            Assert.Equal(3840m, income.MunicipalityTax);
            Assert.Equal(320m, income.ParishTaxTotal);
            Assert.Equal(1150m, income.FederalTax);
            Assert.Equal(8510m, income.TaxTotal);

            // Assets 500,000 x 2.5 per mille = 1,250 canton, 1,500 municipality, 125 church.
            var assets = calculator.TaxesAssets(new TaxesAssetsParams(2024, "NW", "Ennetdorf", 2,
                EnmTariffIncomeAssets.Reduced, 500000m, 0, null, EnmDenomination.Protestant, EnmDenomination.Protestant,
                numChildren: 2));

            Assert.Equal(1250m, assets.CantonTax);
            Assert.Equal(1500m, assets.MunicipalityTax);
            Assert.Equal(125m, assets.ParishTaxTotal);
        }

        [Fact]
        public void ZipCodeLeadsToItsMunicipalityAndCanton()
        {
            var zipCities = TaxCalculator.Default.GetZipCities(2024);
            Assert.Contains(zipCities, z => z.Zip == 6399 && z.City == "Ennetdorf-Berg" && z.Bfs == 9901 && z.CantonShortName == "NW");

            var location = TaxCalculator.Default.GetCantonMunicipality(2024, 6398);
            Assert.Equal("NW", location.Canton);
            Assert.Equal("Seewil", location.Municipality);
        }

        [Fact]
        public void UnknownMunicipalityIsRejected()
        {
            var exception = Assert.Throws<InvalidMunicipalityException>(() => TaxCalculator.Default.TaxesIncome(
                new TaxesIncomeParams(2024, "NW", "Nirgendwo", 1, EnmTariffIncomeAssets.Normal, EnmTariffIncomeAssets.Normal, 50000m, 50000m, 0)));
            Assert.Equal("Nirgendwo", exception.Municipality);
        }
    }
}

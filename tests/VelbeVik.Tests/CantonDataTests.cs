using System;
using System.Linq;
using VelbeVik;
using VelbeVik.Exceptions;
using VelbeVik.Models;
using Xunit;

namespace VelbeVik.Tests
{
    /// <summary>
    /// Lookups and withholding tax on the made-up data of VelbeVik/TaxData: 26 cantons with an
    /// invented principal town and one more municipality each, valid from 2024 on; withholding tariffs
    /// in Qst/Qst2024-2026.qstx (written by TaxData/qst.py).
    /// </summary>
    public class CantonDataTests
    {
        [Fact]
        public void CantonsTheirMunicipalitiesAndPrincipalTownsComeBackForTheCurrentYear()
        {
            var calculator = TaxCalculator.Default;
            int year = DateTime.Today.Year;

            var cantons = calculator.ListCantonShortname().ToList();
            Assert.Equal(Enum.GetNames(typeof(EnmCanton)).OrderBy(n => n), cantons.OrderBy(n => n));

            Assert.Equal(new[] { "Ennetdorf", "Seewil" }, calculator.CantonMunicipalityList(year, "NW"));
            Assert.Equal("Ennetdorf", calculator.Principal("NW"));
            Assert.All(cantons, canton => Assert.Contains(calculator.Principal(canton), calculator.CantonMunicipalityList(year, canton)));

            // A 3a contract paying out decades later keeps its municipality.
            Assert.Equal("Seewil", calculator.TargetMunicipality(2024, "NW", "Seewil", year + 40));
        }

        [Fact]
        public void WithholdingTaxFindsTheTariffAndTaxesTheWage()
        {
            var calculator = TaxCalculator.Default;

            // Married, one earner, one child, no church tax in the made-up data: tariff B1N, which
            // takes 4 % of a monthly wage between 5,000 and 10,000.
            string tariff = calculator.TaxesWithholdingTariff(2026, "NW", EnmPartnership.Married, 1, EnmDenomination.Protestant,
                false, true, false, false, false);
            Assert.Equal("B1N", tariff);
            Assert.Equal(240m, calculator.TaxesWithholding(2026, "NW", tariff, 6000m));
            Assert.Equal("A0N;B0N;B1N;B2N;C0N;H1N;H2N;E0N;", calculator.TaxesWithholdingTariffList(2026, "NW", -1));
            Assert.True(calculator.TaxesWithholdingAnnualAdjustment(2026, "GE"));
            Assert.Throws<TaxAtSourceIncomeTooHighException>(() => calculator.TaxesWithholding(2026, "NW", tariff, 150000m));

            // Pension capital at source, federal part: 2 % above 25,000 of 200,000.
            var capital = calculator.TaxesProvidenceCapitalTas(new TaxesProvidenceCapitalParams(2024, "NW", 1,
                EnmTariffIncomeAssets.Normal, EnmTariffIncomeAssets.Normal, 200000m, 200000m, 0, false, -1m, -1m, true));
            Assert.Equal(3500m, capital.FederalTax);
        }

        [Fact]
        public void PensionCapitalAtSourceGivesTheTaxOfTheDifferenceAmount()
        {
            var calculator = TaxCalculator.Default;
            TaxesProvidenceCapitalResults Tax(decimal capital, decimal diffAmount) => calculator.TaxesProvidenceCapitalTas(
                new TaxesProvidenceCapitalParams(2024, "NW", 1, EnmTariffIncomeAssets.Normal, EnmTariffIncomeAssets.Normal,
                    capital, capital, diffAmount, false, -1m, -1m, true));

            // A difference of 50,000 on 200,000 costs what 250,000 costs more than 200,000; the
            // federal part alone is 2 % of 50,000 = 1,000.
            decimal expected = Tax(250000m, 0).TaxTotal - Tax(200000m, 0).TaxTotal;
            Assert.True(expected >= 1000m);
            Assert.Equal(expected, Tax(200000m, 50000m).TaxDifference);
        }

        [Fact]
        public void ZipOfACityListedSecondUnderItsZipIsFound()
        {
            // PLZdaten lists Ennetdorf and then Ennetdorf-Berg under 6399.
            Assert.Equal(6399, TaxCalculator.Default.ZipFromCity(2024, "Ennetdorf-Berg"));
            Assert.Equal(-1, TaxCalculator.Default.ZipFromCity(2024, "Nirgendwo"));
        }
    }
}

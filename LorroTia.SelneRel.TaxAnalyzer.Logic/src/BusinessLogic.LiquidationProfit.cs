using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using VelbeVik;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic
{
    /// <summary>
    /// Berechnung Vorsorge
    /// </summary>
    public static partial class BusinessLogic
    {
        /// <summary>
        /// Berechnung Liquidationsgewinn
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer"></param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="betragBund">Steuerbarer Betrag Bund</param>
        /// <param name="betragKtGde">Steuerbarer Betrag Kt/Gde</param>
        /// <param name="konfession1">Konfession des Antragsstellers</param>
        /// <param name="konfession2">Konfession der Partnerin</param>
        /// <param name="kirchgemeinde1">Kirchgemeinde des Antragsstellers</param>
        /// <param name="kirchgemeinde2">Kirchgemeinde der Partnerin</param>
        /// <param name="kinderzahl">Anzahl Kinder</param>
        /// <param name="spezial">ErsatzZinssatz (z.B. °/°°) bzw. Steiuerabzug für BL/BS</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragLiqGewinn(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand,
                                        string betragBund, string betragKtGde, string konfession1, string konfession2, string kirchgemeinde1, string kirchgemeinde2,
                                        string kinderzahl, string spezial, string withTentatives, string decimalSeparator)
        {
            int year = YearConverter.Instance.Convert(steuerjahr);
            int kidsCount = IntegerConverter.Instance.Convert(kinderzahl);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);

            VelbeVik.Models.EnmDenomination denomination1 = DenominationTypeConverter.Instance.Convert(konfession1);
            VelbeVik.Models.EnmDenomination denomination2 = DenominationTypeConverter.Instance.Convert(konfession2);

            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);

            decimal taxableAmountFederal = DecimalConverter.Instance.Convert(betragBund, decimalSeparator);
            decimal taxableAmountCanton = DecimalConverter.Instance.Convert(betragKtGde, decimalSeparator);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);

            // gets partnership
            VelbeVik.Models.EnmPartnership partnership = Compatibility.ZivilstandLogic.GetPartnership(zivilstand, kidsCount);

            // gets person count
            int numberPersons = Compatibility.ZivilstandLogic.GetNumPersons(partnership);

            // gets tariff cantonal / municipal
            EnmTariffIncomeAssets tariffCanton = TaxCalculator.Instance.GetTariffCanton
                     (canton, year, partnership, kidsCount, 0, 0, 0);
            // gets tariff federal
            EnmTariffIncomeAssets tariffFederal = TaxCalculator.Instance.GetTariffFederal
                     (year, partnership, kidsCount, 0, 0, 0);

            // Liquidation gains are passed with the fixed kind ActivityGoodwill. The taxpayer
            // value travels inside the parameters and is also used below to pick which results to
            // add.
            var taxesActiveLogicParams = new TaxesLiquidationBenefitParams(year, EnmTaxKind.LiquidationBenefit, taxpayer, 
                canton, municipality, numberPersons, tariffCanton, tariffFederal, taxableAmountFederal, taxableAmountCanton, 
                denomination1, denomination2, kirchgemeinde1, kirchgemeinde2, kidsCount, spezial, withTentativeTariff, true);

            // Berechnung
            TaxesLiquidationBenefitResults results = TaxCalculator.Instance.TaxesLiquidationBenefit(taxesActiveLogicParams);

            // Resultat
            decimal result = 0;
            // Each flagged level adds its tax amount; with no level flags the result stays 0.
            if (taxpayer.HasFlag(EnmTaxPayee.Federal))
            {
                result += results.FederalTax;
            }
            if (taxpayer.HasFlag(EnmTaxPayee.Canton))
            {
                result += results.CantonTax;
            }
            if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
            {
                result += results.MunicipalityTax;
            }
            if (taxpayer.HasFlag(EnmTaxPayee.Church))
            {
                result += results.ParishTaxTotal;
            }
            return result;
        }
    }
}

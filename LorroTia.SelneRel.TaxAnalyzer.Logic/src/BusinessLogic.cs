/*
 * Computes two kinds of tax on pension capital payouts from string inputs, using the same
 * conversion, tariff lookup and per-level summation as the other tax functions.
 * SteuerbetragVorsorgekapital fills in defaults for gender and payout age, passes both persons'
 * other capital, and lets a berechnung code switch to marginal rates or a tax difference.
 * SteuerbetragVorsorgekapitalQuelle uses a shorter parameter constructor and a separate calculator
 * method, and always returns the sum of the requested levels' taxes. In both, the tariffs are
 * looked up with zero amounts before the parameters are built.
 */
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using System;
using System.Text;
using TaxProvidenceCapitalResults = VelbeVik.TaxesProvidenceCapitalResults;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Enums;
using VelbeVik;
using VelbeVik.Models;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using ZivilstandLogic = LorroTia.SelneRel.TaxAnalyzer.Logic.Compatibility.ZivilstandLogic;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic
{
    /// <summary>
    /// Berechnung Vorsorge
    /// </summary>
    public static partial class BusinessLogic
    {
        /// <summary>
        /// Berechnung Vorsorge
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="betrag">Steuerbarer Betrag</param>
        /// <param name="konfession1">Konfession des Antragsstellers</param>
        /// <param name="konfession2">Konfession der Partnerin</param>
        /// <param name="kirchgemeinde1">Kirchgemeinde des Antragsstellers</param>
        /// <param name="kirchgemeinde2">Kirchgemeinde der Partnerin</param>
        /// <param name="kinderzahl">Anzahl Kinder</param>
        /// <param name="berechnung">Berechnung: 1= Gemeinde Satz in %, 2= Zusätzlicher Betrag</param>
        /// <param name="diffBetrag">Zusätzlicher Betrag</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragVorsorgekapital(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betrag, string konfession1, string konfession2, string kirchgemeinde1, string kirchgemeinde2, string kinderzahl, string auszahlAlter1, string geschlecht1, string kapitalWeitere1, string auszahlAlter2, string geschlecht2, string kapitalWeitere2, string berechnung, string diffBetrag, string withTentatives, string decimalSeparator)
        {
            // No foreign-country check is made. The municipality is converted after canton and
            // year, as required.
            var year = YearConverter.Instance.Convert(steuerjahr);
            var kidsCount = IntegerConverter.Instance.Convert(kinderzahl);
            var canton = CantonConverter.Instance.Convert(kanton);
            var municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);
            EnmDenomination denomination1 = DenominationTypeConverter.Instance.Convert(konfession1);
            EnmDenomination denomination2 = DenominationTypeConverter.Instance.Convert(konfession2);
            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            // A missing gender defaults to "1" for the main person and "2" for the partner, the
            // codes the inline comments label Male and Female.
            if (string.IsNullOrEmpty(geschlecht1)) geschlecht1 = "1"; // Male
            EnmGender gender1 = GenderTypeConverter.Instance.Convert(geschlecht1);
            if (string.IsNullOrEmpty(geschlecht2)) geschlecht2 = "2"; // Female
            EnmGender gender2 = GenderTypeConverter.Instance.Convert(geschlecht2);
            decimal taxableAmount = DecimalConverter.Instance.Convert(betrag, decimalSeparator);
            decimal otherCapital1 = DecimalConverter.Instance.Convert(kapitalWeitere1, decimalSeparator);
            decimal otherCapital2 = DecimalConverter.Instance.Convert(kapitalWeitere2, decimalSeparator);
            // A missing payout age defaults to "65" for each person separately.
            if (string.IsNullOrEmpty(auszahlAlter1)) auszahlAlter1 = "65";
            int age_of_retirement_main = IntegerConverter.Instance.Convert(auszahlAlter1);
            if (string.IsNullOrEmpty(auszahlAlter2)) auszahlAlter2 = "65";
            int age_of_retirement_partner = IntegerConverter.Instance.Convert(auszahlAlter2);
            decimal tentativeAmount = DecimalConverter.Instance.Convert(diffBetrag, decimalSeparator);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);

            // gets partnership
            EnmPartnership partnership = ZivilstandLogic.GetPartnership(zivilstand, kidsCount);

            // gets person count
            int numberPersons = ZivilstandLogic.GetNumPersons(partnership);

            // gets tariff cantonal / municipal
            EnmTariffIncomeAssets tariffCanton = TaxCalculator.Instance.GetTariffCanton
                     (canton, year, partnership, kidsCount, 0, 0, 0);
            // gets tariff federal
            EnmTariffIncomeAssets tariffFederal = TaxCalculator.Instance.GetTariffFederal
                     (year, partnership, kidsCount, 0, 0, 0);

            // The same taxable amount is passed twice, in the positions where the other functions
            // pass a federal and a cantonal amount. The two -1m values are passed where the income
            // path passes rate-determining values, and the payee flags come last.
            var taxesProvidenceCapitalParams = new TaxesProvidenceCapitalParams(year, canton, municipality,
                numberPersons, tariffCanton, tariffFederal, taxableAmount, taxableAmount, denomination1,
                denomination2, kirchgemeinde1, kirchgemeinde2, kidsCount,
                otherCapital1, otherCapital2, age_of_retirement_main, age_of_retirement_partner,
                gender1, gender2, tentativeAmount, withTentativeTariff, -1m, -1m, true, taxpayer); 

            // Berechnung
            TaxProvidenceCapitalResults results = TaxCalculator.Instance.TaxesProvidenceCapital(taxesProvidenceCapitalParams);

            // Resultat
            EnmTaxKind calcKind = EnmTaxKind.Providence;
            // Code "1" returns marginal rates and "2" the tax difference. Every other code, "4"
            // included, returns the sum of the requested levels' taxes, because this function has
            // no unitary branch.
            if (berechnung == "1") // Prozentsatz
            {
                calcKind |= EnmTaxKind.MarginalTaxRate;
            }
            else if (berechnung == "2") // Steuerdifferenz
            {
                calcKind |= EnmTaxKind.TaxDifference;
            }

            decimal result = 0.0m;

            // Marginal rates of all requested levels are summed, federal included.
            if (calcKind.HasFlag(EnmTaxKind.MarginalTaxRate))
            {
                if (taxpayer.HasFlag(EnmTaxPayee.Federal))
                {
                    result += results.FederalMarginalRate;
                }
                if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                {
                    result += results.CantonMarginalRate;
                }
                if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                {
                    result += results.MunicipalityMarginalRate;
                }
                if (taxpayer.HasFlag(EnmTaxPayee.Church))
                {
                    result += results.ParishMarginalRate;
                }

                return result;
            }
            else if (calcKind.HasFlag(EnmTaxKind.TaxDifference))
            {
                // The tax difference is returned without reading the payee flags.
                return results.TaxDifference;
            }
            else
            {
                // Default mode sums the requested taxes, church via ParishTaxTotal. A payee with
                // no known flag returns 0.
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
            }
            return result;
        }

        /// <summary>
        /// Berechnung Vorsorge Quellensteuer
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="betrag">Steuerbarer Betrag</param>
        /// <param name="kinderzahl">Anzahl Kinder</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragVorsorgekapitalQuelle(string steuerjahr, string steuernehmer, string kanton, string zivilstand, string betrag, string kinderzahl, string withTentatives, string decimalSeparator)
        {
            // There is no municipality, confession or parish input, because the withholding
            // variant works at federal, cantonal and level-sum granularity only.
            var year = YearConverter.Instance.Convert(steuerjahr);
            var kidsCount = IntegerConverter.Instance.Convert(kinderzahl);
            var canton = CantonConverter.Instance.Convert(kanton);
            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            decimal taxableAmount = DecimalConverter.Instance.Convert(betrag, decimalSeparator);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);

            // gets partnership
            EnmPartnership partnership = ZivilstandLogic.GetPartnership(zivilstand, kidsCount);

            // gets person count
            int numberPersons = ZivilstandLogic.GetNumPersons(partnership);

            // gets tariff cantonal / municipal
            EnmTariffIncomeAssets tariffCanton = TaxCalculator.Instance.GetTariffCanton
                (canton, year, partnership, kidsCount, 0, 0, 0);
            // gets tariff federal
            EnmTariffIncomeAssets tariffFederal = TaxCalculator.Instance.GetTariffFederal
                (year, partnership, kidsCount, 0, 0, 0);

            // This shorter constructor takes no municipality. The taxable amount appears twice,
            // followed by 0, the tentative flag, two -1m values and true.
            var taxesProvidenceCapitalParams = new TaxesProvidenceCapitalParams(year, canton,
                numberPersons, tariffCanton, tariffFederal, taxableAmount, taxableAmount, 0, withTentativeTariff, -1m, -1m, true); 

            // Berechnung
            TaxProvidenceCapitalResults results = TaxCalculator.Instance.TaxesProvidenceCapitalTas(taxesProvidenceCapitalParams);

            // Resultat
            decimal result = 0;
            // The berechnung switch does not exist here: the function always returns the sum of
            // the requested levels' taxes. For example, Federal plus Canton gives FederalTax +
            // CantonTax.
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

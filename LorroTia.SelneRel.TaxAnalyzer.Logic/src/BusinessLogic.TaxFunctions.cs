/*
 * Wraps the tax calculator in static functions that take every argument as a string and return a
 * decimal, a string, a bool or a list. Most functions follow the same path. A canton field that
 * names a foreign country exits early with a neutral value. Otherwise the strings are converted by
 * singleton converters in a fixed order (year, canton, then the municipality checked against
 * both), a parameter object is built and one TaxCalculator.Instance call is made. The tax-amount
 * functions then add up only the levels whose EnmTaxPayee flags are set, and a berechnung code can
 * switch the output to marginal rates or a tax difference. Company profit and capital taxes share
 * one private routine, and the two AHV/IV non-gainful functions share another that limits
 * contribution months at retirement.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxAnalyzer.Logic.ConverterLogic;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Converter;
using LorroTia.SelneRel.TaxAnalyzer.Logic.Enums;
using Providence.Calculation.Logic;
using VelbeVik;
using VelbeVik.Calculations.OasiNonGainful;
using VelbeVik.Interface;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;
using ZivilstandLogic = LorroTia.SelneRel.TaxAnalyzer.Logic.Compatibility.ZivilstandLogic;

namespace LorroTia.SelneRel.TaxAnalyzer.Logic
{
    /// <summary>
    /// Examples:
    /// - SteuerbetragEinkommen
    /// </summary>
    public static partial class BusinessLogic
    {
        /// <summary>
        /// Repartitionsfaktor
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="landwirtschaft">True (Landwirtschaft)</param>
        /// <returns>Repartitionsfaktor</returns>
        public static decimal RepartitionFactor(string steuerjahr, string kanton, string landwirtschaft)
        {
            // A foreign-country label returns before any conversion, so the calculator never sees
            // a canton code it has no data for. The factor 1 leaves a value unchanged when the
            // caller multiplies by it. The other foreign exits in this class pick their own
            // neutral values: 0 for tax amounts, an empty string for texts, true for the
            // municipality check, false for the rate-reduction test and 1 for the taxable share.
            if (IsForeignCountry(kanton))
            {
                return 1m;
            }

            // The year is converted first because every later lookup is keyed by it.
            // CantonConverter turns the abbreviation into the form the calculator expects, and the
            // agriculture flag chooses which of the canton's repartition factors for that year is
            // returned.
            int year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            bool isAgriculture = BooleanConverter.Instance.Convert(landwirtschaft);

            return TaxCalculator.Instance.RepartitionFactor(year, canton, isAgriculture);
        }

        /// <summary>
        /// Repartitionswert
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="landwirtschaft">True (Landwirtschaft)</param>
        /// <returns>Repartitionsfaktor</returns>
        public static decimal Repartitionswert(string steuerjahr, string kanton, string landwirtschaft)
        {
            // Plain alias. It forwards the raw strings, so the foreign-country check and all
            // conversions run once, inside RepartitionFactor.
            return RepartitionFactor(steuerjahr, kanton, landwirtschaft);
        }

        /// <summary>
        /// Berechnung Einkommenssteuer
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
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
        /// <param name="berechnung">Berechnung: 1= Satz in %, 2= Zusätzlicher Betrag, 4= Einheitssteuer</param>
        /// <param name="diffBetrag">Zusätzlicher Betrag</param>
        /// <param name="spezial">Zusätzliche Parameter</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param>
        /// <param name="satzBestBund">Satzbestimmendes Einkommen Bund</param>
        /// <param name="satzBestKtGde">Satzbestimmendes Einkommen Kt/Gde</param>
        /// <param name="qualBetBund">Qualifizierte Beteiligungen Bund</param>
        /// <param name="qualBetKtGde">Qualifizierte Beteiligungen Kt/Gde</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragEinkommen(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betragBund, string betragKtGde, string konfession1, string konfession2, string kirchgemeinde1, string kirchgemeinde2, string kinderzahl, string berechnung, string diffBetrag, string spezial, string withTentatives, string satzBestBund, string satzBestKtGde, string qualBetBund, string qualBetKtGde, string decimalSeparator)
        {
            // A foreign address gives 0 at once, so summing this function over several rows adds
            // nothing for foreign rows and calls no lookup with an unknown canton.
            if (IsForeignCountry(kanton))
            {
                return 0m;
            }

            // The order of the conversions matters: MunicipalityConverter needs the converted
            // canton and the year, so the municipality name is resolved in that canton's list for
            // that year. Every amount below goes through DecimalConverter with the same
            // decimalSeparator, so one separator must fit all the numeric strings of a call.
            var year = YearConverter.Instance.Convert(steuerjahr);
            var kidsCount = IntegerConverter.Instance.Convert(kinderzahl);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);
            VelbeVik.Models.EnmDenomination denomination1 = DenominationTypeConverter.Instance.Convert(konfession1);
            VelbeVik.Models.EnmDenomination denomination2 = DenominationTypeConverter.Instance.Convert(konfession2);
            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            decimal taxableAmountFederal = DecimalConverter.Instance.Convert(betragBund, decimalSeparator);
            decimal taxableAmountCanton = DecimalConverter.Instance.Convert(betragKtGde, decimalSeparator);
            decimal tentativeAmount = DecimalConverter.Instance.Convert(diffBetrag, decimalSeparator);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);
            decimal rateDeterminingFederal = DecimalConverter.Instance.Convert(satzBestBund, decimalSeparator);
            decimal rateDeterminingCanton = DecimalConverter.Instance.Convert(satzBestKtGde, decimalSeparator);
            decimal qualifiedParticipationFederal = DecimalConverter.Instance.Convert(qualBetBund, decimalSeparator);
            decimal qualifiedParticipationCanton = DecimalConverter.Instance.Convert(qualBetKtGde, decimalSeparator);

            // A non-positive rate-determining income becomes -1, separately for each level. Inputs
            // 0 and -500 therefore both reach the calculator as -1, while a positive value such as
            // 85000 is passed unchanged.
            if (rateDeterminingFederal <= 0)
            {
                rateDeterminingFederal = -1;
            }
            if (rateDeterminingCanton <= 0)
            {
                rateDeterminingCanton = -1;
            }

            // gets partnership
            EnmPartnership partnership = ZivilstandLogic.GetPartnership(zivilstand, kidsCount);

            // gets person count
            int numberPersons = ZivilstandLogic.GetNumPersons(partnership);

            // gets tariff cantonal / municipal
            EnmTariffIncomeAssets tariffCanton = TaxCalculator.Instance.GetTariffCanton
                (canton, year, partnership, kidsCount, 0, taxableAmountCanton, 0);
            // gets tariff federal
            EnmTariffIncomeAssets tariffFederal = TaxCalculator.Instance.GetTariffFederal
                (year, partnership, kidsCount, 0, taxableAmountCanton, 0);

            // The free-form spezial string is not parsed here. It goes to
            // TaxesIncomeAdditionalParams together with the year and canton, so the same text can
            // be read differently for different cantons or years.
            var additionalParams = new TaxesIncomeAdditionalParams(year, canton, spezial);

            // The constructor is positional, so argument order matters: each pair passes the
            // federal value before the cantonal one (taxable amounts, rate-determining amounts,
            // qualified participations). The lone 0 and the trailing true, null and four false
            // literals are fixed for this entry point, and the payee flags come last.
            var taxesIncomeParams = new TaxesIncomeParams(year, canton, municipality, numberPersons,
                tariffCanton, tariffFederal, taxableAmountFederal, taxableAmountCanton, 0,
                denomination1, denomination2, kirchgemeinde1, kirchgemeinde2, kidsCount,
                tentativeAmount, additionalParams, withTentativeTariff,
                rateDeterminingFederal, rateDeterminingCanton,
                qualifiedParticipationFederal, qualifiedParticipationCanton,
                true, null, false, false, false, false, taxpayer);

            // Berechnung
            TaxesIncomeResults results = TaxCalculator.Instance.TaxesIncome(taxesIncomeParams);

            // Resultat
            decimal result = 0;
            // calcKind starts as Income and receives at most one more flag from the code. Codes
            // are compared as exact strings, so "1" selects marginal rates, while " 1" or "01"
            // fall through to the plain tax-amount sum.
            EnmTaxKind calcKind = EnmTaxKind.Income;
            if (berechnung == "1") // Prozentsatz
            {
                calcKind |= EnmTaxKind.MarginalTaxRate;
            }
            else if (berechnung == "2") // Steuerdifferenz
            {
                calcKind |= EnmTaxKind.TaxDifference;
            }
            else if (berechnung == "4") // Einheitssteuer
            {
                // Unitary tax reads the payee with one equality test. Only a value exactly equal
                // to Federal returns FederalTax. Any other value, including Federal combined with
                // Canton, returns CantonUnitaryTax alone.
                if (taxpayer != EnmTaxPayee.Federal)
                {
                    return results.CantonUnitaryTax;
                }
                return results.FederalTax;
            }

            // Marginal-rate mode adds the marginal rate of each requested level. For example,
            // Canton plus Municipality with rates 6.5 and 5.2 returns 11.7, in whatever unit the
            // calculator reports the rates.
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
            // Tax-difference mode returns the calculator's single TaxDifference figure whatever
            // the payee flags are. The flags are not read on this path.
            if (calcKind.HasFlag(EnmTaxKind.TaxDifference))
            {
                return results.TaxDifference;
            }

            // Default mode is reached when berechnung is empty, "3" or any text other than "1",
            // "2" or "4". It adds the taxes of the requested levels, with church tax taken from
            // ParishTaxTotal. A payee value with none of the four flags returns 0.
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

        /// <summary>
        /// Berechnung Vermögenssteuer
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="betrag">Steuerbares Vermögen</param>
        /// <param name="konfession1">Konfession des Antragsstellers</param>
        /// <param name="konfession2">Konfession der Partnerin</param>
        /// <param name="kirchgemeinde1">Kirchgemeinde des Antragsstellers</param>
        /// <param name="kirchgemeinde2">Kirchgemeinde der Partnerin</param>
        /// <param name="kinderzahl">Anzahl Kinder</param>
        /// <param name="berechnung">Berechnung: 1= Satz in %, 2= Zusätzlicher Betrag, 4= Einheitssteuer</param>
        /// <param name="diffBetrag">Zusätzlicher Betrag</param>
        /// <param name="spezial">Zusätzliche Parameter</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param>
        /// <param name="satzBestKtGde">Satzbestimmendes Vermögen Kt/Gde</param>
        /// <param name="qualBetKtGde">Qualifizierte Beteiligungen Kt/Gde</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragVermoegen(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betrag, string konfession1, string konfession2, string kirchgemeinde1, string kirchgemeinde2, string kinderzahl, string berechnung, string diffBetrag, string spezial, string withTentatives, string satzBestKtGde, string qualBetKtGde, string decimalSeparator)
        {
            // Same foreign exit as the income tax. The neutral 0 keeps asset and income results
            // consistent for foreign rows.
            if (IsForeignCountry(kanton))
            {
                return 0m;
            }

            // The asset tax has one taxable amount, not a federal/cantonal pair, because only
            // cantonal, municipal and church levels are calculated below. The conversion order is
            // the same as for income: year and canton before the municipality.
            var year = YearConverter.Instance.Convert(steuerjahr);
            var kidsCount = IntegerConverter.Instance.Convert(kinderzahl);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);
            VelbeVik.Models.EnmDenomination denomination1 = DenominationTypeConverter.Instance.Convert(konfession1);
            VelbeVik.Models.EnmDenomination denomination2 = DenominationTypeConverter.Instance.Convert(konfession2);
            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            decimal taxableAmount = DecimalConverter.Instance.Convert(betrag, decimalSeparator);
            decimal tentativeAmount = DecimalConverter.Instance.Convert(diffBetrag, decimalSeparator);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);
            decimal rateDeterminingCanton = DecimalConverter.Instance.Convert(satzBestKtGde, decimalSeparator);
            decimal qualifiedParticipationCanton = DecimalConverter.Instance.Convert(qualBetKtGde, decimalSeparator);

            // gets partnership
            EnmPartnership partnership = ZivilstandLogic.GetPartnership(zivilstand, kidsCount);

            // gets person count
            int numberPersons = ZivilstandLogic.GetNumPersons(partnership);

            // gets tariff cantonal / municipal
            EnmTariffIncomeAssets tariffCanton = TaxCalculator.Instance.GetTariffCanton
                (canton, year, partnership, kidsCount, 0, 0, 0);

            // The -1 substitution is applied to the cantonal rate-determining value only, since
            // the assets path has no federal one. Here it runs after the tariff lookup, which
            // receives no rate-determining value.
            if (rateDeterminingCanton <= 0)
            {
                rateDeterminingCanton = -1;
            }

            // As for income, spezial is passed through unparsed, wrapped with year and canton, now
            // in TaxesAssetsAdditionalParams.
            var additionalParams = new TaxesAssetsAdditionalParams(year, canton, spezial);

            // Positional constructor with one tariff and one taxable amount. The 0 after
            // taxableAmount, the true and the null are fixed for this entry point, and the payee
            // flags come last.
            var taxesAssetsParams = new TaxesAssetsParams(year, canton, municipality, numberPersons,
                tariffCanton, taxableAmount, 0, additionalParams,
                denomination1, denomination2, kirchgemeinde1, kirchgemeinde2, kidsCount,
                tentativeAmount, withTentativeTariff, rateDeterminingCanton, qualifiedParticipationCanton,
                true, null, taxpayer);

            // Berechnung
            TaxesAssetsResults results = TaxCalculator.Instance.TaxesAssets(taxesAssetsParams);

            // Resultat
            EnmTaxKind calcKind = EnmTaxKind.Asset;
            // The codes are the same as for income. An unmatched code leaves calcKind as plain
            // Asset, which leads to the tax-amount sum below.
            if (berechnung == "1") // Prozentsatz
            {
                calcKind |= EnmTaxKind.MarginalTaxRate;
            }
            else if (berechnung == "2") // Steuerdifferenz
            {
                calcKind |= EnmTaxKind.TaxDifference;
            }
            else if (berechnung == "4") // Einheitssteuer
            {
                // Unitary asset tax returns CantonUnitaryTax for any payee other than exactly
                // Federal. Federal alone returns 0, because no federal figure is read from the
                // asset results.
                if (taxpayer != EnmTaxPayee.Federal)
                {
                    return results.CantonUnitaryTax;
                }
                return 0m;
            }

            decimal result = 0;
            // Marginal rates are summed for canton, municipality and church only. A Federal flag
            // inside a combined payee adds nothing here.
            if (calcKind.HasFlag(EnmTaxKind.MarginalTaxRate))
            {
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
            // Returns the calculator's TaxDifference whatever the payee flags are, as in the
            // income path.
            if (calcKind.HasFlag(EnmTaxKind.TaxDifference))
            {
                return results.TaxDifference;
            }

            // Default sum of the cantonal, municipal and church asset taxes. A Federal-only payee
            // returns 0.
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

        /// <summary>
        /// Zusätzliche Parameter für die Vermögenssteuer als Zeichenkette
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="vermögensertrag">Vermögensertrag</param>
        /// <param name="dividendeQualifiziert">Qualifizierte Dividenden</param>
        /// <param name="einkommenSteuerbar">Steuerbares Einkommen</param>
        /// <param name="einkommenSatzbestimmend">Satzbestimmendes Einkommen</param>
        /// <param name="einkommenNetto">Nettoeinkommen</param>
        /// <param name="sozialabzügeEinkommen">Sozialabzüge Einkommen</param>
        /// <param name="einkommenSteuern">Einkommenssteuern</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Parameterzeichenkette</returns>
        public static string VermoegenSpezial(string steuerjahr, string kanton, string vermögensertrag, string dividendeQualifiziert, string einkommenSteuerbar, string einkommenSatzbestimmend, string einkommenNetto, string sozialabzügeEinkommen, string einkommenSteuern, string decimalSeparator)
        {
            // A foreign canton gives an empty parameter string, the same value that can be passed
            // as spezial to SteuerbetragVermoegen.
            if (IsForeignCountry(kanton))
            {
                return string.Empty;
            }

            // Only year and canton are converted, because the helper formats the string per canton
            // and year. No municipality is involved.
            int year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);

            // Empty inputs become null instead of 0, so the parameter string can tell a missing
            // value from a real zero. For example, vermögensertrag "" gives null, but "0" gives
            // 0m.
            decimal? assetsIncome = string.IsNullOrEmpty(vermögensertrag)
                ? default(decimal?) : DecimalConverter.Instance.Convert(vermögensertrag, decimalSeparator);
            decimal? qualifiedDividends = string.IsNullOrEmpty(dividendeQualifiziert)
                ? default(decimal?) : DecimalConverter.Instance.Convert(dividendeQualifiziert, decimalSeparator);
            decimal? taxableIncome = string.IsNullOrEmpty(einkommenSteuerbar)
                ? default(decimal?) : DecimalConverter.Instance.Convert(einkommenSteuerbar, decimalSeparator);
            decimal? rateDeterminingIncome = string.IsNullOrEmpty(einkommenSatzbestimmend)
                ? default(decimal?) : DecimalConverter.Instance.Convert(einkommenSatzbestimmend, decimalSeparator);
            decimal? netIncome = string.IsNullOrEmpty(einkommenNetto)
                ? default(decimal?) : DecimalConverter.Instance.Convert(einkommenNetto, decimalSeparator);
            decimal? socialDeductions = string.IsNullOrEmpty(sozialabzügeEinkommen)
                ? default(decimal?) : DecimalConverter.Instance.Convert(sozialabzügeEinkommen, decimalSeparator);
            decimal? incomeTaxes = string.IsNullOrEmpty(einkommenSteuern)
                ? default(decimal?) : DecimalConverter.Instance.Convert(einkommenSteuern, decimalSeparator);

            // The formatting of the string is left to TaxesAssetsAdditionalParams. Keeping this
            // function and the consumer of spezial on the same type keeps the string and the
            // consumer in step.
            return TaxesAssetsAdditionalParams.GetAdditionalParamString(year, canton, assetsIncome, qualifiedDividends,
                taxableIncome, rateDeterminingIncome, netIncome, socialDeductions, incomeTaxes);
        }

        /// <summary>
        /// Gemeinde über BfsNr ermitteln
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="bfsNr">BfsNr</param>
        /// <returns>Name der Gemeinde</returns>
        public static string GemeindeAusBfs(string steuerjahr, string bfsNr)
        {
            // The BFS number is read as a short. The lookup is keyed by year, because the
            // municipality behind a number is resolved for that specific year.
            int year = YearConverter.Instance.Convert(steuerjahr);
            short fsoNumber = ShortConverter.Instance.Convert(bfsNr);

            // The null-conditional returns null when no municipality matches the number in that
            // year, instead of throwing.
            return TaxCalculator.Instance.GetCantonMunicipalityFromFsoNumber(year, fsoNumber)?.Municipality;
        }

        /// <summary>
        /// Kanton über BfsNr ermitteln
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="bfsNr">BfsNr</param>
        /// <returns>Kuerzel Kanton</returns>
        public static string KantonAusBfs(string steuerjahr, string bfsNr)
        {
            // Same lookup as GemeindeAusBfs, but the canton abbreviation of the match is returned.
            int year = YearConverter.Instance.Convert(steuerjahr);
            short fsoNumber = ShortConverter.Instance.Convert(bfsNr);

            // Returns null when the number has no match in that year.
            return TaxCalculator.Instance.GetCantonMunicipalityFromFsoNumber(year, fsoNumber)?.Canton;
        }

        /// <summary>
        /// Prüft, ob die Gemeinde existiert
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <returns>Gemeinde existiert</returns>
        public static bool GemeindeExistiert(string steuerjahr, string kanton, string gemeinde)
        {
            // Foreign entries count as existing, so validation does not reject a row that the tax
            // functions already handle with neutral values.
            if (IsForeignCountry(kanton))
            {
                return true;
            }

            // The municipality name is passed unconverted, so the calculator checks the text
            // exactly as entered, against the converted canton and year.
            int year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);

            return TaxCalculator.Instance.MunicipalityExists(year, canton, gemeinde);
        }

        /// <summary>
        /// Steuersatzberechnung
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="bereich">Natürliche oder juristische Personen</param>
        /// <param name="gruppe">Gruppe</param>
        /// <param name="bezeichnung">Eingabebeschriftung</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="konfession">Konfession</param>
        /// <param name="kirchgde">Kirchgemeinde</param>
        /// <returns>Steuersatz</returns>
        public static decimal SteuerParameter(string steuerjahr, string kanton, string bereich,string gruppe, string bezeichnung, string gemeinde, string konfession, string kirchgde)
        {
            // This function has no foreign-country check. A foreign label reaches CantonConverter
            // directly.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);

            // bereich selects the data range, such as natural or legal persons, in which gruppe
            // and bezeichnung are looked up.
            EnmDataRange range = EnmDataRangeConverter.Instance.Convert(bereich);

            VelbeVik.Models.EnmDenomination denomination = DenominationTypeConverter.Instance.Convert(konfession);
            
            // The calculator returns the parameter as text, and gruppe and bezeichnung are passed
            // unchanged as lookup keys.
            string result = TaxCalculator.Instance.TaxesParameter(year, canton, range, gruppe, bezeichnung, municipality, 
                        denomination, kirchgde);

            // The text is parsed with the invariant converter instead of DecimalConverter, because
            // the value comes from the calculator and not from the user, and this function takes
            // no separator argument.
            return InvariantDecimalConverter.Instance.Convert(result);
        }

        /// <summary>
        /// Abzug für Nachzahlung oder Alleinerziehung
        /// </summary>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="abzugArt">Art</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="beitraegeS23">S</param>
        /// <param name="kinderzahl">Kinderzahl</param>
        /// <param name="nettolohn1">Nettolohn B1</param>
        /// <param name="nettolohn2">Nettolohn B2</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="spezial">ErsatzZinssatz (z.B. °/°°) bzw. Steiuerabzug für BL/BS</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Abzug in CHF</returns>
        public static decimal AbzugEinkommenVermoegen(string kanton, string abzugArt,string zivilstand, string beitraegeS23, string kinderzahl, string nettolohn1, string nettolohn2, string steuerjahr, string spezial, string decimalSeparator)
        {
            // Foreign exit with 0, so no deduction is added for foreign rows.
            if (IsForeignCountry(kanton))
            {
                return 0m;
            }

            // A blank child count is replaced by "0" before conversion, so an empty cell counts as
            // no children.
            if (string.IsNullOrWhiteSpace(kinderzahl)) kinderzahl = "0";

            int year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            // Calling ToString with a culture on a string returns the same string, so this
            // converts kinderzahl as given.
            int kidsCount = IntegerConverter.Instance.Convert(kinderzahl.ToString(CultureInfo.InvariantCulture));
            // The partnership comes from the marital status together with the number of children,
            // so the same status can map to a different EnmPartnership when children are present.
            EnmPartnership partnership = ZivilstandLogic.GetPartnership(zivilstand, kidsCount);

            // beitraegeS23 is read as an EnmWithSecondPillar value and abzugArt as an
            // EnmDeductionKind value. The deduction kind decides which deduction the calculator
            // computes.
            EnmWithSecondPillar withPillar2 = WithSecondPillarTypeConverter.Instance.Convert(beitraegeS23);
            EnmDeductionKind kind = EnmDeductionKindConverter.Instance.Convert(abzugArt);

            // Both net salaries are parsed with the caller's separator. For a single person the
            // second salary may be empty and is converted like any other string.
            decimal netIncome1 = DecimalConverter.Instance.Convert(nettolohn1, decimalSeparator);
            decimal netIncome2 = DecimalConverter.Instance.Convert(nettolohn2, decimalSeparator);

            // spezial is passed as text. The false flag and EnmTargetPerson.Person1 are fixed for
            // this entry point.
            return TaxCalculator.Instance.DeductionIncomeAssets(year, canton, kind, partnership, withPillar2, kidsCount, netIncome1,
                netIncome2, spezial, false, EnmTargetPerson.Person1);
        }

        /// <summary>
        /// Höhe des Abzugs für Bescheidene Renter
        /// </summary>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="kinderzahl">Kinderzahl</param>
        /// <param name="einkommenTotal">Bruttoeinkommen Partner 1 in CHF</param>
        /// <param name="einkommenRein">Reinvermögen in CHF</param>
        /// <param name="einkommenSteuerbar">Steuerbares Einkommen in CHF</param>
        /// <param name="vermoegenSteuerbar">Steuerbares Vermögen in CHF</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="anzAhvivRentner">Bescheidene Renter</param>
        /// /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Abzug</returns>
        public static decimal AbzugBescheidenRentner(string steuerjahr, string kanton, string zivilstand, string kinderzahl, string einkommenTotal, string einkommenRein, string einkommenSteuerbar, string vermoegenSteuerbar, string anzAhvivRentner, string decimalSeparator)
        {
            // Foreign exit with 0, so no deduction is added for foreign rows.
            if (IsForeignCountry(kanton))
            {
                return 0m;
            }

            // Same blank-to-"0" default for the child count as in AbzugEinkommenVermoegen.
            if (string.IsNullOrWhiteSpace(kinderzahl)) kinderzahl = "0";

            int year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            int kidsCount = IntegerConverter.Instance.Convert(kinderzahl.ToString(CultureInfo.InvariantCulture));
            EnmPartnership partnership = ZivilstandLogic.GetPartnership(zivilstand, kidsCount);

            // The four amounts are parsed with the caller's separator and passed in this order:
            // total income, net income, taxable income, taxable assets.
            decimal incomeTotal = DecimalConverter.Instance.Convert(einkommenTotal, decimalSeparator);
            decimal netIncome = DecimalConverter.Instance.Convert(einkommenRein, decimalSeparator);
            decimal taxedIncome = DecimalConverter.Instance.Convert(einkommenSteuerbar, decimalSeparator);
            decimal taxedAssets = DecimalConverter.Instance.Convert(vermoegenSteuerbar, decimalSeparator);
            // The number of pensioners is converted like the child count, but without the
            // blank-to-"0" default.
            int ahvivs = IntegerConverter.Instance.Convert(anzAhvivRentner.ToString(CultureInfo.InvariantCulture));

            // The calculator receives partnership and children together with all four amounts and
            // the pensioner count, and returns the deduction in one call.
            return TaxCalculator.Instance.DeductionModestIncomesPensioners(year, canton, partnership,
                kidsCount, incomeTotal, netIncome, taxedIncome, taxedAssets, ahvivs);
        }

        /// <summary>
        /// Steuerfreibetrag Erbschaft
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton der Gemeinde</param>
        /// <param name="empfaenger">Verwandtschaftsgrad</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param> 
        /// <returns>Steuerfreibetrag</returns>
        public static decimal FreibetragErbschaft(string steuerjahr, string steuernehmer, string kanton, string empfaenger, string withTentatives)
        {
            // This function has no foreign-country check. The exemption depends on the canton and
            // on the degree of relationship converted from empfaenger.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            EnmDegreeOfRelationship targetperson = BeneficiaryTypeConverter.Instance.Convert(empfaenger);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);

            // Berechnung
            var result = TaxCalculator.Instance.ExemptionGiftHeritage(year, taxpayer, canton, targetperson, false, withTentativeTariff);

            // The exemption for inheritance and gift comes from the same calculator method. Here
            // its gift flag is false.
            return result;
        }

        /// <summary>
        /// Steuerfreibetrag Schenkung
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton der Gemeinde</param>
        /// <param name="empfaenger">Verwandtschaftsgrad</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param>
        /// <returns>Steuerfreibetrag</returns>
        public static decimal FreibetragSchenkung(string steuerjahr, string steuernehmer, string kanton, string empfaenger, string withTentatives)
        {
            // Same conversions as FreibetragErbschaft.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            EnmDegreeOfRelationship targetperson = BeneficiaryTypeConverter.Instance.Convert(empfaenger);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);

            // Berechnung
            var result = TaxCalculator.Instance.ExemptionGiftHeritage(year, taxpayer, canton, targetperson, true, withTentativeTariff);

            // Differs from FreibetragErbschaft only in the true gift flag passed to
            // ExemptionGiftHeritage.
            return result;
        }

        /// <summary>
        /// Berechnung Erbschaftssteuer
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton der Gemeinde</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="empfaenger">Verwandtschaftsgrad</param>
        /// <param name="betragBrutto">Bruttovermögensanfall</param>
        /// <param name="betragNetto">Vorabzug</param>
        /// <param name="nachlassTotal">Nachlassvermögen</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param> 
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragErbschaft(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string empfaenger, string betragBrutto, string betragNetto, string nachlassTotal, string withTentatives, string decimalSeparator)
        {
            // An inheritance sets two flags: Heritage selects the cantonal and municipal
            // inheritance taxes and EstateOfInheritance adds the canton's estate tax.
            // nachlassTotal supplies the total estate.
            return SteuerbetragErbschaftSchenkung(
                EnmTaxKind.EstateOfInheritance | EnmTaxKind.Heritage,
                steuerjahr, steuernehmer, kanton, gemeinde, empfaenger, betragBrutto, betragNetto, nachlassTotal, withTentatives, decimalSeparator);
        }

        /// <summary>
        /// Berechnung Schenkungssteuer
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton der Gemeinde</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="empfaenger">Verwandtschaftsgrad</param>
        /// <param name="betragBrutto">Bruttovermögensanfall</param>
        /// <param name="betragNetto">Vorabzug</param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param> 
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragSchenkung(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string empfaenger, string betragBrutto, string betragNetto, string withTentatives, string decimalSeparator)
        {
            // A gift sets only the Gift flag, and the total estate is fixed to "0" because a gift
            // has no estate.
            return SteuerbetragErbschaftSchenkung(
                EnmTaxKind.Gift,
                steuerjahr, steuernehmer, kanton, gemeinde, empfaenger, betragBrutto, betragNetto, "0", withTentatives, decimalSeparator);
        }

        private static decimal SteuerbetragErbschaftSchenkung(EnmTaxKind taxKind, string steuerjahr, string steuernehmer, string kanton, string gemeinde, string empfaenger, string betragBrutto, string betragNetto, string nachlassTotal, string withTentatives, string decimalSeparator)
        {
            // No foreign-country check is made here. Canton, municipality, payee and relationship
            // are converted in the usual order.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);
            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            EnmDegreeOfRelationship targetperson = BeneficiaryTypeConverter.Instance.Convert(empfaenger);
            decimal taxableAmount = DecimalConverter.Instance.Convert(betragBrutto, decimalSeparator);
            // An empty betragNetto gives null instead of 0, so the calculator can tell that no
            // prior deduction was given. "0" gives an explicit zero.
            decimal? deductibleAmount = null;
            if (!string.IsNullOrEmpty(betragNetto))
            {
                deductibleAmount = DecimalConverter.Instance.Convert(betragNetto, decimalSeparator);
            }
            // For a gift this parses the "0" supplied by SteuerbetragSchenkung, so totalAmount is
            // 0.
            decimal totalAmount = DecimalConverter.Instance.Convert(nachlassTotal, decimalSeparator);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);

            // The gift flag in the parameters comes from taxKind, so one constructor serves both
            // taxes. The null in third-to-last position is fixed for both.
            var taxesGiftHeritageParams = new TaxesGiftHeritageParams(year, canton, municipality,
                targetperson, taxableAmount, deductibleAmount,
                null, taxKind.HasFlag(EnmTaxKind.Gift), totalAmount,
                withTentativeTariff);

            // Berechnung
            TaxesGiftHeritageResults results = TaxCalculator.Instance.TaxesGiftHeritage(taxesGiftHeritageParams);

            // Ergebnis
            decimal result = 0;
            // Heritage and gift both return the cantonal and municipal amounts of the requested
            // levels. Church and Federal flags are not read for these taxes.
            if (taxKind.HasFlag(EnmTaxKind.Heritage) || taxKind.HasFlag(EnmTaxKind.Gift))
            {
                if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                {
                    result += results.CantonTax;
                }
                if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                {
                    result += results.MunicipalityTax;
                }
            }
            // The estate tax is added only for an inheritance and only when Canton is requested.
            // For example, Canton plus Municipality gives CantonTax + MunicipalityTax +
            // CantonInheritanceTax, while a gift gives only the first two.
            if (taxKind.HasFlag(EnmTaxKind.EstateOfInheritance) && taxpayer.HasFlag(EnmTaxPayee.Canton))
            {
                result += results.CantonInheritanceTax;
            }
            // Returns 0 when the payee has neither Canton nor Municipality.
            return result;
        }

        /// <summary>
        /// Berechnung Steuerbetrag Grundstückgewinn
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton der Gemeinde</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="kaufdatum">Erwerbsdatum</param>
        /// <param name="verkaufsdatum">Datum der Errichtung</param>
        /// <param name="nettogewinn">Nettogewinn</param>
        /// <param name="kaufpreis">Erwerbspreis</param>
        /// <param name="wertverm">Wertvermerhrende Aufwendungen</param>
        /// <param name="ohneZuschlag">True (ohne Zuschlag bei weniger als 5 Jahren)</param>
        /// <param name="konfession1">Konfession</param>
        /// <param name="kirchgemeinde">Kirchgemeinde</param>
        /// <param name="juristischePerson">True (wenn juristische Person)</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragGrundstückgewinn(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string kaufdatum, string verkaufsdatum, string nettogewinn, string kaufpreis, string wertverm, string ohneZuschlag, string konfession1, string kirchgemeinde, string juristischePerson, string decimalSeparator)
        {
            // No foreign-country check is made here. The municipality is again resolved with the
            // converted canton and the year.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);
            
            VelbeVik.Models.EnmDenomination denomination1 = DenominationTypeConverter.Instance.Convert(konfession1);
            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            // Both dates go through DateTimeConverter. They bound the holding period, which the
            // calculator uses in the call that follows.
            var perioddatefrom = DateTimeConverter.Instance.Convert(kaufdatum);
            var perioddateto = DateTimeConverter.Instance.Convert(verkaufsdatum);
            // The net gain, purchase price and value-increasing expenses are parsed with the
            // caller's separator.
            decimal assets = DecimalConverter.Instance.Convert(nettogewinn, decimalSeparator);
            decimal purchasePrice = DecimalConverter.Instance.Convert(kaufpreis, decimalSeparator);
            decimal additionalExpenses = DecimalConverter.Instance.Convert(wertverm, decimalSeparator);
            // withoutSurcharge removes the surcharge for a short holding period, and isLegalBody
            // switches to the legal-person calculation.
            bool withoutSurcharge = BooleanConverter.Instance.Convert(ohneZuschlag);
            bool isLegalBody = BooleanConverter.Instance.Convert(juristischePerson);

            // Anzahl Besitzesjahre
            decimal ownershipYears = TaxCalculator.Instance.RealEstateGainTaxable(year, canton, perioddatefrom, perioddateto, assets, withoutSurcharge, false);

            // The value from RealEstateGainTaxable is passed twice, in the two positions after the
            // dates. The 0 before the denomination is fixed.
            var taxesRealEstateGainParams = new TaxesRealEstateGainParams(year, canton, municipality, perioddatefrom, perioddateto, ownershipYears, ownershipYears,  
                purchasePrice, additionalExpenses, withoutSurcharge, 0, denomination1, kirchgemeinde, isLegalBody);

            // Berechnung
            TaxesRealEstateGainResults results = TaxCalculator.Instance.TaxesRealEstateGain(taxesRealEstateGainParams);  
            
            // Ergebnis
            decimal result = 0;
            // Canton, municipality and church taxes are summed as requested. There is no federal
            // part, so a Federal-only payee returns 0.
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

        /// <summary>
        /// Steuersatz für die Gemeindeebene ermitteln
        /// </summary>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>       
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="jp">True (natürliche Person), False (juristische Person)</param> 
        /// <returns>Satz für Gemeinde</returns>
        public static string SteuersatzGemeinde(string kanton, string gemeinde, string steuerjahr, string jp)
        {
            // A foreign canton returns an empty string instead of a coefficient text.
            if (IsForeignCountry(kanton))
            {
                return string.Empty;
            }

            // The coefficient depends on the municipality, so the usual conversion order applies.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);
            bool isLegalBody = BooleanConverter.Instance.Convert(jp);

            // The coefficient is returned as text, exactly as the calculator formats it. jp
            // selects the coefficient for legal persons or for natural persons.
            string result = TaxCalculator.Instance.MunicipalityCoefficientText(year, canton, municipality, isLegalBody);

            return result;
        }

        /// <summary>
        /// Steuersatz für Kirchenebene ermitteln
        /// </summary>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="konfession">Konfession</param>
        /// <param name="kirchgemeinde">Name der Kirchgemeinde</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="jp">True (natürliche Person), False (juristische Person)</param> 
        /// <returns>Satz für Kirche</returns>
        public static string SteuersatzKirche(string kanton, string gemeinde, string konfession, string kirchgemeinde, string steuerjahr, string jp)
        {
            // Foreign exit with an empty string, as for the municipal coefficient.
            if (IsForeignCountry(kanton))
            {
                return string.Empty;
            }

            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);
            VelbeVik.Models.EnmDenomination denomination1 = DenominationTypeConverter.Instance.Convert(konfession);
            bool isLegalBody = BooleanConverter.Instance.Convert(jp);

            // Both the confession and the parish name take part in the lookup. The parish name is
            // passed as entered.
            string result = TaxCalculator.Instance.ParishCoefficientText(year, canton, municipality, denomination1, kirchgemeinde, isLegalBody);

            // A null from the calculator is turned into an empty string, so callers never receive
            // null from this function.
            if (string.IsNullOrEmpty(result))
            {
                return string.Empty;
            }
            return result;
        }

        /// <summary>
        /// Steuersatz für Kantonale Ebene ermitteln
        /// </summary>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="jp">True (natürliche Person), False (juristische Person)</param> 
        /// <returns>Satz für Kanton</returns>
        public static string SteuersatzKanton(string kanton, string steuerjahr, string jp)
        {
            // Foreign exit with an empty string.
            if (IsForeignCountry(kanton))
            {
                return string.Empty;
            }

            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            bool isLegalBody = BooleanConverter.Instance.Convert(jp);

            // The cantonal coefficient needs no municipality, only year, canton and the
            // legal-person switch.
            var result = TaxCalculator.Instance.CantonCoefficientText(year, canton, isLegalBody);

            return result;
        }

        /// <summary>
        /// Berechnung Steuerrabatt für Genf
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="zweitverdiener">Name der Gemeinde</param>
        /// <param name="charge">Anzahl Kinder</param>
        /// <param name="demicharge">Anzahl Halbwaisen</param>
        /// <param name="fraisDeGarde">Halbwaisen 25-27 über 14 RJ (Ganzjahr, Ausbildung)</param>
        /// <param name="ahvRenteFaktor">Anteil Einkommen AHV/IV Rente</param>
        /// <param name="uebrigeEinkommen">Anteil Einkommen übrige DBA-Einkommen</param>           
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerrabatt</returns>
        public static decimal SteuerrabattGe(string steuerjahr, string zivilstand, string zweitverdiener, string charge, string demicharge, string fraisDeGarde, string ahvRenteFaktor, string uebrigeEinkommen, string decimalSeparator)
        {
            
            // Only the year is converted as a date value. This function has no canton argument and
            // no foreign check.
            int year = YearConverter.Instance.Convert(steuerjahr);

            // The variable names stand as written: charge is stored as halfOrphanCount and
            // demicharge as orphanCount. Their sum is used only to build the partnership.
            int halfOrphanCount = IntegerConverter.Instance.Convert(charge);
            int orphanCount = IntegerConverter.Instance.Convert(demicharge);

            // Partnership and person count are derived in one expression, with charge plus
            // demicharge as the child number.
            int numPersons = ZivilstandLogic.GetNumPersons(ZivilstandLogic.GetPartnership(zivilstand, halfOrphanCount + orphanCount));

            // charge and demicharge are converted a second time, into an int and a short, for the
            // rebate call. The int is cast to short when passed.
            int ownCharge = IntegerConverter.Instance.Convert(charge);
            short ownDemiCharge = ShortConverter.Instance.Convert(demicharge);
            // Only the sign of this amount is used: any positive value becomes true in the rebate
            // call, and 0 or less becomes false.
            decimal fraisDeGardeAmount = DecimalConverter.Instance.Convert(fraisDeGarde, decimalSeparator);
            // Second earner's income, the AHV pension share and the other income are parsed with
            // the caller's separator.
            decimal secondSalary = DecimalConverter.Instance.Convert(zweitverdiener, decimalSeparator);
            decimal otherRevenuesAmount = DecimalConverter.Instance.Convert(uebrigeEinkommen, decimalSeparator);
            decimal ahvRenteFactor = DecimalConverter.Instance.Convert(ahvRenteFaktor, decimalSeparator);

            // Berechnung
            return TaxCalculator.Instance.TaxRebateGe(year, numPersons, secondSalary, (short)ownCharge, ownDemiCharge, fraisDeGardeAmount > 0, ahvRenteFactor, otherRevenuesAmount);
        }

        /// <summary>
        /// Berechnung Steuerbetrag Gewinn
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="berechnung">Berechnung: 1= Gemeinde Satz in %, 2= Zusätzlicher Betrag</param>
        /// <param name="steuernehmer"></param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="gesellschaftsform"></param>
        /// <param name="gewinnBund"></param>
        /// <param name="gewinnKtGde"></param>
        /// <param name="gewinnRegulaer"></param>
        /// <param name="gewinnSodersatz"></param>
        /// <param name="kapital"></param>
        /// <param name="beteiligungsabzugBund"></param>
        /// <param name="beteiligungsabzugKtGde"></param>
        /// <param name="beteiligungsabzugKapital"></param>
        /// <param name="spezial"></param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param>
        /// <param name="satzBestGewinnBund"></param>
        /// <param name="satzBestGewinnKtGde"></param>
        /// <param name="satzBestGewinnRegulaer"></param>
        /// <param name="satzBestKapital"></param>
        /// <param name="periode"></param>
        /// <param name="wertLiegenschaften"></param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragGewinn(string steuerjahr, string berechnung, string steuernehmer, string kanton, string gemeinde, string gesellschaftsform,
                                string gewinnBund, string gewinnKtGde, string gewinnRegulaer, string gewinnSodersatz, string kapital,
                                string beteiligungsabzugBund, string beteiligungsabzugKtGde, string beteiligungsabzugKapital,
                                string spezial, string withTentatives,
                                string satzBestGewinnBund, string satzBestGewinnKtGde, string satzBestGewinnRegulaer,
                                string satzBestKapital, string periode, string wertLiegenschaften, string decimalSeparator)
        {
            // Foreign exit with 0 before the bitmask is decoded.
            if (IsForeignCountry(kanton))
            {
                return 0m;
            }

            // The base flag marks profit tax, and the numeric code adds up to four more flags, one
            // per bit.
            EnmTaxKindLegal calcKindLegal = EnmTaxKindLegal.Profits;
            var calcKind = IntegerConverter.Instance.Convert(berechnung);
            // Each bit is tested on its own, so codes combine. For example, "5" sets bits 0x1 and
            // 0x4 and gives ProfitRecapture plus TaxCantonMunCurPeriod, and "0" keeps plain
            // Profits.
            if ((calcKind & 0x1) != 0)
            {
                calcKindLegal |= EnmTaxKindLegal.ProfitRecapture;
            }
            if ((calcKind & 0x2) != 0)
            {
                calcKindLegal |= EnmTaxKindLegal.LandValueIncrement;
            }
            if ((calcKind & 0x4) != 0)
            {
                calcKindLegal |= EnmTaxKindLegal.TaxCantonMunCurPeriod;
            }
            if ((calcKind & 0x8) != 0)
            {
                calcKindLegal |= EnmTaxKindLegal.TaxFixedRate;
            }

            // The shared routine receives "0" as the difference amount, so the tentative amount is
            // always zero from this entry point.
            return SteuerbetragUnternehmen(steuerjahr, calcKindLegal,
                steuernehmer, kanton, gemeinde, gesellschaftsform,
                gewinnBund, gewinnKtGde, gewinnRegulaer, gewinnSodersatz, kapital,
                beteiligungsabzugBund, beteiligungsabzugKtGde, beteiligungsabzugKapital, 
                "0", spezial, withTentatives, 
                satzBestGewinnBund, satzBestGewinnKtGde, satzBestGewinnRegulaer, satzBestKapital, periode, 
                wertLiegenschaften, decimalSeparator);
        }

        /// <summary>
        /// Berechnung Steuerbetrag Kapital
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="berechnung">Berechnung: 1= Gemeinde Satz in %, 2= Zusätzlicher Betrag</param>
        /// <param name="steuernehmer"></param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="gesellschaftsform"></param>
        /// <param name="gewinnBund"></param>
        /// <param name="gewinnKtGde"></param>
        /// <param name="gewinnRegulaer"></param>
        /// <param name="gewinnSodersatz"></param>
        /// <param name="kapital"></param>
        /// <param name="beteiligungsabzugBund"></param>
        /// <param name="beteiligungsabzugKtGde"></param>
        /// <param name="beteiligungsabzugKapital"></param>
        /// <param name="spezial"></param>
        /// <param name="withTentatives">Bei True werden Tarifstufen angezeigt, bei False werden keine angegeben.</param>
        /// <param name="satzBestGewinnBund"></param>
        /// <param name="satzBestGewinnKtGde"></param>
        /// <param name="satzBestGewinnRegulaer"></param>
        /// <param name="satzBestKapital"></param>
        /// <param name="periode"></param>
        /// <param name="wertLiegenschaften"></param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragKapital(string steuerjahr, string berechnung, string steuernehmer, string kanton, string gemeinde, string gesellschaftsform,
                                string gewinnBund, string gewinnKtGde, string gewinnRegulaer, string gewinnSodersatz, string kapital,
                                string beteiligungsabzugBund, string beteiligungsabzugKtGde, string beteiligungsabzugKapital,
                                string spezial, string withTentatives,
                                string satzBestGewinnBund, string satzBestGewinnKtGde, string satzBestGewinnRegulaer,
                                string satzBestKapital, string periode, string wertLiegenschaften, string decimalSeparator)
        {
            // Same foreign exit as the profit tax.
            if (IsForeignCountry(kanton))
            {
                return 0m;
            }

            // Same bit decoding as SteuerbetragGewinn, but starting from Capital, so the routine
            // reads the capital branch of the results.
            EnmTaxKindLegal calcKindLegal = EnmTaxKindLegal.Capital;
            var calcKind = IntegerConverter.Instance.Convert(berechnung);
            if ((calcKind & 0x1) != 0)
            {
                calcKindLegal |= EnmTaxKindLegal.ProfitRecapture;
            }
            if ((calcKind & 0x2) != 0)
            {
                calcKindLegal |= EnmTaxKindLegal.LandValueIncrement;
            }
            if ((calcKind & 0x4) != 0)
            {
                calcKindLegal |= EnmTaxKindLegal.TaxCantonMunCurPeriod;
            }
            if ((calcKind & 0x8) != 0)
            {
                calcKindLegal |= EnmTaxKindLegal.TaxFixedRate;
            }

            // Same arguments as the profit entry point, including the fixed "0" difference amount.
            // Only the starting flag differs.
            return SteuerbetragUnternehmen(steuerjahr, calcKindLegal,
                steuernehmer, kanton, gemeinde, gesellschaftsform,
                gewinnBund, gewinnKtGde, gewinnRegulaer, gewinnSodersatz, kapital,
                beteiligungsabzugBund, beteiligungsabzugKtGde, beteiligungsabzugKapital, 
                "0", spezial, withTentatives,
                satzBestGewinnBund, satzBestGewinnKtGde, satzBestGewinnRegulaer, satzBestKapital, periode, 
                wertLiegenschaften, decimalSeparator);
        }

        /// <summary>
        /// Letze Publikation von SelneRel Data
        /// </summary>
        /// <returns>Versionsinformation</returns>
        public static string VersionInfoDll()
        {
            // Version text reported by the calculator for its data release, as opposed to the
            // assembly version below.
            return TaxCalculator.Instance.GetVersionInfo();
        }

        /// <summary>
        /// Letze Publikation von SelneRel Data
        /// </summary>
        /// <returns>Versionsinformation</returns>
        public static string VersionInfo()
        {
            // Version of the assembly that contains BusinessLogic, formatted by Version.ToString.
            return typeof(BusinessLogic).Assembly.GetName().Version.ToString();
        }

        /// <summary>
        /// Version SelneRel Data
        /// </summary>
        /// <returns>Versionsinformation</returns>
        public static string DataVersion()
        {
            // Data version from the calculator, converted to text with ToString.
            return TaxCalculator.Instance.GetDataVersion().ToString();
        }

        /// <summary>
        /// Berechnung AHV-IV Nichterwerbstätige
        /// </summary>
        /// <param name="berechnung">Resultat (0 = Massgebend, 1 = Obligatorisch, 2 = Vermögen, 3 = Rente, 4 = Redugierter Beitrag FAK, 5 = Reduzierter Beitrag FAK)</param>
        /// <param name="vermoegen">Vermögen</param>
        /// <param name="renten">Renten</param>
        /// <param name="geschlecht">Geschlecht bei Einzel, Geschlecht Hauptperson</param>
        /// <param name="geburtsdatum">Geburtsdatum bei Einzel, Geburtsdatum Hauptperson</param>
        /// <param name="geburtsdatumPartner">Geburtsdatum bei Einzel keins, Geburtsdatum Partner</param>
        /// <param name="zivilstand">Zivilstand, Ledig = Einzel, Verheiratet = Ehepaar</param>
        /// <param name="beitragAusErwerb">Beitrag aus Erwerbstätigkeit (Bei Einzel, bei Ehe mangels Partner 0)</param>
        /// <param name="beitragAusErwerbPartner">Beitrag aus Erwerbstätigkeit Partner</param>
        /// <param name="vollErwerbstaetig">Vollerwerbstätigkeit, Mindestbeitragsdauer bis Ende Beitragsdauer</param>
        /// <param name="jahr">Berechnungsjahr Mindestbeitragsdauer, keines oder unter 2012 immer 0.50</param>
        /// <param name="beitragsdauerMonate">Aktuelle Zählung Beitragsdauer bis 31.12</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns></returns>
        public static decimal AhvNichterwerbstaetig(string berechnung, string vermoegen, string renten, string geschlecht, string geburtsdatum, string geburtsdatumPartner, string zivilstand, 
            string beitragAusErwerb, string beitragAusErwerbPartner, string vollErwerbstaetig, string jahr, string beitragsdauerMonate, string decimalSeparator)
        {
            // The main person's gender decides the partner's gender. The partner becomes Female
            // when the main person is Male, and Male in every other case.
            EnmGender gender = GenderTypeConverter.Instance.Convert(geschlecht);
            // The converter turns the enum back into its display string, because
            // AhvIvNichterwerbstaetig expects genders as strings.
            string genderPartner = GenderTypeConverter.Instance.Convert(GenderType.Male);
            if (gender == EnmGender.Male)
            {
                genderPartner = GenderTypeConverter.Instance.Convert(GenderType.Female);
            }
            
            // This single-person form reuses the two-person routine. The same full-employment flag
            // and contribution months are given to both persons, and both cantons are empty
            // strings.
            return AhvIvNichterwerbstaetig(berechnung, vermoegen, renten, geschlecht, genderPartner, geburtsdatum, geburtsdatumPartner,
                zivilstand, beitragAusErwerb, beitragAusErwerbPartner, vollErwerbstaetig, vollErwerbstaetig, jahr,
                beitragsdauerMonate, beitragsdauerMonate, string.Empty, string.Empty, decimalSeparator);
        }

        /// <summary>
        /// Berechnung AHV-IV Nichterwerbstätige
        /// </summary>
        /// <param name="berechnung">Resultat (0 = Vermögen,1 = Renten,2 = Massgebend,3 = Obligatorisch)</param>
        /// <param name="vermoegen">Vermögen</param>
        /// <param name="renten">Renten</param>
        /// <param name="geschlecht">Geschlecht bei Einzel, Geschlecht Hauptperson</param>
        /// <param name="geschlechtPartner">Geschlecht Partner</param>
        /// <param name="geburtsdatum">Geburtsdatum bei Einzel keins, Geburtsdatum Hauptperson</param>
        /// <param name="geburtsdatumPartner">Geburtsdatum Partner</param>
        /// <param name="zivilstand">Zivilstand, Ledig = Einzel, Verheiratet = Ehepaar</param>
        /// <param name="beitragAusErwerb">Beitrag aus Erwerbstätigkeit (Bei Einzel, bei Ehe mangels Partner 0)</param>
        /// <param name="beitragAusErwerbPartner">Beitrag aus Erwerbstätigkeit Partner</param>
        /// <param name="vollErwerbstaetig">Vollerwerbstätigkeit, Mindestbeitragsdauer bis Ende Beitragsdauer</param>
        /// <param name="vollErwerbstaetigPartner">Vollerwerbstätigkeit Partner</param>
        /// <param name="jahr">Berechnungsjahr Mindestbeitragsdauer, keines oder unter 2012 immer 0.50</param>
        /// <param name="beitragsdauerMonate">Aktuelle Zählung Beitragsdauer bis 31.12</param>
        /// <param name="beitragsdauerMonatePartner">Aktuelle Zählung Beitragsdauer bis 31.12 Partner</param>
        /// <param name="kanton">Kanton Hauptperson</param>
        /// <param name="kantonPartner">Kanton Partner</param>
        /// <param name="decimalSeparator">>Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Entsprechend Berechnung</returns>
        public static decimal AhvIvNichterwerbstaetig(string berechnung, string vermoegen, string renten, string geschlecht, string geschlechtPartner, string geburtsdatum, string geburtsdatumPartner,
            string zivilstand, string beitragAusErwerb, string beitragAusErwerbPartner, string vollErwerbstaetig, string vollErwerbstaetigPartner, string jahr,
            string beitragsdauerMonate, string beitragsdauerMonatePartner,
            string kanton, string kantonPartner, string decimalSeparator)
        {
            // A blank year falls back to the current calendar year from the system clock, so the
            // same call can give different results in different years.
            if (string.IsNullOrWhiteSpace(jahr))
            {
                jahr = DateTime.Now.Year.ToString(CultureInfo.InvariantCulture);
            }

            // The year is converted after the fallback, so YearConverter always receives a
            // non-blank string.
            int year = YearConverter.Instance.Convert(jahr);

            // Children do not matter for these contributions, so 0 is passed as the child count.
            EnmPartnership partnership = ZivilstandLogic.GetPartnership(zivilstand, 0);
            EnmGender gender = GenderTypeConverter.Instance.Convert(geschlecht);
            EnmGender partnerGender = GenderTypeConverter.Instance.Convert(geschlechtPartner);

            // result is a selector code, not an amount. It is read only in the switch at the end.
            int result = IntegerConverter.Instance.Convert(berechnung);
            decimal assets = DecimalConverter.Instance.Convert(vermoegen, decimalSeparator);
            decimal pensions = DecimalConverter.Instance.Convert(renten, decimalSeparator);
            decimal contributionEmployment = DecimalConverter.Instance.Convert(beitragAusErwerb, decimalSeparator);
            decimal contributionEmploymentPartner = DecimalConverter.Instance.Convert(beitragAusErwerbPartner, decimalSeparator);
            int contributionMonths = IntegerConverter.Instance.Convert(beitragsdauerMonate);
            int contributionMonthsPartner = IntegerConverter.Instance.Convert(beitragsdauerMonatePartner);
            bool fullyEmployed = BooleanConverter.Instance.Convert(vollErwerbstaetig);
            bool fullyEmployedPartner = BooleanConverter.Instance.Convert(vollErwerbstaetigPartner);
            
            // Both birth dates are converted even for a single person, because the partner's
            // retirement date is also computed below.
            DateTime dateOfBirth = DateTimeConverter.Instance.Convert(geburtsdatum);
            DateTime dateOfBirthPartner = DateTimeConverter.Instance.Convert(geburtsdatumPartner);

            // For married and registered partners, assets and pensions are halved, and the same
            // half goes to both persons. For example, assets of 800000 give 400000 each.
            if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
            {
                assets = assets / 2;
                pensions = pensions / 2;
            }

            // One day is subtracted from the retirement date to get the last day before
            // retirement, which decides how many months of the year still count.
            DateTime retirement = RetirementDateLogic.GetOasiRetirementDate(
                gender == EnmGender.Male
                    ? GenderType.Male
                    : GenderType.Female, dateOfBirth, year).AddDays(-1);
            // The entered contribution months are limited to the months before retirement. If the
            // day before retirement falls in April of the analysed year, 12 entered months are
            // reduced to 4.
            int maxContributionMonths = GetMaxContributionsMonths(year, retirement);
            contributionMonths = Math.Min(contributionMonths, maxContributionMonths);

            // The partner gets the same calculation, with the partner's gender and birth date.
            DateTime retirementPartner = RetirementDateLogic.GetOasiRetirementDate(
                partnerGender == EnmGender.Male
                    ? GenderType.Male
                    : GenderType.Female, dateOfBirthPartner, year).AddDays(-1);
            int maxContributionMonthsPartner = GetMaxContributionsMonths(year, retirementPartner);
            contributionMonthsPartner = Math.Min(contributionMonthsPartner, maxContributionMonthsPartner);

            // The leading person's parameters. Widowed amounts and months and the administration
            // cost rate are fixed at 0.
            OasiNonGainfulPersonParams mainPerson = new OasiNonGainfulPersonParams()
            {
                RelevantAssets = assets,
                RelevantAssetsWidowed = 0,
                RelevantPensions = pensions,
                RelevantPensionsWidowed = 0,
                Gender = gender,
                DateOfBirth = dateOfBirth,
                ContributionEmployment = contributionEmployment,
                IsFullyEmployed = fullyEmployed,
                ContributionMonths = contributionMonths,
                ContributionMonthsWidowed = 0,
                AdministrationCostRate = 0,
                ShortNameCanton = kanton,
            };
            // The partner receives the same relevant assets and pensions as the main person, which
            // for couples means the halved values.
            OasiNonGainfulPersonParams partner = new OasiNonGainfulPersonParams()
            {
                RelevantAssets = assets,
                RelevantAssetsWidowed = 0,
                RelevantPensions = pensions,
                RelevantPensionsWidowed = 0,
                Gender = partnerGender,
                DateOfBirth = dateOfBirthPartner,
                ContributionEmployment = contributionEmploymentPartner,
                IsFullyEmployed = fullyEmployedPartner,
                ContributionMonths = contributionMonthsPartner,
                ContributionMonthsWidowed = 0,
                AdministrationCostRate = 0,
                ShortNameCanton = kantonPartner,
            };
            // Both persons always go into the calculation. The partnership decides how the
            // calculator treats the second one.
            OasiNonGainfulParams param = new OasiNonGainfulParams()
            {
                YearOfAnalyse = year,
                Partnership = partnership,
                PersonLeadingParams = mainPerson,
                PersonSecondParams = partner
            };
            OasiNonGainfulResult calcResult = TaxCalculator.Instance.OasiNonGainful(param);
            // Only the leading person's result is returned, picked by the selector code. Any code
            // outside 0 to 5 returns NetContribution, the same as code 3.
            switch (result)
            {
                case 0:
                    return calcResult.PersonLeadingResult.RelevantAmount;
                case 1:
                    return calcResult.PersonLeadingResult.MandatoryContribution;
                case 2:
                    return calcResult.PersonLeadingResult.EligibleContribution;
                case 3:
                    return calcResult.PersonLeadingResult.NetContribution;
                case 4:
                    // The family compensation fund values are nullable, and a missing value is
                    // returned as 0.
                    return calcResult.PersonLeadingResult.FamilyCompensationFundContributionResult.ContributionNonGainfulRate ?? 0;
                case 5:
                    return calcResult.PersonLeadingResult.FamilyCompensationFundContributionResult.ContributionNonGainfulAmount ?? 0;
                default:
                    return calcResult.PersonLeadingResult.NetContribution;
            }
        }

        /// <summary>
        /// Gives the number of months of the analysed year that can count before retirement: 0 if
        /// retirement was in an earlier year, 12 if it is in a later year.
        /// </summary>
        private static int GetMaxContributionsMonths(int year, DateTime retirementDate)
        {
            int maxMonths = 12;

            // The date passed in is already the day before retirement. For example, retirement on
            // the first of May gives an April date in the same year, so 4 months count.
            if (year > retirementDate.Year)
            {
                maxMonths = 0;
            }
            else if (year == retirementDate.Year)
            {
                maxMonths = retirementDate.Month;
            }

            return maxMonths;
        }

        /// <summary>
        /// Bedingung für die Teilbesteuerung von Beteiligungen
        /// </summary>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <returns>Bedingung</returns>
        public static string BedingungTeilbestBeteiligung(string kanton, string steuerjahr)
        {
            // A foreign canton returns an empty condition text.
            if (IsForeignCountry(kanton))
            {
                return string.Empty;
            }

            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);

            // The condition text comes from the calculator for canton and year.
            return TaxCalculator.Instance.QualParticipationCondition(year, canton);
        }

        /// <summary>
        /// Satzreduktion für qualifizierte Beteiligungen
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <param name="vermoegenssteuer">True (Vermögenssteuer)</param>
        /// <param name="betAnteil">Beteiligungsanteil</param>
        /// <param name="betBetrag">Beteiligungsbetrag</param>
        /// <param name="geschaeft">True (Geschäftsvermögen)</param>
        /// <returns>Satzreduktion liegt vor</returns>
        public static bool BeteiligungSatzreduktion(string steuerjahr, string kanton, string decimalSeparator, string vermoegenssteuer = "false", string betAnteil = "1", string betBetrag = "0", string geschaeft = "false")
        {
            // A foreign canton never qualifies for a rate reduction.
            if (IsForeignCountry(kanton))
            {
                return false;
            }

            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            bool isAssetsTax = BooleanConverter.Instance.Convert(vermoegenssteuer);
            // Empty share and amount use the defaults of the optional parameters, 1 and 0. An
            // explicit empty string therefore behaves as if the argument were left out.
            decimal participationShare = string.IsNullOrEmpty(betAnteil) ? 1m : DecimalConverter.Instance.Convert(betAnteil, decimalSeparator);
            decimal participationAmount = string.IsNullOrEmpty(betBetrag) ? 0m : DecimalConverter.Instance.Convert(betBetrag, decimalSeparator);
            bool isBusiness = BooleanConverter.Instance.Convert(geschaeft);

            // Asset tax or income tax, and business or private holding, are passed as two separate
            // flags, and the calculator decides with them whether the reduction applies.
            return TaxCalculator.Instance.QualParticipationRateReduction(year, canton, isAssetsTax, participationShare, participationAmount, isBusiness);
        }

        /// <summary>
        /// Steuerbarer Teil qualifizierter Beteiligungen
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <param name="vermoegenssteuer">True (Vermögenssteuer)</param>
        /// <param name="betAnteil">Beteiligungsanteil</param>
        /// <param name="betBetrag">Beteiligungsbetrag</param>
        /// <param name="geschaeft">True (Geschäftsvermögen)</param>
        /// <returns>Steuerbarer Teil</returns>
        public static decimal BeteiligungSteuerbar(string steuerjahr, string kanton, string decimalSeparator, string vermoegenssteuer = "false", string betAnteil = "1", string betBetrag = "0", string geschaeft = "false")
        {
            // For a foreign canton the whole participation stays taxable, shown by a share of 1.
            if (IsForeignCountry(kanton))
            {
                return 1m;
            }

            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            bool isAssetsTax = BooleanConverter.Instance.Convert(vermoegenssteuer);
            // Empty share and amount fall back to 1 and 0, as in BeteiligungSatzreduktion.
            decimal participationShare = string.IsNullOrEmpty(betAnteil) ? 1m : DecimalConverter.Instance.Convert(betAnteil, decimalSeparator);
            decimal participationAmount = string.IsNullOrEmpty(betBetrag) ? 0m : DecimalConverter.Instance.Convert(betBetrag, decimalSeparator);
            bool isBusiness = BooleanConverter.Instance.Convert(geschaeft);

            // Returns the taxable share of the participation, with the same inputs as the
            // reduction test.
            return TaxCalculator.Instance.QualParticipationTaxPart(year, canton, isAssetsTax, participationShare, participationAmount, isBusiness);
        }

        /// <summary>
        /// Berechnung Unternehmen
        /// </summary>
        /// <param name="steuerjahr"></param>
        /// <param name="taxKindLegal"></param>
        /// <param name="steuernehmer"></param>
        /// <param name="kanton"></param>
        /// <param name="gemeinde"></param>
        /// <param name="gesellschaftsform"></param>
        /// <param name="gewinnBund"></param>
        /// <param name="gewinnKtGde"></param>
        /// <param name="gewinnRegulaer"></param>
        /// <param name="gewinnSodersatz"></param>
        /// <param name="kapital"></param>
        /// <param name="beteiligungsabzugBund"></param>
        /// <param name="beteiligungsabzugKtGde"></param>
        /// <param name="beteiligungsabzugKapital"></param>
        /// <param name="diffBetrag"></param>
        /// <param name="spezial"></param>
        /// <param name="withTentatives"></param>
        /// <param name="satzBestGewinnBund"></param>
        /// <param name="satzBestGewinnKtGde"></param>
        /// <param name="satzBestGewinnRegulaer"></param>
        /// <param name="satzBestKapital"></param>
        /// <param name="periode"></param>
        /// <param name="wertLiegenschaften"></param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        private static decimal SteuerbetragUnternehmen(string steuerjahr, EnmTaxKindLegal taxKindLegal, 
            string steuernehmer, string kanton, string gemeinde, string gesellschaftsform,
            string gewinnBund, string gewinnKtGde, string gewinnRegulaer, string gewinnSodersatz, string kapital,
            string beteiligungsabzugBund, string beteiligungsabzugKtGde, string beteiligungsabzugKapital, string diffBetrag, 
            string spezial, string withTentatives,
            string satzBestGewinnBund, string satzBestGewinnKtGde, string satzBestGewinnRegulaer,
            string satzBestKapital, string periode, string wertLiegenschaften, string decimalSeparator)
        {
            // Repeats the foreign check, so the routine stays neutral even if it is called with a
            // foreign canton.
            if (IsForeignCountry(kanton))
            {
                return 0m;
            }

            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            // The municipality is resolved against the converted canton and the year, as
            // everywhere else.
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);

            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            // The legal form is converted into EnmLegalBodyType, which the calculator uses to pick
            // the rules for that form.
            EnmLegalBodyType legalBodyType = LegalFormTypeConverter.Instance.Convert(gesellschaftsform);
            decimal taxableAmountProfitFederal = DecimalConverter.Instance.Convert(gewinnBund, decimalSeparator);
            decimal taxableAmountProfitCanton = DecimalConverter.Instance.Convert(gewinnKtGde, decimalSeparator);
            decimal taxableAmountProfitRegular = DecimalConverter.Instance.Convert(gewinnRegulaer, decimalSeparator);
            decimal taxableAmountProfitAlt = DecimalConverter.Instance.Convert(gewinnSodersatz, decimalSeparator);
            // Capital and the three participation values are parsed with the caller's separator.
            // The participation values are read as rates or as amounts depending on the branch
            // below.
            decimal taxableAmountCapital = DecimalConverter.Instance.Convert(kapital, decimalSeparator);
            decimal qualPartialRateAmountFederal = DecimalConverter.Instance.Convert(beteiligungsabzugBund, decimalSeparator);
            decimal qualPartialRateAmountCanton = DecimalConverter.Instance.Convert(beteiligungsabzugKtGde, decimalSeparator);
            decimal qualPartialRateAmountCapital = DecimalConverter.Instance.Convert(beteiligungsabzugKapital, decimalSeparator);
            // The public entry points pass "0" here, so tentativeAmount is zero on those paths.
            decimal tentativeAmount = DecimalConverter.Instance.Convert(diffBetrag, decimalSeparator);
            bool withTentativeTariff = BooleanConverter.Instance.Convert(withTentatives);
            decimal valueRealEstate = DecimalConverter.Instance.Convert(wertLiegenschaften, decimalSeparator);

            // target and actual are fetched with the same arguments, so they differ only when
            // periode sets target. The factor is then the calculator's day count divided by
            // periode: 360 days with periode "180" gives factor 2.
            var target = TaxCalculator.Instance.NumDays(year, canton, null, null);
            if (!string.IsNullOrEmpty(periode))
            {
                target = IntegerConverter.Instance.Convert(periode);
            }
            var actual = TaxCalculator.Instance.NumDays(year, canton, null, null);
            // When target is 0 or negative, for example periode "0", factor stays 0 instead of
            // causing a division by zero. All rate-determining values derived from it are then 0.
            var factor = 0m;
            if (target > 0)
            {
                factor = (decimal)actual / target;
            }
            
            decimal taxableIncomeBeforeTaxFederal;
            decimal taxableIncomeBeforeTaxCanton;
            decimal taxableIncomeBeforeTaxRegular;
            decimal taxableIncomeBeforeTaxCapitalTax;

            // A blank rate-determining value is derived by scaling the matching taxable amount
            // with factor, and an explicit value is used as given. With factor 2, a federal profit
            // of 50000 gives a rate-determining profit of 100000.
            if (string.IsNullOrWhiteSpace(satzBestGewinnBund))
            {
                taxableIncomeBeforeTaxFederal = taxableAmountProfitFederal * factor;
            }
            else
            {
                taxableIncomeBeforeTaxFederal = DecimalConverter.Instance.Convert(satzBestGewinnBund, decimalSeparator);
            }

            if (string.IsNullOrWhiteSpace(satzBestGewinnKtGde))
            {
                taxableIncomeBeforeTaxCanton = taxableAmountProfitCanton * factor;
            }
            else
            {
                taxableIncomeBeforeTaxCanton = DecimalConverter.Instance.Convert(satzBestGewinnKtGde, decimalSeparator);
            }
            if (string.IsNullOrWhiteSpace(satzBestGewinnRegulaer))
            {
                taxableIncomeBeforeTaxRegular = taxableAmountProfitRegular * factor;
            }
            else
            {
                taxableIncomeBeforeTaxRegular = DecimalConverter.Instance.Convert(satzBestGewinnRegulaer, decimalSeparator);
            }
            if (string.IsNullOrWhiteSpace(satzBestKapital))
            {
                taxableIncomeBeforeTaxCapitalTax = taxableAmountCapital * factor;
            }
            else
            {
                taxableIncomeBeforeTaxCapitalTax = DecimalConverter.Instance.Convert(satzBestKapital, decimalSeparator);
            }

            // The reduction rate and the disposable fund stay 0 for the whole calculation. Only
            // deprecFac and reductionCondition can be set from spezial.
            decimal deprecFac = 0;
            decimal reductionRate = 0;
            decimal reductionCondition = 0;
            decimal reductionDisposableFund = 0;
            // decimal.TryParse without a format provider uses the current culture, not
            // decimalSeparator. Text that does not parse leaves every spezial-derived value at 0.
            if (decimal.TryParse(spezial, out decimal d))
            {
                // The test uses the raw kanton argument, not the converted canton, and is
                // case-sensitive. "BL" and "BS" set the depreciation factor and "AI" sets the
                // reduction condition, all from the same parsed number.
                if (kanton == "BL" || kanton == "BS")
                {
                    deprecFac = d;
                }
                if (kanton == "AI")
                {
                    reductionCondition =d;
                }
            }

            TaxesLegalBodiesResults results;
            decimal result;
            // ProfitRecapture selects the before-taxes calculation, and every other combination
            // uses the after-taxes one. Only the after-taxes parameters include the payee flags.
            if (taxKindLegal.HasFlag(EnmTaxKindLegal.ProfitRecapture))
            {
                // On this path each participation input is multiplied by its base amount. A
                // federal value of 0.4 with a federal profit of 100000 passes 40000. The regular
                // profit is passed twice, and valueRealEstate appears in two positions.
                var parameters = new TaxesLegalBodiesBeforeTaxesParams(year, canton, municipality, legalBodyType,
                    taxableAmountProfitFederal, taxableAmountProfitCanton, taxableAmountProfitRegular, taxableAmountProfitRegular,
                    valueRealEstate, taxableAmountProfitAlt, taxableAmountCapital, false, 
                    qualPartialRateAmountFederal * taxableAmountProfitFederal,
                    qualPartialRateAmountCanton * taxableAmountProfitCanton,
                    qualPartialRateAmountCapital * taxableAmountCapital,
                    deprecFac, reductionCondition, tentativeAmount, withTentativeTariff,
                    taxableIncomeBeforeTaxFederal, taxableIncomeBeforeTaxCanton, taxableIncomeBeforeTaxRegular,
                    taxableIncomeBeforeTaxCapitalTax,
                    target, valueRealEstate, reductionRate, reductionRate, reductionDisposableFund, reductionDisposableFund);
                results = TaxCalculator.Instance.TaxesLegalBodiesBeforeTaxes(parameters);  
            }
            else
            {
                // The after-taxes parameters receive the participation inputs unmultiplied and the
                // regular profit once. The payee flags are appended last.
                var parameters = new TaxesLegalBodiesAfterTaxesParams(year, canton, municipality, legalBodyType,
                    taxableAmountProfitFederal, taxableAmountProfitCanton, taxableAmountProfitRegular,
                    taxableAmountCapital, taxableAmountProfitAlt, false,
                    qualPartialRateAmountFederal,
                    qualPartialRateAmountCanton,
                    qualPartialRateAmountCapital,
                    deprecFac, reductionCondition, tentativeAmount, withTentativeTariff,
                    taxableIncomeBeforeTaxFederal, taxableIncomeBeforeTaxCanton, taxableIncomeBeforeTaxRegular,
                    taxableIncomeBeforeTaxCapitalTax,
                    target, valueRealEstate, reductionRate, reductionRate, reductionDisposableFund, reductionDisposableFund,
                    taxpayer);
                results = TaxCalculator.Instance.TaxesLegalBodiesAfterTaxes(parameters);

            }

            result = 0;
            // Marginal-rate and tax-difference modes return profit plus capital values whatever
            // the payee flags are. Neither public entry point sets these flags from its bitmask.
            if (taxKindLegal.HasFlag(EnmTaxKindLegal.MarginalTaxRate))
            {
                return results.ProfitMarginalTaxRate + results.CapitalMarginalTaxRate;
            }
            else if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxDifference))
            {
                return results.ProfitTaxDifference + results.CapitalTaxDifference;
            }
            else
            {
                // For profits, TaxCantonMunCurPeriod returns rates instead of amounts. Within
                // that, ProfitRecapture picks effective rates, and TaxFixedRate picks the unitary
                // figure in place of separate canton, municipality and church values.
                if (taxKindLegal.HasFlag(EnmTaxKindLegal.Profits))
                {
                    if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxCantonMunCurPeriod))
                    {
                        if (taxKindLegal.HasFlag(EnmTaxKindLegal.ProfitRecapture))
                        {
                            if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxFixedRate))
                            {
                                // The unitary rate is added once if any of Canton, Municipality or
                                // Church is set, so requesting all three does not count it three
                                // times. The federal rate is added separately.
                                if (taxpayer.HasFlag(EnmTaxPayee.Canton) ||
                                    taxpayer.HasFlag(EnmTaxPayee.Municipality) ||
                                    taxpayer.HasFlag(EnmTaxPayee.Church))
                                {
                                    result += results.ProfitUnitaryEffectiveRate;
                                }
                                if (taxpayer.HasFlag(EnmTaxPayee.Federal))
                                {
                                    result += results.ProfitFederalEffectiveRate;
                                }
                            }
                            else
                            {
                                // Without the fixed-rate flag, each requested level adds its own
                                // effective rate, federal included.
                                if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                                {
                                    result += results.ProfitCantonEffectiveRate;
                                }
                                if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                                {
                                    result += results.ProfitMunicipalityEffectiveRate;
                                }
                                if (taxpayer.HasFlag(EnmTaxPayee.Church))
                                {
                                    result += results.ProfitParishEffectiveRate;
                                }
                                if (taxpayer.HasFlag(EnmTaxPayee.Federal))
                                {
                                    result += results.ProfitFederalEffectiveRate;
                                }
                            }
                        }
                        else if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxFixedRate))
                        {
                            // Same one-time rule for the unitary rate without ProfitRecapture,
                            // using the statutory rates instead of the effective ones.
                            if (taxpayer.HasFlag(EnmTaxPayee.Canton) ||
                                taxpayer.HasFlag(EnmTaxPayee.Municipality) ||
                                taxpayer.HasFlag(EnmTaxPayee.Church))
                            {
                                result += results.ProfitUnitaryTaxRate;
                            }
                            if (taxpayer.HasFlag(EnmTaxPayee.Federal))
                            {
                                result += results.ProfitFederalRate;
                            }
                        }
                        else
                        {
                            if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                            {
                                result += results.ProfitCantonRate;
                            }
                            if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                            {
                                result += results.ProfitMunicipalityRate;
                            }
                            if (taxpayer.HasFlag(EnmTaxPayee.Church))
                            {
                                result += results.ProfitParishRate;
                            }
                            if (taxpayer.HasFlag(EnmTaxPayee.Federal))
                            {
                                result += results.ProfitFederalRate;
                            }
                        }
                    }
                    else if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxFixedRate))
                    {
                        // Outside the current-period rate mode, the fixed-rate flag returns the
                        // unitary tax amount plus the federal amount, again adding the unitary
                        // part at most once.
                        if (taxpayer.HasFlag(EnmTaxPayee.Canton) ||
                            taxpayer.HasFlag(EnmTaxPayee.Municipality) ||
                            taxpayer.HasFlag(EnmTaxPayee.Church))
                        {
                            result += results.ProfitUnitaryTax;
                        }
                        if (taxpayer.HasFlag(EnmTaxPayee.Federal))
                        {
                            result += results.ProfitFederalTax;
                        }
                    }
                    else
                    {
                        // Plain amount mode: the profit taxes of the requested levels are summed.
                        // With Canton and Federal requested, the result is ProfitCantonTax +
                        // ProfitFederalTax.
                        if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                        {
                            result += results.ProfitCantonTax;
                        }
                        if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                        {
                            result += results.ProfitMunicipalityTax;
                        }
                        if (taxpayer.HasFlag(EnmTaxPayee.Church))
                        {
                            result += results.ProfitParishTax;
                        }
                        if (taxpayer.HasFlag(EnmTaxPayee.Federal))
                        {
                            result += results.ProfitFederalTax;
                        }
                    }
                }

                // The capital branch mirrors the profit branch without a federal part. If both
                // Profits and Capital were set, both branches would add into the same result.
                if (taxKindLegal.HasFlag(EnmTaxKindLegal.Capital))  
                {
                    if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxCantonMunCurPeriod))
                    {
                        if (taxKindLegal.HasFlag(EnmTaxKindLegal.ProfitRecapture))
                        {
                            // Effective capital rates follow the profit rules: the unitary value
                            // is added once, otherwise each requested level adds its own value.
                            if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxFixedRate))
                            {
                                if (taxpayer.HasFlag(EnmTaxPayee.Canton) ||
                                    taxpayer.HasFlag(EnmTaxPayee.Municipality) ||
                                    taxpayer.HasFlag(EnmTaxPayee.Church))
                                {
                                    result += results.CapitalUnitaryEffectiveRate;
                                }
                            }
                            else
                            {
                                if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                                {
                                    result += results.CapitalCantonEffectiveRate;
                                }
                                if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                                {
                                    result += results.CapitalMunicipalityEffectiveRate;
                                }
                                if (taxpayer.HasFlag(EnmTaxPayee.Church))
                                {
                                    result += results.CapitalParishEffectiveRate;
                                }
                            }
                        }
                        else if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxFixedRate))
                        {
                            // Unitary capital rate, added at most once for any non-federal level.
                            if (taxpayer.HasFlag(EnmTaxPayee.Canton) ||
                                taxpayer.HasFlag(EnmTaxPayee.Municipality) ||
                                taxpayer.HasFlag(EnmTaxPayee.Church))
                            {
                                result += results.CapitalUnitaryTaxRate;
                            }
                        }
                        else
                        {
                            if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                            {
                                result += results.CapitalCantonRate;
                            }
                            if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                            {
                                result += results.CapitalMunicipalityRate;
                            }
                            if (taxpayer.HasFlag(EnmTaxPayee.Church))
                            {
                                result += results.CapitalParishRate;
                            }
                        }
                    }
                    else if (taxKindLegal.HasFlag(EnmTaxKindLegal.TaxFixedRate))
                    {
                        // Unitary capital tax amount, under the same one-time rule.
                        if (taxpayer.HasFlag(EnmTaxPayee.Canton) ||
                            taxpayer.HasFlag(EnmTaxPayee.Municipality) ||
                            taxpayer.HasFlag(EnmTaxPayee.Church))
                        {
                            result += results.CapitalUnitaryTax;
                        }
                    }
                    else
                    {
                        // In plain amount mode the canton's share also includes MinimalTaxNet. The
                        // minimal tax therefore appears only when Canton is requested.
                        if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                        {
                            result += results.CapitalCantonTax + results.MinimalTaxNet;
                        }
                        if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                        {
                            result += results.CapitalMunicipalityTax;
                        }
                        if (taxpayer.HasFlag(EnmTaxPayee.Church))
                        {
                            result += results.CapitalParishTax;
                        }
                    }
                }
            }
            // Returns 0 when the flags select a branch that none of the payee flags match.
            return result;
        }

        /// <summary>
        /// Berechnung Handänderungssteuer
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="betrag">Kaufpreis resp. Wert wenn grösser</param>
        /// <param name="reduziert">Steuer reduziert oder volle Steuer</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal TaxesRealEstateTransfer(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string betrag, string reduziert, string decimalSeparator)
        {
            // Real estate transfer tax has no foreign check. The municipality is resolved in the
            // usual order.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);

            // The price is parsed with the caller's separator. reduziert chooses between the
            // reduced tax and the full tax.
            decimal purchasePrice = DecimalConverter.Instance.Convert(betrag, decimalSeparator);
            bool reduced = BooleanConverter.Instance.Convert(reduziert);

            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);

            // Berechnung 
            var parameter = new TaxesRealEstateTransferParams(year, canton, municipality, purchasePrice,
                reduced, false);
            TaxesRealEstateTransferResults result = TaxCalculator.Instance.TaxesRealEstateTransfer(parameter);

            // Resultat
            decimal r = 0;
            // Only the cantonal and municipal transfer taxes are read. Church and Federal flags
            // add nothing.
            if (taxpayer.HasFlag(EnmTaxPayee.Canton))
            {
                r += result.CantonTax;
            }
            if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
            {
                r += result.MunicipalityTax;
            }
            return r;
        }

        /// <summary>
        /// Berechnung Quellensteuer
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="tarif">Besteuerungstarif</param>
        /// <param name="betrag">Steuerbarer Betrag</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal QuellensteuerEinkommen(string steuerjahr, string kanton, string tarif, string betrag, string decimalSeparator)
        {
            // Withholding tax needs only year, canton, tariff code and amount, with no
            // municipality and no foreign check.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);

            decimal taxableAmount = DecimalConverter.Instance.Convert(betrag, decimalSeparator);

            // The tariff code is passed as entered and the calculator interprets it.
            var result = TaxCalculator.Instance.TaxesWithholding(year, canton, tarif, taxableAmount);

            return result;
        }

        /// <summary>
        /// In einem Pflichtenheft zur Erhebung der Quellensteuer findet sich zusätzlich die Frage dem Jahresausgleich.
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <returns>Jahresausgleich liegt vor.</returns>
        public static bool QuellensteuerJahresausgleich(string steuerjahr, string kanton)
        {
            // Returns the calculator's yes/no for an annual adjustment of withholding tax in that
            // canton and year.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);

            return TaxCalculator.Instance.TaxesWithholdingAnnualAdjustment(year, canton);
        }

        /// <summary>
        /// Berechnung Tarif
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="kinderzahl">Kinderzahl</param>
        /// <param name="konfession">Konfession</param>
        /// <param name="doppelverdiener">Doppelverdiener</param>
        /// <param name="hauptverdiener">Hauptverdiener</param>
        /// <param name="grenzgänger">Grenzgänger</param>
        /// <param name="nebenerwerb">Nebenerwerb</param>
        /// <param name="vereinfacht">Vereinfachung erlaubt</param>
        /// <param name="laendercode">Länder Code mit Doppelbesteuerungsabkommen</param>
        public static string QuellensteuerTarif(string steuerjahr, string kanton, string zivilstand,
            string kinderzahl, string konfession, string doppelverdiener, string hauptverdiener, string grenzgänger, string nebenerwerb, string vereinfacht, string laendercode)
        {
            // A blank child count becomes "0" before conversion, as in the deduction functions.
            if (string.IsNullOrWhiteSpace(kinderzahl)) kinderzahl = "0";

            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            var kidsCount = IntegerConverter.Instance.Convert(kinderzahl);
            // The partnership again comes from the marital status and the child count.
            EnmPartnership partnership = ZivilstandLogic.GetPartnership(zivilstand, kidsCount);
            EnmDenomination denomination = DenominationTypeConverter.Instance.Convert(konfession);
            bool isdpc = BooleanConverter.Instance.Convert(doppelverdiener);
            bool ismainpartner = BooleanConverter.Instance.Convert(hauptverdiener);
            bool iscrossborder = BooleanConverter.Instance.Convert(grenzgänger);
            bool issecondemployed = BooleanConverter.Instance.Convert(nebenerwerb);
            bool isSimplified = BooleanConverter.Instance.Convert(vereinfacht);
            // The country code is converted only for cross-border commuters. Everyone else gets
            // the enum's default value, so laendercode is ignored when grenzgänger is false.
            EnmCrossBorderCummuterOrigin crossBorderCommuterCountry = iscrossborder ? CountryCodeConverter.Instance.Convert(laendercode) : default(EnmCrossBorderCummuterOrigin);

            // All flags and the origin country go into one calculator call, which returns the
            // tariff code as text.
            var result = TaxCalculator.Instance.TaxesWithholdingTariff(year, canton,
                partnership, kidsCount, denomination, isdpc, ismainpartner, iscrossborder, issecondemployed, isSimplified, crossBorderCommuterCountry);

            return result;
        }

        public static string QuellensteuerTarifListe(string steuerjahr, string kanton, string n)
        {
            // n is converted to an integer and passed as the third argument of the tariff list
            // lookup.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            var number = IntegerConverter.Instance.Convert(n);

            var result = TaxCalculator.Instance.TaxesWithholdingTariffList(year, canton, number);

            return result;
        }

        /// <summary>
        /// The canton is passed unconverted, unlike in most other functions. Only the year goes
        /// through a converter.
        /// </summary>
        public static IList<string> MunicipalityList(string canton, string steuerjahr)
        {
            var year = YearConverter.Instance.Convert(steuerjahr);

            return TaxCalculator.Instance.CantonMunicipalityList(year, canton);
        }

        /// <summary>
        /// Steuerhoheit
        /// </summary>
        /// <param name="canton">Kuerzel Kanton</param>
        /// <param name="year">Jahr, Standard ist aktuelles Kalenderjahr</param>
        /// <returns>Kt oder Kt/Gde</returns>
        public static string Principal(string canton, string year = "")
        {
            // A foreign canton has no tax authority, so an empty string is returned.
            if (IsForeignCountry(canton))
            {
                return string.Empty;
            }

            // gets current year, if period is unknown
            int currentYear = YearConverter.Instance.Convert(year);
            // The converted canton and the year go to the calculator, which returns the authority
            // text.
            string myCanton = CantonConverter.Instance.Convert(canton);

            return TaxCalculator.Instance.Principal(currentYear, myCanton);
        }

        /// <summary>
        /// Liste der Steuerjahre über alle Kantone Einzel
        /// </summary>
        /// <returns>Liste gültige Steuerjahre</returns>
        public static IEnumerable<string> GetFiscalYearsIndividuals()
        {
            // The years are materialised as invariant-culture strings in a list, so each call
            // returns a fresh snapshot.
            return TaxCalculator.Instance.FiscalYearsIndividuals().Select(fiscalYearsIndividual => fiscalYearsIndividual.ToString(CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// Liste der Steuerjahre über alle Kantone Jur. Person
        /// </summary>
        /// <returns>Liste gültige Steuerjahre</returns>
        public static IEnumerable<string> GetFiscalYearsLegalBodies()
        {
            // Same conversion for the legal-person fiscal years.
            return TaxCalculator.Instance.FiscalYearsLegalBodies().Select(fiscalYearsIndividual => fiscalYearsIndividual.ToString(CultureInfo.InvariantCulture)).ToList();
        }

        /// <summary>
        /// Kantonsliste
        /// </summary>
        /// <returns>Kantonsliste</returns>
        public static IEnumerable<string> GetKantone()
        {
            // ToList copies the calculator's canton abbreviations into a new list for each call.
            return TaxCalculator.Instance.ListCantonShortname().ToList();
        }

        /// <summary>
        /// Ist mit Kirchgemeinden
        /// </summary>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <returns>Ist mit Kirchgemeinden</returns>
        public static bool IsMitKirchgemeinde(string kanton, string steuerjahr)
        {
            // No foreign check is made. The calculator decides whether the canton uses parishes in
            // that year.
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);

            return TaxCalculator.Instance.WithParish(year, canton);
        }

        /// <summary>
        /// Kirchgemeindeliste
        /// </summary>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Gemeinde</param>
        /// <param name="konfession">Konfession</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <returns>Kirchgemeindeliste</returns>
        public static IList<string> GetKirchgemeindeListe(string kanton, string gemeinde, string konfession, string steuerjahr)
        {
            var year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            VelbeVik.Models.EnmDenomination denomination = DenominationTypeConverter.Instance.Convert(konfession);

            // gemeinde is passed without municipality conversion. The calculator returns all
            // matching parishes as one semicolon-separated string.
            string kirchgemeindeString = TaxCalculator.Instance.ParishList(year, canton, gemeinde, denomination);
            if (!string.IsNullOrEmpty(kirchgemeindeString))
            {
                // Splitting on ';' keeps empty entries. For example, "A;;B" gives three items with
                // an empty middle one.
                return kirchgemeindeString.Split(';');
            }
            // A null or empty answer gives a new empty list, so callers never receive null.
            return new List<string>();
        }

        /// <summary>
        /// Liste Konfessionsliste
        /// </summary>
        /// <returns>Konfessionsliste</returns>
        public static IList<string> GetDenominationList()
        {
            // This and the following list functions return the localised display strings of the
            // matching converter's enum. The same strings can be passed back into the converters.
            return DenominationTypeConverter.Instance.GetLocalizedEnumString();
        }

        /// <summary>
        /// Liste WithSecondPillarType
        /// </summary>
        /// <returns>WithSecondPillarType List</returns>
        public static IList<string> GetWithSecondPillarTypeList()
        {
            return WithSecondPillarTypeConverter.Instance.GetLocalizedEnumString();
        }

        /// <summary>
        /// Liste Partnerschaftliste
        /// </summary>
        /// <returns>Partnerschaftliste</returns>
        public static IList<string> GetPartnershipTypeList()
        {
            return PartnershipTypeConverter.Instance.GetLocalizedEnumString();
        }

        /// <summary>
        /// Liste LegalType
        /// </summary>
        /// <returns>LegalTypeList List</returns>
        public static IList<string> GetLegalFormTypeList()
        {
            return LegalFormTypeConverter.Instance.GetLocalizedEnumString();
        }

        /// <summary>
        /// Liste GenderType
        /// </summary>
        /// <returns>GenderType List</returns>
        public static IList<string> GetGenderTypeList()
        {
            return GenderTypeConverter.Instance.GetLocalizedEnumString();
        }

        /// <summary>
        /// Liste Verwandtschaftsgrad
        /// </summary>
        /// <returns>Verwandtschaftsgrad</returns>
        public static IList<string> GetDegreeOfRelationshipList()
        {
            return BeneficiaryTypeConverter.Instance.GetLocalizedEnumString();
        }

        /// <summary>
        /// Spezifische Gemeinde finden über BfsNr
        /// </summary>
        /// <param name="sourceYear">Herkunftsjahr BfsNr, Standard ist das aktuelle Jahr.</param>
        /// <param name="sourceCanton">Herkunftskanton BfsNr, Kürzel Kanton.</param>
        /// <param name="sourceMunicipality">Herkunftsgemeinde BfsNr, BfsNr.</param>
        /// <param name="targetYear">Zieljahr</param>
        /// <returns>Name der Gemeinde</returns>
        public static string TargetMunicipality(string sourceYear, string sourceCanton, string sourceMunicipality, string targetYear)
        {
            // Both years are converted, and the source canton and source municipality number are
            // passed as entered. The calculator follows the municipality from the source year to
            // the target year.
            var year = YearConverter.Instance.Convert(sourceYear);
            var newyear = YearConverter.Instance.Convert(targetYear);

            return TaxCalculator.Instance.TargetMunicipality(year, sourceCanton, sourceMunicipality, newyear);
        }

        /// <summary>
        /// Zweiten Geschlecht im String Format zurückgeben.
        /// </summary>
        /// <returns>Zweit Geschlecht</returns>
        public static string GetSecondGenderAsString()
        {
            // Returns the display string for Female, the same one AhvNichterwerbstaetig uses for a
            // male main person's partner.
            return GenderTypeConverter.Instance.Convert(GenderType.Female);
        }

        /// <summary>
        /// Berechnung des maximalen Anspruchs
        /// </summary>
        /// <param name="yearOfReference">Jahr der Beurteilung</param>
        /// <param name="yearOfBirth">Geburtsjahr</param>
        /// <returns></returns>
        public static decimal CalculateMaximalSmallThirdPillarCapital(string yearOfReference, string yearOfBirth)
        {
            // Both years are converted before the call to ProvidenceLogic.
            return ProvidenceLogic.CalculateMaximalSmallThirdPillarCapital(YearConverter.Instance.Convert(yearOfReference), YearConverter.Instance.Convert(yearOfBirth));
            
        }

        /// <summary>
        /// Beitrag als Erwerbstätige aufgrund des Reingewinns
        /// </summary>
        /// <param name="yearOfReference">Jahr der Beurteilung</param>
        /// <param name="netIncome">Reingewinn in CHF</param>
        /// <param name="investedEquityCapital">Investiertes Eigenkapital in CHF</param>
        /// <param name="administrationCostsRate">Coutrais in ‰</param>
        /// <param name="familyAllowancesCompensationFundRate">Mindestansatz (Beitrag FAK = Kinder- und Familienzulagen-Ausgleichkasse)</param>
        /// <param name="beforeOasiReduction">Der 35 % Ansatz aus lfd. Erwerb zur Berechnung des reduzierten Beitrages wird berechnet.</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Beitrag als Erwerbstätige</returns>
        public static decimal CalculateContributionOfSelfemployed(string yearOfReference, string netIncome, string investedEquityCapital, string administrationCostsRate, string familyAllowancesCompensationFundRate, string beforeOasiReduction, string decimalSeparator)
        {
            // All amounts and rates are parsed with the caller's separator, and
            // beforeOasiReduction becomes a bool.
            return ProvidenceLogic.CalculateOasiSelfEmployed(YearConverter.Instance.Convert(yearOfReference), DecimalConverter.Instance.Convert(netIncome, decimalSeparator), DecimalConverter.Instance.Convert(investedEquityCapital, decimalSeparator), DecimalConverter.Instance.Convert(administrationCostsRate, decimalSeparator), DecimalConverter.Instance.Convert(familyAllowancesCompensationFundRate, decimalSeparator), BooleanConverter.Instance.Convert(beforeOasiReduction));
        }

        /// <summary>
        /// Berechnung Sozialversicherungsbeitrag
        /// </summary>
        /// <param name="yearOfReference">Jahr der Beurteilung</param>
        /// <param name="grossIncome">Bruttolohn in CHF.</param>
        /// <param name="includeOasi">AHV/IV</param>
        /// <param name="includeDisabilityInsurance">IV</param>
        /// <param name="includeIncomeCompensation">Mit EO (Erwerbsersatzordnung)</param>
        /// <param name="includeLossOfAquisitionInsurance">Mit EO (Erwerbsersatzordnung)</param>
        /// <param name="administrationCostsRate">Verwaltungskosten in ‰</param>
        /// <param name="familyAllowancesCompensationFundRate">Beitrag FAK Ordentlich in ‰</param>
        /// <param name="occupationalAccidentRate">Berufsunfall in ‰</param>
        /// <param name="nonOccupationalAccidentRate">Nichtberufsunfall in ‰</param>
        /// <param name="additionalAccidentInsuranceRate">Zusätzliche UVG-Versicherung in ‰</param>
        /// <param name="dailyAllowanceRate">Beitrag FAK Tägliche Kinderzulagen in ‰</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns></returns>
        public static decimal CalculateSocialSecurityContribution(string yearOfReference, string grossIncome,
            string includeOasi, string includeDisabilityInsurance, string includeIncomeCompensation, string includeLossOfAquisitionInsurance,
            string administrationCostsRate, string familyAllowancesCompensationFundRate, string occupationalAccidentRate,
            string nonOccupationalAccidentRate, string additionalAccidentInsuranceRate, string dailyAllowanceRate,
            string decimalSeparator)
        {
            // The four include flags and six rates are converted in the order the ProvidenceLogic
            // call expects them.
            return ProvidenceLogic.CalculateSocialSecurityContribution(YearConverter.Instance.Convert(yearOfReference), DecimalConverter.Instance.Convert(grossIncome, decimalSeparator),
                BooleanConverter.Instance.Convert(includeOasi), BooleanConverter.Instance.Convert(includeDisabilityInsurance), BooleanConverter.Instance.Convert(includeIncomeCompensation), BooleanConverter.Instance.Convert(includeLossOfAquisitionInsurance), DecimalConverter.Instance.Convert(administrationCostsRate, decimalSeparator), DecimalConverter.Instance.Convert(familyAllowancesCompensationFundRate, decimalSeparator), DecimalConverter.Instance.Convert(occupationalAccidentRate, decimalSeparator), DecimalConverter.Instance.Convert(nonOccupationalAccidentRate, decimalSeparator), DecimalConverter.Instance.Convert(additionalAccidentInsuranceRate, decimalSeparator), DecimalConverter.Instance.Convert(dailyAllowanceRate, decimalSeparator));
        }

        /// <summary>
        /// Überprüft ob das fiscalYear zwischen dem definieren Sozialversicherungssteuerjahre liegt
        /// </summary>
        /// <param name="year">to validate</param>
        /// <returns></returns>
        public static bool IsValidYearForSocialSecurityContribution(string year)
        {
            // The year is converted, then checked against the fiscal years for individuals.
            var yearConvert = YearConverter.Instance.Convert(year);
            // A year counts as valid exactly when it is one of the calculator's fiscal years for
            // individuals, so social security shares the tax data's year range.
            return TaxCalculator.Instance.FiscalYearsIndividuals().Contains(yearConvert);
        }

        /// <summary>
        /// Satz Sozialversicherungsbeitrag
        /// </summary>
        /// <param name="contributionType">siehe ContributionTypes</param>
        /// <param name="yearOfReference"></param>
        /// <returns>Satz Sozialversicherungsbeitrag</returns>
        public static decimal GetContributionRate(string contributionType, string yearOfReference)
        {
            // The contribution type string is turned into an enum before the rate lookup for that
            // year.
            return ProvidenceLogic.GetContributionRate(
                ContributionTypeConverter.Instance.Convert(contributionType), 
                YearConverter.Instance.Convert(yearOfReference));
        }

        /// <summary>
        /// Vorsorgeparameter
        /// </summary>
        /// <param name="provisionParameterType">siehe ProvisionParameterTypes</param>
        /// <param name="yearOfReference"></param>
        /// <returns>Vorsorgeparameter</returns>
        public static decimal GetProvisionParameter(string provisionParameterType, string yearOfReference)
        {
            // Same pattern for provision parameters: the type is converted first, then the year.
            return ProvidenceLogic.GetProvisionParameter(
                ProvisionParameterTypeConverter.Instance.Convert(provisionParameterType), 
                YearConverter.Instance.Convert(yearOfReference));
        }

        /// <summary>
        /// Berechnung der Steuer für Stuerwert einer Liegenschaft.
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuernehmer">Steuerzahlerkategorie (1=Bund, 2=Kanton, 4=Gemeinde, 3=Bund&Kanton, 5=Bund&Gemeinde, 6=Kanton&Gemeinde, 7=Bund&Kanton&Gemeinde, 8=Kirche, 11=Bund & Kirche, 14=Kirche& Kanton, 15=Bund, Kirche& Kanton, 13=Kirche&Gemeinde, 15=Bund, Kirche&Gemeinde)</param>
        /// <param name="steuerart">Steuerart für gewöhnliche Steuer und / oder Zusatzsteuer</param>
        /// <param name="berechnung">Berechnung: 1= Anteil Gemeinde Satz in %, 2= Steuerbetrag</param>
        /// <param name="steuersubjekt">Steuersubjekt (0=Ganze Liegenschaft, 1=Anteilsmässiger Kaufpreis)</param>
        /// <param name="kanton">Kuerzel Kanton</param>
        /// <param name="gemeinde">Name der Gemeinde</param>
        /// <param name="steuerwertanfangjahr">Steuerwert für Anfang Jahr</param>
        /// <param name="steuerwertendejahr">Steuerwert für Ende Jahr</param>
        /// <param name="nutzungsart">Nutzungsart der Liegenschaft (0=Eigengenutzt, 1=Vermietet)</param>
        /// <param name="decimalSeparator">Decimal separator used in this culture ("," or ".")</param>
        /// <returns>Steuerbetrag</returns>
        public static decimal SteuerbetragLiegenschaft(string steuerjahr, string steuernehmer, string steuerart, string berechnung, string steuersubjekt, string kanton, string gemeinde, string steuerwertanfangjahr, string steuerwertendejahr, string nutzungsart, string decimalSeparator)
        {
            // Foreign exit with 0 before any conversion.
            if (IsForeignCountry(kanton))
            {
                return 0m;
            }

            int year = YearConverter.Instance.Convert(steuerjahr);
            string canton = CantonConverter.Instance.Convert(kanton);
            string municipality = MunicipalityConverter.Instance.Convert(gemeinde, canton, year);

            EnmTaxPayee taxpayer = EnmTaxPayeeConverter.Instance.Convert(steuernehmer);
            // The taxable entity, usage, tax type and calculation type each have their own
            // converter. The tax type can carry both regular and additional flags at once.
            TaxableEntityType property = TaxableEntityConverter.Instance.Convert(steuersubjekt);
            decimal taxableAmountInitialValue = DecimalConverter.Instance.Convert(steuerwertanfangjahr, decimalSeparator);
            decimal taxableAmountEndValue = DecimalConverter.Instance.Convert(steuerwertendejahr, decimalSeparator);
            RealEstateUsageType usageType = RealEstateUsageConverter.Instance.Convert(nutzungsart);
            RealEstateTaxType taxType = RealEstateTaxTypeConverter.Instance.Convert(steuerart);
            RealEstateCalculationType calcType = RealEstateCalculationTypeConverter.Instance.Convert(berechnung);

            // The property values for the start and end of the year go to the calculator. The 0,
            // null and 0 after the municipality are fixed for this entry point.
            var parameter = new TaxesRealEstateParams(canton, municipality,0, null, 0, property,
                year, taxableAmountInitialValue, taxableAmountEndValue, usageType);
            var result = TaxCalculator.Instance.CalculateTaxesRealEstate(parameter);

            decimal ret = 0;
            // RealEstateCalculationType.TaxAmount returns amounts, and any other calculation type
            // returns rates.
            if (calcType == RealEstateCalculationType.TaxAmount)
            {
                // Regular and additional taxes add up when both flags are set. With Canton and
                // both flags, the result is CantonTax + CantonAdditionalTax.
                if (taxType.HasFlag(RealEstateTaxType.TaxRegular))
                {
                    if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                    {
                        ret += result.CantonTax;
                    }
                    if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                    {
                        ret += result.MunicipalityTax;
                    }
                }
                if (taxType.HasFlag(RealEstateTaxType.TaxAdditional))
                {
                    if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                    {
                        ret += result.CantonAdditionalTax;
                    }
                    if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                    {
                        ret += result.MunicipalityAdditionalTax;
                    }
                }
            }
            else
            {
                // Rate mode follows the same flag logic but reads the rate fields of the result.
                if (taxType.HasFlag(RealEstateTaxType.TaxRegular))
                {
                    if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                    {
                        ret += result.CantonTaxRate;
                    }
                    if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                    {
                        ret += result.MunicipalityTaxRate;
                    }
                }
                if (taxType.HasFlag(RealEstateTaxType.TaxAdditional))
                {
                    if (taxpayer.HasFlag(EnmTaxPayee.Canton))
                    {
                        ret += result.CantonAdditionalTaxRate;
                    }
                    if (taxpayer.HasFlag(EnmTaxPayee.Municipality))
                    {
                        ret += result.MunicipalityAdditionalTaxRate;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Prüft, ob statt eines Kantons das Ausland angegeben ist
        /// </summary>
        /// <param name="canton">Kuerzel Kanton</param>
        /// <returns>Ausland</returns>
        private static bool IsForeignCountry(string canton)
        {
            // Four fixed labels count as foreign. Comparison is invariant and case-insensitive, so
            // "ausland" matches but "Ausland " with a trailing space does not.
            if (string.Equals(canton, "Ausland", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            if (string.Equals(canton, "Etranger", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            if (string.Equals(canton, "Foreign country", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            if (string.Equals(canton, "Estero", StringComparison.InvariantCultureIgnoreCase))
            {
                return true;
            }
            // Any other text returns false. A null canton also returns false, because
            // string.Equals with one null operand gives false.
            return false;
        }
    }
}

using System;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Licensing;
using LorroTia.SelneRel.TaxAnalyzer.Logic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin;

public partial class XLLModule {

    /// XLL methods registered in the designer whose wrappers were missing; same guards as the others.
    internal static partial class XLLContainer {

        /// <summary> Ermittelt den zutreffenden Tarif der Quellensteuer.
        /// </summary>
        public static string QuellensteuerTarif(string jahr, string kanton, string zivilstand, string anzKinder, string konfession1, string doppelverdiener, string hauptverdiener, string grenzgänger, string nebenerwerb, string vereinfacht, string laendercode) {
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_STRING;

            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_STRING;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.QuellensteuerTarif(jahr, kanton, zivilstand, anzKinder, konfession1, doppelverdiener, hauptverdiener, grenzgänger, nebenerwerb, vereinfacht, laendercode);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        public static string QuellensteuerTarifListeFR(string jahr, string kanton, string n) =>
            QuellensteuerTarifListe(jahr, kanton, n);

        /// <summary> Gibt eine ";"-getrennte Liste aller in diesem Kanton möglichen Tarife.
        /// </summary>
        public static string QuellensteuerTarifListe(string jahr, string kanton, string n) {
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_STRING;

            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_STRING;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.QuellensteuerTarifListe(jahr, kanton, n);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        public static string PrincipalFR(string canton, string year) =>
            Principal(canton, year);

        /// <summary> Hauptort des Kantons.
        /// </summary>
        public static string Principal(string canton, string year) {
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_STRING;

            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_STRING;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.Principal(canton, year);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        public static string TargetMunicipalityFR(string sourceYear, string sourceCanton, string sourceMunicipality, string targetYear) =>
            TargetMunicipality(sourceYear, sourceCanton, sourceMunicipality, targetYear);

        /// <summary> Gemeinde im Zieljahr.
        /// </summary>
        public static string TargetMunicipality(string sourceYear, string sourceCanton, string sourceMunicipality, string targetYear) {
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_STRING;

            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_STRING;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.TargetMunicipality(sourceYear, sourceCanton, sourceMunicipality, targetYear);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        public static decimal TaxesRealEstateTransferFR(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string betrag, string reduziert) =>
            TaxesRealEstateTransfer(steuerjahr, steuernehmer, kanton, gemeinde, betrag, reduziert);

        /// <summary> Handänderungssteuer.
        /// </summary>
        public static decimal TaxesRealEstateTransfer(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string betrag, string reduziert) {
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.TaxesRealEstateTransfer(steuerjahr, steuernehmer, kanton, gemeinde, betrag, reduziert, DecimalSeparator);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        public static decimal GetContributionRateFR(string contributionType) =>
            GetContributionRate(contributionType);

        /// <summary> Satz Sozialversicherungsbeitrag (ohne Jahr: das laufende Jahr).
        /// </summary>
        public static decimal GetContributionRate(string contributionType) {
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.GetContributionRate(contributionType, string.Empty);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        public static decimal GetProvisionParameterFR(string parameterType) =>
            GetProvisionParameter(parameterType);

        /// <summary> Vorsorgeparameter (ohne Jahr: das laufende Jahr).
        /// </summary>
        public static decimal GetProvisionParameter(string parameterType) {
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.GetProvisionParameter(parameterType, string.Empty);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        public static decimal CalculateContributionOfSelfemployedFR(string yearOfReference, string netIncome, string investedEquityCapital, string administrationCostsRate, string familyAllowancesCompensationFundRate, string beforeOasiReduction) =>
            CalculateContributionOfSelfemployed(yearOfReference, netIncome, investedEquityCapital, administrationCostsRate, familyAllowancesCompensationFundRate, beforeOasiReduction);

        /// <summary> Beitrag als Erwerbstätige aufgrund des Reingewinns.
        /// </summary>
        public static decimal CalculateContributionOfSelfemployed(string yearOfReference, string netIncome, string investedEquityCapital, string administrationCostsRate, string familyAllowancesCompensationFundRate, string beforeOasiReduction) {
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.CalculateContributionOfSelfemployed(yearOfReference, netIncome, investedEquityCapital, administrationCostsRate, familyAllowancesCompensationFundRate, beforeOasiReduction, DecimalSeparator);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        public static decimal CalculateMaximalSmallThirdPillarCapitalFR(string yearOfReference, string yearOfBirth) =>
            CalculateMaximalSmallThirdPillarCapital(yearOfReference, yearOfBirth);

        /// <summary> Maximaler Anspruch kleine Säule 3a.
        /// </summary>
        public static decimal CalculateMaximalSmallThirdPillarCapital(string yearOfReference, string yearOfBirth) {
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.CalculateMaximalSmallThirdPillarCapital(yearOfReference, yearOfBirth);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        public static decimal CalculateSocialSecurityContributionFR(string yearOfReference, string grossIncome, string includeOasi, string includeDisabilityInsurance, string includeIncomeCompensation, string includeLossOfAquisitionInsurance, string administrationCostsRate, string familyAllowancesCompensationFundRate, string occupationalAccidentRate, string nonOccupationalAccidentRate, string additionalAccidentInsuranceRate, string dailyAllowanceRate) =>
            CalculateSocialSecurityContribution(yearOfReference, grossIncome, includeOasi, includeDisabilityInsurance, includeIncomeCompensation, includeLossOfAquisitionInsurance, administrationCostsRate, familyAllowancesCompensationFundRate, occupationalAccidentRate, nonOccupationalAccidentRate, additionalAccidentInsuranceRate, dailyAllowanceRate);

        /// <summary> Sozialversicherungsbeitrag.
        /// </summary>
        public static decimal CalculateSocialSecurityContribution(string yearOfReference, string grossIncome, string includeOasi, string includeDisabilityInsurance, string includeIncomeCompensation, string includeLossOfAquisitionInsurance, string administrationCostsRate, string familyAllowancesCompensationFundRate, string occupationalAccidentRate, string nonOccupationalAccidentRate, string additionalAccidentInsuranceRate, string dailyAllowanceRate) {
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.CalculateSocialSecurityContribution(yearOfReference, grossIncome, includeOasi, includeDisabilityInsurance, includeIncomeCompensation, includeLossOfAquisitionInsurance, administrationCostsRate, familyAllowancesCompensationFundRate, occupationalAccidentRate, nonOccupationalAccidentRate, additionalAccidentInsuranceRate, dailyAllowanceRate, DecimalSeparator);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Hidden marker ("WithTaxAnalyzer") by which a template sees that the add-in is loaded and licensed.
        /// </summary>
        public static bool DummyFunction() {
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_BOOL;

            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_BOOL;

            return true;
        }
    }
}

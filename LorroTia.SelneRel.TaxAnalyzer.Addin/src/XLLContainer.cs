using System;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Licensing;
using LorroTia.SelneRel.TaxAnalyzer.Logic;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin;

public partial class XLLModule {

    /// XLL methods that are called within Excel (via XLL).
    internal static partial class XLLContainer {

        /// <summary> Ermittelt den Freibetrag bei Schenkungen.
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="steuerNehmer">Steuerehmer (null/"" / "Ehemann" / EMANN, "Ehefrau" / EFRAU</param>
        /// <param name="kanton">Kanton (gibt den Freibetrag für einen bestimmten Kanton)</param>
        /// <param name="empfaenger">Empfänger</param>
        public static decimal FreibetragSchenkung(string steuerjahr, string steuerNehmer, string kanton, string empfaenger, string withTentatives) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // -999999 is the error value for decimal results. It is kept apart from the wizard
            // case, which returns 0, so a sheet can tell an unlicensed or failed call from one
            // skipped while a wizard was open.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                // The switcher is disposed when the using block ends, also when BusinessLogic
                // throws. So the user culture applies only during the call, and it is already
                // reset when the catch below logs the error.
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.FreibetragSchenkung(steuerjahr, steuerNehmer, kanton, empfaenger, withTentatives);                    
                }
            }
            catch (Exception ex) {
                // The exception is logged and not rethrown, so Excel always gets a number back and
                // never an exception from the add-in.
                ex.LogException(Logger, false);
                // An exception gives the same -999999 as a missing license, so the cell value
                // alone does not say which of the two happened.
                return -999999;
            }
        }

        /// <summary> Ermittelt den Steuerbetrag auf einer Erbschaft.
        /// </summary>
        /// <param name="steuerjahr">Brandschaddenjahr</param>
        /// <param name="steuerNehmer">Einkommensituation prov/nal</param>
        /// <param name="kanton">Kanton</param>
        /// <param name="gemeinde">Beurteilungsnummer</param>
        public static decimal SteuerbetragErbschaftFR(string steuerjahr, string steuerNehmer, string kanton, string gemeinde, string empfaenger, string betragBrutto, string betragNetto, string nachlassTotal, string withTentatives) =>
            SteuerbetragErbschaft(steuerjahr, steuerNehmer, kanton, gemeinde, empfaenger, betragBrutto, betragNetto, nachlassTotal, withTentatives);

        /// <summary>
        /// Both this method and the FR entry point above it call the same logic. The FR variant
        /// only forwards its arguments.
        /// </summary>
        public static decimal SteuerbetragErbschaft(string steuerjahr, string steuerNehmer, string kanton, string gemeinde, string empfaenger, string betragBrutto, string betragNetto, string nachlassTotal, string withTentatives) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // The license check comes after the wizard check, so it is not run while formulas are
            // recalculated behind a wizard.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    // DecimalSeparator is passed so that the amount strings can be read with the
                    // separator used by the add-in. The freibetrag and rate functions do not pass
                    // it.
                    return BusinessLogic.SteuerbetragErbschaft(steuerjahr, steuerNehmer, kanton, gemeinde, empfaenger, betragBrutto, betragNetto, nachlassTotal, withTentatives, DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt den Steuerbetrag auf einer Schenkung.
        /// </summary>
        /// <param name="steuerjahr">Brandschaddenjahr</param>
        /// <param name="steuerNehmer">Einkommensituation prov/nal</param>
        /// <param name="kanton">Kanton</param>
        /// <param name="gemeinde">Beurteilungsnummer</param>
        public static decimal SteuerbetragSchenkungFR(string steuerjahr, string steuerNehmer, string kanton, string gemeinde, string empfaenger, string betragBrutto, string betragNetto, string withTentatives) =>
            SteuerbetragSchenkung(steuerjahr, steuerNehmer, kanton, gemeinde, empfaenger, betragBrutto, betragNetto, withTentatives);

        /// <summary>
        /// Same guard order and return values as SteuerbetragErbschaft: 0 while a wizard is open,
        /// -999999 for no license or an exception.
        /// </summary>
        public static decimal SteuerbetragSchenkung(string steuerjahr, string steuerNehmer, string kanton, string gemeinde, string empfaenger, string betragBrutto, string betragNetto, string withTentatives) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // The license is checked on every recalculation of the cell, not once per session.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.SteuerbetragSchenkung(steuerjahr, steuerNehmer, kanton, gemeinde, empfaenger, betragBrutto, betragNetto, withTentatives, DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt den Steuerbetrag für Grundstückgewinnsteuer.
        /// </summary>
        /// <param name="steuerjahr">Brandschaddenjahr</param>
        /// <param name="steuerNehmer">Einkommensituation prov/nal</param>
        /// <param name="kanton">Kanton</param>
        /// <param name="gemeinde">Beurteilungsnummer</param>
        public static decimal SteuerbetragGrundstückgewinn(string steuerjahr, string steuerNehmer, string kanton, string gemeinde, string kaufdatum, string verkaufsdatum, string nettogewinn, string kaufpreis, string wertverm, string ohneZuschlag, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string jp) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // Returns -999999 on a failed license check, the same value the catch below uses.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    // Only konfession1 and kirchgde1 are forwarded; konfession2 and kirchgde2 are
                    // accepted but not passed on.
                    return BusinessLogic.SteuerbetragGrundstückgewinn(steuerjahr, steuerNehmer, kanton, gemeinde, kaufdatum, verkaufsdatum, nettogewinn, kaufpreis, wertverm, ohneZuschlag, konfession1, kirchgde1, jp, DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary>
        /// Unlike the other FR wrappers, this one forwards to a method with the same parameter list
        /// that already omits the second confession and church-municipality values.
        /// </summary>
        public static decimal SteuerbetragGrundstueckgewinnFR(string steuerjahr, string steuerNehmer, string kanton, string gemeinde, string kaufdatum, string verkaufsdatum, string nettogewinn, string kaufpreis, string wertverm, string ohneZuschlag, string konfession1, string kirchgde1, string jp) =>
            SteuerbetragGrundstueckgewinn(steuerjahr, steuerNehmer, kanton, gemeinde, kaufdatum, verkaufsdatum, nettogewinn, kaufpreis, wertverm, ohneZuschlag, konfession1, kirchgde1, jp);

        /// <summary>
        /// Same wizard and license guards as the method above, with the same 0 and -999999 results,
        /// and the same BusinessLogic call.
        /// </summary>
        public static decimal SteuerbetragGrundstueckgewinn(string steuerjahr, string steuerNehmer, string kanton, string gemeinde, string kaufdatum, string verkaufsdatum, string nettogewinn, string kaufpreis, string wertverm, string ohneZuschlag, string konfession1, string kirchgde1, string jp) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // Same error value as the license check in the method above.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.SteuerbetragGrundstückgewinn(steuerjahr, steuerNehmer, kanton, gemeinde, kaufdatum, verkaufsdatum, nettogewinn, kaufpreis, wertverm, ohneZuschlag, konfession1, kirchgde1, jp, DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt den Steuerfuss der Gemeinde.
        /// </summary>
        /// <param name="kanton">STE_TAXW: beurteilunginfo.kanton</param>
        /// <param name="gemeinde">STE_TAXW: beurteilungsnummer</param>
        /// <param name="steuerjahr">STE_TAXW: brandschadenjahr</param>
        /// <param name="jp">STE_TAXW: Zahl 0 - 5</param>
        public static string SteuersatzGemeindeFR(string kanton, string gemeinde, string steuerjahr, string jp) =>
            SteuersatzGemeinde(kanton, gemeinde, steuerjahr, jp);

        /// <summary>
        /// String results use ERROR_VALUE_STRING for every failure, including an open wizard. This
        /// differs from the decimal functions, where the wizard case returns 0.
        /// </summary>
        public static string SteuersatzGemeinde(string kanton, string gemeinde, string steuerjahr, string jp) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_STRING;

            // License failure gives the same string as the wizard case and as an exception.
            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_STRING;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.SteuersatzGemeinde(kanton, gemeinde, steuerjahr, jp);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        /// <summary> Ermittelt den Steuerfuss der Kirchgemeinde.
        /// </summary>
        /// <param name="kanton">STE_TAXW: beurteilunginfo.kanton</param>
        /// <param name="steuerjahr">STE_TAXW: brandschadenjahr</param>
        /// <param name="jp">STE_TAXW: Zahl 0 - 5</param>
        public static string SteuersatzKircheFR(string kanton, string gemeinde, string konfession1, string kirchgde1, string steuerjahr, string jp) =>
            SteuersatzKirche(kanton, gemeinde, konfession1, kirchgde1, steuerjahr, jp);

        /// <summary>
        /// konfession1 and kirchgde1 are passed along with kanton and gemeinde. Only the first
        /// confession is used for this rate.
        /// </summary>
        public static string SteuersatzKirche(string kanton, string gemeinde, string konfession1, string kirchgde1, string steuerjahr, string jp) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_STRING;

            // Returns the same string as the wizard case and the catch below.
            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_STRING;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.SteuersatzKirche(kanton, gemeinde, konfession1, kirchgde1, steuerjahr, jp);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        /// <summary> Ermittelt den Steuerfuss des Kantons
        /// </summary>
        /// <param name="kanton">STE_TAXW: beurteilunginfo.kanton</param>
        /// <param name="steuerjahr">STE_TAXW: brandschadenjahr</param>
        /// <param name="jp">STE_TAXW: Zahl 0 - 5</param>
        public static string SteuersatzKantonFR(string kanton, string steuerjahr, string jp) =>
            SteuersatzKanton(kanton, steuerjahr, jp);

        /// <summary>
        /// The cantonal rate needs no gemeinde; otherwise this works like SteuersatzGemeinde.
        /// </summary>
        public static string SteuersatzKanton(string kanton, string steuerjahr, string jp) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_STRING;

            // Returns ERROR_VALUE_STRING, the value used for all string failures.
            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_STRING;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.SteuersatzKanton(kanton, steuerjahr, jp);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        /// <summary> Ermittelt den Steuerrabatt für GE
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="fraisDeGarde">Kosten für Kinderbetreuung</param>
        /// <param name="ahvRenteFaktor">ahv Rente Faktor</param>
        /// <param name="uebrigeEinkommen">übrige Einkommen betrag</param>
        public static decimal SteuerrabattGEFR(string steuerjahr, string zivilstand, string zweitverdiener, string charge, string demicharge, string fraisDeGarde, string ahvRenteFaktor, string uebrigeEinkommen) =>
            SteuerrabattGE(steuerjahr, zivilstand, zweitverdiener, charge, demicharge, fraisDeGarde, ahvRenteFaktor, uebrigeEinkommen);

        /// <summary>
        /// The method name ends in GE, but the BusinessLogic method it calls is spelled
        /// SteuerrabattGe.
        /// </summary>
        public static decimal SteuerrabattGE(string steuerjahr, string zivilstand, string zweitverdiener, string charge, string demicharge, string fraisDeGarde, string ahvRenteFaktor, string uebrigeEinkommen) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // -999999 is the license failure value, as in the other amount functions.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.SteuerrabattGe(steuerjahr, zivilstand, zweitverdiener, charge, demicharge, fraisDeGarde, ahvRenteFaktor, uebrigeEinkommen, DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt den Steuerbetrag für Gewinnsteuer.
        /// </summary>
        /// <param name="steuerjahr">Brandschaddenjahr</param>
        /// <param name="berechnung">Einkommensituation prov/nal</param>
        /// <param name="steuernehmer">Steuerpflichtiger</param>
        /// <param name="kanton">Kanton</param>
        /// <param name="gemeinde">Beurteilungsnummer</param>
        /// <param name="gesform">Gesellschaftsform Gewinnsteuer</param>
        /// <param name="gewBund">Gewinn Bund</param>
        /// <param name="gewKtGde">Gewinn Kanton und Gemeinde</param>
        /// <param name="kapital">Kapital</param>
        /// <param name="betAbzugBund">Beteiligungsabzug Bund</param>
        /// <param name="betAbzugKtGde">Beteiligungsabzug Kanton und Gemeinde</param>
        /// <param name="betAbzugKapital">Beteiligungsabzug Kapital</param>
        /// <param name="spezial">Spezial</param>
        /// <param name="satzBestGewBund">Satzbestimmender Gewinn des Bundes</param>
        /// <param name="satzBestGewKtGde">Satzbestimmender Gewinn des Kantons / der Gemeinde</param>
        /// <param name="satzBestGewReg">Satzbestimmender Gewinn der Regionalen Organisation</param>
        /// <param name="satzBestKapital">Satzbestimmendes Kapital</param>
        /// <param name="periode">Anzahl Basismonate (Basisjahr)</param>
        /// <param name="gewSondersatz">Niedrigere Einkünfte bzw. Vorteile</param>
        /// <param name="wertLiegenschaften">Wert Grundstücke im Eigentum des Unternehmens</param>
        public static decimal SteuerbetragGewinnFR(string steuerjahr, string berechnung, string steuernehmer, string kanton, string gemeinde, string gesform, string gewBund, string gewKtGde, string gewReg, string kapital, string betAbzugBund, string betAbzugKtGde, string betAbzugKapital, string spezial, string withTentatives, string satzBestGewBund, string satzBestGewKtGde, string satzBestGewReg, string satzBestKapital, string periode, string gewSondersatz, string wertLiegenschaften) =>
            SteuerbetragGewinn(steuerjahr, berechnung, steuernehmer, kanton, gemeinde, gesform, gewBund, gewKtGde, gewReg, kapital, betAbzugBund, betAbzugKtGde, betAbzugKapital, spezial, withTentatives, satzBestGewBund, satzBestGewKtGde, satzBestGewReg, satzBestKapital, periode, gewSondersatz, wertLiegenschaften);

        public static decimal SteuerbetragGewinn(string steuerjahr, string berechnung, string steuernehmer, string kanton, string gemeinde, string gesform, string gewBund, string gewKtGde, string gewReg, string kapital, string betAbzugBund, string betAbzugKtGde, string betAbzugKapital, string spezial, string withTentatives, string satzBestGewBund, string satzBestGewKtGde, string satzBestGewReg, string satzBestKapital, string periode, string gewSondersatz, string wertLiegenschaften) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // Fails with -999999 before any of the many string arguments are read.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    // Argument order differs from this method's parameter list: gewSondersatz goes
                    // right after gewReg and before kapital. Keep that position when adding or
                    // reordering parameters, because all the values are strings and a shift still
                    // compiles.
                    return BusinessLogic.SteuerbetragGewinn(steuerjahr, berechnung, steuernehmer, kanton, gemeinde, gesform, gewBund, gewKtGde, gewReg, gewSondersatz, kapital,
                                                            betAbzugBund, betAbzugKtGde, betAbzugKapital, spezial, withTentatives, satzBestGewBund, satzBestGewKtGde, satzBestGewReg, satzBestKapital, periode, wertLiegenschaften,
                                                            DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt den Steuerbetrag für Kapitalsteuer.
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="berechnung">Berechnung</param>
        /// <param name="steuernehmer">Steuerpflichtiger</param>
        /// <param name="kanton">Kanton</param>
        /// <param name="gemeinde">Gemeinde</param>
        /// <param name="gesform">Gesellschaftsform</param>
        /// <param name="gewBund">Gewinn Bund</param>
        /// <param name="gewKtGde">Gewinn Kanton und Gemeinde</param>
        /// <param name="kapital">Kapital</param>
        /// <param name="betAbzugBund">Beteiligungsabzug Bund</param>
        /// <param name="betAabzugKtGde">Beteiligungsabzug Kanton und Gemeinde</param>
        /// <param name="betAbzugKapital">Beteiligungsabzug Kapital</param>
        /// <param name="spezial">Spezial</param>
        /// <param name="satzBestGewBund">Satzbestimmender Gewinn des Bundes</param>
        /// <param name="satzBestGewKtGde">Satzbestimmender Gewinn des Kantons / der Gemeinde</param>
        /// <param name="satzBestGewReg">Satzbestimmender Gewinn der Regionalen Organisation</param>
        /// <param name="satzBestKap">Satzbestimmendes Kapital</param>
        /// <param name="periode">Anzahl Basismonate (Basisjahr)</param>
        /// <param name="gewSondersatz">Niedrigere Einkünfte bzw. Vorteile</param>
        /// <param name="wertLiegenschaften">Wert Grundstücke im Eigentum des Unternehmens</param>
        public static decimal SteuerbetragKapitalFR(string steuerjahr, string berechnung, string steuernehmer, string kanton, string gemeinde, string gesform, string gewBund, string gewKtGde, string gewRegulaer, string kapital, string betAbzugBund, string betAabzugKtGde, string betAbzugKapital, string spezial, string withTentatives, string satzBestGewBund, string satzBestGewKtGde, string satzBestGewReg, string satzBestKap, string periode, string gewSondersatz, string wertLiegenschaften) =>
            SteuerbetragKapital(steuerjahr, berechnung, steuernehmer, kanton, gemeinde, gesform, gewBund, gewKtGde, gewRegulaer, kapital, betAbzugBund, betAabzugKtGde, betAbzugKapital, spezial, withTentatives, satzBestGewBund, satzBestGewKtGde, satzBestGewReg, satzBestKap, periode, gewSondersatz, wertLiegenschaften);

        public static decimal SteuerbetragKapital(string steuerjahr, string berechnung, string steuernehmer, string kanton, string gemeinde, string gesform, string gewBund, string gewKtGde, string gewRegulaer, string kapital, string betAbzugBund, string betAbzugKtGde, string betAbzugKapital, string spezial, string withTentatives, string satzBestGewBund, string satzBestGewKtGde, string satzBestGewReg, string satzBestKap, string periode, string gewSondersatz, string wertLiegenschaften) {
            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // Fails before any arguments are read, just like SteuerbetragGewinn.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    // As in SteuerbetragGewinn, gewSondersatz is moved in front of kapital here.
                    // Every argument is a string, so a wrong position still compiles and only
                    // shows up as a wrong tax amount.
                    return BusinessLogic.SteuerbetragKapital(steuerjahr, berechnung, steuernehmer, kanton, gemeinde, gesform, gewBund, gewKtGde, gewRegulaer, gewSondersatz,
                                                             kapital, betAbzugBund, betAbzugKtGde, betAbzugKapital, spezial, withTentatives, satzBestGewBund, satzBestGewKtGde, satzBestGewReg, satzBestKap, periode, wertLiegenschaften,
                                                             DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> ermittelt die Steuerbusiness.Dll-Version im (expliziten) Format für Ablegen auf SQL-Server
        /// </summary>
        public static string VersionInfoDllFR() =>
            VersionInfoDll();

        /// <summary>
        /// No wizard or license guard here: the version string is returned even without a license
        /// and while a wizard is open. Only an exception leads to ERROR_VALUE_STRING.
        /// </summary>
        public static string VersionInfoDll() {
            try {
                return BusinessLogic.VersionInfoDll();
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        /// <summary> ermittelt die Steuerbusiness.Dll-Version im (expliziten) Format für Ablegen auf SQL-Server
        /// </summary>
        public static string VersionInfoFR() =>
            VersionInfo();
        /// <summary>
        /// No wizard or license guard, same as VersionInfoDll.
        /// </summary>
        public static string VersionInfo() {
            try {
                return BusinessLogic.VersionInfo();
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        /// <summary> ermittelt die Steuerbusiness.Dll-Datenstand im (expliziten) Format für Ablegen auf SQL-Server
        /// </summary>
        public static string VersionInfoDataFR() =>
            VersionInfoData();
        /// <summary>
        /// No wizard or license guard. The value comes from BusinessLogic.DataVersion, not from a
        /// method named after this one.
        /// </summary>
        public static string VersionInfoData() {
            try {
                return BusinessLogic.DataVersion();
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        /// <summary> Ermittelt die AHV-Beträge für Nichterwerbstätige.
        /// </summary>
        /// <param name="berechnung">Berechnung</param>
        /// <param name="vermoegen">Vermögen</param>
        /// <param name="renten">Renten</param>
        /// <param name="geschlecht1">Geschlecht</param>
        /// <param name="geburtsdatum">Geburtsdatum</param>
        /// <param name="geburtsdatumPartner">Geburtsdatum des Partners</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="beitragAusErwerb">Beitrag aus Erwerb</param>
        /// <param name="beitragAusErwerbPartner">Beitrag aus Erwerb des Partners</param>
        /// <param name="vollErwerbstaetig">Vollerwerbstätigkeit</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="beitragsdauerMonate">Beitragsdauer in Monaten</param>
        public static decimal AHVNichterwerbstaetigFR(string berechnung, string vermoegen, string renten, string geschlecht1, string geburtsdatum, string geburtsdatumPartner, string zivilstand, string beitragAusErwerb, string beitragAusErwerbPartner, string vollErwerbstaetig, string steuerjahr, string beitragsdauerMonate) =>
            AHVNichterwerbstaetig(berechnung, vermoegen, renten, geschlecht1, geburtsdatum, geburtsdatumPartner, zivilstand, beitragAusErwerb, beitragAusErwerbPartner, vollErwerbstaetig, steuerjahr, beitragsdauerMonate);

        /// <summary>
        /// The tax year comes after vollErwerbstaetig here, in the same position as in the
        /// BusinessLogic call, unlike in AHVIVNichterwerbstaetig.
        /// </summary>
        public static decimal AHVNichterwerbstaetig(string berechnung, string vermoegen, string renten, string geschlecht1, string geburtsdatum, string geburtsdatumPartner, string zivilstand, string beitragAusErwerb, string beitragAusErwerbPartner, string vollErwerbstaetig, string steuerjahr, string beitragsdauerMonate) {

            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // Same -999999 license value as the tax amount functions.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.AhvNichterwerbstaetig(berechnung, vermoegen, renten, geschlecht1, geburtsdatum, geburtsdatumPartner, zivilstand, beitragAusErwerb, beitragAusErwerbPartner, vollErwerbstaetig, steuerjahr, beitragsdauerMonate, DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt die AHV/IV-Beträge für Nichterwerbstätige.
        /// </summary>
        /// <param name="jahr">Steuerjahr</param>
        /// <param name="berechnung">Berechnung</param>
        /// <param name="vermoegen">Vermögen</param>
        /// <param name="renten">Renten</param>
        /// <param name="geschlecht">Geschlecht</param>
        /// <param name="geschlechtPartner">Geschlecht des Partners</param>
        /// <param name="geburtsdatum">Geburtsdatum</param>
        /// <param name="geburtsdatumPartner">Geburtsdatum des Partners</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="beitragAusErwerb">Beitrag aus Erwerb</param>
        /// <param name="beitragAusErwerbPartner">Beitrag aus Erwerb des Partners</param>
        /// <param name="vollErwerbstaetig">Vollerwerbstätigkeit</param>
        /// <param name="vollErwerbstaetigPartner">Vollerwerbstätigkeit des Partners</param>
        /// <param name="beitragsdauerMonate">Beitragsdauer in Monaten</param>
        /// <param name="beitragsdauerMonatePartner">Beitragsdauer in Monaten des Partners</param>
        public static decimal AHVIVNichterwerbstaetigFR(string jahr, string berechnung, string vermoegen, string renten, string geschlecht, string geschlechtPartner, string geburtsdatum, string geburtsdatumPartner, string zivilstand, string beitragAusErwerb, string beitragAusErwerbPartner, string vollErwerbstaetig, string vollErwerbstaetigPartner, string beitragsdauerMonate, string beitragsdauerMonatePartner, string kanton, string kanton2) =>
            AHVIVNichterwerbstaetig(jahr, berechnung, vermoegen, renten, geschlecht, geschlechtPartner, geburtsdatum, geburtsdatumPartner, zivilstand, beitragAusErwerb, beitragAusErwerbPartner, vollErwerbstaetig, vollErwerbstaetigPartner, beitragsdauerMonate, beitragsdauerMonatePartner, kanton, kanton2);

        /// <summary>
        /// The year parameter is named jahr here and steuerjahr in the other functions.
        /// </summary>
        public static decimal AHVIVNichterwerbstaetig(string jahr, string berechnung, string vermoegen, string renten, string geschlecht, string geschlechtPartner, string geburtsdatum, string geburtsdatumPartner, string zivilstand, string beitragAusErwerb, string beitragAusErwerbPartner, string vollErwerbstaetig, string vollErwerbstaetigPartner, string beitragsdauerMonate, string beitragsdauerMonatePartner, string kanton, string kanton2) {

            // Don't execute function if a wizard is shown (because formulas are re-calculated then). Return 0 (defined by SelneRel). It doesn't have a
            // dependency on our info.
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // Same license handling as AHVNichterwerbstaetig.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    // The year comes first in this method's signature but goes after
                    // vollErwerbstaetigPartner in the BusinessLogic call. Keep that order in mind
                    // when editing, since all the arguments are strings.
                    return BusinessLogic.AhvIvNichterwerbstaetig(berechnung, vermoegen, renten, geschlecht, geschlechtPartner, geburtsdatum, geburtsdatumPartner, zivilstand, beitragAusErwerb, beitragAusErwerbPartner, vollErwerbstaetig, vollErwerbstaetigPartner, jahr, beitragsdauerMonate, beitragsdauerMonatePartner, kanton, kanton2, DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt die Teilbesteuerungs-Bedingungen für Beteiligungsabzug.
        /// </summary>
        /// <param name="kanton">Kanton</param>
        /// <param name="steuerjahr">Steuerjahr</param>
        ///  <returns>Teilbesteuerung (Ja/Nein)</returns>
        public static string BedingungTeilbestBeteiligungFR(string kanton, string steuerjahr) =>
            BedingungTeilbestBeteiligung(kanton, steuerjahr);

        /// <summary>
        /// Like the other string functions, an open wizard returns ERROR_VALUE_STRING and not 0.
        /// </summary>
        public static string BedingungTeilbestBeteiligung(string kanton, string steuerjahr) {
            // This function has no comment of its own about the wizard, but it follows the same
            // rule as the others: do not calculate while a wizard is open.
            if (ExcelFreezerState.Instance.IsFrozen) return ERROR_VALUE_STRING;

            // Returns the string error value, not a Ja/Nein answer.
            if (!LicensingHelper.IsFunctionLicensed(true)) return ERROR_VALUE_STRING;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.BedingungTeilbestBeteiligung(kanton, steuerjahr);
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return ERROR_VALUE_STRING;
            }
        }

        /// <summary> Prüft ob die konkrete Vermögenssteuer zum Beteiligungsabzug gehören.
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kanton</param>
        /// <param name="vermoegenssteuer">gemeint ist das übergebene Objekt BezBeteiligung</param>
        /// <param name="betAnteil">BET_ANTEIL</param>
        /// <param name="betBetrag">BET_BETRAG</param>
        /// <param name="geschaeft">BET_IN_GESCHAEFT</param>
        ///  <returns>Zusatzbedingungen erfüllt</returns>
        public static bool BeteiligungSatzreduktionFR(string steuerjahr, string kanton, string vermoegenssteuer = "0", string betAnteil = "1", string betBetrag = "-1", string geschaeft = "0") =>
            BeteiligungSatzreduktion(steuerjahr, kanton, vermoegenssteuer, betAnteil, betBetrag, geschaeft);

        /// <summary>
        /// The defaults "0", "1", "-1" and "0" reach BusinessLogic unchanged as strings when a
        /// caller leaves those arguments out.
        /// </summary>
        public static bool BeteiligungSatzreduktion(string steuerjahr, string kanton, string vermoegenssteuer = "0", string betAnteil = "1", string betBetrag = "-1", string geschaeft = "0") {
            // A wizard, a missing license and an exception all return false here. In the sheet
            // that looks the same as a real "no", because a bool has no room for an error value.
            if (ExcelFreezerState.Instance.IsFrozen) return false;

            // An unlicensed call returns false, which a sheet cannot tell apart from a valid
            // negative result.
            if (!LicensingHelper.IsFunctionLicensed(true)) return false;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    // DecimalSeparator goes third here, ahead of the optional values, not last as
                    // in the amount functions.
                    return BusinessLogic.BeteiligungSatzreduktion(steuerjahr, kanton, DecimalSeparator, vermoegenssteuer, betAnteil, betBetrag, geschaeft);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return false;
            }
        }

        /// <summary> Ermittelt den Steuerbetrag bezüglich Beteiligungen.
        /// </summary>
        /// <param name="steuerjahr">Steuerjahr</param>
        /// <param name="kanton">Kanton</param>
        /// <param name="vermoegenssteuer">gemeint ist das übergebene Objekt BezBeteiligung</param>
        /// <param name="betAnteil">BET_ANTEIL</param>
        /// <param name="betBetrag">BET_BETRAG</param>
        /// <param name="geschaeft">BET_IN_GESCHAEFT</param>
        /// <returns>Steuerbetrag durch Formel</returns>
        public static decimal BeteiligungSteuerbarFR(string steuerjahr, string kanton, string vermoegenssteuer = "0", string betAnteil = "1", string betBetrag = "-1", string geschaeft = "0") =>
            BeteiligungSteuerbar(steuerjahr, kanton, vermoegenssteuer, betAnteil, betBetrag, geschaeft);

        /// <summary>
        /// Same defaults as BeteiligungSatzreduktion, but the result is a decimal, so failures
        /// return -999999 and the wizard case returns 0.
        /// </summary>
        public static decimal BeteiligungSteuerbar(string steuerjahr, string kanton, string vermoegenssteuer = "0", string betAnteil = "1", string betBetrag = "-1", string geschaeft = "0") {
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // Returns the -999999 error value for a failed license check.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    // DecimalSeparator goes third here too, so the defaulted values after it keep
                    // their own positions.
                    return BusinessLogic.BeteiligungSteuerbar(steuerjahr, kanton, DecimalSeparator, vermoegenssteuer, betAnteil, betBetrag, geschaeft);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt den Steuerbetrag für Einkommensquellensteuer.
        /// </summary>
        /// <param name="jahr">Steuerjahr</param>
        /// <param name="tarif">Steuertarif</param>
        /// <param name="betrag">Betrag</param>
        public static decimal QuellensteuerEinkommenFR(string jahr, string kanton, string tarif, string betrag) =>
            QuellensteuerEinkommen(jahr, kanton, tarif, betrag);

        /// <summary>
        /// kanton comes second, between jahr and tarif, in both the wrapper and the call.
        /// </summary>
        public static decimal QuellensteuerEinkommen(string jahr, string kanton, string tarif, string betrag) {
            if (ExcelFreezerState.Instance.IsFrozen) return 0;

            // Same license error value as the other amount functions.
            if (!LicensingHelper.IsFunctionLicensed(true)) return -999999;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    // Only the amount is numeric, so DecimalSeparator is passed for reading
                    // betrag.
                    return BusinessLogic.QuellensteuerEinkommen(jahr, kanton, tarif, betrag, DecimalSeparator);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return -999999;
            }
        }

        /// <summary> Ermittelt ob der Jahresausgleich gerechnet wird.
        /// </summary>
        /// <param name="jahr">Steuerjahr</param>
        /// <param name="kanton">Kanton</param>
        public static bool QuellensteuerJahresausgleichFR(string jahr, string kanton) =>
            QuellensteuerJahresausgleich(jahr, kanton);

        /// <summary>
        /// Returns a flag for year and canton only; no amounts are read, so no DecimalSeparator is
        /// passed.
        /// </summary>
        public static bool QuellensteuerJahresausgleich(string jahr, string kanton) {
            // False here means the same three things as in BeteiligungSatzreduktion, so callers
            // cannot tell a failed check from a year and canton with no annual adjustment.
            if (ExcelFreezerState.Instance.IsFrozen) return false;

            // Returns false here as well, so this too looks like a valid "no".
            if (!LicensingHelper.IsFunctionLicensed(true)) return false;

            try {
                using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo)) {
                    return BusinessLogic.QuellensteuerJahresausgleich(jahr, kanton);                    
                }
            }
            catch (Exception ex) {
                ex.LogException(Logger, false);
                return false;
            }
        }

        /// <summary> Ermittelt den Steuertarif für Einkommensquellensteuern.
        /// </summary>
        /// <param name="jahr">Jahr</param>
        /// <param name="kanton">Kanton</param>
        /// <param name="zivilstand">Zivilstand</param>
        /// <param name="anzKinder">Anzahl Kinder</param>
        /// <param name="konfession1">Konfession</param>
        /// <param name="doppelverdiener">Zweitverdienertarif gemäss Muster QST</param>
        /// <param name="hauptverdiener">Haupterwerb</param>
        /// <param name="grenzgänger">Grenzgänger</param>
        /// <param name="nebenerwerb">Nebenerwerb</param>
        /// <param name="vereinfacht">Vereinfachtes Verfahren</param>
        public static string QuellensteuerTarifFR(string jahr, string kanton, string zivilstand, string anzKinder,
            string konfession1, string doppelverdiener, string hauptverdiener, string grenzgänger, string nebenerwerb, string vereinfacht, string laendercode) =>
            QuellensteuerTarif(jahr, kanton, zivilstand, anzKinder, konfession1, doppelverdiener, hauptverdiener, grenzgänger, nebenerwerb, vereinfacht, laendercode);
    }
}

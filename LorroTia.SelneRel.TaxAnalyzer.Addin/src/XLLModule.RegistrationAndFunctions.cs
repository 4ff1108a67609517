/*
 * Exposes tax calculations and lookups as Excel worksheet functions and registers them with the
 * add-in's function list. When the module initializes, one of each function pair is hidden by the
 * creator language: names ending in "FR" stay visible only for a French creator. The descriptors,
 * with their final hidden flags, are then copied into FunctionHandler's list. Each worksheet entry
 * point in XLLContainer checks the freeze state, then the license, then calls BusinessLogic under
 * a temporary switch to the user's culture. Amount functions also pass Excel's decimal separator,
 * and exceptions are logged and turned into fixed return values so a failing cell still gets a
 * value.
 */
namespace LorroTia.SelneRel.TaxAnalyzer.Addin
{
    using System;
    using System.ComponentModel;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using ObroVik.MSO;
    using LorroTia.EvriVia.Logging;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Excel;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Functions;
    using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Licensing;
    using LorroTia.SelneRel.TaxAnalyzer.Logic;
    using NetOffice.ExcelApi;

    public partial class XLLModule : ADXXLLModule
    {
        /// <summary>
        /// Static so that both the instance handlers and the static worksheet methods in
        /// XLLContainer can use it; the worksheet methods write to it only from their catch blocks.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(XLLModule)); 

        /// <summary>
        /// Creates the components container on the first call and stores it in the components
        /// field, so every later call returns that same instance.
        /// </summary>
        public override IContainer GetContainer()
        {
            if (components == null)
            {
                components = new Container();
            }

            return components;
        }

        /// <summary>
        /// Runs when the assembly is registered for COM, which makes the add-in known to Excel; the
        /// work is done by the base module's internal helper.
        /// </summary>
        [ComRegisterFunction()]
        public static void RegisterXLL(Type t)
        {
            RegisterXLLInternal(t);
        }

        /// <summary>
        /// Counterpart to RegisterXLL, run when the assembly is unregistered for COM; it delegates
        /// to the base module's internal helper in the same way.
        /// </summary>
        [ComUnregisterFunction()]
        public static void UnregisterXLL(Type t)
        {
            UnregisterXLLInternal(t);
        }

        /// <summary>
        /// Initialization handler. The hiding pass must run before RegisterFunctions, because
        /// RegisterFunctions copies each descriptor's IsHidden flag into the function list, and any
        /// change made afterwards would not reach that list.
        /// </summary>
        private void XllModuleInitialized(object sender, EventArgs e)
        {
            Logger.Debug("XLLModuleInitialized called.");

            // Only the creator language decides which set is visible. Any value other than French
            // counts as the non-French case, so German and every other language show the names
            // without the "FR" suffix.
            bool _isDefaultFrLg = LanguageHandler.Instance.CreatorLanguage == Logic.Language.LanguageType.French;

            //Hide functions
            foreach (OBDELIXExcelFunctionDescriptor _function in this.TaxAnalyzer.FunctionDescriptors)
            {
                // Descriptors that are already hidden are skipped. The loop only ever sets
                // IsHidden to true and never clears it, so a function hidden by its declaration
                // stays hidden in both languages.
                if (_function.IsHidden)
                {
                    continue;
                }

                if (_isDefaultFrLg && !_function.FunctionName.EndsWith("FR"))
                {
                    _function.IsHidden = true;
                    continue;
                }

                if (!_isDefaultFrLg && _function.FunctionName.EndsWith("FR"))
                {
                    _function.IsHidden = true;
                    continue;
                }
            }

            this.RegisterFunctions();

            Logger.Debug("XLLModuleInitializedm finished.");
        }

        /// <summary>
        /// Marks the error as handled first, then logs it and shows a dialog to the user. All
        /// reporting of these errors goes through ExceptionHelper.
        /// </summary>
        private void OnObroVikError(OBDELIXErrorEventArgs e)
        {
            e.Handled = true;
            ExceptionHelper.LogException(e.OBDELIXError, Logger, true);
            ExceptionHelper.ShowExceptionDialog(e.OBDELIXError);
        }

        /// <summary>
        /// Rebuilds FunctionHandler's list from the descriptors. The list is cleared first, so
        /// calling this again replaces the entries instead of adding duplicates. Hidden functions
        /// are also added, with their IsHidden flag carried over.
        /// </summary>
        private void RegisterFunctions()
        {
            FunctionHandler.Instance.Functions.Clear();

            foreach (OBDELIXExcelFunctionDescriptor _excelFunctionDescriptor in this.TaxAnalyzer.FunctionDescriptors)
            {
                // The descriptor's FunctionName becomes the Id, and that Id is the same string the
                // "FR" suffix test in XllModuleInitialized checks. The Unicode name becomes the
                // display Name.
                Function _function = new Function
                {
                    Id = _excelFunctionDescriptor.FunctionName,
                    Name = _excelFunctionDescriptor.UnicodeName,
                    Description = _excelFunctionDescriptor.Description,
                    IsHidden = _excelFunctionDescriptor.IsHidden
                };

                // Parameters are added in descriptor order, so their position in the list matches
                // the argument position of the worksheet function.
                foreach (OBDELIXExcelParameterDescriptor _excelParameterDescriptor in _excelFunctionDescriptor.ParameterDescriptors)
                {
                    _function.Parameters.Add(new Parameter { Name = _excelParameterDescriptor.ParameterName });
                }

                FunctionHandler.Instance.Functions.Add(_function);
            }
        }

        internal static partial class XLLContainer
        {
            /// <summary>
            /// String and bool functions return these constants for a frozen workbook, a failed
            /// license check and an exception alike, so a caller cannot tell these cases apart. A
            /// false result is also the same value as a real "does not exist" answer.
            /// </summary>
            private const string ERROR_VALUE_STRING = "-1";
            private const bool ERROR_VALUE_BOOL = false;

            /// <summary>
            /// Read fresh on every call. If Excel is set to use the system separators, the current
            /// culture's separator is used; otherwise Excel's own setting is used. Example: a
            /// system using "," with Excel overridden to "." gives ".". It is evaluated while the
            /// argument list is built, which happens inside the language-switch scope, so
            /// CurrentCulture is read at that point.
            /// </summary>
            private static string DecimalSeparator
            {
                get
                {
                    return ExcelHandler.Instance.ExcelApplication.UseSystemSeparators
                        ? CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator
                        : ExcelHandler.Instance.ExcelApplication.DecimalSeparator;
                }
            }

            /// <summary>
            /// Each FR method forwards its arguments unchanged to the method without the suffix.
            /// The pair exists so that the registration step can show exactly one of the two names
            /// for each language.
            /// </summary>
            public static decimal RepartitionFactorFR(string steuerjahr, string kanton, string landwirtschaft)
            {
                return RepartitionFactor(steuerjahr, kanton, landwirtschaft);
            }

            /// <summary>
            /// The pattern shared by the decimal functions: a frozen workbook returns 0, a failed
            /// license check returns -999999, and an exception is logged and also returns -999999.
            /// </summary>
            public static decimal RepartitionFactor(string steuerjahr, string kanton, string landwirtschaft)
            {
                // The freeze check comes first, so while the workbook is frozen the license check
                // is never run and BusinessLogic is never called.
                if(ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                // The license check also comes before the try block. An exception thrown by
                // IsFunctionLicensed itself is therefore not caught here.
                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    // The catch block is outside the using block, so the switcher is disposed
                    // before an exception is logged, and disposal also runs when a normal result
                    // is returned.
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        // No decimal separator is passed here, unlike the amount functions below,
                        // so parsing is left to BusinessLogic under the switched culture.
                        return BusinessLogic.RepartitionFactor(steuerjahr, kanton, landwirtschaft);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal RepartitionswertFR(string steuerjahr, string kanton, string landwirtschaft)
            {
                return Repartitionswert(steuerjahr, kanton, landwirtschaft);
            }

            public static decimal Repartitionswert(string steuerjahr, string kanton, string landwirtschaft)
            {
                // Same order of checks as RepartitionFactor: freeze gives 0, a failed license
                // gives -999999, and an exception gives -999999.
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        return BusinessLogic.Repartitionswert(steuerjahr, kanton, landwirtschaft);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            /// <summary>
            /// The parameter order here is the order of the worksheet arguments; the call below
            /// passes them to BusinessLogic in a different order.
            /// </summary>
            public static decimal SteuerbetragLiegenschaft(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string steuerart, string steuersubjekt, string steuerwertanfangjahr, string steuerwertendejahr, string nutzungsart, string berechnunglig)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        // The arguments are reordered: steuerart and berechnunglig are passed
                        // before steuersubjekt, kanton and gemeinde, and DecimalSeparator is added
                        // last. Any change to either signature must keep this positional mapping
                        // in step, because all arguments are strings and the compiler cannot catch
                        // a swap.
                        return BusinessLogic.SteuerbetragLiegenschaft(
                             steuerjahr,
                             steuernehmer,
                             steuerart,
                             berechnunglig,
                             steuersubjekt,
                             kanton,
                             gemeinde,
                             steuerwertanfangjahr,
                             steuerwertendejahr,
                             nutzungsart,
                             DecimalSeparator
                             );
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal SteuerbetragLiegenschaftFR(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string steuerart, string steuersubjekt, string steuerwertanfangjahr, string steuerwertendejahr, string nutzungsart, string berechnunglig)
            {
                return SteuerbetragLiegenschaft(steuerjahr, steuernehmer, kanton, gemeinde, steuerart, steuersubjekt, steuerwertanfangjahr, steuerwertendejahr, nutzungsart, berechnunglig);
            }

            /// <summary>
            /// Forwards its twenty string arguments unchanged and in the same order as the
            /// worksheet arguments.
            /// </summary>
            public static decimal SteuerbetragEinkommenFR(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betragBund, string betragKtGde, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string anzKinder, string berechnung, string diffbetrag, string spezial, string withtentatives, string satzbestBund, string satzBestKtGde, string qualBetBund, string qualBetKtGde)
            {
                return SteuerbetragEinkommen(steuerjahr, steuernehmer, kanton, gemeinde, zivilstand, betragBund, betragKtGde, konfession1, konfession2, kirchgde1, kirchgde2, anzKinder, berechnung, diffbetrag, spezial, withtentatives, satzbestBund, satzBestKtGde, qualBetBund, qualBetKtGde);
            }

            public static decimal SteuerbetragEinkommen(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betragBund, string betragKtGde, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string anzKinder, string berechnung, string diffbetrag, string spezial, string withtentatives, string satzbestBund, string satzBestKtGde, string qualBetBund, string qualBetKtGde)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        // The arguments are passed in the same order as the worksheet parameters,
                        // with DecimalSeparator added as the final argument.
                        return BusinessLogic.SteuerbetragEinkommen(
                            steuerjahr, steuernehmer, kanton, gemeinde, zivilstand, betragBund, betragKtGde, konfession1,
                            konfession2, kirchgde1, kirchgde2, anzKinder, berechnung, diffbetrag, spezial, withtentatives, satzbestBund, satzBestKtGde, qualBetBund, qualBetKtGde, DecimalSeparator
                            );
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal SteuerbetragVermoegenFR(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betrag, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string anzKinder, string berechnung, string diffbetrag, string spezial, string withtentatives, string satzBestKtGde, string qualBetKtGde)
            {
                return SteuerbetragVermoegen(steuerjahr, steuernehmer, kanton, gemeinde, zivilstand, betrag, konfession1, konfession2, kirchgde1, kirchgde2, anzKinder, berechnung, diffbetrag, spezial, withtentatives, satzBestKtGde, qualBetKtGde);
            }

            /// <summary>
            /// Has the same shape as SteuerbetragEinkommen but takes a single betrag and only the
            /// cantonal rate-setting and qualifying values, not the federal ones.
            /// </summary>
            public static decimal SteuerbetragVermoegen(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betrag, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string anzKinder, string berechnung, string diffbetrag, string spezial, string withtentatives, string satzBestKtGde, string qualBetKtGde)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {

                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        // The arguments keep their worksheet order, and DecimalSeparator is
                        // appended as the last one.
                        return BusinessLogic.SteuerbetragVermoegen(
                            steuerjahr, steuernehmer, kanton, gemeinde, zivilstand, betrag, konfession1, konfession2, kirchgde1,
                            kirchgde2, anzKinder, berechnung, diffbetrag, spezial, withtentatives, satzBestKtGde, qualBetKtGde, DecimalSeparator
                            );
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal SteuerbetragVorsorgekapitalFR(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betrag, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string anzKinder, string auszahlAlter1, string geschlecht1, string kapitalWeitere1, string auszahlAlter2, string geschlecht2, string kapitalWeitere2, string berechnung, string diffbetrag, string withtentatives)
            {
                return SteuerbetragVorsorgekapital(steuerjahr, steuernehmer, kanton, gemeinde, zivilstand, betrag, konfession1, konfession2, kirchgde1, kirchgde2, anzKinder, auszahlAlter1, geschlecht1, kapitalWeitere1, auszahlAlter2, geschlecht2, kapitalWeitere2, berechnung, diffbetrag, withtentatives);
            }

            /// <summary>
            /// Takes two sets of payout age, sex and further-capital values, one per numbered
            /// person, and passes them in order followed by the separator.
            /// </summary>
            public static decimal SteuerbetragVorsorgekapital(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betrag, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string anzKinder, string auszahlAlter1, string geschlecht1, string kapitalWeitere1, string auszahlAlter2, string geschlecht2, string kapitalWeitere2, string berechnung, string diffbetrag, string withtentatives)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        return BusinessLogic.SteuerbetragVorsorgekapital(steuerjahr, steuernehmer, kanton, gemeinde, zivilstand, betrag, konfession1, konfession2, kirchgde1, kirchgde2, anzKinder, auszahlAlter1, geschlecht1, kapitalWeitere1, auszahlAlter2, geschlecht2, kapitalWeitere2, berechnung, diffbetrag, withtentatives, DecimalSeparator);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal SteuerbetragVorsorgekapitalQuelleFR(string steuerjahr, string steuernehmer, string kanton, string zivilstand, string betrag, string anzKinder, string withtentatives)
            {
                return SteuerbetragVorsorgekapitalQuelle(steuerjahr, steuernehmer, kanton, zivilstand, betrag, anzKinder, withtentatives);
            }

            /// <summary>
            /// A shorter variant without gemeinde and the church arguments; it still passes the
            /// decimal separator for the amount it forwards.
            /// </summary>
            public static decimal SteuerbetragVorsorgekapitalQuelle(string steuerjahr, string steuernehmer, string kanton, string zivilstand, string betrag, string anzKinder, string withtentatives)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        return BusinessLogic.SteuerbetragVorsorgekapitalQuelle(steuerjahr, steuernehmer, kanton, zivilstand, betrag, anzKinder, withtentatives, DecimalSeparator);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal SteuerbetragLiqGewinnFR(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betragBund, string betragKtGde, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string anzKinder, string spezial, string withtentatives)
            {
                return SteuerbetragLiqGewinn(steuerjahr, steuernehmer, kanton, gemeinde, zivilstand, betragBund, betragKtGde, konfession1, konfession2, kirchgde1, kirchgde2, anzKinder, spezial, withtentatives);
            }

            /// <summary>
            /// Amount arguments are split between a federal value and a cantonal and municipal
            /// value, as in SteuerbetragEinkommen.
            /// </summary>
            public static decimal SteuerbetragLiqGewinn(string steuerjahr, string steuernehmer, string kanton, string gemeinde, string zivilstand, string betragBund, string betragKtGde, string konfession1, string konfession2, string kirchgde1, string kirchgde2, string anzKinder, string spezial, string withtentatives)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        // The arguments keep their worksheet order, and DecimalSeparator is
                        // appended after withtentatives.
                        return BusinessLogic.SteuerbetragLiqGewinn(
                            steuerjahr, steuernehmer, kanton, gemeinde, zivilstand, betragBund, betragKtGde, konfession1, konfession2, kirchgde1, kirchgde2, anzKinder, spezial, withtentatives, DecimalSeparator);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static string VermoegenSpezialFR(string steuerjahr, string kanton, string vermögensertrag, string dividendeQualifiziert, string einkommenSteuerbar, string einkommenSatzbestimmend, string einkommenNetto, string sozialabzügeEinkommen, string einkommenSteuern, string reserveParameter)
            {
                return VermoegenSpezial(steuerjahr, kanton, vermögensertrag, dividendeQualifiziert, einkommenSteuerbar, einkommenSatzbestimmend, einkommenNetto, sozialabzügeEinkommen, einkommenSteuern, reserveParameter);
            }

            /// <summary>
            /// Returns a string rather than a decimal, so every failure path returns
            /// ERROR_VALUE_STRING instead of a number.
            /// </summary>
            public static string VermoegenSpezial(string steuerjahr, string kanton, string vermögensertrag, string dividendeQualifiziert, string einkommenSteuerbar, string einkommenSatzbestimmend, string einkommenNetto, string sozialabzügeEinkommen, string einkommenSteuern, string reserveParameter)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    // Unlike the decimal functions, a frozen workbook here returns the same "-1"
                    // string as a failed license check, not a neutral value.
                    return ERROR_VALUE_STRING;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return ERROR_VALUE_STRING;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        // DecimalSeparator takes the final argument position in the BusinessLogic
                        // call.
                        return BusinessLogic.VermoegenSpezial(steuerjahr, kanton, vermögensertrag, dividendeQualifiziert, einkommenSteuerbar, einkommenSatzbestimmend, einkommenNetto, sozialabzügeEinkommen, einkommenSteuern, DecimalSeparator);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return ERROR_VALUE_STRING;
                }
            }

            public static string GemeindeAusBfsFR(string steuerjahr, string bfsNr)
            {
                return GemeindeAusBfs(steuerjahr, bfsNr);
            }

            /// <summary>
            /// A lookup that takes only a year and a municipality number; no separator is passed
            /// because no amounts are parsed.
            /// </summary>
            public static string GemeindeAusBfs(string steuerjahr, string bfsNr)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return ERROR_VALUE_STRING;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return ERROR_VALUE_STRING;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        return BusinessLogic.GemeindeAusBfs(steuerjahr, bfsNr);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return ERROR_VALUE_STRING;
                }
            }

            public static string KantonAusBfsFR(string steuerjahr, string bfsNr)
            {
                return KantonAusBfs(steuerjahr, bfsNr);
            }

            /// <summary>
            /// Same shape as GemeindeAusBfs, returning ERROR_VALUE_STRING in each of the three
            /// failure cases.
            /// </summary>
            public static string KantonAusBfs(string steuerjahr, string bfsNr)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return ERROR_VALUE_STRING;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return ERROR_VALUE_STRING;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        return BusinessLogic.KantonAusBfs(steuerjahr, bfsNr);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return ERROR_VALUE_STRING;
                }
            }

            public static bool GemeindeExistiertFR(string steuerjahr, string kanton, string gemeinde)
            {
                return GemeindeExistiert(steuerjahr, kanton, gemeinde);
            }

            /// <summary>
            /// Returns false when frozen, unlicensed or on an exception, so a false cell value does
            /// not on its own prove that the municipality is missing.
            /// </summary>
            public static bool GemeindeExistiert(string steuerjahr, string kanton, string gemeinde)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return ERROR_VALUE_BOOL;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return ERROR_VALUE_BOOL;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        return BusinessLogic.GemeindeExistiert(steuerjahr, kanton, gemeinde);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return ERROR_VALUE_BOOL;
                }
            }

            public static decimal SteuerParameterFR(string steuerjahr, string kanton, string bereich, string gruppe, string bezeichnung, string gemeinde, string konfession1, string kirchgde1)
            {
                return SteuerParameter(steuerjahr, kanton, bereich, gruppe, bezeichnung, gemeinde, konfession1, kirchgde1);
            }

            /// <summary>
            /// Unlike the other decimal functions, a frozen workbook here returns -999999 rather
            /// than 0, the same value as a failed license check or an exception.
            /// </summary>
            public static decimal SteuerParameter(string steuerjahr, string kanton, string bereich, string gruppe, string bezeichnung, string gemeinde, string konfession1, string kirchgde1)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return -999999;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        // No decimal separator is passed; all eight arguments are forwarded in
                        // their worksheet order.
                        return BusinessLogic.SteuerParameter(steuerjahr, kanton, bereich, gruppe, bezeichnung, gemeinde, konfession1, kirchgde1);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal AbzugEinkommenVermoegenFR(string kanton, string abzugArt, string zivilstand, string beitraegeS23, string anzKinder, string bruttolohn1, string bruttolohn2, string nettolohn1, string nettolohn2, string steuerjahr, string spezial)
            {
                return AbzugEinkommenVermoegen(kanton, abzugArt, zivilstand, beitraegeS23, anzKinder, bruttolohn1, bruttolohn2, nettolohn1, nettolohn2, steuerjahr, spezial);
            }

            /// <summary>
            /// The worksheet order here starts with kanton and places steuerjahr near the end,
            /// unlike most functions in this class, which take steuerjahr first.
            /// </summary>
            public static decimal AbzugEinkommenVermoegen(string kanton, string abzugArt, string zivilstand, string beitraegeS23, string anzKinder, string bruttolohn1, string bruttolohn2, string nettolohn1, string nettolohn2, string steuerjahr, string spezial)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        return BusinessLogic.AbzugEinkommenVermoegen(kanton, abzugArt, zivilstand,
                            beitraegeS23, anzKinder, nettolohn1, nettolohn2, steuerjahr, spezial, DecimalSeparator);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal AbzugBescheidenRentnerFR(string steuerjahr, string kanton, string zivilstand, string anzKinder, string einkommenTotal, string einkommenRein, string einkommenSteuerbar, string vermoegenSteuerbar = "0", string anzAhvivRentner = "0")
            {
                return AbzugBescheidenRentner(steuerjahr, kanton, zivilstand, anzKinder, einkommenTotal, einkommenRein, einkommenSteuerbar, vermoegenSteuerbar, anzAhvivRentner);
            }

            /// <summary>
            /// The last two arguments are optional and default to "0". The FR wrapper declares the
            /// same defaults and forwards its own values, so both entry points behave the same when
            /// those arguments are left out.
            /// </summary>
            public static decimal AbzugBescheidenRentner(string steuerjahr, string kanton, string zivilstand, string anzKinder, string einkommenTotal, string einkommenRein, string einkommenSteuerbar, string vermoegenSteuerbar = "0", string anzAhvivRentner = "0")
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                        {
                            // The two optional values are forwarded in order, followed by
                            // DecimalSeparator as the last argument.
                            return BusinessLogic.AbzugBescheidenRentner(steuerjahr, kanton, zivilstand,
                                anzKinder, einkommenTotal, einkommenRein, einkommenSteuerbar,
                                vermoegenSteuerbar, anzAhvivRentner, DecimalSeparator);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            public static decimal FreibetragErbschaftFR(string steuerjahr, string steuerNehmer, string kanton, string empfaenger, string withTentatives)
            {
                return FreibetragErbschaft(steuerjahr, steuerNehmer, kanton, empfaenger, withTentatives);
            }

            /// <summary>
            /// Follows the usual order of checks: freeze gives 0, a failed license gives -999999,
            /// and an exception gives -999999. No decimal separator is passed.
            /// </summary>
            public static decimal FreibetragErbschaft(string steuerjahr, string steuerNehmer, string kanton, string empfaenger, string withTentatives)
            {
                if (ExcelFreezerState.Instance.IsFrozen)
                {
                    return 0;
                }

                if (!LicensingHelper.IsFunctionLicensed(true))
                {
                    return -999999;
                }

                try
                {
                    using (new TemporaryLanguageSwitcher(LanguageHandler.Instance.UserCultureInfo))
                    {
                        return BusinessLogic.FreibetragErbschaft(steuerjahr, steuerNehmer, kanton, empfaenger, withTentatives);
                    }
                }
                catch (Exception ex)
                {
                    ExceptionHelper.LogException(ex, Logger, false);
                    return -999999;
                }
            }

            /// <summary>
            /// Forwards its five arguments unchanged to FreibetragSchenkung, following the same FR
            /// forwarding pattern as the other pairs.
            /// </summary>
            public static decimal FreibetragSchenkungFR(string steuerjahr, string steuerNehmer, string kanton, string empfaenger, string withTentatives)
            {
                return FreibetragSchenkung(steuerjahr, steuerNehmer, kanton, empfaenger, withTentatives);
            }
        }
    }
}

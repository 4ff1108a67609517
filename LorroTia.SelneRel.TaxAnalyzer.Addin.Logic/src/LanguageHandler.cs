/*
 * Resolves three kinds of culture for the add-in: a creator culture for the add-in's own UI, a
 * fixed English technical culture, and a user culture kept per workbook GUID. The creator culture
 * is chosen once and cached. It comes from the saved user setting, otherwise from Excel's UI
 * language in the registry, with the neutral culture used on any failure. The user culture comes
 * from the workbook's language cell, then from the settings stored in the workbook, then from the
 * creator culture. All of this state lives in one lazily created instance.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Helper;
using LorroTia.SelneRel.TaxAnalyzer.Logic;
using Microsoft.Win32;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic
{
    using System;
    using System.Collections.Generic;

    public class LanguageHandler
    {
		/// <summary>
		/// Named cell that may hold the workbook's language code; GetUserCultureInfo reads it
		/// first.
		/// </summary>
		public const string LANGUAGE_CELL_NAME = "tw_language";
		public const string LANGUAGE_MIGRATION_CELL_NAME = "tw_language";

		private static LanguageHandler instance;
        /// <summary>
        /// {0} is filled with the Excel major version, so version 16 gives
        /// Software\Microsoft\Office\16.0\Common\LanguageResources under HKEY_CURRENT_USER.
        /// </summary>
        private const string EXCEL_LANGUAGE_REGISTRY_KEY = @"Software\Microsoft\Office\{0}.0\Common\LanguageResources";
        private const string EXCEL_UI_LANGUAGE_REGISTRY_KEY = @"UILanguage";
        private const Language.LanguageType DEFAULT_CREATOR_LANGUAGE = Language.LanguageType.German;

        private CultureInfo creatorCultureInfo;
        private CultureInfo technicalCultureInfo;
        /// <summary>
        /// Keyed by workbook GUID so each open workbook keeps its own user culture.
        /// GetUserCultureInfo fills entries lazily and SetUserLanguage replaces them.
        /// </summary>
        private readonly Dictionary<Guid, CultureInfo> userCultureInfoPerWorkbook = new Dictionary<Guid, CultureInfo>();

        public static LanguageHandler Instance
        {
            get { return instance ?? (instance = new LanguageHandler()); }
        }

        public Language.LanguageType CreatorLanguage
        {
            get
            {
                return GetLanguageType(GetCreatorCultureInfo());
            }
            set
            {
                // Replaces the cached creator culture and persists its two-letter code, so French
                // saves "fr". GetCreatorCultureInfo reads that saved code before the registry on a
                // later run. An unknown language type throws in GetCultureInfo before anything is
                // saved.
                creatorCultureInfo = GetCultureInfo(value);
				SettingHandler.SaveUsersUCulture(creatorCultureInfo.TwoLetterISOLanguageName);
			}
        }

        public CultureInfo CreatorCultureInfo
        {
            get
            {
                return GetCreatorCultureInfo();
            }
        }

		public CultureInfo TechnicalCultureInfo
        {
            get
            {
                return GetTechnicalCultureInfo();
            }
        }

        public CultureInfo UserCultureInfo
        {
            get
            {
                return GetUserCultureInfo();
            }
        }

        public void ApplyCreatorLanguageToThread()
        {
            // Sets only the UI culture of the calling thread, so resource lookups follow the
            // creator language while number and date formatting stay unchanged.
            Thread.CurrentThread.CurrentUICulture = GetCreatorCultureInfo();
        }

        static readonly ILogger Logger = LogManager.GetLogger(typeof(LanguageHandler));

        private LanguageHandler()
        {
        }

        /// <summary>
        /// Languages the creator UI may use. A registry culture whose language is not in this list
        /// falls back to German.
        /// </summary>
        public static IList<Language.LanguageType> GetCreatorLanguages()
        {
            IList<Language.LanguageType> result = new List<Language.LanguageType>();
            result.Add(Language.LanguageType.German);
            result.Add(Language.LanguageType.French);
            return result;
        }

        /// <summary>
        /// Builds a new list on every call, so a caller can change it without affecting other
        /// callers.
        /// </summary>
        public static IList<Language.LanguageType> GetAllLanguages()
        {
            IList<Language.LanguageType> result = new List<Language.LanguageType>();
			result.Add(Language.LanguageType.German);
			result.Add(Language.LanguageType.French);

			return result;
        }

        /// <summary>
        /// Save excel culture code (fr-CH) instead of sidebar culture code (fr). This allows us to split cultures for some languages, while having only one language selection in the sidebar
        /// </summary>
        public void SetUserLanguage(string excelLanguage, Guid currentWorkbookGuid)
        {
            // Remove does nothing for an absent key, so the following Add replaces any earlier
            // entry without throwing on a duplicate GUID.
            userCultureInfoPerWorkbook.Remove(currentWorkbookGuid);
            userCultureInfoPerWorkbook.Add(currentWorkbookGuid, LanguageHelper.ConvertExcelCodeToExcelCulture(excelLanguage));
        }

        public bool IsValidLanguage(string excelLanguage)
        {
            // A code counts as valid only in the sense that the converter yields a non-null
            // culture for it.
            return LanguageHelper.ConvertExcelCodeToExcelCulture(excelLanguage) != null;
        }

        internal static CultureInfo GetCultureInfo(Language.LanguageType language)
        {
            // Returns neutral cultures. Any language type not listed here throws
            // NotImplementedException.
            switch (language)
            {
                case Language.LanguageType.English:
                    return new CultureInfo("en");
                case Language.LanguageType.German:
                    return new CultureInfo("de");
                case Language.LanguageType.French:
                    return new CultureInfo("fr");
                case Language.LanguageType.Italian:
                    return new CultureInfo("it");
                default:
                    throw new NotImplementedException(string.Format(CultureInfo.CurrentCulture, "Language '{0}' is unknown.", language));
            }
        }

        /// <summary>
        /// Every branch stores its result in creatorCultureInfo, so the settings and the registry
        /// are consulted only while the cache is empty. Apart from this method, only the
        /// CreatorLanguage setter changes the cache.
        /// </summary>
        private CultureInfo GetCreatorCultureInfo()
        {
            // use caching
            if (creatorCultureInfo != null)
            {
                return creatorCultureInfo;
            }

            try
            {
                // A saved culture code takes priority over Excel's own UI language.
                if (!string.IsNullOrEmpty(SettingHandler.GetUsersUCulture()))
                {
                    creatorCultureInfo = new CultureInfo(SettingHandler.GetUsersUCulture());
                    return creatorCultureInfo;
                }

                var excelVersion = ExcelVersionHelper.GetCurrentExcelVersion();

                // A version of 0 means no Excel version was determined, so no registry path can be
                // built.
                if (excelVersion == 0)
                {
                    Logger.WarnFormat("Default language was not set because Excel version '{0}' is illegal.", excelVersion);
                    creatorCultureInfo = Language.NeutralCultureManager.Instance.NeutralCulture;
                    return creatorCultureInfo;
                }

                var registryKey = string.Format(CultureInfo.CurrentCulture, EXCEL_LANGUAGE_REGISTRY_KEY, excelVersion);

                // Opened read-only. A missing key means Excel has no language resources recorded
                // for this version.
                var key = Registry.CurrentUser.OpenSubKey(registryKey, false);
                if (key == null)
                {
                    Logger.WarnFormat("Default language was not set because no registry key with name '{0}' was found.", registryKey);
                    creatorCultureInfo = Language.NeutralCultureManager.Instance.NeutralCulture;
                    return creatorCultureInfo;
                }

                var registryValue = key.GetValue(EXCEL_UI_LANGUAGE_REGISTRY_KEY, false);
                if (registryValue == null)
                {
                    Logger.WarnFormat("Thread language was not set because no value with name '{0}' was found. NULL", EXCEL_UI_LANGUAGE_REGISTRY_KEY);
                    creatorCultureInfo = Language.NeutralCultureManager.Instance.NeutralCulture;
                    return creatorCultureInfo;
                }

                int value;
                // NumberStyles.None accepts digits only, so a value with a sign, whitespace or hex
                // notation fails and the neutral culture is used.
                if (!int.TryParse(registryValue.ToString(), NumberStyles.None, CultureInfo.CurrentCulture, out value))
                {
                    Logger.WarnFormat("Thread language was not set because no value with name '{0}' was found. Parse Error", EXCEL_UI_LANGUAGE_REGISTRY_KEY);
                    creatorCultureInfo = Language.NeutralCultureManager.Instance.NeutralCulture;
                    return creatorCultureInfo;
                }

                // The registry value is treated as a culture identifier. An English UI, for
                // example, maps to English, which is not a creator language, so German is used
                // instead.
                var culture = new CultureInfo(value);
                if (!GetCreatorLanguages().Contains(GetLanguageType(culture)))
                {
                    culture = GetCultureInfo(Language.LanguageType.German);
                }
                creatorCultureInfo = culture;
                return creatorCultureInfo;
            }
            catch (Exception ex)
            {
                // Any exception above lands here, including an identifier CultureInfo does not
                // know or a registry access error, and the neutral culture is cached.
                Logger.Error("Unable to create a culture info. Neutral culture will be used", ex);
                creatorCultureInfo = Language.NeutralCultureManager.Instance.NeutralCulture;
                return creatorCultureInfo;
            }
        }

        /// <summary>
        /// The culture is computed once per active workbook and then cached. Later edits to the
        /// language cell or the saved settings are not seen until SetUserLanguage replaces the
        /// entry.
        /// </summary>
        private CultureInfo GetUserCultureInfo()
        {
            if (!userCultureInfoPerWorkbook.ContainsKey(ExcelHandler.Instance.ActiveWorkbookGuid))
            {
                CultureInfo cultureInfo = null;
                string excelLanguage = null;

                if (ExcelHandler.Instance.HasCellName(LANGUAGE_CELL_NAME))
                {
                    excelLanguage = ExcelHandler.Instance.GetCellValue(LANGUAGE_CELL_NAME);
                }

                // A non-empty cell wins, and its converted culture is cached as it is, without the
                // settings or creator fallbacks.
                if (!string.IsNullOrEmpty(excelLanguage))
                {
                    cultureInfo = LanguageHelper.ConvertExcelCodeToExcelCulture(excelLanguage);
                }
				else
				{
					// Language was not found in the language cell, use language from the saved settings
                    if (!string.IsNullOrEmpty(SettingHandler.GetSetting().UserLanguage))
					{
                        // GetSetting reads what SaveSettings wrote into the active workbook's
                        // document properties, so this fallback is also per workbook.
                        cultureInfo = new CultureInfo(SettingHandler.GetSetting().UserLanguage);
					}

					// Otherwise take the creator language of the AddIn.
					if (cultureInfo == null)
					{
						cultureInfo = GetCreatorCultureInfo();
					}
				}
                userCultureInfoPerWorkbook.Add(ExcelHandler.Instance.ActiveWorkbookGuid, cultureInfo);
            }

            return userCultureInfoPerWorkbook[ExcelHandler.Instance.ActiveWorkbookGuid];
        }

        private CultureInfo GetTechnicalCultureInfo()
        {
            // Always English, created on first use and then cached.
            return technicalCultureInfo ?? (technicalCultureInfo = GetCultureInfo(Language.LanguageType.English));
        }

        /// <summary>
        /// Compares the upper-cased two-letter code. Anything other than FR, EN or IT maps to
        /// German.
        /// </summary>
        private static Language.LanguageType GetLanguageType(CultureInfo cultureInfo)
        {
            if (cultureInfo.TwoLetterISOLanguageName.ToUpper(CultureInfo.CurrentCulture) == "FR") return Language.LanguageType.French;
            if (cultureInfo.TwoLetterISOLanguageName.ToUpper(CultureInfo.CurrentCulture) == "EN") return Language.LanguageType.English;
            if (cultureInfo.TwoLetterISOLanguageName.ToUpper(CultureInfo.CurrentCulture) == "IT") return Language.LanguageType.Italian;

			return Language.LanguageType.German;
        }
    }
}

/*
 * Reads the custom string document properties of an Excel file and turns them into template
 * metadata: an id, a localized title and description, an optional version and an obsolete flag.
 * TryLoadTemplateFromFile is the entry point. It reads the properties once and hands that same
 * collection to LoadExcelTemplate, which runs the per-field readers. A file without a non-empty
 * TW_ID property yields no template. Any exception during reading or parsing is logged and
 * reported as failure instead of being thrown. Localized properties are matched by key prefix, and
 * their trailing suffix is mapped to a language code by GetTaxLangCodeFromExcelLangCode.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.Utilities.Office;
using LorroTia.SelneRel.Standard.Logic;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Pool
{
    public class ExcelTemplate
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ExcelTemplate));

        /// <summary>
        /// Property keys are compared case-insensitively throughout. The {0} in the title and
        /// description keys is filled with an empty string, which leaves the prefix that
        /// ReadLocalizedValue matches on.
        /// </summary>
        private const string CUSTOM_PROP_KEY_ID = "TW_ID";
        private const string CUSTOM_PROP_KEY_TITLE_TEMPLATE = "TW_TITLE_{0}";
        private const string CUSTOM_PROP_KEY_DESCRIPTION_TEMPLATE = "TW_DESCRIPTION_{0}";
        private const string CUSTOM_PROP_KEY_VERSION = "TW_VERSION";
        private const string CUSTOM_PROP_KEY_OBSOLETE = "TW_OBSOLETE";

        /// <summary>
        /// These are the suffixes recognised after the title or description prefix. Each maps to
        /// its counterpart below, for example FR to FR-CH.
        /// </summary>
        private const string LANGUAGE_CODE_DE = "DE";
        private const string LANGUAGE_CODE_FR = "FR";
        private const string LANGUAGE_CODE_IT = "IT";
        private const string LANGUAGE_CODE_EN = "EN";

        /// <summary>
        /// These codes are stored on the resulting LocalizedString entries. EN-US is also the
        /// result for any unrecognised suffix.
        /// </summary>
        private const string LANG_CODE_TAX_DE = "DE-CH";
        private const string LANG_CODE_TAX_FR = "FR-CH";
        private const string LANG_CODE_TAX_IT = "IT-CH";
        private const string LANG_CODE_TAX_EN = "EN-US";

        /// <summary>
        /// Stores the values exactly as given. Unlike loading from a file, it applies no fallback
        /// title, so title may be null here.
        /// </summary>
        public ExcelTemplate(string path, string templateId, LocalizableString title, LocalizableString description,
            int? version, bool isObsolete)
        {
            Path = path;
            Id = templateId;
            LocalizedTitle = title;
            LocalizedDescription = description;
            Version = version;
            IsObsolete = isObsolete;
        }

        /// <summary>
        /// Used by LoadExcelTemplate, which sets the remaining metadata through an object
        /// initializer.
        /// </summary>
        private ExcelTemplate(string path, string id)
        {
            Path = path;
            Id = id;
        }

        public string Id { get; set; }

        public string Path { get; set; }

        /// <summary>
        /// Resolves the localized title through LanguageHelper on every read. It is null only when
        /// no LocalizedTitle was set, and a template loaded from a file always has one because
        /// ReadTemplateTitle falls back to the file name.
        /// </summary>
        public string Title
        {
            get
            {
                if (LocalizedTitle == null)
                {
                    return null;
                }
                return LanguageHelper.GetText(LocalizedTitle);
            }
        }

        public LocalizableString LocalizedTitle { get; private set; }

        /// <summary>
        /// Unlike Title, this is null for a loaded template that has no TW_DESCRIPTION_ property.
        /// </summary>
        public string Description
        {
            get
            {
                if (LocalizedDescription == null)
                {
                    return null;
                }
                return LanguageHelper.GetText(LocalizedDescription);
            }
        }

        public LocalizableString LocalizedDescription { get; private set; }

        public int? Version { get; set; }

        public Category Category { get; set; }

        public Guid ModuleId { get; set; }

        public bool IsLicensed { get; set; }

        public bool Is3RdParty { get; set; }

        public bool IsObsolete { get; set; }

        /// <summary>
        /// Returns false in two cases: when an exception occurs, and when LoadExcelTemplate returns
        /// null because the file has no usable id.
        /// </summary>
        public static bool TryLoadTemplateFromFile(string filePath, out ExcelTemplate template)
        {
            try
            {
                var documentProperties = ExcelFileHelper.ReadCustomStringProperties(filePath);
                template = LoadExcelTemplate(filePath, documentProperties);
            }
            catch (Exception ex)
            {
                // The exception is swallowed so the caller only sees false. It is written to the
                // log only when error logging is enabled.
                if (Logger.IsErrorEnabled)
                {
                    var message = string.Format(CultureInfo.InvariantCulture,
                        "Cannot load excel template '{0}'", filePath);
                    Logger.Error(message, ex);
                }
                template = null;
            }

            return template != null;
        }

        private static ExcelTemplate LoadExcelTemplate(string filePath,
            ICollection<DocumentPropertyString> documentProperties)
        {
            ExcelTemplate template = null;

            // SingleOrDefault throws if two properties match TW_ID in any casing. That exception
            // reaches the catch in TryLoadTemplateFromFile, and the file is rejected.
            var templateId = documentProperties
                .Where(p => string.Equals(p.Key, CUSTOM_PROP_KEY_ID, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Value).SingleOrDefault();

            if (!string.IsNullOrEmpty(templateId))
            {
                Logger.DebugFormat("Loading excel template '{0}' with id '{1}'", filePath, templateId);

                // Only the id is mandatory. The other readers log warnings and fall back to
                // defaults when their properties are missing.
                template = new ExcelTemplate(filePath, templateId)
                {
                    LocalizedTitle = ReadTemplateTitle(documentProperties, filePath),
                    LocalizedDescription = ReadTemplateDescription(documentProperties, filePath),
                    Version = ReadTemplateVersion(documentProperties, filePath),
                    IsObsolete = ReadTemplateIsObsolete(documentProperties, filePath)
                };
            }
            else
            {
                Logger.WarnFormat("Cannot load excel template '{0}', document property '{1}' does not exist", filePath,
                    CUSTOM_PROP_KEY_ID);
            }
            return template;
        }


        private static LocalizableString ReadTemplateTitle(ICollection<DocumentPropertyString> documentProperties,
            string filePath)
        {
            var title = ReadLocalizedValue(CUSTOM_PROP_KEY_TITLE_TEMPLATE, documentProperties, filePath);
            if (title != null)
            {
                Logger.DebugFormat("Document title for template '{0}' is: '{1}'", filePath,
                    LanguageHelper.GetText(title));
            }
            else
            {
                Logger.WarnFormat("No document title found for template '{0}', using filename as title", filePath);

                // For example, C:\Templates\Budget.xltx gives Budget, which becomes the title text
                // for every configured language.
                var filename = System.IO.Path.GetFileNameWithoutExtension(filePath);

                title = new LocalizableString
                {
                    LocalizedStrings = new LocalizableStringList()
                };

                var availableLanguages = LanguageConfiguration.GetAvailableLanguages();

                foreach (var language in availableLanguages)
                {
                    var item = new LocalizedString
                    {
                        LanguageCode = language.LanguageCode,
                        Text = filename
                    };

                    title.LocalizedStrings.Add(item);
                }
            }

            return title;
        }

        private static LocalizableString ReadTemplateDescription(ICollection<DocumentPropertyString> documentProperties,
            string filePath)
        {
            // There is no fallback here, so a null from ReadLocalizedValue passes straight
            // through.
            var description = ReadLocalizedValue(CUSTOM_PROP_KEY_DESCRIPTION_TEMPLATE, documentProperties, filePath);

            if (description != null)
            {
                Logger.DebugFormat("Document description for template '{0}' is: '{1}'", filePath,
                    LanguageHelper.GetText(description));
            }
            else
            {
                Logger.WarnFormat("Document description for template '{0}' has not been set", filePath);
            }

            return description;
        }

        private static int? ReadTemplateVersion(IEnumerable<DocumentPropertyString> documentProperties,
            string filePath)
        {
            int? version = null;

            // Unlike the id and obsolete lookups, FirstOrDefault tolerates duplicate keys and
            // takes the first match.
            var versionString = documentProperties.Where(p => string.Equals(p.Key, CUSTOM_PROP_KEY_VERSION, StringComparison.OrdinalIgnoreCase))
                .Select(p => p.Value).FirstOrDefault();

            if (string.IsNullOrEmpty(versionString))
            {
                Logger.WarnFormat("No version definied in template '{0}'", filePath);
            }
            else
            {
                int parsedInt;
                // A value such as "12" becomes 12. A value like "1.5" or "v2" fails to parse, so
                // the version stays null and a warning is logged.
                if (int.TryParse(versionString, out parsedInt))
                {
                    version = parsedInt;
                }
                else
                {
                    Logger.WarnFormat("Cannot convert '{0}' to a version in template '{1}'", versionString,
                        filePath);
                }
            }
            return version;
        }

        private static bool ReadTemplateIsObsolete(IEnumerable<DocumentPropertyString> documentProperties, string filePath)
        {
            // Only the presence of the key counts, so a TW_OBSOLETE property with any value, even
            // "false", marks the template obsolete. Duplicate keys make SingleOrDefault throw,
            // which fails the whole load.
            bool isObsolete = documentProperties.SingleOrDefault(p => 
                string.Equals(p.Key, CUSTOM_PROP_KEY_OBSOLETE, StringComparison.OrdinalIgnoreCase)) != null;
            
            if (isObsolete)
            {
                Logger.DebugFormat("Template '{0}' is marked obsolete", filePath);
            }

            return isObsolete;
        }

        private static LocalizableString ReadLocalizedValue(string keyTemplate,
            ICollection<DocumentPropertyString> documentProperties,
            string filePath)
        {
            // With an empty argument, TW_TITLE_{0} becomes the prefix TW_TITLE_.
            var key = string.Format(CultureInfo.InvariantCulture, keyTemplate, string.Empty);
            var resultValue = new LocalizableString
            {
                LocalizedStrings = new LocalizableStringList()
            };

            // For example, the key TW_TITLE_fr with value Budget gives the suffix fr, which adds
            // an FR-CH entry with text Budget. A key equal to the bare prefix gives an empty
            // suffix and maps to EN-US. Several keys mapping to the same code each add their own
            // entry.
            foreach (var localizedPropertyString in documentProperties.Where(
                p =>
                    !string.IsNullOrEmpty(p.Key) && p.Key.StartsWith(key, StringComparison.OrdinalIgnoreCase)))
            {
                //strip away leading part of document property key (prefix key + '_')
                var excelLangCode = localizedPropertyString.Key.Substring(key.Length);

                var taxLangCode = GetTaxLangCodeFromExcelLangCode(excelLangCode);

                var languageString = localizedPropertyString.Value;

                var localized = new LocalizedString
                {
                    LanguageCode = taxLangCode,
                    Text = languageString
                };

                resultValue.LocalizedStrings.Add(localized);
            }

            // Returning null instead of an empty LocalizableString signals absence to the caller.
            // ReadTemplateTitle relies on this to apply its file-name fallback.
            if (resultValue.LocalizedStrings.Count == 0)
            {
                Logger.WarnFormat("No localized value '{0}' in template '{1}' found", key, filePath);
                return null;
            }

            return resultValue;
        }

        /// <summary>
        /// The comparison ignores case, so both de and DE give DE-CH. Any other suffix, including
        /// an empty one, gives EN-US.
        /// </summary>
        private static string GetTaxLangCodeFromExcelLangCode(string excelLanguageIdentifier)
        {
            string result;

            if (string.Equals(excelLanguageIdentifier, LANGUAGE_CODE_DE, StringComparison.OrdinalIgnoreCase))
            {
                result = LANG_CODE_TAX_DE;
            }
            else if (string.Equals(excelLanguageIdentifier, LANGUAGE_CODE_EN, StringComparison.OrdinalIgnoreCase))
            {
                result = LANG_CODE_TAX_EN;
            }
            else if (string.Equals(excelLanguageIdentifier, LANGUAGE_CODE_FR, StringComparison.OrdinalIgnoreCase))
            {
                result = LANG_CODE_TAX_FR;
            }
            else if (string.Equals(excelLanguageIdentifier, LANGUAGE_CODE_IT, StringComparison.OrdinalIgnoreCase))
            {
                result = LANG_CODE_TAX_IT;
            }
            else
            {
                result = LANG_CODE_TAX_EN;
            }

            return result;
        }
    }
}

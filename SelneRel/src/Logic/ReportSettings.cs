/*
 * Holds one process-wide set of report options and resolves each option from two sources: a user
 * set kept as a serialized string in the application settings, and a shared set read through
 * CustomerSettingsManager.SharedSetting. The first use of Instance runs Load, which fills
 * reportOptionsUser (or builds empty defaults) and reportOptionsShared. For the folder and
 * file-name options, a non-blank shared value wins and makes the user setter throw. The boolean
 * print options work the other way round: a parseable user value wins, then the shared value, then
 * a constant. The Get/Set file methods list built-in and custom folders on disk and map between
 * full paths and the stored bare file names.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Properties;

namespace LorroTia.SelneRel.Logic
{
    /// <summary>
    /// Instance for requesting the current report settings with default values for nullable properties.
    /// </summary>
    public class ReportSettings
    {
        #region members


        /// <summary>
        /// Keys looked up in the shared settings; the ReportOptions key holds a whole serialized
        /// ReportOptions object, while the others hold single values.
        /// </summary>
        private const string SHARED_SETTING_KEY_REPORT_OPTIONS = "ReportOptions";
        private const string SHARED_SETTING_KEY_REPORT_DISCLAIMER = "ReportDisclaimer";
        private const string SHARED_SETTING_KEY_DISCLAIMER_END_OF_TEXT = "DisclaimerEndOfText";
        private const string SHARED_SETTING_KEY_REPORT_FOOTER_HEIGHT = "ReportFooterHeight";
        private const string SHARED_SETTING_KEY_DISPLAY_GRAPHIC = "ReportDisplayGraphic";
        private const string SHARED_SETTING_KEY_DISPLAY_LOGO = "ReportDisplayLogo";
        private const string SHARED_SETTING_KEY_CALCULATE_DETAILS = "ReportCalculateDetails";
        private const string SHARED_SETTING_KEY_SHOW_PAGE_NUMBERS = "ReportShowPageNumbers";
        private const string SHARED_SETTING_KEY_PRINT_DISCLAIMER = "ReportPrintDisclaimer";
        /// <summary>
        /// Patterns for Directory.GetFiles, which without a SearchOption only looks at the top
        /// level of a folder.
        /// </summary>
        private const string FILE_FILTER_SVG  = "*.svg";
        private const string FILE_FILTER_PNG = "*.png";
        /// <summary>
        /// Used only for the built-in folders, so a built-in file must end in "Styles.xslt" to be
        /// listed, while custom folders use the broader pattern below.
        /// </summary>
        private const string FILE_FILTER_XSLT_STYLES = "*Styles.xslt"; // report styles
        private const string FILE_FILTER_XSLT = "*.xslt"; // styles, graphics
        /// <summary>
        /// Lower bound enforced only by the FooterHeight setter; a height from the shared settings
        /// is returned as it is.
        /// </summary>
        private const int MIN_FOOTER_HEIGHT = 15;

        /// <summary>
        /// Last-resort values for the boolean print options, used only when the user setting string
        /// does not parse as a bool and the shared settings give no value.
        /// </summary>
        private const bool DEFAULT_REPORTING_DISPLAY_GRAPHIC = true;
        private const bool DEFAULT_REPORTING_DISPLAY_LOGO = true;
        private const bool DEFAULT_REPORTING_CALCULATION_DETAILS = false;
        private const bool DEFAULT_REPORTING_SHOW_PAGE_NUMBERS = true;
        private const bool DEFAULT_REPORTING_PRINT_DISCLAIMER = true;

        /// <summary>
        /// Never null once Load has finished; the setters write here and Save serializes it.
        /// </summary>
        private ReportOptions reportOptionsUser;
        /// <summary>
        /// Read-only source; every property tests it for null, and its non-blank values override
        /// the user ones.
        /// </summary>
        private ReportOptions reportOptionsShared;

        private readonly static ILogger Logger = LogManager.GetLogger(typeof(ReportSettings));

        /// <summary>
        /// ExecutionAndPublication runs the constructor, and so Load, only once even when several
        /// threads ask for Instance together; every caller shares this object, so a setter's change
        /// is seen everywhere before Save.
        /// </summary>
        private static readonly Lazy<ReportSettings> LazyInstance = new Lazy<ReportSettings>(
            () => new ReportSettings(),
            System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
        #endregion

        #region constructor


        /// <summary>
        /// Only LazyInstance can call this, so Load runs once per process and reportOptionsShared
        /// is not read again afterwards, whereas Disclaimer, FooterHeight and the boolean getters
        /// query the shared settings on every read.
        /// </summary>
        private ReportSettings()
        {
            Load();
        }

        #endregion

        #region public methods


        /// <summary>
        /// DefaultProtocolStyle from key file as fallback (filename without path).
        /// </summary>
        public string TaxDefaultProtocolStyleFallback
        {
            // A bare file name from the application settings, used by GetDefaultLayoutFileFullPath
            // only when the configured default is not among the listed files.
            get { return Properties.Settings.Default.DefaultProtocolLayoutStyle; }
        }

        /// <summary>
        /// DefaultGraphicStyle from key file as fallback (filename without path).
        /// </summary>
        public string TaxDefaultGraphicsStyleFallback
        {
            get { return Properties.Settings.Default.DefaultProtocolGraphicsStyle; }
        }

        /// <summary>
        /// Instance of a singleton that provides the report settings with default values for nullable properties.
        /// </summary>
        public static ReportSettings Instance {
            get
            {
                return LazyInstance.Value;
            }
        }

        /// <summary>
        /// Custom location of layout files.
        /// </summary>
        public string CustomStylesFolder
        {
            get
            {
                // The shared value is used only when it is non-blank; for example, a shared value
                // of "   " and a user value of "D:\Layouts" return "D:\Layouts".
                return reportOptionsShared != null && !string.IsNullOrWhiteSpace(reportOptionsShared.CustomStylesFolder)
                    ? reportOptionsShared.CustomStylesFolder
                    : reportOptionsUser.CustomStylesFolder;
            }

            set
            {
                // This is the same condition under which the getter returns the user value, so a
                // set that succeeds is always visible through the getter, and a shared value
                // cannot be overwritten by the user.
                if (!IsCustomStylesFolderEditable)
                {
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotModifySharedSettings);
                }

                // Kept in memory only until Save serializes reportOptionsUser.
                reportOptionsUser.CustomStylesFolder = value;
            }
        }

        public bool IsCustomStylesFolderEditable
        {
            // True when there are no shared options or the shared folder is blank, so it tells
            // callers whether the setter will throw.
            get { return reportOptionsShared == null || string.IsNullOrWhiteSpace(reportOptionsShared.CustomStylesFolder); }
        }

        /// <summary>
        /// Custom location of graphic style files.
        /// </summary>
        public string CustomGraphicsStyleFolder
        {
            get
            {
                // Same shared-over-user rule and setter lock as CustomStylesFolder, applied to the
                // graphics folder.
                return reportOptionsShared != null && !string.IsNullOrWhiteSpace(reportOptionsShared.CustomGraphicsStyleFolder) 
                    ? reportOptionsShared.CustomGraphicsStyleFolder 
                    : reportOptionsUser.CustomGraphicsStyleFolder;
            }

            set
            {
                if (!IsCustomGraphicsStyleFolderEditable)
                {
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotModifySharedSettings);
                }

                reportOptionsUser.CustomGraphicsStyleFolder = value;
            }
        }

        public bool IsCustomGraphicsStyleFolderEditable
        {
            get { return reportOptionsShared == null || string.IsNullOrWhiteSpace(reportOptionsShared.CustomGraphicsStyleFolder); }
        }

        /// <summary>
        /// Default style for protocols.
        /// </summary>
        public string DefaultProtocolStyle
        {
            get
            {
                return reportOptionsShared != null && !string.IsNullOrWhiteSpace(reportOptionsShared.DefaultProtocolStyle)
                    ? reportOptionsShared.DefaultProtocolStyle
                    : reportOptionsUser.DefaultProtocolStyle;
            }

            set
            {
                if (!IsDefaultProtocolStyleEditable)
                {
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotModifySharedSettings);
                }

                reportOptionsUser.DefaultProtocolStyle = value;
            }
        }

        public bool IsDefaultProtocolStyleEditable
        {
            get { return reportOptionsShared == null || string.IsNullOrWhiteSpace(reportOptionsShared.DefaultProtocolStyle); }
        }

        /// <summary>
        /// Default style for graphics.
        /// </summary>
        public string DefaultGraphicStyle
        {
            get
            {
                return reportOptionsShared != null && !string.IsNullOrWhiteSpace(reportOptionsShared.DefaultGraphicStyle)
                    ? reportOptionsShared.DefaultGraphicStyle
                    : reportOptionsUser.DefaultGraphicStyle;
            }

            set
            {
                if (!IsDefaultGraphicStyleEditable)
                {
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotModifySharedSettings);
                }

                reportOptionsUser.DefaultGraphicStyle = value;
            }
        }

        public bool IsDefaultGraphicStyleEditable
        {
            get { return reportOptionsShared == null || string.IsNullOrWhiteSpace(reportOptionsShared.DefaultGraphicStyle); }
        }

        /// <summary>
        /// Default logo.
        /// </summary>
        public string DefaultLogoFile
        {
            get
            {
                // If neither source sets a logo, the user value is returned even when empty, and
                // GetDefaultLogoFileFullPath then falls back to the first listed logo.
                return reportOptionsShared != null && !string.IsNullOrWhiteSpace(reportOptionsShared.DefaultLogoFile)
                    ? reportOptionsShared.DefaultLogoFile
                    : reportOptionsUser.DefaultLogoFile;
            }

            set
            {
                if (!IsDefaultLogoFileEditable)
                {
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotModifySharedSettings);
                }

                reportOptionsUser.DefaultLogoFile = value;
            }
        }

        public bool IsDefaultLogoFileEditable
        {
            get { return reportOptionsShared == null || string.IsNullOrWhiteSpace(reportOptionsShared.DefaultLogoFile); }
        }

        /// <summary>
        /// Custom location of logo files.
        /// </summary>
        public string CustomLogoFolder
        {
            get
            {
                return reportOptionsShared != null && !string.IsNullOrWhiteSpace(reportOptionsShared.CustomLogoFolder)
                    ? reportOptionsShared.CustomLogoFolder
                    : reportOptionsUser.CustomLogoFolder;
            }

            set
            {
                if (!IsCustomLogoFolderEditable)
                {
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotModifySharedSettings);
                }

                reportOptionsUser.CustomLogoFolder = value;
            }
        }

        public bool IsCustomLogoFolderEditable
        {
            get { return reportOptionsShared == null || string.IsNullOrWhiteSpace(reportOptionsShared.CustomLogoFolder); }
        }

        /// <summary>
        /// Additional footer definitions for protocol creation.
        /// </summary>
        [ExportableChildList("footers", "footer")]
        public Collection<ReportFooter> Footers
        {
            get
            {
                // Only the user footers are returned; when they are null, a new empty collection
                // is built on each call and is not stored in reportOptionsUser.
                return reportOptionsUser.Footers ?? new Collection<ReportFooter>();
            }
        }

        public ReadOnlyCollection<ReportFooter> FootersReadOnly
        {
            get
            {
                // Only the shared footers are read here; ReadOnlyCollection wraps the shared
                // collection rather than copying it.
                var source = reportOptionsShared?.Footers;
                if (source == null)
                {
                    source = new Collection<ReportFooter>();
                }

                return new ReadOnlyCollection<ReportFooter>(source);
            }
        }

        /// <summary>
        /// Localized text of the disclaimer. This option only can be set by the shared settings.
        /// </summary>
        [ExportableLocalizableString("reportDisclaimer", ExportAllLanguages = true)]
        public LocalizableString Disclaimer
        {
            get
            {
                LocalizableString result;
                // Read and deserialized from the shared settings on each call; null when the key
                // is absent or cannot be read as a LocalizableString.
                if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting<LocalizableString>(
                    SHARED_SETTING_KEY_REPORT_DISCLAIMER, out result))
                {
                    return result;
                }

                return null;
            }
        }

        /// <summary>
        /// Localized text of the disclaimer end of text. This option only can be set by the shared settings.
        /// </summary>
        [ExportableLocalizableString("disclaimerEndOfText", ExportAllLanguages = true)]
        public LocalizableString DisclaimerEndOfText
        {
            get
            {
                LocalizableString result;
                if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting<LocalizableString>(
                    SHARED_SETTING_KEY_DISCLAIMER_END_OF_TEXT, out result)) return result;

                return null;
            }
        }

        /// <summary>
        /// Returns true, if the user can modify the disclaimer.
        /// </summary>
        public bool IsDisclaimerEditable
        {
            // Tests only that the key exists, not whether its text is empty.
            get { return !CustomerSettingsManager.SharedSetting.HasSetting(SHARED_SETTING_KEY_REPORT_DISCLAIMER); }
        }

        /// <summary>
        /// Height of the footer (in mm).
        /// </summary>
        public int FooterHeight
        {
            get
            {
                int value;
                // A shared height takes precedence over the user one and skips the
                // MIN_FOOTER_HEIGHT clamp.
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(SHARED_SETTING_KEY_REPORT_FOOTER_HEIGHT, out value)) return value;

                return Settings.Default.ReportingFooterHeight;
            }

            set
            {
                // Clamps to at least 15, so 10 is stored as 15 and 20 stays 20; it is written to
                // Settings.Default, which is persisted when Settings.Default.Save runs, as in
                // Save.
                Settings.Default.ReportingFooterHeight = Math.Max(value, MIN_FOOTER_HEIGHT);
            }
        }

        /// <summary>
        /// Returns true, if the user can modify the footer height.
        /// </summary>
        public bool IsFooterHeightEditable
        {
            get { return !CustomerSettingsManager.SharedSetting.HasSetting(SHARED_SETTING_KEY_REPORT_FOOTER_HEIGHT); }
        }

        /// <summary>
        /// True, if a graphic should be displayed.
        /// </summary>
        public bool DisplayGraphic
        {
            get
            {
                bool result;
                // The user value takes precedence: a stored "true" or "False" (parsed
                // case-insensitively) hides any shared value; null, empty or other text falls back
                // to the shared value and then to true.
                if (!bool.TryParse(Settings.Default.ReportingDisplayGraphic, out result))
                {
                    result = GetSharedSettingsDisplayGraphic ?? DEFAULT_REPORTING_DISPLAY_GRAPHIC;
                }

                return result;
            }

            set
            {
                // Stores "True" or "False", which bool.TryParse reads back in the getter.
                Settings.Default.ReportingDisplayGraphic = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Null when the key is absent or TryGetSetting cannot give a bool, which lets callers tell
        /// "not set centrally" apart from false.
        /// </summary>
        public bool? GetSharedSettingsDisplayGraphic
        {
            get
            {
                bool result;
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(SHARED_SETTING_KEY_DISPLAY_GRAPHIC, out result))
                {
                    return result;
                }

                return null;
            }
        }

        /// <summary>
        /// True, if a logo should be displayed.
        /// </summary>
        public bool DisplayLogo
        {
            get
            {
                bool result;
                if (!bool.TryParse(Settings.Default.ReportingDisplayLogo, out result))
                {
                    // Same precedence as DisplayGraphic: user string, then shared value, then
                    // true.
                    result = GetSharedSettingsDisplayLogo ?? DEFAULT_REPORTING_DISPLAY_LOGO; 
                }

                return result;
            }

            set
            {
                Settings.Default.ReportingDisplayLogo = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public bool? GetSharedSettingsDisplayLogo
        {
            get
            {
                bool result;
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(SHARED_SETTING_KEY_DISPLAY_LOGO, out result))
                {
                    return result;
                }

                return null;
            }
        }

        /// <summary>
        /// True, if calculation details should be displayed.
        /// </summary>
        public bool CalculateDetails
        {
            get
            {
                bool result;
                if (!bool.TryParse(Settings.Default.ReportingCalculateDetails, out result))
                {
                    // Same precedence, but the last-resort value here is false.
                    result = GetSharedSettingsCalculateDetails ?? DEFAULT_REPORTING_CALCULATION_DETAILS; 
                }

                return result;
            }

            set
            {
                Settings.Default.ReportingCalculateDetails = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public bool? GetSharedSettingsCalculateDetails
        {
            get
            {
                bool result;
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(SHARED_SETTING_KEY_CALCULATE_DETAILS, out result))
                {
                    return result;
                }

                return null;
            }
        }


        /// <summary>
        /// True, if page number should be displayed.
        /// </summary>
        public bool ShowPageNumbers
        {
            get
            {
                bool result;
                if (!bool.TryParse(Settings.Default.ReportingShowPageNumbers, out result))
                {
                    result = GetSharedSettingsShowPageNumbers ?? DEFAULT_REPORTING_SHOW_PAGE_NUMBERS; 
                }
                return result;
            }
            set
            {
                Settings.Default.ReportingShowPageNumbers = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public bool? GetSharedSettingsShowPageNumbers
        {
            get
            {
                bool result;
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(SHARED_SETTING_KEY_SHOW_PAGE_NUMBERS, out result))
                {
                    return result;
                }

                return null;
            }
        }

        /// <summary>
        /// True, if the disclaimer can be printed.
        /// </summary>
        public bool PrintDisclaimer
        {
            get
            {
                bool result;
                if (!bool.TryParse(Settings.Default.ReportingPrintDisclaimer, out result))
                {
                    // Same precedence as the other print options, ending in true.
                    result = GetSharedSettingsPrintDisclaimer ?? DEFAULT_REPORTING_PRINT_DISCLAIMER; 
                }
                return result;
            }

            set
            {
                Settings.Default.ReportingPrintDisclaimer = value.ToString(CultureInfo.InvariantCulture);
            }
        }

        public bool? GetSharedSettingsPrintDisclaimer
        {
            get
            {
                bool result;
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(SHARED_SETTING_KEY_PRINT_DISCLAIMER, out result))
                {
                    return result;
                }

                return null;
            }
        }

        public bool HasSharedSettingsPrintOptions
        {
            get
            {
                // True when any of the five print-option keys exists, whatever its value; the
                // checks stop at the first key found.
                return CustomerSettingsManager.SharedSetting.HasSetting(SHARED_SETTING_KEY_DISPLAY_GRAPHIC)
                       || CustomerSettingsManager.SharedSetting.HasSetting(SHARED_SETTING_KEY_DISPLAY_LOGO)
                       || CustomerSettingsManager.SharedSetting.HasSetting(SHARED_SETTING_KEY_CALCULATE_DETAILS)
                       || CustomerSettingsManager.SharedSetting.HasSetting(SHARED_SETTING_KEY_SHOW_PAGE_NUMBERS)
                       || CustomerSettingsManager.SharedSetting.HasSetting(SHARED_SETTING_KEY_PRINT_DISCLAIMER);
            }
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        public void Save()
        {
            try
            {
                // Only reportOptionsUser is serialized here; the boolean options and the footer
                // height were already written straight to Settings.Default and are persisted by
                // the same Save call.
                var val = Serializer.Serialize(reportOptionsUser);
                Settings.Default.ReportOptions = val;
                Settings.Default.Save();
            }
            catch (Exception ex)
            {
                // The failure is logged and reported in a message box but not rethrown, so the
                // in-memory values stay as they were set.
                Logger.Error("Cannot save report options object", ex);

                DXMessageBox.Show(
                    Properties.Resources.SaveReportOptionsFailedText,
                    Properties.Resources.MessageBoxTitleDefault,
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Returns the files presented as protocol layout or graphic style.
        /// </summary>
        public Collection<string> GetLayoutFiles(bool graphics, bool useCustomFolder = false, string customFolder = null)
        {
            // Built-in files come first, so when no default name matches, GetDefaultFileFullPath
            // picks the first built-in file.
            var result = new Collection<string>();

            var layoutFileFilter = new[] { FILE_FILTER_XSLT_STYLES };
            // Built-in files must end in "Styles.xslt", as the defaults the settings name do, while
            // custom folders accept any .xslt file.
            var layoutFiles = LoadReportingFilesInDefaultReportingPath(graphics ? Settings.Default.GraphicsLayoutsPath : Settings.Default.LayoutPath, layoutFileFilter);
            result.AddRange(layoutFiles);

            var fileFilter = new[] { FILE_FILTER_XSLT };
            // With useCustomFolder, the given folder is listed instead of the configured one, for
            // example to list a folder not yet saved; a blank argument becomes an empty string,
            // which Directory.Exists rejects, so no custom files are added.
            var customLayoutFiles = LoadReportingFiles(useCustomFolder ? (string.IsNullOrWhiteSpace(customFolder) ? string.Empty : customFolder ) : (graphics ? CustomGraphicsStyleFolder : CustomStylesFolder), fileFilter);
            result.AddRange(customLayoutFiles);

            return result;
        }

        /// <summary>
        /// Returns the default files presented as protocol layout or graphic style.
        /// </summary>
        public string GetDefaultLayoutFileFullPath(bool graphics)
        {
            // Uses the effective names (shared over user) and searches the full built-in plus
            // custom list.
            var defaultLayoutFile = graphics ? DefaultGraphicStyle : DefaultProtocolStyle;
            var fallbackLayoutFile = graphics ? TaxDefaultGraphicsStyleFallback : TaxDefaultProtocolStyleFallback;
            var layoutFiles = GetLayoutFiles(graphics);

            return GetDefaultFileFullPath(layoutFiles, defaultLayoutFile, fallbackLayoutFile);
        }

        /// <summary>
        /// Sets the default files presented as protocol layout or graphic style.
        /// </summary>
        public void SetDefaultLayoutFileFullPath(bool graphics, string fullFilePath)
        {
            // Only the bare file name is stored, so the default is found again in any listed
            // folder holding a file of that name; the property setters throw
            // InvalidOperationException while the shared value locks them.
            if (TryGetFileName(fullFilePath, out var fileName))
            {
                if (graphics)
                {
                    DefaultGraphicStyle = fileName;
                }
                else
                {
                    DefaultProtocolStyle = fileName;
                }
            }
        }

        /// <summary>
        /// Returns the files presented as logo
        /// </summary>
        public Collection<string> GetLogoFiles(bool useCustomFolder = false, string customLogoFolder = null)
        {
            var result = new Collection<string>();

            // Each pattern is searched in turn, so in each folder all SVG files are listed before
            // the PNG files.
            var logoFileFilter = new[] { FILE_FILTER_SVG, FILE_FILTER_PNG };
            var logoFiles = LoadReportingFilesInDefaultReportingPath(Settings.Default.ImagesPath, logoFileFilter);
            result.AddRange(logoFiles);

            // Same folder selection as GetLayoutFiles, here between the argument and
            // CustomLogoFolder.
            var customLogoFiles = LoadReportingFiles(useCustomFolder ? (string.IsNullOrWhiteSpace(customLogoFolder) ? string.Empty : customLogoFolder) : CustomLogoFolder, logoFileFilter);
            result.AddRange(customLogoFiles);

            return result;
        }

        /// <summary>
        /// Returns the default file presented as logo
        /// </summary>
        public string GetDefaultLogoFileFullPath()
        {
            var logoFiles = GetLogoFiles();

            // No fallback name is passed, so an unmatched DefaultLogoFile yields the first listed
            // logo, or null when there are none.
            return GetDefaultFileFullPath(logoFiles, DefaultLogoFile);
        }

        /// <summary>
        /// Sets the default file presented as logo
        /// </summary>
        public void SetDefaultLogoFileFullPath(string fullFilePath)
        {
            if (TryGetFileName(fullFilePath, out var fileName)) 
            {
                 DefaultLogoFile = fileName;
            }
        }

        #endregion

        #region private methods


        private void Load()
        {
            var value = Settings.Default.ReportOptions;
            // CanDeserialize screens the string first, and the try block still catches a failing
            // deserialize; either way reportOptionsUser stays null and gets the defaults below.
            if (!string.IsNullOrEmpty(value) && Serializer.CanDeserialize<ReportOptions>(value))
            {
                try
                {
                    reportOptionsUser = Serializer.Deserialize<ReportOptions>(value);
                }
                catch (Exception ex)
                {
                    Logger.Error("Loading report options failed", ex);
                }
            }

            // DefaultLogoFile and CustomLogoFolder are not set in these defaults.
            if (reportOptionsUser == null)
            {
                //Default result: if no settings can be loaded
                reportOptionsUser = new ReportOptions
                {
                    CustomStylesFolder = string.Empty, //e.g. #USERDATA#\Reporting\Layouts
                    CustomGraphicsStyleFolder = string.Empty, //e.g. #USERDATA#\Reporting\Layouts
                    DefaultProtocolStyle = string.Empty,
                    DefaultGraphicStyle = string.Empty,
                    Footers = new Collection<ReportFooter>()
                };
            }

            // Whatever TryGetSerializedSetting yields is kept; the properties handle a null
            // reportOptionsShared.
            CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(SHARED_SETTING_KEY_REPORT_OPTIONS, out reportOptionsShared);
        }

        private static List<string> LoadReportingFilesInDefaultReportingPath(string subFolder, params string[] filesFilters)
        {
            var result = new List<string>();

            // Both path settings must be non-null for any built-in folder to be read, whichever
            // subFolder is asked for.
            if (Settings.Default.GraphicsLayoutsPath != null && Settings.Default.LayoutPath != null)
            {
                var startupPath = AssemblyHelper.GetStartupPath();
                var reportingPath = Settings.Default.ReportsPath;
                // For example, "C:\App", "Reports" and "Layouts" give "C:\App\Reports\Layouts"; a
                // rooted reportingPath or subFolder makes Path.Combine drop the parts before it.
                var fullPath = Path.Combine(startupPath, reportingPath, subFolder);
                result.AddRange(LoadReportingFiles(fullPath, filesFilters));
            }

            return result;
        }

        private static List<string> LoadReportingFiles(string fullPath, params string[] filesFilters)
        {
            var result = new List<string>();

            // A missing folder, including an empty path, only logs a warning and returns an empty
            // list.
            if (Directory.Exists(fullPath))
            {
                Logger.DebugFormat("Loading reporting files from path '{0}'", fullPath);
                try
                {
                    // With no patterns, every file in the folder is returned.
                    if (filesFilters == null || filesFilters.Length == 0)
                    {
                        result.AddRange(Directory.GetFiles(fullPath));
                    }
                    else
                    {
                        foreach (var filesFilter in filesFilters)
                        {
                            // Each pattern adds its matches separately, so a file matching two
                            // patterns would appear twice.
                            result.AddRange(Directory.GetFiles(fullPath, filesFilter));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Error("Getting reporting files failed", ex);
                }
            }
            else
            {
                Logger.WarnFormat("Loading reporting files: directory '{0}' does not exists", fullPath);
            }

            return result;
        }

        /// <summary>
        /// Picks the first file whose name matches the default (ignoring case), otherwise the last
        /// file matching the fallback name, otherwise the first file, or null for an empty list.
        /// Example: for [A\x.xslt, B\DefaultStyles.xslt, C\my.xslt] with default "MY.XSLT" and
        /// fallback "defaultstyles.xslt", the result is C\my.xslt; with default "none.xslt", it is
        /// B\DefaultStyles.xslt.
        /// </summary>
        private string GetDefaultFileFullPath(Collection<string> layoutFiles, string defaultLayoutFile, string fallbackLayoutFile = null)
        {
            string configDefaultFullPath = null;
            string fallbackLayoutFileFullPath = null;

            foreach (var layoutFile in layoutFiles)
            {
                if (TryGetFileName(layoutFile, out var fileName))
                {
                    if (string.Equals(fileName, defaultLayoutFile, StringComparison.InvariantCultureIgnoreCase))
                    {
                        configDefaultFullPath = layoutFile;
                        // Stopping here leaves any fallback matches after this file unexamined,
                        // which does not matter because the default match takes precedence.
                        break;
                    }

                    if (string.Equals(fileName, fallbackLayoutFile, StringComparison.InvariantCultureIgnoreCase))
                    {
                        fallbackLayoutFileFullPath = layoutFile;
                    }
                }
            }

            //fallback: not found as default
            if (configDefaultFullPath == null)
            {
                configDefaultFullPath = fallbackLayoutFileFullPath;
            }

            return configDefaultFullPath ?? layoutFiles.FirstOrDefault();
        }
        
        /// <summary>
        /// Returns false only when Path.GetFileName throws; it does not check that the file exists.
        /// </summary>
        private bool TryGetFileName(string fullPath, out string fileName)
        {
            try
            {
                fileName = Path.GetFileName(fullPath);
                return true;
            }
            catch (Exception)
            {
                fileName = null;
                return false;
            }
        }

        #endregion
    }
}

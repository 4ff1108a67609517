/*
 * Gives one process-wide access point to the Excel module's settings, combining the user-scoped
 * application settings with shared customer settings. For the logo height and path, a shared
 * value, when present, takes precedence over the local one and locks the local one against edits.
 * The custom template directories come in two forms: a list read once from shared settings, and
 * the editable local string collection. The SettingsWrapperBase overrides hand the base class the
 * settings object and its upgrade flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Security.Permissions;
using System.Threading;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Standard;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Settings
{
    using Resources = LorroTia.SelneRel.Modules.ExcelIntegration.Properties.Resources;

    public class ExcelSettingsHandler : SettingsWrapperBase
    {
        /// <summary>
        /// Filled on the first read of CustomExcelTemplateDirectoriesReadOnly and then kept, so
        /// shared-setting changes made later are not seen by this instance.
        /// </summary>
        private List<string> customeExcelTemplateDirectoriesReadOnly;

        /// <summary>
        /// ExecutionAndPublication runs the private constructor once even when several threads ask
        /// for Instance at the same time.
        /// </summary>
        private static readonly Lazy<ExcelSettingsHandler>
            LazyInstance = new Lazy<ExcelSettingsHandler>(() => new ExcelSettingsHandler(), LazyThreadSafetyMode.ExecutionAndPublication);

        private ExcelSettingsHandler()
        {
        }

        public static ExcelSettingsHandler Instance => LazyInstance.Value;

        public IList<string> CustomExcelTemplateDirectoriesReadOnly
        {
            get
            {
                if (customeExcelTemplateDirectoriesReadOnly == null)
                {
                    customeExcelTemplateDirectoriesReadOnly = new List<string>();

                    // When TryGetSerializedSetting returns false, the cached list stays empty
                    // rather than null, and it is not read again.
                    if (CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(CUSTOM_EXCEL_TEMPLATES_DIRECTORIES, out CustomExcelTemplateDirectories directories))
                    {
                        customeExcelTemplateDirectoriesReadOnly.AddRange(directories.Directories.Select(c=>c.Path));
                    }
                }

                return customeExcelTemplateDirectoriesReadOnly;
            }
        }

        public StringCollection CustomExcelTemplateDirectories
        {
            get { return ExcelIntegration.Properties.Settings.Default.CustomExcelTemplateDirectories; }
            set { ExcelIntegration.Properties.Settings.Default.CustomExcelTemplateDirectories = value; }
        }

        private const string PRINT_LOGO_HEIGHT = @"ExcelTemplatesLogoHeight";
        public int LogoHeight
        {
            get
            {
                // Shared value wins: if shared settings hold ExcelTemplatesLogoHeight = 40, this
                // returns 40 whatever the local setting holds.
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(PRINT_LOGO_HEIGHT, out int logoHeight))
                {
                    return logoHeight;
                }
                return ExcelIntegration.Properties.Settings.Default.LogoHeight;
            }
            set
            {
                // While a shared value exists the local one is unused, so writing it is refused
                // with InvalidOperationException.
                if (!IsLogoHeightEditable)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextCannotEditSharedSettings);
                }
                ExcelIntegration.Properties.Settings.Default.LogoHeight = value;
            }
        }

        public bool IsLogoHeightEditable => !CustomerSettingsManager.SharedSetting.HasSetting(PRINT_LOGO_HEIGHT);

        private const string PRINT_LOGO_PATH = @"ExcelTemplatesLogoPath";
        public string LogoPath
        {
            get
            {
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(PRINT_LOGO_PATH, out string logoHeight))
                {
                    return logoHeight;
                }
                return ExcelIntegration.Properties.Settings.Default.LogoPath;
            }
            set
            {
                if (!IsLogoPathEditable)
                {
                    throw new InvalidOperationException(Resources.ExceptionTextCannotEditSharedSettings);
                }
                ExcelIntegration.Properties.Settings.Default.LogoPath = value;
            }
        }

        public bool IsLogoPathEditable => !CustomerSettingsManager.SharedSetting.HasSetting(PRINT_LOGO_PATH);

        private const string CUSTOM_EXCEL_TEMPLATES_DIRECTORIES = "CustomExcelTemplateDirectories";

        #region implement methods of SettingsWrapperBase

        /// <summary>
        /// Gives the base class the module's Settings.Default instance, the same instance the local
        /// properties above read and write.
        /// </summary>
        protected override ApplicationSettingsBase Settings => ExcelIntegration.Properties.Settings.Default;

        protected override bool UpgradeRequired
        {
            get => ExcelIntegration.Properties.Settings.Default.UpgradeRequired;
            set { ExcelIntegration.Properties.Settings.Default.UpgradeRequired = value; }
        }

        #endregion
    }
}

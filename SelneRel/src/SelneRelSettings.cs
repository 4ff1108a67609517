/*
 * Resolves the application's settings by layering a local user layer (Settings.Default),
 * customer-provided shared and application settings read through CustomerSettingsManager, and
 * hard-coded fallbacks. Precedence differs per setting: for language and startup module a
 * non-empty user value beats the shared one, while the application layer beats everything for the
 * ticketing profile, help flags and the customer experience flag. Setters write only the user
 * layer or the statistics settings, and the Reset methods clear the user value so the shared value
 * shows through again. Nothing is persisted until Save is called.
 */
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Properties;
using System;
using System.Threading;

namespace LorroTia.SelneRel
{
    public class SelneRelSettings
    {
        /// <summary>
        /// Private so that the only instance is the one handed out by Instance.
        /// </summary>
        private SelneRelSettings()
        { }

        #region Singleton

        public static SelneRelSettings Instance
        {
            get { return LazyInstance.Value; }
        }

        /// <summary>
        /// ExecutionAndPublication lets only one thread run the factory, so concurrent first reads
        /// of Instance still share a single object.
        /// </summary>
        private static readonly Lazy<SelneRelSettings> LazyInstance = new Lazy<SelneRelSettings>(() => new SelneRelSettings(), LazyThreadSafetyMode.ExecutionAndPublication);

        #endregion Singleton
    
        #region Startup module

        /// <summary>
        /// Last fallback for StartupModuleId, used when neither the user nor the shared layer
        /// yields a non-empty id.
        /// </summary>
        internal Guid DefaultStartupModuleId { get; } = new Guid("dea9954a-12cc-4ba3-8bd1-dc82547a39c0");

        #endregion Startup module

        #region Ticketing

        private const string CUSTOMER_SETTING_KEY_TICKETING_PROFILE = "TicketingProfile";
        
        internal string TicketingProfile
        {
            get
            {
                // A customer application setting, when present, wins over the user setting.
                if (CustomerSettingsManager.ApplicationSetting.TryGetSetting<string>(CUSTOMER_SETTING_KEY_TICKETING_PROFILE, out string customerSetting))
                    return customerSetting;
                else
                    return Settings.Default.TicketingProfile;
            }
        }

        #endregion Ticketing

        #region Language

        private const string SHARED_LANGUAGE = "SharedLanguage";

        internal string Language
        {
            get
            {
                // Whitespace-only values count as unset in both layers, and an empty string comes
                // back when neither has a value.
                if (!string.IsNullOrWhiteSpace(Settings.Default.Language))
                    return Settings.Default.Language;
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(SHARED_LANGUAGE, out string sharedSetting)
                    && !string.IsNullOrWhiteSpace(sharedSetting))
                    return sharedSetting;
                else
                    return string.Empty;
            }
            set
            {
                // Only the user layer changes; storing a blank value makes the getter fall back to
                // the shared language again.
                Settings.Default.Language = value;
            }
        }

        /// <summary>
        /// True whenever the shared key exists, even if its value is blank and the getter therefore
        /// ignores it.
        /// </summary>
        internal bool HasSharedSettingLanguage => CustomerSettingsManager.SharedSetting.HasSetting(SHARED_LANGUAGE);

        internal void ResetUserSettingsLanguage()
        {
            Settings.Default.Language = string.Empty;
        }

        #endregion Language

        #region Default Save Directory Path

        private const string DEFAULT_SAVE_DIRECTORY_PATH = "DefaultSaveDirectoryPath";
        private const string IS_DEFAULT_SAVE_DIRECTORY_PATH_LOCKED = "IsDefaultSaveDirectoryPathLocked";

        internal string DefaultSaveDirecotryPath
        {
            get
            {
                // Example: shared "A", not locked, user blank gives "A"; user "B" gives "B";
                // locked always gives "A"; with no shared key the user value is returned even if
                // empty.
                if (CustomerSettingsManager.SharedSetting.TryGetSetting(DEFAULT_SAVE_DIRECTORY_PATH, out string sharedSetting))
                {
                    if (IsDefaultSaveDirecotryPathLocked)
                        return sharedSetting;
                    if (!string.IsNullOrWhiteSpace(Settings.Default.DefaultSaveDirectoryPath))
                        sharedSetting = Settings.Default.DefaultSaveDirectoryPath;
                }
                else
                    sharedSetting = Settings.Default.DefaultSaveDirectoryPath;
                return sharedSetting;
            }
            set
            {
                // Throws whenever the lock flag is set, even if no shared path exists and the
                // getter is returning the user value.
                if (IsDefaultSaveDirecotryPathLocked)
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotModifySharedSettings);
                Settings.Default.DefaultSaveDirectoryPath = value;
            }
        }

        internal void ResetUserSettingsDefaultSaveDirectory()
        {
            Settings.Default.DefaultSaveDirectoryPath = string.Empty;
        }

        internal bool HasSharedSettingDefaultSaveDirectoryPath => CustomerSettingsManager.SharedSetting.HasSetting(DEFAULT_SAVE_DIRECTORY_PATH);

        public bool IsDefaultSaveDirecotryPathLocked
        {
            get
            {
                // A missing lock key means unlocked.
                if (!CustomerSettingsManager.SharedSetting.TryGetSetting(IS_DEFAULT_SAVE_DIRECTORY_PATH_LOCKED, out bool isLocked))
                    return false;
                return isLocked;
            }
        }

        #endregion Default Save Directory Path

        #region Start Module

        private const string START_MODULE_ID = "StartUpModule";
        internal Guid StartupModuleId
        {
            get
            {
                // Guid.Empty marks "no user choice", which is what ResetUserSettingStartupModuleId
                // stores.
                if (Settings.Default.StartupModuleId != Guid.Empty)
                    return Settings.Default.StartupModuleId;
                if (!CustomerSettingsManager.SharedSetting.TryGetSetting(START_MODULE_ID, out Guid id))
                    id = Guid.Empty;
                // A shared entry holding Guid.Empty is treated like a missing one.
                if (id == Guid.Empty)
                    id = DefaultStartupModuleId;
                return id;
            }
            set
            {
                Settings.Default.StartupModuleId = value;
            }
        }

        internal bool HasSharedSettingStartupModuleId => CustomerSettingsManager.SharedSetting.HasSetting(START_MODULE_ID);

        internal void ResetUserSettingStartupModuleId()
        {
            Settings.Default.StartupModuleId = Guid.Empty;
        }

        #endregion Start Module

        #region Overwrite Cantonal Value

        private const string OVERWRITE_CANTONAL_FROM_FEDERAL = "OverwriteCantonValueFromFederal";

        public bool OverwriteCantonValueFromFederal
        {
            get
            {
                // A bool has no empty value, so a separate SetByUser flag records whether the user
                // ever chose; without it the shared value could never apply.
                if (Settings.Default.OverrideCantonTaxableValueFromFederalTaxableValueSetByUser)
                {
                    return Settings.Default.OverrideCantonTaxableValueFromFederalTaxableValue;
                }
                else
                {
                    // Defaults to true when neither the user nor the shared layer gives a value.
                    if (CustomerSettingsManager.SharedSetting.TryGetSetting(OVERWRITE_CANTONAL_FROM_FEDERAL, out bool value))
                        return value;
                    else
                        return true;
                }
            }
            internal set
            {
                Settings.Default.OverrideCantonTaxableValueFromFederalTaxableValue = value;
                // Set together with the value so the getter starts honouring it.
                Settings.Default.OverrideCantonTaxableValueFromFederalTaxableValueSetByUser = true;
            }
        }

        internal void ResetUserSettingOverwriteCantonalFromFederal()
        {
            // Clears only the flag; the stored value stays but is ignored until the setter runs
            // again.
            Settings.Default.OverrideCantonTaxableValueFromFederalTaxableValueSetByUser = false;
        }

        internal bool HasSharedSettingOverwriteCantonValueFromFederal => CustomerSettingsManager.SharedSetting.HasSetting(OVERWRITE_CANTONAL_FROM_FEDERAL);

        #endregion Overwrite Cantonal Value

        #region Customer Experience

        private const string CUSTOMER_EXPERIENCE_PROGRAM_ENABLED = "CustomerExperienceProgramEnabled";

        internal bool CustomerExperienceProgramEnabled
        {
            get
            {
                // An application-layer value overrides the statistics setting, which is only read
                // when no override exists.
                if (CustomerSettingsManager.ApplicationSetting.TryGetSetting(CUSTOMER_EXPERIENCE_PROGRAM_ENABLED, out bool customSetting))
                    return customSetting;
                else
                    return StatisticsSettings.Instance.IsStatisticsEnabled;
            }
            set
            {
                // Overridden values cannot be changed here, so the setter throws instead of
                // writing a value the getter would ignore.
                if (!IsCustomerExperienceProgramEnabledEditable)
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotModifySharedSettings);
                StatisticsSettings.Instance.IsStatisticsEnabled = value;
            }
        }

        internal bool IsCustomerExperienceProgramEnabledEditable => !IsCustomerExperienceProgramEnabledOverridden;

        internal bool IsCustomerExperienceProgramEnabledOverridden
        {
            get
            {
                // Only the presence of the key matters; its value is discarded.
                return CustomerSettingsManager.ApplicationSetting.TryGetSetting(CUSTOMER_EXPERIENCE_PROGRAM_ENABLED, out bool _);
            }
        }

        #endregion Customer Experience

        #region Help

        private const string INCLUDE_HELPCENTER = "IncludeHelpCenter";

        public bool IncludeHelpCenter
        {
            get
            {
                // Each help-related flag defaults to true unless the application layer supplies a
                // value.
                if (CustomerSettingsManager.ApplicationSetting.TryGetSetting(INCLUDE_HELPCENTER, out bool customerSetting))
                    return customerSetting;
                else
                    return true;
            }
        }

        private const string INCLUDE_SEND_FEEDBACK = "IncludeSendFeedback";

        public bool IncludeSendFeedback
        {
            get
            {
                if (!CustomerSettingsManager.ApplicationSetting.TryGetSetting(INCLUDE_SEND_FEEDBACK, out bool customerSetting))
                    return true;
                return customerSetting;
            }
        }

        private const string INCLUDE_REMOTE_SUPPORT = "IncludeRemoteSupport";

        public bool IncludeRemoteSupport
        {
            get
            {
                if (!CustomerSettingsManager.ApplicationSetting.TryGetSetting(INCLUDE_REMOTE_SUPPORT, out bool customerSetting))
                    return true;
                return customerSetting;
            }
        }

        #endregion Help

        #region Methods

        internal void Save()
        {
            Settings.Default.Save();
            // Statistics settings are saved only when not overridden, which mirrors the setter's
            // refusal to change them in that case.
            if (!IsCustomerExperienceProgramEnabledOverridden)
                StatisticsSettings.Instance.Save();
        }

        #endregion Methods
    }
}

/*
 * Exposes the data exchange defaults as strings kept in the application's user settings. Each one
 * falls back to a shared customer setting of the same key when the user value is blank. A single
 * lazily created instance serves all callers, and the settings object and upgrade flag are handed
 * to SettingsWrapperBase. Resetting the user values brings the shared values back into effect.
 */
using LorroTia.SelneRel.Config;
using System;
using System.Configuration;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataExchange
{
    internal class DataExchangeSettings : SettingsWrapperBase
    {
        #region public Properties

        /// <summary>
        /// The private constructor makes this the only way to get an instance.
        /// </summary>
        public static DataExchangeSettings Instance { get { return LazyInstance.Value; } }

        public string DefaultCanton
        {
            get
            {
                // A user value wins whenever it is not null, empty or whitespace; otherwise the
                // shared customer setting under the same key is read.
                string value = Properties.Settings.Default.DefaultCanton;
                if (string.IsNullOrWhiteSpace(value))
                    CustomerSettingsManager.SharedSetting.TryGetSetting(DEFAULT_CANTON, out value);
                return value;
            }
            set
            {
                // Unchanged values are skipped, and a change only updates the in-memory setting
                // because no save is made here. Storing null or whitespace brings the shared
                // fallback back.
                if (string.Equals(Properties.Settings.Default.DefaultCanton, value))
                {
                    return;
                }
                Properties.Settings.Default.DefaultCanton = value;
            }
        }
        public string DefaultDenomination
        {
            get
            {
                string value = Properties.Settings.Default.DefaultDenomination;
                if (string.IsNullOrWhiteSpace(value))
                    CustomerSettingsManager.SharedSetting.TryGetSetting(DEFAULT_DENOMINATION, out value);
                return value;
            }
            set
            {
                if (string.Equals(Properties.Settings.Default.DefaultDenomination, value))
                {
                    return;
                }
                Properties.Settings.Default.DefaultDenomination = value;
            }
        }
        public string DefaultMunicipality
        {
            get
            {
                string value = Properties.Settings.Default.DefaultMunicipality;
                if (string.IsNullOrWhiteSpace(value))
                    CustomerSettingsManager.SharedSetting.TryGetSetting(DEFAULT_MUNICIPALITY, out value);
                return value;
            }
            set
            {
                if (string.Equals(Properties.Settings.Default.DefaultMunicipality, value))
                {
                    return;
                }
                Properties.Settings.Default.DefaultMunicipality = value;
            }
        }
        public string DefaultParish
        {
            get
            {
                string value = Properties.Settings.Default.DefaultParish;
                if (string.IsNullOrWhiteSpace(value))
                    CustomerSettingsManager.SharedSetting.TryGetSetting(DEFAULT_PARISH, out value);
                return value;
            }
            set
            {
                if (string.Equals(Properties.Settings.Default.DefaultParish, value))
                {
                    return;
                }
                Properties.Settings.Default.DefaultParish = value;
            }
        }
        /// <summary>
        /// The year stays a string here; the getter does no parsing or range check.
        /// </summary>
        public string DefaultYear
        {
            get
            {
                string value = Properties.Settings.Default.DefaultYear;
                if (string.IsNullOrWhiteSpace(value))
                    CustomerSettingsManager.SharedSetting.TryGetSetting(DEFAULT_YEAR, out value);
                return value;
            }
            set
            {
                if (string.Equals(Properties.Settings.Default.DefaultYear, value))
                {
                    return;
                }
                Properties.Settings.Default.DefaultYear = value;
            }
        }
        /// <summary>
        /// True when any of the five shared keys exists, whether or not user values override them.
        /// </summary>
        public bool HasSharedSettings
        {
            get => CustomerSettingsManager.SharedSetting.HasSetting(DEFAULT_PARISH)
                || CustomerSettingsManager.SharedSetting.HasSetting(DEFAULT_YEAR)
                || CustomerSettingsManager.SharedSetting.HasSetting(DEFAULT_CANTON)
                || CustomerSettingsManager.SharedSetting.HasSetting(DEFAULT_MUNICIPALITY)
                || CustomerSettingsManager.SharedSetting.HasSetting(DEFAULT_DENOMINATION);
        }


        #endregion

        #region protected Properties

        /// <summary>
        /// Hands the generated settings object and its upgrade flag to the base class.
        /// </summary>
        protected override ApplicationSettingsBase Settings => Properties.Settings.Default;

        protected override bool UpgradeRequired
        {
            get => Properties.Settings.Default.UpgradeRequired;
            set => Properties.Settings.Default.UpgradeRequired = value;
        }

        #endregion protected properties

        #region Constructor

        private DataExchangeSettings() { }

        #endregion Constructor

        #region internal Methods

        /// <summary>
        /// Nulls all five user values so every getter falls back to shared settings;
        /// UpgradeRequired is left untouched and nothing is saved here.
        /// </summary>
        internal void ResetUserSettings()
        {
            Properties.Settings.Default.DefaultCanton = null;
            Properties.Settings.Default.DefaultDenomination = null;
            Properties.Settings.Default.DefaultMunicipality = null;
            Properties.Settings.Default.DefaultParish = null;
            Properties.Settings.Default.DefaultYear = null;
        }

        #endregion internal Methods

        #region private fields

        /// <summary>
        /// Shared-setting keys, spelled like the user setting properties they back up.
        /// </summary>
        private const string DEFAULT_PARISH = "DefaultParish";
        private const string DEFAULT_YEAR = "DefaultYear";
        private const string DEFAULT_CANTON = "DefaultCanton";
        private const string DEFAULT_MUNICIPALITY = "DefaultMunicipality";
        private const string DEFAULT_DENOMINATION = "DefaultDenomination";

        /// <summary>
        /// ExecutionAndPublication ensures only one instance is created, even if several threads
        /// read Instance for the first time at once.
        /// </summary>
        private static readonly Lazy<DataExchangeSettings> LazyInstance = new(() => new DataExchangeSettings(), LazyThreadSafetyMode.ExecutionAndPublication);

        #endregion
    }
}

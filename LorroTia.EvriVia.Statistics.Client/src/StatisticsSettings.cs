using System;
using LorroTia.EvriVia.Statistics.Client.Properties;

namespace LorroTia.EvriVia.Statistics.Client
{
    /// <summary>
    /// Thin wrapper over the user and application settings. It hides the raw StartedDate behind
    /// LastTransmission.
    /// </summary>
    public class StatisticsSettings
    {
        private static readonly Lazy<StatisticsSettings> LazyInstance = new Lazy<StatisticsSettings>(() => new StatisticsSettings(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// get the instance of <see cref="StatisticsSettings"/> 
        /// </summary>
        public static StatisticsSettings Instance => LazyInstance.Value;

        /// <summary>
        /// Prevents a default instance of the <see cref="StatisticsSettings" /> class from being created.
        /// </summary>
        private StatisticsSettings()
        {
            // UpgradeRequired defaults to true, so the first run after a new build copies user
            // settings over from the previous version once and then clears the flag.
            if (Settings.Default.UpgradeRequired)
            {
                Settings.Default.Upgrade();
                Settings.Default.UpgradeRequired = false;
                Settings.Default.Save();
            }
        }

        /// <summary>
        /// Get the user id
        /// </summary>
        internal Guid UserId
        {
            get
            {
                return Settings.Default.UserID;
            }

            set
            {
                Settings.Default.UserID = value;
            }
        }

        /// <summary>
        /// Gets the file path for statistics.
        /// </summary>
        /// <value>
        /// The file path.
        /// </value>
        internal string FilePath
        {
            get
            {
                return Settings.Default.FilePath;
            }
        }

        /// <summary>
        /// Gets or sets the last transmission date.
        /// </summary>
        /// <value>
        /// The last transmission.
        /// </value>
        internal DateTime? LastTransmission
        {
            get
            {
                // Returns null when no date was ever stored and also when the stored date is
                // exactly midnight today. For a midnight value, the controller then rewrites it
                // with DateTime.Now.
                DateTime? lastTransmission = Settings.Default.StartedDate == default(DateTime) || Settings.Default.StartedDate == DateTime.Today ? (DateTime?)null : Settings.Default.StartedDate;
                return lastTransmission;
            }

            set
            {
                // Assigning null is ignored. A stored date can be replaced but never cleared.
                if (value.HasValue)
                {
                    // The value is not persisted here; callers must call Save.
                    Settings.Default.StartedDate = value.Value;
                }
            }
        }

        /// <summary>
        /// Gets the application id.
        /// </summary>
        /// <value>
        /// The application id.
        /// </value>
        internal int ApplicationId
        {
            get
            {
                return Settings.Default.ApplicationID;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance [is statistics enabled].
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance [is statistics enabled]; otherwise, <c>false</c>.
        /// </value>
        public bool IsStatisticsEnabled
        {
            get
            {
                return Settings.Default.IsStatisticsEnabled;
            }

            set
            {
                Settings.Default.IsStatisticsEnabled = value;
            }
        }

        /// <summary>
        /// Saves the settings
        /// </summary>
        public void Save()
        {
            Settings.Default.Save();
        }
    }
}

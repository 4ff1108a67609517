/*
 * Exposes the recently used file list and the pinned file list from the RecentlyUsed application
 * settings through one lazily created instance. It also hands that same settings object and its
 * upgrade flag to the base wrapper through two overrides. Every getter and setter reads or writes
 * the shared default settings object directly, so a change made through Instance is seen by any
 * other code that uses that object.
 */
namespace LorroTia.SelneRel.ViewModel
{
    using System;
    using System.Threading;
    using Config;

    internal class RecentlyUsedSettings : SettingsWrapperBase
    {
        /// <summary>
        /// ExecutionAndPublication means that if several threads read Instance at once, the
        /// constructor runs only once and all of them receive the same object.
        /// </summary>
        private static readonly Lazy<RecentlyUsedSettings> LazyInstance = new Lazy<RecentlyUsedSettings>(
            () => new RecentlyUsedSettings(), LazyThreadSafetyMode.ExecutionAndPublication);

        public static RecentlyUsedSettings Instance => LazyInstance.Value;

        /// <summary>
        /// Private, so Instance is the only way to obtain the wrapper.
        /// </summary>
        private RecentlyUsedSettings()
            : base()
        {

        }

        #region Settings

        protected override System.Configuration.ApplicationSettingsBase Settings => Properties.RecentlyUsed.Default;

        protected override bool UpgradeRequired
        {
            get { return Properties.RecentlyUsed.Default.UpgradeRequired; }
            set { Properties.RecentlyUsed.Default.UpgradeRequired = value; }
        }

        #endregion

        /// <summary>
        /// Last recently used files 
        /// </summary>
        public System.Collections.Specialized.StringCollection LastRecentlyUsedList
        {
            get
            { return Properties.RecentlyUsed.Default.LastRecentlyUsedList; }
            set
            { Properties.RecentlyUsed.Default.LastRecentlyUsedList = value; }
        }

        /// <summary>
        /// Last recently used pinned files 
        /// </summary>
        public System.Collections.Specialized.StringCollection LastRecentlyUsedPinnedList
        {
            get
            { return Properties.RecentlyUsed.Default.LastRecentlyUsedPinnedList; }
            set
            { Properties.RecentlyUsed.Default.LastRecentlyUsedPinnedList = value; }
        }
    }
}

using System;
using System.Collections.Specialized;
using System.Configuration;
using System.Threading;
using LorroTia.SelneRel.Config;

namespace SelneRel.Modules.KnowledgeCenter.Config
{
    /// <summary>
    /// Lazily created thread-safe singleton over the knowledge center's user settings.
    /// </summary>
    internal class KnowledgeCenterSettings : SettingsWrapperBase
    {
        private static readonly Lazy<KnowledgeCenterSettings> LazyInstance =
            new Lazy<KnowledgeCenterSettings>(() => new KnowledgeCenterSettings(), LazyThreadSafetyMode.ExecutionAndPublication);

        private KnowledgeCenterSettings()
        {
        }

        public static KnowledgeCenterSettings Instance => LazyInstance.Value;

        /// <summary>
        /// The short names of the content languages in the user's order; null until the user orders them.
        /// Changes stay in memory until Save is called.
        /// </summary>
        public StringCollection OrderedContentLanguages
        {
            get => Properties.Settings.Default.OrderedContentLanguages;
            set => Properties.Settings.Default.OrderedContentLanguages = value;
        }

        protected override ApplicationSettingsBase Settings => Properties.Settings.Default;

        /// <summary>
        /// Flag used by the base class to carry settings over from an earlier installation.
        /// </summary>
        protected override bool UpgradeRequired
        {
            get => Properties.Settings.Default.UpgradeRequired;
            set => Properties.Settings.Default.UpgradeRequired = value;
        }
    }
}

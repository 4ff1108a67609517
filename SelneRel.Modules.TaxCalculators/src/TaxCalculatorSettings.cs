/*
 * Process-wide wrapper over the module's application settings, created once and lazily under a
 * thread-safe Lazy. It exposes the highlight flag and hands the settings object and the upgrade
 * flag to SettingsWrapperBase. QuickSettingsViewModel calls Save on it to persist changes.
 */
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Modules.TaxCalculators.Properties;

using System;
using System.Configuration;
using System.Threading;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    internal class TaxCalculatorSettings : SettingsWrapperBase {
        private static readonly Lazy<TaxCalculatorSettings> LazyInstance =
            new Lazy<TaxCalculatorSettings>(() => new TaxCalculatorSettings(), LazyThreadSafetyMode.ExecutionAndPublication);

        private TaxCalculatorSettings() {
        }

        public static TaxCalculatorSettings Instance => LazyInstance.Value;

        public bool IsHighlightEnabled {
            // Reads and writes the in-memory value; ApplicationSettingsBase persists it only when
            // saved.
            get => Properties.Settings.Default.IsHighlightEnabled;
            set => Properties.Settings.Default.IsHighlightEnabled = value;
        }

        protected override ApplicationSettingsBase Settings => Properties.Settings.Default;

        protected override bool UpgradeRequired {
            get => Properties.Settings.Default.UpgradeRequired;
            set => Properties.Settings.Default.UpgradeRequired = value;
        }
    }
}

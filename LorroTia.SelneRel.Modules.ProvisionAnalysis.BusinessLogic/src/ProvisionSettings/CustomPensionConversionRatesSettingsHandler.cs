/*
 * Reads the custom pension conversion rates from the shared customer settings once, then hands
 * that same object to every caller through one lazily created instance. Because loading happens in
 * the private constructor, later changes to the shared setting are not picked up.
 */
using System;

using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.ProvisionSettings
{
    public class CustomPensionConversionRatesSettingsHandler
    {
        /// <summary>
        /// Lazy's default thread-safe mode runs the constructor, and so the settings read, only
        /// once even when threads first touch Instance together.
        /// </summary>
        private static readonly Lazy<CustomPensionConversionRatesSettingsHandler> LazyInstance = new Lazy<CustomPensionConversionRatesSettingsHandler>(() => { return new CustomPensionConversionRatesSettingsHandler(); });

        public static CustomPensionConversionRatesSettingsHandler Instance
        {
            get { return LazyInstance.Value; }
        }

        private const string PROVISION_CONVERSION_RATES_SHARED_SETTINGS_KEY = "PensionConversionRates";

        private readonly CustomPensionConversionRates customPensionConversionRates;

        private CustomPensionConversionRatesSettingsHandler()
        {
            customPensionConversionRates = LoadSharedSettingPensionConversionRates();
        }
        public CustomPensionConversionRates GetCustomPensionConversionRates()
        {
            return customPensionConversionRates;
        }

        private CustomPensionConversionRates LoadSharedSettingPensionConversionRates()
        {
            // The boolean result is not checked, so whatever the out value holds is returned and
            // cached.
            CustomerSettingsManager.SharedSetting.TryGetSerializedSetting(PROVISION_CONVERSION_RATES_SHARED_SETTINGS_KEY, out CustomPensionConversionRates sharedConversionRates);
            return sharedConversionRates;
        }
    }
}

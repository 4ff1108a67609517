/*
 * Persists settings in two places: the user's creator UI culture goes in the application settings,
 * and per-workbook TaxAnalyzerSettings are serialized into document properties. SaveSettings
 * splits the serialized text into numbered properties of at most 250 characters each, plus a count
 * property. GetSetting reads the count and joins the chunks back together in order. The static
 * constructor first copies application settings over from a previous application version, once.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Settings;
using LorroTia.SelneRel.TaxAnalyzer.Addin.Logic.Variants;

namespace LorroTia.SelneRel.TaxAnalyzer.Addin.Logic
{
    using System;
    using System.Collections.Generic;

    public static class SettingHandler
	{
		static SettingHandler()
		{
			// UpgradeRequired is reset and saved right after the upgrade, so the copy happens only
			// once.
			if (Properties.Settings.Default.UpgradeRequired)
			{
				Properties.Settings.Default.Upgrade();
				Properties.Settings.Default.UpgradeRequired = false;
				Properties.Settings.Default.Save();
            }
        }

		public static void SaveUsersUCulture(string uiCulture)
		{
			Properties.Settings.Default.UsersUICulture = uiCulture;
			Properties.Settings.Default.Save();
		}

		public static string GetUsersUCulture()
		{
			return Properties.Settings.Default.UsersUICulture;
        }

        public const string SETTING_COUNT_NAME = "TaxAnalyzerSettingCount";
		private const int SETTING_MAX_SIZE = 250;
        private const string SETTING_NAME = "TaxAnalyzerSettings";
        /// <summary>
        /// Returns false and writes nothing for a null or empty list. Reading UserCultureInfo here
        /// may itself call GetSetting if the active workbook has no cached culture yet.
        /// </summary>
        public static bool SaveSettings(IList<VariantBase> variants)
        {
            if (variants == null || variants.Count == 0)
            {
                return false;
            }

            var settings = new TaxAnalyzerSettings();

            settings.UserLanguage = LanguageHandler.Instance.UserCultureInfo.Name;

            foreach (var variant in variants)
            {
                var setting = new VariantSetting();
                setting.VariantKey = variant.VariantKey;
                setting.VariantType = variant.VariantType;
                settings.VariantSettings.Add(setting);
            }
            // For example, 600 serialized characters give chunks of 250, 250 and 100, stored as
            // TaxAnalyzerSettings_1 to TaxAnalyzerSettings_3, and the count property is set to 3.
            var settingValues = SplitValue(Serializer.Serialize(settings)).ToList();

            for (int i = 1; i <= settingValues.Count(); i++)
			{
                ExcelHandler.Instance.SaveDocumentProperty(GetSettingname(i), settingValues.ElementAt(i - 1));
            }

            ExcelHandler.Instance.SaveDocumentProperty(SETTING_COUNT_NAME, settingValues.Count.ToString(CultureInfo.InvariantCulture));

            return true;
        }

        public static TaxAnalyzerSettings GetSetting()
		{
            // A workbook with no saved settings gets an empty settings object rather than null.
            if (!ExcelHandler.Instance.DocumentPropertyExists(SETTING_COUNT_NAME))
            {
                return new TaxAnalyzerSettings();
            }

            // The count decides how many numbered properties are read and joined; properties
            // numbered above it are not read.
            var settingCount = int.Parse(ExcelHandler.Instance.LoadDocumentProperty(SETTING_COUNT_NAME), CultureInfo.CurrentCulture);

            var settingValue = string.Empty;

            for (int i = 1; i <= settingCount; i++)
            {
                settingValue += ExcelHandler.Instance.LoadDocumentProperty(GetSettingname(i));
            }

			return Serializer.Deserialize<TaxAnalyzerSettings>(settingValue);
        }

        private static string GetSettingname(int count)
        {
            return string.Format(CultureInfo.CurrentCulture, "{0}_{1}", SETTING_NAME, count);
        }

        /// <summary>
        /// Lazily yields consecutive substrings. The last one is shorter when the length is not a
        /// multiple of 250, and an empty string yields none.
        /// </summary>
        private static IEnumerable<string> SplitValue(string value)
        {
            for (int i = 0; i < value.Length; i += SETTING_MAX_SIZE)
            {
                yield return value.Substring(i, Math.Min(SETTING_MAX_SIZE, value.Length - i));
            }
        }
    }
}

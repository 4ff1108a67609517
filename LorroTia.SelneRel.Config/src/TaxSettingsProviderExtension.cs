namespace LorroTia.SelneRel.Config
{
	using System.Configuration;
	using System.Linq;
	using System.Reflection;
	using LorroTia.EvriVia.Logging;

	/// <summary>
	/// Decides at startup whether user-scoped settings go to TaxSettingsProvider, based on the
	/// customer setting "UseNonRoamingProvider".
	/// </summary>
	public static class TaxSettingsProviderExtension
	{
		/// <summary>
		/// customer setting value that should determine usage of non roaming profile setting provider
		/// </summary>
		private const string CUSTOMER_SETTING_USE_NON_ROAMING_PROVIDER = "UseNonRoamingProvider";

		private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// registers the extended TaxSettingsProvider if its required
		/// </summary>
		/// <remarks>the TaxSettingsProvider does use the local user profile</remarks>
		/// <param name="settings">the application settings</param>
		public static void RegisterTaxSettingsProviderIfRequired(this ApplicationSettingsBase settings)
		{
			bool useNonRoaming;
			// A missing, unparseable or false value keeps the default provider. Only a value that
			// converts to true switches.
			if (CustomerSettingsManager.ApplicationSetting.TryGetSetting(CUSTOMER_SETTING_USE_NON_ROAMING_PROVIDER, out useNonRoaming) && useNonRoaming)
			{
				Logger.DebugFormat("using non roaming settings provider {0}", settings.GetType().Name);

				// This guard makes the call idempotent, so several wrappers or repeated
				// construction do not register the provider twice.
				if (settings.Providers[TaxSettingsProvider.Instance.Name] == null)
				{
					settings.Providers.Add(TaxSettingsProvider.Instance);

					foreach (SettingsProperty property in settings.Properties)
					{
						// Only user-scoped properties are moved. Application-scoped ones stay with
						// the default provider.
						if (property.Attributes.Contains(typeof(UserScopedSettingAttribute)))
						{
							property.Provider = TaxSettingsProvider.Instance;
						}
					}

					// Reload is required because values already cached from the old provider would
					// otherwise hide the values in the new file.
					settings.Reload();
				}
			}

		}
	}
}

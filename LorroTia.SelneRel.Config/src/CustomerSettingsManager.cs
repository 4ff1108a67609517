namespace LorroTia.SelneRel.Config
{
	using System;
	using System.ComponentModel;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Threading;
	using LorroTia.EvriVia.Logging;
	using LorroTia.EvriVia.Utilities;
	using LorroTia.EvriVia.UtilitiesStandard.Reflection;
	using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;

	/// <summary>
	/// Gives read-only access to key/value settings from one XML file. There are two instances: one
	/// for the file beside the executable and one for the shared file. Keys are compared
	/// case-insensitively.
	/// </summary>
	public class CustomerSettingsManager
	{
		#region Constants

		private const string CUSTOMER_SETTINGS_FILENAME = "SelneRel.exe.customer.config";

		private const string KEY_SHARED_SETTINGS_FULLPATH = "SharedSettingsFullPath";

		#endregion Constants

		#region Static fields

		private static readonly ILogger Logger = LogManager.GetLogger(typeof(CustomerSettingsManager));

		/// <summary>
		/// The shared instance depends on ApplicationSetting to find its path. Its first use
		/// therefore also loads the executable-side file.
		/// </summary>
		private static readonly Lazy<CustomerSettingsManager> LazyInstanceSharedSettings = new Lazy<CustomerSettingsManager>(CreateSharedSettingsInstance, LazyThreadSafetyMode.ExecutionAndPublication);

		private static readonly Lazy<CustomerSettingsManager> LazyInstanceApplicationSettings = new Lazy<CustomerSettingsManager>(CreateCustomerSettingsInstance, LazyThreadSafetyMode.ExecutionAndPublication);

		#endregion Static fields

		#region Private fields

		private readonly object accessLock = new object();

		private readonly string settingsFilename;

		/// <summary>
		/// Set before loading is attempted, so a missing, empty or malformed file is tried only
		/// once. After that the manager reports no settings until the process restarts.
		/// </summary>
		private bool loaded;

		private CustomerSettings customerSettings;

		#endregion Private fields

		#region Static methods

		/// <summary>
		///     Creates a new instance of customer settings from the shared settings file if found.
		/// </summary>
		/// <returns></returns>
		private static CustomerSettingsManager CreateSharedSettingsInstance()
		{
			string settingsFilename;
			// When the key is absent, settingsFilename is null. The manager is still created and
			// then behaves as empty, with HasSetting always returning false.
			if (ApplicationSetting.TryGetSetting(KEY_SHARED_SETTINGS_FULLPATH, out settingsFilename))
			{
				Logger.DebugFormat("Using shared settings from path '{0}'", settingsFilename);
			}

			return new CustomerSettingsManager(settingsFilename);
		}

		/// <summary>
		///     Creates a new instance of customer settings.
		/// </summary>
		/// <returns></returns>
		private static CustomerSettingsManager CreateCustomerSettingsInstance()
		{
			string assemblyPath = AssemblyHelper.GetAssemblyPath(typeof(CustomerSettingsManager).Assembly);
			// The file is looked up in the assembly's directory and not the working directory, so
			// a copy of the settings elsewhere is ignored.
			string settingsFilename = Path.Combine(assemblyPath, CUSTOMER_SETTINGS_FILENAME);
			Logger.DebugFormat("Using customer settings from path '{0}'", settingsFilename);

			return new CustomerSettingsManager(settingsFilename);
		}

		#endregion Static methods

		#region Public properties

		/// <summary>
		///     Gets customer settings that are on the same directory level as the executable.
		/// </summary>
		/// <remarks>
		///     Use this property when working with customer specific settings that are located in the
		///     executable directory (bin directory). The customer settings are usually read only and need to be
		///     included at deployment time.
		/// </remarks>
		/// <value>
		///     The application settings.
		/// </value>
		public static CustomerSettingsManager ApplicationSetting
		{
			get
			{
				return LazyInstanceApplicationSettings.Value;
			}
		}

		/// <summary>
		///     Gets the settings from a shared location. The path needs to be specified into the utilization.xml or the Customer
		///     setting file.
		/// </summary>
		/// <value>
		///     The shared setting.
		/// </value>
		public static CustomerSettingsManager SharedSetting
		{
			get
			{
				return LazyInstanceSharedSettings.Value;
			}
		}

		#endregion Public properties

		#region Constructor

		// Singleton pattern: Private constructors so that only the instance creation function can access it
		private CustomerSettingsManager(string settingsFilename)
		{
			this.settingsFilename = settingsFilename;
		}

		#endregion Constructor

		#region Public methods

		/// <summary>
		///     Determines whether the specified key has any value assigned in the settings.
		/// </summary>
		/// <param name="key">The key.</param>
		/// <returns>
		///     <c>true</c> if the specified key has any value assigned; otherwise, <c>false</c>.
		/// </returns>
		public bool HasSetting(string key)
		{
			lock (this.accessLock)
			{
				// Runs inside accessLock, which makes this the point where the file is first
				// loaded. The lock is re-entrant, so TryGetSetting can call this while already
				// holding it.
				var hasSetting = this.CustomerSettings != null && this.CustomerSettings.Settings != null
				                 && this.CustomerSettings.Settings.Any(
					                 s => string.Equals(s.Key, key, StringComparison.OrdinalIgnoreCase));
				Logger.DebugFormat("Customer setting '{0}' found: '{1}'", key, hasSetting);
				return hasSetting;
			}
		}

		/// <summary>
		///     Tries to return the value related to the specified key. If availably the value is returned
		///     from the customer settings. Otherwise the value is returned from the application settings and
		///     subsequently from the optional custom utilization.xml.
		/// </summary>
		/// <typeparam name="T">The value type.</typeparam>
		/// <param name="key">The key.</param>
		/// <param name="setting">The setting value.</param>
		/// <returns>
		///     <c>true</c> if the value was found;
		///     otherwise, <c>false</c> if the return value is <c>null</c> or does not match the specified type.
		/// </returns>
		/// <exception cref="Exception">Exception during serialization.</exception>
		public bool TryGetSetting<T>(string key, out T setting)
		{
			lock (this.accessLock)
			{
				// HasSetting takes accessLock again. That is allowed because Monitor locks are
				// re-entrant for the same thread.
				if (this.HasSetting(key))
				{
					try
					{
						var customSetting = CustomerSettings.Settings.FirstOrDefault(s => string.Equals(s.Key, key, StringComparison.OrdinalIgnoreCase));
						var converter = TypeDescriptor.GetConverter(typeof(T));

						// A value the converter rejects returns false, just like a missing key. It
						// does not raise an error, so a typo such as "ture" for a bool silently
						// reads as not set.
						if ((customSetting != null) && (converter.IsValid(customSetting.Value)))
						{
							// The value is converted with the invariant culture. Numbers and dates
							// in the file must therefore use culture-neutral formats, for example
							// "1.5" rather than "1,5".
							setting = (T)converter.ConvertFromInvariantString(customSetting.Value);
							return true;
						}
					}
					catch (Exception e)
					{
						if (Logger.IsErrorEnabled)
						{
							Logger.Error(string.Format(CultureInfo.InvariantCulture, "Customer setting '{0}' could not be loaded.", key), e);
						}
					}
				}

				setting = default(T);
				return false;
			}
		}

		/// <summary>
		///     Tries to get a serialized setting value from the settings assigned to the specified key.
		/// </summary>
		/// <typeparam name="T">The object type to deserialize to.</typeparam>
		/// <param name="key">The key.</param>
		/// <param name="setting">The final deserialized object.</param>
		/// <returns>
		///     <c>true</c> if the value has been successfully loaded;
		///     otherwise, <c>false</c> if the value could not be loaded or does not match the specified type.
		/// </returns>
		/// <exception cref="Exception">Exception during serialization.</exception>
		public bool TryGetSerializedSetting<T>(string key, out T setting)
			where T : class
		{
			lock (this.accessLock)
			{
				if (this.HasSetting(key))
				{
					try
					{
						var customSetting = CustomerSettings.Settings.FirstOrDefault(s => string.Equals(s.Key, key, StringComparison.OrdinalIgnoreCase));
						// A blank value is treated as not set, so no attempt is made to
						// deserialize an empty string.
						if ((customSetting != null) && (!string.IsNullOrWhiteSpace(customSetting.Value)))
						{
							// The value is itself an XML document for type T, embedded inside the
							// settings file.
							setting = (T)DataModelSerializer<T>.Instance.Deserialize(customSetting.Value);
							return true;
						}
					}
					catch (Exception e)
					{
						if (Logger.IsErrorEnabled)
						{
							Logger.Error(string.Format(CultureInfo.InvariantCulture, "Customer setting '{0}' could not be loaded.", key), e);
						}
					}
				}

				setting = default(T);
				return false;
			}
		}

		#endregion Public methods

		#region Private properties

		/// <summary>
		/// Must only be read while holding accessLock. The loaded/customerSettings pair is not
		/// guarded by anything else.
		/// </summary>
		private CustomerSettings CustomerSettings
		{
			get
			{
				// Lazy-Load
				if (!this.loaded)
				{
					this.loaded = true;

					if (string.IsNullOrEmpty(this.settingsFilename))
					{
						this.customerSettings = null;
					}
					else
					{
						try
						{
							string serializedValue = FileHelper.GetStringFromFile(this.settingsFilename);

							// An empty file leaves customerSettings null, so every lookup then
							// misses.
							if (!string.IsNullOrEmpty(serializedValue))
							{
								this.customerSettings = DataModelSerializer<CustomerSettings>.Instance.Deserialize(serializedValue);

								Logger.DebugFormat("The setting string has been deserialized: '{0}'", serializedValue);
							}
							else
							{
								Logger.ErrorFormat("The setting string from file '{0}' could not be loaded or is empty", this.settingsFilename);
							}
						}
						catch (Exception exception)
						{
							Logger.Error("Customer settings could not be loaded.", exception);
						}
					}
				}

				return this.customerSettings;
			}
		}

		#endregion Private properties
	}
}

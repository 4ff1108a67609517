namespace LorroTia.SelneRel.Config
{
	#region Using

	using System;
	using System.Collections;
	using System.Collections.Specialized;
	using System.Configuration;
	using System.Globalization;
	using System.IO;
	using System.Reflection;
	using System.Threading;
	using System.Windows.Forms;
	using System.Xml;
	using LorroTia.EvriVia.Logging;
	using LorroTia.EvriVia.UtilitiesStandard.Reflection;

	#endregion Using

	/// <summary>
	/// Stores user-scoped settings in one XML file in the local application data folder. Values are
	/// kept per machine, or globally for properties marked with SettingsManageabilityAttribute, and
	/// then by group.
	/// </summary>
	public sealed class TaxSettingsProvider : SettingsProvider, IApplicationSettingsProvider
	{
		#region Static fields

		/// <summary>
		/// GetCurrentMethod here runs inside the static initializer, so DeclaringType resolves to
		/// this class.
		/// </summary>
		private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private static readonly Lazy<TaxSettingsProvider> LazyInstance = new Lazy<TaxSettingsProvider>(() => new TaxSettingsProvider(), LazyThreadSafetyMode.ExecutionAndPublication);

		#endregion Static fields

		#region Constants

		private const string ROOT_NODE_NAME = "settings";

		private const string LOCAL_SETTINGS_NODE_NAME = "localSettings";

		private const string GLOBAL_SETTINGS_NODE_NAME = "globalSettings";

		private const string CLASS_NAME = "TaxSettingsProvider";

		private const string SETTINGS_FILE_NAME = "SelneRelSettings.settings";

		private const string XML_ATTRIBUTE_NAME = "name";

		private const string XML_ELEMENT_SETTING = "setting";

		private const string XML_SELECT_SETTING_BY_NAME = "setting[@name='{0}']";

		private const string XML_DEFAULT_GROUP_NAME = "Default";

		private const string CONTEXT_GROUP_NAME = "GroupName";

		#endregion Constants

		#region Private fields

		private readonly object lockObject = new object();

		/// <summary>
		/// The path is fixed at construction. Using the provider therefore creates the local data
		/// folder through CommonPaths.
		/// </summary>
		private readonly string filePath;

		private XmlDocument rootDocument;

		#endregion Private fields

		#region Public properties

		/// <summary>
		///     An instance of this provider.
		/// </summary>
		public static TaxSettingsProvider Instance
		{
			get { return LazyInstance.Value; }
		}

		#endregion Public properties

		#region Constructors

		// Singleton pattern: Private constructors so that only the instance creation function can access it
		private TaxSettingsProvider()
		{
			string localPath = CommonPaths.Instance.LocalApplicationDataPath;
			this.filePath = Path.Combine(localPath, SETTINGS_FILE_NAME);
			Logger.DebugFormat("Using tax settings provider with settings file '{0}'", this.filePath);
		}

		#endregion Constructors

		#region Private Properties

		private XmlNode LocalSettingsNode
		{
			get
			{
				XmlNode localSettingsNode = this.GetSettingsNode(LOCAL_SETTINGS_NODE_NAME);
				// Machine names are lowercased so that the same host always maps to one element,
				// whatever case Windows reports. The name is used directly as an element name, so
				// it must be a valid XML name.
				XmlNode machineNode = localSettingsNode.SelectSingleNode(Environment.MachineName.ToLowerInvariant());
				if (machineNode == null)
				{
					machineNode = this.RootDocument.CreateElement(Environment.MachineName.ToLowerInvariant());
					localSettingsNode.AppendChild(machineNode);
				}

				return machineNode;
			}
		}

		private XmlNode GlobalSettingsNode
		{
			get { return this.GetSettingsNode(GLOBAL_SETTINGS_NODE_NAME); }
		}

		private XmlNode RootNode
		{
			// This may return null if the loaded document has no "settings" root. Load replaces
			// such files with a blank document, so in practice the root always exists.
			get { return this.RootDocument.SelectSingleNode(ROOT_NODE_NAME); }
		}

		private XmlDocument RootDocument
		{
			get
			{
				// Lazy-Load;
				if (this.rootDocument == null)
				{
					// The document is loaded once and kept in memory. Later changes to the file by
					// other processes are not seen, and Save overwrites them.
					this.rootDocument = this.Load();
				}

				return this.rootDocument;
			}
		}

		#endregion Private properties

		#region Private members

		#region XML write methods

		private void SetValue(SettingsPropertyValue propertyValue, string groupName)
		{
			// Properties marked with SettingsManageabilityAttribute go under globalSettings, and
			// all others go under the current machine's node.
			XmlNode parentNode = this.IsGlobal(propertyValue.Property) ? this.GlobalSettingsNode : this.LocalSettingsNode;

			// A missing group name falls back to "Default", so values written without a context
			// land in that group.
			if (string.IsNullOrWhiteSpace(groupName))
			{
				groupName = XML_DEFAULT_GROUP_NAME;
			}

			var groupNode = this.GetSettingsNode(groupName, parentNode);

			// The setting name is inserted into an XPath literal in single quotes, so a name that
			// contains an apostrophe would break the query.
			XmlNode propertyNode = groupNode.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, XML_SELECT_SETTING_BY_NAME, propertyValue.Name));
			if (propertyNode == null)
			{
				propertyNode = this.RootDocument.CreateElement(XML_ELEMENT_SETTING);

				XmlAttribute nameAttribute = this.RootDocument.CreateAttribute(XML_ATTRIBUTE_NAME);
				nameAttribute.Value = propertyValue.Name;
				propertyNode.Attributes.Append(nameAttribute);

				groupNode.AppendChild(propertyNode);
			}

			// A null serialized value is stored as an empty element, not removed. On reading, an
			// empty string is returned instead of the default.
			if (propertyValue.SerializedValue != null)
			{
				propertyNode.InnerText = propertyValue.SerializedValue.ToString();
			}
			else
			{
				propertyNode.InnerText = string.Empty;
			}
		}

		#endregion XML write methods

		#region XML read methods

		private string GetValue(SettingsProperty property, string groupName)
		{
			XmlNode parentNode = this.IsGlobal(property) ? this.GlobalSettingsNode : this.LocalSettingsNode;
			// As in SetValue, a null or blank groupName falls back to "Default".
			if (string.IsNullOrWhiteSpace(groupName))
			{
				groupName = XML_DEFAULT_GROUP_NAME;
			}

			XmlNode groupNode = parentNode.SelectSingleNode(groupName);

			XmlNode node = null;
			if (groupNode != null)
			{
				node = groupNode.SelectSingleNode(string.Format(CultureInfo.InvariantCulture, XML_SELECT_SETTING_BY_NAME, property.Name));
			}

			if (node == null)
			{
				// A missing node yields the property's default value, or an empty string when it
				// has none, so a read never returns null.
				return property.DefaultValue != null ? property.DefaultValue.ToString() : string.Empty;
			}

			return node.InnerText;
		}

		#endregion XML read methods

		private bool IsGlobal(SettingsProperty property)
		{
			// Any SettingsManageabilityAttribute marks the property as global, whatever value it
			// has.
			foreach (DictionaryEntry entry in property.Attributes)
			{
				var attribute = entry.Value as Attribute;
				if (attribute is SettingsManageabilityAttribute)
				{
					return true;
				}
			}

			return false;
		}

		#region XML helper methods

		private XmlNode GetSettingsNode(string name)
		{
			return this.GetSettingsNode(name, this.RootNode);
		}

		/// <summary>
		/// Creates the child element when it is missing. Reads can therefore add empty nodes to the
		/// in-memory document, and those nodes are written at the next Save.
		/// </summary>
		private XmlNode GetSettingsNode(string name, XmlNode node)
		{
			XmlNode xn = node.SelectSingleNode(name);
			if (xn == null)
			{
				xn = this.RootDocument.CreateElement(name);
				node.AppendChild(xn);
			}

			return xn;
		}

		private XmlDocument GetBlankXmlDocument()
		{
			var returnDocument = new XmlDocument();
			// An empty standalone argument leaves the standalone attribute out of the declaration.
			returnDocument.AppendChild(returnDocument.CreateXmlDeclaration("1.0", "utf-8", string.Empty));
			returnDocument.AppendChild(returnDocument.CreateElement(ROOT_NODE_NAME));
			return returnDocument;
		}

		#endregion XML helper methods

		#endregion Private members


		#region Implemented interfaces

		#region IApplicationSettingsProvider

		#region Properties

		/// <summary>
		///     Gets or sets the name of the currently running application.
		/// </summary>
		/// <value></value>
		/// <returns>
		///     A <see cref="T:System.String"/> that contains the application's shortened name, which does not include the
		///     fully qualified path or the extension, for example, TestApp.
		/// </returns>
		/// <remarks>Utilized by IUserSettingsProvider</remarks>
		public override string ApplicationName
		{
			get
			{
				lock (this.lockObject)
				{
					// Always derived from the running executable. Any name that is assigned is
					// ignored.
					return Path.GetFileNameWithoutExtension(Application.ExecutablePath);
				}
			}

			set { return; }
		}

		/// <summary>
		///     Returns the friendly name of the provider.
		/// </summary>
		/// <value></value>
		/// <returns>
		///     A <see cref="T:System.String"/> used to refer to the provider during configuration.
		/// </returns>
		/// <remarks>Utilized by IUserSettingsProvider</remarks>
		public override string Name
		{
			get { return CLASS_NAME; }
		}

		#endregion

		#region Methods

		/// <summary>
		///     Initializes the provider.
		/// </summary>
		/// <param name="name">The friendly name of the provider.</param>
		/// <param name="config">
		///     A collection of the name/value pairs representing the provider-specific attributes specified in
		///     the configuration for this provider.
		/// </param>
		/// <exception cref="T:System.ArgumentNullException">
		///     The name of the provider is null.
		/// </exception>
		/// <exception cref="T:System.ArgumentException">
		///     The name of the provider has a length of zero.
		/// </exception>
		/// <exception cref="T:System.InvalidOperationException">
		///     An attempt is made to call
		///     <see cref="M:System.Configuration.Provider.ProviderBase.Initialize(System.String,System.Collections.Specialized.NameValueCollection)"/>
		///     on a provider after the provider has already been initialized.
		/// </exception>
		/// <remarks>Utilized by IUserSettingsProvider</remarks>
		/// <returns></returns>
		public override void Initialize(string name, NameValueCollection config)
		{
			lock (this.lockObject)
			{
				// The name passed in is ignored and the fixed name is used instead, so
				// Providers[Name] lookups always match CLASS_NAME.
				base.Initialize(this.Name, config);
			}
		}

		/// <summary>
		///     Sets the values of the specified group of property settings.
		/// </summary>
		/// <param name="context">
		///     A
		///     <see cref="T:System.Configuration.SettingsContext"/>
		///     describing the current application use.
		/// </param>
		/// <param name="collection">
		///     A
		///     <see cref="T:System.Configuration.SettingsPropertyValueCollection"/>
		///     representing
		///     the group of property settings to set.
		/// </param>
		/// <remarks>Required by UserScopedSettingAttribute</remarks>
		public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection collection)
		{
			lock (this.lockObject)
			{
				try
				{
					foreach (SettingsPropertyValue propertyValue in collection)
					{
						// Every value is written into the in-memory document first. The file is
						// saved once afterwards, so a failure part-way through leaves the file
						// untouched until the next save.
						this.SetValue(propertyValue, context[CONTEXT_GROUP_NAME]?.ToString());
					}

					this.Save();
				}
				catch (Exception ex)
				{
					Logger.Error("Set property values failed", ex);

					// The exception is rethrown after logging, so ApplicationSettingsBase.Save
					// reports the failure to its caller.
					throw;
				}
			}
		}

		/// <summary>
		///     Gets the values of the specified group of property settings.
		/// </summary>
		/// <param name="context">
		///     A
		///     <see cref="T:System.Configuration.SettingsContext"/>
		///     describing the current application usage.
		/// </param>
		/// <param name="collection">
		///     A
		///     <see cref="T:System.Configuration.SettingsPropertyCollection"/>
		///     containing the settings property group whose values are to be retrieved.
		/// </param>
		/// <returns>
		///     A
		///     <see cref="T:System.Configuration.SettingsPropertyValueCollection"/>
		///     containing the values for the specified settings property group.
		/// </returns>
		/// <remarks>Required by UserScopedSettingAttribute</remarks>
		public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection collection)
		{
			lock (this.lockObject)
			{
				try
				{
					var values = new SettingsPropertyValueCollection();

					foreach (SettingsProperty property in collection)
					{
						string valueAsSerializedString = this.GetValue(property, context[CONTEXT_GROUP_NAME]?.ToString());

						var value = new SettingsPropertyValue(property) { SerializedValue = valueAsSerializedString };
						values.Add(value);
					}

					return values;
				}
				catch (Exception ex)
				{
					Logger.Error("Get property values failed", ex);

					throw;
				}
			}
		}

		/// <summary>
		///     Resets the stored value of the specified settings properties to their
		///     default values.
		/// </summary>
		/// <param name="context">
		///     A
		///     <see cref="T:System.Configuration.SettingsContext"/>
		///     describing the current application usage.
		/// </param>
		public void Reset(SettingsContext context)
		{
			lock (this.lockObject)
			{
				try
				{
					Logger.Debug("Reseting settings");
					// Only the current machine's local node is cleared. Other machines' entries in
					// the same file are kept.
					this.LocalSettingsNode.RemoveAll();
					this.GlobalSettingsNode.RemoveAll();
					this.Save();
				}
				catch (Exception ex)
				{
					Logger.Error("Reset settings failed", ex);

					throw;
				}
			}
		}

		/// <summary>
		///     Returns the collection of setting property values for the specified application.
		/// </summary>
		/// <param name="context">
		///     A
		///     <see cref="T:System.Configuration.SettingsContext"/>
		///     describing the current application usage.
		/// </param>
		/// <param name="property">
		///     A
		///     <see cref="T:System.Configuration.SettingsProperty"/>
		///     whose values are to be returned.
		/// </param>
		/// <returns>
		///     A
		///     <see cref="T:System.Configuration.SettingsPropertyValue"/>
		///     containing the value of the specified property setting as stored in the previous application version.
		/// </returns>
		public SettingsPropertyValue GetPreviousVersion(SettingsContext context, SettingsProperty property)
		{
			lock (this.lockObject)
			{
				Logger.Debug("Getting previous version of settings");
				// Returns an empty value, so ApplicationSettingsBase.Upgrade finds no previous
				// values to carry over.
				return new SettingsPropertyValue(property);
			}
		}

		/// <summary>
		///     Updates the application user settings for the specified group to the most recent settings version.
		///     This is a user-level operation.
		/// </summary>
		/// <param name="context">
		///     A
		///     <see cref="T:System.Configuration.SettingsContext"/>
		///     describing the current application usage.
		/// </param>
		/// <param name="properties">
		///     A
		///     <see cref="T:System.Configuration.SettingsPropertyCollection"/>
		///     containing the settings property group whose values are to be retrieved.
		/// </param>
		public void Upgrade(SettingsContext context, SettingsPropertyCollection properties)
		{
			lock (this.lockObject)
			{
				Logger.Debug("Upgrade settings");
			}
		}

		#endregion

		#endregion

		#endregion

		#region File access

		#region Save

		private void Save(bool secondTry = false)
		{
			try
			{
				Logger.DebugFormat("Saving settings to '{0}'", this.filePath);
				// Callers must already hold lockObject, because Save touches the shared document.
				this.RootDocument.Save(this.filePath);
			}
			catch (Exception e)
			{
				if (secondTry)
				{
					if (Logger.IsErrorEnabled)
					{
						string message = "Saving settings to '" + this.filePath + "' failed (second attemp)";
						Logger.Error(message, e);
					}

					throw;
				}

				if (Logger.IsWarnEnabled)
				{
					string message = "Saving settings to '" + this.filePath + "' failed (first attemp)";
					Logger.Warn(message, e);
				}

				// After a 1 second pause the save is tried once more, so a short-lived file lock
				// held by another process can clear. The second failure is rethrown.
				Thread.Sleep(1000);
				this.Save(true);
			}
		}

		#endregion Save

		#region Load

		private XmlDocument Load(bool secondTry = false)
		{
			try
			{
				// A missing file is not an error. The first save will create it.
				if (!File.Exists(this.filePath))
				{
					return this.GetBlankXmlDocument();
				}

				Logger.DebugFormat("Loading settings from '{0}'", this.filePath);
				var returnDocument = new XmlDocument();
				returnDocument.Load(this.filePath);
				// A file that parses but has no "settings" root is replaced in memory by a blank
				// document. The old content is overwritten at the next save.
				if (returnDocument.SelectSingleNode(ROOT_NODE_NAME) == null)
				{
					Logger.WarnFormat("Cannot load settings, root node is missing (file: '{0}'). Create blank settings. Current file: '{1}'", this.filePath, returnDocument.InnerText);
				}
				else
				{
					return returnDocument;
				}
			}
			catch (Exception e)
			{
				if (secondTry)
				{
					if (Logger.IsErrorEnabled)
					{
						string message = "Loading setting from path '" + this.filePath + "' failed (second attemp)";
						Logger.Error(message, e);
					}

					throw;
				}

				if (Logger.IsWarnEnabled)
				{
					string message = "Loading setting from path '" + this.filePath + "' failed (first attemp)";
					Logger.Warn(message, e);
				}

				// The load is retried once after 1 second. If it fails again, the exception goes
				// to the first caller of RootDocument, and rootDocument stays null so the next
				// access tries again.
				Thread.Sleep(1000);
				return this.Load(true);
			}

			return this.GetBlankXmlDocument();
		}

		#endregion Load

		#endregion File Access
	}
}

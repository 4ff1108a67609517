namespace LorroTia.EvriVia.Utilities.Configuration
{
	using System.Configuration;

	/// <summary>
	/// Configuration section holding credentials as &lt;credentials&gt;&lt;add key="..." value="..."/&gt;&lt;/credentials&gt;.
	/// </summary>
	public class ConfigHelper : ConfigurationSection
	{
		[ConfigurationProperty("credentials")]
		public CredentialCollection Credentials => (CredentialCollection)this["credentials"];
	}

	public class CredentialCollection : KeyValueConfigurationCollection
	{
		/// <summary>
		/// Returns null when no element has the key.
		/// </summary>
		public KeyValueConfigurationElement GetFromKey(string key) => this[key];
	}
}

namespace LorroTia.EvriVia.Utilities.Office
{
	/// <summary>
	/// A custom document property with a string value.
	/// </summary>
	public class DocumentPropertyString
	{
		public DocumentPropertyString(string key, string value)
		{
			Key = key;
			Value = value;
		}

		public string Key { get; }

		public string Value { get; }
	}
}

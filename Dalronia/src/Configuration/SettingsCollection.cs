/*
 * Maps each settings section to one settings object. Enumerating the collection yields only the
 * settings values, not the sections.
 */
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Xml.Serialization;
using Dalronia.Collections;
using Dalronia.Publisher.Configuration;
namespace Dalronia.Configuration
{
	internal class SettingsCollection : IEnumerable<Dalronia.Publisher.Configuration.Settings>
	{
		public Dalronia.Publisher.Configuration.Settings this[SettingsSection type]
		{
			get
			{
				// The indexer and Add pass straight to the dictionary, so a missing or repeated
				// section follows that dictionary's rules.
				return items[type];
			}
		}
		public void Add(SettingsSection section, Dalronia.Publisher.Configuration.Settings settings)
		{
			items.Add(section, settings);
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return (IEnumerator)GetEnumerator();
		}
		public IEnumerator<Dalronia.Publisher.Configuration.Settings> GetEnumerator()
		{
			return items.Values.GetEnumerator();
		}
		private readonly ChainedDictionary<SettingsSection, Dalronia.Publisher.Configuration.Settings> items = new Dalronia.Collections.ChainedDictionary<Dalronia.Configuration.SettingsSection, Dalronia.Publisher.Configuration.Settings>(10);
	}
}

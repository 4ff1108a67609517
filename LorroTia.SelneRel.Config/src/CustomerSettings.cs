/*
 * Root of a deserialized customer settings file; a null Settings is treated as having no keys.
 */
namespace LorroTia.SelneRel.Config
{
	using System;
	using System.Collections.ObjectModel;
	using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

	[Serializable]
	[DataModelClass]
	public class CustomerSettings
	{
		public Collection<CustomerSetting> Settings
		{
			get;

			set;
		}
	}

}

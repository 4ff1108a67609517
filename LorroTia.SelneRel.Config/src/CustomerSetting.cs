/*
 * Key/value pair of a customer settings file; lookups match Key ignoring case and convert Value
 * from text.
 */
namespace LorroTia.SelneRel.Config
{
	using System;
	using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

	[Serializable]
	[DataModelClass]
	public class CustomerSetting
	{
		public string Key
		{
			get;
			set;
		}

		public string Value
		{
			get;
			set;
		}
	}
}

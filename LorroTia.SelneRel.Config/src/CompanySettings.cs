/*
 * Holds company contact data as plain string properties; PersonalSettings deserializes it from the
 * shared customer setting "CompanyData" and, when present, returns these values in place of
 * locally stored ones.
 */
namespace LorroTia.SelneRel.Config
{
	using System;
	using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

	[Serializable]
	[DataModelClass]
	public class CompanySettings
	{
		public string Company
		{
			get;
			set;
		}

		public string CompanyAddress
		{
			get;
			set;
		}

		public string CompanyZip
		{
			get;
			set;
		}

		public string CompanyCity
		{
			get;
			set;
		}

		public string CompanyCountry
		{
			get;
			set;
		}

		public string CompanyPhone
		{
			get;
			set;
		}

		public string CompanyFax
		{
			get;
			set;
		}

		public string CompanyHomepage
		{
			get;
			set;
		}
	}
}

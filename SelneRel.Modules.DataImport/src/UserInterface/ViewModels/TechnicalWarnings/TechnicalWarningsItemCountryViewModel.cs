namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
	using LorroTia.SelneRel.BusinessObjects;
	using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

	/// <summary>
	/// Correction entry for a country, mapped to the data-model country via CountryTypeConverter.
	/// </summary>
	public class TechnicalWarningsItemCountryViewModel : TechnicalWarningsItemEnumBaseViewModel<CountryType, LorroTia.SelneRel.Modules.DataImport.DataModel.CountryType>
	{
		public TechnicalWarningsItemCountryViewModel(FaultTolerantXmlSerializer.TechnicalWarning technicalWarning)
			: base(CountryTypeConverter.Instance, technicalWarning)
		{
		}
	}
}

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
	using LorroTia.SelneRel.BusinessObjects;
	using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

	/// <summary>
	/// Correction entry for a denomination, mapped to the data-model denomination via
	/// DenominationTypeConverter.
	/// </summary>
	public class TechnicalWarningsItemDenominationViewModel : TechnicalWarningsItemEnumBaseViewModel<DenominationType, LorroTia.SelneRel.Modules.DataImport.DataModel.DenominationType>
	{
		public TechnicalWarningsItemDenominationViewModel(FaultTolerantXmlSerializer.TechnicalWarning technicalWarning)
			: base(DenominationTypeConverter.Instance, technicalWarning)
		{
		}
	}
}

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
	using LorroTia.SelneRel.BusinessObjects;
	using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

	/// <summary>
	/// Correction entry for a civil state, mapped to the data-model civil state via
	/// CivilTypeConverter.
	/// </summary>
	public class TechnicalWarningsItemCivilStateViewModel : TechnicalWarningsItemEnumBaseViewModel<CivilStateType, LorroTia.SelneRel.Modules.DataImport.DataModel.CivilStateType>
	{
		public TechnicalWarningsItemCivilStateViewModel(FaultTolerantXmlSerializer.TechnicalWarning technicalWarning)
			: base(CivilTypeConverter.Instance, technicalWarning)
		{
		}
	}
}

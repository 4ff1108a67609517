namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
	using LorroTia.SelneRel.BusinessObjects;
	using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;

	/// <summary>
	/// Correction entry for a gender, mapped to the data-model gender via GenderTypeConverter.
	/// </summary>
	public class TechnicalWarningsItemGenderViewModel : TechnicalWarningsItemEnumBaseViewModel<GenderType, LorroTia.SelneRel.Modules.DataImport.DataModel.GenderType>
	{
		public TechnicalWarningsItemGenderViewModel(FaultTolerantXmlSerializer.TechnicalWarning technicalWarning)
			: base(GenderTypeConverter.Instance, technicalWarning)
		{
		}
	}
}

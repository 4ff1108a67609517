namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;

	/// <summary>
	/// Correction entry for an integer, written straight into the warned property by reflection.
	/// </summary>
	public class TechnicalWarningsItemIntegerViewModel : TechnicalWarningsItemViewModelBase
	{
		private int selectedInteger;

		public TechnicalWarningsItemIntegerViewModel(FaultTolerantXmlSerializer.TechnicalWarning technicalWarning)
			: base(technicalWarning)
		{
			// Writes 0 into the data object at construction, so the faulty field holds a valid
			// number before the user edits it.
			SelectedInteger = 0;
		}

		public int SelectedInteger
		{
			get => selectedInteger;
			set
			{
				selectedInteger = value;
				PropertyInfo.SetValue(DataObject, value);
				RaisePropertyChanged("SelectedInteger");
			}
		}
	}
}

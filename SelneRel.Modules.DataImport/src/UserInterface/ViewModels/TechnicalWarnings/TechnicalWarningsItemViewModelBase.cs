namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using System.Reflection;
	using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
	using LorroTia.EvriVia.WpfControls.ViewModel;

	/// <summary>
	/// One value the file held but the serializer could not read; the derived entries write the
	/// user's choice into the warned property of the data object.
	/// </summary>
	public class TechnicalWarningsItemViewModelBase : ViewModelBase
	{
		public TechnicalWarningsItemViewModelBase(TechnicalWarning technicalWarning)
		{
			DataObject = technicalWarning.DataObject;
			PropertyInfo = technicalWarning.PropertyInfo;
			Message = technicalWarning.Message;
		}

		public object DataObject { get; }

		public PropertyInfo PropertyInfo { get; }

		public string Message { get; }
	}
}

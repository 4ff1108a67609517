namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using System;
	using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;

	/// <summary>
	/// Correction entry for a date; the value is read from and written to the warned property by
	/// reflection.
	/// </summary>
	public class TechnicalWarningsItemDateTimeViewModel : TechnicalWarningsItemViewModelBase
	{
		public TechnicalWarningsItemDateTimeViewModel(FaultTolerantXmlSerializer.TechnicalWarning technicalWarning)
			: base(technicalWarning)
		{
			// Writes the current time into the data object at construction, so the faulty field
			// holds a valid date before the user edits it.
			DateTime = System.DateTime.Now;
		}

		public DateTime DateTime
		{
			get => (System.DateTime)PropertyInfo.GetValue(DataObject, null);
			set
			{
				PropertyInfo.SetValue(DataObject, value);
				RaisePropertyChanged("DateTime");
			}
		}
	}
}

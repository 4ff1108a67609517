namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
	using LorroTia.EvriVia.WpfControls.ViewModel;
	using LorroTia.SelneRel.Modules.DataImport.DataModel;

	/// <summary>
	/// The serializer's warnings as correction entries, one per warning, chosen by the type of the
	/// warned property.
	/// </summary>
	public class TechnicalWarningsViewModel : ViewModelBase
	{
		public ObservableCollection<TechnicalWarningsItemViewModelBase> Items { get; } = new ObservableCollection<TechnicalWarningsItemViewModelBase>();

		public void AddTechnicalWarnings(IEnumerable<TechnicalWarning> technicalWarnings)
		{
			foreach (var warning in technicalWarnings)
			{
				var type = Nullable.GetUnderlyingType(warning.PropertyInfo.PropertyType) ?? warning.PropertyInfo.PropertyType;
				Items.Add(
					type == typeof(DateTime) ? new TechnicalWarningsItemDateTimeViewModel(warning)
					: type == typeof(int) ? new TechnicalWarningsItemIntegerViewModel(warning)
					: type == typeof(CivilStateType) ? new TechnicalWarningsItemCivilStateViewModel(warning)
					: type == typeof(CountryType) ? new TechnicalWarningsItemCountryViewModel(warning)
					: type == typeof(DenominationType) ? new TechnicalWarningsItemDenominationViewModel(warning)
					: type == typeof(GenderType) ? new TechnicalWarningsItemGenderViewModel(warning)
					: new TechnicalWarningsItemViewModelBase(warning));
			}
		}
	}
}

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels.TechnicalWarnings
{
	using System;
	using System.Collections.ObjectModel;
	using LorroTia.EvriVia.UtilitiesStandard.Localization;
	using LorroTia.EvriVia.UtilitiesStandard.Mapping;
	using FaultTolerantXmlSerializer = LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer;
	using LorroTia.SelneRel.BusinessObjects;
	using LorroTia.SelneRel.BusinessObjects.Localization;

	/// <summary>
	/// Offers the localized values of T and writes each choice, converted to T1, into the warned
	/// property by reflection.
	/// </summary>
	public class TechnicalWarningsItemEnumBaseViewModel<T, T1> : TechnicalWarningsItemViewModelBase
		where T : struct, IConvertible
		where T1 : struct, IConvertible
	{
		private readonly EnumConverter<T, T1> converter;
		private T selectedEnumType;

		public TechnicalWarningsItemEnumBaseViewModel(EnumConverter<T, T1> enumConverter, FaultTolerantXmlSerializer.TechnicalWarning technicalWarning)
			: base(technicalWarning)
		{
			var localizer = EnumLocalizerFactory.Instance.GetEnumLocalizer<T>();

			this.converter = enumConverter;
			AvailableLocalizedStrings = new Collection<EnumLocalized<T>>(localizer.GetLocalizedEnumList());
			// Sets the default of T, which also writes its converted value into the data object at
			// construction time.
			SelectedEnumType = new T();
		}

		public T SelectedEnumType
		{
			get => selectedEnumType;
			set
			{
				selectedEnumType = value;
				// The converted data-model value is what is stored; the user-facing T is kept only
				// for the binding.
				var enumValue = converter.Convert(value);
				PropertyInfo.SetValue(DataObject, enumValue);
				RaisePropertyChanged("SelectedEnumType");
			}
		}

		public Collection<EnumLocalized<T>> AvailableLocalizedStrings { get; private set; }
	}
}

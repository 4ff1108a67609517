using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Views.Options;

namespace LorroTia.SelneRel.ViewModel.Options
{
	/// <summary>
	/// A viewmodel to store information about optionscategory and other control infos.
	/// </summary>
	/// <seealso cref="System.Windows.DependencyObject" />
	internal class OptionsWindowViewModel : DependencyObject
	{
		#region Dependency properties

		/// <summary>
		/// The identifier of the <see cref="SelectedCategory"/> dependency property.
		/// </summary>
		public static readonly DependencyProperty SelectedCategoryProperty = DependencyProperty.Register(
			PropertyHelper<OptionsWindowViewModel>.GetPropertyName(x => x.SelectedCategory),
			typeof(OptionsCategory),
			typeof(OptionsWindowViewModel));

		#endregion // Dependency properties

		/// <summary>
		/// Initializes a new instance of the <see cref="OptionsWindowViewModel"/> class.
		/// </summary>
		public OptionsWindowViewModel()
		{
			// The built-in pages come first, in fixed order, and module pages follow them in
			// registration order.
			Categories = new ObservableCollection<OptionsCategory>();

			var generalSettingsCategory = new OptionsCategory(new GerneralOptionsPage());
			Categories.Add(generalSettingsCategory);
			// The general page is selected by default, so the window always opens with a category
			// shown.
			SelectedCategory = generalSettingsCategory;

			var personalizeCategory = new OptionsCategory(new PersonalizationOptionsPage());
			Categories.Add(personalizeCategory);

			var protocolCategory = new OptionsCategory(new ProtocolOptionsPage());
			Categories.Add(protocolCategory);

			foreach (var module in TaxModuleManager.Instance.GetRegisteredModules())
			{
				var optionPages = module.GetSettingsPages();
				// A module may return a null page list or null pages inside it. Both are skipped
				// rather than throwing.
				if (optionPages == null)
				{
					continue;
				}

				foreach (var optionsPage in optionPages)
				{
					if (optionsPage is null)
					{
						continue;
					}

					var optionPage = new OptionsCategory(optionsPage);
					Categories.Add(optionPage);
				}
			}
		}

		/// <summary>
		/// Gets or sets the currently selected category.
		/// </summary>
		/// <value>
		/// The selected category.
		/// </value>
		public OptionsCategory SelectedCategory
		{
			get
			{
				return (OptionsCategory)GetValue(SelectedCategoryProperty);
			}

			set
			{
				SetValue(SelectedCategoryProperty, value);
			}
		}

		/// <summary>
		/// Gets or sets the available categories.
		/// </summary>
		/// <value>
		/// The categories.
		/// </value>
		public ObservableCollection<OptionsCategory> Categories { get; set; }

		/// <summary>
		/// Saves the settings.
		/// </summary>
		public void SaveSettings()
		{
			foreach (var category in Categories)
			{
				// Every category is saved, not only the selected one. A page with no save action
				// is skipped.
				category.Save?.Invoke();
			}
		}
	}
}

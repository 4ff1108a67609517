using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View
{
	/// <summary>
	/// Picks the tab template by the type of the view model bound to the tab.
	/// </summary>
	internal class EditModeTemplateSelector : DataTemplateSelector
	{
		/// <summary>
		/// Pack URI relative to this assembly; renaming the assembly or moving the XAML breaks
		/// template lookup at runtime.
		/// </summary>
		private const string DATA_TEMPLATE_SOURCE_PATH = "/"
			+ "SelneRel.Modules.OasiNonGainful.View"
			+ ";component/"
			+ "Views"
			+ "/EditModeDataTemplates.xaml";

		private const string FAMILY_DATA_TEMPLATE = "EditModeFamily";

		/// <summary>
		/// Decides which DataTemplate is used to display a tab of the OASI dialog
		/// </summary>
		/// <param name="item">A tab of the OASI dialog which should be dispalyed</param>
		/// <param name="container">Unused but required by the overrided base method</param>
		/// <returns>The DataTemplate to show the given tab item</returns>
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// A new dictionary is loaded from the XAML on every call, so templates are not shared
			// between calls.
			ResourceDictionary dataTemplates = new ResourceDictionary()
			{
				Source = new Uri(DATA_TEMPLATE_SOURCE_PATH, UriKind.RelativeOrAbsolute)
			};

			DataTemplate chosenTemplate = null;

			if (item is FamilyManagerViewModel)
			{
				chosenTemplate = dataTemplates[FAMILY_DATA_TEMPLATE] as DataTemplate;
			}

			// Null for any item other than a family view model, which leaves WPF to fall back to
			// its default presentation.
			return chosenTemplate;
		}
	}
}

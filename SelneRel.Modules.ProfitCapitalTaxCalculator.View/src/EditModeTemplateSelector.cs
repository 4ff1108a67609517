/*
 * Chooses the edit-mode data template for an item: each call loads a resource dictionary from a
 * component XAML path and returns its EditModeEnterprise entry when the item is a
 * LegalBodyManagerViewModel.
 */
using LorroTia.SelneRel.Modules.LegalFormManager.View.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator
{
	public class EditModeTemplateSelector : DataTemplateSelector
	{
		private const string DATA_TEMPLATE_SOURCE_PATH = "/SelneRel.Modules.ProfitCapitalTaxCalculator.View;component/TaxCalculator/EditModeDataTemplates.xaml";
		private const string ENTERPRISE_DATA_TEMPLATE = "EditModeEnterprise";

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			// The dictionary is built anew on every call, so nothing is cached between selections.
			ResourceDictionary dictionary = new ResourceDictionary() { Source = new Uri(DATA_TEMPLATE_SOURCE_PATH, UriKind.RelativeOrAbsolute) };

			DataTemplate dataTemplate = null;
			if (item is LegalBodyManagerViewModel)
			{
				dataTemplate = dictionary[ENTERPRISE_DATA_TEMPLATE] as DataTemplate;
			}

			// Stays null for any other item type.
			return dataTemplate;
		}
	}
}

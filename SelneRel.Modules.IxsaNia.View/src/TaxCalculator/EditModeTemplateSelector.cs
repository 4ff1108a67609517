using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels;
using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels.Edit;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator
{
  /// <summary>
  /// Provides a method to get a data template at runtime depending on the data item
  /// </summary>
  class EditModeTemplateSelector : DataTemplateSelector
  {
    /// <summary> Path to <see cref="ResourceDictionary"/> that keeps data templates </summary>
    private const string DATA_TEMPLATE_SOURCE_PATH =
      "/SelneRel.Modules.IxsaNia.View;component/TaxCalculator/EditModeDataTemplates.xaml";

    /// <summary> Key to access the person DataTemplate in ResourceDictionary</summary>
    private const string PERSON_DATA_TEMPLATE = "EditModePerson";

    /// <summary>
    /// Picks the right data template using the object
    /// </summary>
    public override DataTemplate SelectTemplate(object item, DependencyObject container)
    {
      // A new ResourceDictionary is loaded from the pack URI on every call.
      var resourceDictionary = new ResourceDictionary { Source = new Uri(DATA_TEMPLATE_SOURCE_PATH, UriKind.RelativeOrAbsolute) };

      DataTemplate dataTemplate = null;

      // Only VariantManagerViewModel items get a template; any other item returns null, so the
      // default template is used.
      if (item is VariantManagerViewModel)
        dataTemplate = resourceDictionary[PERSON_DATA_TEMPLATE] as DataTemplate;

      return dataTemplate;
    }
  }
}

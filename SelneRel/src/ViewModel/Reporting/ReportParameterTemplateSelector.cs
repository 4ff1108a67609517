/*
 * Chooses the WPF data template for a report parameter view model from its DisplayType, so that
 * each parameter kind gets the editor template assigned to the matching property.
 */
#region UsingDirectives

using System.Windows;
using System.Windows.Controls;

using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.ReportingInterfaces.Definition;

#endregion

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    public class ReportParameterTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate BooleanTemplate { get; set; }

        public DataTemplate IntegerTemplate { get; set; }

        public DataTemplate StringTemplate { get; set; }

        public DataTemplate SelectorTemplate { get; set; }

        public DataTemplate HierarchySelector { get; set; }

        #endregion

        #region MethodsPublic

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var parameterViewModel = item as ReportParameterViewModelBase;

            // Any item that is not a ReportParameterViewModelBase, null included, gets no
            // template.
            if (parameterViewModel == null)
            {
                return null;
            }

            // DisplayType is read from the parameter's definition, so the view model must have
            // been built with one.
            switch (parameterViewModel.DisplayType)
            {
                case ReportParameterDisplayType.Text:
                    return this.StringTemplate;
                case ReportParameterDisplayType.Boolean:
                    return this.BooleanTemplate;
                case ReportParameterDisplayType.Integer:
                    return this.IntegerTemplate;
                // The Hierarchy display type maps to the HierarchySelector template.
                case ReportParameterDisplayType.Hierarchy:
                    return this.HierarchySelector;
                case ReportParameterDisplayType.Selector:
                    return this.SelectorTemplate;
                // NotDisplayed and any other value throw. ReportViewModel keeps NotDisplayed
                // parameters out of ReportParameters, so those do not normally reach this switch.
                default:
                    throw new UnknownParameterTypeException();
            }
        }

        #endregion
    }
}

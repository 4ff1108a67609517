/*
 * A WPF data template selector with three settable template slots, for general settings, module
 * settings and module defaults. Its SelectTemplate passes the item and container straight to the
 * base DataTemplateSelector.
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
    internal class OptionsTemplateSelector : DataTemplateSelector
    {
        #region Properties

        public DataTemplate GeneralSettingsTemplate { get; set; }

        public DataTemplate ModuleSettingsTemplate { get; set; }

        public DataTemplate ModuleDefaultsTemplate { get; set; }

        #endregion

        #region MethodsPublic

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            return base.SelectTemplate(item, container);
        }
        #endregion
    }
}

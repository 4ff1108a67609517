using System;
using System.Windows;

namespace LorroTia.SelneRel.Modules.ToolTips
{
    /// <summary>
    /// Builds the information tooltips the views attach to their fields, and the template that
    /// shows them.
    /// </summary>
    public static class InfoTooltipObject
    {
        private const string TEMPLATES_SOURCE = "/LorroTia.SelneRel.Modules.ToolTips;component/InfoTooltipTemplates.xaml";
        private const string TEMPLATE_KEY = "InfoTooltipTemplate";

        private static DataTemplate template;

        public static InfoTooltipContentViewModel CreateTooltip(InfoTooltipStateType state, string title, string text)
        {
            return new InfoTooltipContentViewModel(state, title, text);
        }

        /// <summary>
        /// The template for <see cref="InfoTooltipContentViewModel"/>, loaded once.
        /// </summary>
        public static DataTemplate GetDataTemplate()
        {
            if (template == null)
            {
                var dictionary = new ResourceDictionary { Source = new Uri(TEMPLATES_SOURCE, UriKind.Relative) };
                template = (DataTemplate)dictionary[TEMPLATE_KEY];
            }

            return template;
        }
    }
}

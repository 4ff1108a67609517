/*
 * Maps a plot legend entry's OxyPlot line style to one of three templates set from XAML, so solid
 * and dotted entries get line templates and everything else gets the rectangle template.
 */
using System.Windows;
using System.Windows.Controls;
using OxyPlot;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels.Overlays;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ContentStyles.View
{
    public class PlotLegendEntryTemplateSelector : DataTemplateSelector
    {
        public DataTemplate RectangleTemplate { get; set; }
        public DataTemplate SolidLineTemplate { get; set; }
        public DataTemplate DotLineTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A null item or a non-legend item yields a null style, which the switch sends to the
            // default branch, so RectangleTemplate also covers these and any other line style.
            LineStyle? lineStyle = (item as PlotLegendEntryViewModel)?.LineStyle; 
            switch (lineStyle)
            {
                case LineStyle.Solid:
                    return SolidLineTemplate;
                case LineStyle.Dot:
                    return DotLineTemplate;
                default:
                    return RectangleTemplate;
            }
        }
    }
}

/*
 * Pairs a column definition with runtime state: a minimized flag that only this assembly can set,
 * and slots for a stored width and minimum width.
 */
using System.Windows;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic
{
    public class TaxGridColumn
    {
        public TaxGridColumnDefinition Definition { get; private set; }

        public bool IsMinimized { get; internal set; }

        internal GridLength OriginalWidth { get; set; }

        public double OriginalMinWidth { get; set; }

        public TaxGridColumn(TaxGridColumnDefinition taxGridColumnDefinition)
        {
            this.Definition = taxGridColumnDefinition;
        }
    }
}

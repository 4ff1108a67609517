/*
 * Runtime counterpart of a row definition. It is a FrameworkElement whose IsCollapsed and IsHidden
 * are dependency properties, both false by default, so they can be bound or styled. The minimized
 * state, stored height and parent-minimized state are plain properties.
 */
using System.Diagnostics;
using System.Windows;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic
{
    /// <summary>
    /// The debugger shows the definition's row name for each row.
    /// </summary>
    [DebuggerDisplay("{Definition.RowName}")]

    public class TaxGridRow : FrameworkElement
    {
        /// <summary>
        /// Each registration takes its name from a lambda over the wrapper property instead of from
        /// a string literal.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty =
          DependencyProperty.Register(PropertyHelper<TaxGridRow>.GetPropertyName(p => p.IsCollapsed), typeof(bool), typeof(TaxGridRow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsHiddenProperty =
            DependencyProperty.Register(PropertyHelper<TaxGridRow>.GetPropertyName(p => p.IsHidden), typeof(bool), typeof(TaxGridRow), new PropertyMetadata(false));

        public bool IsHidden
        {
            get { return (bool)this.GetValue(IsHiddenProperty); }
            set { this.SetValue(IsHiddenProperty, value); }
        }

        public bool IsCollapsed
        {
            get { return (bool)this.GetValue(IsCollapsedProperty); }
            set { this.SetValue(IsCollapsedProperty, value); }
        }

        public TaxGridRowDefinition Definition { get; private set; }

        public bool IsMinimized { get; internal set; }

        internal GridLength OriginalHeight { get; set; }

        internal double OriginalMinHeight { get; set; }

        internal bool IsTopRow { get; private set; }

        internal bool IsParentMinimized { get; set; }

        public UIElement ToggleButton { get; set; }
        
        /// <summary>
        /// Definition and IsTopRow are fixed here and can only be set privately afterwards.
        /// </summary>
        public TaxGridRow(TaxGridRowDefinition taxGridRowDefinition, bool isTopRow)
        {
            this.Definition = taxGridRowDefinition;
            this.IsTopRow = isTopRow;
        }
    }
}

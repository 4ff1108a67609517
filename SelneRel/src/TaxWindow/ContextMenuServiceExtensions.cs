/*
 * Lets a binding or style set an object on a FrameworkElement through an attached DataContext
 * property, and forwards each new value to that element's ContextMenu. The forwarding happens only
 * in the change callback, so a ContextMenu assigned after the value was set keeps its old
 * DataContext until the attached value changes again.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.WpfControls.Helper;

namespace LorroTia.SelneRel.TaxWindow
{
    public static class ContextMenuServiceExtensions
    {
        public static readonly DependencyProperty DataContextProperty =
            DependencyProperty.RegisterAttached("DataContext", typeof(object), typeof(ContextMenuServiceExtensions), new UIPropertyMetadata(DataContextChanged));

        public static object GetDataContext(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
            {
                return null;
            }

            return dependencyObject.GetValue(DataContextProperty);
        }

        public static void SetDataContext(DependencyObject dependencyObject, object value)
        {
            dependencyObject?.SetValue(DataContextProperty, value);
        }

        /// <summary>
        /// Does nothing for elements that are not FrameworkElements or have no ContextMenu. Reading
        /// the value back through GetDataContext yields the new value.
        /// </summary>
        private static void DataContextChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            var element = dependencyObject as FrameworkElement;
            if (element == null)
            {
                return;
            }

            var contextMenu = element.ContextMenu;
            if (contextMenu == null)
            {
                return;
            }

            contextMenu.DataContext = GetDataContext(element);
        }
    }
}

using System.Windows;

namespace LorroTia.EvriVia.WpfControls.Extensions
{
    /// <summary>
    /// Provides extension methods for setting and getting the keyboard focus of a <see cref="UIElement"/>.
    /// </summary>
    public static class KeyboardFocus
    {
        /// <summary>
        /// Identifies the On attached property.
        /// </summary>
        public static readonly DependencyProperty OnProperty =
            DependencyProperty.RegisterAttached(
                "On",
                typeof(FrameworkElement),
                typeof(KeyboardFocus),
                new PropertyMetadata(OnSetCallback));

        /// <summary>
        /// Sets the value of the On attached property to the specified <see cref="FrameworkElement"/> object.
        /// </summary>
        /// <param name="element">The <see cref="UIElement"/> to set the value on.</param>
        /// <param name="value">The value to set.</param>
        public static void SetOn(UIElement element, FrameworkElement value)
        {
            element.SetValue(OnProperty, value);
        }

        /// <summary>
        /// Gets the value of the On attached property from the specified <see cref="UIElement"/>.
        /// </summary>
        /// <param name="element">The <see cref="UIElement"/> to get the value from.</param>
        /// <returns>The value of the On attached property.</returns>
        public static FrameworkElement GetOn(UIElement element)
        {
            return (FrameworkElement)element.GetValue(OnProperty);
        }

        /// <summary>
        /// Callback method called when the On attached property is set.
        /// </summary>
        /// <param name="dependencyObject">The <see cref="DependencyObject"/> the property is set on.</param>
        /// <param name="dependencyPropertyChangedEventArgs">The event data for the property change.</param>
        private static void OnSetCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Although SetOn accepts a UIElement, the callback needs a FrameworkElement. Any other
            // element throws InvalidCastException.
            var element = (FrameworkElement)dependencyObject;
            FrameworkElement control = GetOn(element);

            // Clearing the property to null adds no handler.
            if (control == null)
            {
                return;
            }

            // Focus waits for Loaded, because the target cannot take focus before it is in the
            // visual tree.
            element.Loaded += (s, e) => control.Focus();
        }
    }
}

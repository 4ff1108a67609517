using System.Windows;

namespace LorroTia.EvriVia.WpfControls.Extensions
{
    /// <summary>
    /// Provides extension methods for setting and getting the IsFocused property of UI elements.
    /// </summary>
    public static class FocusExtension
    {
        // Using a DependencyProperty as the backing store for IsFocused. This enables animation,
        // styling, binding, etc...
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached(
            "IsFocused",
            typeof(bool),
            typeof(FocusExtension),
            new UIPropertyMetadata(false, OnIsFocusedPropertyChanged));

        /// <summary>
        /// Sets the IsFocused property of the specified UI element.
        /// </summary>
        /// <param name="obj">The UI element on which to set the IsFocused property.</param>
        /// <param name="value">The value to set for the IsFocused property.</param>
        public static void SetIsFocused(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFocusedProperty, value);
        }

        /// <summary>
        /// Gets the IsFocused property of the specified UI element.
        /// </summary>
        /// <param name="obj">The UI element from which to retrieve the IsFocused property.</param>
        /// <returns>The value of the IsFocused property.</returns>
        public static bool GetIsFocused(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsFocusedProperty);
        }

        /// <summary>
        /// Handles the IsFocused property changed event and sets the logical focus to the control.
        /// </summary>
        private static void OnIsFocusedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The property only works on a UIElement. Any other DependencyObject throws
            // InvalidCastException.
            var uielement = (UIElement)d;
            // The callback only fires when the value changes. To focus again, a binding must go to
            // false and then back to true. Setting false never takes focus away.
            if ((bool)e.NewValue)
            {
                uielement.Focus(); // Don't care about false values.
            }
        }
    }
}

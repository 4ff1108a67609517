// Stand-in for DevExpress.Xpf.Core: DXWindow, DXMessageBox (shown as a plain WPF MessageBox), FloatingMode
// and Native.LayoutHelper; written from the program's callers.
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public enum FloatingMode { Window, Popup, Adorner }

    public class DXWindow : Window { }

    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption = null, MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None, MessageBoxOptions options = MessageBoxOptions.None)
        {
            return MessageBox.Show(messageBoxText, caption ?? string.Empty, button, icon, defaultResult, options);
        }

        public static MessageBoxResult Show(FrameworkElement owner, string messageBoxText, string caption = null, MessageBoxButton button = MessageBoxButton.OK,
            MessageBoxImage icon = MessageBoxImage.None, MessageBoxResult defaultResult = MessageBoxResult.None, MessageBoxOptions options = MessageBoxOptions.None,
            FloatingMode desiredFloatingMode = FloatingMode.Window)
        {
            var window = owner == null ? null : Window.GetWindow(owner);
            return window == null
                ? Show(messageBoxText, caption, button, icon, defaultResult, options)
                : MessageBox.Show(window, messageBoxText, caption ?? string.Empty, button, icon, defaultResult, options);
        }
    }
}

namespace DevExpress.Xpf.Core.Native
{
    public static class LayoutHelper
    {
        /// <summary>The topmost element of the visual tree that holds the element.</summary>
        public static FrameworkElement GetRoot(FrameworkElement element)
        {
            DependencyObject current = element;
            while (current != null && VisualTreeHelper.GetParent(current) is { } parent) current = parent;
            return current as FrameworkElement;
        }
    }
}

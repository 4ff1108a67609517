// Stand-in for DevExpress.Xpf.Core: DXWindow, DXMessageBox (shown as a plain WPF MessageBox), FloatingMode,
// the FrameworkElement position and size helpers and Native.LayoutHelper; written from the program's callers.
using System.Windows;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    public enum FloatingMode { Window, Popup, Adorner }

    public class DXWindow : Window { }

    public static class FrameworkElementExtensions
    {
        /// <summary>The element's top-left corner in the coordinates of its topmost visual.</summary>
        public static Point GetPosition(this FrameworkElement element)
        {
            var root = Native.LayoutHelper.GetRoot(element);
            return root == null || root == element ? new Point() : element.TransformToAncestor(root).Transform(new Point());
        }

        public static Size GetSize(this FrameworkElement element) => new Size(element.ActualWidth, element.ActualHeight);
    }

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

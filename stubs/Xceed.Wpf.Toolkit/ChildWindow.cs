// Stand-in for Xceed.Wpf.Toolkit's ChildWindow (a window drawn inside its parent, opened and closed
// through WindowState); written from EditModeView, its subclass in the program. Renders nothing of its own.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    public enum WindowState { Closed, Open }

    public class ChildWindow : ContentControl
    {
        public static readonly DependencyProperty WindowStateProperty = DependencyProperty.Register(nameof(WindowState), typeof(WindowState), typeof(ChildWindow),
            new FrameworkPropertyMetadata(WindowState.Closed, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnWindowStateChanged));
        public static readonly DependencyProperty LeftProperty = DependencyProperty.Register(nameof(Left), typeof(double), typeof(ChildWindow), new PropertyMetadata(0.0));
        public static readonly DependencyProperty TopProperty = DependencyProperty.Register(nameof(Top), typeof(double), typeof(ChildWindow), new PropertyMetadata(0.0));

        /// <summary>Starts closed, as WindowState does.</summary>
        public ChildWindow() { Visibility = Visibility.Collapsed; }

        public WindowState WindowState { get => (WindowState)GetValue(WindowStateProperty); set => SetValue(WindowStateProperty, value); }
        public double Left { get => (double)GetValue(LeftProperty); set => SetValue(LeftProperty, value); }
        public double Top { get => (double)GetValue(TopProperty); set => SetValue(TopProperty, value); }

        /// <summary>Closes the window unless a Closing handler cancels.</summary>
        public void Close()
        {
            var e = new CancelEventArgs();
            OnClosing(e);
            if (!e.Cancel) WindowState = WindowState.Closed;
        }

        protected virtual void OnClosing(CancelEventArgs e) { }

        private static void OnWindowStateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ChildWindow)d).Visibility = (WindowState)e.NewValue == WindowState.Open ? Visibility.Visible : Visibility.Collapsed;
        }
    }
}

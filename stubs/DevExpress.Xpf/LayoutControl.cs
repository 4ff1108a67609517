// Stand-in for DevExpress.Xpf.LayoutControl's LayoutGroup (a panel with a header that can be collapsed);
// written from its subclasses in the program. It stacks its children as the WPF StackPanel it derives from.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.LayoutControl
{
    public class LayoutGroup : StackPanel
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(LayoutGroup));
        /// <summary>
        /// Here IsCollapsed only calls OnCollapsed or OnExpanded and the children stay shown, while
        /// DevExpress hides a collapsed group's content.
        /// </summary>
        public static readonly DependencyProperty IsCollapsedProperty = DependencyProperty.Register(nameof(IsCollapsed), typeof(bool), typeof(LayoutGroup),
            new PropertyMetadata(false, (d, e) => { if ((bool)e.NewValue) ((LayoutGroup)d).OnCollapsed(); else ((LayoutGroup)d).OnExpanded(); }));

        public LayoutGroup()
        {
            Unloaded += (s, e) => OnUnloaded();
        }

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public bool IsCollapsed { get => (bool)GetValue(IsCollapsedProperty); set => SetValue(IsCollapsedProperty, value); }

        protected override void OnVisualChildrenChanged(DependencyObject visualAdded, DependencyObject visualRemoved)
        {
            base.OnVisualChildrenChanged(visualAdded, visualRemoved);
            if (visualAdded is FrameworkElement added) OnChildAdded(added);
            if (visualRemoved is FrameworkElement removed) OnChildRemoved(removed);
        }

        protected virtual void OnChildAdded(FrameworkElement child) { }
        protected virtual void OnChildRemoved(FrameworkElement child) { }
        protected virtual void OnUnloaded() { }
        protected virtual void OnCollapsed() { }
        protected virtual void OnExpanded() { }
    }
}

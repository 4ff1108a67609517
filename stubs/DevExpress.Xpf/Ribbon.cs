// Stand-in for DevExpress.Xpf.Ribbon: ribbon window, control, pages, page groups, categories, backstage
// and status bar; written from the program's callers. Pages, groups and categories are plain objects, so
// that code passing them around (the module host) also loads where WPF is absent. The ribbon is a tab
// control (a tab per page, a captioned row of bar items per group; a page's IsSelected selects its tab),
// the backstage a tab control shown while it is open.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;

namespace DevExpress.Xpf.Ribbon
{
    [System.Flags]
    public enum RibbonItemStyles { Default = 0, Large = 1, SmallWithText = 2, SmallWithoutText = 4, All = Large | SmallWithText | SmallWithoutText }

    public class RibbonPageGroupCollection : ObservableCollection<RibbonPageGroup>
    {
        /// <summary>The group of that name, or null.</summary>
        public RibbonPageGroup this[string name] => this.FirstOrDefault(g => g.Name == name);
    }

    [ContentProperty(nameof(ItemLinks))]
    public class RibbonPageGroup
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public BarItemLinkCollection ItemLinks { get; } = new();
    }

    [ContentProperty(nameof(Groups))]
    public class RibbonPage : INotifyPropertyChanged
    {
        private bool isSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string Caption { get; set; }

        /// <summary>Set, the page's tab is selected in its ribbon; it follows the ribbon's selection (the tab's
        /// IsSelected is bound to it both ways).</summary>
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                isSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsSelected)));
            }
        }

        public RibbonPageGroupCollection Groups { get; } = new();
    }

    [ContentProperty(nameof(Pages))]
    public class RibbonPageCategory : INotifyPropertyChanged
    {
        private bool isVisible = true;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }
        public string Caption { get; set; }

        public bool IsVisible
        {
            get => isVisible;
            set
            {
                isVisible = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible)));
            }
        }

        public ObservableCollection<RibbonPage> Pages { get; } = new();
    }

    public class DXRibbonWindow : DXWindow { }

    /// <summary>A tab per page of ItemsSource, headed by its caption, showing its groups side by side, each
    /// a row of its bar items over its caption.</summary>
    public class RibbonControl : TabControl
    {
        private static readonly DataTemplate PageHeaderTemplate = new() { VisualTree = Text(nameof(RibbonPage.Caption)) };
        private static readonly DataTemplate PageTemplate = new() { VisualTree = PageVisualTree() };
        private static readonly Style PageTabStyle = PageTab();

        public RibbonControl()
        {
            ItemTemplate = PageHeaderTemplate;
            ContentTemplate = PageTemplate;
            ItemContainerStyle = PageTabStyle;
        }

        private static Style PageTab()
        {
            var style = new Style(typeof(TabItem));
            style.Setters.Add(new Setter(TabItem.IsSelectedProperty, new Binding(nameof(RibbonPage.IsSelected)) { Mode = BindingMode.TwoWay }));
            return style;
        }

        private static FrameworkElementFactory Text(string path)
        {
            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetBinding(TextBlock.TextProperty, new Binding(path));
            return text;
        }

        private static FrameworkElementFactory PageVisualTree()
        {
            var caption = Text(nameof(RibbonPageGroup.Caption));
            caption.SetValue(DockPanel.DockProperty, Dock.Bottom);
            caption.SetValue(TextBlock.TextAlignmentProperty, TextAlignment.Center);
            var items = new FrameworkElementFactory(typeof(ToolBarControl));
            items.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(RibbonPageGroup.ItemLinks)));
            var group = new FrameworkElementFactory(typeof(DockPanel));
            group.AppendChild(caption);
            group.AppendChild(items);
            var groupBorder = new FrameworkElementFactory(typeof(Border));
            groupBorder.SetValue(Border.BorderBrushProperty, SystemColors.ActiveBorderBrush);
            groupBorder.SetValue(Border.BorderThicknessProperty, new Thickness(0, 0, 1, 0));
            groupBorder.AppendChild(group);

            var groupsPanel = new FrameworkElementFactory(typeof(StackPanel));
            groupsPanel.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            var groups = new FrameworkElementFactory(typeof(ItemsControl));
            groups.SetValue(ItemsControl.ItemsPanelProperty, new ItemsPanelTemplate(groupsPanel));
            groups.SetValue(ItemsControl.ItemTemplateProperty, new DataTemplate { VisualTree = groupBorder });
            groups.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(RibbonPage.Groups)));
            return groups;
        }
    }

    /// <summary>A row of bar items along the window's foot.</summary>
    public class RibbonStatusBarControl : ToolBarControl { }

    public class BackstageTabItem : TabItem { }

    /// <summary>Tabs down the left side, shown while IsOpen; SelectedTab is the selected tab.</summary>
    public class BackstageViewControl : TabControl
    {
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(nameof(IsOpen), typeof(bool), typeof(BackstageViewControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((UIElement)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public BackstageViewControl()
        {
            TabStripPlacement = Dock.Left;
            Visibility = Visibility.Collapsed;
        }

        public bool IsOpen { get => (bool)GetValue(IsOpenProperty); set => SetValue(IsOpenProperty, value); }

        public BackstageTabItem SelectedTab { get => SelectedItem as BackstageTabItem; set => SelectedItem = value; }
    }
}

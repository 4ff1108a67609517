// Stand-in for DevExpress.Xpf.Ribbon: ribbon window, control, pages, page groups, categories, backstage
// and status bar; written from the program's callers. Renders nothing. Pages, groups and categories are
// plain objects, so that code passing them around (the module host) also loads where WPF is absent.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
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
    public class RibbonPage
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool IsSelected { get; set; }
        public RibbonPageGroupCollection Groups { get; } = new();
    }

    [ContentProperty(nameof(Pages))]
    public class RibbonPageCategory
    {
        public string Name { get; set; }
        public string Caption { get; set; }
        public bool IsVisible { get; set; } = true;
        public ObservableCollection<RibbonPage> Pages { get; } = new();
    }

    public class DXRibbonWindow : DXWindow { }

    public class RibbonControl : Control { }

    public class RibbonStatusBarControl : Control { }

    public class BackstageTabItem : ContentControl { }

    public class BackstageViewControl : ItemsControl
    {
        public bool IsOpen { get; set; }
        public BackstageTabItem SelectedTab { get; set; }
    }
}

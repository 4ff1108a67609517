// Stand-in for DevExpress.Xpf.Bars: bar and ribbon items (buttons, check, split, edit, static items),
// item links, popup menus and super tips; written from the program's callers. Renders nothing.
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Markup;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Ribbon;

namespace DevExpress.Xpf.Bars
{
    /// <summary>Links to bar items. Held as plain objects, so that ribbon groups load where WPF is absent.</summary>
    public class BarItemLinkCollection : ObservableCollection<object> { }

    [ContentProperty(nameof(Content))]
    public class BarItem : FrameworkContentElement
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(nameof(Content), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty GlyphProperty = DependencyProperty.Register(nameof(Glyph), typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty LargeGlyphProperty = DependencyProperty.Register(nameof(LargeGlyph), typeof(ImageSource), typeof(BarItem));
        public static readonly DependencyProperty CommandProperty = DependencyProperty.Register(nameof(Command), typeof(ICommand), typeof(BarItem));
        public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register(nameof(CommandParameter), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty HintProperty = DependencyProperty.Register(nameof(Hint), typeof(object), typeof(BarItem));
        public static readonly DependencyProperty RibbonStyleProperty = DependencyProperty.Register(nameof(RibbonStyle), typeof(RibbonItemStyles), typeof(BarItem), new PropertyMetadata(RibbonItemStyles.Default));
        public static readonly DependencyProperty SuperTipProperty = DependencyProperty.Register(nameof(SuperTip), typeof(SuperTip), typeof(BarItem));

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public ImageSource LargeGlyph { get => (ImageSource)GetValue(LargeGlyphProperty); set => SetValue(LargeGlyphProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public object Hint { get => GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public RibbonItemStyles RibbonStyle { get => (RibbonItemStyles)GetValue(RibbonStyleProperty); set => SetValue(RibbonStyleProperty, value); }
        public SuperTip SuperTip { get => (SuperTip)GetValue(SuperTipProperty); set => SetValue(SuperTipProperty, value); }
        public DataTemplate ContentTemplate { get; set; }
        public bool ShowScreenTip { get; set; } = true;
    }

    public class BarButtonItem : BarItem { }

    public class BarCheckItem : BarButtonItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public bool AllowUncheckInGroup { get; set; }
        public bool IsThreeState { get; set; }
    }

    public enum PopupItemClickBehaviour { Undefined, None, CloseCurrentBranch, CloseAllPopups }

    public class BarSplitButtonItem : BarButtonItem
    {
        public bool ActAsDropDown { get; set; }
        public bool CloseSubMenuOnClick { get; set; }
        public PopupItemClickBehaviour ItemClickBehaviour { get; set; }
        public object PopupControl { get; set; }
    }

    public class BarStaticItem : BarItem { }

    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BarEditItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public double EditWidth { get; set; } = double.NaN;
        public BaseEditSettings EditSettings { get; set; }
    }

    public class BarButtonGroup : BarItem
    {
        public BarItemLinkCollection ItemLinks { get; } = new();
    }

    public class BarPopupBase : ContentControl
    {
        public BarItemLinkCollection ItemLinks { get; } = new();
        public event CancelEventHandler Opening;
    }

    public class PopupMenu : BarPopupBase { }

    public class BarManager : Decorator { }

    [ContentProperty(nameof(Items))]
    public class SuperTip : FrameworkContentElement
    {
        public Collection<SuperTipItem> Items { get; } = new();
    }

    public class SuperTipItem : FrameworkContentElement
    {
        public object Content { get; set; }
        public DataTemplate ContentTemplate { get; set; }
    }

    public class SuperTipHeaderItem : SuperTipItem
    {
    }
}

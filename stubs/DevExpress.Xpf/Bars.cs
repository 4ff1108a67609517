// Stand-in for DevExpress.Xpf.Bars: bar and ribbon items (buttons, check, split, edit, static items),
// item links, popup menus and super tips; written from the program's callers. Each item is shown as the
// plain WPF control that does its work (button, toggle button, label, text or combo box, context menu),
// bound to the item, by a ToolBarControl that lists the items.
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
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
        public static readonly DependencyProperty IsVisibleProperty = DependencyProperty.Register(nameof(IsVisible), typeof(bool), typeof(BarItem), new PropertyMetadata(true));

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        /// <summary>
        /// Glyph, LargeGlyph and RibbonStyle are stored but never drawn or used by the controls
        /// made here, whereas DevExpress shows the glyphs and sizes the item by RibbonStyle.
        /// </summary>
        public ImageSource Glyph { get => (ImageSource)GetValue(GlyphProperty); set => SetValue(GlyphProperty, value); }
        public ImageSource LargeGlyph { get => (ImageSource)GetValue(LargeGlyphProperty); set => SetValue(LargeGlyphProperty, value); }
        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public object Hint { get => GetValue(HintProperty); set => SetValue(HintProperty, value); }
        public RibbonItemStyles RibbonStyle { get => (RibbonItemStyles)GetValue(RibbonStyleProperty); set => SetValue(RibbonStyleProperty, value); }
        public SuperTip SuperTip { get => (SuperTip)GetValue(SuperTipProperty); set => SetValue(SuperTipProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public DataTemplate ContentTemplate { get; set; }
        /// <summary>
        /// This is never read: the tool tip is bound whatever its value, whereas DevExpress hides
        /// the screen tip when it is false.
        /// </summary>
        public bool ShowScreenTip { get; set; } = true;

        /// <summary>The control that shows this item in a bar or ribbon group: a button invoking the command.</summary>
        internal virtual FrameworkElement CreateControl() => Bind(new Button(), ButtonBase.CommandProperty, ButtonBase.CommandParameterProperty);

        /// <summary>The entry that shows this item in a popup menu.</summary>
        internal virtual MenuItem CreateMenuItem()
        {
            var menuItem = Bind(new MenuItem(), MenuItem.CommandProperty, MenuItem.CommandParameterProperty);
            menuItem.SetBinding(HeaderedItemsControl.HeaderProperty, new Binding(nameof(Content)) { Source = this });
            return menuItem;
        }

        /// <summary>Binds the control's content, command, tool tip and visibility to this item.</summary>
        internal T Bind<T>(T control, DependencyProperty command = null, DependencyProperty commandParameter = null) where T : FrameworkElement
        {
            if (control is ContentControl) control.SetBinding(ContentControl.ContentProperty, new Binding(nameof(Content)) { Source = this });
            if (command != null) control.SetBinding(command, new Binding(nameof(Command)) { Source = this });
            if (commandParameter != null) control.SetBinding(commandParameter, new Binding(nameof(CommandParameter)) { Source = this });
            control.SetBinding(FrameworkElement.ToolTipProperty, new Binding(nameof(Hint)) { Source = this });
            control.SetBinding(UIElement.VisibilityProperty, new Binding(nameof(IsVisible)) { Source = this, Converter = new BooleanToVisibilityConverter() });
            if (SuperTip != null) control.ToolTip = new ItemsControl { ItemsSource = SuperTip.Items.Select(i => i.Content).ToList() };
            control.Margin = new Thickness(2);
            return control;
        }

        internal static MenuItem[] CreateMenuItems(BarItemLinkCollection links) => links.OfType<BarItem>().Select(i => i.CreateMenuItem()).ToArray();
    }

    public class BarButtonItem : BarItem { }

    public class BarCheckItem : BarButtonItem
    {
        public static readonly DependencyProperty IsCheckedProperty = DependencyProperty.Register(nameof(IsChecked), typeof(bool?), typeof(BarCheckItem),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }
        public bool AllowUncheckInGroup { get; set; }
        public bool IsThreeState { get; set; }

        internal override FrameworkElement CreateControl() =>
            BindChecked(Bind(new ToggleButton { IsThreeState = IsThreeState }, ButtonBase.CommandProperty, ButtonBase.CommandParameterProperty), ToggleButton.IsCheckedProperty);

        internal override MenuItem CreateMenuItem() => BindChecked(base.CreateMenuItem(), MenuItem.IsCheckedProperty);

        private T BindChecked<T>(T control, DependencyProperty isChecked) where T : FrameworkElement
        {
            if (control is MenuItem menuItem) menuItem.IsCheckable = true;
            control.SetBinding(isChecked, new Binding(nameof(IsChecked)) { Source = this, Mode = BindingMode.TwoWay });
            return control;
        }
    }

    public enum PopupItemClickBehaviour { Undefined, None, CloseCurrentBranch, CloseAllPopups }

    public class BarSplitButtonItem : BarButtonItem
    {
        public bool ActAsDropDown { get; set; }
        public bool CloseSubMenuOnClick { get; set; }
        public PopupItemClickBehaviour ItemClickBehaviour { get; set; }
        public object PopupControl { get; set; }

        /// <summary>A button invoking the command; its popup's items open from it as a context menu
        /// (on a click when it acts as a drop-down or has no command).</summary>
        internal override FrameworkElement CreateControl()
        {
            var button = (Button)base.CreateControl();
            if (PopupControl is BarPopupBase popup)
            {
                button.ContextMenu = new ContextMenu();
                // Handlers run only after the menu has already opened, so cancelling leaves it
                // open with its earlier items. In DevExpress, a cancelled Opening keeps the popup
                // from showing.
                button.ContextMenu.Opened += (s, e) => { if (!popup.RaiseOpening()) button.ContextMenu.ItemsSource = CreateMenuItems(popup.ItemLinks); };
                button.Click += (s, e) =>
                {
                    if (!ActAsDropDown && Command != null) return;
                    button.ContextMenu.PlacementTarget = button;
                    button.ContextMenu.IsOpen = true;
                };
            }

            return button;
        }

        internal override MenuItem CreateMenuItem()
        {
            var menuItem = base.CreateMenuItem();
            if (PopupControl is BarPopupBase popup) menuItem.ItemsSource = CreateMenuItems(popup.ItemLinks);
            return menuItem;
        }
    }

    /// <summary>Text; a button when it has a command.</summary>
    public class BarStaticItem : BarItem
    {
        internal override FrameworkElement CreateControl() =>
            Command != null || BindingOperations.IsDataBound(this, CommandProperty) ? base.CreateControl() : Bind(new Label());
    }

    public class BarEditItem : BarItem
    {
        public static readonly DependencyProperty EditValueProperty = DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BarEditItem),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public object EditValue { get => GetValue(EditValueProperty); set => SetValue(EditValueProperty, value); }
        public double EditWidth { get; set; } = double.NaN;
        public BaseEditSettings EditSettings { get; set; }

        /// <summary>The caption beside a combo box (combo box settings) or a text box, editing EditValue.</summary>
        internal override FrameworkElement CreateControl()
        {
            Control editor;
            var value = new Binding(nameof(EditValue)) { Source = this, Mode = BindingMode.TwoWay };
            if (EditSettings is ComboBoxEditSettings settings)
            {
                var comboBox = new ComboBox { ItemsSource = settings.ItemsSource as System.Collections.IEnumerable, DisplayMemberPath = settings.DisplayMember };
                if (string.IsNullOrEmpty(settings.ValueMember))
                {
                    comboBox.SetBinding(Selector.SelectedItemProperty, value);
                }
                else
                {
                    comboBox.SelectedValuePath = settings.ValueMember;
                    comboBox.SetBinding(Selector.SelectedValueProperty, value);
                }

                editor = comboBox;
            }
            else
            {
                editor = new TextBox();
                editor.SetBinding(TextBox.TextProperty, value);
            }

            editor.Width = EditWidth;
            editor.IsEnabled = EditSettings?.IsEnabled ?? true;
            var panel = Bind(new StackPanel { Orientation = Orientation.Horizontal });
            panel.Children.Add(Bind(new Label()));
            panel.Children.Add(editor);
            return panel;
        }
    }

    public class BarButtonGroup : BarItem
    {
        public BarItemLinkCollection ItemLinks { get; } = new();

        internal override FrameworkElement CreateControl() => Bind(new ToolBarControl { ItemsSource = ItemLinks });
    }

    public class BarPopupBase : ContentControl
    {
        public BarItemLinkCollection ItemLinks { get; } = new();
        public event CancelEventHandler Opening;

        /// <summary>Tells the handlers that the popup opens; true when one of them cancels it.</summary>
        internal bool RaiseOpening()
        {
            var e = new CancelEventArgs();
            Opening?.Invoke(this, e);
            return e.Cancel;
        }
    }

    public class PopupMenu : BarPopupBase { }

    public class BarManager : Decorator { }

    /// <summary>A row of bar items, each shown by the control that does its work.</summary>
    public class ToolBarControl : ItemsControl
    {
        private static readonly ItemsPanelTemplate WrapPanelTemplate = new(new FrameworkElementFactory(typeof(WrapPanel)));

        public ToolBarControl()
        {
            ItemsPanel = WrapPanelTemplate;
        }

        protected override bool IsItemItsOwnContainerOverride(object item) => false;

        protected override DependencyObject GetContainerForItemOverride() => new ContentPresenter();

        protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            ((ContentPresenter)element).Content = item is BarItem barItem ? barItem.CreateControl() : item;
        }
    }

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

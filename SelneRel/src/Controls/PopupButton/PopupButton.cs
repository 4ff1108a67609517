/*
 * Defines a templated WPF control that shows a button and tracks whether its popup is open.
 * Clicking the template's PART_BUTTON sets IsPopupOpen to true, and because that property binds
 * two-way by default, the change reaches a bound source at once. The button content, popup
 * content, extra header and the accept and cancel commands are stored as dependency properties for
 * the template and bindings to read. The template part is looked up only when the template is
 * applied, so a template without a Button named PART_BUTTON leaves clicks with no effect.
 */
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace LorroTia.SelneRel.Controls.PopupButton
{
    public class PopupButton : Control
    {
        private Button button;

        /// <summary>
        /// Typed as RelayCommand, unlike the cancel command, so a value of any other command type
        /// is rejected when it is set.
        /// </summary>
        private static readonly DependencyProperty AcceptCommandProperty = DependencyProperty.Register(PropertyHelper<PopupButton>.GetPropertyName(p => p.AcceptCommand), typeof(RelayCommand), typeof(PopupButton));

        /// <summary>
        /// Registered as ICommand so both relay and routed commands can be stored and read back.
        /// </summary>
        private static readonly DependencyProperty CancelCommandProperty = DependencyProperty.Register(PropertyHelper<PopupButton>.GetPropertyName(p => p.CancelCommand), typeof(ICommand), typeof(PopupButton));

        /// <summary>
        /// With PropertyChanged as the default trigger, each change goes to the binding source
        /// immediately. While unset, the value reads false, the default for bool.
        /// </summary>
        private static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(PropertyHelper<PopupButton>.GetPropertyName(p => p.IsPopupOpen),
            typeof(bool), typeof(PopupButton), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

        private static readonly DependencyProperty ButtonContentProperty = DependencyProperty.Register(PropertyHelper<PopupButton>.GetPropertyName(p => p.ButtonContent), typeof(object), typeof(PopupButton));

        private static readonly DependencyProperty AddPopupHeaderProperty = DependencyProperty.Register(PropertyHelper<PopupButton>.GetPropertyName(p => p.AddPopupHeader), typeof(object), typeof(PopupButton));

        private static readonly DependencyProperty PopupContentProperty = DependencyProperty.Register(PropertyHelper<PopupButton>.GetPropertyName(p => p.PopupContent), typeof(object), typeof(PopupButton));

        static PopupButton()
        {
            // Points the default style lookup at this type, so the control uses the style keyed by
            // PopupButton rather than the one for Control.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PopupButton), new FrameworkPropertyMetadata(typeof(PopupButton)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PopupButton"/> class.
        /// </summary>
        public PopupButton() { }

        /// <summary>
        /// Gets or sets the command bound to icon accept button.
        /// </summary>
        /// <value>The command bound to icon accept button.</value>
        public RelayCommand AcceptCommand
        {
            // Returns null while no command is set.
            get { return (RelayCommand)GetValue(AcceptCommandProperty); }
            set { SetValue(AcceptCommandProperty, value); }
        }

        /// <summary>
        /// Gets or sets the command bound to icon cancel button.
        /// </summary>
        /// <value>The command bound to icon cancel button.</value>
        public ICommand CancelCommand
        {
            get { return (ICommand)GetValue(CancelCommandProperty); }
            set { SetValue(CancelCommandProperty, value); }
        }

        public bool IsPopupOpen
        {
            get { return (bool)GetValue(IsPopupOpenProperty); }
            set { SetValue(IsPopupOpenProperty, value); }
        }

        public object ButtonContent
        {
            get { return GetValue(ButtonContentProperty); }
            set { SetValue(ButtonContentProperty, value); }
        }

        /// <summary>
        /// The value of the additional popup header
        /// </summary>
        public object AddPopupHeader
        {
            get { return GetValue(AddPopupHeaderProperty); }
            set { SetValue(AddPopupHeaderProperty, value); }
        }

        public object PopupContent
        {
            get { return GetValue(PopupContentProperty); }
            set { SetValue(PopupContentProperty, value); }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The as-cast yields null if the part is missing or is not a Button, and the check
            // below tolerates that.
            this.button = (base.GetTemplateChild("PART_BUTTON") as Button);
            if (this.button != null)
            {
                this.button.Click += new RoutedEventHandler(this.OnButtonClicked);
            }
        }

        private void OnButtonClicked(object sender, RoutedEventArgs e)
        {
            // Only opens the popup. Nothing in this class sets the flag back to false, so closing
            // must come from the bound source or other code.
            IsPopupOpen = true;
        }
    }
}

/*
 * Shows either a source Value or a user override through DisplayValue, the property a template can
 * edit. UpdateDisplayValue writes OverriddenValue, or Value when there is no override, into
 * DisplayValue with isUpdating set, so that write is ignored. Any other change to DisplayValue is
 * copied into OverriddenValue. The warning is visible only while HasWarning is true and an
 * override exists, and the popup opens only when that warning shows and keyboard focus is inside
 * the control, or when the warning is clicked.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Linq.Expressions;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    public class OverridableControl : ContentControl
    {
        #region Fields

        /// <summary>
        /// True only during UpdateDisplayValue. Without it, each change of Value would be copied
        /// into OverriddenValue and show up as an override.
        /// </summary>
        private bool isUpdating;

        #endregion

        #region DependencyProperties

        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(PropertyHelper<OverridableControl>.GetPropertyName(p => p.Value), typeof(object), typeof(OverridableControl), new PropertyMetadata(null, OnValueChanged));
        /// <summary>
        /// Two-way by default, so an override entered in the control goes back to the bound source.
        /// </summary>
        public static readonly DependencyProperty OverriddenValueProperty = DependencyProperty.Register(PropertyHelper<OverridableControl>.GetPropertyName(p => p.OverriddenValue), typeof(object), typeof(OverridableControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnOverriddenValueChanged));
        public static readonly DependencyProperty HasWarningProperty = DependencyProperty.Register(PropertyHelper<OverridableControl>.GetPropertyName(p => p.HasWarning), typeof(bool), typeof(OverridableControl), new PropertyMetadata(true, OnHasWarningChanged));
        /// <summary>
        /// Protected so derived controls and their templates can use it; it starts Hidden.
        /// </summary>
        protected static readonly DependencyProperty WarningVisibilityProperty = DependencyProperty.Register(PropertyHelper<OverridableControl>.GetPropertyName(p => p.WarningVisibility), typeof(Visibility), typeof(OverridableControl), new PropertyMetadata(Visibility.Hidden));
        public static readonly DependencyProperty DisplayValueProperty = DependencyProperty.Register(PropertyHelper<OverridableControl>.GetPropertyName(p => p.DisplayValue), typeof(object), typeof(OverridableControl), new PropertyMetadata(null, OnDisplayValueChanged));
        public static readonly DependencyProperty IsPopupOpenProperty = DependencyProperty.Register(PropertyHelper<OverridableControl>.GetPropertyName(p => p.IsPopupOpen), typeof(bool), typeof(OverridableControl), new PropertyMetadata(false));

        #endregion

        #region Con-/Destruction

        static OverridableControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(OverridableControl), new FrameworkPropertyMetadata(typeof(OverridableControl)));
        }

        public OverridableControl()
        {
            // The handler is registered on the control's own event, so only the control references it.
            IsKeyboardFocusWithinChanged += (sender, e) => OnIsFocusChanged(sender, EventArgs.Empty);
        }

        #endregion

        #region Properties

        public bool IsPopupOpen
        {
            get => (bool) GetValue(IsPopupOpenProperty);
            set => SetValue(IsPopupOpenProperty, value);
        }

        public object Value
        {
            get => GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public object OverriddenValue
        {
            get => GetValue(OverriddenValueProperty);
            set => SetValue(OverriddenValueProperty, value);
        }

        public bool HasWarning
        {
            get => (bool) GetValue(HasWarningProperty);
            set => SetValue(HasWarningProperty, value);
        }

        protected Visibility WarningVisibility
        {
            get => (Visibility) GetValue(WarningVisibilityProperty);
            set => SetValue(WarningVisibilityProperty, value);
        }

        public object DisplayValue
        {
            get => GetValue(DisplayValueProperty);
            set => SetValue(DisplayValueProperty, value);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of a command property builds a new RelayCommand.
        /// </summary>
        public ICommand ManualResetCommand => new RelayCommand(ManualReset);
        public ICommand ClickWarningCommand => new RelayCommand(ClickWarning);

        #endregion

        #region Methods

        private static void OnHasWarningChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((OverridableControl)dependencyObject).SetWarning();
        }

        private static void OnValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((OverridableControl)dependencyObject).UpdateDisplayValue();
        }

        private static void OnOverriddenValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((OverridableControl)dependencyObject).UpdateDisplayValue();
        }

        private static void OnDisplayValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            ((OverridableControl)dependencyObject).SetManualValueFromDisplayValue();
        }

        private void OnIsFocusChanged(object sender, EventArgs eventArgs)
        {
            SetPopupVisibility();
        }

        private void SetPopupVisibility()
        {
            IsPopupOpen = IsKeyboardFocusWithin && WarningVisibility == Visibility.Visible;
        }

        /// <summary>
        /// Clearing DisplayValue clears the override. If the override was already null, setting
        /// null raises no change callback, so UpdateDisplayValue is called here to put Value back
        /// into DisplayValue; otherwise OnOverriddenValueChanged does it.
        /// </summary>
        private void SetManualValueFromDisplayValue()
        {
            if (isUpdating)
            {
                return;
            }

            if (DisplayValue == null)
            {
                var initState = OverriddenValue == null;
                OverriddenValue = null;
                if (initState)
                {
                    UpdateDisplayValue();
                }
            }
            else
            {
                // Any non-null DisplayValue, even one equal to Value, becomes an override and,
                // with HasWarning, makes the warning visible.
                OverriddenValue = DisplayValue;
            }
        }

        /// <summary>
        /// The warning is refreshed as well, since whether an override exists may have changed.
        /// </summary>
        private void UpdateDisplayValue()
        {
            isUpdating = true;
            DisplayValue = OverriddenValue ?? Value;
            SetWarning();
            isUpdating = false;
        }

        /// <summary>
        /// Clearing the override brings back Value and hides the warning through
        /// OnOverriddenValueChanged, so SetPopupVisibility then closes the popup.
        /// </summary>
        private void ManualReset(object o)
        {
            OverriddenValue = null;
            SetPopupVisibility();
        }

        /// <summary>
        /// Opens the popup even without keyboard focus; it stays closed when no warning shows.
        /// </summary>
        private void ClickWarning(object o)
        {
            IsPopupOpen = WarningVisibility == Visibility.Visible;
        }

        /// <summary>
        /// E.g. HasWarning true with an override of 5 gives Visible; HasWarning false or a null
        /// override gives Hidden. IsPopupOpen is not updated here, only on focus change, reset or
        /// warning click.
        /// </summary>
        private void SetWarning()
        {
            WarningVisibility = !HasWarning || OverriddenValue == null ? Visibility.Hidden : Visibility.Visible;
        }

        #endregion

    }
}

/*
 * A templated WPF control that shows its button part only while the pointer is over its main
 * border. It exposes a command, content and an edit-mode-modified flag as dependency properties.
 * The static constructor makes this type the default style key, so a style keyed by it supplies
 * the template. OnApplyTemplate then looks up the two named parts, hides the button part and hooks
 * mouse enter and leave on the main border. Those handlers toggle the button part's visibility and
 * switch the main border's brush between transparent and dark gray.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.MouseOverButton
{
    public class MouseOverButton : Control
    {
        /// <summary>
        /// Template part PART_BUTTON_BORDER; it is null when the template lacks it or the element
        /// is not a Border.
        /// </summary>
        private Border buttonBorder;
        /// <summary>
        /// Template part PART_MAINBORDER, whose mouse events drive the hover state.
        /// </summary>
        private Border mainBorder;

        /// <summary>
        /// Registered under the name the helper takes from the property expression, so the name
        /// follows the CLR property.
        /// </summary>
        public static readonly DependencyProperty ButtonCommandProperty = DependencyProperty.Register(
                PropertyHelper<MouseOverButton>.GetPropertyName(p => p.ButtonCommand),
                typeof(ICommand),
                typeof(MouseOverButton),
                new PropertyMetadata(default(ICommand)));

        public ICommand ButtonCommand
        {
            get => (ICommand)GetValue(ButtonCommandProperty);
            set => SetValue(ButtonCommandProperty, value);
        }

        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
                PropertyHelper<MouseOverButton>.GetPropertyName(p => p.Content),
                typeof(object),
                typeof(MouseOverButton),
                new PropertyMetadata(default(object)));

        public object Content
        {
            get => GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public static readonly DependencyProperty IsEditModeDataModifiedProperty = DependencyProperty.Register(
            PropertyHelper<MouseOverButton>.GetPropertyName(p => p.IsEditModeDataModified),
            typeof(bool),
            typeof(MouseOverButton),
            new PropertyMetadata(default(bool)));

        public bool IsEditModeDataModified
        {
            get => (bool)GetValue(IsEditModeDataModifiedProperty);
            set => SetValue(IsEditModeDataModifiedProperty, value);
        }

        static MouseOverButton()
        {
            // This OverrideMetadata call tells the system that this element wants to provide a style that is different than its base class.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MouseOverButton), new FrameworkPropertyMetadata(typeof(MouseOverButton)));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The button part starts hidden and becomes visible only on hover.
            this.buttonBorder = this.GetTemplateChild(@"PART_BUTTON_BORDER") as Border;
            if (this.buttonBorder != null)
            {
                this.buttonBorder.Visibility = Visibility.Hidden;
            }

            this.mainBorder = this.GetTemplateChild(@"PART_MAINBORDER") as Border;
            if (this.mainBorder == null)
            {
                // Without a main border no mouse handlers are attached, so the button part stays
                // hidden.
                return;
            }

            // A transparent brush keeps the border's space taken while nothing is drawn, so
            // hovering does not shift the layout.
            this.mainBorder.BorderBrush = System.Windows.Media.Brushes.Transparent;
            this.mainBorder.MouseEnter += this.OnMainGridMouseEnter;
            this.mainBorder.MouseLeave += this.OnMainBorderMouseLeave;
        }

        private void OnMainBorderMouseLeave(object sender, MouseEventArgs e)
        {
            // Leaving restores the starting look that OnApplyTemplate set.
            this.buttonBorder.Visibility = Visibility.Hidden;
            this.mainBorder.BorderBrush = System.Windows.Media.Brushes.Transparent;
        }

        private void OnMainGridMouseEnter(object sender, MouseEventArgs e)
        {
            // While the pointer is inside, the button part is visible and the main border is drawn
            // dark gray.
            this.buttonBorder.Visibility = Visibility.Visible;
            this.mainBorder.BorderBrush = System.Windows.Media.Brushes.DarkGray;
        }
    }
}

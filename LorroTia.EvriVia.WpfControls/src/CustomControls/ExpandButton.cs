using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    /// <summary>
    /// Follow steps 1a or 1b and then 2 to use this custom control in a XAML file.
    ///
    /// Step 1a) Using this custom control in a XAML file that exists in the current project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    ///
    ///     xmlns:MyNamespace="clr-namespace:LorroTia.EvriVia.WpfControls.CustomControls"
    ///
    ///
    /// Step 1b) Using this custom control in a XAML file that exists in a different project.
    /// Add this XmlNamespace attribute to the root element of the markup file where it is 
    /// to be used:
    ///
    ///     xmlns:MyNamespace="clr-namespace:LorroTia.EvriVia.WpfControls.CustomControls;assembly=EvriVia.WpfControls"
    ///
    /// You will also need to add a project reference from the project where the XAML file lives
    /// to this project and Rebuild to avoid compilation errors:
    ///
    ///     Right click on the target project in the Solution Explorer and
    ///     "Add Reference"->"Projects"->[Select this project]
    ///
    ///
    /// Step 2)
    /// Go ahead and use your control in the XAML file.
    ///
    ///     <MyNamespace:ExpandButton/>
    ///
    /// </summary>
    public class ExpandButton : Button
    {
        /// <summary>
        /// Points the default style key at this type, so the control takes its look from the theme
        /// style keyed on ExpandButton rather than the plain Button style; without a matching theme
        /// style it renders with no template.
        /// </summary>
        static ExpandButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(ExpandButton), new FrameworkPropertyMetadata(typeof(ExpandButton)));
        }

        public ExpandButton()
        {
            // The button toggles its own state, so a bound IsExpanded flips on every click with no
            // command or handler needed from outside.
            Click += ExpandButtonClick;
        }

        /// <summary>
        /// Starts false, so a new button is collapsed until a click or a binding sets it.
        /// </summary>
        public static readonly DependencyProperty IsExpandedProperty =
            DependencyProperty.Register("IsExpanded", typeof (bool), typeof (ExpandButton), new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public bool IsExpanded
        {
            get { return (bool) GetValue(IsExpandedProperty); }
            set { SetValue(IsExpandedProperty, value); }
        }

        /// <summary>
        /// The registered name carries the same spelling as the CLR property; a XAML setter or
        /// binding must use this exact spelling.
        /// </summary>
        public static readonly DependencyProperty IconForefroundProperty =
            DependencyProperty.Register("IconForefround", typeof(Brush), typeof(ExpandButton), new PropertyMetadata(null));

        public Brush IconForefround
        {
            get { return (Brush)GetValue(IconForefroundProperty); }
            set { SetValue(IconForefroundProperty, value); }
        }

        public static readonly DependencyProperty IconBackgroundProperty =
            DependencyProperty.Register("IconBackground", typeof(Brush), typeof(ExpandButton), new PropertyMetadata(null));

        public Brush IconBackground
        {
            get { return (Brush)GetValue(IconBackgroundProperty); }
            set { SetValue(IconBackgroundProperty, value); }
        }

        /// <summary>
        /// Each click inverts the current value, so two clicks bring it back to where it started.
        /// </summary>
        private void ExpandButtonClick(object sender, RoutedEventArgs e)
        {
            SetCurrentValue(IsExpandedProperty, !IsExpanded);
        }
    }
}

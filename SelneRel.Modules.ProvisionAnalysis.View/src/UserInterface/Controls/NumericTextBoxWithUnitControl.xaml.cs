/*
 * Code-behind for a user control that edits a nullable decimal amount. It exposes read-only state,
 * the amount and a text as dependency properties for the XAML, and the constructor only loads the
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Controls
{
    /// <summary>
    /// Interaktionslogik für NumericTextBoxWithUnitControl.xaml
    /// </summary>
    public partial class NumericTextBoxWithUnitControl : UserControl
    {

        /// <summary>
        /// The registered name comes from PropertyHelper over the wrapper property and must match
        /// the wrapper, so that XAML attributes and bindings reach the same value the wrapper
        /// reads. The default false means not read-only.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
            PropertyHelper<NumericTextBoxWithUnitControl>.GetPropertyName(x => x.IsReadOnly),
            typeof(bool),
            typeof(NumericTextBoxWithUnitControl),
            new PropertyMetadata(false));


        /// <summary>
        /// Binds two-way by default, so a binding set on Amount writes edits back to its source
        /// without Mode=TwoWay. The null default means no amount.
        /// </summary>
        public static readonly DependencyProperty AmountProperty = DependencyProperty.Register(
            PropertyHelper<NumericTextBoxWithUnitControl>.GetPropertyName(x => x.Amount),
            typeof(decimal?),
            typeof(NumericTextBoxWithUnitControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));


        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            PropertyHelper<NumericTextBoxWithUnitControl>.GetPropertyName(x => x.Text),
            typeof(string),
            typeof(NumericTextBoxWithUnitControl),
            new PropertyMetadata(null));




        public NumericTextBoxWithUnitControl()
        {
            // InitializeComponent loads the XAML for this control, and the child elements exist
            // only after it has run.
            InitializeComponent();
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// The wrappers only call GetValue and SetValue, because WPF sets bound values directly on
        /// the dependency property. Code added to a setter would not run for those updates.
        /// </summary>
        public decimal? Amount
        {
            get { return (decimal?)GetValue(AmountProperty); }
            set { SetValue(AmountProperty, value); }
        }


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
    }
}

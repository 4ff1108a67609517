/*
 * Code-behind for a user control that edits a nullable int amount with a mask string. It exposes
 * read-only state, the amount, the mask and a text as dependency properties for the XAML, and the
 * constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;

using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Controls
{
    /// <summary>
    /// Interaction logic for TextBoxWithUnitControl.xaml
    /// </summary>
    public partial class TextBoxWithUnitControl : UserControl
    {
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(
           PropertyHelper<TextBoxWithUnitControl>.GetPropertyName(x => x.IsReadOnly),
           typeof(bool),
           typeof(TextBoxWithUnitControl),
           new PropertyMetadata(false));


        /// <summary>
        /// Typed int?, unlike the decimal amount of NumericTextBoxWithUnitControl. The null default
        /// means no amount, and the property binds two-way without Mode=TwoWay.
        /// </summary>
        public static readonly DependencyProperty AmountProperty = DependencyProperty.Register(
            PropertyHelper<TextBoxWithUnitControl>.GetPropertyName(x => x.Amount),
            typeof(int?),
            typeof(TextBoxWithUnitControl),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// The mask defaults to "##" and also binds two-way by default, so if the control changes a
        /// mask bound from outside, the new value flows back to the source.
        /// </summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register(
            PropertyHelper<TextBoxWithUnitControl>.GetPropertyName(x => x.Mask),
            typeof(string),
            typeof(TextBoxWithUnitControl),
            new FrameworkPropertyMetadata("##", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        /// <summary>
        /// Plain PropertyMetadata makes this one-way by default and null when unset.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            PropertyHelper<TextBoxWithUnitControl>.GetPropertyName(x => x.Text),
            typeof(string),
            typeof(TextBoxWithUnitControl),
            new PropertyMetadata(null));




        public TextBoxWithUnitControl()
        {
            InitializeComponent();
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>
        /// The getter casts the stored object to int?. SetValue rejects values that do not match
        /// the registered type, so the store holds only an int or null.
        /// </summary>
        public int? Amount
        {
            get { return (int?)GetValue(AmountProperty); }
            set { SetValue(AmountProperty, value); }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }        
    }
}

/*
 * Code-behind for a settings control whose analysis options are dependency properties for XAML
 * binding. Most are booleans that default to false and bind two-way by default, so a value changed
 * inside the control flows back to the outer binding source. Orientation and
 * MinimalInformationMode use plain metadata and bind one-way unless told otherwise. Two computed
 * properties combine IsLightVersion and MinimalInformationMode to decide whether the asset and
 * short-term disability options are shown. The constructor only loads the markup.
 */
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Controls
{
    /// <summary>
    /// Interaktionslogik für ProvisionSettingAnalyseControl.xaml
    /// </summary>
    public partial class ProvisionSettingAnalyseControl : UserControl
    {

        #region Properties

        /// <summary>
        /// Each boolean option follows the same pattern: it is registered under its wrapper's name
        /// via PropertyHelper, defaults to false and binds two-way by default. Adding an option
        /// means adding both a field and a wrapper with the same name.
        /// </summary>
        public static readonly DependencyProperty InclusiveAssetsProperty = DependencyProperty.Register(
           PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.InclusiveAssets),
           typeof(bool),
           typeof(ProvisionSettingAnalyseControl),
           new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
       );

        public static readonly DependencyProperty WithOffersProperty = DependencyProperty.Register(
            PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.WithOffers),
            typeof(bool),
            typeof(ProvisionSettingAnalyseControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
        );

        public static readonly DependencyProperty WithSpouseBenefitsProperty = DependencyProperty.Register(
            PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.WithSpouseBenefits),
            typeof(bool),
            typeof(ProvisionSettingAnalyseControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
        );

        public static readonly DependencyProperty UsePartnerRegularBenefitsProperty = DependencyProperty.Register(
          PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.UsePartnerRegularBenefits),
          typeof(bool),
          typeof(ProvisionSettingAnalyseControl),
          new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
         );

        public static readonly DependencyProperty WithShortTermDisabilityProperty = DependencyProperty.Register(
            PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.WithShortTermDisability),
            typeof(bool),
            typeof(ProvisionSettingAnalyseControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
        );

        public static readonly DependencyProperty InclusiveTaxesProperty = DependencyProperty.Register(
            PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.InclusiveTaxes),
            typeof(bool),
            typeof(ProvisionSettingAnalyseControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
        );

        /// <summary>
        /// IsLightVersion is registered as two-way like the options. In this code-behind it is read
        /// only by ShowAssetOption and ShowDisabilityShortTermOption.
        /// </summary>
        public static readonly DependencyProperty IsLightVersionProperty = DependencyProperty.Register(
            PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.IsLightVersion),
            typeof(bool),
            typeof(ProvisionSettingAnalyseControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
        );

        public static readonly DependencyProperty WithIncomeProperty = DependencyProperty.Register(
            PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.WithIncome),
            typeof(bool),
            typeof(ProvisionSettingAnalyseControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
        );

        /// <summary>
        /// Plain PropertyMetadata makes bindings one-way by default, and the value is Vertical when
        /// nothing is set.
        /// </summary>
        public static readonly DependencyProperty OrientationProperty = DependencyProperty.Register(
       PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.Orientation),
       typeof(Orientation),
       typeof(ProvisionSettingAnalyseControl),
       new System.Windows.PropertyMetadata(Orientation.Vertical));

        /// <summary>
        /// This is also one-way by default and false when unset. Together with IsLightVersion it
        /// decides the two Show properties below.
        /// </summary>
        public static readonly DependencyProperty MinimalInformationModeProperty = DependencyProperty.Register(
       PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.MinimalInformationMode),
       typeof(bool),
       typeof(ProvisionSettingAnalyseControl),
       new System.Windows.PropertyMetadata(false));

        /// <summary>
        /// The registered name is taken from the wrapper, so XAML and bindings must use the exact
        /// spelling WithIntrest.
        /// </summary>
        public static readonly DependencyProperty WithIntrestProperty = DependencyProperty.Register(
            PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.WithIntrest),
            typeof(bool),
            typeof(ProvisionSettingAnalyseControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
        );

        public static readonly DependencyProperty UseCapitalAsPensionProperty = DependencyProperty.Register(
            PropertyHelper<ProvisionSettingAnalyseControl>.GetPropertyName(p => p.UseCapitalAsPension),
            typeof(bool),
            typeof(ProvisionSettingAnalyseControl),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
        );



        /// <summary>
        /// The wrappers only forward to GetValue and SetValue, because WPF sets bound and styled
        /// values straight on the dependency property. Logic placed in these setters would be
        /// skipped for those updates.
        /// </summary>
        public bool InclusiveAssets
        {
            get { return (bool)GetValue(InclusiveAssetsProperty); }
            set
            {
                SetValue(InclusiveAssetsProperty, value);
                
            }
        }

        public bool WithOffers
        {
            get { return (bool)GetValue(WithOffersProperty); }
            set
            {
                SetValue(WithOffersProperty, value);
            }
        }

        public bool WithSpouseBenefits
        {
            get { return (bool)GetValue(WithSpouseBenefitsProperty); }
            set
            {
                SetValue(WithSpouseBenefitsProperty, value);
            }
        }

        public bool UsePartnerRegularBenefits
        {
            get { return (bool)GetValue(UsePartnerRegularBenefitsProperty); }
            set
            {
                SetValue(UsePartnerRegularBenefitsProperty, value);
            }
        }

        public bool WithShortTermDisability
        {
            get { return (bool)GetValue(WithShortTermDisabilityProperty); }
            set
            {
                SetValue(WithShortTermDisabilityProperty, value);
            }
        }

        public bool InclusiveTaxes
        {
            get { return (bool)GetValue(InclusiveTaxesProperty); }
            set { SetValue(InclusiveTaxesProperty, value); }
        }

        public bool WithIncome
        {
            get { return (bool)GetValue(WithIncomeProperty); }
            set { SetValue(WithIncomeProperty, value); }
        }

        public bool UseCapitalAsPension
        {
            get { return (bool)GetValue(UseCapitalAsPensionProperty); }
            set
            {
                SetValue(UseCapitalAsPensionProperty, value);                
            }
        }

        /// <summary>
        /// The property shares its name with the Orientation enum type, and the cast here still
        /// refers to System.Windows.Controls.Orientation.
        /// </summary>
        public Orientation Orientation
        {
            get { return (Orientation)GetValue(OrientationProperty); }
            set { SetValue(OrientationProperty, value); }
        }

        public bool MinimalInformationMode
        {
            get
            {
                return (bool)GetValue(MinimalInformationModeProperty);
            }
            set { SetValue(MinimalInformationModeProperty, value); }
        }

        public bool WithIntrest
        {
            get { return (bool) GetValue(WithIntrestProperty); }
            set { SetValue(WithIntrestProperty, value); }
        }

        public bool IsLightVersion { get { return (bool) GetValue(IsLightVersionProperty); }
        set { SetValue(IsLightVersionProperty, value); }
        }

        /// <summary>
        /// The value is computed on each read rather than stored, and is true only when both flags
        /// are false. For example, IsLightVersion true with MinimalInformationMode false gives
        /// false.
        /// </summary>
        public bool ShowAssetOption
        {
            get { return !IsLightVersion && !MinimalInformationMode; }
        }

        /// <summary>
        /// This uses exactly the same condition as ShowAssetOption, so the two options always
        /// appear or hide together. Changing one condition alone would split them.
        /// </summary>
        public bool ShowDisabilityShortTermOption
        {
            get { return !IsLightVersion && !MinimalInformationMode; }
        }

        #endregion

        /// <summary>
        /// Only loads the XAML. Until bindings supply values, the markup sees the metadata defaults
        /// above, false for the booleans and Vertical for Orientation.
        /// </summary>
        public ProvisionSettingAnalyseControl()
        {
            InitializeComponent();
        }
    }
}

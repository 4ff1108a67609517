/*
 * Code-behind for a license control that exposes two command dependency properties,
 * CheckLicenseCommand and CancelClickCommand, for a host to bind. Neither command is created or
 * executed here. Both default to null and are only held by the property system, so a host that
 * binds nothing leaves them unset.
 */
namespace LorroTia.EvriVia.Licensing.Client.UserInterface
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using LorroTia.EvriVia.UtilitiesStandard.Reflection;

    /// <summary>
    /// Interaction logic for LicenseUserControl.xaml
    /// </summary>
    public partial class LicenseUserControl : UserControl
    {
        #region Fields

        /// <summary>
        /// The registered name comes from PropertyHelper applied to a lambda that selects the
        /// wrapper property, rather than from a separate string literal.
        /// </summary>
        public static readonly DependencyProperty CheckLicenseCommandProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUserControl>.GetPropertyName<ICommand>(p => p.CheckLicenseCommand),
                typeof(ICommand),
                typeof(LicenseUserControl),
                new PropertyMetadata(null));

        public static readonly DependencyProperty CancelClickCommandProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUserControl>.GetPropertyName<ICommand>(p => p.CancelClickCommand),
                typeof(ICommand),
                typeof(LicenseUserControl),
                new PropertyMetadata(null));
        
        #endregion

        #region Public Properties

        /// <summary>
        /// Accessors only forward to GetValue and SetValue; bindings bypass them, so extra logic
        /// here would not run for bound values.
        /// </summary>
        public ICommand CancelClickCommand
        {
            get
            {
                return (ICommand)this.GetValue(
                  LicenseUserControl.CancelClickCommandProperty);
            }
            set
            {
                this.SetValue(LicenseUserControl.CancelClickCommandProperty, value);
            }
        }

        public ICommand CheckLicenseCommand
        {
            get
            {
                return (ICommand)this.GetValue(
                  LicenseUserControl.CheckLicenseCommandProperty);
            }
            set
            {
                this.SetValue(LicenseUserControl.CheckLicenseCommandProperty, value);
            }
        }

        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseUserControl" /> class.
        /// </summary>
        public LicenseUserControl()
        {
            InitializeComponent();
        }
    }
}

/*
 * Code-behind for a standalone license-update control whose only member beyond construction is an
 * ApplicationVersionString dependency property, so XAML bindings and styles can supply a version
 * text. The name passed to registration comes from PropertyHelper applied to a lambda that selects
 * the wrapper property.
 */
namespace LorroTia.EvriVia.Licensing.Client.UserInterface
{
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;

    using LorroTia.EvriVia.UtilitiesStandard.Reflection;

    /// <summary>
    /// Interaction logic for LicenseUpdateStandaloneView.xaml
    /// </summary>
    public partial class LicenseUpdateStandaloneView : UserControl
    {
                
        #region Public Properties

        /// <summary>
        /// CLR wrapper over the dependency property; bindings set the value through the property
        /// system, so logic placed in these accessors would be bypassed.
        /// </summary>
        public string ApplicationVersionString
        {
            get
            {
                return (string)this.GetValue(
                  LicenseUpdateStandaloneView.ApplicationVersionStringProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateStandaloneView.ApplicationVersionStringProperty, value);
            }
        }
        
        #endregion
    
        #region Public and Internal Properties
        
        /// <summary>
        /// Default is null, so the getter returns null until a value is set.
        /// </summary>
        public static readonly DependencyProperty ApplicationVersionStringProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateStandaloneView>.GetPropertyName<string>(p => p.ApplicationVersionString),
                typeof(string),
                typeof(LicenseUpdateStandaloneView),
                new PropertyMetadata(null));
        
        #endregion
        
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseUpdateStandaloneView" /> class.
        /// </summary>
        public LicenseUpdateStandaloneView()
        {
            InitializeComponent();
        }
    }
}

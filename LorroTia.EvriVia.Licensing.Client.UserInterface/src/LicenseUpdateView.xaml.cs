/*
 * Code-behind for a license update control whose dependency properties let a host set a title, an
 * application version string, the visibility of four parts of the control and two commands, all
 * through bindings. When the control loads, it hands its ApplicationVersionString to a
 * LicenseUpdateViewModel data context and then initializes that view model, in that order. The
 * four visibility properties default to Visible, and the string and command properties default to
 * null. A host that sets nothing therefore gets every part shown and no commands.
 */
namespace LorroTia.EvriVia.Licensing.Client.UserInterface
{
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    using LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.UtilitiesStandard.Reflection;

    /// <summary>
    /// Interaction logic for LicenseUpdateView.xaml
    /// </summary>
    public partial class LicenseUpdateView : UserControl
    {
        #region Fields

        /// <summary>
        /// Title text exposed for binding; defaults to null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateView>.GetPropertyName<string>(p => p.Title),
                typeof(string),
                typeof(LicenseUpdateView),
                new PropertyMetadata(null));

        /// <summary>
        /// Read only in OnLoaded and handed to the view model there, so a value changed after
        /// loading is not passed on by this class.
        /// </summary>
        public static readonly DependencyProperty ApplicationVersionStringProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateView>.GetPropertyName<string>(p => p.ApplicationVersionString),
                typeof(string),
                typeof(LicenseUpdateView),
                new PropertyMetadata(null));

        /// <summary>
        /// Each visibility property defaults to Visible, so the matching part stays shown unless
        /// the host overrides it.
        /// </summary>
        public static readonly DependencyProperty CancelButtonVisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateView>.GetPropertyName<Visibility>(p => p.CancelButtonVisibility),
                typeof(Visibility),
                typeof(LicenseUpdateView),
                new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty LeaseVisiblityProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateView>.GetPropertyName<Visibility>(p => p.LeaseVisiblity),
                typeof(Visibility),
                typeof(LicenseUpdateView),
                new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty SupportDetailsVisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateView>.GetPropertyName<Visibility>(p => p.SupportDetailsVisibility),
                typeof(Visibility),
                typeof(LicenseUpdateView),
                new PropertyMetadata(Visibility.Visible));

        public static readonly DependencyProperty InformationVisibilityProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateView>.GetPropertyName<Visibility>(p => p.InformationVisibility),
                typeof(Visibility),
                typeof(LicenseUpdateView),
                new PropertyMetadata(Visibility.Visible));

        /// <summary>
        /// Both command properties default to null and are never assigned in this class, so a host
        /// must bind or set them.
        /// </summary>
        public static readonly DependencyProperty CheckLicenseCommandProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateView>.GetPropertyName<ICommand>(p => p.CheckLicenseCommand),
                typeof(ICommand),
                typeof(LicenseUpdateView),
                new PropertyMetadata(null));

        public static readonly DependencyProperty CancelClickCommandProperty =
            DependencyProperty.Register(
                PropertyHelper<LicenseUpdateView>.GetPropertyName<ICommand>(p => p.CancelClickCommand),
                typeof(ICommand),
                typeof(LicenseUpdateView),
                new PropertyMetadata(null));

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseUpdateView" /> class.
        /// </summary>
        public LicenseUpdateView()
        {
            InitializeComponent();
            // Work waits for Loaded because in WPF an inherited DataContext and bound property
            // values are usually not yet in place inside the constructor.
            Loaded += OnLoaded;
        }

        /// <summary>
        /// Loaded can fire again if the control is removed from the visual tree and added back, so
        /// the view model may be initialized more than once.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            LicenseUpdateViewModel licenseUpdateViewModel = DataContext as LicenseUpdateViewModel;
            // Without a LicenseUpdateViewModel data context, including when DataContext is null,
            // nothing happens.
            if (licenseUpdateViewModel == null)
                return;

            // The version is set before Initialize, so Initialize runs with it already in place; a
            // null version is passed through unchanged.
            licenseUpdateViewModel.SetApplicationVersion(ApplicationVersionString);
            licenseUpdateViewModel.Initialize();
        }

        
        #endregion

        #region Public Properties

        /// <summary>
        /// Plain wrappers: bindings and styles go straight to the property system, so logic added
        /// to any of these accessors would be skipped for bound values.
        /// </summary>
        public string ApplicationVersionString
        {
            get
            {
                return (string)this.GetValue(
                  LicenseUpdateView.ApplicationVersionStringProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateView.ApplicationVersionStringProperty, value);
            }
        }

        public string Title
        {
            get
            {
                return (string)this.GetValue(
                  LicenseUpdateView.TitleProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateView.TitleProperty, value);
            }
        }

        public Visibility CancelButtonVisibility
        {
            get
            {
                return (Visibility)this.GetValue(
                  LicenseUpdateView.CancelButtonVisibilityProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateView.CancelButtonVisibilityProperty, value);
            }
        }

        public Visibility LeaseVisiblity
        {
            get
            {
                return (Visibility)this.GetValue(
                  LicenseUpdateView.LeaseVisiblityProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateView.LeaseVisiblityProperty, value);
            }
        }

        public Visibility SupportDetailsVisibility
        {
            get
            {
                return (Visibility)this.GetValue(
                  LicenseUpdateView.SupportDetailsVisibilityProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateView.SupportDetailsVisibilityProperty, value);
            }
        }

        public Visibility InformationVisibility
        {
            get
            {
                return (Visibility)this.GetValue(
                  LicenseUpdateView.InformationVisibilityProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateView.InformationVisibilityProperty, value);
            }
        }

        /// <summary>
        /// Only stored here; this class never reads or executes the command itself.
        /// </summary>
        public ICommand CheckLicenseCommand
        {
            get
            {
                return (ICommand)this.GetValue(
                  LicenseUpdateView.CheckLicenseCommandProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateView.CheckLicenseCommandProperty, value);
            }
        }

        public ICommand CancelClickCommand
        {
            get
            {
                return (ICommand)this.GetValue(
                  LicenseUpdateView.CancelClickCommandProperty);
            }
            set
            {
                this.SetValue(LicenseUpdateView.CancelClickCommandProperty, value);
            }
        }
        #endregion
    }
}

/*
 * Code-behind for a license dialog window that creates its cancel and check commands lazily and
 * closes with a DialogResult. Cancel always closes with false. Check asks the
 * LicenseWindowViewModel's update view model to check the license and closes with true only if
 * that view model then reports the license valid; otherwise the window stays open.
 */
namespace LorroTia.EvriVia.Licensing.Client.UserInterface
{
    using System.Windows;
    using System.Windows.Input;
    using LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel;
    using LorroTia.EvriVia.WpfControls.Commands;

    /// <summary>
    /// Interaction logic for LicenseWindow.xaml
    /// </summary>
    public partial class LicenseWindow : Window
    {
        #region Fields
        private ICommand cancelCommand;
        private ICommand checkLicenseCommand;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseWindow" /> class.
        /// </summary>
        public LicenseWindow()
        {
            InitializeComponent();
        }

        private void Cancel(object o)
        {
            DialogResult = false;
            Close();
        }

        private void CheckLicense(object o)
        {
            LicenseWindowViewModel viewModel = DataContext as LicenseWindowViewModel;

            // Without a LicenseWindowViewModel data context no check runs and the window closes
            // with true.
            if (viewModel != null)
            {
                viewModel.LicenseUpdateViewModel.CheckLicense();

                bool licenseValid = viewModel.LicenseUpdateViewModel.IsLicenseValid;
                if (!licenseValid)
                    return;
            }
            
            DialogResult = true;
            Close();
        }

        #endregion

        #region Commands

        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public ICommand CancelCommand => cancelCommand
                                         ?? (cancelCommand = new RelayCommand(x => Cancel(x)));

        public ICommand CheckLicenseCommand => checkLicenseCommand
                                               ?? (checkLicenseCommand = new RelayCommand(x => CheckLicense(x)));
        #endregion
    }
}

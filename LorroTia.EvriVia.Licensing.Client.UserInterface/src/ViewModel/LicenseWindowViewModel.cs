using System.Windows.Media;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel
{
    /// <summary>
    /// The licence dialog: key or licence entry for the application version, and the support
    /// details.
    /// </summary>
    public class LicenseWindowViewModel : ViewModelBase
    {
        public LicenseWindowViewModel(string applicationVersion, string additionalInfo = null, Brush background = null)
        {
            ApplicationVersion = applicationVersion;
            LicenseUpdateViewModel = new LicenseUpdateViewModel(additionalInfo, background);
            LicenseUpdateViewModel.SetApplicationVersion(applicationVersion);
        }

        public string ApplicationVersion { get; }

        public LicenseUpdateViewModel LicenseUpdateViewModel { get; }

        public LicenseSupportViewModel LicenseSupportViewModel { get; } = new LicenseSupportViewModel();
    }
}

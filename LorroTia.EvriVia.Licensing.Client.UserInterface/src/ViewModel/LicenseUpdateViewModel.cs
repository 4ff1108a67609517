using System;
using System.Windows.Media;
using LorroTia.EvriVia.Licensing.Client.Business;
using LorroTia.EvriVia.Licensing.Client.Business.Enums;
using LorroTia.EvriVia.Licensing.Client.Business.Objects;
using LorroTia.EvriVia.Licensing.Client.UserInterface.Enums;
using LorroTia.EvriVia.Licensing.Client.UserInterface.Properties;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel
{
    /// <summary>
    /// Lets the user enter a key (the licence is then fetched from the licence server) or a licence
    /// text, and tells whether a valid licence is in place afterwards.
    /// </summary>
    public class LicenseUpdateViewModel : ViewModelBase
    {
        private readonly string additionalInfo;
        private readonly Brush background;
        private string applicationVersion;

        public LicenseUpdateViewModel(string additionalInfo = null, Brush background = null)
        {
            this.additionalInfo = additionalInfo;
            this.background = background;
        }

        public LicenseControlViewModel LicenseControlViewModel { get; private set; }

        public bool IsLicenseValid { get; private set; }

        public string StatusText { get; private set; }

        public void SetApplicationVersion(string version)
        {
            applicationVersion = version;
        }

        /// <summary>
        /// Starts the entry with the stored key and the scenario that the stored key and licence
        /// call for.
        /// </summary>
        public void Initialize()
        {
            Guid? key = Manager.GetKey();
            IsLicenseValid = Manager.CheckLicense() == LicenseState.Valid;
            var scenario = key == null ? PickerScenario.NoKey : IsLicenseValid ? PickerScenario.ChangeKey : PickerScenario.NoValidLicense;
            LicenseControlViewModel = new LicenseControlViewModel(new LicensePickerObject { Key = key ?? Guid.Empty }, scenario, background);
            StatusText = null;
            RaisePropertyChanged(nameof(LicenseControlViewModel));
            RaisePropertyChanged(nameof(IsLicenseValid));
            RaisePropertyChanged(nameof(StatusText));
        }

        /// <summary>
        /// A licence text entered is stored if it passes the check; otherwise an entered key is
        /// stored and its licence requested from the server.
        /// </summary>
        public void CheckLicense()
        {
            if (LicenseControlViewModel == null)
                Initialize();

            string status = null;
            if (!string.IsNullOrEmpty(LicenseControlViewModel.License))
            {
                try
                {
                    Manager.SetLicense(LicenseControlViewModel.License);
                }
                catch (ArgumentException)
                {
                    status = Resources.LicenseNotAccepted;
                }
            }
            else if (LicenseControlViewModel.LicenseKey != Guid.Empty)
            {
                if (Manager.GetKey() != LicenseControlViewModel.LicenseKey)
                    Manager.SetKey(LicenseControlViewModel.LicenseKey);

                if (Manager.UpdateLicenseSynchronous(applicationVersion, additionalInfo) == UpdateState.NoConnection)
                    status = Resources.UpdateStateNoConnection;
            }

            IsLicenseValid = Manager.CheckLicense() == LicenseState.Valid;
            StatusText = IsLicenseValid ? Resources.LicenseStateValid : status ?? Resources.LicenseStateNotValid;
            RaisePropertyChanged(nameof(IsLicenseValid));
            RaisePropertyChanged(nameof(StatusText));
        }
    }
}

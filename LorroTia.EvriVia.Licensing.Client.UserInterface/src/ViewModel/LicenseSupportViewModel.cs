using LorroTia.EvriVia.Licensing.Client.Business;
using LorroTia.EvriVia.Licensing.Client.Business.Objects;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel
{
    /// <summary>
    /// The licensing details support asks for, read again each time the view is shown.
    /// </summary>
    public class LicenseSupportViewModel : ViewModelBase
    {
        public SupportInformation SupportInformation { get; private set; }

        public void Initialize()
        {
            SupportInformation = Manager.GetSupportInformation();
            RaisePropertyChanged(nameof(SupportInformation));
        }
    }
}

/*
 * View model for a license message box that holds a Title, which starts from a resource default,
 * and a Content text, and raises a change notification when either is set.
 */
using LorroTia.EvriVia.Licensing.Client.UserInterface.Properties;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel
{
    public class LicenseMessageBoxViewModel : ViewModelBase
    {
        private string title = Resources.LicenseMessageBoxDefaultTitle ;

        public string Title
        {
            get => title;
            set
            {
                title = value;
                RaisePropertyChanged(() => Title);
            }
        }

        /// <summary>
        /// Unlike Title, Content starts null until a caller sets it.
        /// </summary>
        private string content;
        public string Content
        {
            get => content;
            set
            {
                content = value;
                RaisePropertyChanged(() => Content);
            }
        }
    }
}

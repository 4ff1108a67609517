namespace LorroTia.SelneRel.ViewModel.OpenFile
{
    using System.Windows.Input;
    using System.Windows.Media;

    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.ViewModel;

    /// <summary>
    /// View model of the open file provider.
    /// </summary>
    public class OpenFileProviderViewModel : ViewModelBase
    {
        #region Member Fields

        /// <summary>
        /// Wraps one IOpenFileProvider for binding; every property reads straight from the
        /// provider, so nothing is cached here.
        /// </summary>
        private RelayCommand openFileItemCommand;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Constructs a new provider with a provider.
        /// </summary>
        /// <param name="provider">The user control, which will be shown if this item is selected.</param>
        public OpenFileProviderViewModel(IOpenFileProvider provider)
        {
            this.provider = provider;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the sequence of the open file provider.
        /// </summary>
        public int Sequence
        {
            get
            {
                return this.provider.Sequence;
            }
        }

        /// <summary>
        /// Gets the user control which will be shown if the item is selected.
        /// </summary>
        public object View
        {
            get
            {
                return this.provider.View;
            }
        }

        /// <summary>
        /// Gets the menu description.
        /// </summary>
        public string Description
        {
            get
            {
                return this.provider.Description;
            }
        }

        /// <summary>
        /// Gets the image of the provider.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return this.provider.Image;
            }
        }

        /// <summary>
        /// Gets the command which will be executed if this item is selected.
        /// </summary>
        public ICommand OpenFileItemCommand
        {
            get
            {
                // Created once per view model; executing it simply forwards to the provider's
                // Execute.
                return this.openFileItemCommand
                    ?? (this.openFileItemCommand =
                        new RelayCommand(param => { this.provider.Execute(); }));
            }
        }

        #endregion

        #region Private Properties

        private readonly IOpenFileProvider provider;

        #endregion
    }
}

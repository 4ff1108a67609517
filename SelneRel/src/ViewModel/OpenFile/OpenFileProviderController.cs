namespace LorroTia.SelneRel.ViewModel.OpenFile
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Manages all open file providers.
    /// </summary>
    public class OpenFileProviderController
    {
        #region Member Fields

        /// <summary>
        /// The lazy singleton has no locking, so it assumes first use on a single thread.
        /// </summary>
        private static OpenFileProviderController instance;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Initializes a new OpenFileProviderController
        /// </summary>
        private OpenFileProviderController()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised if a new open file provider was registered.
        /// </summary>
        public event EventHandler<IOpenFileProvider> ProviderAdded;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the instance of the open file provider controller.
        /// </summary>
        public static OpenFileProviderController Instance
        {
            get
            {
                return instance ?? (instance = new OpenFileProviderController());
            }
        }

        #endregion

        #region Private Properties

        private List<IOpenFileProvider> openFileProviders = new List<IOpenFileProvider>();

        #endregion

        #region Public Methods

        /// <summary>
        /// Registers a open file provider to the menu.
        /// </summary>
        /// <param name="provider">The provider which provides a menu open item or a view.</param>
        public void RegisterOpenFileProvider(IOpenFileProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider");
            }

            // The list is re-sorted by Sequence after each add; OrderBy is stable, so providers
            // with equal Sequence keep their registration order.
            this.openFileProviders.Add(provider);
            // A new list is assigned rather than sorting in place, so an enumerable returned
            // earlier by GetOpenFileProviders keeps its old contents.
            this.openFileProviders = new List<IOpenFileProvider>(this.openFileProviders.OrderBy(ip => ip.Sequence));
            if (this.ProviderAdded != null)
            {
                // Subscribers get only the new provider, not the resorted list; anyone needing the
                // order must call GetOpenFileProviders again.
                this.ProviderAdded(this, provider);
            }
        }

        internal IEnumerable<IOpenFileProvider> GetOpenFileProviders()
        {
            return this.openFileProviders;
        }

        #endregion
    }
}

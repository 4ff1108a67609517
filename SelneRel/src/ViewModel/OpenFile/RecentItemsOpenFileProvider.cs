namespace LorroTia.SelneRel.ViewModel.OpenFile
{
    using System.Windows.Media;

    using LorroTia.SelneRel.Properties;
    using LorroTia.SelneRel.Resources;
    using LorroTia.SelneRel.Views.OpenFile;

    /// <summary>
    /// Open file provider for all recent items of locations, functions and files.
    /// </summary>
    public class RecentItemsOpenFileProvider : IOpenFileProvider
    {
        #region Member Fields

        private object view;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the menu position of this item.
        /// </summary>
        public int Sequence
        {
            get
            {
                // Sequence 0 sorts this entry before any provider with a positive sequence.
                return 0;
            }
        }

        /// <summary>
        /// Gets the menu description of this item.
        /// </summary>
        public string Description
        {
            get
            {
                return Resources.RecentItmes;
            }
        }

        /// <summary>
        /// Gets the image of this item.
        /// </summary>
        public ImageSource Image
        {
            get
            {
                return Icons.RecentItems;
            }
        }

        /// <summary>
        /// Gets the view which will be shown if this item is selected.
        /// </summary>
        public object View
        {
            // The view is created once and then reused; its data context is the main window view
            // model.
            get { return view ?? (view = new RecentItemsView { DataContext = ViewModelLocator.MainWindow }); }
        }

        /// <summary>
        /// Selecting this entry only shows its view, so there is nothing to run.
        /// </summary>
        public void Execute()
        {
        }

        #endregion
    }
}

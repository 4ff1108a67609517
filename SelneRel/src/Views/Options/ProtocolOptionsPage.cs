/*
 * Options page for protocol settings that creates one ProtocolOptionsViewModel on demand and binds
 * it to a full options view and a quick options view, each built once and then cached. The first
 * view requested creates the view model and the second reuses it, so both show the same state.
 * Save only reaches the view model if some view was requested; otherwise it does nothing.
 */
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ViewModel.Options;

using System.Windows;

namespace LorroTia.SelneRel.Views.Options
{
    public class ProtocolOptionsPage : IOptionsPage
    {
        ProtocolOptionsViewModel viewModel;
        private ProtocolOptionsView view;
        private ProtocolQuickOptionsView quickOptionsView;       
        private const string IMAGE_SOURCE = "/Images/bulleted_list_options.png";
        private const string DEFAULT_MATERIALDESIGNICON_PROTOCOL = "FileDocument";

        /// <inheritdoc/>
        public string MenuTitle => LorroTia.SelneRel.Properties.Resources.OptionsPageProtocolTitle;
        /// <inheritdoc/>
        public string PageTitle => LorroTia.SelneRel.Properties.Resources.OptionsPageProtocolDescription;
        /// <summary>
        /// Backing value for ImageSource; until it is set to non-blank text, the getter returns the
        /// default image path.
        /// </summary>
        private string imageSource;
        /// <inheritdoc/>
        public string ImageSource
        {
            get
            {
                if (string.IsNullOrWhiteSpace(imageSource))
                    return IMAGE_SOURCE;
                return imageSource;
            }
            set
            {
                imageSource = value;
            }
        }        
        /// <inheritdoc/>
        public string MaterialDesignIconKind => DEFAULT_MATERIALDESIGNICON_PROTOCOL;

        /// <inheritdoc/>
        public void Save()
        {
            viewModel?.Save();
        }

        /// <inheritdoc/>
        public object GetOptionsView()
        {
            // Later calls return the cached view, so its data context stays the first view model.
            if (view == null)
            {
                InitializeViewModel();
                view = new ProtocolOptionsView();
                view.DataContext = viewModel;
            }
            return view;
        }

        /// <inheritdoc/>
        public object GetQuickOptionsView()
        {
            if (quickOptionsView == null)
            {
                InitializeViewModel();
                quickOptionsView = new ProtocolQuickOptionsView();
                quickOptionsView.DataContext = viewModel;
            }
            return quickOptionsView;
        }

        private void InitializeViewModel()
        {
            if (viewModel == null)
                viewModel = new ProtocolOptionsViewModel();
        }
    }
}

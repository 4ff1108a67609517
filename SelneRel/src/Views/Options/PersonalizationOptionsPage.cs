/*
 * Options page that lazily builds one shared PersonalizationOptionsViewModel and two views over
 * it: a full options view and a quick options view, each created once and cached. Whichever view
 * is requested first creates the view model, so both views edit the same state. Save forwards to
 * that view model and does nothing if neither view was ever requested. The image path falls back
 * to a fixed default when it is unset or blank.
 */
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ViewModel.Options;
using System.Windows;

namespace LorroTia.SelneRel.Views.Options
{
    /// <summary>
    /// Options page for mini configs (small, intern configs, that doesn't need its own Config class)
    /// </summary>
    public class PersonalizationOptionsPage : IOptionsPage
    {
        PersonalizationOptionsViewModel viewModel;
        private PersonalizationOptionsView view;
        private PersonalizationQuickOptionsView quickOptionsView;       
        private const string IMAGE_SOURCE = "/Images/bulleted_list_options.png";
        private const string QUICKSETTING_MATERIAL_DESIGN_ICON = "Account";
        private string imageSource;

        /// <inheritdoc/>
        public string MenuTitle => LorroTia.SelneRel.Properties.Resources.OptionsPagePersonalizeTitle;
        /// <inheritdoc/>
        public string PageTitle => LorroTia.SelneRel.Properties.Resources.OptionsPagePersonalizeDescription;

        /// <inheritdoc/>
        public string ImageSource
        {
            get
            {
                // Null, empty or whitespace-only values, including any set through the setter,
                // yield the default path.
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
        public string MaterialDesignIconKind => QUICKSETTING_MATERIAL_DESIGN_ICON;

        /// <inheritdoc/>
        public void Save()
        {
            viewModel?.Save();
        }

        /// <inheritdoc/>
        public object GetOptionsView()
        {
            if (view == null)
            {
                InitializeViewModel();
                view = new PersonalizationOptionsView();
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
                quickOptionsView = new PersonalizationQuickOptionsView();
                quickOptionsView.DataContext = viewModel;
            }
            return quickOptionsView;
        }

        private void InitializeViewModel()
        {
            // This guard keeps a single instance. For example, GetOptionsView followed by
            // GetQuickOptionsView binds both views to the one view model created by the first
            // call.
            if (viewModel == null)
                viewModel = new PersonalizationOptionsViewModel();
        }
    }
}

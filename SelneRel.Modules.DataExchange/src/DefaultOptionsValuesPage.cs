/*
 * Supplies the options dialog with a page for default values, offering a full view and a
 * quick-start view. Both views are built lazily on first request and bound to one shared view
 * model, and Save forwards to that view model.
 */
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.DataExchange.Properties;
using System.Windows;

namespace LorroTia.SelneRel.Modules.DataExchange
{
    internal class DefaultOptionsValuesPage : IOptionsPage
    {
        private DefaultOptionsValuesPageViewModel viewModel;
        private DefaultOptionsValuesPageView view;
        private DefaultStartOptionView quickSettingView;
        private const string IMAGE_SOURCE = "/Images/bulleted_list_options.png";
        private const string DEFAULT_MATERIALDESIGNICONCALCULATOR = "Calculator";
        private string imageSource;

        public string MenuTitle => Resources.DefaultOptionsValuesMenuTitle;

        public string PageTitle => Resources.DefaultOptionsValuesPageTitle;

        public string ImageSource
        {
            get
            {
                // A null, empty or whitespace assignment restores the built-in image path.
                if (string.IsNullOrWhiteSpace(imageSource))
                {
                    return IMAGE_SOURCE;
                }
                return imageSource;
            }
            set
            {

                imageSource = value;
            }
        }

        public string MaterialDesignIconKind => DEFAULT_MATERIALDESIGNICONCALCULATOR;

        public object GetOptionsView()
        {

            // Repeated calls return the same view instance.
            if (view is null)
            {
                InitializeViewModel();
                view = new DefaultOptionsValuesPageView
                {
                    DataContext = viewModel
                };
            }
            return view;
        }

        public object GetQuickOptionsView()
        {

            if (quickSettingView is null)
            {
                // Reuses the view model created for the full view if that view was requested
                // first, so both views edit the same values.
                InitializeViewModel();
                quickSettingView = new DefaultStartOptionView
                {
                    DataContext = viewModel
                };
            }
            return quickSettingView;
        }

        public void Save()
        {
            // Does nothing when no view has been requested, since the view model exists only after
            // a view was built.
            viewModel?.Save();
        }

        private void InitializeViewModel()
        {
            if (viewModel is null)
            {
                viewModel = new DefaultOptionsValuesPageViewModel();
            }
        }
    }
}

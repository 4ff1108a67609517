/*
 * Options page for general settings whose full view and quick view are each built once and share a
 * single GeneralOptionsViewModel. Both view getters create that view model on demand, so either
 * can be requested first. Save forwards to the view model and does nothing if no view has been
 * requested yet.
 */
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ViewModel.Options;
using LorroTia.EvriVia.Utilities;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Options
{
    public class GerneralOptionsPage : IOptionsPage
    {
        #region Fields (4) 

        private GeneralOptionsViewModel viewModel;
        private GeneralOptionsView view;
        private GeneralQuickOptionsView quickOptionsView;

        private const string IMAGE_SOURCE = "/Images/bulleted_list_options.png";
        private const string QUICKSETTING_MATERIAL_DESIGN_ICON = "ChartBubble";

        #endregion Fields 

        #region Properties (3) 

        public string MenuTitle
        {
            get { return Properties.Resources.GeneralSettings; }
        }

        public string PageTitle
        {
            get { return Properties.Resources.GeneralSettingsDescription; }
        }

        private string imageSource;

        public string ImageSource
        {
            get
            {
                // A null or blank value falls back to the built-in image path, so clearing the
                // property restores the default.
                if (string.IsNullOrWhiteSpace(imageSource))
                    return IMAGE_SOURCE;
                return imageSource;
            }
            set{
                imageSource = value;
            }
        }

        #endregion Properties 

        #region Methods (2) 

        // Public Methods (2) 

        public void Save()
        {
            // Does nothing when no view was ever created, since there are then no edits to save.
            viewModel?.Save();
        }

        public object GetOptionsView()
        {
            if (view == null)
            {
                // Runs before the view is built so the DataContext is never null.
                InitializeViewModel();
                view = new GeneralOptionsView()
                {
                    DataContext = viewModel
                };
            }
            return view;
        }

        public object GetQuickOptionsView()
        {
            if (quickOptionsView == null)
            {
                InitializeViewModel();
                quickOptionsView = new GeneralQuickOptionsView()
                {
                    DataContext = viewModel
                };
            }
            return quickOptionsView;
        }

        public string MaterialDesignIconKind { get { return QUICKSETTING_MATERIAL_DESIGN_ICON; } }

        private void InitializeViewModel()
        {
            // Guards against a second instance, which would split state between the full and quick
            // views.
            if (viewModel == null)
            {
                viewModel = new GeneralOptionsViewModel();
            }
        }
        #endregion Methods 
    }
}

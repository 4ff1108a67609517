/*
 * Supplies the 'House and life' options page through IOptionsPage, with titles from resources and
 * the fixed list image as its icon. GetOptionsView creates the HouseAndLiveOptionsView and its
 * HouseAndLiveOptionsViewModel on first use and returns the same instance later. Save forwards to
 * that view model when it exists.
 */
using System.Windows.Controls;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options
{
    /// <summary>
    /// Options - 'House and life'
    /// </summary>
    class HouseAndLiveOptionsPage : IOptionsPage
    {
        #region[Fields]
        private HouseAndLiveOptionsViewModel viewModel;
        private HouseAndLiveOptionsView view;

        private const string IMAGE_SOURCE = "/Images/bulleted_list_options.png";

        private string _imageSource = string.Empty;

        #endregion[Fields]


        #region [IOptionsPage Members]

        public string MenuTitle
        {
            get
            {
                return Properties.Resources.HouseAndLiveOptionsMenuTitle;
            }
        }

        public string PageTitle
        {
            get
            {
                return Properties.Resources.HouseAndLiveOptionsPageTitle;
            }
        }

        public string ImageSource
        {
            get
            {
                // _imageSource only ever holds its initial empty string, so IMAGE_SOURCE is
                // returned.
                if (string.IsNullOrWhiteSpace(_imageSource))
                {
                    return IMAGE_SOURCE;
                }
                return _imageSource;
            }
        }

        /// <summary>
        /// Used in options menu window
        /// </summary>
        public string MaterialDesignIconKind
        {
            get
            {
                return string.Empty;
            }
        }

        public void Save()
        {
            // The null-conditional call skips saving when the page was never opened.
            viewModel?.Save();
        }

        public object GetOptionsView()
        {
            if (view == null)
            {
                viewModel = new HouseAndLiveOptionsViewModel();
                // Binding the view to the stored view model keeps the view's edits and the object
                // that Save reaches the same.
                view = new HouseAndLiveOptionsView { DataContext = viewModel };
            }

            return view;
        }

        public object GetQuickOptionsView()
        {
            // Returns null because this page has no quick options view.
            return null;
        }

        #endregion [IOptionsPage Members]
    }
}

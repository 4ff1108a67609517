/*
 * Supplies the 'Bank and insurance' page to the options dialog through IOptionsPage. Titles come
 * from resources, and the icon path falls back to a fixed image. The view and its
 * BankAndInsuranceOptionsViewModel are created on the first GetOptionsView call and reused
 * afterwards. Save forwards to that view model, so nothing is saved if the page was never shown.
 */
using System.Windows.Controls;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options
{
    /// <summary>
    /// options - 'Bank and insurance'
    /// </summary>
    class BankAndInsuranceOptionsPage : IOptionsPage
    {
        #region[Fields]
        private BankAndInsuranceOptionsViewModel viewModel;
        private BankAndInsuranceOptionsView view;

        private const string IMAGE_SOURCE = "/Images/bulleted_list_options.png";

        private string _imageSource = string.Empty;
        #endregion[Fields]

        #region [IOptionsPage Members]

        public string MenuTitle
        {
            get
            {
                return Properties.Resources.BankAndInsuranceMenuTitle;
            }
        }

        public string PageTitle
        {
            get
            {
                return Properties.Resources.BankAndInsurancePageTitle;

            }
        }

        public string ImageSource
        {
            get
            {
                // _imageSource starts empty and has no setter in this class, so this getter
                // returns IMAGE_SOURCE.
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
            // if viewModel was initalized - save
            viewModel?.Save();
        }

        public object GetOptionsView()
        {
            // Returns the cached view, so the same view model and any edits in it survive repeated
            // visits to the page.
            if (view != null)
            {
                return view;
            }

            // create view and its view model
            viewModel = new BankAndInsuranceOptionsViewModel();
            view = new BankAndInsuranceOptionsView { DataContext = viewModel };
            return view;
        }

        public object GetQuickOptionsView()
        {
            // This page offers no quick options view.
            return null;
        }

        #endregion [IOptionsPage Members]
    }
}

/*
 * Supplies the product options page through IOptionsPage, pairing ProductOptionsView with a
 * MainOptionsViewModel. The pair is created on the first GetOptionsView call and reused after
 * that. Titles come from resources, and the icon falls back to the fixed list image. Save forwards
 * to the view model only after the page has been shown.
 */
using System.Windows.Controls;

using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options
{
    /// <summary>
    /// Options for  1. General calculation
    /// </summary>
    class ProductOptionsPage : IOptionsPage
    {
        #region[Fields]
        private MainOptionsViewModel viewModel;
        private ProductOptionsView view;

        private const string IMAGE_SOURCE = "/Images/bulleted_list_options.png";

        private string _imageSource = string.Empty;
        #endregion[Fields]


        #region [IOptionsPage Members]

        public string MenuTitle
        {
            get
            {
                return Properties.Resources.ProductOptionsMenuTitle;
            }
        }

        public string PageTitle
        {
            get
            {
                return Properties.Resources.ProductOptionsPageTitle;
            }
        }

        public string ImageSource
        {
            get
            {
                // With _imageSource left at its empty initial value, this returns IMAGE_SOURCE.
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
                // An empty string supplies no icon kind.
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
            if (view == null)
            {
                // The view model type is MainOptionsViewModel, not a product-specific one, and
                // Save below calls it.
                viewModel = new MainOptionsViewModel();
                view = new ProductOptionsView { DataContext = viewModel };
            }
            return view;
        }

        public object GetQuickOptionsView()
        {
            // Returns null because there is no quick view.
            return null;
        }

        #endregion [IOptionsPage Members]
    }
}

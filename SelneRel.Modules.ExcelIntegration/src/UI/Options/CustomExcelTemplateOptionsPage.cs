/*
 * Supplies the custom Excel template page to the options dialog through IOptionsPage. The view and
 * its CustomExcelTemplateOptionsViewModel are built together on the first GetOptionsView call and
 * returned unchanged afterwards. Save forwards to that view model only once it exists. Unlike the
 * other options pages here, ImageSource has a setter, and the fixed image is used whenever the
 * stored value is null, empty or whitespace.
 */
using System;
using System.Windows.Controls;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.Views;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options
{
    /// <summary>
    /// This page helps the user to search for custom templates which will b egenerated after 'Excel' calculation.
    /// </summary>
    public class CustomExcelTemplateOptionsPage : IOptionsPage
    {
        #region[Fields]
        private CustomExcelTemplateOptionsViewModel viewModel;
        private CustomExcelTemplatesOptionsView view;

        private const string IMAGE_SOURCE = "/Images/bulleted_list_options.png";

        private string _imageSource;
        #endregion[Fields]

        #region[IOptionsPage Members]

        public string MenuTitle
        {
            get
            {
                return Properties.Resources.CustomExcelTemplateOptionsTitle;
            }
        }

        public string PageTitle
        {
            get
            {
                return Properties.Resources.CustomExcelTemplateOptionsDescription;
            }
        }

        public string ImageSource
        {
            get
            {
                // Covers null as well as blank values, so an unset or blank value falls back to
                // IMAGE_SOURCE.
                if (String.IsNullOrWhiteSpace(_imageSource))
                {
                    return IMAGE_SOURCE;
                }
                return _imageSource;
            }
            set
            {
                _imageSource = value;
            }
        }

        public string MaterialDesignIconKind
        {
            get
            {
                return string.Empty;
            }
        }

        public void Save()
        {
            // Before GetOptionsView has run there is no view model, and Save does nothing.
            if (viewModel != null)
            {
                viewModel.Save();
            }
        }

        public object GetOptionsView()
        {
            // The view and view model are created as a pair, so DataContext refers to the same
            // view model that Save uses.
            if (view == null)
            {
                viewModel = new CustomExcelTemplateOptionsViewModel();
                view = new CustomExcelTemplatesOptionsView { DataContext = viewModel };
            }

            return view;
        }

        public object GetQuickOptionsView()
        {
            return null;
        }

        #endregion [IOptionsPage Members]

    }
}

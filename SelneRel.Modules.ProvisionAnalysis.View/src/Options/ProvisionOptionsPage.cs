/*
 * Provides an options page whose view and view model are created together on the first request for
 * the view and then reused. Save is passed on to that view model. The light-version flag given to
 * the constructor is handed to the view model when it is created. Titles come from resource
 * strings, and the image path falls back to a fixed default.
 */
using System;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.Views;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.ViewModels;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class ProvisionOptionsPage : IOptionsPage
    {
        private ProvisionOptionsView view;
        private ProvisionOptionsPageViewModel viewModel;

        public ProvisionOptionsPage(bool isLightVersion)
        {
            IsLightVersion = isLightVersion;
        }


        public void Save()
        {
            // Before GetOptionsView has run there is no view model, so Save does nothing instead
            // of throwing.
            viewModel?.Save();
        }

        const string IMAGE_SOURCE = @"/Images/bulleted_list_options.png";

        private string imageSource = null;

        public object GetOptionsView()
        {
            // Only the first call builds the pair. Later calls return the same view bound to the
            // same view model, so any state the view model holds is kept between calls.
            if (view == null)
            {
                viewModel = new ProvisionOptionsPageViewModel(IsLightVersion);
                view = new ProvisionOptionsView { DataContext = viewModel };
            }
            return view;
        }

        public object GetQuickOptionsView()
        {
            return null;
        }

        public string MenuTitle
        {
            get
            {
                return Resources.OptionsMenuTitle;
            }
        }

        public string PageTitle
        {
            get
            {
                return Resources.OptionsPageTitle;
            }
        }

        public string ImageSource
        {
            get
            {
                // A null, empty or whitespace-only value yields the constant path; this includes
                // the initial null. Any other value is returned as set.
                if (String.IsNullOrWhiteSpace(imageSource))
                    return IMAGE_SOURCE;

                return imageSource;
            }

            set
            {
                imageSource = value;
            }
        }

        /// <summary>
        /// Set only in the constructor and read once, when the view model is first created.
        /// </summary>
        public bool IsLightVersion { get; }

        public string MaterialDesignIconKind => String.Empty;
    }
}

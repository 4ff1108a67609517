/*
 * Provides a report options page whose view and view model are created together on the first
 * request for the view and reused afterwards. Save is forwarded to that view model. Menu and page
 * titles come from resource strings, and the image path falls back to a fixed default when none is
 * set.
 */
using System;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.Views;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options.ViewModels;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class ProvisionReportOptionsPage : IOptionsPage
    {
        private ProvisionReportOptionsView view;
        private ProvisionReportOptionsPageViewModel viewModel;

        public void Save()
        {
            // If the view was never requested, there is no view model yet and nothing is saved.
            viewModel?.Save();
        }

        const string IMAGE_SOURCE = @"/Images/bulleted_list_options.png";

        private string imageSource = null;

        public object GetOptionsView()
        {
            if (view == null)
            {
                // The view model takes no arguments and becomes the view's DataContext. Later
                // calls return this same view instance.
                viewModel = new ProvisionReportOptionsPageViewModel();
                view = new ProvisionReportOptionsView { DataContext = viewModel };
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
                return Resources.ReportOptionsMenuTitle;
            }
        }

        public string PageTitle
        {
            get
            {
                return Resources.ReportOptionsPageTitle;
            }
        }

        public string ImageSource
        {
            get
            {
                // A null, empty or whitespace-only value, as when nothing was set, yields the
                // default path.
                if (String.IsNullOrWhiteSpace(imageSource))
                    return IMAGE_SOURCE;

                return imageSource;
            }

            set
            {
                imageSource = value;
            }
        }

        public string MaterialDesignIconKind => String.Empty;
    }
}

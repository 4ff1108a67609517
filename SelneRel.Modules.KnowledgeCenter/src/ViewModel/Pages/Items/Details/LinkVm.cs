/*
 * Holds a link's description, target address, category and priority, and exposes a command that
 * passes Url to Process.Start.
 */
using System.Diagnostics;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace SelneRel.Modules.KnowledgeCenter.ViewModel.Pages.Items.Details
{
    public class LinkVm : ViewModelBase
    {
        public string Description { get; set; }
        public string Url { get; set; }

        public string Category { get; set; }
        public int Priority { get; set; }

        private ICommand openInBrowserCommand;

        public ICommand OpenInBrowser
        {
            get
            {
                // The command is created on first access and reused afterwards; its parameter is
                // ignored.
                return openInBrowserCommand ?? (openInBrowserCommand = new RelayCommand((param) => DoOpenInBrowser()));
            }
        }

        void DoOpenInBrowser()
        {
            Process.Start(Url);
        }
    }
}

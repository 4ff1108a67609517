/*
 * Provides the command behind the module's ribbon button. The command is created once, on first
 * access. When run, it shows a progress indicator and activates the assigned module inside a timed
 * statistics entry tagged with the module title.
 */
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View.ViewModel
{
    public class ModuleMenuViewModel : ViewModelBase
    {
        private RelayCommand activateModuleCommand;

        internal BasicTaxModule Module { get; set; }

        internal ICommand ActivateModuleCommand
        {
            // Created on first access and then reused, so every binding shares one command
            // instance.
            get { return this.activateModuleCommand ?? (this.activateModuleCommand = new RelayCommand(param => { ActivateModule(); }, null)); }
        }

        private void ActivateModule()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // A null Module returns early, but still inside the progress scope, so the
                // indicator is shown and disposed.
                if (Module == null)
                    return;

                using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(6015, this.Module.Title))
                {
                    Module.Activate();
                }
            }
        }
    }
}

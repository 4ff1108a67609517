/*
 * Provides a menu command that activates the assigned BasicTaxModule, keeping a progress indicator
 * shown and a statistics duration log open for the length of the activation.
 */
using System.Windows.Input;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.ModuleHandler.BasicModule;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.ViewModel
{
    public class ModuleMenuViewModel : ViewModelBase
    {
        private RelayCommand activateModuleCommand;

        internal BasicTaxModule Module { get; set; }

        internal ICommand ActivateModuleCommand
        {
            // The command is created on first access and then reused.
            get { return activateModuleCommand ?? (activateModuleCommand = new RelayCommand(param => ActivateModule(), null)); }
        }

        private void ActivateModule()
        {
            using (ProgressIndicator.ShowProgressIndicator(null))
            {
                // The progress indicator is already showing at this point, and the early return
                // still disposes it.
                if (Module == null)
                {
                    return;
                }

                using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(6014, Module.Title))
                {
                    Module.Activate();
                }
            } 
        }
    }
}

/*
 * Exposes a lazily created command that activates whichever module is assigned to Module, and does
 * nothing when Module is not set.
 */
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.ModuleHandler.BasicModule;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View.ModuleLogic
{
  public class ModuleMenuViewModel : ViewModelBase
  {
    private RelayCommand activateModuleCommand;

    internal BasicTaxModule Module { get; set; }

    internal System.Windows.Input.ICommand ActivateModuleCommand
    {
      get
      {
        return activateModuleCommand ?? (activateModuleCommand = new RelayCommand(param => ActivateModule()));
      }
    }

    private void ActivateModule()
    {
      // The progress indicator is shown even when Module is null. Activation itself is wrapped in
      // a statistics duration log that is passed 3000 and the module title.
      using (ProgressIndicator.ShowProgressIndicator(null))
      {
        if (Module == null)
        {
          return;
        }

        using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(3000, Module.Title))
        {
          Module.Activate();
        }
      }
    }
  }
}

/*
 * Backs a menu entry whose command activates the InterestRateCalculatorModule assigned to Module.
 * The command is created once on first access and ignores its parameter.
 */
namespace LorroTia.SelneRel.Modules.InterestRateCalculator.View.ViewModel {
    using System.Windows.Input;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.ViewModel;

    internal class ModuleMenuItemViewModel : ViewModelBase {
        private RelayCommand activateModuleCommand;

        public InterestRateCalculatorModule Module{ get; set; }

        public ICommand ActivateModuleCommand {
            get {
                return activateModuleCommand
                       ?? (activateModuleCommand = new RelayCommand(_ => {
                                                                        ActivateModule();
                                                                    }));
            }
        }

        private void ActivateModule() {
            // Module is read when the command runs, so it may be assigned any time before then;
            // while it is null, executing the command does nothing.
            Module?.Activate();
        }
    }
}

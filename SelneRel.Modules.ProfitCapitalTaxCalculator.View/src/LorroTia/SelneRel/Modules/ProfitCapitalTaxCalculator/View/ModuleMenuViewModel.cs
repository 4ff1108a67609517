/*
 * Tracks the menu's active mode and activates the attached module, through either the ranking-list
 * method or the calculator command. Both paths run through ActivateModule, which shows a progress
 * indicator while it sets the mode and activates the module.
 */
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View
{
    internal class ModuleMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// When null, ActivateModule still updates the mode but activates nothing.
        /// </summary>
        public TaxCalculatorModule Module { get; set; }

        private ActivationMode _ActivationMode;
        public ActivationMode ActivationMode
        {
            get { return _ActivationMode; }
            set
            {
                // Equal values are skipped, so no redundant change notification is raised.
                if (_ActivationMode != value)
                {
                    _ActivationMode = value;
                    RaisePropertyChanged(() => ActivationMode);
                }
            }
        }

        public void OpenRankingList()
        {
            // This timing scope also covers the progress indicator and the activation.
            using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(5002, "open profit capital ranking"))
            {
                ActivateModule(ActivationMode.RankingList);
            }
        }

        private RelayCommand activateModuleCommand;
        public ICommand ActivateModuleCommand
        {
            // Created once on first access; the command parameter is ignored and the mode is
            // always TaxCalculator.
            get { return activateModuleCommand ?? (activateModuleCommand = new RelayCommand(param => ActivateModule(ActivationMode.TaxCalculator))); }
        }

        private void ActivateModule(ActivationMode newActivationMode)
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // The mode is set before the null check, so bindings update even without a module.
                ActivationMode = newActivationMode;
                if (Module == null) return;
                switch (newActivationMode)
                {
                    case ActivationMode.RankingList:
                    case ActivationMode.Progression:
                        Module.Activate();
                        break;
                    default:
                        // Only modes other than RankingList and Progression log a duration,
                        // labelled with the module description.
                        using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(5000, Module.Description))
                        {
                            Module.Activate();
                        }
                        break;
                }
            }
        }
    }
}

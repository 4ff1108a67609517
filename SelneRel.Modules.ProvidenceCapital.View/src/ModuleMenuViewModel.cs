using System.Windows.Input;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View
{
    /// <summary>
    /// Menu entry state of the capital withdrawal module: the view mode chosen from the menu or from the
    /// shared progression and ranking buttons.
    /// </summary>
    internal class ModuleMenuViewModel : ViewModelBase
    {
        private RelayCommand activateModuleCommand;
        private ActivationMode activationMode;

        public ProvidenceCapitalModule Module { get; set; }

        public ActivationMode ActivationMode
        {
            get { return activationMode; }
            set
            {
                if (activationMode != value)
                {
                    activationMode = value;
                    RaisePropertyChanged(() => ActivationMode);
                }
            }
        }

        public ICommand ActivateModuleCommand => activateModuleCommand ?? (activateModuleCommand = new RelayCommand(param => ActivateModule(ActivationMode.TaxCalculator)));

        /// <summary>
        /// Activates the module showing the progression.
        /// </summary>
        public void OpenProgressionView()
        {
            ActivateModule(ActivationMode.Progression);
        }

        /// <summary>
        /// Activates the module showing the ranking list.
        /// </summary>
        public void OpenRankingList()
        {
            ActivateModule(ActivationMode.RankingList);
        }

        private void ActivateModule(ActivationMode newActivationMode)
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                // The mode is recorded even without a module, so the view shows it on the next activation.
                ActivationMode = newActivationMode;
                if (Module == null)
                {
                    return;
                }

                if (newActivationMode == ActivationMode.TaxCalculator)
                {
                    using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(2000, Module.Description))
                    {
                        Module.Activate();
                    }
                }
                else
                {
                    Module.Activate();
                }
            }
        }
    }
}

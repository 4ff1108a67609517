using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Enums;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using System.Windows.Input;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View
{
    /// <summary>
    /// ViewModel for the module menu, which allows the user to navigate through the different components of the module
    /// </summary>
    internal class ModuleMenuViewModel : ViewModelBase
    {
        /// <summary>
        /// Describes the parent module
        /// </summary>
        public TaxCalculatorModule Module { get; set; }

        #region private members

        /// <summary>
        /// Created lazily on first access of ActivateModuleCommand and reused afterwards.
        /// </summary>
        private RelayCommand activateModuleCommand;

        #endregion

        #region public members

        private ActivationMode activationMode;
        /// <summary>
        /// The current Activation mode of the module
        /// </summary>
        public ActivationMode ActivationMode
        {
            get { return activationMode; }
            set
            {
                // Raises the change notification only on a real change, so setting the same mode
                // again does not refresh bound views.
                if (activationMode != value)
                {
                    activationMode = value;
                    RaisePropertyChanged(() => ActivationMode);
                }
            }
        }

        /// <summary>
        /// Sets the module to progression mode
        /// </summary>
        public void OpenProgressionView()
        {
            // The duration is measured until the using block ends, so the logged time covers the
            // whole activation, including the busy indicator.
            using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(
                (int)UsageType.IncomeAssetProgression, ActivationMode.Progression.ToString()))
            {
                ActivateModule(ActivationMode.Progression);
            }
        }

        /// <summary>
        /// Sets the module to ranking list mode
        /// </summary>
        public void OpenRankingList()
        {
            using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(
                (int)UsageType.IncomeAssetRankingList, ActivationMode.RankingList.ToString()))
            {
                ActivateModule(ActivationMode.RankingList);
            }
        }

        /// <summary>
        /// Gets the command which is executed by an user.
        /// </summary>
        public ICommand ActivateModuleCommand => activateModuleCommand ??
                                                 (activateModuleCommand = new RelayCommand(
                                                     param => ActivateModule(ActivationMode.TaxCalculator)));

        #endregion

        #region private methods

        /// <summary>
        /// Activates the target module and all subsequent activations are executed in progress indicator
        /// </summary>
        /// <param name="newActivationMode">The new Activation Mode</param>
        private void ActivateModule(ActivationMode newActivationMode)
        {

            // The busy indicator is disposed when this block ends, so it stays visible through the
            // mode change and the module activation.
            using (ProgressIndicator.ShowProgressIndicator())
            {
                ActivationMode = newActivationMode;
                // The mode is set before this check, so bound views switch even when no parent
                // module is attached; activation is then skipped.
                if (Module == null)
                {
                    return;
                }

                // Progression and ranking list are already timed by their own open methods, so
                // only the remaining modes, such as the tax calculator, are timed here under the
                // module description; this avoids logging those two twice.
                if (newActivationMode != ActivationMode.RankingList && newActivationMode != ActivationMode.Progression)
                {
                    using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(
                        (int)UsageType.ModuleView, Module.Description))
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

        #endregion
    }
}

namespace LorroTia.SelneRel.Modules.RealestateSale.View
{
    using System.Collections.Generic;
    using System.Windows.Input;

    using LorroTia.EvriVia.Statistics.Client.WPF;
    using LorroTia.EvriVia.UtilitiesStandard.Extensions;
    using LorroTia.EvriVia.UtilitiesStandard.Localization;
    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.EvriVia.WpfControls.UserControls;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Localization;

    /// <summary>
    /// The real estate sale module menu view model.
    /// </summary>
    internal class ModuleMenuViewModel : ViewModelBase
    {
        // Cached commands
        private RelayCommand activateModuleCommand;

        /// <summary>
        /// Gets the real estate tax payers.
        /// </summary>
        public IList<EnumLocalized<RealestateTransferTaxPayerType>> RealestateTransferTaxPayers { get; } = new List<EnumLocalized<RealestateTransferTaxPayerType>>();

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleMenuViewModel"/> class.
        /// </summary>
        /// <param name="module">The real estate sale module.</param>
        public ModuleMenuViewModel(RealestateGainTaxCalculatorModule module)
        {
            Module = module;
            // The list is filled once here and is not refreshed, so the combo box shows the
            // localized names of construction time.
            RealestateTransferTaxPayers.AddRange(new RealestateTransferTaxPayerTypeLocalizer().GetLocalizedEnumList());
        }

        /// <summary>
        /// Gets the real estate sale tax calculator module.
        /// </summary>
        private RealestateGainTaxCalculatorModule Module { get; }

        /// <summary>
        /// Gets the module activation command.
        /// </summary>
        public ICommand ActivateModuleCommand => this.activateModuleCommand ?? (this.activateModuleCommand = new RelayCommand(
            param =>
            {
                // The command has no can-execute predicate, so it is always enabled and ignores
                // its parameter.
                this.ActivateModule();
            },
            null));

        /// <summary>
        /// Activates the module.
        /// </summary>
        private void ActivateModule()
        {
            // The progress indicator wraps the null check too, so it is shown and closed even when
            // there is no module.
            using (ProgressIndicator.ShowProgressIndicator())
            {
                if (this.Module == null)
                {
                    return;
                }

                // The activation time is logged to statistics under the module description; 3000
                // is passed as the time span limit for the log.
                using (StatisticsManagerWpfHelper.Instance.LogStatisticsWpfDurationTimeSpan(3000, Module.Description))
                {
                    this.Module.Activate();
                }
            }
        }
    }
}

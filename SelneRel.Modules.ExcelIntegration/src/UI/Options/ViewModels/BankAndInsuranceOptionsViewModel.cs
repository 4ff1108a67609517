/*
 * Exposes the shared bank-and-insurance settings object to an options view and passes save and
 * apply-shared actions to the SettingsHelper singleton. The two flag properties read the singleton
 * on every get instead of caching a value. Because of that, the view model raises change
 * notifications for them after each helper call that may alter them, so bindings query them again.
 */
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Config.ThirdPillarSettings;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels
{
    public class BankAndInsuranceOptionsViewModel : ViewModelBase
    {
        public BankAndInsuranceOptionsViewModel()
        {
            this.Load();
        }

        /// <summary>
        /// Holds the reference taken from the helper. The private setter does not notify, so code
        /// that replaces it raises the change itself.
        /// </summary>
        public BankAndInsurance BankAndInsurance { get; private set; }

        public bool IsBankAndInsuranceViewEnabled
        {
            get { return SettingsHelper.Instance.IsBankAndInsuranceViewEnabled; }
        }

        #region ApplySharedSettingsButton

        private ICommand applySharedSettingsButtonCommand;

        public ICommand ApplySharedSettingsButtonCommand
        {
            // Created lazily on first get and then reused, so the view always binds the same
            // command instance. The command parameter is ignored.
            get { return this.applySharedSettingsButtonCommand ?? (this.applySharedSettingsButtonCommand = new RelayCommand((param) => this.ApplySharedSettings()));}
        }

        public bool IsApplySharedSettingsButtonVisible
        {
            get { return SettingsHelper.Instance.IsApplySharedSettingsButtonForBankAndInsuranceVisible; }
        }

        #endregion ApplySharedSettingsButton

        public void Save()
        {
            // Saving may change the helper state that the flag getters read, so both flags are
            // raised again afterwards.
            SettingsHelper.Instance.SaveData(SettingsType.BankAndInsurance);
            this.RaisePropertyChanged(() => this.IsBankAndInsuranceViewEnabled);
            this.RaisePropertyChanged(() => this.IsApplySharedSettingsButtonVisible);
        }

        private void Load()
        {
            this.BankAndInsurance = SettingsHelper.Instance.BankAndInsurance;
            this.RaisePropertyChanged(() => this.IsBankAndInsuranceViewEnabled);
            this.RaisePropertyChanged(() => this.IsApplySharedSettingsButtonVisible);
        }

        private void ApplySharedSettings()
        {
            SettingsHelper.Instance.ApplySharedSettingsBankAndInsurance();
            // The helper's object is read again because applying shared settings may leave it
            // returning a different instance. BankAndInsurance is raised because its setter is
            // silent.
            this.BankAndInsurance = SettingsHelper.Instance.BankAndInsurance;
            this.RaisePropertyChanged(() => this.IsApplySharedSettingsButtonVisible);
            this.RaisePropertyChanged(() => this.BankAndInsurance);
        }

    }
}

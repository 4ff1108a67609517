/*
 * Exposes the house-and-live settings object from the SettingsHelper singleton to an options view
 * and passes save and reset actions to it. The flag properties read the helper on each get. The
 * view model therefore raises change notifications after every helper call that may alter them.
 */
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.Config.ThirdPillarSettings;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels
{
    public class HouseAndLiveOptionsViewModel : ViewModelBase
    {
        public HouseAndLiveOptionsViewModel()
        {
            this.Load();
        }

        /// <summary>
        /// The private setter does not notify, so the reset path raises the change itself after
        /// replacing the reference.
        /// </summary>
        public HouseAndLive HouseAndLive { get; private set; }

        public bool IsHouseAndLiveViewEnabled
        {
            get { return SettingsHelper.Instance.IsHouseAndLiveViewEnabled; }
        }
        
        #region ResetUserSettings
        private ICommand resetUserSettings;

        public ICommand ResetUserSettings
        {
            // Created lazily and reused, with the parameter ignored. Running it resets the user
            // settings by applying the shared settings.
            get { return this.resetUserSettings ?? (this.resetUserSettings = new RelayCommand((param) => this.DoResetUserSettingsToSharedForHouseAndLive())); }
        }
        #endregion ResetUserSettings

        public void Save()
        {
            SettingsHelper.Instance.SaveData(SettingsType.HouseAndLive);
            this.RaisePropertyChanged(() => this.IsHouseAndLiveViewEnabled);
            this.RaisePropertyChanged(() => this.IsApplySharedSettingsButtonForHouseAndLiveVisible);
        }

        private void Load()
        {
            this.HouseAndLive = SettingsHelper.Instance.HouseAndLive;
            this.RaisePropertyChanged(() => this.IsHouseAndLiveViewEnabled);
            this.RaisePropertyChanged(() => this.IsApplySharedSettingsButtonForHouseAndLiveVisible);
        }

        private void DoResetUserSettingsToSharedForHouseAndLive()
        {
            SettingsHelper.Instance.ApplySharedSettingsHouseAndLive();
            // The helper's object is read again because applying shared settings may leave it
            // returning a new instance. The view therefore needs the HouseAndLive change raised
            // below.
            this.HouseAndLive = SettingsHelper.Instance.HouseAndLive;
            this.RaisePropertyChanged(() => this.IsApplySharedSettingsButtonForHouseAndLiveVisible);
            this.RaisePropertyChanged(() => this.HouseAndLive);
        }

        public bool IsApplySharedSettingsButtonForHouseAndLiveVisible
        {
            get { return SettingsHelper.Instance.IsApplySharedSettingsButtonForHouseAndLiveVisible; }
        }
    }
}

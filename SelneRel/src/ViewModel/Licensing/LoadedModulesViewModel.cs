/*
 * Builds the list of loaded tax modules and their license state, and rebuilds it whenever the
 * license manager reports a license change. Initialize runs from the constructor and again from
 * the change handler. Each run replaces Modules with a fresh collection and walks every module
 * from TaxModuleManager, plus the modules each one returns from GetLicensedModules.
 * AddModuleToList skips built-in modules and attaches expiration and demo data taken from the
 * license.
 */
namespace LorroTia.SelneRel.ViewModel.Licensing
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;

    using LorroTia.EvriVia.Licensing.Client.Business;
    using LorroTia.EvriVia.Licensing.Common.LicenseContract;
    using LorroTia.EvriVia.WpfControls.ViewModel;
    using LorroTia.SelneRel.ModuleHandler;

    internal class LoadedModulesViewModel : ViewModelBase
    {
        #region Constructor(s)

        public LoadedModulesViewModel()
        {
            Initialize();
        }

        #endregion

        public void Initialize()
        {
            // Removing the handler before adding it keeps exactly one subscription, because this
            // method runs again from ManagerOnLicenseChangedEvent on every license change.
            Manager.LicenseChangedEvent -= this.ManagerOnLicenseChangedEvent;
            Manager.LicenseChangedEvent += this.ManagerOnLicenseChangedEvent;
            Modules = new ObservableCollection<ModuleViewModel>();
            
            var loadedModules = TaxModuleManager.Instance.AllModules;

            // With no loaded modules, Modules stays the new empty collection and the method
            // returns before raising the change notification.
            if (loadedModules.Count == 0)
            {
                return;
            }

            var license = Manager.GetLicense();

            // Without a license nothing is added, so the view is notified of an empty list.
            if (license != null)
            {
                var licensedModules = license.LicenseInformation.LicensedModules;

                foreach (var taxMod in loadedModules)
                {
                    this.AddModuleToList(taxMod, licensedModules);

                    var licensedLoadedModules = taxMod.GetLicensedModules();
                    if (licensedLoadedModules != null)
                    {
                        foreach (ILicensedModule builtInModule in licensedLoadedModules)
                        {
                            this.AddModuleToList(builtInModule, licensedModules);
                        }
                    }
                }
            }

            RaisePropertyChanged(() => Modules);
        }

        private void ManagerOnLicenseChangedEvent(object sender, EventArgs e)
        {
            Initialize();
        }

        private void AddModuleToList(ILicensedModule licensedLoadedModule, Collection<LicensedModule> licensedModules)
        {
            if (licensedLoadedModule.IsBuiltIn)
            {
                return;
            }

            var moduleVM = new ModuleViewModel(licensedLoadedModule);
            // The license entry is matched by module id; Single expects exactly one entry with
            // that id and throws if the license lists the id twice.
            if (licensedModules.Any(m => m.ModuleId == licensedLoadedModule.Id))
            {
                var module = licensedModules.Single(m => m.ModuleId == licensedLoadedModule.Id);
                moduleVM.ExpirationDate = module.ExpirationDate;
                moduleVM.IsDemo = module.IsDemo;
                moduleVM.IsLicensed = true;
            }

            moduleVM.IsLicensed = licensedLoadedModule.IsModuleLicensed;
            Modules.Add(moduleVM);
        }

        public ObservableCollection<ModuleViewModel> Modules { get; private set; }
    }
}

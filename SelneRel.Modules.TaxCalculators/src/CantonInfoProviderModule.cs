/*
 * Built-in, always licensed module without a view. At startup it begins loading the cantonal tax
 * office links and registers a provider that offers those links per canton to the canton info
 * controller.
 */
using LorroTia.SelneRel.CantonFlag;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using System;
using LorroTia.SelneRel.Modules.TaxCalculators.Properties;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    public class CantonInfoProviderModule : BasicTaxModule {
        private readonly Guid moduleId = new Guid("D2C2F047-0705-4714-B058-4BD0D469E0E1"); 

        public override string Title => Properties.Resources.TaxOfficeUrlInfoProviderModuleTitle;
        public override Guid Id => moduleId;
        public override object View => null;
        public override string Description => string.Empty;
        public override bool IsModuleLicensed => true;
        public override bool IsBuiltIn => true;

        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler) {
            base.InitializeStartup(moduleManager, menuHandler);

            // LoadUrls returns before the fetch completes, so the provider registered next finds
            // no URL for a canton until the fetch has stored it.
            TaxOfficeUrlHandler.SingleInstance.LoadUrls();

            var infoProvider = new TaxOfficeUrlInfoProvider();
            CantonInfoProviderController.Instance.RegisterInfoProvider(infoProvider);
        }
    }
}

/*
 * Registers a built-in, always-licensed module that, at startup, adds a link to the shared
 * provision ribbon page in the quick settings module. The link is added only when the light or the
 * pro provision analysis module is licensed, and only if a QuickSettingsModule is registered,
 * since the null-conditional call skips it otherwise.
 */
using LorroTia.EvriVia.Licensing.Client.FlowControl;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.TaxCalculators;
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View
{
    using Resources = LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties.Resources;

    public class ProvisionAnalysisQuickSettingsModule : BasicTaxModule
    {
        internal static readonly Guid ModuleId = new Guid("3d7063b8-2f5f-4f9e-94b3-302ad68a1b3b");


        public override string Title => Resources.ProvisionAnalysisQuickSettingsModuleTitle;

        public override Guid Id => ModuleId;

        public override string Description => Resources.ProvisionAnalysisQuickSettingsModuleDescription;

        public override bool IsBuiltIn => true;

        public override bool IsModuleLicensed => true;

        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            base.InitializeStartup(moduleManager, menuHandler);

            // The license check uses the ModuleId constants of the two analysis modules, so the
            // link appears if either edition is licensed.
            if (Controller.IsModuleLicensed(ModuleProvisionAnalysisLight.ModuleId) || Controller.IsModuleLicensed(ModuleProvisionAnalysisPro.ModuleId))
            {
                var qm = ModuleManager.GetRegisteredModule<QuickSettingsModule>();
                qm?.AddModuleMenuPageGroupItemLink(SharedMenu.SharedProvisionRibbonPageCaption, SharedMenu.SharedProvisionRibbonPageKey);
            }
        }
    }
}

/*
 * Built-in module that, at startup, adds two buttons to the tools group of the shared tax
 * calculator ribbon page: one opens the ranking list and the other the progression view. Both
 * buttons take their commands and tooltip text from the single ProgressionRankingMenuViewModel
 * instance. Whether they are enabled and what they show is therefore set by whatever code calls
 * ActivateButtons or DeactivateButtons on that view model, not by this module. The group is looked
 * up by its shared key and created if missing, so other modules can add items to the same group.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using LorroTia.SelneRel.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using LorroTia.SelneRel.Modules.TaxCalculators.Properties;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    public class ProgressionRankingMenuModule : BasicTaxModule {
        private readonly Guid moduleId = new Guid("998E921E-DBFB-49ED-8A51-392176558896");
        /// <summary>
        /// Returned as LoadPriority; the quick settings module uses 900 instead.
        /// </summary>
        private const int MODULE_PRIORITY = 200;

        public override string Title => Properties.Resources.ProgressionRankingMenuModuleTitle;
        public override Guid Id => moduleId;
        public override object View => null;
        public override bool IsBuiltIn => true;
        public override string Description => Properties.Resources.ProgressionRankingMenuModuleDescription;
        public override int LoadPriority => MODULE_PRIORITY;
        public override bool IsModuleLicensed => true;

        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler) {
            base.InitializeStartup(moduleManager, menuHandler);

            // The tools group is found by its shared key, or created with its caption when this
            // page has none yet.
            var workRibbonGroup = MenuHandler.GetRibbonPage(SharedMenu.SharedTaxCalculatorRibbonPageCaption, SharedMenu.SharedTaxCalculatorRibbonPageKey)
                .GetRibbonPageGroup(SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey, SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption);

            var menuButtons = CreateMenuEntries();
            foreach (var barItem in menuButtons) workRibbonGroup.ItemLinks.Add(barItem);
        }

        /// <summary>
        /// Builds new bar items on each call. The hint of each button is bound two-way to a tooltip
        /// dependency property of the view model, so setting RankingTooltip or ProgressionTooltip
        /// there changes the button's hint.
        /// </summary>
        private List<BarItem> CreateMenuEntries() {
            var barItems = new List<BarItem>();

            var btnOpenRankingList = DevExpressControlsHelper.CreateMenuButton(Icons.IconRankingList, Icons.IconRankingListSmall,
                Properties.Resources.OpenRankingListButtonCaption, ProgressionRankingMenuViewModel.Instance.OpenRankingListCommand);
            btnOpenRankingList.SetBinding(BarItem.HintProperty, DevExpressControlsHelper.CreateBinding(BindingMode.TwoWay,
                new System.Windows.PropertyPath(ProgressionRankingMenuViewModel.RankingTooltipProperty), ProgressionRankingMenuViewModel.Instance));
            // Keeps the hint visible while the command's CanExecute disables the button, for
            // example before ActivateButtons has supplied an action.
            ToolTipService.SetShowOnDisabled(btnOpenRankingList, true);
            barItems.Add(btnOpenRankingList);

            var btnOpenProgressionView = DevExpressControlsHelper.CreateMenuButton(Icons.IconProgression, Icons.IconProgressionSmall,
                Properties.Resources.OpenProgressionViewButtonCaption, ProgressionRankingMenuViewModel.Instance.OpenProgressionViewCommand);
            btnOpenProgressionView.SetBinding(BarItem.HintProperty, DevExpressControlsHelper.CreateBinding(BindingMode.TwoWay,
                new System.Windows.PropertyPath(ProgressionRankingMenuViewModel.ProgressionTooltipProperty), ProgressionRankingMenuViewModel.Instance));
            ToolTipService.SetShowOnDisabled(btnOpenProgressionView, true);
            barItems.Add(btnOpenProgressionView);

            return barItems;
        }
    }
}

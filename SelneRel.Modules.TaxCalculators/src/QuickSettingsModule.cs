/*
 * Built-in module that adds a quick-settings group, holding a highlight-fields check button, to
 * several ribbon pages. At startup it adds the group to two shared pages and then to every page
 * requested earlier through AddModuleMenuPageGroupItemLink. Requests made before startup wait in
 * additionalMenuEntries and are replayed. Once isInitialized is set, requests go straight through.
 * Every check button binds two-way to the single QuickSettingsViewModel, so all copies show and
 * change one highlight state.
 */
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using LorroTia.SelneRel.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Data;
using LorroTia.SelneRel.Modules.TaxCalculators.Properties;

namespace LorroTia.SelneRel.Modules.TaxCalculators {
    public class QuickSettingsModule : BasicTaxModule {
        private readonly Guid moduleId = new Guid("B85D5B91-3E69-4E00-B96D-3BE7A85D34B6");
        private const int MODULE_PRIORITY = 900;
        /// <summary>
        /// Pages requested before InitializeStartup ran; the queue is replayed once there and then
        /// cleared.
        /// </summary>
        private readonly Collection<MenuEntry> additionalMenuEntries = new Collection<MenuEntry>();

        private bool isInitialized;

        public override string Title => Properties.Resources.QuickSettingsModuleTitle;

        public override string Description => Properties.Resources.QuickSettingsModuleDescription;

        public override Guid Id => moduleId;

        public override object View => null;

        public override bool IsBuiltIn => true;

        public override bool IsModuleLicensed => true;

        public override int LoadPriority => MODULE_PRIORITY;

        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler) {
            base.InitializeStartup(moduleManager, menuHandler);

            AddModuleMenuPageGroupItemLinks(SharedMenu.SharedTaxCalculatorRibbonPageCaption, SharedMenu.SharedTaxCalculatorRibbonPageKey);
            AddModuleMenuPageGroupItemLinks(SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption, SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey);

            foreach (MenuEntry entry in additionalMenuEntries) {
                AddModuleMenuPageGroupItemLinks(entry.Caption, entry.SharedKey);
            }

            // Set before clearing so that later requests skip the queue; the loop above has
            // already handled the entries that were queued.
            isInitialized = true;

            additionalMenuEntries.Clear();
        }

        /// <summary>
        /// Can be called before or after startup: before, the request waits in the queue; after,
        /// the group is added at once. Calling twice with the same key adds a second check button
        /// to that group, because each call creates new buttons.
        /// </summary>
        public void AddModuleMenuPageGroupItemLink(string caption, string sharedKey) {
            if (isInitialized) {
                AddModuleMenuPageGroupItemLinks(caption, sharedKey);
            } else {
                additionalMenuEntries.Add(new MenuEntry(caption, sharedKey));
            }
        }

        /// <summary>
        /// Finds or creates the quick-settings group on the given page and appends newly created
        /// buttons to it.
        /// </summary>
        private void AddModuleMenuPageGroupItemLinks(string caption, string sharedKey) {
            var quickSettingsRibbonGroup = MenuHandler
                .GetRibbonPage(caption, sharedKey).GetRibbonPageGroup(SharedMenu.SharedTaxCalculatorQuickSettingsRibbonGroupKey, SharedMenu.SharedTaxCalculatorQuickSettingsRibbonGroupCaption);

            foreach (var barItem in CreateMenuEntries()) {
                quickSettingsRibbonGroup.ItemLinks.Add(barItem);
            }
        }

        private List<DevExpress.Xpf.Bars.BarItem> CreateMenuEntries() {
            var barItems = new List<DevExpress.Xpf.Bars.BarItem>();

            var btnHighlightFields = DevExpressControlsHelper.CreateCheckBarButton(Icons.IconShowRequiredFields,
                Icons.IconShowRequiredFieldsSmall, Properties.Resources.QuickSettingsHighlightFieldsButtonCaption);

            // Checking the button sets HighlightFields, whose change callback saves the setting; a
            // change in the view model shows on every bound button.
            btnHighlightFields.SetBinding(DevExpress.Xpf.Bars.BarCheckItem.IsCheckedProperty, DevExpressControlsHelper.CreateBinding(BindingMode.TwoWay,
                new System.Windows.PropertyPath(QuickSettingsViewModel.HighlightFieldsProperty), QuickSettingsViewModel.Instance));
            barItems.Add(btnHighlightFields);

            return barItems;
        }

        private class MenuEntry {
            public MenuEntry(string caption, string sharedKey) {
                Caption = caption;
                SharedKey = sharedKey;
            }

            public string Caption { get; }

            public string SharedKey { get; }
        }
    }
}

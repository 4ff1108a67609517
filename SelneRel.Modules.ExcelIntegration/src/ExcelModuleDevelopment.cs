/*
 * Adds a developer group to the Excel ribbon page at startup, holding one button that lists the
 * available Excel keywords in a modal window. InitializeStartup asks the menu handler for the
 * ribbon page, appends a new group and fills it from CreateTestMenuEntries. The button is bound to
 * a lazily built command whose action gathers keywords through ModuleDataCollectionLogic and hands
 * them to ShowAvailableKeywordsWindow. The module has no view of its own and reports itself as
 * built in.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using LorroTia.SelneRel.Modules.ExcelIntegration.Logic;
using LorroTia.SelneRel.Modules.ExcelIntegration.UI;

namespace LorroTia.SelneRel.Modules.ExcelIntegration
{
    public class ExcelModuleDevelopment : BasicTaxModule
    {
        private const int MODULE_PRIORITY = 510;
        private readonly Guid moduleId = new Guid("C8F08FB8-0072-4B59-A578-ABFAA6DD1DB8");
        private ICommand getAvailableKeywordsCommand;

        public override string Title
        {
            get { return Properties.Resources.ModuleTitleDevelopmentSupport; }
        }

        public override string Description
        {
            get { return Properties.Resources.ModuleDescriptionDevelopmentSupport; }
        }

        public override Guid Id
        {
            get { return moduleId; }
        }

        public override object View
        {
            get { return null; }
        }

        public override bool IsBuiltIn
        {
            get { return true; }
        }

        public override int LoadPriority
        {
            get { return MODULE_PRIORITY; }
        }

        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            base.InitializeStartup(moduleManager, menuHandler);
            RibbonPage ribbonPage = MenuHandler.GetRibbonPage(Properties.Resources.RibbonPageCaption, "ExcelRibbonPage");
            // This runs after the base call, which comes before MenuHandler is used. A new group
            // is appended on each InitializeStartup call, so a second call would add a second
            // group.
            RibbonPageGroup ribbonPageDevSupportGroup = new RibbonPageGroup { Caption = Properties.Resources.RibbonGroupDevFunctions };
            ribbonPage.Groups.Add(ribbonPageDevSupportGroup);
            foreach (BarItem button in CreateTestMenuEntries())
            {
                ribbonPageDevSupportGroup.ItemLinks.Add(button);
            }
        }

        private ICommand GetAvailableKeywordsCommand
        {
            get
            {
                // The command is built on first access and cached in the field, so every button
                // created from this property shares one command instance.
                return getAvailableKeywordsCommand ??
                       (getAvailableKeywordsCommand = new RelayCommand(GetAvailableKeywords));
            }
        }

        private Collection<BarItem> CreateTestMenuEntries()
        {
            BarItem item1 = DevExpressControlsHelper.CreateMenuButton(Icons.IconExcelListKeywords, Icons.IconExcelListKeywordsSmall, Properties.Resources.MenuButtonGetKeywords, GetAvailableKeywordsCommand);
            return new Collection<BarItem>{item1};
        }

        private void GetAvailableKeywords(object o)
        {
            // A new logic object is made for each click, and the keywords are fetched before the
            // window opens, so the list shows what was available at click time. The command
            // parameter is ignored.
            ModuleDataCollectionLogic moduleDataCollectionLogic = new ModuleDataCollectionLogic();
            ICollection<string> availableKeywords = moduleDataCollectionLogic.GetAvailableKeywords();

            new ShowAvailableKeywordsWindow
            {
                // The dialog is owned by the main window so it stays in front of it, and
                // ShowDialog blocks until the dialog closes.
                Owner = Application.Current.MainWindow,
                AvailableKeywords = availableKeywords
            }.ShowDialog();
        }
    }
}

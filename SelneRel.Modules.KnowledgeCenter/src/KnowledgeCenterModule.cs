/*
 * Adds a Knowledge Center entry point to the ribbon and to the canton info providers.
 * InitializeStartup builds a fallback start-parameter list with one entry per localized canton,
 * registers a KnowledgeInfoProvider, and adds a split button to each of three shared ribbon pages.
 * Clicking a button's main part opens the knowledge overlay with the active module's first start
 * parameter, or with none. Opening a button's drop-down rebuilds its popup with one button per
 * canton, taken from the active module when it offers start parameters and otherwise from the
 * fallback list. KnowledgeInfoProvider opens the same overlay for one requested canton.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.CantonFlag;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.ViewModel;
using SelneRel.Modules.KnowledgeCenter.Properties;
using SelneRel.Modules.KnowledgeCenter.ViewModel;
using SelneRel.Modules.KnowledgeCenter.Views;
using LorroTia.SelneRel.Resources;
using LorroTia.EvriVia.Statistics.Client;
using DevExpress.Xpf.Core;

namespace SelneRel.Modules.KnowledgeCenter
{
    /// <summary>
    /// Module to provide the capability of search summary informations.
    /// </summary>
    public class KnowledgeCenterModule : BasicTaxModule
    {
        /// <summary>
        /// Name given to the TextBlock element factory in every tooltip template built by
        /// CreateToolTipTemplate.
        /// </summary>
        private const string TEXTBLOCKFACTORY = "textBlockFactory";

        /// <summary>
        /// Gets the start parameters for all cantons.
        /// </summary>
        private ICollection<StartParams> AvailableStartParams { get; } = new Collection<StartParams>();

        /// <summary>
        /// Fixed identifier returned by Id.
        /// </summary>
        private readonly Guid moduleId = new Guid("577B68F8-6259-4F92-8070-063782817FCF");

        /// <summary>
        /// The load position of the module after normal modules.
        /// </summary>
        private const int MODULE_PRIORITY = 1000;

        /// <summary>
        /// Drop-down of the tax calculators ribbon button; its items are cleared and rebuilt each
        /// time it opens.
        /// </summary>
        private PopupMenu menuButtonTaxCalculatorsPopup;

        private PopupMenu menuButtonToolsPopup;

        private PopupMenu menuButtonProvisionAnalysisPopup;

        /// <summary>
        /// Created on first access to ButtonTaxCalculatorsCommand and reused afterwards; the other
        /// two command fields work the same way.
        /// </summary>
        private ICommand buttonTaxCalculatorsCommand;

        private ICommand buttonToolsCommand;

        private ICommand buttonProvisionAnalysisCommand;

        /// <inheritdoc />
        public override string Title
        {
            get { return Resources.KnowledgeCenterModuleTitle; }
        }

        /// <inheritdoc />
        public override string Description
        {
            get { return Resources.KnowledgeCenterModuleDescription; }
        }

        /// <inheritdoc />
        public override Guid Id
        {
            get { return moduleId; }
        }

        /// <inheritdoc />
        public override object View
        {
            // The module has no main view of its own; its UI is the ribbon buttons and the overlay
            // set by the click handlers.
            get { return null; }
        }

        /// <inheritdoc />
        public override bool IsBuiltIn
        {
            get { return true; }
        }

        /// <inheritdoc />
        public override bool IsModuleLicensed
        {
            // Whether the module counts as licensed follows the global IncludeHelpCenter setting.
            get { return SelneRelSettings.Instance.IncludeHelpCenter; }
        }

        /// <inheritdoc />
        public override int LoadPriority => MODULE_PRIORITY;

        #region Methods

        /// <inheritdoc />
        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            // Runs first; the ribbon code below relies on the inherited MenuHandler.
            base.InitializeStartup(moduleManager, menuHandler);

            var enumList = new CantonTypeLocalizer().GetLocalizedEnumList();

            // Each fallback entry carries only a Canton, taken from the localized enum list in
            // that list's order.
            AvailableStartParams.AddRange(enumList.Select(c => new StartParams
            {
                Canton = c.Value
            }));

            KnowledgeInfoProvider provider = new KnowledgeInfoProvider();

            // After registration the controller can offer this provider's knowledge link for a
            // canton.
            CantonInfoProviderController.Instance.RegisterInfoProvider(provider);

            menuButtonTaxCalculatorsPopup = new PopupMenu();

            menuButtonToolsPopup = new PopupMenu();

            menuButtonProvisionAnalysisPopup = new PopupMenu();

            // Each shared page gets its own group, popup and opening handler, but all three
            // commands end in OnDefaultStartButtonClicked.
            AddModuleMenuPageGroupItemLinks(SharedMenu.SharedTaxCalculatorRibbonPageCaption, SharedMenu.SharedTaxCalculatorRibbonPageKey, TaxCalculatorsPopupOpening, menuButtonTaxCalculatorsPopup, ButtonTaxCalculatorsCommand);
            AddModuleMenuPageGroupItemLinks(SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption, SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey, ToolsPopupOpening, menuButtonToolsPopup, ButtonToolsCommand);
            AddModuleMenuPageGroupItemLinks(SharedMenu.SharedProvisionRibbonPageCaption, SharedMenu.SharedProvisionRibbonPageKey, ProvisionAnalysisPopupOpening, menuButtonProvisionAnalysisPopup, ButtonProvisionAnalysisCommand);
        }

        /// <summary>
        /// The command parameter is ignored, so every button's main part behaves the same whatever
        /// it passes.
        /// </summary>
        public ICommand ButtonTaxCalculatorsCommand
        {
            get { return buttonTaxCalculatorsCommand ?? (buttonTaxCalculatorsCommand = new RelayCommand(param => OnDefaultStartButtonClicked(), null)); }
        }

        public ICommand ButtonToolsCommand
        {
            get { return buttonToolsCommand ?? (buttonToolsCommand = new RelayCommand(param => OnDefaultStartButtonClicked(), null)); }
        }

        public ICommand ButtonProvisionAnalysisCommand
        {
            get { return buttonProvisionAnalysisCommand ?? (buttonProvisionAnalysisCommand = new RelayCommand(param => OnDefaultStartButtonClicked(), null)); }
        }

        /// <summary>
        /// Looks up the shared ribbon page by caption and key, adds a new group to it, and puts a
        /// split button in that group. The button's main part runs openCommand, and its drop-down
        /// shows popupControl. popupOpening is attached to the popup's Opening event, so the
        /// popup's contents are rebuilt just before each display.
        /// </summary>
        private void AddModuleMenuPageGroupItemLinks(string caption, string sharedKey, CancelEventHandler popupOpening, BarPopupBase popupControl, ICommand openCommand)
        {
            var page = MenuHandler.GetRibbonPage(caption, sharedKey);
            var group = new RibbonPageGroup
            {
                Caption = Resources.KnowledgeCenterRibbonPageGroup
            };

            var ribbonButton = (BarSplitButtonItem) DevExpressControlsHelper.CreateMenuButton(
                Icons.IconKnowledgeCenter,
                Icons.IconKnowledgeCenter,
                Resources.KnowledgeCenterButtonTitle,
                openCommand,
                true);

            // With ActAsDropDown off, the main part stays a separate click target that runs the
            // command instead of only opening the popup.
            ribbonButton.ActAsDropDown = false;
            ribbonButton.CloseSubMenuOnClick = true;
            ribbonButton.ItemClickBehaviour = PopupItemClickBehaviour.None;

            popupControl.Opening += popupOpening;

            ribbonButton.PopupControl = popupControl;

            group.ItemLinks.Add(ribbonButton);

            page.Groups.Add(group);
        }

        /// <summary>
        /// Each opening handler refreshes its own popup and never sets e.Cancel, so the popup
        /// always opens.
        /// </summary>
        private void TaxCalculatorsPopupOpening(object sender, CancelEventArgs e)
        {
            RefreshAvailableStartOptions(menuButtonTaxCalculatorsPopup);
        }

        private void ToolsPopupOpening(object sender, CancelEventArgs e)
        {
            RefreshAvailableStartOptions(menuButtonToolsPopup);
        }

        private void ProvisionAnalysisPopupOpening(object sender, CancelEventArgs e)
        {
            RefreshAvailableStartOptions(menuButtonProvisionAnalysisPopup);
        }

        /// <summary>
        /// startParams stays null when the active module does not implement
        /// IKnowledgeCenterStartParameter or returns no entries; KnowledgeViewModel then receives
        /// null.
        /// </summary>
        private static void OnDefaultStartButtonClicked()
        {
            StartParams startParams = null;
            if (TaxModuleManager.Instance.ActiveModule is IKnowledgeCenterStartParameter activeModule)
            {
                var availableStartParameters = activeModule.GetAvailableStartParameters();
                startParams = availableStartParameters.FirstOrDefault();
            }
            // Every click creates a new control and view model instead of reusing the previous
            // overlay.
            ViewModelLocator.MainWindow.SetOverlayContent(new KnowledgeControl { DataContext = new KnowledgeViewModel(startParams) });
        }

        /// <summary>
        /// Rebuilds the popup from scratch. For example, if the active module offers two
        /// StartParams, the popup shows exactly those two buttons. If it offers none, or does not
        /// implement the interface, the popup shows one button per entry in AvailableStartParams.
        /// </summary>
        private void RefreshAvailableStartOptions(PopupMenu popupMenu)
        {
            // Clearing first keeps repeated openings from piling up duplicate buttons.
            popupMenu.ItemLinks.Clear();

            ICollection<StartParams> availableStartParams = null;
            if (TaxModuleManager.Instance.ActiveModule is IKnowledgeCenterStartParameter activeModule)
            {
                availableStartParams = activeModule.GetAvailableStartParameters();
            }

            // If there are no sp available for the module, fall back to all start params.
            if (availableStartParams == null || !availableStartParams.Any())
            {
                availableStartParams = new List<StartParams>();
                availableStartParams.AddRange(AvailableStartParams);
            }

            // Buttons are added in the order of the chosen collection.
            availableStartParams.ForEach(sp => CreateCantonFilterButton(sp, popupMenu));
        }

        private void CreateCantonFilterButton(StartParams knowledgeCenterStartParams, PopupMenu popupMenu)
        {
            // The canton enum member's name, upper-cased, is used both as the view model's short
            // name and as the tooltip text.
            string cantonShortName = knowledgeCenterStartParams.Canton.ToString().ToUpper();
            var viewModel = new RibbonButtonCantonEntryViewModel(cantonShortName, knowledgeCenterStartParams);

            // A plain menu button with no icons; its caption comes from viewModel.Description, and
            // clicking it runs viewModel.OpenKnowledgeCommand for this start parameter.
            BarItem ribbonButton = DevExpressControlsHelper.CreateMenuButton(null, null, viewModel.Description, viewModel.OpenKnowledgeCommand, false);

            // The tooltip shows the canton short name in non-bold white text.
            SuperTip customSuperTip = new SuperTip();
            SuperTipItem superTipItem = new SuperTipItem
            {
                Content = cantonShortName,
                ContentTemplate = CreateToolTipTemplate(false)
            };

            customSuperTip.Items.Add(superTipItem);
            ribbonButton.SuperTip = customSuperTip;

            popupMenu.ItemLinks.Add(ribbonButton);
        }

        /// <summary>
        /// Builds a DataTemplate in code whose visual tree is one TextBlock. The TextBlock's Text
        /// is bound to the templated parent's Content, its foreground is white, and it is bold only
        /// when forHeader is true. Every call in this class passes false.
        /// </summary>
        private DataTemplate CreateToolTipTemplate(bool forHeader)
        {
            DataTemplate dataTemplate = new DataTemplate();
            dataTemplate.DataType = typeof(string);

            FrameworkElementFactory factory = new FrameworkElementFactory(typeof(TextBlock));
            factory.Name = TEXTBLOCKFACTORY;
            // The binding path is taken from the lambda rather than written as a string literal.
            factory.SetBinding(TextBlock.TextProperty,
                new Binding
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.TemplatedParent),
                    Path = new PropertyPath(PropertyHelper<ContentControl>.GetPropertyName(p => p.Content))
                });
            if (forHeader)
            {
                factory.SetValue(TextBlock.FontWeightProperty, FontWeights.Bold);
            }
            factory.SetValue(TextBlock.ForegroundProperty, Brushes.White);

            dataTemplate.VisualTree = factory;

            return dataTemplate;
        }

        #endregion
    }

    /// <summary>
    /// Knowledge info provider. Use the KnowledgeCenter to open a link to the knowledge center.
    /// </summary>
    internal class KnowledgeInfoProvider : ICantonInfoProvider
    {
        /// <summary>
        /// Squence is 0 for every instance.
        /// </summary>
        public int Squence => 0;

        /// <inheritdoc />
        public bool HasInfoForCanton(CantonType canton)
        {
            return true;
        }

        /// <inheritdoc />
        public string GetInfoTitle(CantonType canton)
        {
            // The resource string is a format pattern whose first argument is the canton value,
            // formatted with the current culture; GetInfoDescription works the same way with its
            // own resource.
            return string.Format(CultureInfo.CurrentCulture, Resources.KnowledgeInfoProviderTitle, canton);
        }

        /// <inheritdoc />
        public string GetInfoDescription(CantonType canton)
        {
            return string.Format(CultureInfo.CurrentCulture, Resources.KnowledgeInfoProviderDescription, canton);
        }

        /// <inheritdoc />
        public ImageSource Image
        {
            get { return Icons.IconKnowledgeCenter; }
        }

        /// <inheritdoc />
        public void OpenLink(CantonType canton)
        {
            // Records a usage statistic before the overlay opens.
            StatisticsManager.Instance.LogStatistic(8050, Resources.StatisticOpenKnowledgeCenter, null);

            // Without a knowledge-aware active module, a StartParams carrying only the requested
            // canton is used.
            StartParams startParams = new StartParams { Canton = canton };
            if (TaxModuleManager.Instance.ActiveModule is IKnowledgeCenterStartParameter activeModule)
            {
                // Uses the active module's start parameter for this canton, if it offers one.
                // Otherwise the canton-only start parameter is kept.
                startParams = activeModule.GetAvailableStartParameters().FirstOrDefault(sp => sp.Canton == canton) ?? startParams;
            }

            // A new view model and control are created on each call.
            KnowledgeViewModel viewModel = new KnowledgeViewModel(startParams);
            ViewModelLocator.MainWindow.SetOverlayContent(new KnowledgeControl { DataContext = viewModel });
        }
    }
}

/*
 * Adds a ribbon group with two legacy calculator buttons to the shared tax calculator tools page.
 * Pressing either button logs a usage statistic and shows a message instead of opening a
 * calculator. InitializeStartup builds the group and binds its buttons to lazily created commands.
 * Each handler records its own statistic id, then ShowMessage creates the view model and view on
 * first use, sets the text and activates the module. View hands out that single view, so it is
 * null until a button has been pressed, and licensing follows the light and pro provision modules.
 */
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.Licensing.Client.FlowControl;
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.ViewModels;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Resources;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using DevExpress.Xpf.Bars;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View
{
    /// <summary>
    /// Class that represents the legacy toolset view.
    /// </summary>    
    public class ModuleLegacyIcons : BasicTaxModule, IKnowledgeCenterStartParameter
    {
        #region Static fields

        /// <summary>
        /// Fixed identity of this module, returned by Id and reachable from the rest of the
        /// assembly.
        /// </summary>
        internal static readonly Guid ModuleId = new Guid("D32100B3-0627-414F-8539-21654A62E636");

        #endregion Static fields

        #region constants
        private const string VIDEO_CATEGORY = "PA";
        private const int STATISTIC_OPEN_LOB_CALCULATOR_PRO = 6002;
        private const int STATISTIC_OPEN_OASI_BENEFIT = 6003;
        #endregion

        #region declarations

        /// <summary>
        /// Both stay null until ShowMessage first runs; after that they are reused for every
        /// message, so the two buttons share one view.
        /// </summary>
        private LegacyMessageView view = null;
        private LegacyMessageViewModel viewModel = null;

        #endregion

        #region BasicModule implementations

        /// <summary>Gets a value indicating whether the module can be set as the startup module.</summary>
        public override bool CanBeSetAsStartupModule => false;

        /// <summary>Gets a value indicating whether the module is a built-in module.</summary>
        public override bool IsBuiltIn => true;

        /// <summary>Gets the load priority of this module, modules with a lower load priority are loaded before modules with a higher load priority.</summary>
        public override int LoadPriority => 320;

        /// <summary>Gets the video category id.</summary>
        public override string VideoCategoryId => VIDEO_CATEGORY;

        public override Guid Id { get; } = ModuleId;

        /// <summary>Gets the tile of the module.</summary>
        public override string Title => Properties.Resources.ModuleTitleLegacyIcons;

        /// <summary>Gets the description of the module.</summary>
        public override string Description => Properties.Resources.ModuleDescriptionLegacyIcons;

        /// <summary>
        /// The module counts as licensed when either the light or the pro provision module is
        /// licensed; it has no licence check of its own.
        /// </summary>
        public override bool IsModuleLicensed =>
            Controller.IsModuleLicensed(ModuleProvisionAnalysisLight.ModuleId) ||
            Controller.IsModuleLicensed(ModuleProvisionAnalysisPro.ModuleId);

        /// <summary>
        /// Returns the cached view, which is null before either button has been pressed.
        /// </summary>
        public override object View => GetView();

        #endregion

        #region public fields

        public ICommand OpenLobCalculatorProCommand
        {
            // The command is created on first read and cached, so the button binding and any later
            // reader get the same instance.
            get { return _openLobCalculatorProCommand ?? (_openLobCalculatorProCommand = new RelayCommand(OpenLobCalculatorPro, null)); }
        }
        private ICommand _openLobCalculatorProCommand;

        public ICommand OpenOasiBenefitCommand
        {
            get { return _openOasiBenefitCommand ?? (_openOasiBenefitCommand = new RelayCommand(OpenOasiBenefit, null)); }
        }
        private ICommand _openOasiBenefitCommand;

        #endregion

        #region private methods

        /// <summary>
        /// Both handlers log their own statistic id first and then show the same message; the
        /// command parameter is not used.
        /// </summary>
        private void OpenLobCalculatorPro(object o)
        {
            StatisticsManager.Instance.LogStatistic(STATISTIC_OPEN_LOB_CALCULATOR_PRO, "try to open lob calculator pro");
            ShowMessage(Properties.Resources.MessageCalculatorReplacedByProvision);
        }

        private void OpenOasiBenefit(object o)
        {
            StatisticsManager.Instance.LogStatistic(STATISTIC_OPEN_OASI_BENEFIT, "try to open oasi benefit");
            ShowMessage(Properties.Resources.MessageCalculatorReplacedByProvision);
        }

        private LegacyMessageView GetView()
        {
            return view;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Initializes the environment for this module if it's loaded in startup mode.
        /// </summary>
        /// <param name="moduleManager">Manager that controls all modules.</param>
        /// <param name="menuHandler">Object that holds all the ribbon pages.</param>
        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            // The base call runs before MenuHandler is read for the ribbon page lookup below.
            base.InitializeStartup(moduleManager, menuHandler);
            // The page is looked up by the shared tools caption and key, so the group goes onto
            // that shared page rather than a page of this module.
            RibbonPage ribbonPage = MenuHandler.GetRibbonPage(SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption, SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey);
            RibbonPageGroup group = CreateRibbonPageGroup();
            // Each call builds a new group and adds it to the page.
            ribbonPage.Groups.Add(group);
        }

        private RibbonPageGroup CreateRibbonPageGroup()
        {
            RibbonPageGroup group = new RibbonPageGroup() { Caption = Properties.Resources.RibbonGroupCaptionOldTools };

            foreach (BarItem barButtonItem in CreateGroupMenuEntries())
            {
                group.ItemLinks.Add(barButtonItem);
            }

            return group;
        }

        /// <summary>
        /// Each button receives the same icon for both icon arguments and is wired to its cached
        /// command; the list order is the order of the buttons in the group.
        /// </summary>
        private List<BarItem> CreateGroupMenuEntries()
        {
            var entries = new List<BarItem>();

            var btn = DevExpressControlsHelper.CreateMenuButton(
                Icons.IconToolsLob,
                Icons.IconToolsLob,
                Properties.Resources.MenuButtonLobCalculatorPro);
            btn.Command = OpenLobCalculatorProCommand;
            entries.Add(btn);

            btn = DevExpressControlsHelper.CreateMenuButton(
                Icons.IconToolsOasi,
                Icons.IconToolsOasi,
                Properties.Resources.MenuButtonOasiBenefit);
            btn.Command = OpenOasiBenefitCommand;
            entries.Add(btn);

            return entries;
        }

        private void ShowMessage(string message)
        {
            if (viewModel == null)
            {
                viewModel = new LegacyMessageViewModel();
            }
            // The view is given the view model created above, so later messages set on that view
            // model belong to the existing view.
            if (view == null)
            {
                view = new LegacyMessageView(viewModel);
            }
            viewModel.Message = message;
            // Activate comes after the message is set, so the module is activated with the text
            // for the button just pressed.
            Activate();
        }

        #endregion //public methods

        #region IKnowledgeCenterStartParameter implementation

        /// <summary>
        /// Returns a list with all supported start parameters
        /// </summary>
        public ICollection<StartParams> GetAvailableStartParameters()
        {
            // Only one start parameter is offered, for the module start page category.
            return new List<TaxCalculators.Knowledge.StartParams>()
            {
                new TaxCalculators.Knowledge.StartParams()
                {
                    PageCategories = PageCategoryType.ModuleStart
                }
            };
        }

        #endregion IKnowledgeCenterStartParameter implementation
    }
}

/*
 * Connects the OASI self-employed calculator to the host application. At startup it adds a check
 * button to a shared ribbon group. Activating or deactivating the module ticks or clears that
 * button. The view is built on demand and held only through a weak reference. Reporting goes
 * through one reporting logic, found by id and fed with the variants currently in the repository.
 * Report parameters are prepared or processed before the logic is used. InitializeStartup must run
 * before activation or deactivation, because both use the button it creates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Extension;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.View.ViewModel;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.View.Views;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

using DevExpress.Xpf.Bars;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.View
{
    public class OasiSelfEmployedCalculatorModule : BasicTaxCalculatorModule, IKnowledgeCenterStartParameter
    {
        private const string VIDEO_CATEGORY = "OASISE";

        private static readonly ILogger Logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Starts with no target. GetView fills it, and the weak reference lets the view be
        /// collected when nothing else holds it, in which case the next GetView call builds a new
        /// one.
        /// </summary>
        private readonly WeakReference<OasiSelfEmployedView> taxCalculatorView = new WeakReference<OasiSelfEmployedView>(null);

        public override string Title { get; } = Properties.Resources.ModuleTitle;

        public override string Description { get; } = Properties.Resources.ModuleDescription;

        public override Guid Id { get; } = new Guid("3F0B2AAD-3B8A-47A4-949B-9893F38799CF");

        public override object View => GetView();

        public override string VideoCategoryId => VIDEO_CATEGORY;

        public override int LoadPriority => 355;

        private ModuleMenuViewModel moduleMenuPageGroupViewModel;

        /// <summary>
        /// Created in InitializeStartup. OnAfterActivation and OnAfterDeactivation dereference it
        /// without a null check.
        /// </summary>
        private BarCheckItem menuItem;

        protected override void OnAfterActivation()
        {
            base.OnAfterActivation();
            // Brings the shared tax calculator tools ribbon page to the front when the module
            // activates, so its button is visible, and then marks the button checked.
            var calculatorRibbonPage = MenuHandler.GetRibbonPage(SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption, SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey);
            if (calculatorRibbonPage.IsSelected == false)
            {
                calculatorRibbonPage.IsSelected = true;
            }
            menuItem.IsChecked = true;
        }

        protected override void OnAfterDeactivation()
        {
            base.OnAfterDeactivation();
            // Clears the check state so the ribbon reflects that another module is now active.
            menuItem.IsChecked = false;
        }

        /// <summary>
        /// The module has no exchange data to write, so the override is empty.
        /// </summary>
        public override void WriteExchangeObject()
        {
            //Nothing to do.
        }

        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            base.InitializeStartup(moduleManager, menuHandler);
            // Looks up the OASI calculator group inside the shared tax calculator tools page,
            // using the group's key and caption.
            var optionMenuPageGroup = RibbonMenuHelper.GetRibbonPageGroup(MenuHandler.GetRibbonPage(SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption, SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey),
                                                                          SharedMenu.SharedOasiCalculatorToolsRibbonGroupKey,
                                                                          SharedMenu.SharedOasiCalculatorToolsRibbonGroupCaption);
            // The menu view model holds this module so that its command can activate it when the
            // button is pressed.
            this.moduleMenuPageGroupViewModel = new ModuleMenuViewModel { Module = this };
            this.menuItem = LorroTia.EvriVia.WpfControls.Helper.DevExpressControlsHelper.CreateCheckBarButton(Resources.Icons.IconOasiSelfEmployed,
                                                                                                            Resources.Icons.IconOasiSelfEmployedSmall,
                                                                                                            Properties.Resources.MenuButtonCaption,
                                                                                                            this.moduleMenuPageGroupViewModel.ActivateModuleCommand);
            // The button only appears in the ribbon after it is linked into the group here.
            optionMenuPageGroup.ItemLinks.Add(this.menuItem);
        }

        public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
        {
            // Returns a new list with a new logic instance on every call. Report lookups search
            // this list by ReportingLogicId.
            return new List<IReportingLogicDescriptor> { new Modules.OasiSelfEmployed.Logic.Reporting.OasiSelfEmployedReportingLogic() };
        }

        public override ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
        {
            // The result is null when no logic has the id or the match is not a ReportingLogic
            // over a list of variants. In that case definition stays null, and null is what
            // reaches PrepareReportParameters and the caller.
            var reportingLogic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == reportingLogicId) as ReportingLogic<IList<BusinessObjects.OasiSelfEmployed>>;
            var oasiSelfEmployeds = DataManager.Repository.Instance.OasiSelfEmployed.GetOasiSelfEmployedVariants();
            var definition = reportingLogic?.GetReportDefinition(oasiSelfEmployeds, archiveId);
            PrepareReportParameters(definition, oasiSelfEmployeds);
            return definition;
        }

        public override IList<ReportArchiveDescriptor> GetReportFiles()
        {
            var reports = base.GetReportFiles();

            // The base list is still fetched first. It is replaced by an empty list when the
            // repository holds no variants, so no report files are offered then.
            if (DataManager.Repository.Instance.OasiSelfEmployed.GetOasiSelfEmployedVariants().Any() == false)
            {
                return new List<ReportArchiveDescriptor>();
            }

            return reports;
        }

        public override IReportResult ExecuteReport(ReportParameterContainer parameters, ReportDefinition definition)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException("parameters");
            }
            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            // Same lookup as in GetReportDefintion, but keyed on definition.LogicId. A missing
            // logic is logged with that id before the exception is thrown.
            var processingLogic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == definition.LogicId) as ReportingLogic<IList<BusinessObjects.OasiSelfEmployed>>;

            if (processingLogic == null)
            {
                Logger.ErrorFormat("Invalid report with id {0}: cannot find processing logic for the selected report", definition.LogicId);
                throw new Reporting.Exceptions.DataProcessorNotFoundException("Invalid report: cannot find processing logic for the selected report");
            }

            // Variants are read fresh from the repository. ProcessReportParameters runs on them
            // before BuildReport receives the same list.
            var oasiSelfEmployeds = DataManager.Repository.Instance.OasiSelfEmployed.GetOasiSelfEmployedVariants();
            ProcessReportParameters(parameters, oasiSelfEmployeds);

            return processingLogic.BuildReport(parameters, definition, oasiSelfEmployeds);
        }

        public override string GetDefaultAddressee()
        {
            // Uses the first stored variant, and returns null when the repository has none.
            var activeVariant = DataManager.Repository.Instance.OasiSelfEmployed.GetOasiSelfEmployedVariants()
                                          .FirstOrDefault();

            return activeVariant == null ? null : VariantDescriptionGenerator.GenerateDescription(activeVariant);
        }

        private View.Views.OasiSelfEmployedView GetView()
        {
            OasiSelfEmployedView view;
            // TryGetTarget fails on the first call and after the view has been collected. Each
            // rebuild creates a new view model, which reloads the variants from the repository.
            if (!taxCalculatorView.TryGetTarget(out view))
            {
                view = new OasiSelfEmployedView { DataContext = new OasiSelfEmployedViewModel() };
                this.taxCalculatorView.SetTarget(view);
            }

            return view;
        }

        /// <summary>
        /// Offers exactly one start parameter, which points the knowledge center at the
        /// self-employed page category.
        /// </summary>
        public ICollection<StartParams> GetAvailableStartParameters()
        {
            return new List<StartParams>
            {
                new StartParams { PageCategories = PageCategoryType.SelfEmployed }
            };
        }
    }
}

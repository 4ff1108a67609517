/*
 * Plugs the inheritance and gift tax calculator into the host application. It adds a ribbon check
 * button, builds the calculator view on demand and caches it through a weak reference, and can
 * open a ranking edit view over a clone of the first variant. Repository.Instance supplies the
 * variants for knowledge-center start parameters, Excel export and reporting. Reporting chooses
 * between two logics and filters the report files by whether an IGRankingViewModel is the current
 * edit view model. InitializeStartup must run before View, OnAfterActivation or
 * OnAfterDeactivation, because CreateMenuEntries sets menuButton and moduleMenuPageGroupViewModel,
 * which those members dereference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.InheritanceGift.View.Properties;
using LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator;
using LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.Ranking;
using LorroTia.SelneRel.Modules.InheritanceGift.View.TaxCalculator.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Helper;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.View;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Resources;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift;

namespace LorroTia.SelneRel.Modules.InheritanceGift.View
{
    /// <summary>
    /// Besides the module overrides, it implements IKnowledgeCenterStartParameter through
    /// GetAvailableStartParameters, which builds one entry per canton from GetAvailableCantons.
    /// </summary>
    public class InheritanceGiftTaxCalculatorModule : BasicTaxCalculatorModule, IKnowledgeCenterStartParameter
    {
        private const int MODULE_PRIORITY = 50;
        private readonly Guid moduleId = new Guid("70F15AF2-5BB6-4AA3-82E6-478B0CD326B8");
        /// <summary>
        /// The view is held weakly. Once nothing else references it, the garbage collector may
        /// reclaim it, and the next GetView call then builds a fresh TaxCalculatorView.
        /// </summary>
        private readonly WeakReference<TaxCalculator.TaxCalculatorView> taxCalculatorView = new WeakReference<TaxCalculator.TaxCalculatorView>(null);
        /// <summary>
        /// Stays null until CreateMenuEntries runs from InitializeStartup. The activation handlers
        /// set and clear its check state.
        /// </summary>
        private DevExpress.Xpf.Bars.BarCheckItem menuButton;
        /// <summary>
        /// Created in CreateMenuEntries. GetView reads its ActivationMode to decide whether to open
        /// the ranking view.
        /// </summary>
        private ModuleMenuViewModel moduleMenuPageGroupViewModel;
        private const string VIDEO_CATEGORY = "IG";

        public override string Title => Properties.Resources.ModuleTitle;

        public override string Description => Properties.Resources.ModuleDescription;

        public override Guid Id => moduleId;

        public override int LoadPriority
        {
            get { return MODULE_PRIORITY; }
        }

        public override object View
        {
            get
            {
                // Reading this property is not side-effect free: every read can create the view,
                // start a ranking edit mode and switch the ribbon tab.
                return GetView();
            }
        }

        public override bool CanBeSetAsStartupModule => true;

        public override string VideoCategoryId => VIDEO_CATEGORY;

        private TaxCalculator.TaxCalculatorView GetView()
        {
            TaxCalculator.TaxCalculatorView view;

            // TryGetTarget fails on the first call and after the earlier view has been collected.
            if (!taxCalculatorView.TryGetTarget(out view))
            {
                view = new TaxCalculator.TaxCalculatorView();
                taxCalculatorView.SetTarget(view);
            }

            TaxCalculatorViewModel vm = view.DataContext as TaxCalculatorViewModel;
            // The ranking edit mode starts only when the DataContext is a TaxCalculatorViewModel
            // and the menu is in RankingList mode. Each such call builds a new RankingView.
            if (vm != null && moduleMenuPageGroupViewModel.ActivationMode == ActivationMode.RankingList)
            {
                RankingView rankingView = GetRankingView();
                vm.StartCommonEditMode(rankingView, Properties.Resources.EditViewTitleRanking, LayoutMode.Vertical, false);
            }

            ActivateRibbonPageTab();
            return view;
        }

        private void ActivateRibbonPageTab()
        {
            MenuHandler.ActivateRibbonPageTab(SharedMenu.SharedTaxCalculatorRibbonPageKey);
        }

        private RankingView GetRankingView()
        {
            // Requires a live view with at least one variant, tax payer and domicile.
            // GetCurrentVariant returns null otherwise, and First() throws on an empty sequence.
            // The ranking works on the clone returned here, not on the view model's variant
            // instance.
            InheritanceGiftVariant variant = GetCurrentVariant();
            InheritanceGiftDomicile domicile = variant.TaxPayers.First().Domiciles.First();
            // A new messenger per ranking view. It is passed to the detail, parameter, settings
            // and data table view models, so they share one channel.
            DevExpress.Mvvm.Messenger messenger = new DevExpress.Mvvm.Messenger();
            IGRankingParameter parameter = new IGRankingParameter
            {
                Cantons = new Collection<CantonType> { variant.Canton },
                DomicileId = domicile.Id,
                Variant = variant
            };
            RankingLogic logic = new RankingLogic(parameter);

            // Every ranking view model is constructed inside the scope returned by
            // RecalculateDelayed. The scope is disposed only when the method returns after the
            // RankingView is built.
            using (logic.RecalculateDelayed())
            {
                IGRankingParamDetailView paramDetailView = new IGRankingParamDetailView
                {
                    DataContext = new IGRankingParamDetailViewModel(parameter, messenger, logic)
                };

                IGParamViewModel paramViewModel = new IGParamViewModel(PrepareToggleTreeVariantsForRanking(),
                    paramDetailView, parameter, messenger, logic);

                // The region lives in a shared singleton, so this default affects every ranking
                // that reads it, not just this one. It runs before the settings view model is
                // constructed.
                TemporarySavedRankingData.Instance.SetRankingRegionToAllOfSwitzerlandIfNone();

                RankingSettingsViewModel<IGRankingResult, IGRankingRowResult> settingsViewModel =
                    new RankingSettingsViewModel<IGRankingResult, IGRankingRowResult>(parameter, logic, messenger);

                IGRankingDataTableViewModel dataTableViewModel = new IGRankingDataTableViewModel(messenger);

                IGRankingPlotViewModel plotViewModel = new IGRankingPlotViewModel();

                IGRankingViewModel rankingViewModel = new IGRankingViewModel(logic, dataTableViewModel, paramViewModel,
                    settingsViewModel, plotViewModel);

                return new RankingView
                {
                    DataContext = rankingViewModel
                };
            }
        }

        /// <summary>
        /// Mirrors the view model's current variants as a three-level tree of variant, tax payers
        /// and domiciles. For two variants, each with one tax payer owning two domiciles, the
        /// result holds 2 variant nodes, 2 tax payer nodes and 4 domicile nodes. The list is empty
        /// if the view is gone or its DataContext is not a TaxCalculatorViewModel.
        /// </summary>
        private List<ToggleTreeVariant<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile>> PrepareToggleTreeVariantsForRanking()
        {
            List<ToggleTreeVariant<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile>> toggleTreeVariants =
                new List<ToggleTreeVariant<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile>>();

            TaxCalculator.TaxCalculatorView view;

            if (taxCalculatorView.TryGetTarget(out view))
            {
                TaxCalculatorViewModel vm = view.DataContext as TaxCalculatorViewModel;

                if (vm != null)
                {
                    foreach (VariantViewModel viewModelVariant in vm.Variants)
                    {
                        ToggleTreeVariant<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile> toggleTreeVariant =
                            new ToggleTreeVariant<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile>(viewModelVariant.Variant,
                                viewModelVariant.Description);

                        foreach (TaxPayerViewModel taxPayerViewModel in viewModelVariant.TaxPayers)
                        {
                            // Tax payer nodes keep only the Id and description. Domicile nodes
                            // below keep the view model's own variant, tax payer and domicile
                            // objects, not clones.
                            ToggleTreeTaxPayer<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile> toggleTreeTaxPayer =
                                new ToggleTreeTaxPayer<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile>(taxPayerViewModel.TaxPayer.Id,
                                    taxPayerViewModel.Description);

                            foreach (DomicileViewModel domicileViewModel in taxPayerViewModel.Domiciles)
                            {
                                ToggleTreeDomicile<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile> toggleTreeDomicile =
                                    new ToggleTreeDomicile<InheritanceGiftVariant, InheritanceGiftTaxPayer, InheritanceGiftDomicile>(viewModelVariant.Variant,
                                        taxPayerViewModel.TaxPayer, domicileViewModel.Domicile, domicileViewModel.Description);

                                toggleTreeTaxPayer.Domiciles.Add(toggleTreeDomicile);
                            }
                            toggleTreeVariant.TaxPayers.Add(toggleTreeTaxPayer);
                        }

                        toggleTreeVariants.Add(toggleTreeVariant);
                    }
                }
            }

            return toggleTreeVariants;
        }

        /// <summary>
        /// Only the first variant is considered. Null results when the view has been collected, its
        /// DataContext has the wrong type, or there are no variants.
        /// </summary>
        private InheritanceGiftVariant GetCurrentVariant()
        {
            TaxCalculator.TaxCalculatorView view;

            if (taxCalculatorView.TryGetTarget(out view))
            {
                TaxCalculatorViewModel vm = view.DataContext as TaxCalculatorViewModel;
                if (vm != null)
                {
                    VariantViewModel variantViewModel = vm.Variants.FirstOrDefault();
                    if (variantViewModel != null)
                    {
                        return variantViewModel.Variant.Clone();
                    }
                }
            }

            return null;
        }
        
        /// <summary>
        ///     Retrieves the start parameters for the knowledge center.
        /// </summary>
        /// <returns>
        ///     A collection of  <see cref="StartParams" />.
        /// </returns>
        public ICollection<StartParams> GetAvailableStartParameters()
        {
            // The two filter values built below are a single collection instance, shared by every
            // StartParams in the result.
            Collection<StartParams> startParamsCollection = new Collection<StartParams>();

            ICollection<CantonType> availableCantons = GetAvailableCantons();

            Collection<KnowledgeFilterValueBase> filterValues = new Collection<KnowledgeFilterValueBase>
            {
                new KnowledgeIntegerFilterValue
                {
                    // The year is the calendar year before the current one, taken from the local
                    // clock.
                    Key = KnowledgeFilterType.Year,
                    Value = DateTime.Now.Year - 1
                },
                new KnowledgeEnumFilterValue
                {
                    Key = KnowledgeFilterType.Calculator,
                    Value = TaxCalculatorType.InheritanceGift
                }
            };

            // With no cantons available, the returned collection is empty.
            foreach (CantonType cantonType in availableCantons)
            {
                StartParams startParam = new StartParams()
                {
                    PageCategories = PageCategoryType.TaxCalculator | PageCategoryType.TaxCalculatorCalculationLogic,
                    Canton = cantonType,
                    FilterValues = filterValues
                };
                startParamsCollection.Add(startParam);
            }

            return startParamsCollection;
        }

        /// <summary>
        ///     Gets all available cantons. 
        /// </summary>
        /// <returns>
        ///     A  <see cref="ICollection{T}" /> of  <see cref="CantonType" />.
        /// </returns>
        public ICollection<CantonType> GetAvailableCantons()
        {
            // Collects each variant's canton plus every domicile canton that has a value, then
            // removes duplicates. For example, variants in cantons A and B plus a domicile in A
            // and one without a canton yield A and B.
            Collection<CantonType> availableCantons = new Collection<CantonType>();

            IList<InheritanceGiftVariant> inheritanceGiftVariants = Repository.Instance.InheritanceGiftVariants.GetInheritanceGiftVariants();

            // A null or empty repository result returns the empty collection without touching tax
            // payers.
            if (inheritanceGiftVariants == null || !inheritanceGiftVariants.Any())
            {
                return availableCantons;
            }

            availableCantons.AddRange(inheritanceGiftVariants.Select(v => v.Canton));

            foreach (InheritanceGiftTaxPayer taxPayer in inheritanceGiftVariants.SelectMany(v => v.TaxPayers))
            {
                // Tax payers with null Domiciles are skipped through the null-conditional
                // operator, and domiciles without a canton are filtered out.
                IEnumerable<CantonType> domicilCantons = taxPayer.Domiciles?.Where(d => d.Canton.HasValue).Select(d => d.Canton.Value);

                if (domicilCantons != null)
                {
                    availableCantons.AddRange(domicilCantons);
                }
            }

            // The result is a new List built from the distinct values, not the Collection filled
            // above.
            return availableCantons.Distinct().ToList();
        }

        /// <summary>
        /// Looks up the shared tax calculator ribbon page and its individuals group by key and
        /// caption, then adds this module's button to it. CreateMenuEntries replaces both menu
        /// fields, so calling this again rebinds the module to new menu objects.
        /// </summary>
        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            base.InitializeStartup(moduleManager, menuHandler);

            RibbonPageGroup pageGroup = RibbonMenuHelper.GetRibbonPageGroup(MenuHandler.GetRibbonPage(
                SharedMenu.SharedTaxCalculatorRibbonPageCaption, SharedMenu.SharedTaxCalculatorRibbonPageKey),
                SharedMenu.SharedTaxCalculatorIndividualsRibbonGroupKey, SharedMenu.SharedTaxCalculatorIndividualsRibbonGroupCaption);

            foreach (DevExpress.Xpf.Bars.BarItem barItem in CreateMenuEntries())
            {
                pageGroup.ItemLinks.Add(barItem);
            }
        }

        /// <summary>
        /// Checks the button and enables only the second slot of the shared progression and ranking
        /// menu, wired to OpenRankingList. Because that menu is a singleton, OnAfterDeactivation
        /// must reset it.
        /// </summary>
        protected override void OnAfterActivation()
        {
            base.OnAfterActivation();

            menuButton.IsChecked = true;

            ProgressionRankingMenuViewModel.Instance.ActivateButtons(null,
                moduleMenuPageGroupViewModel.OpenRankingList, null, null);
            ProgressionRankingMenuViewModel.Instance.ProgressionTooltip =
                Properties.Resources.ProgressionToolTipText;
        }

        /// <summary>
        /// Undoes OnAfterActivation: it unchecks the button, deactivates the shared buttons and
        /// clears the tooltip this module set.
        /// </summary>
        protected override void OnAfterDeactivation()
        {
            base.OnAfterDeactivation();

            menuButton.IsChecked = false;

            ProgressionRankingMenuViewModel.Instance.DeactivateButtons();
            ProgressionRankingMenuViewModel.Instance.ProgressionTooltip = null;
        }

        /// <summary>
        /// Each export entry's key and value becomes one ExportObject, computed over all variants
        /// in the repository.
        /// </summary>
        public override ICollection<ExportObject> GetExcelExportData()
        {
            return
                IGLogic.GetExportData(Repository.Instance.InheritanceGiftVariants.GetInheritanceGiftVariants())
                    .ExportEntries.Select(p => new ExportObject(p.Key, p.Value)).ToList();
        }

        public override ICollection<string> GetExcelExportKeywords()
        {
            return IGLogic.GetAvailableExportKeywords();
        }

        public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
        {
            // GetReportDefintion and ExecuteReport look up these logics by id with
            // SingleOrDefault, so their ids must differ or those calls throw.
            return new List<IReportingLogicDescriptor> { new IGReportingLogic(), new IGReportingRankingLogic() };
        }

        /// <summary>
        /// Returns no files when there are no variants. While an IGRankingViewModel is the edit
        /// view model, only reports processed by the ranking logic are offered; otherwise every
        /// report except those.
        /// </summary>
        public override IList<ReportArchiveDescriptor> GetReportFiles()
        {
            List<ReportArchiveDescriptor> result = new List<ReportArchiveDescriptor>();
            IList<ReportArchiveDescriptor> available = base.GetReportFiles();

            IList<InheritanceGiftVariant> variants =
                 Repository.Instance.InheritanceGiftVariants.GetInheritanceGiftVariants();

            if (!variants.Any())
            {
                return result;
            }

            object editViewModel = GetEditModeViewModel();
            // Falls back to TaxCalculatorViewModel when there is no edit view model. When
            // GetEditModeViewModel returns the view itself, the type is TaxCalculatorView, which
            // likewise selects the non-ranking reports.
            Type editmode = typeof(TaxCalculatorViewModel);
            if (editViewModel != null)
            {
                editmode = editViewModel.GetType();
            }

            Guid logicId = new IGReportingRankingLogic().ReportingLogicId;
            if (editmode == typeof(IGRankingViewModel))
            {
                return new List<ReportArchiveDescriptor>(available.Where(rep => rep.ProcessingLogicId == logicId));
            }

            return new List<ReportArchiveDescriptor>(available.Where(rep => rep.ProcessingLogicId != logicId));
        }

        public override ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
        {
            // SingleOrDefault throws if two logics share the id. The as-cast yields null when the
            // matching logic is not a ReportingLogic over a variant list, and that case throws
            // below.
            ReportingLogic<IList<InheritanceGiftVariant>> logic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == reportingLogicId) as ReportingLogic<IList<InheritanceGiftVariant>>;

            if (logic == null)
            {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }

            IList<InheritanceGiftVariant> variants =
                Repository.Instance.InheritanceGiftVariants.GetInheritanceGiftVariants();

            ReportDefinition definition = logic.GetReportDefinition(variants, archiveId);
            // The definition is built first, and then its parameters are prepared against the same
            // variant list.
            PrepareReportParameters(definition, variants);

            return definition;
        }

        protected override object GetModulePreparedReportParameterValue<TVariant>(ReportDefinition reportDefinition,
            CustomReportParameterDefinition reportParameter,
            IList<TVariant> variants)
        {
            // Only these three keys get module-specific handling. ProgressionParameter passes this
            // check, but no switch case matches it, so it ends at the final base call.
            if (reportParameter.ParameterKey != "ProgressionParameter" && reportParameter.ParameterKey != "RankingParameter" && reportParameter.ParameterKey != "ColorPalette")
                return base.GetModulePreparedReportParameterValue(reportDefinition, reportParameter, variants);

            object editObject = GetEditModeViewModel();
            if (editObject == null)
                return base.GetModulePreparedReportParameterValue(reportDefinition, reportParameter, variants);

            // This is an exact type comparison, so a subclass of IGRankingViewModel falls through
            // to the base implementation.
            if (editObject.GetType() == typeof(IGRankingViewModel))
            {
                IGRankingViewModel viewModel = editObject as IGRankingViewModel;

                if (viewModel == null)
                    return base.GetModulePreparedReportParameterValue(reportDefinition, reportParameter, variants);

                switch (reportParameter.ParameterKey)
                {
                    case "RankingParameter":
                        return viewModel.RankingParamViewModel.RankParameter;
                    case "ColorPalette":
                        IGRankingPlotViewModel rankingPlotViewModel = viewModel.RankingPlotViewModelBase as IGRankingPlotViewModel;
                        // Returns null instead of the base value when the plot view model is not
                        // an IGRankingPlotViewModel.
                        if (rankingPlotViewModel == null)
                            return null;
                        return rankingPlotViewModel.ColorPalette;
                }

            }

            return base.GetModulePreparedReportParameterValue(reportDefinition, reportParameter, variants);
        }

        /// <summary>
        /// Validates both arguments and resolves the logic from definition.LogicId. It then reloads
        /// the variants and processes the parameters before building the report.
        /// </summary>
        public override IReportResult ExecuteReport(ReportParameterContainer parameters, ReportDefinition definition)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }

            ReportingLogic<IList<InheritanceGiftVariant>> logic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == definition.LogicId) as ReportingLogic<IList<InheritanceGiftVariant>>;

            if (logic == null)
            {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }

            IList<InheritanceGiftVariant> variants =
                Repository.Instance.InheritanceGiftVariants.GetInheritanceGiftVariants();

            ProcessReportParameters(parameters, variants);

            return logic.BuildReport(parameters, definition, variants);
        }

        /// <summary>
        /// Uses the description of the first tax payer of the first variant, or an empty string
        /// when either is missing.
        /// </summary>
        public override string GetDefaultAddressee()
        {
            return Repository.Instance.InheritanceGiftVariants.GetInheritanceGiftVariants()
                    .FirstOrDefault()?.TaxPayers.FirstOrDefault()?.Description ?? string.Empty;
        }

        public override void WriteExchangeObject()
        {
        }

        /// <summary>
        /// Returns null when the view is gone or its DataContext is not a TaxCalculatorViewModel.
        /// GetReportFiles and report parameter preparation use this to detect ranking mode.
        /// </summary>
        private object GetEditModeViewModel()
        {
            TaxCalculator.TaxCalculatorView view;
            if (!taxCalculatorView.TryGetTarget(out view))
                return null;

            TaxCalculatorViewModel vm = view.DataContext as TaxCalculatorViewModel;
            if (vm == null)
                return null;

            // An edit view that is a FrameworkElement yields its DataContext, such as the
            // IGRankingViewModel set in GetRankingView. Otherwise the view itself is returned.
            return vm.EditViewModel is FrameworkElement element ? element.DataContext : view;
        }

        /// <summary>
        /// Creates the menu view model with a back reference to this module, and a check button
        /// bound to its ActivateModuleCommand with ActivationMode.TaxCalculator passed along.
        /// </summary>
        private Collection<DevExpress.Xpf.Bars.BarItem> CreateMenuEntries()
        {
            moduleMenuPageGroupViewModel = new ModuleMenuViewModel
            {
                Module = this
            };

            menuButton = DevExpressControlsHelper.CreateCheckBarButton(
                Icons.IconHeritage, Icons.IconHeritageSmall, Properties.Resources.MenuButtonCaption,
                moduleMenuPageGroupViewModel.ActivateModuleCommand, ActivationMode.TaxCalculator);

            return new Collection<DevExpress.Xpf.Bars.BarItem> { menuButton };
        }
    }
}

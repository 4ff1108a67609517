/*
 * Plugs a profit and capital tax calculator into the host's tax module framework: it adds a
 * checkable ribbon button to a shared legal bodies group, creates its main view on demand and
 * holds that view only weakly. When the menu view model's activation mode is RankingList, reading
 * View also starts a ranking edit mode inside that view. The report, export and addressee members
 * all read the profit capital variants from the repository singleton. Which reports and report
 * parameter values are offered depends on the view model currently in edit mode. InitializeStartup
 * must run before activation or View is read, because it creates the menu view model and button
 * those members dereference.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.Properties;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.Logic;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.ViewModels;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.Ranking.Views;
using LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View.TaxCalculator.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators;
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
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Resources;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital;
using JetBrains.Annotations;
using SelneRel.Modules.Utilities.Calculation;

using SharedMenu = LorroTia.SelneRel.Modules.TaxCalculators.SharedMenu;

namespace LorroTia.SelneRel.Modules.ProfitCapitalTaxCalculator.View
{
    /// <summary>
    /// Serves knowledge center start parameters alongside the calculator members, one per canton
    /// found in the stored variants.
    /// </summary>
    public class TaxCalculatorModule : BasicTaxCalculatorModule, IKnowledgeCenterStartParameter
    {
        private const int MODULE_PRIORITY = 50;

        private ModuleMenuViewModel moduleMenuPageGroupViewModel;

        /// <summary>
        /// Fixed value, so Id reports the same module identity on every run.
        /// </summary>
        private readonly Guid moduleId = new Guid("37A29F20-5F03-4249-A7CD-5DC83DB77E2A");

        /// <summary>
        /// Starts empty and holds the view only while something else keeps it alive. GetView
        /// recreates the view after collection. GetEditModeViewModel and
        /// PrepareToggleTreeVariantsForRanking treat a collected view as "no view".
        /// </summary>
        private readonly WeakReference<TaxCalculatorView> taxCalculatorView = new WeakReference<TaxCalculatorView>(null);

        private const string VIDEO_CATEGORY_ID = "PC";
        /// <summary>
        /// Assigned in CreateMenuEntries; its checked state follows activation and deactivation.
        /// </summary>
        private BarCheckItem menuButton;

        public override string Title => Properties.Resources.ModuleTitle;

        public override string Description => Properties.Resources.ModuleDescription;

        public override Guid Id => moduleId;

        /// <summary>
        /// Every read runs GetView, which can create the view, build a fresh ranking view, and
        /// switch the ribbon tab.
        /// </summary>
        public override object View => GetView();

        public override int LoadPriority => MODULE_PRIORITY;

        public override bool CanBeSetAsStartupModule => true;

        public override string VideoCategoryId => VIDEO_CATEGORY_ID;

        /// <summary>
        /// Yields one tax saving advice entry per canton from GetAvailableCantons, each filtered to
        /// the ProfitCapital calculator. With no variants the collection is empty.
        /// </summary>
        public ICollection<StartParams> GetAvailableStartParameters()
        {
            var startParameters = new Collection<StartParams>();

            foreach (var canton in GetAvailableCantons())
            {
                var startParameter = new StartParams
                {
                    PageCategories = PageCategoryType.TaxSavingAdvice,
                    Canton = canton,
                    FilterValues = new List<KnowledgeFilterValueBase>
                    {
                        new KnowledgeEnumFilterValue
                        {
                            Key = KnowledgeFilterType.Calculator,
                            Value = TaxCalculatorType.ProfitCapital
                        }
                    }
                };

                startParameters.Add(startParameter);
            }

            return startParameters;
        }

        public ICollection<CantonType> GetAvailableCantons()
        {
            var cantons = new Collection<CantonType>();

            // A null or empty result returns an empty collection instead of a distinct list.
            var variants = Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants();
            if (variants == null || !variants.Any())
            {
                return cantons;
            }

            // Flattens the taxpayers of all variants. A null taxpayer or null domicile list makes
            // the null-conditional chain yield null, and that taxpayer is skipped.
            foreach (var taxpayer in variants.SelectMany(v => v.TaxPayers))
            {
                var cantonType = taxpayer?.Domiciles?.Select(d => d.DomicileData.Canton);
                if (cantonType != null)
                {
                    cantons.AddRange(cantonType);
                }
            }

            // Removes repeats across taxpayers and variants: domiciles in cantons A, B and B come
            // back as A, B. The result is a new List, not the Collection built above.
            return cantons.Distinct().ToList();
        }

        public override void InitializeStartup([NotNull] TaxModuleManager moduleManager,
                                               [NotNull] IUserInterfaceInteractionHandler menuHandler)
        {
            // Base initialization runs before MenuHandler is used below.
            base.InitializeStartup(moduleManager, menuHandler);

            // Finds the shared tax calculator ribbon page and, within it, the legal bodies group,
            // each by key and caption. This module's entries are appended to that group rather
            // than to a page of its own.
            var sharedRibbonPageGroup =
                RibbonMenuHelper.GetRibbonPageGroup(MenuHandler.GetRibbonPage(SharedMenu.SharedTaxCalculatorRibbonPageCaption,
                                                                              SharedMenu.SharedTaxCalculatorRibbonPageKey),
                                                    SharedMenu.SharedTaxCalculatorLegalBodiesRibbonGroupKey,
                                                    SharedMenu.SharedTaxCalculatorLegalBodiesRibbonGroupCaption);

            // CreateMenuEntries also assigns moduleMenuPageGroupViewModel and menuButton, so those
            // fields get their values here.
            foreach (var menuEntry in CreateMenuEntries())
            {
                sharedRibbonPageGroup.ItemLinks.Add(menuEntry);
            }
        }

        public override void WriteExchangeObject()
        {
            // Only the first stored variant is written; with no variants nothing is written.
            var variant = Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants().FirstOrDefault();

            if (variant != null)
            {
                ExchangeAndDefaultValues.Instance.WriteExchangeObject(variant);
            }
        }

        public override IList<ReportArchiveDescriptor> GetReportFiles()
        {
            var result = new List<ReportArchiveDescriptor>();

            // The base archive list is read before the empty check, and the variant list is read
            // again for that check.
            var allArchives = base.GetReportFiles();
            if (!Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants().Any())
            {
                return result;
            }

            // A fresh logic instance is created only to read its id, which separates ranking
            // archives from all others.
            var rankingLogicId = new PCReportingRankingLogic().ReportingLogicId;

            object viewModel = GetEditModeViewModel();
            // The module type is a fallback that never equals PCRankingViewModel. With no
            // edit-mode view model, the non-ranking reports are returned.
            Type editModeType = typeof(TaxCalculatorModule);
            if (viewModel != null)
            {
                editModeType = viewModel.GetType();
            }

            // Exact type match. With the ranking view in edit mode only archives processed by the
            // ranking logic are offered; otherwise every archive except those is offered.
            if (editModeType == typeof(PCRankingViewModel))
            {
                return new List<ReportArchiveDescriptor>(allArchives.Where(rep => rep.ProcessingLogicId == rankingLogicId));
            }

            return new List<ReportArchiveDescriptor>(allArchives.Where(rep => rep.ProcessingLogicId != rankingLogicId));
        }

        public override ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
        {
            // The logic is looked up among the two returned by GetValidReportingLogics. An unknown
            // id, or a logic not typed for profit capital variant lists, ends in the exception
            // below.
            var logic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == reportingLogicId) as ReportingLogic<IList<ProfitCapitalVariant>>;
            if (logic == null)
            {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }

            IList<ProfitCapitalVariant> variants = Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants();

            var reportDefinition = logic.GetReportDefinition(variants, archiveId);

            // Parameters are prepared against the same variant list the definition was built from.
            PrepareReportParameters(reportDefinition, variants);

            return reportDefinition;
        }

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

            // Resolved from the definition's own LogicId, not from a separate argument.
            var logic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == definition.LogicId) as ReportingLogic<IList<ProfitCapitalVariant>>;
            if (logic == null)
            {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }

            // Variants are read again at execution time, so a report reflects the current
            // repository state rather than the state when its definition was made.
            IList<ProfitCapitalVariant> variants = Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants();

            // Parameters are processed before the build, using the same variant list passed to
            // BuildReport.
            ProcessReportParameters(parameters, variants);

            return logic.BuildReport(parameters, definition, variants);
        }

        public override string GetDefaultAddressee()
        {
            var variant = Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants().FirstOrDefault();
            if (variant == null)
            {
                // With no variants the addressee is empty.
                return string.Empty;
            }

            // Uses the first variant's enterprise and its first taxpayer; that taxpayer is null
            // when the list is empty.
            return PCLogic.GetTaxpayerDescription(variant.Enterprise, variant.TaxPayers.FirstOrDefault());
        }

        public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
        {
            // New instances on each call. These two are the only logics the report lookups above
            // can resolve.
            return new List<IReportingLogicDescriptor> { new PCReportingLogic(), new PCReportingRankingLogic() };
        }

        public override ICollection<ExportObject> GetExcelExportData()
        {
            var exportData = PCLogic.GetExportData(Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants());

            // Each export entry's key and value become one ExportObject.
            return exportData.ExportEntries.Select(p => new ExportObject(p.Key, p.Value)).ToList();
        }

        public override ICollection<string> GetExcelExportKeywords() => PCLogic.GetAvailableExportKeywords();


        protected override void OnAfterActivation()
        {
            base.OnAfterActivation();
            // Progression gets no action (null); the ranking button opens the ranking list through
            // the menu view model. The tooltip marks progression as disabled while this module is
            // active.
            menuButton.IsChecked = true;
            ProgressionRankingMenuViewModel.Instance.ActivateButtons(null, moduleMenuPageGroupViewModel.OpenRankingList);
            ProgressionRankingMenuViewModel.Instance.ProgressionTooltip = Properties.Resources.ProgressionDisabledToolTipText;
        }

        protected override void OnAfterDeactivation()
        {
            base.OnAfterDeactivation();
            // Undoes each step of OnAfterActivation: unchecks the button, deactivates the shared
            // ranking buttons and clears the tooltip.
            menuButton.IsChecked = false;
            ProgressionRankingMenuViewModel.Instance.DeactivateButtons();
            ProgressionRankingMenuViewModel.Instance.ProgressionTooltip = null;
        }

        protected override object GetModulePreparedReportParameterValue<TVariant>(ReportDefinition reportDefinition,
                                                                                  CustomReportParameterDefinition reportParameter,
                                                                                  IList<TVariant> variants)
        {
            // Only three parameter keys are handled here; every other key goes straight to the
            // base implementation.
            if (reportParameter.ParameterKey != "ProgressionParameter" && reportParameter.ParameterKey != "RankingParameter" &&
                reportParameter.ParameterKey != "ColorPalette")
            {
                return base.GetModulePreparedReportParameterValue(reportDefinition, reportParameter, variants);
            }

            var editModeViewModel = GetEditModeViewModel();
            if (editModeViewModel == null)
            {
                return base.GetModulePreparedReportParameterValue(reportDefinition, reportParameter, variants);
            }

            // Exact type comparison. Another edit-mode view model, or the view itself returned by
            // GetEditModeViewModel, falls through to the base call.
            if (editModeViewModel.GetType() == typeof(PCRankingViewModel))
            {
                var viewModel = editModeViewModel as PCRankingViewModel;
                if (viewModel == null)
                {
                    return base.GetModulePreparedReportParameterValue(reportDefinition, reportParameter, variants);
                }

                // "ProgressionParameter" has no case here and also falls through to the base call.
                switch (reportParameter.ParameterKey)
                {
                    case "RankingParameter":
                        return viewModel.RankingParamViewModel.RankParameter;
                    case "ColorPalette":
                        var vm = viewModel.RankingPlotViewModelBase as PCRankingPlotViewModel;
                        // A plot view model of another type gives null for the palette rather than
                        // the base value.
                        if (vm == null)
                        {
                            return null;
                        }

                        return vm.ColorPalette;
                }
            }

            return base.GetModulePreparedReportParameterValue(reportDefinition, reportParameter, variants);
        }

        /// <summary>
        /// Returns null when the view has been collected or its DataContext is not a
        /// TaxCalculatorViewModel. When the edit view is a FrameworkElement, returns that element's
        /// DataContext, for example the PCRankingViewModel behind a RankingView. Otherwise returns
        /// the view itself.
        /// </summary>
        [CanBeNull]
        private object GetEditModeViewModel()
        {
            if (!this.taxCalculatorView.TryGetTarget(out TaxCalculatorView taxCalculatorView))
            {
                return null;
            }

            if (!(taxCalculatorView.DataContext is TaxCalculatorViewModel taxCalculatorViewModel))
            {
                return null;
            }

            if (taxCalculatorViewModel.EditViewModel is FrameworkElement FrameworkElementEditViewModel)
            {
                return FrameworkElementEditViewModel.DataContext;
            }
            return taxCalculatorView;
        }

        private Collection<BarItem> CreateMenuEntries()
        {
            // The menu view model gets this module as its Module. Calling this method again
            // replaces both fields.
            this.moduleMenuPageGroupViewModel = new ModuleMenuViewModel { Module = this };

            // The button runs the menu view model's activate command in TaxCalculator mode.
            this.menuButton = DevExpressControlsHelper.CreateCheckBarButton(Icons.IconLegalBodyGain,
                                                                                  Icons.IconLegalBodyGainSmall,
                                                                                  Properties.Resources.MenuButtonCaption,
                                                                                  this.moduleMenuPageGroupViewModel.ActivateModuleCommand, ActivationMode.TaxCalculator);

            return new Collection<BarItem> { this.menuButton };
        }

        [NotNull]
        private TaxCalculatorView GetView()
        {
            // Recreates the view if the weak target was collected and stores the new instance as
            // the target.
            if (!this.taxCalculatorView.TryGetTarget(out TaxCalculatorView taxCalculatorView))
            {
                taxCalculatorView = new TaxCalculatorView();
                this.taxCalculatorView.SetTarget(taxCalculatorView);
            }

            // Ranking edit mode starts only if the view already has a TaxCalculatorViewModel as
            // DataContext. In RankingList mode, each read builds a new RankingView.
            if (taxCalculatorView.DataContext is TaxCalculatorViewModel taxCalculatorViewModel)
            {
                if (this.moduleMenuPageGroupViewModel.ActivationMode == ActivationMode.RankingList)
                {
                    RankingView rankingView = GetRankingView();
                    taxCalculatorViewModel.StartCommonEditMode(rankingView, Properties.Resources.EditViewTitleRanking, LayoutMode.Ranking, false);
                }
            }

            // Selects the shared ribbon tab on every view request, not just the first.
            ActivateRibbonPageTab();

            return taxCalculatorView;
        }

        [NotNull]
        private RankingView GetRankingView()
        {
            // Requires at least one stored variant with a taxpayer that has a domicile. Otherwise
            // the variant is null or First throws.
            var variant                       = GetCurrentVariant();
           
            // The first taxpayer's first domicile supplies the initial canton and domicile id of
            // the ranking parameter.
            var domicile = variant.TaxPayers.First().Domiciles.First();

            var rankingParameter = new PCRankingParameter
            {
                Cantons = new Collection<CantonType> { domicile.DomicileData.Canton }, DomicileId = domicile.Id, Variant = variant
            };

            // A single messenger is passed to the detail, options, settings and data table view
            // models.
            var messenger   = new Messenger();
            var rankingLogic = new RankingLogic(rankingParameter);
            // All ranking view models are created while the delayed-recalculation scope from the
            // logic is open; the scope is disposed as the view is returned.
            using (rankingLogic.RecalculateDelayed())
            {
                var detailView = new PCRankingParamDetailView { DataContext = new PCRankingParamDetailViewModel(rankingParameter, messenger, rankingLogic) };
                var options = new PCParamViewModel(PrepareToggleTreeVariantsForRanking(), detailView, messenger, rankingParameter, rankingLogic);
                // Runs after the options view model and before the settings view model is created.
                TemporarySavedRankingData.Instance.SetRankingRegionToAllOfSwitzerlandIfNone();
                var settings = new RankingSettingsViewModel<PCRankingResult, PCRankingRowResult>(rankingParameter, rankingLogic, messenger);
                var dataTable = new PCRankingDataTableViewModel(messenger);
                var plot = new PCRankingPlotViewModel();

                var viewModel = new PCRankingViewModel(rankingLogic, dataTable, options, settings, plot);
                return new RankingView { DataContext = viewModel };
            }
        }

        /// <summary>
        /// Mirrors the current view model's variant, taxpayer and domicile tree as toggle-tree
        /// nodes. The list is empty when the view is gone or has no TaxCalculatorViewModel. The
        /// nodes carry the view models' own variant objects, not the clone used for the ranking
        /// parameter.
        /// </summary>
        private List<ToggleTreeVariant<ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile>> PrepareToggleTreeVariantsForRanking()
        {
            var variants = new List<ToggleTreeVariant<ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile>>();

            if (this.taxCalculatorView.TryGetTarget(out TaxCalculatorView taxCalculatorView))
            {
                if (taxCalculatorView.DataContext is TaxCalculatorViewModel taxCalculatorViewModel)
                {
                    foreach (var profitCapitalVariantViewModel in taxCalculatorViewModel.Variants)
                    {
                        var variant = new ToggleTreeVariant<ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile>(
                            profitCapitalVariantViewModel.Variant, profitCapitalVariantViewModel.Description);

                        // The explicit element type in foreach casts each entry and throws if an
                        // entry is not a TaxPayerViewModel.
                        foreach (TaxPayerViewModel taxPayerViewModel in profitCapitalVariantViewModel.TaxPayerCollection)
                        {
                            var taxPayer = new ToggleTreeTaxPayer<ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile>(taxPayerViewModel.TaxPayer.Id,
                                taxPayerViewModel.Description);

                            foreach (var domicileViewModel in taxPayerViewModel.DomicileCollection)
                            {
                                // Each domicile node also carries its variant and taxpayer, so it
                                // can be resolved on its own.
                                var domicile = new ToggleTreeDomicile<ProfitCapitalVariant, ProfitCapitalTaxPayer, ProfitCapitalDomicile>(
                                    profitCapitalVariantViewModel.Variant, taxPayerViewModel.TaxPayer, domicileViewModel.Domicile,
                                    domicileViewModel.DomicileName);

                                taxPayer.Domiciles.Add(domicile);
                            }

                            variant.TaxPayers.Add(taxPayer);
                        }

                        variants.Add(variant);
                    }
                }
            }

            return variants;
        }

        /// <summary>
        /// Returns a clone of the first stored variant rather than the stored instance, or null
        /// when there are none.
        /// </summary>
        private ProfitCapitalVariant GetCurrentVariant()
        {
            var variant = Repository.Instance.LegalBodyVariants.GetProfitCapitalVariants().FirstOrDefault();
            if (variant == null)
            {
                return null;
            }

            return variant.Clone();
        }

        /// <summary>
        /// Uses the same shared page key that InitializeStartup used to find the ribbon page.
        /// </summary>
        private void ActivateRibbonPageTab() => MenuHandler.ActivateRibbonPageTab(SharedMenu.SharedTaxCalculatorRibbonPageKey);
    }
}

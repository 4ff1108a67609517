/*
 * Lets the host application use a capital-payment tax calculator. The module adds a checkable
 * ribbon button, hands out a calculator view that is built on demand, and serves reports, Excel
 * export data and knowledge-center start parameters, all taken from the variants in
 * Repository.Instance.ProvidenceCapitalVariants. The view is held only through a weak reference,
 * so each lookup of the view, its TaxCalculatorViewModel or the active edit view model either
 * rebuilds it or yields null. A ModuleMenuViewModel records the activation mode, and GetView reads
 * it to open the plain calculator, the progression edit mode or the ranking edit mode. Reporting
 * filters archives and fills parameters by the edit view model currently showing, and
 * InitializeStartup must run before activation or view requests, because those use the menu item
 * and menu view model it creates.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.Progression;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.ProvidenceCapital.View.TaxCalculator.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.View;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Helper;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.View;
using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Resources;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital;
using SelneRel.Modules.Utilities.Calculation;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View
{
    /// <summary>
    /// Besides the calculator module behaviour, implements IKnowledgeCenterStartParameter so the
    /// knowledge center can offer one entry for each canton used by the stored variants.
    /// </summary>
    public class ProvidenceCapitalModule : 
        BasicTaxCalculatorModule,
        IKnowledgeCenterStartParameter
    {
        /// <summary>
        /// Returned unchanged by Id, so every instance of the module reports the same identifier.
        /// </summary>
        private readonly Guid moduleId = new Guid("BAA033D0-B5B5-476C-94A4-EEC99DB7224F");
        /// <summary>
        /// Starts empty. GetView fills it on demand, and every other method treats a collected or
        /// never-created view as having no data, returning null or an empty list.
        /// </summary>
        private readonly WeakReference<TaxCalculatorView> taxCalculatorView = new WeakReference<TaxCalculatorView>(null);
        private const int MODULE_PRIORITY = 40;
        private const string VIDEO_CATEGORY_ID = "PCC";

        /// <summary>
        /// Set only in CreateMenuEntries, which InitializeStartup calls. GetView, OnAfterActivation
        /// and OnAfterDeactivation dereference it or the menu item, so it must exist before the
        /// view is read or the module is activated.
        /// </summary>
        private ModuleMenuViewModel moduleMenuViewModel;
        /// <summary>
        /// The module's ribbon check button. OnAfterActivation checks it and OnAfterDeactivation
        /// unchecks it.
        /// </summary>
        private BarCheckItem menuItem;

        public override string Title => Properties.Resources.ModuleTitle;

        public override string Description => Properties.Resources.ModuleDescription;

        public override Guid Id => this.moduleId;

        /// <summary>
        /// Each read calls GetView, which may create the view, may start a ranking or progression
        /// edit mode and activates the ribbon tab, so reading this property has side effects.
        /// </summary>
        public override object View => this.GetView();

        /// <summary>
        /// Gets a value indicating the priority of loading the module.
        /// </summary>
        public override int LoadPriority => MODULE_PRIORITY;

        /// <summary>
        /// Gets a value indicating whether the module can be set as the startup module
        /// </summary>
        public override bool CanBeSetAsStartupModule => true;

        public override string VideoCategoryId => VIDEO_CATEGORY_ID;


        /// <summary>
        /// Gets the available start params.
        /// </summary>
        /// <returns>The available start params.</returns>
        public ICollection<StartParams> GetAvailableStartParameters()
        {
            // Builds one start entry for each distinct canton, in the order GetAvailableCantons
            // returns them. For example, stored variants whose taxpayers touch two cantons give
            // two entries, and no variants give an empty collection.
            var startParamsList = new Collection<StartParams>();
            var cantons = this.GetAvailableCantons();

            foreach (var canton in cantons)
            {
                // Each entry opens the knowledge pages for its canton, filtered by the Calculator
                // key to the ProvidenceCapital calculator type.
                var startParams = new StartParams
                {
                    PageCategories = PageCategoryType.Knowledge,
                    Canton = canton,
                    FilterValues = new List<KnowledgeFilterValueBase>()
                    {
                        new KnowledgeEnumFilterValue
                        {
                            Key = KnowledgeFilterType.Calculator,
                            Value = TaxCalculatorType.ProvidenceCapital
                        }
                    }
                };

                startParamsList.Add(startParams);
            }

            return startParamsList;
        }

        /// <summary>
        /// Gathers every canton referenced by the leading and the second taxpayer of each stored
        /// variant. That includes each domicile's canton plus every tax-at-source canton that has a
        /// value. Duplicates are removed only at the end.
        /// </summary>
        private List<CantonType> GetAvailableCantons()
        {
            var cantons = new Collection<CantonType>();
            // Reads all stored variants once, and both taxpayer loops below use this same list.
            var variants = Repository.Instance.ProvidenceCapitalVariants.GetProvidencecapitalVariants();

            foreach (var taxPayer in variants
                .Where(v => v.TaxPayerLeading != null)
                .Select(v => v.TaxPayerLeading)
                .ToList())
            {
                // The null-conditional means a taxpayer with a null Domiciles list adds nothing
                // here instead of throwing.
                var domicileCantons = taxPayer.Domiciles?.Select(d => d.DomicileData.Canton);
                if (domicileCantons != null)
                {
                    cantons.AddRange(domicileCantons);
                }

                // TaxAtSourceCanton is nullable, and only filled values are added. A domicile
                // without one therefore contributes just its domicile canton.
                var taxpayCantons = taxPayer.Domiciles?.Select(d => d.TaxAtSourceCanton).ToList();

                if (taxpayCantons != null)
                {
                    foreach (var canton in taxpayCantons)
                    {
                        if (canton.HasValue)
                        {
                            cantons.Add(canton.Value);
                        }
                    }
                }
            }

            // Repeats the same collection for second taxpayers, which only variants with two
            // taxpayers have.
            foreach (var taxPayer in variants
                .Where(v => v.TaxPayerSecond != null)
                .Select(v => v.TaxPayerSecond)
                .ToList())
            {
                var domicileCantons = taxPayer.Domiciles?.Select(d => d.DomicileData.Canton);
                if (domicileCantons != null)
                {
                    cantons.AddRange(domicileCantons);
                }

                var taxpayCantons = taxPayer.Domiciles?.Select(d => d.TaxAtSourceCanton).ToList();

                if (taxpayCantons != null)
                {
                    foreach (var canton in taxpayCantons)
                    {
                        if (canton.HasValue)
                        {
                            cantons.Add(canton.Value);
                        }
                    }
                }
            }

            // Distinct keeps the first occurrence of each value in order. For example, collected
            // cantons [X, X, Y, X] become [X, Y].
            return cantons.Distinct().ToList();
        }

        /// <inheritdoc />
        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            // Base initialisation runs first, and the ribbon lookup below then goes through
            // base.MenuHandler.
            base.InitializeStartup(moduleManager, menuHandler);

            // Finds the shared tax calculator ribbon page and, within it, the individuals group,
            // both by key and caption. The module's button is added there.
            var ribbonPageGroup = RibbonMenuHelper.GetRibbonPageGroup(
                base.MenuHandler.GetRibbonPage(
                SharedMenu.SharedTaxCalculatorRibbonPageCaption,
                SharedMenu.SharedTaxCalculatorRibbonPageKey),
                SharedMenu.SharedTaxCalculatorIndividualsRibbonGroupKey,
                SharedMenu.SharedTaxCalculatorIndividualsRibbonGroupCaption);

            // Creating the entries also assigns moduleMenuViewModel and menuItem, which the
            // activation hooks and GetView rely on.
            var menuItems = this.CreateMenuEntries();
            foreach (var item in menuItems)
            {
                ribbonPageGroup.ItemLinks.Add(item);
            }
        }

        public override void WriteExchangeObject()
        {
            // Only the first stored variant is written to the exchange object. With no variants,
            // nothing is written.
            var variant = Repository.Instance.ProvidenceCapitalVariants.GetProvidencecapitalVariants().FirstOrDefault();
            if (variant != null)
            {
                ExchangeAndDefaultValues.Instance.WriteExchangeObject(variant);
            }
        }

        /// <summary>
        /// The offered archives depend on the edit mode currently showing. A ranking view model
        /// gives only ranking archives, a progression view model only progression archives, and any
        /// other state only the archives that belong to neither. With no stored variants the result
        /// is empty whatever the mode.
        /// </summary>
        public override IList<ReportArchiveDescriptor> GetReportFiles()
        {
            var reportArchives = new List<ReportArchiveDescriptor>();
            var archives = base.GetReportFiles();
            var variants = Repository.Instance.ProvidenceCapitalVariants.GetProvidencecapitalVariants();
            if (!variants.Any())
            {
                return reportArchives;
            }

            // The two logic instances are created only to read their ids, which are matched
            // against each archive's ProcessingLogicId.
            Guid progressionLogicId = new PrCReportingProgressionLogic().ReportingLogicId;
            Guid rankingLogicId = new ProvidenceCapitalReportingRankingLogic().ReportingLogicId;

            object viewModel = this.GetEditModeViewModel();
            // With no edit view model, this default type matches neither branch below, so the
            // plain calculator archives are chosen.
            Type editModeType = typeof(TaxCalculatorViewModel);
            if (viewModel != null)
            {
                editModeType = viewModel.GetType();
            }

            // The comparison is on the exact runtime type, so a subclass of either view model
            // would fall into the else branch.
            if (editModeType == typeof(ProvidenceCapitalViewModel))
            {
                reportArchives = new List<ReportArchiveDescriptor>(archives.Where(rep => rep.ProcessingLogicId == rankingLogicId));
            }
            else if (editModeType == typeof(ProgressionViewModel))
            {
                reportArchives = new List<ReportArchiveDescriptor>(archives.Where(rep => rep.ProcessingLogicId == progressionLogicId));
            }
            else
            {
                // For example, archives whose logic ids are ranking, progression and a third logic
                // leave only the third here.
                reportArchives = new List<ReportArchiveDescriptor>(archives.Where(rep => rep.ProcessingLogicId != progressionLogicId && rep.ProcessingLogicId != rankingLogicId));
            }

            return reportArchives;
        }

        public override ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
        {
            // Looks up the logic by id among the three from GetValidReportingLogics.
            // SingleOrDefault yields null for an unknown id, and the cast yields null for a logic
            // not typed on a list of ProvidenceCapitalVariant; both cases lead to the exception
            // below.
            var logic = this.GetValidReportingLogics()
                            .SingleOrDefault(log => log.ReportingLogicId == reportingLogicId)
                            as ReportingLogic<IList<ProvidenceCapitalVariant>>;

            if (logic == null)
            {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }

            IList<ProvidenceCapitalVariant> variants = Repository.Instance.ProvidenceCapitalVariants.GetProvidencecapitalVariants();
            // The definition is built from all stored variants, and the same list is then passed
            // on so module-prepared parameter values are filled in.
            var reportDefinition = logic.GetReportDefinition(variants, archiveId);
            this.PrepareReportParameters(reportDefinition, variants);
            return reportDefinition;
        }

        protected override object GetModulePreparedReportParameterValue<TVariant>(
            ReportDefinition reportDefinition,
            CustomReportParameterDefinition parameter,
            IList<TVariant> variants)
        {
            // Only these three keys are taken from the edit mode. Every other key goes straight to
            // the base implementation at the end.
            if (parameter.ParameterKey == "ProgressionParameter" || 
                parameter.ParameterKey == "RankingParameter" ||
                parameter.ParameterKey == "ColorPalette")
            {
                // With no live view or no calculator view model there is nothing to read from, so
                // the base value is used.
                var editViewModel = this.GetEditModeViewModel();
                if (editViewModel == null)
                {
                    return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
                }

                Type modelType = editViewModel.GetType();
                if (modelType == typeof(ProgressionViewModel))
                {
                    var progressionViewModel = editViewModel as ProgressionViewModel;
                    if (progressionViewModel == null)
                    {
                        return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
                    }

                    // In progression mode RankingParameter matches no case and falls through to
                    // the base call at the end of the method.
                    switch (parameter.ParameterKey)
                    {
                        case "ProgressionParameter":
                            return progressionViewModel.GetProgressionParameter();
                        case "ColorPalette":
                            return progressionViewModel.ColorPalette;
                    }
                }
                else if (modelType == typeof(ProvidenceCapitalViewModel))
                {
                    var rankingViewModel = editViewModel as ProvidenceCapitalViewModel;
                    if (rankingViewModel == null)
                    {
                        return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
                    }

                    // In ranking mode ProgressionParameter likewise matches no case and falls
                    // through to the base call.
                    switch (parameter.ParameterKey)
                    {
                        case "RankingParameter":
                            return rankingViewModel.RankingParamViewModel.RankParameter;
                        case "ColorPalette":
                            // The palette comes from the plot view model only when it is a
                            // ProvidenceCapitalPlotViewModel. Otherwise null is returned, not the
                            // base value.
                            var model = rankingViewModel.RankingPlotViewModelBase as ProvidenceCapitalPlotViewModel;
                            return model?.ColorPalette;
                    }
                }
            }

            return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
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

            // Resolves the logic from the definition's LogicId, with the same lookup and failure
            // rules as GetReportDefintion.
            var logic = this.GetValidReportingLogics()
                            .SingleOrDefault(log => log.ReportingLogicId == definition.LogicId)
                            as ReportingLogic<IList<ProvidenceCapitalVariant>>;

            if (logic == null)
            {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }

            IList<ProvidenceCapitalVariant> variants = Repository.Instance.ProvidenceCapitalVariants.GetProvidencecapitalVariants();
            // Parameters are processed against the same variant list that BuildReport then
            // receives, so both steps see the same variants.
            this.ProcessReportParameters(parameters, variants);
            return logic.BuildReport(parameters, definition, variants);
        }

        /// <summary>
        /// Builds the addressee from the first stored variant, or returns an empty string when
        /// there is none. The family description is preferred.
        /// </summary>
        public override string GetDefaultAddressee()
        {
            var variant = Repository.Instance.ProvidenceCapitalVariants.GetProvidencecapitalVariants().FirstOrDefault();

            if (variant == null)
            {
                return string.Empty;
            }

            var family = variant.Family;
            string addressName = family?.GenerateFamilyDescription(true);

            if (string.IsNullOrWhiteSpace(addressName))
            {
                // When the family description is blank, the leading and second descriptions are
                // joined through the union format resource if the second taxpayer has a
                // description. For example, leading "A" with no second taxpayer gives just "A".
                addressName = variant.TaxPayerSecond?.Description != null ? string.Format(CultureInfo.CurrentCulture, Properties.Resources.ViewTaxPayerUnionDescriptionText, variant.TaxPayerLeading.Description, variant.TaxPayerSecond?.Description) : variant.TaxPayerLeading.Description;
            }

            return addressName;
        }

        public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
        {
            // A fresh list on each call. These three logics are the only ones whose ids
            // GetReportDefintion and ExecuteReport accept.
            return new List<IReportingLogicDescriptor>
            {
                new ProvidenceCapitalReportingLogic(),
                new PrCReportingProgressionLogic(),
                new ProvidenceCapitalReportingRankingLogic()
            };
        }

        public override ICollection<ExportObject> GetExcelExportData()
        {
            // Each key/value export entry computed over all stored variants becomes one
            // ExportObject, keeping the entries' order.
            return ProvidenceCapitalLogic.GetExportData(Repository.Instance.ProvidenceCapitalVariants.GetProvidencecapitalVariants())
                .ExportEntries
                .Select(p => new ExportObject(p.Key, p.Value))
                .ToList();
        }

        public override ICollection<string> GetExcelExportKeywords()
        {
            return ProvidenceCapitalLogic.GetAvailableExportKeywords();
        }

        protected override void OnAfterActivation()
        {
            base.OnAfterActivation();
            this.menuItem.IsChecked = true;
            // Gives the shared progression and ranking menu this module's open commands, so those
            // buttons act for this module while it is active. Deactivation clears them again.
            ProgressionRankingMenuViewModel.Instance.ActivateButtons(this.moduleMenuViewModel.OpenProgressionView, this.moduleMenuViewModel.OpenRankingList);
        }

        protected override void OnAfterDeactivation()
        {
            base.OnAfterDeactivation();
            this.menuItem.IsChecked = false;
            ProgressionRankingMenuViewModel.Instance.DeactivateButtons();
        }

        private TaxCalculatorView GetView()
        {
            // Reuses the view while the weak reference still holds it. Otherwise a new view is
            // created and stored, which also means earlier edit-mode state is gone.
            if (!this.taxCalculatorView.TryGetTarget(out TaxCalculatorView view))
            {
                view = new TaxCalculatorView();
                this.taxCalculatorView.SetTarget(view);
            }

            var viewModel = view.DataContext as TaxCalculatorViewModel;

            if (viewModel != null)
            {
                // The mode recorded by the menu view model decides whether a ranking or
                // progression edit mode opens inside the calculator. Any other mode returns the
                // view unchanged.
                if (this.moduleMenuViewModel.ActivationMode == ActivationMode.RankingList)
                {
                    // The ranking and progression views are rebuilt on every call from the current
                    // first variant, so reading View again in such a mode starts a fresh edit
                    // mode.
                    var rankingView = this.GetRankingView();
                    viewModel.StartCommonEditMode(rankingView, Properties.Resources.EditModeTitleRanking, LayoutMode.AdditionalData, false);
                }
                else if (this.moduleMenuViewModel.ActivationMode == ActivationMode.Progression)
                {
                    ProgressionView progressionView = this.GetProgressionView();
                    viewModel.StartCommonEditMode(progressionView, Properties.Resources.EditModeTitleProgression, LayoutMode.AdditionalData, false);
                }
            }

            // Runs in every case, so requesting the view always brings the shared tax calculator
            // tab forward.
            this.ActivateRibbonPageTab();
            return view;
        }

        /// <summary>
        /// Returns the DataContext of the edit view when it is a FrameworkElement, and null when
        /// there is no live view or no TaxCalculatorViewModel. Otherwise it returns the view
        /// itself. Callers compare the result's type against the two edit view models, so the view
        /// itself selects the default reports and parameters.
        /// </summary>
        private object GetEditModeViewModel()
        {
            if (!this.taxCalculatorView.TryGetTarget(out TaxCalculatorView view))
            {
                return null;
            }

            var viewModel = view.DataContext as TaxCalculatorViewModel;

            if (viewModel == null)
            {
                return null;
            }

            var element = viewModel.EditViewModel as FrameworkElement;
            if (element != null)
            {
                return element.DataContext;
            }

            return view;
        }

        /// <summary>
        /// Creates the menu items for this module
        /// </summary>
        /// <returns>The list of menu items</returns>
        private Collection<BarItem> CreateMenuEntries()
        {
            // Holding the module lets the menu view model's ActivateModuleCommand activate this
            // module and record the chosen ActivationMode.
            this.moduleMenuViewModel = new ModuleMenuViewModel
            {
                Module = this
            };

            // The button is created with ActivationMode.TaxCalculator. That is the plain
            // calculator mode, as opposed to the Progression and RankingList modes that GetView
            // turns into edit modes.
            this.menuItem = DevExpressControlsHelper.CreateCheckBarButton(
                Icons.IconProvidenceCapital,
                Icons.IconProvidenceCapitalSmall,
                Properties.Resources.MenuButtonCaption,
                this.moduleMenuViewModel.ActivateModuleCommand,
                ActivationMode.TaxCalculator);

            var items = new Collection<BarItem>
            {
                this.menuItem
            };

            return items;
        }

        private ProvidenceCapitalVariant GetCurrentVariant()
        {
            // Yields null when the view was collected or never created, when its DataContext is
            // not a TaxCalculatorViewModel, or when there are no variants. Otherwise it returns
            // Clone() of the first variant.
            if (this.taxCalculatorView.TryGetTarget(out var view) &&
                view.DataContext is TaxCalculatorViewModel viewModel)
            {
                var currentVariant = viewModel.Variants.FirstOrDefault();

                if (currentVariant != null)
                {
                    return currentVariant.Variant.Clone();
                }
            }
            
            return null;
        }

        private void ActivateRibbonPageTab()
        {
            base.MenuHandler.ActivateRibbonPageTab(SharedMenu.SharedTaxCalculatorRibbonPageKey);
        }

        #region Progression and Ranking

        /// <summary>
        /// Chooses the progression tax type from the first domicile of the current variant's
        /// leading taxpayer. A domicile taxed at source selects ProvidenceCapitalAtSource, and any
        /// other selects ProvidenceCapital.
        /// </summary>
        private ProgressionView GetProgressionView()
        {
            // The tree covers every variant shown in the calculator, not only the current one.
            var toggleTreeVariants = this.PrepareToggleTreeVariantsForProgression();
            var progressionParameter = new ProgressionParameter();

            var taxpayerDomicile = this.GetCurrentVariant().TaxPayerLeading.Domiciles.First();

            progressionParameter.TaxType = taxpayerDomicile.TaxAtSource
                ? ProgressionTaxType.ProvidenceCapitalAtSource
                : ProgressionTaxType.ProvidenceCapital;

            // The same parameter object is passed to both the logic and the view model, so they
            // work on one shared instance.
            var progressionViewModel = new ProgressionViewModel(
                new ProgressionLogic(progressionParameter),
                progressionParameter,
                toggleTreeVariants);

            var progressionView = new ProgressionView
            {
                DataContext = progressionViewModel
            };

            return progressionView;
        }

        private RankingView GetRankingView()
        {
            // The ranking starts from the first domicile of the current variant's leading
            // taxpayer.
            var currentVariant = this.GetCurrentVariant();
            var domicile = currentVariant.TaxPayerLeading.Domiciles.First();
            // One Messenger instance is shared by the detail, settings, result and data table view
            // models so they can exchange messages with each other.
            Messenger messenger = new Messenger();
            // A domicile taxed at source uses its tax-at-source canton, and GetValueOrDefault
            // gives default(CantonType) when that canton is unset. Any other domicile uses its
            // domicile canton.
            var cantonType = domicile.TaxAtSource ? domicile.TaxAtSourceCanton.GetValueOrDefault() : domicile.DomicileData.Canton;

            var rankingParameter = new ProvidenceCapitalRankingParameter()
            {
                Cantons = new Collection<CantonType> { cantonType },
                Variant = currentVariant,
                DomicileId = domicile.Id
            };

            var rankingLogic = new RankingLogic(rankingParameter);

            // All view models are wired up inside the scope returned by RecalculateDelayed, and
            // that scope is disposed when the view is returned.
            using (rankingLogic.RecalculateDelayed())
            {
                var toggleTreeVariants = this.PrepareToggleTreeVariantsForRanking();

                var rankingParamView = new ProvidenceCapitalParamDetailView
                {
                    DataContext = new ProvidenceCapitalParamDetailViewModel(rankingParameter, messenger, rankingLogic)
                };

                 var rankingSettingsViewModel = new ProvidenceCapitalParamViewModel(toggleTreeVariants, rankingParamView, rankingParameter, messenger, rankingLogic);

                TemporarySavedRankingData.Instance.SetRankingRegionToAllOfSwitzerlandIfNone();

                var rankingResultViewModel = new RankingSettingsViewModel<ProvidenceCapitalRankingResult, ProvidenceCapitalRankingRowResult>(
                    rankingParameter,
                    rankingLogic,
                    messenger);

                var rankingDataTableViewModel = new ProvidenceCapitalRankingDataTableViewModel(messenger);

                var rankingPlotViewModel = new ProvidenceCapitalPlotViewModel();

                var rankingViewModel = new ProvidenceCapitalViewModel(
                    rankingLogic,
                    rankingDataTableViewModel,
                    rankingSettingsViewModel,
                    rankingResultViewModel,
                    rankingPlotViewModel);

                var rankingView = new RankingView
                {
                    DataContext = rankingViewModel
                };

                return rankingView;
            }
        }

        /// <summary>
        /// Copies the calculator's variants into a progression tree of variant, taxpayer and
        /// domicile nodes, holding the field values the progression needs. With no live view or no
        /// calculator view model the list is empty.
        /// </summary>
        private List<ToggleTreeVariant> PrepareToggleTreeVariantsForProgression()
        {
            var variants = new List<ToggleTreeVariant>();

            if (this.taxCalculatorView.TryGetTarget(out var view))
            {
                if (view.DataContext is TaxCalculatorViewModel viewModel)
                {
                    foreach (var variant in viewModel.Variants)
                    {
                        int? idSecondTaxpayer = null;

                        if (variant.Variant.TaxPayerSecond != null)
                        {
                            idSecondTaxpayer = variant.Variant.TaxPayerSecond.Id;
                        }

                        var toggleTreeVariant = new ToggleTreeVariant(
                            variant.Variant.Id,
                            variant.Description,
                            variant.Variant.TaxPayerLeading.Id,
                            idSecondTaxpayer);

                        foreach (var taxpayer in variant.TaxPayers)
                        {
                            var toggleTreeTaxpayer = new ToggleTreeTaxPayer(taxpayer.TaxPayer.Id, taxpayer.Description);
                            foreach (var domicile in taxpayer.Domiciles)
                            {
                                // A domicile taxed at source takes its selected tax-at-source
                                // canton, falling back to the selected canton when that is null.
                                // Parishes that are not selected become empty strings, and missing
                                // tariffs become their default values.
                                var toggleTreeDomicile = new LorroTia.SelneRel.Modules.ProvidenceCapital.View.Progression.ToggleTreeDomicileProvidenceCapital(
                                    domicile.Domicile.Id,
                                    domicile.Year,
                                    variant.Partnership,
                                    domicile.Tariff.GetValueOrDefault(),
                                    domicile.TariffFederation.GetValueOrDefault(),
                                    taxpayer.DenominationLeading,
                                    taxpayer.DenominationSecond,
                                    taxpayer.TaxPayer.AssignedPersons,
                                    domicile.ChildrenCount,
                                    domicile.IsTaxAtSource ? domicile.SelectedTaxAtSourceCanton ?? domicile.SelectedCanton : domicile.SelectedCanton,
                                    domicile.SelectedMunicipality,
                                    domicile.SelectedParishLeading == null ? string.Empty : domicile.SelectedParishLeading.DisplayMember,
                                    domicile.SelectedParishSecond == null ? string.Empty : domicile.SelectedParishSecond.DisplayMember,
                                    domicile.AgeLeading,
                                    domicile.AgeSecond,
                                    taxpayer.GenderLeading,
                                    taxpayer.GenderSecond,
                                    domicile.IsTaxAtSource);

                                toggleTreeTaxpayer.Domiciles.Add(toggleTreeDomicile);
                            }

                            toggleTreeVariant.TaxPayers.Add(toggleTreeTaxpayer);
                        }

                        variants.Add(toggleTreeVariant);
                    }
                }
            }

            return variants;
        }

        /// <summary>
        /// Builds the same variant, taxpayer and domicile shape as the progression tree, but each
        /// node holds the variant, taxpayer and domicile objects themselves rather than copied
        /// fields.
        /// </summary>
        private List<LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree.ToggleTreeVariant<ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer, ProvidenceCapitalDomicile>> PrepareToggleTreeVariantsForRanking()
        {
            var variants = new List<LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree.ToggleTreeVariant<ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer, ProvidenceCapitalDomicile>>();

            if (this.taxCalculatorView.TryGetTarget(out var view))
            {
                if (view.DataContext is TaxCalculatorViewModel viewModel)
                {
                    foreach (var variant in viewModel.Variants)
                    {
                        var toggleTreeVariant = new LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree.ToggleTreeVariant<ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer, ProvidenceCapitalDomicile>(
                            variant.Variant,
                            variant.Description);

                        foreach (var taxpayer in variant.TaxPayers)
                        {
                            var toggleTreeTaxpayer = new LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree.ToggleTreeTaxPayer<ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer, ProvidenceCapitalDomicile>(taxpayer.TaxPayer.Id, taxpayer.Description);
                            foreach (var domicile in taxpayer.Domiciles)
                            {
                                var toggleTreeDomicile = new LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree.ToggleTreeDomicile<ProvidenceCapitalVariant, ProvidenceCapitalTaxPayer, ProvidenceCapitalDomicile>(variant.Variant, taxpayer.TaxPayer, domicile.Domicile, domicile.DomicileName);
                                toggleTreeTaxpayer.Domiciles.Add(toggleTreeDomicile);
                            }

                            toggleTreeVariant.TaxPayers.Add(toggleTreeTaxpayer);
                        }

                        variants.Add(toggleTreeVariant);
                    }
                }
            }

            return variants;
        }

        /// <summary>
        /// Returns the edit view's DataContext when it is a ViewModelBase and reports its exact
        /// type through the two flags. With no live view, no edit view model, or an edit view that
        /// is not a FrameworkElement, both flags stay false and null is returned.
        /// </summary>
        private LorroTia.EvriVia.WpfControls.ViewModel.ViewModelBase TryGetReportingType(out bool isRanking, out bool isProgression)
        {
            isRanking = false;
            isProgression = false;
            LorroTia.EvriVia.WpfControls.ViewModel.ViewModelBase viewModel = null;

            if (this.taxCalculatorView.TryGetTarget(out var view))
            {
                if (view.DataContext is TaxCalculatorViewModel taxCalculatorViewModel
                    && taxCalculatorViewModel.EditViewModel != null)
                {
                    if (taxCalculatorViewModel.EditViewModel is FrameworkElement editViewModel)
                    {
                        viewModel = editViewModel.DataContext as LorroTia.EvriVia.WpfControls.ViewModel.ViewModelBase;
                        var type = viewModel?.GetType();

                        isRanking = type == typeof(ProvidenceCapitalViewModel);
                        isProgression = type == typeof(ProgressionViewModel);
                    }
                }
            }

            return viewModel;
        }
        #endregion
    }
}

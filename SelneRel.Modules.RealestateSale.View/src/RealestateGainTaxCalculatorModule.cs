/*
 * Connects a real estate gain tax calculator to the host's ribbon, reporting, Excel export and
 * knowledge center. InitializeStartup creates the menu view model and the check button; the
 * button's command calls back into this module's activation. The activation hooks then check the
 * button, build an options group bound to the view's view model, and set tooltips, and
 * deactivation undoes all of these. Those hooks use the button and menu view model, so
 * InitializeStartup must run first. The view is held only through a weak reference and rebuilt on
 * demand. The report, export, addressee and start-parameter methods read the variant list from the
 * repository on each call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;

using LorroTia.EvriVia.Statistics.Client.WPF;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ModuleHandler.BasicModule;
using LorroTia.SelneRel.Modules.RealestateSale.View.Properties;
using LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator;
using LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.ViewModel;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.Resources;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.RealestateGain;

using static LorroTia.SelneRel.Modules.TaxCalculators.SharedMenu;

namespace LorroTia.SelneRel.Modules.RealestateSale.View
{
    using Resources = LorroTia.SelneRel.Modules.RealestateSale.View.Properties.Resources;

    /// <summary>
    /// The real estate gain tax calculator module.
    /// </summary>
    public class RealestateGainTaxCalculatorModule : BasicTaxCalculatorModule, IKnowledgeCenterStartParameter
    {
        /// <summary>
        /// The module priority.
        /// </summary>
        private const int MODULE_PRIORITY = 40;

        /// <summary>
        /// The real estate gain tax calculator module identifier.
        /// </summary>
        private readonly Guid moduleId = new("D740F137-44D4-4F79-BEEE-FAA1251DEFD1");

        /// <summary>
        /// The tax calculator view, only feasible for weak references.
        /// </summary>
        private readonly WeakReference<TaxCalculatorView> taxCalculatorView = new(null);

        /// <summary>
        /// The view model of the module menu.
        /// </summary>
        private ModuleMenuViewModel moduleMenuViewModel;

        /// <summary>
        /// The button.
        /// </summary>
        private BarCheckItem menuButton;

        /// <summary>
        /// The HelpCategoryId of the module.
        /// </summary>
        private const string VIDEO_CATEGORY_ID = "RG";

        /// <inheritdoc/>
        public override string Title => Resources.ModuleTitle;

        /// <inheritdoc/>
        public override string Description => Resources.ModuleDescription;

        /// <inheritdoc/>
        public override Guid Id => moduleId;

        /// <inheritdoc/>
        public override object View => GetView();

        /// <inheritdoc/>
        public override int LoadPriority => MODULE_PRIORITY;

        /// <inheritdoc/>
        public override bool CanBeSetAsStartupModule => true;

        /// <inheritdoc/>
        public override string VideoCategoryId => VIDEO_CATEGORY_ID;

        /// <inheritdoc/>
        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            // The base setup runs first; GetRibbonGroup below reads the MenuHandler property
            // rather than the menuHandler argument.
            base.InitializeStartup(moduleManager, menuHandler);
            var page = this.GetRibbonGroup(SharedTaxCalculatorRibbonPageKey, SharedTaxCalculatorIndividualsRibbonGroupKey, SharedTaxCalculatorIndividualsRibbonGroupCaption);
            // CreateMenuEntries also creates moduleMenuViewModel and menuButton, which the
            // activation hooks and CreateOptionsMenuEntries use later.
            foreach (var entry in CreateMenuEntries())
            {
                page.ItemLinks.Add(entry);
            }
        }

        /// <inheritdoc/>
        public override void WriteExchangeObject()
        {
            // Get a variant as default
            var defaultVariant = Repository.Instance.RealestateSaleVariants.GetRealestateSaleVariants().FirstOrDefault();
            // With no stored variants nothing is written, and the exchange values keep whatever
            // they held.
            if (defaultVariant != null)
            {
                ExchangeAndDefaultValues.Instance.WriteExchangeObject(defaultVariant);
            }
        }

        /// <inheritdoc />
        public override LorroTia.SelneRel.ReportingInterfaces.Definition.ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
        {
            // SingleOrDefault throws if two logics share the id. The as-cast yields null for a
            // logic built on another data type, which ends in the same exception as an unknown id.
            // GetValidReportingLogics returns only RGReportingLogic, so only its id gets past this
            // check.
            var selectedReportingLogic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == reportingLogicId) as ReportingLogic<IList<RealestateSaleVariant>>;
            if (selectedReportingLogic == null)
            {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }

            // The variants are loaded only after the logic is found. The same list builds the
            // definition and fills its parameters.
            var variants = Repository.Instance.RealestateSaleVariants.GetRealestateSaleVariants();
            var definition = selectedReportingLogic.GetReportDefinition(variants, archiveId);
            this.PrepareReportParameters(definition, variants);
            return definition;
        }

        /// <inheritdoc />
        public override IReportResult ExecuteReport(LorroTia.SelneRel.ReportingInterfaces.Parameter.ReportParameterContainer reportParameterContainer, LorroTia.SelneRel.ReportingInterfaces.Definition.ReportDefinition definition)
        {
            // Both arguments are checked before any lookup, so a null fails with
            // ArgumentNullException rather than inside the logic.
            if (reportParameterContainer == null)
            {
                throw new ArgumentNullException("reportParameterContainer");
            }

            if (definition == null)
            {
                throw new ArgumentNullException("definition");
            }

            // Same lookup as GetReportDefintion, but keyed by the LogicId stored in the
            // definition, not by a caller-supplied id.
            var logic = GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == definition.LogicId) as ReportingLogic<IList<RealestateSaleVariant>>;
            if (logic == null)
            {
                throw new Exception("Invalid report: cannot find processing logic for the selected report");
            }

            // The variants are read again here, so the report uses the repository's content at
            // execution time. ProcessReportParameters must run before BuildReport consumes the
            // container.
            var variants = Repository.Instance.RealestateSaleVariants.GetRealestateSaleVariants();
            this.ProcessReportParameters(reportParameterContainer, variants);

            return logic.BuildReport(reportParameterContainer, definition, variants);
        }

        /// <inheritdoc/>
        public override string GetDefaultAddressee()
        {
            // Addressee of the first variant
            var first = Repository.Instance.RealestateSaleVariants.GetRealestateSaleVariants().FirstOrDefault();
            if (first == null)
            {
                return string.Empty;
            }

            // The family description wins. A null family or an empty generated text falls back to
            // the leading taxpayer's description, which may itself be null, so the result can be
            // null even though an empty repository gives an empty string.
            var description = first.Family == null ? null : FamilyDescriptionGenerator.GenerateFamilyDescription(first.Family, false);
            if (string.IsNullOrEmpty(description))
            {
                description = first.TaxPayerLeading?.Description;
            }

            return description;
        }

        /// <inheritdoc />
        public override IList<SelneRel.ReportingInterfaces.Logic.IReportingLogicDescriptor> GetValidReportingLogics()
        {
            // Only RealestateGainReportingLogic
            return new List<IReportingLogicDescriptor>() { new RGReportingLogic() };
        }

        /// <inheritdoc />
        public override ICollection<ExportObject> GetExcelExportData()
        {
            // Each key/value export entry becomes one ExportObject, and ToList materializes the
            // result into a new list.
            return RGLogic.GetExportData(Repository.Instance.RealestateSaleVariants.GetRealestateSaleVariants()).ExportEntries.Select(p => new ExportObject(p.Key, p.Value)).ToList();
        }

        /// <inheritdoc />
        public override ICollection<string> GetExcelExportKeywords()
        {
            return RGLogic.GetAvailableExportKeywords();
        }

        /// <inheritdoc />
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Complexity is OK.")]
        public override IList<ReportArchiveDescriptor> GetReportFiles()
        {
            // The base list is fetched first but discarded below when there are no variants.
            var reports = base.GetReportFiles();

            var variants = Repository.Instance.RealestateSaleVariants.GetRealestateSaleVariants();
            // With no variants the result is empty, whatever the archive holds.
            if (!variants.Any())
            {
                return new List<ReportArchiveDescriptor>();
            }

            // A throwaway RGReportingLogic supplies only its id. Only archived reports produced by
            // that logic survive the filter.
            var processingLogicId = new RGReportingLogic().ReportingLogicId;

            return new List<ReportArchiveDescriptor>(reports.Where(rep => rep.ProcessingLogicId == processingLogicId));
        }

        /// <summary>
        /// Builds one StartParams per distinct canton found in the taxpayers' domiciles. Each entry
        /// is limited to real estate pages and the real estate calculator. Example: leading
        /// taxpayers in cantons A and B plus a second taxpayer in A give two entries, A then B.
        /// With no variants the collection is empty.
        /// </summary>
        public ICollection<StartParams> GetAvailableStartParameters()
        {
            var startParameters = new Collection<StartParams>();
            var cantons = GetAvailableCantons();

            foreach (var canton in cantons)
            {
                startParameters.Add(new StartParams()
                {
                    PageCategories = PageCategoryType.Realestate,
                    Canton = canton,
                    FilterValues = new List<KnowledgeFilterValueBase>()
                    {
                        new KnowledgeEnumFilterValue()
                        {
                            // The enum filter narrows knowledge center content to the real estate
                            // calculator type.
                            Key = KnowledgeFilterType.Calculator,
                            Value = TaxCalculatorType.Realestate,
                        },
                    },
                });
            }

            return startParameters;
        }

        /// <inheritdoc/>
        protected override void OnAfterActivation()
        {
            base.OnAfterActivation();
            // menuButton is set only by CreateMenuEntries, so activating before InitializeStartup
            // would throw here.
            menuButton.IsChecked = true;
            // The options group is rebuilt on every activation. OnAfterDeactivation clears and
            // removes it, which keeps repeated activations from stacking duplicate entries.
            CreateOptionsMenuEntries();
            // Both tooltips are set while this module is active and reset to null on deactivation.
            ProgressionRankingMenuViewModel.Instance.ProgressionTooltip = Resources.ProgressionDisabledtooltipText;
            ProgressionRankingMenuViewModel.Instance.RankingTooltip = Resources.RankingDisabledTooltipText;
        }

        /// <inheritdoc/>
        protected override void OnAfterDeactivation()
        {
            base.OnAfterDeactivation();
            ProgressionRankingMenuViewModel.Instance.ProgressionTooltip = null;
            ProgressionRankingMenuViewModel.Instance.RankingTooltip = null;
            menuButton.IsChecked = false;
            // The group is looked up through GetRibbonGroup, which creates it if absent. Its items
            // are cleared and it is then detached from the page.
            var mwPage = MenuHandler.GetRibbonPage(Resources.MenuGroupCaption, SharedTaxCalculatorRibbonPageKey);
            var mwPageGroup = GetRibbonGroup(SharedTaxCalculatorRibbonPageKey, SharedTaxCalculatorOptionsRibbonGroupKey, Resources.MenuGroupCaption);
            mwPageGroup.ItemLinks.Clear();
            mwPage.Groups.Remove(mwPageGroup);
        }

        /// <summary>
        /// Create the options menu entries.
        /// </summary>
        private void CreateOptionsMenuEntries()
        {
            // GetView may construct a fresh view when the weak reference is empty, and it also
            // activates the ribbon tab. If the DataContext is not a TaxCalculatorViewModel, the
            // cast gives null and the binding below has no source.
            var realestateSaleViewModel = GetView().DataContext as TaxCalculatorViewModel;

            // Type of realestate transfer tax payer
            var localizedRealestateTransferTaxPayer = moduleMenuViewModel.RealestateTransferTaxPayers;
            // Member paths come from expressions rather than literals. The combo therefore shows
            // Description and stores Value of each localized enum entry.
            var displayMemberPath = PropertyHelper<EnumLocalized<RealestateTransferTaxPayerType>>.GetPropertyName(a => a.Description);
            var valueMemberPath = PropertyHelper<EnumLocalized<RealestateTransferTaxPayerType>>.GetPropertyName(a => a.Value);
            var cboRealestateTransferTaxPayer = DevExpressControlsHelper.CreateComboBoxEdit(100, localizedRealestateTransferTaxPayer, displayMemberPath, valueMemberPath);
            // TwoWay makes a selection write into the view model's
            // SelectedRealestateTransferTaxPayerType, and a change there updates the combo.
            cboRealestateTransferTaxPayer.SetBinding(BarEditItem.EditValueProperty, DevExpressControlsHelper.CreateBinding(BindingMode.TwoWay, new System.Windows.PropertyPath(TaxCalculatorViewModel.SelectedRealestateTransferTaxPayerTypeProperty), realestateSaleViewModel));

            // Variant total
            var lblVariantTotal = new BarStaticItem
            {
                Content = Resources.MenuVariantTotalComboboxCaption,
            };

            // Create the options group
            var page = this.GetRibbonGroup(SharedTaxCalculatorRibbonPageKey, SharedTaxCalculatorOptionsRibbonGroupKey, Resources.MenuGroupCaption);
            // The label is added before the combo, so it appears first in the group.
            page.ItemLinks.Add(lblVariantTotal);
            page.ItemLinks.Add(cboRealestateTransferTaxPayer);
        }

        /// <summary>
        /// Gets the specified ribbon page group.
        /// </summary>
        /// <param name="pageKey">The ribbon page key.</param>
        /// <param name="groupKey">The ribbon page group key.</param>
        /// <param name="caption">The caption.</param>
        /// <returns>The new or existing ribbon page group.</returns>
        private RibbonPageGroup GetRibbonGroup(string pageKey, string groupKey, string caption)
        {
            // The page is fetched by key and caption, and the group with groupKey is returned new
            // or existing from that page.
            return RibbonMenuHelper.GetRibbonPageGroup(this.MenuHandler.GetRibbonPage(caption, pageKey), groupKey, caption);
        }

        /// <summary>
        /// Gets the view.
        /// </summary>
        /// <returns>The real estate sale view.</returns>
        private TaxCalculatorView GetView()
        {
            // When the target was never set or has been collected, a new view is built and stored
            // weakly. Its constructor also creates a new TaxCalculatorViewModel, so earlier view
            // model state does not carry over.
            if (!taxCalculatorView.TryGetTarget(out TaxCalculatorView view))
            {
                view = new TaxCalculatorView();
                taxCalculatorView.SetTarget(view);
            }

            // Every read of View, and every options build, switches the ribbon to the shared tax
            // calculator tab.
            this.ActivateRibbonPageTab();

            return view;
        }

        /// <summary>
        /// Activates the ribbon page tab.
        /// </summary>
        private void ActivateRibbonPageTab()
        {
            this.MenuHandler.ActivateRibbonPageTab(SharedTaxCalculatorRibbonPageKey);
        }

        /// <summary>
        /// Creates the menu entries.
        /// </summary>
        /// <returns>The menu entries.</returns>
        private Collection<BarItem> CreateMenuEntries()
        {
            // The view model receives this module, so its ActivateModuleCommand calls Activate on
            // this instance.
            this.moduleMenuViewModel = new ModuleMenuViewModel(this);

            // The button runs the menu view model's cached ActivateModuleCommand.
            // OnAfterActivation and OnAfterDeactivation set its checked state.
            this.menuButton = DevExpressControlsHelper.CreateCheckBarButton(
                LorroTia.SelneRel.Resources.Icons.IconRealestateSale,
                LorroTia.SelneRel.Resources.Icons.IconRealestateSaleSmall,
                Resources.MenuButtonCaption,
                this.moduleMenuViewModel.ActivateModuleCommand);

            return new Collection<BarItem>() { this.menuButton };
        }

        /// <summary>
        /// Gets all cantons with available real estate sale variants.
        /// </summary>
        /// <returns>all cantons with available real estate sale variants.</returns>
        private List<CantonType> GetAvailableCantons()
        {
            var cantons = new List<CantonType>();

            // The null-conditionals turn a missing variant collection or list into an empty canton
            // list instead of an exception.
            var availableVariants = Repository.Instance.RealestateSaleVariants?.GetRealestateSaleVariants()?.ToList();

            if (availableVariants != null)
            {
                foreach (var variant in availableVariants)
                {
                    // Both taxpayers are scanned. A null second taxpayer is skipped inside
                    // GetCantons.
                    GetCantons(variant.TaxPayerLeading, cantons);
                    GetCantons(variant.TaxPayerSecond, cantons);
                }
            }

            return cantons;
        }

        /// <summary>
        /// Appends each domicile canton not already present, keeping first-seen order. The Contains
        /// check keeps the shared list free of duplicates. A null taxpayer or a null Domiciles adds
        /// nothing.
        /// </summary>
        private static void GetCantons(RealestateSaleTaxPayer taxPayer, List<CantonType> cantons)
        {
            if (taxPayer?.Domiciles == null)
            {
                return;
            }

            foreach (var domicile in taxPayer.Domiciles)
            {
                if (!cantons.Contains(domicile.DomicileData.Canton))
                {
                    cantons.Add(domicile.DomicileData.Canton);
                }
            }
        }
    }
}

/*
 * Provides the shared behaviour of a provision analysis tax calculator module: ribbon entry, main
 * view, report archives and execution, Excel export data and knowledge center start parameters.
 * Every data-driven member reads the provision variants from Repository.Instance at call time
 * instead of holding them. InitializeStartup must run first, because it builds the menu button
 * that the activation handlers then check and uncheck. The View getter creates the main view on
 * demand, keeps it only through a weak reference, and brings the shared provision ribbon tab
 * forward on each access. Subclasses supply the variant flag, the valid reporting logics and the
 * report file list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings.PensionConversionRates;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface.Logic;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.ModuleLogic;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.Reporting.Exceptions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Logic;
using LorroTia.SelneRel.DataManager;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.Licensing.Client.FlowControl;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.Options;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.View.UserInterface;
using LorroTia.SelneRel.Resources;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.View
{
    public abstract class ModuleProvisionAnalysisBase : BasicTaxCalculatorModule,
        IKnowledgeCenterStartParameter
    {
        /// <summary>
        /// Video category id returned through VideoCategoryId.
        /// </summary>
        private const string VIDEO_CATEGORY = "PA";

        private static readonly ILogger Logger =
            LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private ModuleMenuViewModel moduleMenuPageGroupViewModel;
        private BarCheckItem menuButton;

        /// <summary>
        /// Holds the main view weakly, so the module does not keep it alive; GetView rebuilds it
        /// once it has been collected.
        /// </summary>
        private readonly WeakReference<object> taxCalculatorView = new WeakReference<object>(null);

        public abstract bool IsLightVersion { get; }

        public override int LoadPriority => 200;

        public override string VideoCategoryId => VIDEO_CATEGORY;

        /// <inheritdoc />
        public override IReportResult ExecuteReport(ReportParameterContainer parameters,
            ReportDefinition definition)
        {
            if (parameters == null)
            {
                throw new ArgumentNullException(nameof(parameters));
            }

            if (definition == null)
            {
                throw new ArgumentNullException(nameof(definition));
            }

            // The logic is looked up by the definition's LogicId; SingleOrDefault throws if two
            // descriptors share that id, and the type pattern also rejects a match that is not a
            // ReportingLogic over the variant and rate pairs.
            if (GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == definition.LogicId)
                is not ReportingLogic<IList<ProvisionVariantAndPensionConversionRates>> reportingLogic)
            {
                Logger.ErrorFormat("Invalid report with id {0}: cannot find processing logic for the selected report",
                    definition.LogicId);
                throw new DataProcessorNotFoundException(
                    "Invalid report: cannot find processing logic for the selected report");
            }

            var provisionVariants = Repository.Instance.ProvisionVariants.GetProvisionVariants();
            // Report parameters are processed against the same variant list that is paired with
            // rates below, before the report is built.
            ProcessReportParameters(parameters, provisionVariants);

            var customPensionConversionRatesForThisProcedure =
                BusinessLogic.ProvisionSettings.CustomPensionConversionRatesSettingsHandler.Instance
                    .GetCustomPensionConversionRates();
            // Each variant is paired with the same custom pension conversion rates object, so two
            // variants give two pairs sharing one rates instance.
            var provisionVariantAndPensionConversionRates = provisionVariants
                .Select(provisionVariant => new ProvisionVariantAndPensionConversionRates(provisionVariant,
                    customPensionConversionRatesForThisProcedure)).ToList();

            return reportingLogic.BuildReport(parameters,
                definition,
                provisionVariantAndPensionConversionRates);
        }

        protected object CreateView()
        {
            // The view is told whether it serves the light variant, so both modules can share one
            // view class.
            return new MainViewProvisionAnalysis(IsLightVersion);
        }

        protected BarCheckItem CreateActivateButton(System.Windows.Input.ICommand activateModuleCommand)
        {
            return DevExpressControlsHelper.CreateCheckBarButton(
                Icons.IconProvisionAnalysis,
                Icons.IconProvisionAnalysisSmall,
                Properties.Resources.MenuButtonCaptionProvisionAnalysis,
                activateModuleCommand,
                null);
        }

        public override void WriteExchangeObject()
        {
            // Only the first provision variant is written to the exchange object; with no variants
            // nothing is written.
            var provisionVariant = Repository.Instance.ProvisionVariants.GetProvisionVariants().FirstOrDefault();

            if (provisionVariant != null)
            {
                ExchangeAndDefaultValues.Instance.WriteExchangeObject(provisionVariant);
            }
        }

        public override object View => GetView();

        public override bool CanBeSetAsStartupModule => true;

        public override bool IsBuiltIn => false;

        /// <summary>
        /// Returns an empty list unless at least one variant has a valid data structure, which
        /// includes the case of no variants at all; otherwise it returns the archive list for the
        /// given module id, possibly without the LOB report.
        /// </summary>
        protected IList<ReportArchiveDescriptor> LoadValidReportFiles(Guid moduleId)
        {
            var reportArchiveDescriptors = ReportManager.GetReportFilesList(moduleId).ToList();
            var provisionVariants = Repository.Instance.ProvisionVariants.GetProvisionVariants();

            if (provisionVariants.Any(v => ProvisionAnalysisCalculator.IsValidDataStructure(v, out _)))
            {
                var lobReportingLogic = new ProvisionLobReportingLogic().ReportingLogicId;
                var containsLobProductsLeading = provisionVariants
                    .Any(va => va.ProvisionLeading?.LobDetails?.LobPlans != null
                               && va.ProvisionLeading.LobDetails.LobPlans.Any());
                var containsLobProductsSecond = provisionVariants
                    .Any(va => va.ProvisionSecond?.LobDetails?.LobPlans != null
                               && va.ProvisionSecond.LobDetails.LobPlans.Any());

                // The LOB report is only offered when at least one variant has a LOB plan in its
                // leading or second provision; an archive without a LOB report loses nothing here.
                if (!containsLobProductsLeading && !containsLobProductsSecond)
                {
                    // List.Remove with the null that SingleOrDefault yields when no LOB report
                    // exists removes nothing; two LOB entries would make SingleOrDefault throw.
                    reportArchiveDescriptors.Remove(reportArchiveDescriptors.SingleOrDefault(rep =>
                        rep.ProcessingLogicId == lobReportingLogic));
                }

                return reportArchiveDescriptors;
            }

            return new List<ReportArchiveDescriptor>();
        }

        /// <inheritdoc />
        public override ICollection<ExportObject> GetExcelExportData()
        {
            return ExcelExportLogic.GetExportData(Repository.Instance.ProvisionVariants.GetProvisionVariants())
                .ExportEntries
                .Select(p => new ExportObject(p.Key, p.Value))
                .ToList();
        }

        /// <inheritdoc />
        public override ICollection<string> GetExcelExportKeywords()
        {
            return ExcelExportLogic.GetAvailableExportKeywords();
        }

        /// <inheritdoc />
        public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
        {
            base.InitializeStartup(moduleManager, menuHandler);

            var ribbonPage = MenuHandler.GetRibbonPage(SharedMenu.SharedProvisionRibbonPageCaption, SharedMenu.SharedProvisionRibbonPageKey);
            var pageGroup = RibbonMenuHelper.GetRibbonPageGroup(
                ribbonPage,
                ModuleLogic.ProvisionMenu.SharedProvisionProvisionAnalysisRibbonGroupKey,
                ModuleLogic.ProvisionMenu.SharedProvisionProvisionAnalysisRibbonGroupCaption);

            foreach (var entry in CreateMenuEntries())
            {
                pageGroup.ItemLinks.Add(entry);
            }
        }

        /// <inheritdoc />
        public override string GetDefaultAddressee()
        {
            var provisionVariant = Repository.Instance.ProvisionVariants.GetProvisionVariants().FirstOrDefault();
            // Yields an empty string, never null, when there is no variant or the generator
            // returns null.
            return (provisionVariant == null
                       ? null
                       : FamilyDescriptionGenerator.GenerateFamilyDescription(provisionVariant, true)) ?? string.Empty;
        }

        protected override void OnAfterActivation()
        {
            base.OnAfterActivation();
            // menuButton is assigned in CreateMenuEntries, which InitializeStartup calls, so
            // activation must follow startup initialization.
            menuButton.IsChecked = true;
        }

        protected override void OnAfterDeactivation()
        {
            base.OnAfterDeactivation();
            menuButton.IsChecked = false;
        }

        private object GetView()
        {
            // A collected or never-created view is rebuilt and stored back in the weak reference;
            // a live one is reused.
            if (!taxCalculatorView.TryGetTarget(out var target))
            {
                target = CreateView();
                taxCalculatorView.SetTarget(target);
            }

            // The ribbon tab is activated on every View access, not only when the view is first
            // created.
            ActivateRibbonPageTab();
            return target;
        }

        /// <summary>
        /// Creates the view model that carries the activation command, then the check button bound
        /// to it; an override that skips this base method leaves menuButton unset for the
        /// activation handlers.
        /// </summary>
        protected virtual IEnumerable<BarItem> CreateMenuEntries()
        {
            moduleMenuPageGroupViewModel = new ModuleMenuViewModel
            {
                Module = this
            };

            menuButton = CreateActivateButton(moduleMenuPageGroupViewModel.ActivateModuleCommand);
            return new System.Collections.ObjectModel.Collection<BarItem>
            {
                menuButton
            };
        }

        private void ActivateRibbonPageTab()
        {
            MenuHandler.ActivateRibbonPageTab(SharedMenu.SharedProvisionRibbonPageKey);
        }

        /// <inheritdoc />
        public ICollection<StartParams> GetAvailableStartParameters()
        {
            var result = new List<StartParams>();
            // Null only when the dossier has no variant list; an empty list gives a non-null empty
            // sequence and so no start parameters at all.
            var canton = Repository.Instance.Dossier.ProvisionVariants
                ?.Select(pv => pv.DomicileData.Canton);
            if (canton != null)
            {
                // One entry per variant, so two variants in the same canton give two identical
                // entries.
                result.AddRange(canton.Select(c => new StartParams
                {
                    PageCategories = PageCategoryType.ProvisionAnalyses,
                    Canton = c
                }));
            }
            else
            {
                // Without a variant list, a single entry without a canton is returned.
                result.Add(new StartParams
                {
                    PageCategories = PageCategoryType.ProvisionAnalyses
                });
            }

            return result;
        }
    }
}

extern alias SelneRelIcons;
namespace LorroTia.SelneRel.Modules.IncomeAsset.View
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Collections.ObjectModel;
  using System.Windows;
  using DevExpress.Mvvm;
  using DevExpress.Xpf.Bars;
  using Enums;
  using LorroTia.EvriVia.UtilitiesStandard.Extensions;
  using LorroTia.EvriVia.WpfControls.Helper;
  using LorroTia.EvriVia.WpfControls.UserControls;
  using LorroTia.SelneRel.BusinessObjects;
  using LorroTia.SelneRel.BusinessObjects.Helper;
  using LorroTia.SelneRel.DataManager;
  using LorroTia.SelneRel.Modules.IncomeAsset.View.Progression;
  using LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.Logic;
  using LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.ViewModels;
  using LorroTia.SelneRel.Modules.IncomeAsset.View.RankingList.Views;
  using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator;
  using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
  using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel;
  using LorroTia.SelneRel.Modules.TaxCalculators;
  using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.Common;
  using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Progression.View;
  using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.Helper;
  using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree;
  using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.View;
  using LorroTia.SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
  using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
  using LorroTia.SelneRel.Modules.TaxCalculators.ViewModel;
  using LorroTia.SelneRel.ModuleHandler;
  using LorroTia.SelneRel.ReportingInterfaces.Caching;
  using LorroTia.SelneRel.ReportingInterfaces.Definition;
  using LorroTia.SelneRel.ReportingInterfaces.Engine;
  using LorroTia.SelneRel.ReportingInterfaces.Logic;
  using LorroTia.SelneRel.ReportingInterfaces.Parameter;
  using LorroTia.SelneRel.Reporting;
  using SelneRelIcons::LorroTia.SelneRel.Resources;
  using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
  using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
  using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression;
  using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
  using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
  using LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset;
  using SelneRel.Modules.TaxCalculators.Addons.Ranking.ToggleTree;
  using SelneRel.Modules.TaxCalculators.Addons.Ranking.ViewModel;
  using global::SelneRel.Modules.Utilities.Calculation;
  using global::SelneRel.Modules.Utilities.Ranking;

  /// <summary>
  /// Module class for income & asset module.
  /// </summary>
  public class TaxCalculatorModule : BasicTaxCalculatorModule, IKnowledgeCenterStartParameter
  {
    /// <summary>
    /// Defines the module id.
    /// </summary>
    private readonly Guid moduleId = new Guid("DEA9954A-12CC-4BA3-8BD1-DC82547A39C0");

    /// <summary>
    /// Defines the module load priority.
    /// </summary>
    private const int MODULE_PRIORITY = 30;

    /// <summary>
    /// Defines a reference to the editor view.
    /// </summary>
    private readonly WeakReference<TaxCalculatorView> taxCalculatorView = new WeakReference<TaxCalculatorView>(null);

    /// <summary>
    /// Module menu view model.
    /// </summary>
    private ModuleMenuViewModel moduleMenuPageGroupViewModel;

    /// <summary>
    /// Defines the video category for income & asset module.
    /// </summary>
    private const string VIDEO_CATEGORY = "IA";

    /// <summary>
    /// Menu button check box item.
    /// </summary>
    private BarCheckItem menuButton;

    /// <summary>
    /// Gets start parameters for available cantons for the knowledge center.
    /// </summary>
    /// <returns>List of available start paramters for the required cantons.</returns>
    public ICollection<StartParams> GetAvailableStartParameters()
    {
      var availableStartParameters = new Collection<StartParams>();
      var requiredCantons = this.GetAvailableCantons();

      // This one filter collection is shared by every start parameter built in the loop, so
      // changing it for one canton changes it for all.
      var filterValues = new Collection<KnowledgeFilterValueBase>()
      {
        new KnowledgeIntegerFilterValue()
        {
          // The filter year is the year before the current one, for example 2023 when run during
          // 2024.
          Key = KnowledgeFilterType.Year,
          Value = DateTime.Now.Year - 1
        },

        new KnowledgeEnumFilterValue()
        {
          Key = KnowledgeFilterType.Calculator,
          Value = TaxCalculatorType.IncomeAsset
        }
      };

      foreach (var canton in requiredCantons)
      {
        var startParameter = new StartParams()
        {
          PageCategories = PageCategoryType.Module,
          Canton = canton,
          FilterValues = filterValues
        };
        availableStartParameters.Add(startParameter);
      }

      return availableStartParameters;
    }

    /// <summary>
    /// Determines a list of cantons, that are available in any variant of income & asset.
    /// </summary>
    /// <returns>Available cantons for the knowledge center.</returns>
    private List<CantonType> GetAvailableCantons()
    {
      var resultList = new Collection<CantonType>();
      var variants = Repository.Instance.IncomeVariants.GetIncomeVariants();

      // Variants without a leading or second taxpayer are skipped; a taxpayer whose Domiciles is
      // null passes a null sequence to AddRange.
      var taxPayerLeadingCollection = variants.Where(v => v.TaxPayerLeading != null).Select(v => v.TaxPayerLeading).ToList();
      foreach (var taxPayerLeading in taxPayerLeadingCollection)
      {
        resultList.AddRange(taxPayerLeading?.Domiciles?.Select(d => d.DomicileData.Canton));
      }

      var taxPayerSecondCollection = variants.Where(v => v.TaxPayerSecond != null).Select(v => v.TaxPayerSecond).ToList();
      foreach (var taxPayerSecond in taxPayerSecondCollection)
      {
        resultList.AddRange(taxPayerSecond?.Domiciles?.Select(d => d.DomicileData.Canton));
      }

      // The same canton can come from several variants or taxpayers, so duplicates are removed
      // here.
      return resultList.Distinct().ToList();
    }

    /// <summary>
    /// Gets the module title to show it in the menu.
    /// </summary>
    public override string Title
    {
      get { return Properties.Resources.ModuleTitle; }
    }

    /// <summary>
    /// Gets the module description.
    /// </summary>
    public override string Description
    {
      get { return Properties.Resources.ModuleDescription; }
    }

    /// <summary>
    /// Gets the module id.
    /// </summary>
    public override Guid Id
    {
      get { return this.moduleId; }
    }

    /// <summary>
    /// Gets the cached module view.
    /// </summary>
    public override object View
    {
      get { return this.GetView(); }
    }

    /// <summary>
    /// Gets the module load priority.
    /// </summary>
    public override int LoadPriority
    {
      get { return MODULE_PRIORITY; }
    }

    /// <summary>
    /// Gets a value, that indicates whether this module can be set as startup module.
    /// </summary>
    public override bool CanBeSetAsStartupModule
    {
      get { return true; }
    }

    /// <summary>
    /// Gets the id of the video category.
    /// </summary>
    public override string VideoCategoryId
    {
      get { return VIDEO_CATEGORY; }
    }

    /// <summary>
    /// Initializes the module at application startup.
    /// </summary>
    /// <param name="moduleManager">The module manager containing all loaded modules.</param>
    /// <param name="menuHandler">The handler to deal with the main menu.</param>
    public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
    {
      // call base method to set MenuHandler and TaxModuleManager
      base.InitializeStartup(moduleManager, menuHandler);

      // The button is added to the shared individuals group of the shared tax calculator ribbon
      // page, which other calculator modules use as well.
      var ribbonPageGroup = RibbonMenuHelper.GetRibbonPageGroup(
                                                  this.MenuHandler.GetRibbonPage(SharedMenu.SharedTaxCalculatorRibbonPageCaption, SharedMenu.SharedTaxCalculatorRibbonPageKey),
                                                  SharedMenu.SharedTaxCalculatorIndividualsRibbonGroupKey,
                                                  SharedMenu.SharedTaxCalculatorIndividualsRibbonGroupCaption);

      foreach (var barItem in this.CreateMenuEntries())
      {
        ribbonPageGroup.ItemLinks.Add(barItem);
      }
    }

    public override void WriteExchangeObject()
    {
      // Only the first stored variant is written to the exchange object; with no variants nothing
      // is written.
      var variant = Repository.Instance.IncomeVariants.GetIncomeVariants().FirstOrDefault();

      if (variant != null)
      {
        ExchangeAndDefaultValues.Instance.WriteExchangeObject(variant);
      }
    }

    /// <summary>
    /// This method gets information about all report files, that this module may use.
    /// </summary>
    /// <returns>A list containing all specific report descriptors.</returns>
    public override IList<ReportArchiveDescriptor> GetReportFiles()
    {
      var resultList = new List<ReportArchiveDescriptor>();
      var commonFiles = base.GetReportFiles();

      var variants = Repository.Instance.IncomeVariants.GetIncomeVariants();
      // With no variants at all, an empty list is returned and even the common report files are
      // not offered.
      if (!variants.Any())
      {
        return resultList;
      }

      // Detailed reports are hidden when no variant carries domicile details, so they can't be
      // chosen against data they need.
      if (!variants.Any(variant => variant.HasDomicileDetails()))
      {
        commonFiles = commonFiles.Where(item => !item.IsDetailedReport).ToList();
      }

      var progressionLogicId = new IAReportingProgressionLogic().ReportingLogicId;
      var rankingLogicId = new IAReportingRankingLogic().ReportingLogicId;

      var editModeViewModel = this.GetEditModeViewModel();

      var viewModelType = typeof(TaxCalculatorViewModel);

      // Without a live view the type stays TaxCalculatorViewModel, which selects the plain report
      // branch below.
      if (editModeViewModel != null)
      {
        viewModelType = editModeViewModel.GetType();
      }

      if (viewModelType == typeof(IARankingViewModel))
      {
        resultList = new List<ReportArchiveDescriptor>(commonFiles.Where(rep => rep.ProcessingLogicId == rankingLogicId));
      }
      else if (viewModelType == typeof(ProgressionViewModel))
      {
        resultList = new List<ReportArchiveDescriptor>(commonFiles.Where(rep => rep.ProcessingLogicId == progressionLogicId));
      }
      else
      {
        // The plain calculator shows every report except the progression and ranking ones, which
        // are only offered while those edit views are open.
        resultList = new List<ReportArchiveDescriptor>(commonFiles.Where(rep => rep.ProcessingLogicId != progressionLogicId && rep.ProcessingLogicId != rankingLogicId));
        // Repartition reports are removed unless at least one variant has a repartition on the
        // leading taxpayer or on an existing second taxpayer.
        if (!variants.Any(va => IACalculator.HasRepartition(va.TaxPayerLeading) || (va.TaxPayerSecond != null && IACalculator.HasRepartition(va.TaxPayerSecond))))
        {
          var repartitionLogicId = new IAReportingRepartitionLogic().ReportingLogicId;
          resultList = new List<ReportArchiveDescriptor>(resultList.Where(rep => rep.ProcessingLogicId != repartitionLogicId));
        }
      }

      return resultList;
    }

    /// <summary>
    /// This method gets an object based on the filter criteria.
    /// </summary>
    /// <param name="archiveId">The archive id of the selected report from report cache file.</param>
    /// <param name="reportingLogicId">Selected reporting logic identifier.</param>
    /// <returns>A report definition object.</returns>
    public override ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
    {
      // SingleOrDefault throws if two logics share an id; a logic that is not a ReportingLogic
      // over income variants is treated as not found.
      var reportingLogic = this.GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == reportingLogicId) as ReportingLogic<IList<IncomeVariant>>;

      if (reportingLogic == null)
      {
        throw new Exception("Invalid report: cannot find processing logic for the selected report");
      }

      var variants = Repository.Instance.IncomeVariants.GetIncomeVariants();

      var definition = reportingLogic.GetReportDefinition(variants, archiveId);
      // A detailed report is fed only the variants that have domicile details; the definition
      // itself was still built from the full list.
      if (definition.IsDetailedReport.GetValueOrDefault())
      {
        variants = variants.Where(variant => variant.HasDomicileDetails()).ToList();
      }

      this.PrepareReportParameters(definition, variants);

      return definition;
    }

    protected override object GetModulePreparedReportParameterValue<TVariant>(ReportDefinition reportDefinition, CustomReportParameterDefinition parameter, IList<TVariant> variants)
    {
      // Only these three parameter keys depend on the open edit view; every other key goes
      // straight to the base handling.
      if (parameter.ParameterKey != "ProgressionParameter" && parameter.ParameterKey != "RankingParameter" && parameter.ParameterKey != "ColorPalette")
      {
        return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
      }

      var viewModel = this.GetEditModeViewModel();
      if (viewModel == null)
      {
        return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
      }

      var currentViewType = viewModel.GetType();
      if (currentViewType == typeof(ProgressionViewModel))
      {
        var progressionViewModel = viewModel as ProgressionViewModel;
        if (progressionViewModel == null)
        {
          return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
        }

        // An unmatched key here, such as RankingParameter while in progression, falls out of the
        // switch to the base handling at the end.
        switch (parameter.ParameterKey)
        {
          case "ProgressionParameter":
            return progressionViewModel.ProgressionParameter;
          case "ColorPalette":
            return progressionViewModel.ColorPalette;
        }
      }
      else if (currentViewType == typeof(IARankingViewModel))
      {
        var rankingViewModel = viewModel as IARankingViewModel;
        if (rankingViewModel == null)
        {
          return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
        }

        switch (parameter.ParameterKey)
        {
          case "RankingParameter":
            return rankingViewModel.RankingParamViewModel.RankParameter;
          case "ColorPalette":
            // A ranking plot that is not an IARankingPlotViewModel yields null for the palette
            // rather than the base value.
            var plotVM = rankingViewModel.RankingPlotViewModelBase as IARankingPlotViewModel;
            if (plotVM == null)
            {
              return null;
            }

            return plotVM.ColorPalette;
        }
      }

      return base.GetModulePreparedReportParameterValue(reportDefinition, parameter, variants);
    }

    /// <summary>
    /// Executes a report.
    /// </summary>
    /// <param name="parameters">Specifies the parameters for the used report.</param>
    /// <param name="definition">Specifies the report defintion.</param>
    /// <returns>Returns a representation of the built report.</returns>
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

      var reportingLogic = this.GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == definition.LogicId) as ReportingLogic<IList<IncomeVariant>>;

      if (reportingLogic == null)
      {
        throw new Exception("Invalid report: cannot find processing logic for the selected report");
      }

      var variants = Repository.Instance.IncomeVariants.GetIncomeVariants();

      // Parameters are processed against the freshly loaded variants before the report is built
      // from those same variants.
      this.ProcessReportParameters(parameters, variants);

      return reportingLogic.BuildReport(parameters, definition, variants);
    }

    /// <summary>
    /// Gets the default addressee.
    /// </summary>
    /// <returns>The default addressee.</returns>
    public override string GetDefaultAddressee()
    {
      var variant = Repository.Instance.IncomeVariants.GetIncomeVariants().FirstOrDefault();
      if (variant == null)
      {
        return string.Empty;
      }

      // When there is no family, or its description comes out empty, the leading taxpayer's
      // description is used as the addressee.
      var familyString = variant.Family == null ? null : FamilyDescriptionGenerator.GenerateFamilyDescription(variant.Family, true);

      if (string.IsNullOrEmpty(familyString))
      {
        familyString = variant.TaxPayerLeading.Description;
      }

      return familyString;
    }

    /// <summary>
    /// Gets all report logics valid for the module leader report definition.
    /// </summary>
    /// <returns>A list of <see cref="IReportingLogicDescriptor"/> implementations, which are valid for the module leader report definition.</returns>
    public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
    {
      return new List<IReportingLogicDescriptor>
      {
        new IAReportingLogic(), new IAReportingProgressionLogic(), new IAReportingRankingLogic(), new IAReportingRepartitionLogic()
      };
    }

    /// <summary>
    /// Gets the data used to export data to excel.
    /// </summary>
    /// <returns>The data used to export data to Excel as generic object array.</returns>
    public override ICollection<ExportObject> GetExcelExportData()
    {
      var exportEntries = IALogic.GetExportData(Repository.Instance.IncomeVariants.GetIncomeVariants());

      // Each export entry is turned into an ExportObject from its key and value.
      return exportEntries.ExportEntries.Select(p => new ExportObject(p.Key, p.Value)).ToList();
    }

    /// <summary>
    /// Gets the available export keywords for excel export.
    /// </summary>
    /// <returns>Available export keywords for excel export.</returns>
    public override ICollection<string> GetExcelExportKeywords()
    {
      return IALogic.GetAvailableExportKeywords();
    }

    protected override void OnAfterActivation()
    {
      base.OnAfterActivation();

      // menuButton is set in CreateMenuEntries during InitializeStartup, so activation before
      // startup would fail here.
      this.menuButton.IsChecked = true;
      // The ranking button is enabled through CanExecuteRanking, which also updates its tooltip;
      // OnAfterDeactivation clears both again.
      ProgressionRankingMenuViewModel.Instance.ActivateButtons(moduleMenuPageGroupViewModel.OpenProgressionView, moduleMenuPageGroupViewModel.OpenRankingList, null, this.CanExecuteRanking);
    }

    protected override void OnAfterDeactivation()
    {
      base.OnAfterDeactivation();

      this.menuButton.IsChecked = false;
      ProgressionRankingMenuViewModel.Instance.DeactivateButtons();
      ProgressionRankingMenuViewModel.Instance.RankingTooltip = null;
    }

    /// <summary>
    /// Gets the module view as <see cref="TaxCalculatorView"/>.
    /// </summary>
    /// <returns>The module view.</returns>
    private TaxCalculatorView GetView()
    {
      TaxCalculatorView taxCalculatorView;

      // The view is held only weakly, so once nothing else references it a new TaxCalculatorView
      // is built here and any earlier state on the old view is lost.
      if (!this.taxCalculatorView.TryGetTarget(out taxCalculatorView))
      {
        taxCalculatorView = new TaxCalculatorView();

        this.taxCalculatorView.SetTarget(taxCalculatorView);
      }

      // The DataContext may not be a TaxCalculatorViewModel yet; in that case the view is returned
      // without entering an edit mode, so the activation mode is ignored.
      var viewModel = taxCalculatorView.DataContext as TaxCalculatorViewModel;
      if (viewModel != null)
      {
        // Each call to the View getter in ranking mode builds a fresh ranking view and restarts
        // the common edit mode, so repeated reads replace any edit view that was already open.
        if (this.moduleMenuPageGroupViewModel.ActivationMode == ActivationMode.RankingList)
        {
          var rankingView = this.GetRankingView();
          viewModel.StartCommonEditMode(rankingView, Properties.Resources.EditViewTitleRanking, LayoutMode.Round, false);
        }
        else if (this.moduleMenuPageGroupViewModel.ActivationMode == ActivationMode.Progression)
        {
          var progressionView = this.GetProgressionView();
          viewModel.StartCommonEditMode(progressionView, Properties.Resources.EditViewTitleProgression, LayoutMode.Round, false);
        }
      }

      this.ActivateRibbonPageTab();
      return taxCalculatorView;
    }

    /// <summary>
    /// Creates the menu entries (for menu and ribbon menu).
    /// </summary>
    /// <returns>Collection of all bar items.</returns>
    private Collection<BarItem> CreateMenuEntries()
    {
      // The menu view model keeps a link back to this module and also holds the activation mode
      // that GetView reads.
      this.moduleMenuPageGroupViewModel = new ModuleMenuViewModel { Module = this };

      // create menu button
      this.menuButton = DevExpressControlsHelper.CreateCheckBarButton(Icons.IconIncomeAsset, Icons.IconIncomeAssetSmall, Properties.Resources.MenuButtonCaption, this.moduleMenuPageGroupViewModel.ActivateModuleCommand, ActivationMode.TaxCalculator);

      return new Collection<BarItem>() { this.menuButton };
    }

    /// <summary>
    /// Recheck variants in user interface and retrieve list of available variants for ranking.
    /// </summary>
    /// <returns>Collection of available variants for ranking.</returns>
    private Collection<IncomeVariant> GetRankingCompatibleVariants()
    {
      var possibleVariants = Repository.Instance.IncomeVariants.GetIncomeVariants();

      var availableVariants = new Collection<IncomeVariant>();

      // Add all variants that have at least one cantonal domicile and are not repartition (Aufteilung nach Parzellen).
      foreach (var var in possibleVariants)
      {
        if (this.GetFirstRankingCompatibleDomicileByVariant(var) != null)
        {
          availableVariants.Add(var);
        }
      }

      return availableVariants;
    }

    /// <summary>
    /// Checks if the given taxpayer is available for ranking analysis.
    /// </summary>
    /// <param name="taxPayer">Raking check for this taxpayer.</param>
    /// <returns>True, if the taxpayer is available and itsn't a repartition.</returns>
    private bool IsAvailableForRanking(IncomeTaxPayer taxPayer)
    {
      // A missing taxpayer and a taxpayer with a repartition are both excluded from ranking.
      return taxPayer != null && !IACalculator.HasRepartition(taxPayer);
    }

    /// <summary>
    /// Checks if there is an available variant, which is available for ranking analysis.
    /// </summary>
    /// <returns>True, if at least one variant are available for ranking.</returns>
    public bool CanExecuteRanking()
    {
      var variants = Repository.Instance.IncomeVariants.GetIncomeVariants();

      foreach (var va in variants)
      {
        // The first ranking-capable taxpayer found clears the disabled tooltip, and the method
        // returns right away.
        if (this.IsAvailableForRanking(va.TaxPayerLeading))
        {
          ProgressionRankingMenuViewModel.Instance.RankingTooltip = null;
          return true;
        }

        var partnership = CommonHelper.GetPartnership(va.Family, va.Partnership);
        // The second taxpayer only counts when the partnership makes them active; the leading
        // taxpayer needs no such check.
        if (CommonHelper.IsSecondTaxPayerActive(partnership) && this.IsAvailableForRanking(va.TaxPayerSecond))
        {
          ProgressionRankingMenuViewModel.Instance.RankingTooltip = null;
          return true;
        }
      }

      // The tooltip is set as a side effect so the disabled ranking button explains why it is off.
      ProgressionRankingMenuViewModel.Instance.RankingTooltip = Properties.Resources.RankingDisabledToolTipText;
      return false;
    }

    /// <summary>
    /// Gets all allowed taxpayers for ranking.
    /// </summary>
    /// <param name="variant">Variant to search for available taxpayers.</param>
    /// <returns>A collection containing the taxpayers.</returns>
    private Collection<IncomeTaxPayer> GetRankingCompatibleTaxPayersByVariant(IncomeVariant variant)
    {
      var availableTaxPayers = new Collection<IncomeTaxPayer>();

      if (this.IsAvailableForRanking(variant.TaxPayerLeading))
      {
        availableTaxPayers.Add(variant.TaxPayerLeading);
      }

      // Unlike CanExecuteRanking, this adds the second taxpayer without checking that the
      // partnership makes them active.
      if (this.IsAvailableForRanking(variant.TaxPayerSecond))
      {
        availableTaxPayers.Add(variant.TaxPayerSecond);
      }

      return availableTaxPayers;
    }

    /// <summary>
    /// Gets all allowed domiciles for ranking.
    /// </summary>
    /// <param name="taxPayer">Taxpayer to search for available domiciles.</param>
    /// <returns>A collection containing the domiciles.</returns>
    private Collection<IncomeDomicile> GetRankingCompatibleDomicilesByTaxPayer(IncomeTaxPayer taxPayer)
    {
      var availableDomiciles = new Collection<IncomeDomicile>();

      if (this.IsAvailableForRanking(taxPayer))
      {
        // The taxpayer's own collection is returned rather than a copy; the empty collection is
        // returned only when the taxpayer is not usable.
        return taxPayer.Domiciles;
      }

      return availableDomiciles;
    }

    /// <summary>
    /// Gets the first ranking compatible domicile to initialize ranking.
    /// </summary>
    /// <param name="variant">Variant to search.</param>
    /// <returns>A found domicile or null, if variant has no compatible domiciles.</returns>
    private IncomeDomicile GetFirstRankingCompatibleDomicileByVariant(IncomeVariant variant)
    {
      if (this.IsAvailableForRanking(variant.TaxPayerLeading))
      {
        // First throws when the compatible taxpayer has no domiciles, so each compatible taxpayer
        // is expected to have at least one.
        return variant.TaxPayerLeading.Domiciles.First();
      }
      else if (this.IsAvailableForRanking(variant.TaxPayerSecond))
      {
        return variant.TaxPayerSecond.Domiciles.First();
      }

      return null;
    }

    /// <summary>
    /// Creates and initializes the ranking view.
    /// </summary>
    /// <returns>The initialized ranking view.</returns>
    private RankingView GetRankingView()
    {
      var compatibleVariants = this.GetRankingCompatibleVariants();

      if (compatibleVariants.Any())
      {
        // A clone of the variant drives the ranking, so edits made during the ranking do not reach
        // the stored variant.
        var initialVariant = compatibleVariants.First().Clone();
        var initialDomicile = this.GetFirstRankingCompatibleDomicileByVariant(initialVariant);

        var rankParameter = new IARankingParameter { Cantons = new Collection<CantonType> { initialDomicile.DomicileData.Canton }, DomicileId = initialDomicile.Id, Variant = initialVariant };

        var messenger = new Messenger();
        var logic = new RankingLogic(rankParameter);

        // The view models are built inside this scope so that recalculations they trigger are held
        // back until the scope ends.
        using (logic.RecalculateDelayed())
        {
          var paramDetailView = new IAParamDetailView { DataContext = new IARankingParamDetailViewModel(rankParameter, messenger, logic) };
          var paramViewModel = new IARankingParamViewModel(this.PrepareToggleTreeVariantsForRanking(compatibleVariants), paramDetailView, rankParameter, messenger, logic);

          // With income details the existing region choice is kept, falling back to all of
          // Switzerland only when none was set; without details the region is forced to
          // Switzerland.
          if (initialDomicile.IncomeDetails != null)
          {
            TemporarySavedRankingData.Instance.SetRankingRegionToAllOfSwitzerlandIfNone();
          }
          else
          {
            TemporarySavedRankingData.Instance.RankingRegionType = RankingRegionType.Switzerland;
          }

          var settingsViewModel = new RankingSettingsViewModel<IARankingResult, IARankingRowResult>(rankParameter, logic, messenger);
          var dataTableViewModel = new IARankingDataTableViewModel(messenger);
          var plotViewModel = new IARankingPlotViewModel();

          var rankingViewModel = new IARankingViewModel(logic, dataTableViewModel, paramViewModel, settingsViewModel, plotViewModel);
          var view = new RankingView { DataContext = rankingViewModel };

          return view;
        }
      }

      // Null is returned when no variant is ranking-compatible, and it is passed on into the edit
      // mode.
      return null;
    }

    /// <summary>
    /// Activate the ribbon page tab.
    /// </summary>
    private void ActivateRibbonPageTab()
    {
      this.MenuHandler.ActivateRibbonPageTab(SharedMenu.SharedTaxCalculatorRibbonPageKey);
    }

    /// <summary>
    /// Creates and initializes the progression view.
    /// </summary>
    /// <returns>The initialized progression view.</returns>
    private ProgressionView GetProgressionView()
    {
      var variants = this.PrepareToggleTreeVariantsForProgression();
      var progressionParameter = new ProgressionParameter();
      var viewModel = new ProgressionViewModel(new ProgressionLogic(progressionParameter), progressionParameter, variants);
      var view = new ProgressionView { DataContext = viewModel };
      return view;
    }

    #region Update Progression

    /// <summary>
    /// Prepares parameter for updating the progression list.
    /// </summary>
    /// <returns>Toggle tree item for the progression list.</returns>
    private List<ToggleTreeVariant> PrepareToggleTreeVariantsForProgression()
    {
      var variantList = new List<ToggleTreeVariant>();

      TaxCalculatorView taxCalculatorView;

      // Without a live calculator view the tree stays empty, because it is built from the view
      // model's variants, not from the repository.
      if (this.taxCalculatorView.TryGetTarget(out taxCalculatorView))
      {
        var viewModel = taxCalculatorView.DataContext as TaxCalculatorViewModel;

        if (viewModel != null)
        {
          foreach (var variant in viewModel.Variants)
          {
            var secondId = new int?();

            if (variant.Variant.TaxPayerSecond != null)
            {
              secondId = variant.Variant.TaxPayerSecond.Id;
            }

            var toggleTreeItem = new ToggleTreeVariant(variant.Variant.Id, variant.Description, variant.Variant.TaxPayerLeading.Id, secondId);

            foreach (var taxPayer in variant.TaxPayers)
            {
              var toggleTreeTaxPayer = new ToggleTreeTaxPayer(taxPayer.TaxPayer.Id, taxPayer.Description);

              foreach (var domicile in taxPayer.Domiciles)
              {
                // Foreign domiciles are left out of the progression tree, and domiciles without a
                // tariff are dropped too, since a tariff value is required below.
                if (domicile.IsForeignCountry)
                {
                  continue;
                }

                if (domicile.Tariff.HasValue)
                {
                  var toggleTreeDomicile = new ToggleTreeDomicile(
                    domicile.Domicile.Id,
                    variant.Year,
                    variant.Partnership,
                    domicile.Tariff.Value,
                    taxPayer.TariffFederation,
                    taxPayer.DenominationLeading,
                    taxPayer.DenominationSecond,
                    taxPayer.TaxPayer.AssignedPersons,
                    taxPayer.ChildrenCount,
                    domicile.SelectedCanton,
                    domicile.SelectedMunicipality,
                    domicile.SelectedParishLeading == null ? string.Empty : domicile.SelectedParishLeading.DisplayMember,
                    domicile.SelectedParishSecond == null ? string.Empty : domicile.SelectedParishSecond.DisplayMember);

                  toggleTreeTaxPayer.Domiciles.Add(toggleTreeDomicile);
                }
              }

              toggleTreeItem.TaxPayers.Add(toggleTreeTaxPayer);
            }

            variantList.Add(toggleTreeItem);
          }
        }
      }

      return variantList;
    }

    #endregion Update Progression

    #region Update Ranking

    /// <summary>
    /// Prepares parameter for updating the ranking list.
    /// </summary>
    /// <param name="possibleVariants">Variants to create the list.</param>
    /// <returns>List of toggle tree variants for ranking analysis.</returns>
    private List<ToggleTreeVariant<IncomeVariant, IncomeTaxPayer, IncomeDomicile>> PrepareToggleTreeVariantsForRanking(Collection<IncomeVariant> possibleVariants)
    {
      var variantList = new List<ToggleTreeVariant<IncomeVariant, IncomeTaxPayer, IncomeDomicile>>();

      TaxCalculatorView taxCalculatorView;

      if (this.taxCalculatorView.TryGetTarget(out taxCalculatorView))
      {
        var viewModel = taxCalculatorView.DataContext as TaxCalculatorViewModel;

        if (viewModel != null)
        {
          var variantIds = possibleVariants.Select(var => var.Id).ToList();

          foreach (var variant in viewModel.Variants)
          {
            // Only create variants, that are available for ranking.
            if (variantIds.Contains(variant.Variant.Id))
            {
              var toggleTreeVariant = new ToggleTreeVariant<IncomeVariant, IncomeTaxPayer, IncomeDomicile>(variant.Variant, variant.Description);

              var taxPayerIds = this.GetRankingCompatibleTaxPayersByVariant(variant.Variant).Select(var => var.Id).ToList();

              foreach (var taxPayer in variant.TaxPayers)
              {
                if (taxPayerIds.Contains(taxPayer.TaxPayer.Id))
                {
                  var toggleTreeTaxPayer = new ToggleTreeTaxPayer<IncomeVariant, IncomeTaxPayer, IncomeDomicile>(taxPayer.TaxPayer.Id, taxPayer.Description);

                  var domicileIds = this.GetRankingCompatibleDomicilesByTaxPayer(taxPayer.TaxPayer).Select(var => var.Id).ToList();

                  foreach (var domicile in taxPayer.Domiciles)
                  {
                    // Domicile ids are checked against the taxpayer's own domiciles, so a taxpayer
                    // with a repartition contributes no domiciles.
                    if (domicileIds.Contains(domicile.Domicile.Id))
                    {
                      var treeDomicile = new ToggleTreeDomicile<IncomeVariant, IncomeTaxPayer, IncomeDomicile>(variant.Variant, taxPayer.TaxPayer, domicile.Domicile, domicile.DomicileName);
                      toggleTreeTaxPayer.Domiciles.Add(treeDomicile);
                    }
                  }

                  toggleTreeVariant.TaxPayers.Add(toggleTreeTaxPayer);
                }
              }

              variantList.Add(toggleTreeVariant);
            }
          }
        }
      }

      return variantList;
    }

    #endregion Update Ranking

    #region Report

    /// <summary>
    /// Based on the currently opened core view, recognize what kind of view is opened.
    /// </summary>
    /// <returns>Currently opened view model.</returns>
    private object GetEditModeViewModel()
    {
      TaxCalculatorView taxCalculatorView;

      if (!this.taxCalculatorView.TryGetTarget(out taxCalculatorView))
      {
        return null;
      }

      var viewModel = taxCalculatorView.DataContext as TaxCalculatorViewModel;

      if (viewModel == null)
      {
        return null;
      }

      // EditViewModel is read as a FrameworkElement, and its DataContext is the view model that
      // decides which report family and which report parameters apply.
      var editView = viewModel.EditViewModel as FrameworkElement;

      if (editView != null)
      {
        return editView.DataContext;
      }
      else
      {
        // With no edit view open, the calculator view itself is returned, so callers comparing the
        // type against the ranking or progression view models fall through to the plain calculator
        // branch.
        return taxCalculatorView;
      }
    }

    #endregion Report
  }
}

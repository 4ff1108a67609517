using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Ribbon;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.IxsaNia.View.Properties;
using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator;
using LorroTia.SelneRel.Modules.IxsaNia.View.TaxCalculator.ViewModels;
using LorroTia.SelneRel.Modules.TaxCalculators;
using LorroTia.SelneRel.Modules.TaxCalculators.Knowledge;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Resources;
using LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using LorroTia.SelneRel.Reporting;
using System.Windows;
using System.Windows.Data;

namespace LorroTia.SelneRel.Modules.IxsaNia.View
{
  /// <summary>
  /// Represents the calculator module.
  /// </summary>
  public class IxsaNiaModule : BasicTaxCalculatorModule, IKnowledgeCenterStartParameter
  {
    // Priority of this module
    private const int MODULE_PRIORITY = 310;
    private ModuleMenuViewModel moduleMenuViewModel;
    private BarCheckItem menuButton;
    /// <summary>
    /// Held weakly so the view can be collected while unused; GetView creates a new one whenever
    /// the previous instance is gone.
    /// </summary>
    private readonly WeakReference<TaxCalculatorView> taxCalculatorView = new WeakReference<TaxCalculatorView>(null);
    
    #region Public Properties

    /// <summary>
    /// The general title of the module
    /// </summary>
    public override string Title
    {
      get { return Properties.Resources.ModuleTitle; }
    }

    /// <summary>
    /// The general description of the module
    /// </summary>
    public override string Description
    {
      get { return Properties.Resources.ModuleDescription; }
    }

    /// <summary>
    /// The unique identifier of this module
    /// </summary>
    public override Guid Id
    {
      // A new Guid is built on each read from a fixed literal, so the value stays stable across
      // sessions.
      get { return new Guid("B66A9617-5827-4424-A708-FF7DB4577368"); }
    }

    /// <summary>
    /// Returns the wpf view for the module.
    /// </summary>
    public override object View
    {
      get { return GetView(); }
    }

    /// <summary>
    /// Gets a value indicating the loading order of the modules.
    /// A higher value will result in a earlier loading, starting at 0.
    /// A value of 0 means any loading order.
    /// </summary>
    public override int LoadPriority
    {
      get { return MODULE_PRIORITY; }
    }

    /// <summary>
    /// Gets a value indicating whether the module can be a startup module.
    /// </summary>
    public override bool CanBeSetAsStartupModule
    {
      get { return false; }
    }
    /// <summary>
    /// Gets a value which represents the videos' category id if module has any
    /// </summary>
    public override string VideoCategoryId
    {
      get { return VIDEO_CATEGORY_ID; }
    }


    #endregion


    private const string VIDEO_CATEGORY_ID = "3A";

    #region Public Methods

    /// <summary>
    /// Is called after the module was loaded and before the system will be started.
    /// </summary>
    /// <param name="moduleManager">The sender of the event.</param>
    /// <param name="menuHandler">The menu handler.</param>
    /// <remarks>Update interface, load data and so on</remarks>
    public override void InitializeStartup(TaxModuleManager moduleManager, IUserInterfaceInteractionHandler menuHandler)
    {
     
      // call base implementation
      base.InitializeStartup(moduleManager, menuHandler);

      // Get the planning group of the shared tax calculator tools ribbon page
      RibbonPageGroup menuButtonCalculator =
        RibbonMenuHelper.GetRibbonPageGroup(
          MenuHandler.GetRibbonPage(SharedMenu.SharedTaxCalculatorToolsRibbonGroupCaption,
            SharedMenu.SharedTaxCalculatorToolsRibbonGroupKey),
          SharedMenu.SharedTaxCalculatorToolsPlanningRibbonGroupKey,
          SharedMenu.SharedTaxCalculatorToolsPlanningRibbonGroupCaption);

      // CreateMenuEntries also stores the menu button and its view model in fields that
      // OnAfterActivation and OnAfterDeactivation use, so it must run before either of them.
      var menuEntries = CreateMenuEntries();
      foreach (var barItem in menuEntries)
      {
        menuButtonCalculator.ItemLinks.Add(barItem);
      }
    }

    // Gets a collection of valid contextual php file name and context keys. Can be empty.
    // Available StartParams for Providence Calculator.
    public ICollection<StartParams> GetAvailableStartParameters()
    {
      var startParams = new Collection<StartParams>();

      // Each distinct canton gets one start parameter with the same page categories; with no
      // cantons the result is empty.
      foreach (var canton in GetAvailableCantons())
          startParams.Add(new StartParams
          {
            PageCategories = PageCategoryType.Because3ACapitalInvestmentsTaxationReduced | PageCategoryType.Default,
            Canton = canton
          });
      return startParams;
    }
    // Gets a collection of valid cantons. Can be empty.
    public ICollection<CantonType> GetAvailableCantons()
    {
      var availableCantons = new Collection<CantonType>();

      var rois = Repository.Instance.Providence3aRoiVariants.GetProvidence3ARoiVariants();
      if (rois == null || !rois.Any())
        return availableCantons;

      // Variants without an income tax payer are skipped, and a payer whose domiciles are null
      // adds no canton.
      foreach (var incomeTaxPayer in
        rois.Where(v => v.IncomeTaxPayer != null).Select(v => v.IncomeTaxPayer).ToList())
      {
        var cantons = incomeTaxPayer.Domiciles?.Select(d => d.DomicileData.Canton);
        if (cantons != null)
          availableCantons.AddRange<CantonType>(cantons);
      }

      // The same canton can come from several payers or domiciles and is reduced to one entry; for
      // example ZH, BE and ZH give ZH and BE.
      return availableCantons.Distinct().ToList();
    }

    // Gets the reporting logics that can be used by this module.
    public override IList<IReportingLogicDescriptor> GetValidReportingLogics()
    {
      return new List<IReportingLogicDescriptor> { new Providence3ARoiReportingLogic() };
    }

    // This module has no exchange object to write.
    public override void WriteExchangeObject()
    {
    }

    // Gets the report files for this module.
    // The list of report files for this module.
    public override IList<ReportArchiveDescriptor> GetReportFiles()
    {
      List<ReportArchiveDescriptor> availableReports = new List<ReportArchiveDescriptor>();
      // The base list is read before the early return, but it is only filtered when at least one
      // ROI variant exists.
      var reports = base.GetReportFiles();

      var roi = Repository.Instance.Providence3aRoiVariants.GetProvidence3ARoiVariants();
      if (!roi.Any())
        return availableReports;

      var roiReportingLogicId = new Providence3ARoiReportingLogic().ReportingLogicId;

      // Only the archives processed by the ROI reporting logic are kept.
      availableReports = reports.Where(rep => rep.ProcessingLogicId == roiReportingLogicId)
        .ToList();

      return availableReports;
    }

    // Gets the report definition file that represents the archive serialized in the given archiveStream.
    // archiveStream contains the data of the archive that was loaded.
    // archiveId The archive id.
    // reportingLogicId The id of the processing logic.
    // A ReportDefinition that can be used to build the report or null if the definition cannot be read.
    public override ReportDefinition GetReportDefintion(Guid archiveId, Guid reportingLogicId)
    {
      // This throws when the id is unknown or when the logic is not a ReportingLogic over a list
      // of ROI variants.
      var reportingLogic =
        GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == reportingLogicId) as
          ReportingLogic<IList<Providence3ARoiVariant>>;

      if (reportingLogic == null)
        throw new Exception("Invalid report: cannot find processing logic for the selected report");

      var rois = Repository.Instance.Providence3aRoiVariants.GetProvidence3ARoiVariants();
      var definition = reportingLogic.GetReportDefinition(rois, archiveId);

      // The parameters are prepared from the same variant list the definition was built from.
      PrepareReportParameters(definition, rois);
      return definition;
    }

    // Executes the report definition passed in definition using the additional parameters passed in parameters.
    // parameters The additional parameters for executing the report.
    // definition The report definition for executing the report.
    // returns An IReportResult that provides the output of the report or null if the report could not be executed.
    public override IReportResult ExecuteReport(ReportParameterContainer parameters, ReportDefinition definition)
    {
      if (parameters == null)
        throw new ArgumentNullException(nameof(parameters));
      if (definition == null)
        throw new ArgumentNullException(nameof(definition));

      var reportingLogic =
        GetValidReportingLogics().SingleOrDefault(log => log.ReportingLogicId == definition.LogicId) as
          ReportingLogic<IList<Providence3ARoiVariant>>;

      if (reportingLogic == null)
        throw new Exception("Invalid report: cannot find processing logic for the selected report");

      var rois = Repository.Instance.Providence3aRoiVariants.GetProvidence3ARoiVariants();
      // The parameters are processed against the current variants before the report is built from
      // that same list.
      ProcessReportParameters(parameters, rois);

      return reportingLogic.BuildReport(parameters, definition, rois);
    }

    /// <inheritdoc/>
    public override string GetDefaultAddressee()
    {
      // The addressee comes from the first variant only; with no variants the result is an empty
      // string.
      var variant = Repository.Instance.Providence3aRoiVariants.GetProvidence3ARoiVariants().FirstOrDefault();
      if (variant == null)
        return string.Empty;

      return Providence3ARoiLogic.GetRoiPersonDescription(variant, variant.PersonLeading);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// The contents of this method will be called after the module was activated.
    /// </summary>
    protected override void OnAfterActivation()
    {
      base.OnAfterActivation();

      // Assumes InitializeStartup has already created the menu button; otherwise menuButton is
      // null here.
      menuButton.IsChecked = true;

      var view = GetView();
      // The activated view's model is refreshed, so data changed while the module was inactive
      // shows up again.
      if (!(view is TaxCalculatorView taxCalculatorView))
        return;

      (taxCalculatorView.DataContext as TaxCalculatorViewModel)?.RefreshView();
    }

    /// <summary>
    /// The contents of this method will be called after the module was deactivated.
    /// </summary>
    protected override void OnAfterDeactivation()
    {
      base.OnAfterDeactivation();

      menuButton.IsChecked = false;
    }

    #endregion

    #region Private Methods

    private TaxCalculatorView GetView()
    {
      if (!taxCalculatorView.TryGetTarget(out var view))
      {
        view = new TaxCalculatorView();
        taxCalculatorView.SetTarget(view);
      }

      return view;
    }

    // Creates the menu entries for this module.
    // Collection of BarItems.
    private Collection<BarItem> CreateMenuEntries()
    {
      moduleMenuViewModel = new ModuleMenuViewModel(this);

      menuButton = DevExpressControlsHelper.CreateCheckBarButton(Icons.IconCalculatorRoi,
        Icons.IconCalculatorRoiSmall, Properties.Resources.MenuButtonCaption, moduleMenuViewModel.ActivateModuleCommand);

      menuButton.SetBinding(BarItem.HintProperty,
        DevExpressControlsHelper.CreateBinding(BindingMode.OneWay,
          new PropertyPath(ModuleMenuViewModel.DisabledToolTipProperty),
         moduleMenuViewModel));

      // Without this, WPF does not show the disabled-reason hint while the button is disabled.
      ToolTipService.SetShowOnDisabled(menuButton, true);
      return new Collection<BarItem> { menuButton };
    }

    /// <summary>
    /// Get the content for Edit Mode based on DataContext of current mode.
    /// </summary>
    /// <returns>Context based on Edit Mode DataContext or window itself</returns>
    private object GetEditModeViewModel()
    {
      // get main view model of the window
      if (!taxCalculatorView.TryGetTarget(out var taxCalculator))
        return null;

      // get view model used for Edit Mode
      if (!(taxCalculator.DataContext is TaxCalculatorViewModel calculatorViewModel))
        return null;

      // get DataContext for Edit Mode
      return calculatorViewModel.EditViewModel is FrameworkElement editMode ? editMode.DataContext : taxCalculator;
    }

    #endregion
  }
}

/*
 * Builds bindable lists of protocol layouts, graphic layouts, logos and footers from
 * ReportSettings.Instance, and keeps one selected item for each list. Each loader clears and
 * refills its collection in place, sorts the entries, then selects the entry whose FilePath
 * matches the configured default path ignoring case, or else the first entry. Each footer view
 * model is subscribed to PropertyChanged so that setting IsDefault on one footer clears it on the
 * others. The Create and Delete methods keep those subscriptions in step with the Footers
 * collection.
 */
namespace LorroTia.SelneRel.ViewModel
{
  using System.ComponentModel;
  using LorroTia.EvriVia.Logging;
  using LorroTia.EvriVia.UtilitiesStandard;
  using LorroTia.EvriVia.UtilitiesStandard.Extensions;
  using LorroTia.EvriVia.UtilitiesStandard.Reflection;
  using LorroTia.EvriVia.WpfControls.ViewModel;
  using Logic;
  using System;
  using System.Collections.ObjectModel;
  using System.Linq;

  public class ReportingOptionsViewModelBase : ViewModelBase
  {
    /// <summary>
    /// Shared by all instances and used to trace footer loading.
    /// </summary>
    private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportingOptionsViewModelBase));

    #region View Properties

    /// <summary>
    /// The setter is private because the collections are created once and later refilled in place,
    /// so a bound view sees each reload through collection-change notifications rather than through
    /// a new reference.
    /// </summary>
    public ObservableCollection<Options.ReportingFileViewModel> ProtocolStyles { get; private set; }

    public ObservableCollection<Options.ReportingFooterViewModel> Footers { get; private set; }

    public ObservableCollection<Options.ReportingFileViewModel> GraphicStyles { get; private set; }

    public ObservableCollection<Options.ReportingLogoFileViewModel> Logos { get; private set; }

    #endregion

    #region Private Members

    #region Protocol Styles

    private Options.ReportingFileViewModel selectedProtocolStyle;

    /// <summary>
    /// Reassigned by LoadProtocolStyles after each reload, and raising PropertyChanged lets a bound
    /// selector follow the new choice.
    /// </summary>
    public Options.ReportingFileViewModel SelectedProtocolStyle
    {
      get { return this.selectedProtocolStyle; }
      set
      {
        this.selectedProtocolStyle = value;
        RaisePropertyChanged(nameof(this.SelectedProtocolStyle));
      }
    }

    #endregion

    #region Graphic Styles

    private Options.ReportingFileViewModel selectedGraphicStyle;

    public Options.ReportingFileViewModel SelectedGraphicStyle
    {
      get { return this.selectedGraphicStyle; }
      set
      {
        this.selectedGraphicStyle = value;
        // Notifies with a literal rather than nameof, so this string has to be kept equal to the
        // property name if the property is renamed.
        RaisePropertyChanged("SelectedGraphicStyle");
      }
    }

    #endregion

    #region Logos

    private Options.ReportingLogoFileViewModel selectedDefaultLogo;

    public Options.ReportingLogoFileViewModel SelectedDefaultLogo
    {
      get { return this.selectedDefaultLogo; }
      set
      {
        this.selectedDefaultLogo = value;
        RaisePropertyChanged(nameof(this.SelectedDefaultLogo));
      }
    }

    #endregion

    #region Footers

    private Options.ReportingFooterViewModel selectedReportFooter;

    public Options.ReportingFooterViewModel SelectedReportFooter
    {
      get { return this.selectedReportFooter; }
      set
      {
        this.selectedReportFooter = value;
        RaisePropertyChanged(nameof(this.SelectedReportFooter));
      }
    }

    #endregion

    #endregion

    #region Constructors

    /// <summary>
    /// InitializeCollections has to run first, because the loaders call Clear on the collections
    /// and would hit null references otherwise.
    /// </summary>
    public ReportingOptionsViewModelBase()
        : base()
    {
      InitializeCollections();
      LoadProtocolOptionsData();
    }

    private void InitializeCollections()
    {
      ProtocolStyles = new ObservableCollection<Options.ReportingFileViewModel>();
      Footers = new ObservableCollection<Options.ReportingFooterViewModel>();
      GraphicStyles = new ObservableCollection<Options.ReportingFileViewModel>();
      Logos = new ObservableCollection<Options.ReportingLogoFileViewModel>();
    }

    #endregion

    #region Load data

    private void LoadProtocolOptionsData()
    {
      LoadLayoutAndLogoFiles();
      LoadFootLines();
    }

    private void LoadLayoutAndLogoFiles()
    {
      this.LoadProtocolStyles();
      this.LoadGraphicStyles();
      this.LoadLogos();
    }

    /// <summary>
    /// The folder arguments are passed on to ReportSettings.GetLayoutFiles, which decides what they
    /// select. The returned entries are sorted by their own value with the default comparer before
    /// each is wrapped in a view model.
    /// </summary>
    public void LoadProtocolStyles(bool useCustomFolder = false, string customFolder = null)
    {
      // Clear existing list and re-add the layout files
      ProtocolStyles.Clear();
      foreach (var item in
          ReportSettings.Instance.GetLayoutFiles(graphics: false
                                                , useCustomFolder: useCustomFolder
                                                , customFolder: customFolder).OrderBy(lp => lp))
      {
        Options.ReportingFileViewModel reportingFileViewModel = new Options.ReportingFileViewModel(item);
        ProtocolStyles.Add(reportingFileViewModel);
      }

      // Select the default layout file
      if (!ProtocolStyles.Any())
      {
        return;
      }

      // Get the matched instance of the default layout
      string defaultProtocolStyle = ReportSettings.Instance.GetDefaultLayoutFileFullPath(graphics: false);
      // Matching ignores case, so a default of Std.lst picks the entry STD.LST. If no entry
      // matches, the first entry in sorted order is selected.
      var selectedProtocolStyle = ProtocolStyles.FirstOrDefault(ps => string.Equals(ps.FilePath, defaultProtocolStyle, StringComparison.InvariantCultureIgnoreCase));
      SelectedProtocolStyle = selectedProtocolStyle != null
          ? selectedProtocolStyle
          : ProtocolStyles.First();
    }

    /// <summary>
    /// Follows the same steps as LoadProtocolStyles but passes graphics: true, and fills
    /// GraphicStyles and SelectedGraphicStyle.
    /// </summary>
    public void LoadGraphicStyles(bool useCustomFolder = false, string customFolder = null)
    {
      // Clear existing list and re-add the layout files
      GraphicStyles.Clear();
      foreach (var item in
          ReportSettings.Instance.GetLayoutFiles(graphics: true
                                                , useCustomFolder: useCustomFolder
                                                , customFolder: customFolder).OrderBy(gl => gl))
      {
        Options.ReportingFileViewModel reportingFileViewModel = new Options.ReportingFileViewModel(item);
        GraphicStyles.Add(reportingFileViewModel);
      }

      // Check if there is a layout file
      if (!GraphicStyles.Any())
      {
        return;
      }

      // Get the matched instance of the default layout
      string defaultGraphicsStyle = ReportSettings.Instance.GetDefaultLayoutFileFullPath(graphics: true);
      var selectedGraphicsStyle = GraphicStyles.FirstOrDefault(ps => string.Equals(ps.FilePath, defaultGraphicsStyle, StringComparison.InvariantCultureIgnoreCase));
      SelectedGraphicStyle = selectedGraphicsStyle != null
          ? selectedGraphicsStyle
          : GraphicStyles.First();
    }

    /// <summary>
    /// Logo counterpart of the layout loaders. The folder arguments go positionally to
    /// GetLogoFiles, and the default path comes from GetDefaultLogoFileFullPath.
    /// </summary>
    public void LoadLogos(bool useCustomFolder = false, string customFolder = null)
    {
      // Clear existing list and re-add the logos
      Logos.Clear();
      foreach (var item in ReportSettings.Instance.GetLogoFiles(useCustomFolder, customFolder)
                                                  .OrderBy(a => a))
      {
        Options.ReportingLogoFileViewModel reportingLogoFileViewModel = new Options.ReportingLogoFileViewModel(item);
        Logos.Add(reportingLogoFileViewModel);
      }

      // Check if there is a logo file
      if (!Logos.Any())
      {
        return;
      }

      // Get the matched instance of the default logo
      string defaultLogoStyle = ReportSettings.Instance.GetDefaultLogoFileFullPath();
      var selectedDefaultLogo = Logos.FirstOrDefault(ps => string.Equals(ps.FilePath, defaultLogoStyle, StringComparison.InvariantCultureIgnoreCase));
      SelectedDefaultLogo = selectedDefaultLogo != null
          ? selectedDefaultLogo
          : Logos.First();
    }

    /// <summary>
    /// Read-only footers are added first and editable ones after them, each group sorted by
    /// FooterLine on its own. A read-only line therefore comes before every editable line whatever
    /// its text: read-only Z and editable A give the order Z, A.
    /// </summary>
    public void LoadFootLines()
    {
      Logger.Debug("Load foot lines");

      Footers.Clear();
      // read-only
      this.Footers.AddRange(ReportSettings.Instance.FootersReadOnly
        .Select(footer => new Options.ReportingFooterViewModel(footer, isReadOnly: true, this))
        .OrderBy(vm => vm.FooterLine));
      // editable
      this.Footers.AddRange(ReportSettings.Instance.Footers
        .Select(footer => new Options.ReportingFooterViewModel(footer, isReadOnly: false, this))
        .OrderBy(vm => vm.FooterLine));

      if (!this.Footers.Any())
      {
        return;
      }

      // Selects the first footer flagged IsDefault, or the first footer in the list when none is
      // flagged.
      var defaultVm = this.Footers.FirstOrDefault(vm => vm.IsDefault);
      this.SelectedReportFooter = defaultVm ?? this.Footers.First();

      // Each footer is watched so that a change to its IsDefault can be made exclusive by
      // OnReportingFooterViewModelPropertyChanged.
      foreach (var footer in this.Footers)
      {
        footer.PropertyChanged += this.OnReportingFooterViewModelPropertyChanged;
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Makes IsDefault exclusive. Only IsDefault changes are handled: the sender's new value is
    /// saved, every footer is cleared, and the saved value is put back on the sender. For example,
    /// with A as default, setting B to true clears A and B and then sets B back to true, while
    /// setting B to false leaves no footer marked default.
    /// </summary>
    private void OnReportingFooterViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName != PropertyHelper<Options.ReportingFooterViewModel>.GetPropertyName(prop => prop.IsDefault))
      {
        return;
      }
      var modifiedVm = sender as Options.ReportingFooterViewModel;
      if (modifiedVm == null)
      {
        return;
      }

      // Saved first because the loop below also resets the sender.
      var wasDefault = modifiedVm.IsDefault;
      // unmark all defaults
      foreach (var footer in this.Footers)
      {
        // Unsubscribing before each reset means that if the IsDefault setter raises
        // PropertyChanged, these writes and the one on the sender don't re-enter this handler.
        footer.PropertyChanged -= this.OnReportingFooterViewModelPropertyChanged;
        footer.IsDefault = false;
      }

      modifiedVm.IsDefault = wasDefault; // Mark the Vm as default or not

      // Re-subscribes every footer so that later changes are handled again.
      foreach (var footer in this.Footers)
      {
        footer.PropertyChanged += this.OnReportingFooterViewModelPropertyChanged;
      }
    }

    #endregion

    #region Public API

    /// <summary>
    /// Adds a blank editable footer and subscribes it, so that its IsDefault takes part in the
    /// exclusive default handling.
    /// </summary>
    internal void CreateEmptyFooter(object sender)
    {
      ReportFooter newFooter = new ReportFooter
      {
        FooterLine = string.Empty
      };
      Options.ReportingFooterViewModel newReportFooterViewModel = new Options.ReportingFooterViewModel(newFooter, isReadOnly: false, parent: this);
      newReportFooterViewModel.PropertyChanged += this.OnReportingFooterViewModelPropertyChanged;

      this.Footers.Add(newReportFooterViewModel);
    }

    /// <summary>
    /// Unlike CreateEmptyFooter, the caller builds the view model here. It is subscribed before
    /// being added, like footers created by the loader.
    /// </summary>
    internal void CreateFooter(Options.ReportingFooterViewModel newReportFooterViewModel)
    {
      newReportFooterViewModel.PropertyChanged += this.OnReportingFooterViewModelPropertyChanged;

      this.Footers.Add(newReportFooterViewModel);
    }

    /// <summary>
    /// Throws ArgumentNullException on null. The handler is removed before the footer leaves the
    /// list, so a deleted footer no longer triggers default handling.
    /// </summary>
    internal void DeleteFooter(Options.ReportingFooterViewModel viewModel)
    {
      if (viewModel == null)
      {
        throw new ArgumentNullException(nameof(viewModel));
      }
      viewModel.PropertyChanged -= this.OnReportingFooterViewModelPropertyChanged;
      this.Footers.Remove(viewModel);
    }

    #endregion
  }
}

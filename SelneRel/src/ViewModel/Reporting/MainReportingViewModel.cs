/*
 * Backs the reporting screen. It lists the active tax module's reports, holds the general report
 * options such as title, addressee, language, layout files and display toggles, and shows a paged
 * PDF print preview. Almost every option setter calls ShowPrintPreview, which builds a
 * ReportParameterContainer from the options and the selected report's parameter view models, saves
 * it per report, runs the report on a background task and rasterizes each PDF page into an image.
 * The isInitialize flag is shared state: while it is true, ShowPrintPreview returns at once and
 * LoadParameterSettings may restore saved values. For that reason the bulk updates (construction,
 * Loaded, report switch, options message, repository reload) set the flag first and clear it
 * afterwards. Opening and exporting run the report synchronously, write the PDF to a temporary or
 * chosen file, then launch that file.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.CustomControls;
using LorroTia.EvriVia.WpfControls.Helper;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Exceptions;
using LorroTia.SelneRel.Logic;
using LorroTia.SelneRel.Messaging;
using LorroTia.SelneRel.ModuleHandler;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.Standard.Logic;
using LorroTia.SelneRel.ViewModel.Options;
using Language = LorroTia.EvriVia.UtilitiesStandard.Localization.Language;
using Apitron.PDF.Rasterizer;
using Apitron.PDF.Rasterizer.Configuration;

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    using LorroTia.SelneRel.Properties;

    public class MainReportingViewModel : ReportingOptionsViewModelBase
    {
        #region Constants and Fields

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(MainReportingViewModel));

        /// <summary>
        /// Used for both placeholders of the save dialog's filter format string.
        /// </summary>
        private const string PDF_DEFAULT_FILE_FILTER = "*.pdf";

        /// <summary>
        /// Appended with Path.ChangeExtension, so it replaces whatever follows the last dot of the
        /// name it is applied to.
        /// </summary>
        private const string PDF_FILE_EXTENSION = ".pdf";

        /// <summary>
        /// Definition of the selected report. It is null when nothing is selected or when the
        /// module returns none. HasCalculationDetails, LoadParameterSettings and
        /// SetDescriptionsByLanguageCode read it.
        /// </summary>
        private ReportDefinition definition;

        /// <summary>
        /// Source for the newest preview run. ShowPrintPreview swaps in a fresh one with
        /// Interlocked.Exchange and cancels the previous one, so only the latest run keeps an
        /// uncancelled token.
        /// </summary>
        private CancellationTokenSource cancellationTokenSource;

        /// <summary>
        /// Pages of the last successful preview. The position of CurrentPrintPreviewPageItem in
        /// this list drives navigation and the page-of-page text.
        /// </summary>
        private List<PrintPreviewPageViewModel> printPreviewPageItems;

        /// <summary>
        /// ArchiveId of the report selected before the current one. It stays Guid.Empty until a
        /// selection changes away from a non-null report. SelectedReportChanged compares it with
        /// the current ArchiveId to decide whether to drop the overwritten addressee.
        /// </summary>
        private Guid lastSelectedReportId;

        private string languageCode;

        private string reportTitle;

        private string reportSubTitle;

        private string reportAddressee;

        /// <summary>
        /// User override of the addressee. When it is not null, GetSelectedValues sends it instead
        /// of ReportAddressee.
        /// </summary>
        private string reportAddresseeOverwritten;

        private string initials;

        private string remarksSubject;

        private string remarksText;

        private bool showGraphics;

        /// <summary>
        /// Starts as true so that the property sets in the constructor do not start previews. While
        /// it is true, ShowPrintPreview does nothing. LoadParameterSettings works only while it is
        /// true.
        /// </summary>
        private bool isInitialize = true;

        private bool showPageNumbers;

        private bool withDisclaimer;

        private bool landscape;

        private bool showLogo;

        private bool showCalculationDetails;

        private ICommand openFileCommand;

        private ICommand exportCommand;

        private ICommand loadedCommand;

        private ICommand previewCommand;

        private ICommand forwardCommand;

        private bool hasGraphics;

        private ReportArchiveDescriptorViewModel selectedReport;

        private string description;

        private ReportViewModel selectedReportViewModel;

        /// <summary>
        /// Set by ShowPrintPreview around a render. Its setter also drives both page-navigation
        /// flags.
        /// </summary>
        private bool isLoading;

        private PrintPreviewPageViewModel currentPrintPreviewPageItem;

        private bool canGoToNextPage;

        private bool canGoToPreviewsPage;

        #endregion

        #region Constructor

        public MainReportingViewModel()
        {
            // Runs with isInitialize still true, so none of the setters used inside Initialize
            // renders a preview.
            this.Initialize();
        }

        #endregion

        public Collection<KeyValuePair<string, string>> AvailableLanguages { get; set; }

        public string SelectedLanguage
        {
            get
            {
                return this.languageCode;
            }
            set
            {
                // The steps run in this order: store the code, reload the title and subtitle in
                // that language without starting previews, notify, tell the report view model, and
                // then render one preview with everything up to date.
                this.languageCode = value;
                this.SetDescriptionsByLanguageCode();
                this.RaisePropertyChanged(() => this.SelectedLanguage);
                this.SelectedReportViewModel?.ReportLanguageChanged();
                this.ShowPrintPreview();
            }
        }

        public string ReportTitle
        {
            get
            {
                return this.reportTitle;
            }
            set
            {
                this.reportTitle = value;
                this.RaisePropertyChanged(() => this.ReportTitle);
                this.ShowPrintPreview();
            }
        }

        public string ReportSubTitle
        {
            get
            {
                return this.reportSubTitle;
            }
            set
            {
                this.reportSubTitle = value;
                this.RaisePropertyChanged(() => this.ReportSubTitle);
                this.ShowPrintPreview();
            }
        }

        public string ReportAddressee
        {
            get
            {
                return this.reportAddressee;
            }
            set
            {
                this.reportAddressee = value;
                this.RaisePropertyChanged(() => this.ReportAddressee);
                this.ShowPrintPreview();
            }
        }

        public string ReportAddresseeOverwritten
        {
            get
            {
                return this.reportAddresseeOverwritten;
            }
            set
            {
                this.reportAddresseeOverwritten = value;
                this.RaisePropertyChanged("ReportAddresseeOverwritten");
                this.ShowPrintPreview();
            }
        }

        public string Initials
        {
            get
            {
                return this.initials;
            }
            set
            {
                this.initials = value;
                this.RaisePropertyChanged(() => this.Initials);
                this.ShowPrintPreview();
            }
        }

        public string RemarksSubject
        {
            get
            {
                return this.remarksSubject;
            }
            set
            {
                this.remarksSubject = value;
                this.RaisePropertyChanged(() => this.RemarksSubject);
                this.ShowPrintPreview();
            }
        }

        public string RemarksText
        {
            get
            {
                return this.remarksText;
            }
            set
            {
                this.remarksText = value;
                this.RaisePropertyChanged(() => this.RemarksText);
                this.ShowPrintPreview();
            }
        }

        public bool ShowGraphics
        {
            get
            {
                return this.showGraphics;
            }
            set
            {
                this.showGraphics = value;
                this.RaisePropertyChanged(() => this.ShowGraphics);
                this.ShowPrintPreview();
            }
        }

        /// <summary>
        /// False when there is no definition or when its flag is null or false. It has no setter,
        /// so SelectedReportChanged raises its change by hand.
        /// </summary>
        public bool HasCalculationDetails => definition?.HasCalculationDetails == true;

        public bool ShowPageNumbers
        {
            get
            {
                return this.showPageNumbers;
            }
            set
            {
                this.showPageNumbers = value;
                this.RaisePropertyChanged("ShowPageNumbers");
                this.ShowPrintPreview();
            }
        }

        public bool WithDisclaimer
        {
            get
            {
                return this.withDisclaimer;
            }
            set
            {
                this.withDisclaimer = value;
                this.RaisePropertyChanged(() => this.WithDisclaimer);
                this.ShowPrintPreview();
            }
        }

        public bool Landscape
        {
            get
            {
                return this.landscape;
            }
            set
            {
                this.landscape = value;
                // Unlike the other option setters, this one does not refresh the preview. A new
                // orientation shows up only when something else triggers ShowPrintPreview.
                this.RaisePropertyChanged(() => this.Landscape);
            }
        }

        public bool ShowLogo
        {
            get
            {
                return this.showLogo;
            }
            set
            {
                this.showLogo = value;
                this.RaisePropertyChanged(() => this.ShowLogo);
                this.ShowPrintPreview();
            }
        }

        public bool ShowCalculationDetails
        {
            get
            {
                return this.showCalculationDetails;
            }
            set
            {
                this.showCalculationDetails = value;
                this.RaisePropertyChanged(() => this.ShowCalculationDetails);
                this.ShowPrintPreview();
            }
        }

        /// <summary>
        /// Commands are created on first access and then cached. Open and Export can execute only
        /// while a report is selected.
        /// </summary>
        public ICommand OpenFileCommand => this.openFileCommand ?? (this.openFileCommand = new RelayCommand(param => this.OpenFile(), this.CanExecute));

        public ICommand ExportCommand => this.exportCommand ?? (this.exportCommand = new RelayCommand(this.ExportAndOpenFile, this.CanExecute));

        /// <summary>
        /// Loaded, Preview and Forward are built with no can-execute predicate.
        /// </summary>
        public ICommand LoadedCommand => this.loadedCommand ?? (this.loadedCommand = new RelayCommand(this.Loaded, null));

        public ICommand PreviewCommand => this.previewCommand ?? (this.previewCommand = new RelayCommand(this.PreviewBackward, null));

        public ICommand ForwardCommand => this.forwardCommand ?? (this.forwardCommand = new RelayCommand(this.PreviewForward, null));

        public bool HasGraphics
        {
            get
            {
                return this.hasGraphics;
            }
            set
            {
                // A change here also refreshes the preview. SelectedReportChanged sets it while
                // the gate is up, so that call returns early.
                this.hasGraphics = value;
                this.RaisePropertyChanged(() => this.HasGraphics);
                this.ShowPrintPreview();
            }
        }

        public ObservableCollection<ReportArchiveDescriptorViewModel> Reports { get; set; }

        public ReportArchiveDescriptorViewModel SelectedReport
        {
            get
            {
                return this.selectedReport;
            }
            set
            {
                // The previous value is captured before it is overwritten. SelectedReportChanged
                // needs its ArchiveId to decide whether the preview keeps its page index and
                // whether the addressee override is dropped.
                ReportArchiveDescriptorViewModel oldSelectedReport = this.selectedReport;

                this.selectedReport = value;
                this.RaisePropertyChanged(() => this.SelectedReport);
                this.SelectedReportChanged(oldSelectedReport?.ArchiveId);
            }
        }

        public string Description
        {
            get
            {
                return this.description;
            }
            set
            {
                this.description = value;
                this.RaisePropertyChanged(() => this.Description);
                this.ShowPrintPreview();
            }
        }

        public ReportViewModel SelectedReportViewModel
        {
            get
            {
                return this.selectedReportViewModel;
            }
            set
            {
                this.selectedReportViewModel = value;
                this.RaisePropertyChanged(() => this.SelectedReportViewModel);
            }
        }

        public bool IsLoading
        {
            get
            {
                return this.isLoading;
            }
            set
            {
                this.isLoading = value;
                // Both navigation flags go false while loading. When loading ends they briefly
                // become true, until SetNewPreviewPage or ResetPreviewPage recomputes them from
                // the page index.
                this.CanGoToNextPage = !value;
                this.CanGoToPreviewsPage = !value;
                this.RaisePropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// Shows the 1-based index and the page count. For example, the third of five pages gives 3
        /// and 5. With no current page, IndexOf returns -1, so the text shows 0 of the count, and
        /// after a reset it shows 0 of 0.
        /// </summary>
        public string PageOfPageDescription => string.Format(CultureInfo.CurrentCulture, Resources.PrintPreviewPageOfPage, this.printPreviewPageItems.IndexOf(this.CurrentPrintPreviewPageItem) + 1, this.printPreviewPageItems.Count);

        public PrintPreviewPageViewModel CurrentPrintPreviewPageItem
        {
            get
            {
                return this.currentPrintPreviewPageItem;
            }
            set
            {
                this.currentPrintPreviewPageItem = value;
                this.RaisePropertyChanged("CurrentPrintPreviewPageItem");
            }
        }

        public bool CanGoToNextPage
        {
            get
            {
                return this.canGoToNextPage;
            }

            private set
            {
                this.canGoToNextPage = value;
                this.RaisePropertyChanged("CanGoToNextPage");
            }
        }

        public bool CanGoToPreviewsPage
        {
            get
            {
                return this.canGoToPreviewsPage;
            }

            private set
            {
                this.canGoToPreviewsPage = value;
                this.RaisePropertyChanged("CanGoToPreviewsPage");
            }
        }

        /// <summary>
        /// Snapshots the current options into the parameters passed to the report engine.
        /// Unselected layout, logo or footer entries become empty strings. Both disclaimers are
        /// resolved for the selected language.
        /// </summary>
        public GeneralReportParameters GetSelectedValues()
        {
            var graphicsLayoutFilename = this.SelectedGraphicStyle == null ? string.Empty : this.SelectedGraphicStyle.FilePath;
            var logoFilename = this.SelectedDefaultLogo == null ? string.Empty : this.SelectedDefaultLogo.FilePath;
            var footerDescription = this.SelectedReportFooter == null ? string.Empty : this.SelectedReportFooter.FooterLine;
            var protocolLayoutFilename = this.SelectedProtocolStyle == null ? string.Empty : this.SelectedProtocolStyle.FilePath;
            var footerDisclaimerText = this.GetLocalizedDisclaimerText(ReportSettings.Instance.Disclaimer);
            var reportDisclaimerText = this.GetLocalizedDisclaimerText(ReportSettings.Instance.DisclaimerEndOfText);

            // A non-null override wins, even an empty one. SelectedReportChanged turns blank
            // overrides into null so that the module's default addressee is used. The creation
            // date is taken fresh on every call, and the version comes from the entry assembly.
            return new GeneralReportParameters
            {
                GraphicsLayoutFileName = graphicsLayoutFilename,
                LogoFileName = logoFilename,
                ProtocolFooter = footerDescription,
                ProtocolLayoutFileName = protocolLayoutFilename,
                Addressee = this.ReportAddresseeOverwritten ?? this.ReportAddressee,
                ShowPageNumbers = this.ShowPageNumbers,
                CreationDate = DateTime.Today,
                Initials = this.Initials,
                Language = this.SelectedLanguage,
                RemarksText = this.RemarksText,
                RemarksTitle = this.RemarksSubject,
                ShowCalculationDetails = this.ShowCalculationDetails,
                ShowCompanyLogo = this.ShowLogo,
                ShowGraphics = this.ShowGraphics,
                PrepareGraphicFromData = true,
                Subtitle = this.ReportSubTitle,
                Title = this.ReportTitle,
                VersionInfo = AssemblyHelper.GetProductVersion(Assembly.GetEntryAssembly()).ToString(),
                WithDisclaimer = this.WithDisclaimer,
                DisclaimerText = reportDisclaimerText,
                FooterDisclaimer = footerDisclaimerText,
                FooterHeight = ReportSettings.Instance.FooterHeight,
                Landscape = this.Landscape
            };
        }

        /// <summary>
        /// Returns the disclaimer text for the selected language, compared case-insensitively. If
        /// no entry matches, it uses the first entry. If there is no entry, or the chosen entry's
        /// text is null, it returns an empty string. For example, with entries for "de" and "en"
        /// and a selected "fr", the "de" text is returned.
        /// </summary>
        private string GetLocalizedDisclaimerText(LocalizableString reportDisclaimerValues)
        {
            var localizedDisclaimer = reportDisclaimerValues?.LocalizedStrings?.FirstOrDefault(r => string.Equals(r.LanguageCode, this.SelectedLanguage, StringComparison.InvariantCultureIgnoreCase));
            if (localizedDisclaimer == null)
            {
                var fallBack = reportDisclaimerValues?.LocalizedStrings?.FirstOrDefault();
                if (fallBack != null)
                {
                    localizedDisclaimer = fallBack;
                }
            }

            var localizedDescription = string.Empty;
            if (localizedDisclaimer != null && localizedDisclaimer.Text != null)
            {
                localizedDescription = localizedDisclaimer.Text;
            }

            return localizedDescription;
        }

        /// <summary>
        /// The four selections checked below are not declared in this class. This override is
        /// therefore where their changes reach the preview. The base notification runs first, so
        /// bindings update before rendering starts.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == PropertyHelper<MainReportingViewModel>.GetPropertyName(x => x.SelectedDefaultLogo)
               || propertyName == PropertyHelper<MainReportingViewModel>.GetPropertyName(x => x.SelectedGraphicStyle)
               || propertyName == PropertyHelper<MainReportingViewModel>.GetPropertyName(x => x.SelectedProtocolStyle)
               || propertyName == PropertyHelper<MainReportingViewModel>.GetPropertyName(x => x.SelectedReportFooter))
            {
                this.ShowPrintPreview();
            }
        }

        private void OnReportOptionsChangeMessage(UpdateReportingOptionsMessage message)
        {
            // Reapplies the global report settings and reloads the selectable lists under the
            // gate, so none of these setters renders a preview.
            this.isInitialize = true;
            this.ShowLogo = ReportSettings.Instance.DisplayLogo;
            this.ShowPageNumbers = ReportSettings.Instance.ShowPageNumbers;
            this.WithDisclaimer = ReportSettings.Instance.PrintDisclaimer;
            // Graphics stay off for reports that have no graphics, whatever the global setting
            // says.
            this.ShowGraphics = ReportSettings.Instance.DisplayGraphic && this.HasGraphics;
            this.ShowCalculationDetails = ReportSettings.Instance.CalculateDetails;
            this.LoadLogos();
            this.LoadGraphicStyles();
            this.LoadProtocolStyles();
            this.LoadFootLines();
            this.isInitialize = false;

            // GetReportParameterContainer returns null with no selected report. It can also throw
            // for a required parameter without a value, and those exceptions are not caught in
            // this method.
            var reportParameters = this.GetReportParameterContainer();
            if (reportParameters == null)
            {
                return;
            }

            // The new options are saved for this report directly, without rerendering the preview.
            var parameterBase = new SavedReportParameters(this.SelectedReportViewModel.ReportId);
            reportParameters.GeneralParameters.ShowPageNumbers = this.ShowPageNumbers;
            reportParameters.GeneralParameters.ShowGraphics = this.ShowGraphics;
            reportParameters.GeneralParameters.ShowCompanyLogo = this.ShowLogo;
            reportParameters.GeneralParameters.ShowCalculationDetails = this.ShowCalculationDetails;
            reportParameters.GeneralParameters.WithDisclaimer = this.WithDisclaimer;
            FillReportParameters(parameterBase, reportParameters);
            ReportParametersHandler.Instance.SaveParameters(parameterBase);
        }

        /// <summary>
        /// Applies the global defaults, builds the collections and the language list, selects the
        /// active language, and hooks the options message and the repository-loaded event.
        /// </summary>
        private void Initialize()
        {
            this.isInitialize = true;
            this.ShowLogo = ReportSettings.Instance.DisplayLogo;
            this.ShowPageNumbers = ReportSettings.Instance.ShowPageNumbers;
            this.WithDisclaimer = ReportSettings.Instance.PrintDisclaimer;
            this.ShowGraphics = ReportSettings.Instance.DisplayGraphic;
            this.ShowCalculationDetails = ReportSettings.Instance.CalculateDetails;

            // Initials are always empty on a new instance, so the personal setting is applied
            // here.
            if (string.IsNullOrEmpty(this.Initials))
            {
                this.Initials = PersonalSettings.Instance.PersonalizeInitials;
            }

            this.Reports = new ObservableCollection<ReportArchiveDescriptorViewModel>();
            this.printPreviewPageItems = new List<PrintPreviewPageViewModel>();

            this.AvailableLanguages = new Collection<KeyValuePair<string, string>>();
            IEnumerable<Language> availableLanguages = LanguageConfiguration.GetAvailableLanguages();
            foreach (Language currentLanguage in availableLanguages)
            {
                // The key is the display name and the value is the language code. SelectedLanguage
                // holds the code, not the name.
                KeyValuePair<string, string> langugeItem = new KeyValuePair<string, string>(currentLanguage.Name, currentLanguage.LanguageCode);
                this.AvailableLanguages.Add(langugeItem);
            }

            Language currentActiveLanguage = ActiveLanguageConfiguration.GetActiveLanguage();
            // The definition is still null here, so SetDescriptionsByLanguageCode clears the
            // title, subtitle and description, and the preview call returns because of the gate.
            this.SelectedLanguage = currentActiveLanguage.LanguageCode;

            // Changes to the global reporting options arrive through this message. A repository
            // reload resets the general options to their defaults.
            Messenger.Default.Register<UpdateReportingOptionsMessage>(this, this.OnReportOptionsChangeMessage);
            Repository.Instance.RepositoryLoaded += OnRepositoryLoaded;
            this.isInitialize = false;
        }

        private void OnRepositoryLoaded(object sender, EventArgs eventArgs)
        {
            this.ResetGeneralParameters();
        }

        /// <summary>
        /// Rebuilds Reports from the active module, ordered by Sequence. It then reselects the
        /// report with the previous ArchiveId, or the first one if that report is gone. With no
        /// active module the list is left unchanged. An empty result sets SelectedReport to null.
        /// </summary>
        private void RefreshAvailableReports()
        {
            if (TaxModuleManager.Instance.ActiveModule == null)
            {
                return;
            }

            Guid? selectedReportArchiveId = null;

            if (this.SelectedReport != null)
            {
                selectedReportArchiveId = this.SelectedReport.ArchiveId;
            }

            this.Reports.Clear();

            var sortedReports = from reportDescriptor in TaxModuleManager.Instance.ActiveModule.GetReportFiles() orderby reportDescriptor.Sequence select reportDescriptor;
            this.Reports.AddRange(from r in sortedReports select new ReportArchiveDescriptorViewModel(r));
            // For example, if the report with Sequence 2 was selected and is still offered, the
            // new view model with the same ArchiveId is selected, so SelectedReportChanged sees an
            // unchanged id.
            ReportArchiveDescriptorViewModel selectedReport = this.Reports.FirstOrDefault(r => selectedReportArchiveId.HasValue && r.ArchiveId == selectedReportArchiveId.Value) ?? this.Reports.FirstOrDefault();
            this.SelectedReport = selectedReport;
        }

        /// <summary>
        /// Restores the options and custom parameter values saved for the current definition. This
        /// runs only while the gate is up, so restored values never trigger previews. Callers must
        /// make sure that definition is not null.
        /// </summary>
        private void LoadParameterSettings()
        {
            if (this.isInitialize == false)
            {
                return;
            }

            SavedReportParameters reportParam;
            var keyExists = ReportParametersHandler.Instance.TryGetSavedParameters(this.definition.ReportId, out reportParam);
            if (keyExists == false)
            {
                return;
            }

            SetGeneralParameters(reportParam.GeneralReportParameters);
            var usedParameters = new HashSet<SavedCustomReportParameter>();
            // Parameters shown as part of the report itself are not restored.
            var paramsWithoutType = this.definition.ReportParameter.Where(param => param.DisplayType != ReportParameterDisplayType.Report);
            foreach (var definitionParameter in paramsWithoutType)
            {
                // Parameters with a list of available objects keep their current value and are
                // never restored from the saved values.
                if (definitionParameter.AvailableListObjects.Any())
                {
                    continue;
                }

                // The key match ignores case, and each saved entry can be consumed once. For
                // example, two definition parameters with key "Period" and saved entries A then B
                // receive A and B in that order.
                var firstOrDefault = reportParam.CustomReportParameters
                   .FirstOrDefault(param => string.Equals(param.Key, definitionParameter.ParameterKey, StringComparison.CurrentCultureIgnoreCase) && usedParameters.Contains(param) == false);

                if (firstOrDefault == null)
                {
                    continue;
                }

                // A saved value that converts to null leaves the parameter's current value. The
                // entry is still marked as used, so a later parameter with the same key takes the
                // next entry.
                var objectValue = SavedReportParametersConverter.ConvertFromString(firstOrDefault);
                if (objectValue != null)
                {
                    definitionParameter.CurrentValue = objectValue;
                }

                usedParameters.Add(firstOrDefault);
            }
        }

        /// <summary>
        /// Applies saved general options. A saved layout or logo is matched by file name alone,
        /// ignoring case, because that is the form FillReportParameters stores. When nothing
        /// matches, the current selection is left as it is.
        /// </summary>
        private void SetGeneralParameters(SavedGeneralReportParameters parameters)
        {
            if (parameters == null)
            {
                return;
            }

            ReportingFileViewModel selectedGraphicStyleViewModel = this.GraphicStyles.FirstOrDefault(style => string.Equals(new FileInfo(style.FilePath).Name, parameters.GraphicsLayoutFileName, StringComparison.InvariantCultureIgnoreCase));
            if (selectedGraphicStyleViewModel != null)
            {
                this.SelectedGraphicStyle = selectedGraphicStyleViewModel;
            }

            ReportingLogoFileViewModel selectedLogoViewModel = this.Logos.FirstOrDefault(logo => string.Equals(new FileInfo(logo.FilePath).Name, parameters.LogoFileName, StringComparison.InvariantCultureIgnoreCase));
            if (selectedLogoViewModel != null)
            {
                this.SelectedDefaultLogo = selectedLogoViewModel;
            }

            ReportingFooterViewModel selectedReportingFooterViewModel = this.Footers.FirstOrDefault(foot => string.Equals(foot.FooterLine, parameters.ProtocolFooter, StringComparison.InvariantCultureIgnoreCase));
            if (selectedReportingFooterViewModel != null)
            {
                // Only the matched footer stays marked as default.
                this.Footers.ForEach(foot => foot.IsDefault = false);
                selectedReportingFooterViewModel.IsDefault = true;
                this.SelectedReportFooter = selectedReportingFooterViewModel;
            }

            ReportingFileViewModel selectedProtocolStyle = this.ProtocolStyles.FirstOrDefault(style => string.Equals(new FileInfo(style.FilePath).Name, parameters.ProtocolLayoutFileName, StringComparison.InvariantCultureIgnoreCase));
            if (selectedProtocolStyle != null)
            {
                this.SelectedProtocolStyle = selectedProtocolStyle;
            }

            this.ReportAddressee = parameters.Addressee;
            this.ReportAddresseeOverwritten = parameters.AddresseeOverwritten;
            this.ShowPageNumbers = parameters.ShowPageNumbers;
            this.Initials = parameters.Initials;
            // The language is set before the title and subtitle. The language setter reloads both
            // from the definition, and the saved values written next must win over them.
            this.SelectedLanguage = parameters.Language;
            this.RemarksText = parameters.RemarksText;
            this.RemarksSubject = parameters.RemarksTitle;
            this.ShowCalculationDetails = parameters.ShowCalculationDetails;
            this.ShowLogo = parameters.ShowCompanyLogo;
            this.ShowGraphics = parameters.ShowGraphics;
            this.ReportSubTitle = parameters.Subtitle;
            this.ReportTitle = parameters.Title;
            this.WithDisclaimer = parameters.WithDisclaimer;

            // The saved disclaimer texts are written back into the shared ReportSettings entries
            // for the selected language. This changes what GetLocalizedDisclaimerText returns from
            // then on. If no entry for that language exists, nothing is written, and unlike on
            // reading, there is no fallback to the first entry.
            var disclaimer = ReportSettings.Instance.Disclaimer;
            var localizedDisclaimer = disclaimer?.LocalizedStrings?.FirstOrDefault(s => string.Equals(s.LanguageCode, this.SelectedLanguage, StringComparison.InvariantCultureIgnoreCase));
            if (localizedDisclaimer != null)
            {
                localizedDisclaimer.Text = parameters.FooterDisclaimer;
            }

            var reportDisclaimerText = ReportSettings.Instance.DisclaimerEndOfText;
            var localizedReportDisclaimer = reportDisclaimerText?.LocalizedStrings?.FirstOrDefault(s => string.Equals(s.LanguageCode, this.SelectedLanguage, StringComparison.InvariantCultureIgnoreCase));
            if (localizedReportDisclaimer != null)
            {
                localizedReportDisclaimer.Text = parameters.DisclaimerText;
            }

            this.Landscape = parameters.Landscape;
        }

        /// <summary>
        /// Returns the general options to their defaults after the repository is reloaded. The
        /// title, subtitle and description are refreshed only through the language setter. The
        /// addressee becomes empty and the override becomes null. With the gate up, no preview is
        /// rendered and nothing is saved.
        /// </summary>
        private void ResetGeneralParameters()
        {
            this.isInitialize = true;
            this.ShowLogo = ReportSettings.Instance.DisplayLogo;
            this.WithDisclaimer = ReportSettings.Instance.PrintDisclaimer;
            this.Initials = PersonalSettings.Instance.PersonalizeInitials;
            this.ReportAddressee = string.Empty;
            this.ReportAddresseeOverwritten = null;
            var currentActiveLanguage = ActiveLanguageConfiguration.GetActiveLanguage();
            this.SelectedLanguage = currentActiveLanguage.LanguageCode;
            this.RemarksText = string.Empty;
            this.RemarksSubject = string.Empty;
            this.ShowCalculationDetails = ReportSettings.Instance.CalculateDetails;
            this.ShowPageNumbers = ReportSettings.Instance.ShowPageNumbers;
            this.ShowGraphics = ReportSettings.Instance.DisplayGraphic && this.HasGraphics;
            this.Landscape = false;
            this.LoadProtocolStyles();
            this.LoadGraphicStyles();
            this.LoadLogos();
            this.LoadFootLines();
            this.isInitialize = false;
        }

        /// <summary>
        /// Converts a live parameter container into the form that is saved per report. Custom
        /// parameters are appended to the collection the saved object already holds.
        /// </summary>
        private static void FillReportParameters(SavedReportParameters savedParameter, ReportParameterContainer parameterContainer)
        {
            if (savedParameter == null || parameterContainer == null)
            {
                return;
            }

            parameterContainer.CustomParameters.ForEach(
                customParam => savedParameter.CustomReportParameters.Add(SavedReportParametersConverter.Convert(customParam)));

            // Addressee and AddresseeOverwritten both receive GeneralParameters.Addressee, which
            // GetSelectedValues has already resolved to the override when one is set. Layout and
            // logo paths keep only their file name, so "...\Layouts\A.xml" is saved as "A.xml",
            // and an empty path stays empty.
            savedParameter.GeneralReportParameters = new SavedGeneralReportParameters
            {
                Addressee = parameterContainer.GeneralParameters.Addressee,
                AddresseeOverwritten = parameterContainer.GeneralParameters.Addressee,
                DisclaimerText = parameterContainer.GeneralParameters.DisclaimerText,
                FooterDisclaimer = parameterContainer.GeneralParameters.FooterDisclaimer,
                FooterHeight = parameterContainer.GeneralParameters.FooterHeight,
                GraphicsLayoutFileName = string.IsNullOrEmpty(parameterContainer.GeneralParameters.GraphicsLayoutFileName) ? string.Empty : new FileInfo(parameterContainer.GeneralParameters.GraphicsLayoutFileName).Name,
                Initials = parameterContainer.GeneralParameters.Initials,
                Landscape = parameterContainer.GeneralParameters.Landscape,
                Language = parameterContainer.GeneralParameters.Language,
                LogoFileName = string.IsNullOrEmpty(parameterContainer.GeneralParameters.LogoFileName) ? string.Empty : new FileInfo(parameterContainer.GeneralParameters.LogoFileName).Name,
                ProtocolLayoutFileName = string.IsNullOrEmpty(parameterContainer.GeneralParameters.ProtocolLayoutFileName) ? string.Empty : new FileInfo(parameterContainer.GeneralParameters.ProtocolLayoutFileName).Name,
                ProtocolFooter = parameterContainer.GeneralParameters.ProtocolFooter,
                RemarksText = parameterContainer.GeneralParameters.RemarksText,
                RemarksTitle = parameterContainer.GeneralParameters.RemarksTitle,
                ShowCalculationDetails = parameterContainer.GeneralParameters.ShowCalculationDetails,
                ShowCompanyLogo = parameterContainer.GeneralParameters.ShowCompanyLogo,
                ShowGraphics = parameterContainer.GeneralParameters.ShowGraphics,
                ShowPageNumbers = parameterContainer.GeneralParameters.ShowPageNumbers,
                Subtitle = parameterContainer.GeneralParameters.Subtitle,
                Title = parameterContainer.GeneralParameters.Title,
                WithDisclaimer = parameterContainer.GeneralParameters.WithDisclaimer
            };
        }

        /// <summary>
        /// Handler for the view's Loaded command. It clears the old preview pages, then rebuilds
        /// and reselects the report list with the gate up.
        /// </summary>
        private void Loaded(object obj)
        {
            this.isInitialize = true;
            this.ResetPreviewPage();
            // The reselection usually runs SelectedReportChanged, which clears the gate itself and
            // renders the preview. Clearing the gate again afterwards covers the paths that return
            // early.
            this.RefreshAvailableReports();
            this.isInitialize = false;
        }

        /// <summary>
        /// Reacts to a new selection: it loads the definition, restores saved options, resolves the
        /// addressee, rebuilds the parameter view model and its event wiring, and then renders
        /// once. The early returns for a missing report or definition do not render a preview.
        /// </summary>
        private void SelectedReportChanged(Guid? oldSelectedReportId)
        {
            this.isInitialize = true;

            if (this.SelectedReport == null)
            {
                this.definition = null;
            }
            else
            {
                // The definition is looked up by both the archive id and the reporting logic id of
                // the descriptor.
                this.definition = TaxModuleManager.Instance.ActiveModule.GetReportDefintion(this.SelectedReport.ArchiveId, this.SelectedReport.ReportingLogicId);
            }

            if (oldSelectedReportId != null)
            {
                this.lastSelectedReportId = oldSelectedReportId.Value;
            }

            // Runs even when the definition is null, so a cleared selection also clears the title,
            // subtitle and description.
            this.SetDescriptionsByLanguageCode();

            if (this.SelectedReport == null)
            {
                this.SelectedReportViewModel = null;
                return;
            }

            if (this.definition == null)
            {
                return;
            }

            // The || binds weaker than &&, so the report has graphics if it ships a graphic file,
            // or if its HasGraphics flag is set and true.
            this.HasGraphics = this.definition.ReportingFiles.Any(reportingFile => reportingFile.ReportingFileType == ReportingFileTypes.Graphic) || this.definition.HasGraphics != null && this.definition.HasGraphics.Value;
            // A report without graphics forces ShowGraphics off. A report with graphics keeps the
            // user's previous choice.
            this.ShowGraphics = this.ShowGraphics && this.HasGraphics;
            // The addressee before loading is captured so that the module's default addressee can
            // be compared with it after the saved settings are applied.
            var oldAdressee = this.ReportAddressee;
            this.LoadParameterSettings();
            this.ReportAddressee = TaxModuleManager.Instance.ActiveModule.GetDefaultAddressee();
            // The override is dropped only when the same report is reselected, as after a Loaded
            // refresh, and the module's default addressee has changed. In every other case, only
            // blank overrides are turned into null.
            if (!String.Equals(this.ReportAddressee, oldAdressee, StringComparison.CurrentCulture) && this.lastSelectedReportId == this.SelectedReport.ArchiveId)
            {
                this.ReportAddresseeOverwritten = null;
            }
            else
            {
                if (string.IsNullOrWhiteSpace(this.ReportAddresseeOverwritten) == true)
                {
                    this.ReportAddresseeOverwritten = null;
                }
            }

            // Handlers must come off the old parameter view models before the instance is
            // replaced, and go onto the new ones afterwards. Otherwise edits in a discarded report
            // would keep refreshing the preview.
            this.UnsubcsribeEvents();
            this.SelectedReportViewModel = new ReportViewModel(this.definition, this);
            this.SubcsribeEvents();

            this.RaisePropertyChanged(() => this.HasCalculationDetails);
            this.isInitialize = false;
            // The old id lets ShowPrintPreview keep the current page index only when the same
            // report stays selected.
            this.ShowPrintPreview(oldSelectedReportId);
        }

        /// <summary>
        /// Wires parameter edits to the preview. Types are compared exactly with GetType, so a
        /// subclass of these four types gets no handler. UnsubcsribeEvents must mirror this list.
        /// </summary>
        private void SubcsribeEvents()
        {
            if (this.SelectedReportViewModel == null)
            {
                return;
            }

            foreach (var param in this.SelectedReportViewModel.ReportParameters)
            {
                if (param.GetType() == typeof(HierarchyReportParameterViewModel))
                {
                    ((HierarchyReportParameterViewModel)param).PropertyChanged += this.OnHierarchyReportParameterPropertyChanged;
                }
                else if (param.GetType() == typeof(SelectionReportParameterViewModel))
                {
                    ((SelectionReportParameterViewModel)param).PropertyChanged += this.OnSelectionReportParameterPropertyChanged;
                }
                else if (param.GetType() == typeof(StringReportParameterViewModel))
                {
                    ((StringReportParameterViewModel)param).PropertyChanged += this.OnStringReportParameterPropertyChanged;
                }
                else if (param.GetType() == typeof(BooleanReportParameterViewModel))
                {
                    ((BooleanReportParameterViewModel)param).PropertyChanged += this.OnBooleanReportParameterPropertyChanged;
                }
            }
        }

        private void UnsubcsribeEvents()
        {
            if (this.SelectedReportViewModel == null)
            {
                return;
            }

            foreach (var param in this.SelectedReportViewModel.ReportParameters)
            {
                if (param.GetType() == typeof(HierarchyReportParameterViewModel))
                {
                    ((HierarchyReportParameterViewModel)param).PropertyChanged -= this.OnHierarchyReportParameterPropertyChanged;
                }
                else if (param.GetType() == typeof(SelectionReportParameterViewModel))
                {
                    ((SelectionReportParameterViewModel)param).PropertyChanged -= this.OnSelectionReportParameterPropertyChanged;
                }
                else if (param.GetType() == typeof(StringReportParameterViewModel))
                {
                    ((StringReportParameterViewModel)param).PropertyChanged -= this.OnStringReportParameterPropertyChanged;
                }
                else if (param.GetType() == typeof(BooleanReportParameterViewModel))
                {
                    ((BooleanReportParameterViewModel)param).PropertyChanged -= this.OnBooleanReportParameterPropertyChanged;
                }
            }
        }

        private void OnSelectionReportParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes of Value refresh the preview, and only when the new value is not null.
            // Clearing a selection therefore does not rerender.
            if (e.PropertyName == PropertyHelper<SelectionReportParameterViewModel>.GetPropertyName(p => p.Value))
            {
                if ((sender as SelectionReportParameterViewModel)?.Value != null)
                {
                    this.ShowPrintPreview();
                }
            }
        }

        private void OnHierarchyReportParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Any change of the selected tree item rerenders, including a change to null.
            if (e.PropertyName == PropertyHelper<HierarchyReportParameterViewModel>.GetPropertyName<ToggleTreeViewItem>(p => p.SelectedValue))
            {
                this.ShowPrintPreview();
            }
        }

        private void OnStringReportParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A null string value does not rerender. An empty string does.
            if (e.PropertyName == PropertyHelper<StringReportParameterViewModel>.GetPropertyName(p => p.Value))
            {
                if ((sender as StringReportParameterViewModel)?.Value != null)
                {
                    this.ShowPrintPreview();
                }
            }
        }

        private void OnBooleanReportParameterPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PropertyHelper<BooleanReportParameterViewModel>.GetPropertyName(p => p.Value))
            {
                // Every boolean value change rerenders, whether the new value is true or false.
                if (sender is BooleanReportParameterViewModel)
                {
                    this.ShowPrintPreview();
                }
            }
        }

        /// <summary>
        /// Saves the current parameters and renders a fresh preview off the UI thread. A newer call
        /// cancels the previous one. This method is async void, so callers neither wait for it nor
        /// see its failures after the first await.
        /// </summary>
        private async void ShowPrintPreview(Guid? oldSelectedReportId = null)
        {
            if (this.isInitialize)
            {
                return;
            }

            // Missing required values throw from here. This happens before the try block, so its
            // handlers do not catch them.
            ReportParameterContainer reportParameters = this.GetReportParameterContainer();

            if (reportParameters == null)
            {
                return;
            }

            // Parameters are saved on every refresh, before rendering and whether or not the
            // render later succeeds.
            SavedReportParameters parameterBase = new SavedReportParameters(this.SelectedReportViewModel.ReportId);
            FillReportParameters(parameterBase, reportParameters);
            ReportParametersHandler.Instance.SaveParameters(parameterBase);

            var newCancellationTokenSource = new CancellationTokenSource();
            // Cancelling the previous source makes that run throw OperationCanceledException at
            // its next token check, so it stops before or after executing the report.
            var old = Interlocked.Exchange(ref this.cancellationTokenSource, newCancellationTokenSource);
            old?.Cancel();
            CancellationToken cancellationToken = newCancellationTokenSource.Token;
            this.IsLoading = true;
            var index = 0;
            // The current page index is kept when the same report stays selected, and otherwise
            // the preview starts at the first page. For example, editing the title while on page 3
            // reopens index 2 if the new render still has at least three pages. If it has fewer,
            // SetNewPreviewPage falls back to 0.
            if (!oldSelectedReportId.HasValue || oldSelectedReportId.Value == this.SelectedReport.ArchiveId)
            {
                index = this.printPreviewPageItems.IndexOf(this.CurrentPrintPreviewPageItem);
            }
            // IndexOf returns -1 when no page is shown, and that is raised to 0.
            var newIndex = Math.Max(index, 0);

            try
            {
                // The await resumes on the calling context, so the page list and the bound
                // properties below are updated there.
                var imageList = await GetPrintPreviewImagesAsync(reportParameters, this.SelectedReportViewModel.ReportDefinition, cancellationToken);
                this.IsLoading = false;
                this.printPreviewPageItems.Clear();
                this.printPreviewPageItems.AddRange(from n in imageList select new PrintPreviewPageViewModel(n));
                if (printPreviewPageItems.Count > 0)
                {
                    this.SetNewPreviewPage(newIndex);
                }
                else
                {
                    this.ResetPreviewPage();
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                // On any other failure the error is logged. If this is still the latest run,
                // loading ends and the previous pages stay visible at the saved index.
                Logger.Error("Print preview could not be rendered", exception);
                if (!cancellationToken.IsCancellationRequested)
                {
                    this.IsLoading = false;
                    this.SetNewPreviewPage(newIndex);
                }
            }
        }

        /// <summary>
        /// Runs the report and rasterizes it on a thread-pool task. The token is checked before and
        /// after report execution, but the execution itself cannot be interrupted. A token
        /// cancelled before the task starts leaves the task cancelled without running.
        /// </summary>
        private Task<List<Image>> GetPrintPreviewImagesAsync(ReportParameterContainer container, ReportDefinition reportDefinition, CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(
                () =>
                    {
                        cancellationToken.ThrowIfCancellationRequested();
                        var result = TaxModuleManager.Instance.ActiveModule.ExecuteReport(container, reportDefinition);
                        cancellationToken.ThrowIfCancellationRequested();
                        return this.GetImages(result);
                    },
                cancellationToken);
        }

        /// <summary>
        /// Gates Open and Export. Without a selected report, GetReportParameterContainer would
        /// return null.
        /// </summary>
        private bool CanExecute(object obj)
        {
            return this.SelectedReport != null;
        }

        private void PreviewBackward(object obj)
        {
            // Clamped at the first page. With no current page, IndexOf gives -1 and the result is
            // still 0.
            var newIndex = Math.Max(this.printPreviewPageItems.IndexOf(this.CurrentPrintPreviewPageItem) - 1, 0);
            this.SetNewPreviewPage(newIndex);
        }

        private void PreviewForward(object obj)
        {
            // Clamped at the last page. With an empty list this gives Min(0, -1) = -1, and
            // SetNewPreviewPage then resets the preview.
            var index = Math.Min(this.printPreviewPageItems.IndexOf(this.CurrentPrintPreviewPageItem) + 1, this.printPreviewPageItems.Count - 1);
            this.SetNewPreviewPage(index);
        }

        /// <summary>
        /// Shows the page at newIndex, recomputes the navigation flags and updates the page text.
        /// An index past the end falls back to the first page. A negative index, which only an
        /// empty list can produce, resets the preview.
        /// </summary>
        private void SetNewPreviewPage(int newIndex)
        {
            if (this.printPreviewPageItems.Count - 1 < newIndex)
            {
                newIndex = 0;
            }

            // For example, on index 4 of five pages, next is false and previous is true. While
            // loading, both are false.
            this.CanGoToNextPage = !this.IsLoading && newIndex < this.printPreviewPageItems.Count - 1;
            this.CanGoToPreviewsPage = !this.IsLoading && newIndex > 0;

            if (newIndex >= 0 && newIndex <= this.printPreviewPageItems.Count - 1)
            {
                this.CurrentPrintPreviewPageItem = this.printPreviewPageItems[newIndex];
                this.RaisePropertyChanged(() => this.PageOfPageDescription);
            }
            else
            {
                this.ResetPreviewPage();
            }
        }

        /// <summary>
        /// Clears the pages and the navigation state, and refreshes the page text to 0 of 0.
        /// </summary>
        private void ResetPreviewPage()
        {
            this.CanGoToNextPage = false;
            this.CanGoToPreviewsPage = false;
            this.CurrentPrintPreviewPageItem = null;
            this.printPreviewPageItems.Clear();

            this.RaisePropertyChanged(() => this.PageOfPageDescription);
        }

        /// <summary>
        /// Turns a PDF report into one Image per page, using default rendering settings. Any other
        /// report type throws ArgumentOutOfRangeException. Inside the preview task that exception
        /// faults the awaited task, and ShowPrintPreview logs it and keeps the previous pages.
        /// </summary>
        private List<Image> GetImages(IReportResult reportResult)
        {
            var result = new List<Image>();
            if (reportResult.ReportType == ReportType.Pdf)
            {
                // The PDF bytes are read from memory. Each page is rendered while the document is
                // still open, and the images are returned in page order after the document and
                // stream are disposed.
                using (var stream = new MemoryStream(reportResult.Report))
                {
                    using (var document = new Document(stream))
                    {
                        foreach (var page in document.Pages)
                        {
                            result.Add(page.Render(new RenderingSettings(), null));
                        }
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        /// <summary>
        /// Reloads the title and subtitle for the selected language, and the description, from the
        /// definition. It clears all three when there is no definition. The gate is raised during
        /// the updates so that these setters do not start three previews. It is then restored to
        /// its earlier value rather than cleared, because callers may already hold it up.
        /// </summary>
        private void SetDescriptionsByLanguageCode()
        {
            var oldInitialize = this.isInitialize;
            if (isInitialize == false)
            {
                this.isInitialize = true;
            }

            if (this.definition != null)
            {
                this.ReportTitle = this.definition.ReportTitle.GetText(this.SelectedLanguage);
                this.ReportSubTitle = this.definition.ReportSubtitle.GetText(this.SelectedLanguage);
                // The description uses the GetText overload without a language argument, unlike
                // the title and subtitle.
                this.Description = this.definition.ReportDescription.GetText();
            }
            else
            {
                this.ReportTitle = string.Empty;
                this.ReportSubTitle = string.Empty;
                this.Description = string.Empty;
            }

            this.isInitialize = oldInitialize;
        }

        /// <summary>
        /// Builds the engine input for the selected report, or returns null when none is selected.
        /// Every required parameter is checked first. A missing value object throws
        /// InvalidParameterException, and a value object whose ParameterValue is null throws
        /// InvalidParameterValueException. Both messages end with the parameter title in quotes.
        /// </summary>
        private ReportParameterContainer GetReportParameterContainer()
        {
            if (this.SelectedReport != null)
            {
                ReportParameterContainer result = new ReportParameterContainer
                {
                    ReportId = this.SelectedReport.ArchiveId,
                    GeneralParameters = this.GetSelectedValues()
                };

                var invalidParameterList = this.SelectedReportViewModel.ReportParameters.Where(vm => vm.IsRequired);
                foreach (var invalidParameter in invalidParameterList)
                {
                    var validValue = invalidParameter.GetParameterValue();
                    if (validValue == null)
                    {
                        throw new InvalidParameterException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidParameterExceptionText + " '{0}'", invalidParameter.Title));
                    }

                    if (validValue.ParameterValue == null)
                    {
                        throw new InvalidParameterValueException(string.Format(CultureInfo.CurrentCulture, Resources.InvalidParameterValueExceptionText + " '{0}'", invalidParameter.Title));
                    }
                }

                // Validation only covers required parameters. Values of all parameters are added,
                // in the order GetParameterValues returns them.
                result.CustomParameters.AddRange(this.SelectedReportViewModel.GetParameterValues());
                return result;
            }

            return null;
        }

        /// <summary>
        /// Runs the report synchronously while a progress indicator is shown, writes the PDF to a
        /// temporary file and opens it with the shell. Any report type other than PDF ends
        /// silently.
        /// </summary>
        private void OpenFile()
        {
            using (ProgressIndicator.ShowProgressIndicator())
            {
                var reportParameters = this.GetReportParameterContainer();
                var reportResult = TaxModuleManager.Instance.ActiveModule.ExecuteReport(reportParameters, this.SelectedReportViewModel.ReportDefinition);
                if (reportResult.ReportType != ReportType.Pdf)
                {
                    return;
                }

                // GetTempFileName creates an empty .tmp file. The report is written to a sibling
                // path with a .pdf extension.
                var path = Path.ChangeExtension(Path.GetTempFileName(), PDF_FILE_EXTENSION);
                using (var stream = new FileStream(path, FileMode.Create))
                {
                    stream.Write(reportResult.Report, 0, reportResult.Report.Length);
                }

                try
                {
                    // Starting a document path relies on the shell's file association. A failure
                    // is logged and reported in a message box instead of being thrown.
                    Process.Start(path);
                }
                catch (Exception exception)
                {
                    Logger.Error("Process can not starting", exception);
                    DXMessageBox.Show(Application.Current.MainWindow, Resources.ShowReportProcessFailedExceptionText, Resources.ShowReportProcessFailedExceptionWindowTitleText, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                }
            }
        }

        /// <summary>
        /// Asks for the target file first, so a cancelled dialog never runs the report. It then
        /// runs the report, writes the PDF and opens the written file.
        /// </summary>
        private void ExportAndOpenFile(object o)
        {
            var dialog = this.CreateInitializedSaveFileDialog();
            var result = dialog.ShowDialog();
            if (!result.HasValue || result.Value != true)
            {
                return;
            }

            using (ProgressIndicator.ShowProgressIndicator())
            {
                var reportParameters = this.GetReportParameterContainer();
                var reportResult = TaxModuleManager.Instance.ActiveModule.ExecuteReport(reportParameters, this.SelectedReportViewModel.ReportDefinition);
                if (reportResult.ReportType != ReportType.Pdf)
                {
                    return;
                }

                string filename = dialog.FileName;
                try
                {
                    using (var stream = new FileStream(filename, FileMode.Create))
                    {
                        stream.Write(reportResult.Report, 0, reportResult.Report.Length);
                    }
                }
                catch (IOException)
                {
                    // Only IOException, such as a file open elsewhere, is caught here. The user is
                    // told, and the file is not launched.
                    MessageBoxTaxHelper.Show(Resources.FileLockedTitle, Resources.FileLockedDescription, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return;
                }

                try
                {
                    Process.Start(filename);
                }
                catch (Exception exception)
                {
                    Logger.Error("Process can not starting", exception);
                    DXMessageBox.Show(Application.Current.MainWindow, Resources.ShowReportProcessFailedExceptionText, Resources.ShowReportProcessFailedExceptionWindowTitleText, MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.OK, MessageBoxOptions.None, FloatingMode.Window);
                }
            }
        }

        /// <summary>
        /// Prepares the save dialog. The starting folder is the folder of the open file; if no file
        /// is open, it is the default save directory when that exists, and otherwise no folder is
        /// set. The proposed name is numbered uniquely in the first two cases and is the plain
        /// report title in the last.
        /// </summary>
        private Microsoft.Win32.SaveFileDialog CreateInitializedSaveFileDialog()
        {
            var currentOpenFileName = ViewModelLocator.MainWindow.OpenFileName;

            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                AddExtension = true,
                Filter = string.Format(Resources.DefaultOpenTaxFileDialogFilter, PDF_DEFAULT_FILE_FILTER, PDF_DEFAULT_FILE_FILTER),
                Title = Resources.SaveAsFileDialogTitle
            };

            if (!string.IsNullOrWhiteSpace(currentOpenFileName))
            {
                dialog.InitialDirectory = Path.GetDirectoryName(currentOpenFileName);
                dialog.FileName = this.GetFileName(dialog.InitialDirectory);
            }
            else
            {
                var path = SelneRelSettings.Instance.DefaultSaveDirecotryPath;

                if (!string.IsNullOrWhiteSpace(path))
                {
                    // Environment variables are expanded, and Uri turns the value, whether an
                    // absolute path or a file URI, into a local path.
                    path = Environment.ExpandEnvironmentVariables(path);
                    var uri = new Uri(path);
                    if (Directory.Exists(uri.LocalPath))
                    {
                        dialog.InitialDirectory = uri.LocalPath;
                        dialog.FileName = this.GetFileName(uri.LocalPath);
                    }
                    else
                    {
                        dialog.FileName = this.ReportTitle;
                    }
                }
                else
                {
                    dialog.FileName = this.ReportTitle;
                }
            }

            return dialog;
        }

        /// <summary>
        /// Returns a PDF file name, not a full path, derived from the report title that does not
        /// yet exist in the folder. For example, if "Summary.pdf" and "Summary 1.pdf" exist, it
        /// returns "Summary 2.pdf". Because ChangeExtension replaces the part after the last dot, a
        /// title like "Plan v1.2" becomes "Plan v1.pdf".
        /// </summary>
        private string GetFileName(string path)
        {
            var number = 1;
            string filteredFilename = this.ReportTitle;
            var filename = Path.ChangeExtension(filteredFilename, PDF_FILE_EXTENSION);
            try
            {
                while (File.Exists(Path.Combine(path, filename)))
                {
                    filename = Path.ChangeExtension(filteredFilename + ' ' + number, PDF_FILE_EXTENSION);
                    number++;
                }
            }
            catch (Exception)
            {
                // If probing the folder fails, for example because of invalid characters, the
                // unnumbered name is returned.
                filename = Path.ChangeExtension(filteredFilename, PDF_FILE_EXTENSION);
            }

            return filename;
        }
    }
}

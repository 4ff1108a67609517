/*
 * Edits the report print options: on construction it copies values from the ReportSettings
 * singleton into its own fields, lets the view change them, and writes them back only when Save is
 * called. Changing one of the three custom folders reloads the matching list of graphic styles,
 * protocol styles or logos through inherited loaders, then re-announces the matching selection.
 * Save respects the Is...Editable flags of ReportSettings, replaces the stored footers and
 * persists, then sends UpdateReportingOptionsMessage. ApplySharedSettings changes only this view
 * model, so its values also need Save to reach the settings.
 */
namespace LorroTia.SelneRel.ViewModel.Options
{
    using System.Linq;
    using System.Windows.Forms;
    using System.Windows.Input;

    using LorroTia.EvriVia.WpfControls.Commands;
    using LorroTia.SelneRel.Logic;
    using LorroTia.SelneRel.Messaging;
    using LorroTia.SelneRel.Properties;

    using DevExpress.Mvvm;

    /// <summary>
    /// Footers, the selected styles and logo, the Load methods and CreateEmptyFooter are inherited
    /// from ReportingOptionsViewModelBase.
    /// </summary>
    public class ProtocolOptionsViewModel : ReportingOptionsViewModelBase
    {
        #region Member Fields

        /// <summary>
        /// These backing fields hold the edited values; ReportSettings keeps its own values until
        /// Save copies these back.
        /// </summary>
        private string customGraphicsStyleFolder;

        private string customStylesFolder;

        private string customLogoFolder;

        private int footerHeight;

        private bool displayGraphic;

        private bool displayLogo;

        private bool calculateDetails;

        private bool showPageNumbers;

        private bool printDisclaimer;

        private ICommand customGraphicsStyleFolderCommand;

        private ICommand customStylesFolderCommand;

        private ICommand createFootLineCommand;

        private ICommand customLogoFolderCommand;

        private ICommand applySharedSettingsButtonCommand;

        #endregion

        #region Constructor(s)

        /// <summary>
        /// Loading goes through the property setters, so the folder setters already trigger the
        /// style and logo loads during construction.
        /// </summary>
        public ProtocolOptionsViewModel()
        {
            LoadProtocolOptionsData();
        }

        #endregion

        #region Public Properties

        public string CustomGraphicsStyleFolder
        {
            get
            {
                return customGraphicsStyleFolder;
            }
            set
            {
                customGraphicsStyleFolder = value;
                RaisePropertyChanged(() => CustomGraphicsStyleFolder);
                // Unlike the other two folders there is no equality check here: assigning the same
                // path still reloads the graphic styles, as happens when GetDirectory's dialog is
                // canceled.
                LoadGraphicStyles(true, value);
                RaisePropertyChanged(() => SelectedGraphicStyle);
            }
        }

        public string CustomStylesFolder
        {
            get
            {
                return customStylesFolder;
            }
            set
            {
                // The field starts as null, so a null folder from ReportSettings in the
                // constructor leaves the protocol styles unloaded. An unchanged path returned by a
                // canceled dialog skips the reload.
                if (customStylesFolder != value)
                {
                    customStylesFolder = value;
                    RaisePropertyChanged(() => CustomStylesFolder);
                    LoadProtocolStyles(true, value);
                    RaisePropertyChanged(() => SelectedProtocolStyle);
                }
            }
        }

        public string CustomLogoFolder
        {
            get
            {
                return customLogoFolder;
            }
            set
            {
                // Same guard as CustomStylesFolder: LoadLogos runs only when the path actually
                // changes.
                if (customLogoFolder != value)
                {
                    customLogoFolder = value;
                    RaisePropertyChanged(() => CustomLogoFolder);
                    LoadLogos(true, value);
                    RaisePropertyChanged(() => SelectedDefaultLogo);
                }
            }
        }

        public int FooterHeight
        {
            get
            {
                return footerHeight;
            }
            set
            {
                footerHeight = value;
                RaisePropertyChanged("FooterHeight");
            }
        }

        public bool DisplayGraphic
        {
            get
            {
                return displayGraphic;
            }
            set
            {
                displayGraphic = value;
                RaisePropertyChanged("DisplayGraphic");
            }
        }

        public bool DisplayLogo
        {
            get
            {
                return displayLogo;
            }
            set
            {
                displayLogo = value;
                RaisePropertyChanged("DisplayLogo");
            }
        }

        public bool CalculateDetails
        {
            get
            {
                return calculateDetails;
            }
            set
            {
                calculateDetails = value;
                RaisePropertyChanged("CalculateDetails");
            }
        }

        public bool ShowPageNumbers
        {
            get
            {
                return showPageNumbers;
            }
            set
            {
                showPageNumbers = value;
                RaisePropertyChanged("ShowPageNumbers");
            }
        }

        public bool PrintDisclaimer
        {
            get
            {
                return printDisclaimer;
            }
            set
            {
                printDisclaimer = value;
                RaisePropertyChanged("PrintDisclaimer");
            }
        }

        /// <summary>
        /// These flags are read from ReportSettings on every access and raise no change
        /// notification, so the view sees whatever ReportSettings holds when it reads them.
        /// </summary>
        public bool IsCustomGraphicsStyleFolderEditable
        {
            get { return ReportSettings.Instance.IsCustomGraphicsStyleFolderEditable; }
        }

        public bool IsCustomStylesFolderEditable
        {
            get { return ReportSettings.Instance.IsCustomStylesFolderEditable; }
        }

        public bool IsCustomLogoFolderEditable
        {
            get { return ReportSettings.Instance.IsCustomLogoFolderEditable; }
        }

        public bool IsDisclaimerEditable
        {
            get { return ReportSettings.Instance.IsDisclaimerEditable; }
        }

        public bool IsFooterHeightEditable
        {
            get { return ReportSettings.Instance.IsFooterHeightEditable; }
        }

        public bool IsDefaultProtocolStyleEditable
        {
            get { return ReportSettings.Instance.IsDefaultProtocolStyleEditable; }
        }

        public bool IsDefaultGraphicStyleEditable
        {
            get { return ReportSettings.Instance.IsDefaultGraphicStyleEditable; }
        }

        public bool IsDefaultLogoFileEditable
        {
            get { return ReportSettings.Instance.IsDefaultLogoFileEditable; }
        }

        /// <summary>
        /// The apply button is shown only when ReportSettings reports shared print options.
        /// </summary>
        public bool IsApplySharedSettingsButtonVisible
        {
            get { return ReportSettings.Instance.HasSharedSettingsPrintOptions; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// Each folder, default file and the footer height is written only when ReportSettings
        /// marks it editable, so a non-editable value keeps its stored setting whatever the view
        /// shows.
        /// </summary>
        internal void Save()
        {
            if (ReportSettings.Instance.IsCustomGraphicsStyleFolderEditable)
            {
                ReportSettings.Instance.CustomGraphicsStyleFolder = CustomGraphicsStyleFolder;
            }

            if (ReportSettings.Instance.IsCustomStylesFolderEditable)
            {
                ReportSettings.Instance.CustomStylesFolder = CustomStylesFolder;
            }

            if (ReportSettings.Instance.IsCustomLogoFolderEditable)
            {
                ReportSettings.Instance.CustomLogoFolder = CustomLogoFolder;
            }

            // A null selection leaves the stored default unchanged. The first argument is false
            // for the protocol style here and true for the graphic style below.
            var selectedStyle = SelectedProtocolStyle;
            if (selectedStyle != null && ReportSettings.Instance.IsDefaultProtocolStyleEditable)
            {
                ReportSettings.Instance.SetDefaultLayoutFileFullPath(false, selectedStyle.FilePath);
            }

            var selectedGraphicStyle = SelectedGraphicStyle;
            if (selectedGraphicStyle != null && ReportSettings.Instance.IsDefaultGraphicStyleEditable)
            {
                ReportSettings.Instance.SetDefaultLayoutFileFullPath(true, selectedGraphicStyle.FilePath);
            }

            var selectedLogo = SelectedDefaultLogo;
            if (selectedLogo != null && ReportSettings.Instance.IsDefaultLogoFileEditable)
            {
                ReportSettings.Instance.SetDefaultLogoFileFullPath(selectedLogo.FilePath);
            }

            if (ReportSettings.Instance.IsFooterHeightEditable)
            {
                ReportSettings.Instance.FooterHeight = FooterHeight;
            }

            // The five display flags have no editable check and are always written.
            ReportSettings.Instance.DisplayGraphic = DisplayGraphic;
            ReportSettings.Instance.DisplayLogo = DisplayLogo;
            ReportSettings.Instance.CalculateDetails = CalculateDetails;
            ReportSettings.Instance.ShowPageNumbers = ShowPageNumbers;
            ReportSettings.Instance.PrintDisclaimer = PrintDisclaimer;

            // The stored footers are rebuilt from scratch: read-only footers are left out, and the
            // others are copied into new ReportFooter objects carrying their line and default
            // flag.
            ReportSettings.Instance.Footers.Clear();
            foreach (ReportingFooterViewModel fvm in Footers.Where(fvm => !fvm.IsReadOnly))
            {
                ReportSettings.Instance.Footers.Add(new ReportFooter { FooterLine = fvm.FooterLine, IsDefault = fvm.IsDefault });
            }

            // The update message is sent only after the settings are persisted.
            ReportSettings.Instance.Save();
            Messenger.Default.Send(new UpdateReportingOptionsMessage());
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each command is created lazily on first access and reused afterward.
        /// </summary>
        public ICommand CustomGraphicsStyleFolderCommand
        {
            get
            {
                return customGraphicsStyleFolderCommand ?? (customGraphicsStyleFolderCommand = new RelayCommand(GetCustomGraphicsStyleDirectory));
            }
        }

        public ICommand CustomStylesFolderCommand
        {
            get
            {
                return customStylesFolderCommand ?? (customStylesFolderCommand = new RelayCommand(GetCustomStylesDirectory));
            }
        }

        /// <summary>
        /// CreateEmptyFooter is the inherited method and receives the command parameter directly.
        /// </summary>
        public ICommand CreateFootLineCommand
        {
            get { return createFootLineCommand ?? (createFootLineCommand = new RelayCommand(CreateEmptyFooter)); }
        }

        public ICommand CustomLogoFolderCommand
        {
            get
            {
                return customLogoFolderCommand ?? (customLogoFolderCommand = new RelayCommand(GetCustomLogoFolderDirectory));
            }
        }

        public ICommand ApplySharedSettingsButtonCommand
        {
            get
            {
                // The command parameter is ignored.
                return applySharedSettingsButtonCommand ?? (applySharedSettingsButtonCommand = new RelayCommand(param => ApplySharedSettings()));
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The sender argument is the command parameter and is unused. The chosen folder goes
        /// through the property setter, so reloading follows that setter's rules.
        /// </summary>
        private void GetCustomGraphicsStyleDirectory(object sender)
        {
            CustomGraphicsStyleFolder = GetDirectory(CustomGraphicsStyleFolder, Resources.SelectSystemFolder);
        }

        private void GetCustomStylesDirectory(object sender)
        {
            CustomStylesFolder = GetDirectory(CustomStylesFolder, Resources.SelectLayoutFolder);
        }

        private void GetCustomLogoFolderDirectory(object sender)
        {
            CustomLogoFolder = GetDirectory(CustomLogoFolder, Resources.SelectLogoFolder);
        }

        /// <summary>
        /// Returns the given path unchanged unless the dialog is confirmed with OK; for example,
        /// canceling with a folder preselected yields that same folder. With ShowNewFolderButton
        /// off, only existing folders can be picked, and the dialog is disposed when the using
        /// block ends.
        /// </summary>
        private static string GetDirectory(string predefinedOpenPath, string description)
        {
            var resultPath = predefinedOpenPath;
            using (var folderBrowserDialog = new FolderBrowserDialog())
            {
                folderBrowserDialog.Description = description;
                folderBrowserDialog.SelectedPath = predefinedOpenPath;
                folderBrowserDialog.ShowNewFolderButton = false;
                if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
                {
                    resultPath = folderBrowserDialog.SelectedPath;
                }
            }
            return resultPath;
        }

        /// <summary>
        /// Only the three folders, the footer height and the five flags are loaded here; selections
        /// and footers are not set by this method.
        /// </summary>
        private void LoadProtocolOptionsData()
        {
            CustomGraphicsStyleFolder = ReportSettings.Instance.CustomGraphicsStyleFolder;
            CustomStylesFolder = ReportSettings.Instance.CustomStylesFolder;
            CustomLogoFolder = ReportSettings.Instance.CustomLogoFolder;
            FooterHeight = ReportSettings.Instance.FooterHeight;
            DisplayGraphic = ReportSettings.Instance.DisplayGraphic;
            DisplayLogo = ReportSettings.Instance.DisplayLogo;
            CalculateDetails = ReportSettings.Instance.CalculateDetails;
            ShowPageNumbers = ReportSettings.Instance.ShowPageNumbers;
            PrintDisclaimer = ReportSettings.Instance.PrintDisclaimer;
        }

        /// <summary>
        /// Only the flags for which the shared settings hold a value are replaced, and the others
        /// keep their current value. Nothing is written to ReportSettings until Save runs.
        /// </summary>
        private void ApplySharedSettings()
        {
            if (ReportSettings.Instance.GetSharedSettingsDisplayGraphic.HasValue)
            {
                DisplayGraphic = ReportSettings.Instance.GetSharedSettingsDisplayGraphic.Value;
            }

            if (ReportSettings.Instance.GetSharedSettingsDisplayLogo.HasValue)
            {
                DisplayLogo = ReportSettings.Instance.GetSharedSettingsDisplayLogo.Value;
            }

            if (ReportSettings.Instance.GetSharedSettingsCalculateDetails.HasValue)
            {
                CalculateDetails = ReportSettings.Instance.GetSharedSettingsCalculateDetails.Value;
            }

            if (ReportSettings.Instance.GetSharedSettingsShowPageNumbers.HasValue)
            {
                ShowPageNumbers = ReportSettings.Instance.GetSharedSettingsShowPageNumbers.Value;
            }

            if (ReportSettings.Instance.GetSharedSettingsPrintDisclaimer.HasValue)
            {
                PrintDisclaimer = ReportSettings.Instance.GetSharedSettingsPrintDisclaimer.Value;
            }
        }

        #endregion
    }
}

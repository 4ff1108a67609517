/*
 * Edits the Excel template options: a list of template folders plus a logo path and a logo height,
 * loaded from and written back to the ExcelSettingsHandler singleton. The constructor fills the
 * folder list through LoadSettings. After that, rows are added, browsed and removed through the
 * shared CustomTemplateDirectories collection. Save rebuilds the handler's user folder list from
 * that collection and then persists it. Folders from the read-only setting are shown next to user
 * folders but never written back, and the logo values are written only when the handler reports
 * them as editable.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using System.IO;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;
using System.Windows.Forms;
using LorroTia.SelneRel.Modules.ExcelIntegration.Settings;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.ExcelIntegration.Properties.Resources;

    public class CustomExcelTemplateOptionsViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by all instances and used here only to warn about folders that are missing on
        /// disk.
        /// </summary>
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(CustomExcelTemplateOptionsViewModel));

        #region Constructor
        public CustomExcelTemplateOptionsViewModel()
        {
            // Created before LoadSettings so that the loaded rows have a collection to join.
            this.CustomTemplateDirectories = new ObservableCollection<CustomExcelTemplateOptionsFolderItemViewModel>();

            this.LoadSettings();
        }
        #endregion Constructor

        #region Properties
        private int logoHeight;
        public int LogoHeight
        {
            get
            {
                return this.logoHeight;
            }
            set
            {
                this.logoHeight = value;
                this.RaisePropertyChanged(() => this.LogoHeight);
            }
        }

        /// <summary>
        /// Set once in LoadSettings without a change notification, so it reflects the handler's
        /// state at construction.
        /// </summary>
        public bool IsLogoHeightEditable { get; private set; }

        private string logoPath;
        public string LogoPath
        {
            get
            {
                return this.logoPath;
            }
            set
            {
                this.logoPath = value;
                this.RaisePropertyChanged(() => this.LogoPath);
            }
        }

        public bool IsLogoPathEditable { get; private set; }
        
        public ObservableCollection<CustomExcelTemplateOptionsFolderItemViewModel> CustomTemplateDirectories { get; private set; }
        #endregion Properties

        #region Commands
        #region AddNewItem
        private ICommand addNewItemCommand;
        public ICommand AddNewItemCommand
        {
            get { return this.addNewItemCommand ?? (this.addNewItemCommand = new RelayCommand(param => this.AddNewItem())); }
        }

        private void AddNewItem()
        {
            // New rows start editable with an empty path. Save therefore writes them, still empty
            // unless the user browses to a folder first.
            var templateDirectoryItem =
                new CustomExcelTemplateOptionsFolderItemViewModel(string.Empty, false, this);

            this.CustomTemplateDirectories.Add(templateDirectoryItem);
        }
        #endregion AddNewItem

        #region FileBrowserCommand
        private ICommand fileBrowserCommand;
        public ICommand FileBrowserCommand
        {
            get { return this.fileBrowserCommand ?? (this.fileBrowserCommand = new RelayCommand(param => this.OpenFileBrowserDialog())); }
        }

        private void OpenFileBrowserDialog()
        {
            string selectedFileName = string.Empty;

            using (var dialog = new OpenFileDialog())
            {
                dialog.Title = Resources.CustomExcelTemplatesLogoFolderBrowserDialogDescription;
                // The filter string comes from resources and limits which files the dialog lists.
                dialog.Filter = Resources.FileDialogFilter;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    selectedFileName = dialog.FileName;
                }
            }

            // A cancelled dialog or a blank selection keeps the current LogoPath.
            if (string.IsNullOrWhiteSpace(selectedFileName))
            {
                return;
            }

            this.LogoPath = selectedFileName;
        }
        #endregion FileBrowserCommand
        #endregion Commands

        private void LoadSettings()
        {
            if (ExcelSettingsHandler.Instance.CustomExcelTemplateDirectories == null)
            {
                // Replacing a null list with an empty one lets the loop below, and Save's Clear
                // and Add calls, run without null checks.
                ExcelSettingsHandler.Instance.CustomExcelTemplateDirectories = new System.Collections.Specialized.StringCollection();
            }

            if (ExcelSettingsHandler.Instance.CustomExcelTemplateDirectoriesReadOnly != null)
            {
                // Read-only folders are added first, so they appear above the user folders in the
                // list.
                foreach(var dir in ExcelSettingsHandler.Instance.CustomExcelTemplateDirectoriesReadOnly)
                {
                    // A missing folder is only logged. The row is still added, so the user can see
                    // it and change or remove it.
                    if (!Directory.Exists(dir))
                    {
                        Logger.WarnFormat("Cannot find directory '{0}'", dir);
                    }

                    this.CustomTemplateDirectories.Add(new CustomExcelTemplateOptionsFolderItemViewModel(dir, true, this));
                }
            }

            foreach (var dir in ExcelSettingsHandler.Instance.CustomExcelTemplateDirectories)
            {
                if (!Directory.Exists(dir))
                {
                    Logger.WarnFormat("Cannot find directory '{0}'", dir);
                }

                this.CustomTemplateDirectories.Add(new CustomExcelTemplateOptionsFolderItemViewModel(dir, false, this));
            }

            this.LogoHeight = ExcelSettingsHandler.Instance.LogoHeight;
            this.IsLogoHeightEditable = ExcelSettingsHandler.Instance.IsLogoHeightEditable;

            this.LogoPath = ExcelSettingsHandler.Instance.LogoPath;
            this.IsLogoPathEditable = ExcelSettingsHandler.Instance.IsLogoPathEditable;
        }

        public void Save()
        {
            // The user list is cleared and rebuilt from the rows, so removals, additions and edits
            // all carry over. For example, rows [A read-only, B, C] with B removed save the user
            // list as [C].
            ExcelSettingsHandler.Instance.CustomExcelTemplateDirectories.Clear();

            foreach (var item in this.CustomTemplateDirectories.Where(d => !d.IsReadOnly))
            {
                ExcelSettingsHandler.Instance.CustomExcelTemplateDirectories.Add(item.DirectoryPath);
            }

            // Editability is checked on the handler itself rather than on the flags cached at
            // load. When a value is locked, the handler's value is left as it is.
            if (ExcelSettingsHandler.Instance.IsLogoHeightEditable)
            {
                ExcelSettingsHandler.Instance.LogoHeight = this.LogoHeight;
            }

            if (ExcelSettingsHandler.Instance.IsLogoPathEditable)
            {
                ExcelSettingsHandler.Instance.LogoPath = this.LogoPath;
            }

            // Persisting happens once, after every value has been set.
            ExcelSettingsHandler.Instance.Save();
        }
    }
}

/*
 * Represents one row in the custom template folder list, keeping a folder path, a read-only flag
 * and a link back to the owning list view model. Its remove command takes the row out of the
 * parent's CustomTemplateDirectories collection. Its browse command lets the user pick an existing
 * folder and replaces DirectoryPath with that folder.
 */
using System.Collections.Generic;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using System.Windows.Forms;
using LorroTia.SelneRel.Modules.ExcelIntegration.Properties;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI.Options.ViewModels
{
    using Resources = LorroTia.SelneRel.Modules.ExcelIntegration.Properties.Resources;

    public class CustomExcelTemplateOptionsFolderItemViewModel : ViewModelBase
    {
        public CustomExcelTemplateOptionsFolderItemViewModel(string directoryPath, bool readOnly, CustomExcelTemplateOptionsViewModel parent)
        {
            this.DirectoryPath = directoryPath;
            this.Parent = parent;
            // IsReadOnly is fixed at construction, and the parent's Save skips rows that have it
            // set.
            this.IsReadOnly = readOnly;
        }

        public CustomExcelTemplateOptionsViewModel Parent { get; private set; }

        public bool IsReadOnly { get; private set; }

        private string directoryPath;
        public string DirectoryPath
        {
            get { return this.directoryPath; }
            set
            {
                this.directoryPath = value; 
                this.RaisePropertyChanged(() => this.DirectoryPath);
            }
        }

        #region Commands

        #region RemoveItemCommand
        private ICommand removeItemCommand;
        public ICommand RemoveItemCommand
        {
            get { return this.removeItemCommand ?? (this.removeItemCommand = new RelayCommand(this.RemoveItem)); }
        }

        private void RemoveItem(object o)
        {
            // Removal goes straight through the parent's observable collection, so the bound list
            // updates at once. The next parent Save no longer writes this path.
            this.Parent.CustomTemplateDirectories.Remove(this);
        }
        #endregion RemoveItemCommand
        
        #region OpenFolderBrowserDialogCommand
        private ICommand openFolderBrowserDialogCommand;
        public ICommand OpenFolderBrowserDialogCommand
        {
            get { return this.openFolderBrowserDialogCommand ?? (this.openFolderBrowserDialogCommand = new RelayCommand(this.OpenFolderBrowserDialog)); }
        }

        private void OpenFolderBrowserDialog(object o)
        {
            var directoryPath = string.Empty;

            using (var dialog = new FolderBrowserDialog())
            {
                dialog.Description = Resources.CustomExcelTemplatesOptionFolderBrowserDialogDescription;
                // Hiding the new-folder button limits the choice to folders that already exist.
                dialog.ShowNewFolderButton = false;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    directoryPath = dialog.SelectedPath;
                }
            }

            // A cancelled dialog or a blank selection leaves the current DirectoryPath unchanged.
            if (string.IsNullOrWhiteSpace(directoryPath))
            {
                return;
            }

            this.DirectoryPath = directoryPath;
        }
        #endregion OpenFolderBrowserDialog
        #endregion Commands
    }
}

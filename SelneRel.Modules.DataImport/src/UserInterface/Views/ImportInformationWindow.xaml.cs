/*
 * Shows the import information dialog modally over the main window and turns its outcome into yes
 * or no. The view model receives a close callback that sets the dialog result and closes, the
 * cancel command closes with false, and the progress indicator is suspended only while the dialog
 * is open.
 */
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.UserControls;
using LorroTia.SelneRel.Modules.DataImport.UserInterface.ViewModels;
using LorroTia.SelneRel.TaxWindow;

namespace LorroTia.SelneRel.Modules.DataImport.UserInterface.Views
{
    /// <summary>
    /// Interaction logic for ImportInformationWindow.xaml
    /// </summary>
    public partial class ImportInformationWindow
    {
        private ICommand cancelImportCommand;

        public ImportInformationWindow()
        {
            InitializeComponent();
        }

        public static bool AskDoImport(ImportInformationWindowViewModel viewModel)
        {
            var view = new ImportInformationWindow { DataContext = viewModel, Owner = Application.Current.MainWindow };
            viewModel.RequestClose = view.RequestClose;
            ProgressIndicator.Suspend(true);
            // A window closed without a result gives null, which counts as no.
            var result = view.ShowDialog();
            ProgressIndicator.Suspend(false);
            return result.HasValue && result.Value;
        }

        private void RequestClose(bool result)
        {
            DialogResult = result;
            Close();
        }

        public ICommand CancelImportCommand
        {
            get
            {
                // Created on first read and reused afterwards.
                return cancelImportCommand
                    ?? (cancelImportCommand = new RelayCommand(CancelUpdate));
            }
        }

        private void CancelUpdate(object o)
        {
            DialogResult = false;
            Close();
        }
    }
}

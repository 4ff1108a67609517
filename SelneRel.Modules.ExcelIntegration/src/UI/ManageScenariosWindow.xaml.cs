/*
 * Code-behind for the scenario management window. It offers two closing commands, each of which
 * first runs the matching command on the view model and then closes the window. Save-and-close
 * applies the pending deletions, while plain close runs the view model's cancel path to restore
 * the repository. Both need DataContext to be a ManageScenariosWindowViewModel.
 */
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.TaxWindow;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    /// <summary>
    /// This class displays all saves of all templates
    /// </summary>
    public partial class ManageScenariosWindow : TaxWindow.TaxWindow
    {
        #region[Fields]

        private ICommand _closeWindowCommand;
        private ICommand _saveAndCloseWindowCommand;
        #endregion[Fields]

        #region[Constructors]
        public ManageScenariosWindow()
        {
            InitializeComponent();
        }
        #endregion[Constructors]

        public ICommand CloseWindowCommand
        {
            get
            {
                return _closeWindowCommand ?? (_closeWindowCommand =
                    new RelayCommand(CloseWindow, null));
            }

        }

        public ICommand SaveAndCloseWindowCommand
        {
            get
            {
                return _saveAndCloseWindowCommand ?? (_saveAndCloseWindowCommand =
                    new RelayCommand(SaveAndCloseWindow, null));
            }

        }

        #region[Private Methods]

        private void SaveAndCloseWindow(object o)
        {
            // The cast throws InvalidCastException if DataContext is of another type, and the
            // following call fails if DataContext is null.
            ManageScenariosWindowViewModel vmodel = (ManageScenariosWindowViewModel)DataContext;
            vmodel.SaveCloseSenarioCommand.Execute(o);
            Close();
        }

        private void CloseWindow(object o)
        {
            ManageScenariosWindowViewModel vmodel = (ManageScenariosWindowViewModel)DataContext;
            // Runs the view model's Cancel before closing, so closing this way re-adds the backups
            // taken when the list was first loaded.
            vmodel.CloseSenarioCommand.Execute(o);
            Close();
        }

        #endregion[Private Methods]

    }
}

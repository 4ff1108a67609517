/*
 * Drives the scenario management window by listing each repository scenario as an
 * ExcelScenarioViewModel. Deletions stay pending in deletedScenarios until Save removes them from
 * the repository. Cancel instead removes both the listed and the pending scenarios and then
 * re-adds backups taken at load. Backups are rebuilt whenever the list loads with isInti set,
 * which happens at construction and on each RepositoryLoaded event. Open, delete and show-values
 * act on SelectedScenario, a dependency property, and ManageScenariosWindow triggers Save or
 * Cancel from its closing commands.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.ExcelIntegration.Pool;
using System.Collections.Generic;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    /// <summary>
    /// This is the main view model for 'ManageScenariosWindow'
    /// </summary>
    public class ManageScenariosWindowViewModel : ViewModelBase
    {
        #region[Fields]

        private ICommand _openScenarioCommand;
        private ICommand _deleteScenarioCommand;
        private ICommand _showValuesCommand;
        private ICommand _saveCloseScenarioCommand;
        private ICommand _closeScenarioCommand;

        /// <summary>
        /// Holds scenarios removed in the UI but still in the repository. RefereshExcelScenarios
        /// hides them, and Save or Cancel removes them from the repository.
        /// </summary>
        private readonly List<ExcelScenario> deletedScenarios = new List<ExcelScenario>();
        // A back collection which helps to restore changes when cancel button is pressed
        private readonly Collection<ExcelScenario> backUpCollection = new Collection<ExcelScenario>();

        /// <summary>
        /// Dependency Property
        /// </summary>
        public static readonly DependencyProperty SelectedScenarioProperty =
           DependencyProperty.Register(PropertyHelper<ManageScenariosWindowViewModel>.
               GetPropertyName(p => p.SelectedScenario), typeof(ExcelScenarioViewModel), typeof(ManageScenariosWindowViewModel),
                                       new PropertyMetadata(null));

        #endregion[Fields]

        #region[Constructors]
        public ManageScenariosWindowViewModel()
        {
            ExcelScenarios = new ObservableCollection<ExcelScenarioViewModel>();
            // Passing true also fills backUpCollection, capturing the scenarios present when the
            // window opened so that Cancel can re-add them.
            RefereshExcelScenarios(true);
            // We need to reset properties if project is reliad
            Repository.Instance.RepositoryLoaded += RepositoryLoaded;
        }

        #endregion[Constructors]

        #region[Public Properties]

        /// <summary>
        /// Selected Savee
        /// </summary>
        public ExcelScenarioViewModel SelectedScenario
        {
            get
            {
                // Backed by SelectedScenarioProperty, which is registered under this property's
                // name with a null default. Nothing is selected at start, so the open, delete and
                // show-values checks return false.
                return (ExcelScenarioViewModel)GetValue(SelectedScenarioProperty);
            }
            set
            {
                SetValue(SelectedScenarioProperty, value);
            }
        }

        public ObservableCollection<ExcelScenarioViewModel> ExcelScenarios { get; set; }
        #endregion[Public Properties]

        #region[Commands]

        #region[Open Scenario]
        /// <summary>
        /// Opens Scenario
        /// </summary>
        public ICommand OpenScenarioCommand
        {
            get
            {
                return _openScenarioCommand ?? (_openScenarioCommand =
                       new RelayCommand(OpenScenario, CanOpenScenario));
            }

        }
        #endregion[Open Scenario]

        #region[Delete]

        /// <summary>
        /// Delete Scenario
        /// </summary>
        public ICommand DeleteScenarioCommand
        {
            get
            {
                return _deleteScenarioCommand ?? (_deleteScenarioCommand =
                       new RelayCommand(DeleteScenario, CanDeleteScenario));
            }

        }
        #endregion[Delete]

        #region[Values]
        public ICommand ShowValuesCommand
        {
            get
            {
                return _showValuesCommand ?? (_showValuesCommand =
                       new RelayCommand(ShowExcelValues, CanShowValues));
            }
        }
        #endregion[Values]

        #region[Save and Close]
        public ICommand SaveCloseSenarioCommand
        {
            get
            {
                return _saveCloseScenarioCommand ?? (_saveCloseScenarioCommand =
                       new RelayCommand(Save, CanSaveSenario));
            }
        }



        #endregion[Save and Close]

        #region[Close]
        public ICommand CloseSenarioCommand
        {
            get
            {
                return _closeScenarioCommand ?? (_closeScenarioCommand =
                       new RelayCommand(Cancel, CanSaveSenario));
            }
        }

        #endregion[Close]

        #endregion[Commands]

        #region[Private Methods]

        #region[Command Methods]

        #region[Open]

        private bool CanOpenScenario(object o)
        {
            // Defers to the selected row's own command, so a scenario without a template cannot be
            // opened.
            return SelectedScenario != null && SelectedScenario.OpenScenarioCommand.CanExecute(o);
        }

        private void OpenScenario(object o)
        {
            if (SelectedScenario != null)
            {
                SelectedScenario.OpenScenarioCommand.Execute(o);
            }
        }
        #endregion[Open]

        #region[Delete]

        private bool CanDeleteScenario(object o)
        {
            return SelectedScenario != null;
        }

        private void DeleteScenario(object o)
        {
            if (SelectedScenario != null)
            {
                // Refreshing with the default isInti of false rebuilds the list without this
                // scenario and keeps the backups taken at load.
                deletedScenarios.Add(SelectedScenario.ExcelScenario);
                // Runtime only, delete from repository when 'Save' button is pressed.
                RefereshExcelScenarios();
            }
        }
        #endregion[Delete]

        #region[Values]
        private bool CanShowValues(object o)
        {
            return SelectedScenario != null;
        }

        private void ShowExcelValues(object o)
        {
            if (SelectedScenario != null)
            {
                DisplayExcelScenarioValuesWindow showScenarioWindow = new DisplayExcelScenarioValuesWindow();
                var displayVModel = new DisplayExcelScenarioValuesWindowViewModel(SelectedScenario.ExcelScenario);
                showScenarioWindow.DataContext = displayVModel;
                // The window is owned by the main window and shown with ShowDialog, so this call
                // blocks until the values window closes.
                showScenarioWindow.Owner = Application.Current.MainWindow;
                showScenarioWindow.ShowDialog();
            }
        }
        #endregion[Values]

        #region[Save and Close]
        private void Save(object o)
        {
            // This method will delete from the repository
            foreach (ExcelScenario item in deletedScenarios)
            {
                // Only pending deletions reach the repository here. Title and comment edits were
                // already written to the scenario objects by ExcelScenarioViewModel.
                Repository.Instance.ExcelScenarios.RemoveExcelScenario(item);
            }
        }

        private bool CanSaveSenario(object o)
        {
            // Returns true in every case. It is the CanExecute for both SaveCloseSenarioCommand
            // and CloseSenarioCommand.
            return true;
        }

        #endregion[Save and Close]

        #region[Close]

        private void Cancel(object o)
        {
            // Example: scenarios A, B and C at load produce backups A', B' and C', and after
            // deleting B the list holds A and C. DeleteExcelScenarios removes B, then A and C, and
            // the loop below adds A', B' and C'. The repository ends up holding the objects made
            // by Clone at load instead of the edited originals.
            DeleteExcelScenarios();

            // Readd all items
            foreach (var item in backUpCollection)
            {
                Repository.Instance.ExcelScenarios.AddExcelScenario(item);
            }
        }

        #endregion[Close]
        #endregion[Command Methods]

        /// <summary>
        /// We need to reread scenarios ewhen projec is loaded
        /// </summary>
        private void RepositoryLoaded(object sender, EventArgs e)
        {
            // Rebuilds both the list and the backups after a project load, so a later Cancel
            // re-adds the newly loaded scenarios rather than the earlier ones.
            RefereshExcelScenarios(true);
        }

        private void DeleteExcelScenarios()
        {
            // This method will delete from the repository
            foreach (ExcelScenario item in deletedScenarios)
            {
                Repository.Instance.ExcelScenarios.RemoveExcelScenario(item);
            }

            // Removes every scenario still listed. Together with the loop above, this takes each
            // scenario this window knows about out of the repository before Cancel re-adds the
            // backups.
            foreach (ExcelScenarioViewModel model in ExcelScenarios)
            {
                Repository.Instance.ExcelScenarios.RemoveExcelScenario(model.ExcelScenario);
            }
        }

        private void RefereshExcelScenarios(bool isInti = false)
        {
            // Clears the list first, so each call rebuilds it from the repository rather than
            // appending to it.
            ExcelScenarios.Clear();
            if (isInti)
            {
                backUpCollection.Clear();
            }

            foreach (ExcelScenario scenario in Repository.Instance.ExcelScenarios.GetExcelScenarios())
            {
                if (!deletedScenarios.Contains(scenario))
                {
                    // The template may be null. ExcelScenarioViewModel accepts that and disables
                    // opening.
                    ExcelTemplate template = ExcelTemplatePool.Instance.GetTemplateById(scenario.ExcelTemplateId);
                    ExcelScenarioViewModel scenarioViewModel = new ExcelScenarioViewModel(scenario, template);
                    ExcelScenarios.Add(scenarioViewModel);

                    // on init create backup
                    if (isInti)
                    {
                        // Backups cover only scenarios not already pending deletion. They are
                        // taken only on init, so later refreshes keep the load-time copies.
                        backUpCollection.Add(scenario.Clone<ExcelScenario>());
                    }
                }
            }

        }

        #endregion[Private Methods]
    }

}

/*
 * Wraps one saved ExcelScenario and the ExcelTemplate it was made from, so a scenario list can
 * bind to both. The scenario is required, but the template is optional: template-derived
 * properties return an empty string or null when there is no template. Title and comment setters
 * write straight through to the wrapped scenario object. The open command hands the template and
 * scenario to ExcelFunctions and is enabled only while a template exists.
 * ManageScenariosWindowViewModel builds one of these per repository scenario and forwards its own
 * open command here.
 */
using System;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.ExcelIntegration.Pool;
using LorroTia.SelneRel.Modules.ExcelIntegration.Session;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    /// <summary>
    /// View model of a saved excel scenario and its template
    /// </summary>
    public class ExcelScenarioViewModel : ViewModelBase
    {

        #region[Fields]
        private ICommand _openScenarioCommand;
        #endregion[Fields]

        #region[Constructors]

        /// <summary>
        /// The template may be null, and every template-backed member handles that. A null scenario
        /// throws ArgumentNullException.
        /// </summary>
        internal ExcelScenarioViewModel(ExcelScenario excelScenario,
            ExcelTemplate excelTemplate)
        {
            if (excelScenario == null)
            {
                throw new ArgumentNullException("excelScenario");
            }

            ExcelTemplate = excelTemplate;
            ExcelScenario = excelScenario;
        }

        #endregion[Constructors]

        #region[Properties]

        internal ExcelTemplate ExcelTemplate { get; private set; }

        public ExcelScenario ExcelScenario { get; private set; }

        #region[Read only properties]
        public string TemplateTitle
        {
            get
            {
                return ExcelTemplate != null ? ExcelTemplate.Title : string.Empty;
            }
        }

        public string TemplateCategory
        {
            get
            {
                // Checks both the template and its Category, so a template without a category also
                // gives an empty string.
                return ExcelTemplate != null && ExcelTemplate.Category != null
                           ? ExcelTemplate.Category.Name
                           : string.Empty;
            }
        }

        public int? TemplateVersion
        {
            get
            {
                // The cast gives the conditional a nullable type, so a missing template yields
                // null.
                return ExcelTemplate != null ? ExcelTemplate.Version : null as int?;
            }
        }
        #endregion[Read only properties]

        #region[Scenario]
        public string ScenarioTitle
        {
            get
            {
                return ExcelScenario.Title;
            }
            set
            {
                // Writes directly into the ExcelScenario object passed to the constructor and
                // raises no change notification. ManageScenariosWindowViewModel's cancel path
                // re-adds its backups instead of these edited objects.
                ExcelScenario.Title = value;
            }
        }

        public string ScenarioComment
        {
            get
            {
                return ExcelScenario.Comment;
            }
            set
            {
                ExcelScenario.Comment = value;
            }
        }

        public DateTime ScenarioCreationDate
        {
            get
            {
                return ExcelScenario.CreationDate;
            }
        }

        public DateTime ScenarioModificationDate
        {
            get
            {
                return ExcelScenario.ModificationDate;
            }
        }

        public int? ScenarioTemplateVersion
        {
            get
            {
                // This is the template version recorded on the scenario. TemplateVersion, by
                // contrast, reads it from the current template.
                return ExcelScenario.ExcelTemplateVersion;
            }
        }

        #endregion[Scenario]

        #endregion[Properties]

        #region[Commands]

        public ICommand OpenScenarioCommand
        {
            get
            {
                return _openScenarioCommand ??
                       (_openScenarioCommand =
                        new RelayCommand(OpenTemplate, CanOpenTemplate));
            }
        }

        #endregion[Commands]

        #region[Private Methods]
        private bool CanOpenTemplate(object o)
        {
            return ExcelTemplate != null;
        }

        private void OpenTemplate(object o)
        {
            // Repeats the CanOpenTemplate check because Execute can be called without calling
            // CanExecute first.
            if (ExcelTemplate != null)
            {
                ExcelFunctions.OpenExcelSceanrio(ExcelTemplate, ExcelScenario);
            }

        }
        #endregion[Private Methods]
    }
}

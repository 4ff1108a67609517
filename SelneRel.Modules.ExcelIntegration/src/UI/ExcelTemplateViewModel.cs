/*
 * Wraps an ExcelTemplate with a command that opens it through ExcelFunctions.OpenTemplate. The
 * command is created on first access and cached, and the template is passed on exactly as the
 * constructor received it.
 */
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.Modules.ExcelIntegration.Pool;
using LorroTia.SelneRel.Modules.ExcelIntegration.Session;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    internal class ExcelTemplateViewModel : ViewModelBase
    {
        #region[Fields]
        private ICommand _openTemplateCommand;
        #endregion[Fields]

        #region[Constructors]

        public ExcelTemplateViewModel(ExcelTemplate excelTemplate)
        {
            ExcelTemplate = excelTemplate;

        }

        #endregion[Constructors]


        public ExcelTemplate ExcelTemplate { get; private set; }

        public ICommand OpenTemplateCommand
        {
            get
            {
                return _openTemplateCommand ??
                       (_openTemplateCommand =
                        new RelayCommand(OpenTemplate, null));
            }
        }

        private void OpenTemplate(object o)
        {
            // Passes on the template given to the constructor, which may be null because the
            // constructor does not check it.
            ExcelFunctions.OpenTemplate(ExcelTemplate);
        }
    }
}

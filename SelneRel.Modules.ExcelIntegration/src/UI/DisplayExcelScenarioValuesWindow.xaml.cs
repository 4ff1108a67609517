/*
 * Shows a list of one scenario's saved values in a window. The view model wraps an ExcelScenario
 * and exposes its Values for binding, and the window supplies a command that closes it.
 * ManageScenariosWindowViewModel creates both, sets the view model as DataContext and opens the
 * window modally.
 */
using System.Windows;
using System.Windows.Input;
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxWindow;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    /// <summary>
    /// Interaction logic for DisplayExcelScenarioValuesWindow.xaml
    /// </summary>
    public partial class DisplayExcelScenarioValuesWindow : TaxWindow.TaxWindow
    {
        private ICommand _closeWindowCommand;

        public DisplayExcelScenarioValuesWindow()
        {
            InitializeComponent();
        }

        #region[Properties]

        public ICommand CloseWindowCommand
        {
            get
            {
                // The command is built on first access and cached, so every later read returns the
                // same instance.
                return _closeWindowCommand ?? (_closeWindowCommand =
                    new RelayCommand(CloseWindow, null));
            }

        }

        #endregion[Properties]

        #region[Private Methods]

        private void CloseWindow(object o)
        {
            Close();
        }
        #endregion[Private Methods]
    }

    public class DisplayExcelScenarioValuesWindowViewModel
    {
        #region[Constructors]

        public DisplayExcelScenarioValuesWindowViewModel(ExcelScenario scenario)
        {
            ExcelScenario = scenario;
            // Values is read from the scenario once, here. A null scenario fails on this line with
            // NullReferenceException.
            Values = ExcelScenario.Values;
        }

        #endregion[Constructors]

        #region[Properties]

        public ExcelScenario ExcelScenario { get; private set; }

        public System.Collections.Generic.IList<ExcelValue> Values { get; private set; }

        #endregion[Properties]

    }

}

/*
 * Shows a modal dialog in which the user names a scenario, adds a comment and picks how to save
 * it, then returns the choice as a ChooseNameDialogResult. ChooseName is the only entry point
 * because the constructor is private. It sets the default name and the visible buttons from a
 * VisibleButtons value, opens the window over the main window, and after it closes reads the state
 * set by whichever command ran. Each button's command records a ChooseNameDialogResultState and
 * closes the window. The two naming commands are enabled only while ScenarioName is not empty.
 */
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using System.Windows;
using System.Windows.Input;
using LorroTia.SelneRel.TaxWindow;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.UI
{
    /// <summary>
    /// Immutable result of the naming dialog. Filename and Comment are set only when the state is
    /// SaveInSelneRel, and are null otherwise.
    /// </summary>
    public class ChooseNameDialogResult
    {
        /// <summary>
        /// The arguments are stored as given, without being checked against the state. The null
        /// rule in the summary holds only because ChooseName passes a name and comment for
        /// SaveInSelneRel alone.
        /// </summary>
        public ChooseNameDialogResult(ChooseNameDialogResultState resultState, string filename, string comment)
        {
            this.ResultState = resultState;
            this.Filename = filename;
            this.Comment = comment;
        }

        public ChooseNameDialogResultState ResultState { get; private set; }

        public string Filename { get; private set; }

        public string Comment { get; private set; }
    }

    /// <summary>
    /// Interaction logic for ChooseNameWindow.xaml
    /// </summary>
    public partial class ChooseNameWindow
    {
        /// <summary>
        /// Each dependency property is registered under the name of its CLR wrapper, which
        /// PropertyHelper reads from the lambda, so renaming the wrapper keeps the registration in
        /// step.
        /// </summary>
        public static readonly DependencyProperty ScenarioNameProperty =
            DependencyProperty.Register(PropertyHelper<ChooseNameWindow>.GetPropertyName(p => p.ScenarioName), typeof(string), typeof(ChooseNameWindow), new PropertyMetadata(null));
        public static readonly DependencyProperty ScenarioCommentProperty =
            DependencyProperty.Register(PropertyHelper<ChooseNameWindow>.GetPropertyName(p => p.ScenarioComment), typeof(string), typeof(ChooseNameWindow), new PropertyMetadata(null));

        /// <summary>
        /// Every button visibility defaults to false, so a button whose flag is absent from
        /// VisibleButtons stays hidden.
        /// </summary>
        public static readonly DependencyProperty IsSaveInSelneRelButtonVisibleProperty =
            DependencyProperty.Register(PropertyHelper<ChooseNameWindow>.GetPropertyName(p => p.IsSaveInSelneRelButtonVisible), typeof(bool), typeof(ChooseNameWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsSaveAsExcelWorkbookButtonVisibleProperty =
            DependencyProperty.Register(PropertyHelper<ChooseNameWindow>.GetPropertyName(p => p.IsSaveAsExcelWorkbookButtonVisible), typeof(bool), typeof(ChooseNameWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsCancelButtonVisibleProperty =
            DependencyProperty.Register(PropertyHelper<ChooseNameWindow>.GetPropertyName(p => p.IsCancelButtonVisible), typeof(bool), typeof(ChooseNameWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsDontSaveButtonVisibleProperty =
            DependencyProperty.Register(PropertyHelper<ChooseNameWindow>.GetPropertyName(p => p.IsDontSaveButtonVisible), typeof(bool), typeof(ChooseNameWindow), new PropertyMetadata(false));

        public static readonly DependencyProperty IsOverrideButtonVisibleProperty =
            DependencyProperty.Register(PropertyHelper<ChooseNameWindow>.GetPropertyName(p => p.IsOverrideButtonVisible), typeof(bool), typeof(ChooseNameWindow), new PropertyMetadata(false));

        /// <summary>
        /// These fields are filled lazily by their command properties below and then reused for as
        /// long as the window exists.
        /// </summary>
        private ICommand saveInSelneRelCommand;
        private ICommand saveAsNewScenarioInSelneRelCommand;
        private ICommand overrideExistingScenarioCommand;
        private ICommand saveAsExcelWorkbookCommand;
        private ICommand cancelCommand;
        private ICommand dontSaveCommand;

        private ChooseNameWindow()
        {
            InitializeComponent();
            // Starting at Cancel means that closing the window without pressing a button, for
            // example through the title bar, reports Cancel.
            this.DialogResult = ChooseNameDialogResultState.Cancel;
        }

        public static ChooseNameDialogResult ChooseName(string defaultName, VisibleButtons visibleButtons)
        {
            // Each button's flag is tested separately with HasFlag.
            ChooseNameWindow chooseNameWindow = new ChooseNameWindow
            {
                ScenarioName = defaultName,
                IsSaveInSelneRelButtonVisible = visibleButtons.HasFlag(VisibleButtons.SaveInSelneRel),
                IsSaveAsExcelWorkbookButtonVisible = visibleButtons.HasFlag(VisibleButtons.SaveAsExcelWorkbook),
                IsCancelButtonVisible = visibleButtons.HasFlag(VisibleButtons.Cancel),
                IsDontSaveButtonVisible = visibleButtons.HasFlag(VisibleButtons.DontSave),
                IsOverrideButtonVisible = visibleButtons.HasFlag(VisibleButtons.Override),
                Owner = Application.Current.MainWindow
            };

            // ShowDialog returns only after a command or the user closes the window, so the state
            // read below is final.
            chooseNameWindow.ShowDialog();
            string resultFilename = null;
            string comment = null;
            // Name and comment are returned only for SaveInSelneRel. Override and
            // SaveAsExcelWorkbook return null for both, so callers must get the target some other
            // way.
            if (chooseNameWindow.DialogResult == ChooseNameDialogResultState.SaveInSelneRel)
            {
                resultFilename = chooseNameWindow.ScenarioName;
                comment = chooseNameWindow.ScenarioComment;
            }

            // The state is returned for every outcome, including Cancel and DontSave, with a null
            // name and comment in those cases.
            return new ChooseNameDialogResult(chooseNameWindow.DialogResult, resultFilename, comment);
        }

        public string ScenarioName
        {
            get { return (string)GetValue(ScenarioNameProperty); }
            set { SetValue(ScenarioNameProperty, value); }
        }

        public bool IsSaveInSelneRelButtonVisible
        {
            get { return (bool)GetValue(IsSaveInSelneRelButtonVisibleProperty); }
            set { SetValue(IsSaveInSelneRelButtonVisibleProperty, value); }
        }

        public bool IsSaveAsExcelWorkbookButtonVisible
        {
            get { return (bool)GetValue(IsSaveAsExcelWorkbookButtonVisibleProperty); }
            set { SetValue(IsSaveAsExcelWorkbookButtonVisibleProperty, value); }
        }

        public bool IsCancelButtonVisible
        {
            get { return (bool)GetValue(IsCancelButtonVisibleProperty); }
            set { SetValue(IsCancelButtonVisibleProperty, value); }
        }

        public bool IsDontSaveButtonVisible
        {
            get { return (bool)GetValue(IsDontSaveButtonVisibleProperty); }
            set { SetValue(IsDontSaveButtonVisibleProperty, value); }
        }

        public bool IsOverrideButtonVisible
        {
            get { return (bool)GetValue(IsOverrideButtonVisibleProperty); }
            set { SetValue(IsOverrideButtonVisibleProperty, value); }
        }

        public string ScenarioComment
        {
            get { return (string)GetValue(ScenarioCommentProperty); }
            set { SetValue(ScenarioCommentProperty, value); }
        }

        /// <summary>
        /// Only the constructor and the command handlers in this class set this state, and
        /// ChooseName reads it after ShowDialog returns.
        /// </summary>
        public ChooseNameDialogResultState DialogResult { get; private set; }

        public ICommand SaveInSelneRelCommand
        {
            get
            {
                return this.saveInSelneRelCommand ??
                    (this.saveInSelneRelCommand = new RelayCommand(this.SaveInSelneRel, this.CanSaveInSelneRel));
            }
        }

        /// <summary>
        /// For example, a null or empty ScenarioName makes this return false, while "Plan A" makes
        /// it return true. A name of only spaces also passes, because only null and empty are
        /// rejected.
        /// </summary>
        private bool CanSaveInSelneRel(object o)
        {
            return !string.IsNullOrEmpty(this.ScenarioName);
        }

        /// <summary>
        /// The name is not read here; ChooseName reads ScenarioName and ScenarioComment after the
        /// window has closed.
        /// </summary>
        private void SaveInSelneRel(object o)
        {
            this.DialogResult = ChooseNameDialogResultState.SaveInSelneRel;
            Close();
        }

        public ICommand SaveAsNewScenarioInSelneRelCommand
        {
            get
            {
                return this.saveAsNewScenarioInSelneRelCommand ??
                    (this.saveAsNewScenarioInSelneRelCommand = new RelayCommand(this.SaveAsNewScenarioInSelneRel, this.CanSaveAsNewScenarioInSelneRel));
            }
        }

        /// <summary>
        /// The rule matches CanSaveInSelneRel: a null or empty ScenarioName makes this return
        /// false.
        /// </summary>
        private bool CanSaveAsNewScenarioInSelneRel(object o)
        {
            return !string.IsNullOrEmpty(this.ScenarioName);
        }

        /// <summary>
        /// Produces the same state as SaveInSelneRel, so callers cannot tell the two buttons apart.
        /// </summary>
        private void SaveAsNewScenarioInSelneRel(object o)
        {
            this.DialogResult = ChooseNameDialogResultState.SaveInSelneRel;
            Close();
        }

        public ICommand OverrideExistingScenarioCommand
        {
            get
            {
                // No CanExecute predicate is passed, so the empty-name check used by the two
                // naming commands is not applied to Override.
                return this.overrideExistingScenarioCommand ??
                    (this.overrideExistingScenarioCommand = new RelayCommand(this.OverrideExistingScenario));
            }
        }

        private void OverrideExistingScenario(object o)
        {
            this.DialogResult = ChooseNameDialogResultState.Override;
            Close();
        }

        public ICommand SaveAsExcelWorkbookCommand
        {
            get
            {
                return this.saveAsExcelWorkbookCommand ??
                    (this.saveAsExcelWorkbookCommand = new RelayCommand(this.SaveAsExcelWorkbook));
            }
        }

        private void SaveAsExcelWorkbook(object o)
        {
            // After this choice, ChooseName returns a null name and comment, as it does for
            // Override.
            this.DialogResult = ChooseNameDialogResultState.SaveAsExcelWorkbook;
            Close();
        }

        public ICommand CancelCommand
        {
            get
            {
                return this.cancelCommand ??
                    (this.cancelCommand = new RelayCommand(this.DoCancel));
            }
        }

        private void DoCancel(object o)
        {
            // This sets the same state the constructor starts with, so the Cancel button and
            // closing the window produce the same result.
            this.DialogResult = ChooseNameDialogResultState.Cancel;
            Close();
        }

        public ICommand DontSaveCommand
        {
            get
            {
                return this.dontSaveCommand ??
                    (this.dontSaveCommand = new RelayCommand(this.DontSave));
            }
        }

        private void DontSave(object o)
        {
            // DontSave is recorded as its own state, separate from Cancel, so callers can tell
            // declining to save apart from cancelling.
            this.DialogResult = ChooseNameDialogResultState.DontSave;
            Close();
        }
    }
}

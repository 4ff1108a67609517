using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.TaxWindow;
using LorroTia.SelneRel.ViewModel.Feedback;
using System;
using System.Windows.Input;

namespace LorroTia.SelneRel.Views.Feedback
{
    /// <summary>
    /// Interaction logic for UnhandledExceptionWindow.xaml
    /// </summary>
    public partial class UnhandledExceptionWindow : TaxWindow.TaxWindow
    {
        #region Commands

        /// <summary>
        /// Each command is created once on first read and reused for its button.
        /// </summary>
        private RelayCommand cmd_continueCommand;
        private RelayCommand cmd_abortCommand;

        /// <summary>
        /// The link to the ViewModel.
        /// </summary>
        public FeedbackViewModel ViewModel
        {
            // Cast throws if the DataContext was replaced with another type.
            get { return (FeedbackViewModel)this.DataContext; }
        }

        /// <summary>
        /// A command for the button: "Continue"
        /// </summary>
        public ICommand ContinueButtonCommand
        {
            get
            {
                if(cmd_continueCommand == null)
                {
                    cmd_continueCommand = new RelayCommand(param =>
                    {
                        ContinueButtonClicked();
                    });
                }

                return cmd_continueCommand;
            }
        }

        /// <summary>
        /// A command for the button: "Abort"
        /// </summary>
        public ICommand AbortButtonCommand
        {
            get
            {
                if(cmd_abortCommand == null)
                {
                    cmd_abortCommand = new RelayCommand(param =>
                    {
                        AbortButtonClicked();
                    });
                }

                return cmd_abortCommand;
            }
        }

        #endregion

        /// <summary>
        /// Used as a modal dialog; the caller reads DialogResult to decide whether to continue or
        /// abort.
        /// </summary>
        public UnhandledExceptionWindow(FeedbackViewModel viewModel)
        {
            // Checked before InitializeComponent so no half-built window is left behind.
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));

            InitializeComponent();
            DataContext = viewModel;
            viewModel.SetView(this);
        }

        /// <summary>
        /// Sets the Returnvalue to true (=CONTINUE) and closes this window.
        /// </summary>
        private void ContinueButtonClicked()
        {
            // Setting DialogResult only works when shown with ShowDialog; otherwise it throws
            // InvalidOperationException.
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Sets the Returnvalue to false (=ABORT) and closes this window.
        /// </summary>
        private void AbortButtonClicked()
        {
            // False means abort; closing through the title bar also leaves the result false.
            DialogResult = false;
            Close();
        }
    }
}

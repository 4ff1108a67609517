/*
 * Code-behind for a feedback window that requires a FeedbackViewModel. The window binds the view
 * model as its data context, hands the view model a reference to itself, and exposes a lazily
 * created command that closes the window.
 */
using LorroTia.EvriVia.WpfControls.Commands;
using LorroTia.SelneRel.TaxWindow;
using LorroTia.SelneRel.ViewModel.Feedback;

using System;
using System.Windows.Input;

namespace LorroTia.SelneRel.Views.Feedback
{
    /// <summary>
    /// Interaction logic for FeedbackWindow.xaml
    /// </summary>
    public partial class FeedbackWindow : TaxWindow.TaxWindow
    {
        #region Commands

        private RelayCommand cmd_closeCommand;

        /// <summary>
        /// To close the window.
        /// </summary>
        public ICommand CloseCommand
        {
            get
            {
                // The command is built on first access and reused afterwards, so every binding
                // gets the same instance.
                if(cmd_closeCommand == null)
                {
                    cmd_closeCommand = new RelayCommand(param =>
                    {
                        Close();
                    });
                }

                return cmd_closeCommand;
            }
        }

        #endregion

        public FeedbackWindow(FeedbackViewModel viewModel)
        {
            // A null view model fails before any XAML loads.
            if (viewModel == null)
                throw new ArgumentNullException(nameof(viewModel));

            InitializeComponent();
            DataContext = viewModel;
            viewModel.SetView(this);
        }
    }
}

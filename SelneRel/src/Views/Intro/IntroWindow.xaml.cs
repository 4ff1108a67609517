/*
 * Code-behind for the intro window, which creates its own view model and wires closing both ways.
 * The view model can raise RequestClose to close the window, and any window close, whatever
 * triggers it, calls the view model's CloseView.
 */
using LorroTia.SelneRel.ViewModel.Intro;
using System;
using System.ComponentModel;

namespace LorroTia.SelneRel.Views.Intro
{
    public partial class IntroWindow : TaxWindow.TaxWindow
    {
        public IntroWindow()
        {
            InitializeComponent();
            var viewModel = new IntroWindowViewModel();

            DataContext = viewModel;
            viewModel.RequestClose += OnintroWindowViewModelRequestClose;
            Closing += IntroWindow_Closing;
        }

        private void IntroWindow_Closing(object sender, CancelEventArgs e)
        {
            (DataContext as IntroWindowViewModel)?.CloseView();
        }

        private void OnintroWindowViewModelRequestClose(object sender, EventArgs eventArgs)
        {
            Close();
        }
    }
}

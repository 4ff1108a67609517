/*
 * Code-behind for a user control listing loaded modules. Each time the control becomes visible, it
 * asks its LoadedModulesViewModel to initialize. It also exposes a ShowDetails dependency property
 * that defaults to false.
 */
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.ViewModel.Licensing;

using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Licensing
{
    /// <summary>
    /// Interaction logic for LoadedModulesView.xaml
    /// </summary>
    public partial class LoadedModulesView : UserControl
    {
        /// <summary>
        /// The registered name comes from the ShowDetails property expression rather than from a
        /// string literal.
        /// </summary>
        public static readonly DependencyProperty ShowDetailsProperty = DependencyProperty.Register(PropertyHelper<LoadedModulesView>.GetPropertyName(p => p.ShowDetails), typeof(bool), typeof(LoadedModulesView), new PropertyMetadata(false));

        public LoadedModulesView()
        {
            InitializeComponent();
            IsVisibleChanged += OnIsVisibleChanged;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Becoming hidden is ignored. Only a change to visible triggers initialization, and it
            // runs again on every show.
            if ((bool)dependencyPropertyChangedEventArgs.NewValue == false)
                return;

            var viewModel = DataContext as LoadedModulesViewModel;
            // If no LoadedModulesViewModel is bound yet, becoming visible does nothing.
            if (viewModel == null)
                return;

            viewModel.Initialize();
        }

        public bool ShowDetails
        {
            get { return (bool)GetValue(ShowDetailsProperty); }
            set { SetValue(ShowDetailsProperty, value); }
        }
    }
}

/*
 * Code-behind for a support view that calls Initialize on its LicenseSupportViewModel data context
 * each time the control becomes visible, so the view model is initialized on every show rather
 * than once at construction.
 */
using System.Windows;
using System.Windows.Controls;
using LorroTia.EvriVia.Licensing.Client.UserInterface.ViewModel;

namespace LorroTia.EvriVia.Licensing.Client.UserInterface
{
    public partial class LicenseSupportView : UserControl
    {
        /// <summary>
        /// initializes a new instance of the <see cref="LicenseSupportView"/> class.
        /// </summary>
        public LicenseSupportView()
        {
            InitializeComponent();
            IsVisibleChanged += OnIsVisibleChanged;
        }

        private void OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            // Only the change to visible triggers initialization; hiding the control leaves the
            // view model untouched.
            if (!(bool)dependencyPropertyChangedEventArgs.NewValue)
                return;

            LicenseSupportViewModel licenseSupportViewModel = DataContext as LicenseSupportViewModel;
            // A data context of any other type, or none, is silently ignored.
            licenseSupportViewModel?.Initialize();
        }
    }
}

using System.Windows;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator
{
    /// <summary>
    /// Interaction logic for EditDomicileView.xaml
    /// </summary>
    public partial class EditDomicileView
    {
        /// <summary>
        /// Moves keyboard focus into the first input field once the view is loaded.
        /// </summary>
        public EditDomicileView()
        {
            InitializeComponent();

            //set Focus on first input field
            Loaded += (sender, e) =>
                MoveFocus(new System.Windows.Input.TraversalRequest(
                    System.Windows.Input.FocusNavigationDirection.Next));
        }
    }
}

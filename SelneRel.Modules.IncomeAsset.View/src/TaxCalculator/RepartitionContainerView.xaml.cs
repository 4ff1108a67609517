/*
 * Code-behind for the repartition container view; once the view is loaded, it moves keyboard focus
 * forward so the first focusable input receives it.
 */
using System.Windows;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator
{
    /// <summary>
    /// Interaction logic for RepartitionContainerView.xaml
    /// </summary>
    public partial class RepartitionContainerView
    {
        public RepartitionContainerView()
        {
            InitializeComponent();

            Loaded += (sender, e) =>
                MoveFocus(new System.Windows.Input.TraversalRequest(
                    System.Windows.Input.FocusNavigationDirection.Next));
        }
    }
}

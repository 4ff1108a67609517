/*
 * Code-behind for the credits and payments edit view, which only loads its XAML through
 * InitializeComponent and adds no behaviour of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator
{
    /// <summary>
    /// Interaction logic for EditCreditsPaymentsView.xaml
    /// </summary>
    public partial class EditCreditsPaymentsView : UserControl
    {
        public EditCreditsPaymentsView()
        {
            InitializeComponent();
        }
    }
}

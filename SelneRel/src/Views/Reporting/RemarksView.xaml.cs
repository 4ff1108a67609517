/*
 * Code-behind for the reporting remarks view; the layout comes entirely from its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Reporting
{
    public partial class RemarksView : UserControl
    {
        #region Constructors (1) 

        public RemarksView()
        {
            InitializeComponent();
        }

        #endregion Constructors 
    }
}

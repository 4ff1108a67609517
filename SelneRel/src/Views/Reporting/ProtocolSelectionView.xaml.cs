/*
 * Code-behind for the protocol selection view; the layout comes entirely from its XAML.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Reporting
{
  
    public partial class ProtocolSelectionView : UserControl
    {
        #region Constructors (1) 

        public ProtocolSelectionView()
        {
            InitializeComponent();
        }

        #endregion Constructors 
    }
}

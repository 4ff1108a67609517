using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Reporting
{
    public partial class ReportingView : UserControl
    {
        #region Constructors (1) 

        /// <summary>
        /// Code-behind only; layout and bindings come from the XAML.
        /// </summary>
        public ReportingView()
        {
            InitializeComponent();
        }

        #endregion Constructors 
    }
}

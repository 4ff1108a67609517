using System.Windows.Controls;

namespace LorroTia.SelneRel.Views.Reporting
{
    public partial class ReportingView : UserControl
    {
        #region Constructors (1) 

        /// <summary>
        /// Layout and bindings come from the XAML; each time the page is shown, its view model's
        /// LoadedCommand lists the reports anew.
        /// </summary>
        public ReportingView()
        {
            InitializeComponent();
            Loaded += (s, e) => ((ViewModel.Reporting.MainReportingViewModel)DataContext).LoadedCommand.Execute(null);
        }

        #endregion Constructors 
    }
}

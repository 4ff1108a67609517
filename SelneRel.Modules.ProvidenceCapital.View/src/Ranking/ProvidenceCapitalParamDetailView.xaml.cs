/*
 * Code-behind for the providence capital parameter detail view; its constructor only loads the
 * XAML-defined content through InitializeComponent.
 */
using System.Windows.Controls;

namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    /// <summary>
    /// Interaction logic for ProvidenceCapitalParamDetailView.xaml
    /// </summary>
    public partial class ProvidenceCapitalParamDetailView
    {
        public ProvidenceCapitalParamDetailView()
        {
            this.InitializeComponent();
        }
    }
}

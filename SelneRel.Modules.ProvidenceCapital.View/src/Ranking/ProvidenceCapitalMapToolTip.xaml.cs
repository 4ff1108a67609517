using System.Windows.Controls;


namespace LorroTia.SelneRel.Modules.ProvidenceCapital.View.Ranking
{
    /// <summary>
    /// The providence capital map tooltip control.
    /// </summary>
    public partial class ProvidenceCapitalMapToolTip
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ProvidenceCapitalMapToolTip"/> class.
        /// </summary>
        public ProvidenceCapitalMapToolTip()
        {
            // Loads the XAML layout of the tooltip.
            this.InitializeComponent();
        }
    }
}

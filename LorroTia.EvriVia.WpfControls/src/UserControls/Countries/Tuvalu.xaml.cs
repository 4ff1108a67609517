namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tuvalu. </summary>
    public partial class Tuvalu {
        /// <summary> Initializes a new instance of the Tuvalu class. </summary>
        public Tuvalu() => this.InitializeComponent();
    }
}

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Togo. </summary>
    public partial class Togo {
        /// <summary> Initializes a new instance of the Togo class. </summary>
        public Togo() => this.InitializeComponent();
    }
}

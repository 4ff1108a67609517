namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Ukraine. </summary>
    public partial class Ukraine {
        /// <summary> Initializes a new instance of the Ukraine class. </summary>
        public Ukraine() => this.InitializeComponent();
    }
}

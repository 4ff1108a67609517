namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Thailand. </summary>
    public partial class Thailand {
        /// <summary> Initializes a new instance of the Thailand class. </summary>
        public Thailand() => this.InitializeComponent();
    }
}

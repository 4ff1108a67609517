namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Switzerland. </summary>
    public partial class Switzerland {
        /// <summary> Initializes a new instance of the Switzerland class. </summary>
        public Switzerland() => this.InitializeComponent();
    }
}

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Syria. </summary>
    public partial class Syria {
        /// <summary> Initializes a new instance of the Syria class. </summary>
        public Syria() => this.InitializeComponent();
    }
}

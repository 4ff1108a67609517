namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tanzania. </summary>
    public partial class Tanzania {
        /// <summary> Initializes a new instance of the Tanzania class. </summary>
        public Tanzania() => this.InitializeComponent();
    }
}

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Taiwan. </summary>
    public partial class Taiwan {
        /// <summary> Initializes a new instance of the Taiwan class. </summary>
        public Taiwan() => this.InitializeComponent();
    }
}

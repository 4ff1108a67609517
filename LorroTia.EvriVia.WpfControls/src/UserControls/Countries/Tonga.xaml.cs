namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tonga. </summary>
    public partial class Tonga {
        /// <summary> Initializes a new instance of the Tonga class. </summary>
        public Tonga() => this.InitializeComponent();
    }
}

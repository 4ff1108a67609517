namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Transnistria. </summary>
    public partial class Transnistria {
        /// <summary> Initializes a new instance of the Transnistria class. </summary>
        public Transnistria() => this.InitializeComponent();
    }
}

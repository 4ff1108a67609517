namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tunesia. </summary>
    public partial class Tunesia {
        /// <summary> Initializes a new instance of the Tunesia class. </summary>
        public Tunesia() => this.InitializeComponent();
    }
}

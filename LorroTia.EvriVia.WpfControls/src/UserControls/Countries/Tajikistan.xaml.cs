namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tajikistan. </summary>
    public partial class Tajikistan {
        /// <summary> Initializes a new instance of the Tajikistan class. </summary>
        public Tajikistan() => this.InitializeComponent();
    }
}

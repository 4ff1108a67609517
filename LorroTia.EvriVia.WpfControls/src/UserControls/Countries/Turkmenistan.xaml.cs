namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Turkmenistan. </summary>
    public partial class Turkmenistan {
        /// <summary> Initializes a new instance of the Turkmenistan class. </summary>
        public Turkmenistan() => this.InitializeComponent();
    }
}

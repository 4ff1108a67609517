namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Turkish Republic Northern Cyprus. </summary>
    public partial class TurkishRepublicNorthernCyprus {
        /// <summary> Initializes a new instance of the TurkishRepublicNorthernCyprus class. </summary>
        public TurkishRepublicNorthernCyprus() => this.InitializeComponent();
    }
}

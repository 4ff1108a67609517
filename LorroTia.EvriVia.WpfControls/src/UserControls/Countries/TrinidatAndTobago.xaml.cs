namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Trinidat and Tobago. </summary>
    public partial class TrinidatAndTobago {
        /// <summary> Initializes a new instance of the TrinidatAndTobago class. </summary>
        public TrinidatAndTobago() => this.InitializeComponent();
    }
}

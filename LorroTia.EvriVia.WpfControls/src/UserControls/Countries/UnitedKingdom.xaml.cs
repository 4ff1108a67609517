namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents the United Kingdom. </summary>
    public partial class UnitedKingdom {
        /// <summary> Initializes a new instance of the UnitedKingdom class. </summary>
        public UnitedKingdom() => this.InitializeComponent();
    }
}

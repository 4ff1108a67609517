namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents United Arab Emirates. </summary>
    public partial class UnitedArabEmirates {
        /// <summary> Initializes a new instance of the UnitedArabEmirates class. </summary>
        public UnitedArabEmirates() => this.InitializeComponent();
    }
}

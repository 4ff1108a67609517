namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents the United Kingdom. </summary>
    public partial class UnitedKingdom {}
}

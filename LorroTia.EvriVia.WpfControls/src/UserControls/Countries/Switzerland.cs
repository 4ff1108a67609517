namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Switzerland. </summary>
    public partial class Switzerland {}
}

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Ukraine. </summary>
    public partial class Ukraine {}
}

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Thailand. </summary>
    public partial class Thailand {}
}

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tonga. </summary>
    public partial class Tonga {}
}

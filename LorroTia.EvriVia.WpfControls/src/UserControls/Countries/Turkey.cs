namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Turkey. </summary>
    public partial class Turkey {}
}

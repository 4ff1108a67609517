namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tanzania. </summary>
    public partial class Tanzania {}
}

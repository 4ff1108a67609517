namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tunesia. </summary>
    public partial class Tunesia {}
}

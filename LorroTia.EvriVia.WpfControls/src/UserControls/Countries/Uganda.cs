namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Uganda. </summary>
    public partial class Uganda {}
}

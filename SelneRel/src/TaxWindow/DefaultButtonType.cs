namespace LorroTia.SelneRel.TaxWindow
{
    /// <summary>
    /// Which of the action buttons of a <see cref="TaxWindow"/> is the default button.
    /// </summary>
    public enum DefaultButtonType
    {
        LeftButton1,
        RightButton1,
        RightButton2,
        RightButton3
    }
}

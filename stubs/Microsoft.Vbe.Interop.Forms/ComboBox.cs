// Stand-in for Microsoft.Vbe.Interop.Forms: the Forms 2.0 combo box (IMdcCombo, ComboBox and its events)
// as the add-in's code calls it. Written from the callers; no ActiveX control is behind it.
namespace Microsoft.Vbe.Interop.Forms
{
    public delegate void MdcComboEvents_ChangeEventHandler();

    public delegate void MdcComboEvents_ClickEventHandler();

    /// <summary>The combo box's properties and methods.</summary>
    public interface IMdcCombo
    {
        string Text { get; set; }
        string FontName { get; set; }
        decimal FontSize { get; set; }
        void AddItem(object pvargItem, object pvargIndex);
        void Clear();
    }

    /// <summary>The combo box with its events.</summary>
    public interface ComboBox : IMdcCombo
    {
        event MdcComboEvents_ChangeEventHandler Change;
        event MdcComboEvents_ClickEventHandler Click;
    }
}

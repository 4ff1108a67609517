// Stand-in for Microsoft.Vbe.Interop.Forms: the Forms 2.0 combo box (IMdcCombo, ComboBox and its events)
// as the add-in's code calls it. Written from the callers; no ActiveX control is behind it.
using System.Collections.Generic;

namespace Microsoft.Vbe.Interop.Forms
{
    public delegate void MdcComboEvents_ChangeEventHandler();

    public delegate void MdcComboEvents_ClickEventHandler();

    /// <summary>The combo box's properties and methods.</summary>
    public interface IMdcCombo
    {
        string Text { get; set; }
        int ListIndex { get; set; }
        int ListCount { get; }
        string FontName { get; set; }
        decimal FontSize { get; set; }
        object get_List(object row, object column);
        void AddItem(object pvargItem, object pvargIndex);
        void Clear();
    }

    /// <summary>The combo box with its events.</summary>
    public interface ComboBox : IMdcCombo
    {
        event MdcComboEvents_ChangeEventHandler Change;
        event MdcComboEvents_ClickEventHandler Click;
    }

    /// <summary>A combo box held in memory: setting the text raises Change, and Click when the text is an item.</summary>
    public class ComboBoxClass : ComboBox
    {
        private readonly List<string> items = new List<string>();
        private string text = string.Empty;

        public event MdcComboEvents_ChangeEventHandler Change;
        public event MdcComboEvents_ClickEventHandler Click;

        public string Text
        {
            get => text;
            set
            {
                text = value ?? string.Empty;
                Change?.Invoke();
                if (items.Contains(text))
                {
                    Click?.Invoke();
                }
            }
        }

        public int ListIndex
        {
            get => items.IndexOf(text);
            set => Text = value >= 0 && value < items.Count ? items[value] : string.Empty;
        }

        public int ListCount => items.Count;
        public string FontName { get; set; }
        public decimal FontSize { get; set; }

        public object get_List(object row, object column) => items[(int)row];

        public void AddItem(object pvargItem, object pvargIndex)
        {
            if (pvargIndex is int index)
            {
                items.Insert(index, pvargItem?.ToString());
            }
            else
            {
                items.Add(pvargItem?.ToString());
            }
        }

        public void Clear() => items.Clear();
    }
}

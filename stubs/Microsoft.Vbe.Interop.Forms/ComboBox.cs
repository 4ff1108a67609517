// Stand-in for Microsoft.Vbe.Interop.Forms: the Forms 2.0 combo box (IMdcCombo, ComboBox and its events)
// as the add-in's code calls it. Written from the callers; ComboBoxClass keeps the control in memory.
using System;
using System.Collections.Generic;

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

    /// <summary>
    /// The combo box control: its list and text in memory. Setting another text raises Change, and Click
    /// when the text is an entry of the list (as choosing it from the list does).
    /// </summary>
    public class ComboBoxClass : ComboBox
    {
        private string text = string.Empty;

        public event MdcComboEvents_ChangeEventHandler Change;
        public event MdcComboEvents_ClickEventHandler Click;

        public List<string> Items { get; } = new List<string>();
        public string FontName { get; set; }
        public decimal FontSize { get; set; }

        public string Text
        {
            get => text;
            set
            {
                if (value == text)
                {
                    return;
                }

                text = value ?? string.Empty;
                Raise(Change);
                if (Items.Contains(text))
                {
                    Raise(Click);
                }
            }
        }

        /// <summary>
        /// Calls each handler of the event; as with a control's event sink, a handler's error does not reach
        /// the code that changed the control (it is traced).
        /// </summary>
        private static void Raise(System.Delegate handlers)
        {
            foreach (var handler in handlers?.GetInvocationList() ?? new System.Delegate[0])
            {
                try
                {
                    handler.DynamicInvoke();
                }
                catch (System.Reflection.TargetInvocationException exception)
                {
                    System.Diagnostics.Trace.TraceWarning("Combo box event handler failed: {0}", exception.InnerException);
                }
            }
        }

        /// <summary>Adds the entry at the index, or at the end when the index is missing.</summary>
        public void AddItem(object pvargItem, object pvargIndex)
        {
            var item = Convert.ToString(pvargItem);
            if (pvargIndex == null || pvargIndex == Type.Missing || pvargIndex is System.Reflection.Missing)
            {
                Items.Add(item);
            }
            else
            {
                Items.Insert(Convert.ToInt32(pvargIndex), item);
            }
        }

        /// <summary>Empties the list; the text stays.</summary>
        public void Clear() => Items.Clear();
    }
}

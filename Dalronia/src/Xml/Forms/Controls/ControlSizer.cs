/*
 * Computes a default hit-area rectangle for a FormControl from its element code and type, anchored
 * at the origin. A nonzero explicit Width or Height wins; otherwise the size is derived from
 * character counts and fixed row heights. Text boxes, buttons, file inputs and select elements
 * each have their own rule, and any other control gets null.
 */
namespace Dalronia.Xml.Forms.Controls
{
    using System;

    internal static class ControlSizer
    {
        private const int ListRowHeight = 10;
        private const int CharWidth = 5;
        private const int TextBoxHeight = 14;
        private const int ButtonHeight = 12;
        private const int BrowseButtonWidth = 60;
        private const int Padding = 20;
        private const int RowStep = 10;

        public static BoundingRect GetHitArea(FormControl control)
        {
            // Element 0xaac types 10 and 6 take the text-box rule; a control matching no branch
            // returns null and is left without a hit area.
            if ((control.Element == 0xaac) && ((control.Type == 10) || (control.Type == 6)))
            {
                return GetTextBoxArea(control);
            }
            if ((control.Element == 0xaac) && (((control.Type == 1) || (control.Type == 9)) || (control.Type == 8)))
            {
                return GetButtonArea(control);
            }
            if ((control.Element == 0xaac) && (control.Type == 3))
            {
                return GetFileArea(control);
            }
            if (control.Element == 0x1233)
            {
                return GetSelectArea(control);
            }
            return null;
        }

        private static BoundingRect GetTextBoxArea(FormControl control)
        {
            // The default width is five units per character plus one. With no size attribute, Size
            // yields 20 for these types, giving 5 * 21 = 105 wide and 14 high.
            double width = (control.Width != 0.0) ? control.Width : (5.0 * (control.Size + 1));
            double height = (control.Height != 0.0) ? control.Height : 14.0;
            return new BoundingRect(0.0, 0.0, width, height);
        }

        private static BoundingRect GetButtonArea(FormControl control)
        {
            double width = control.Width;
            double height = (control.Height != 0.0) ? control.Height : 12.0;
            if (width == 0.0)
            {
                // Width falls back to five units per DisplayText character plus 20, so a submit
                // button with no value (text "Submit") gets 5 * 6 + 20 = 50.
                int textLength = (control.DisplayText != null) ? control.DisplayText.Length : 0;
                width = (5 * textLength) + 20;
            }
            return new BoundingRect(0.0, 0.0, width, height);
        }

        private static BoundingRect GetFileArea(FormControl control)
        {
            BoundingRect n = GetTextBoxArea(control);
            // A file input is a text box widened by 60, so the default 105 becomes 165.
            return new BoundingRect(0.0, 0.0, n.Width + 60.0, n.Height);
        }

        private static BoundingRect GetSelectArea(FormControl control)
        {
            double width = control.Width;
            double height = control.Height;
            if (width == 0.0)
            {
                // OptionCount returns the longest option label's length, so a longest label of 8
                // characters gives 5 * 9 + 20 = 65.
                width = (5 * (control.SelectTree.OptionCount + 1)) + 20;
            }
            if (height == 0.0)
            {
                // A Size below 1, including the -1 stored when the attribute is absent, counts as
                // one row. The first row is 12 high and each extra row adds 10, so Size 4 gives 3
                // * 10 + 12 = 42.
                int rows = (control.Size < 1) ? 1 : control.Size;
                height = ((rows - 1) * 10) + 12;
            }
            return new BoundingRect(0.0, 0.0, width, height);
        }
    }
}

/*
 * Fills the placeholders of a control's SVG template and returns the result as a new UTF-8
 * MemoryStream positioned at its start. RowHeight matches the row spacing SelectOption uses when
 * positioning options.
 */
namespace Dalronia.Xml.Forms.Controls
{
    using System;
    using System.IO;
    using System.Text;

    internal static class SvgTemplateFiller
    {
        public const string OptionsPlaceholder = "<!--options-->";
        public const string YPosPlaceholder = "<!--ypos-->";
        public const string TextPlaceholder = "<!--text-->";
        public const int RowHeight = 12;

        public static Stream ApplyPlaceholders(Stream stream, FormControl control)
        {
            var strContent = new StreamReader(stream).ReadToEnd();
            // List-style selects (select element, Size above 1) get the tree's option markup in
            // the options placeholder. Every other control gets its DisplayText in the text
            // placeholder, and a template lacking the chosen placeholder passes through unchanged.
            if (control.Element == 0x1233 && control.Size > 1)
            {
                strContent = strContent.Replace(OptionsPlaceholder, control.SelectTree.SvgMarkup);
            }
            else
            {
                strContent = strContent.Replace(TextPlaceholder, control.DisplayText);
            }
            byte[] buffer = Encoding.UTF8.GetBytes(strContent);
            return new MemoryStream(buffer);
        }
    }
}

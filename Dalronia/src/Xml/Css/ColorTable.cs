/*
 * Builds the named CSS colour table once, when the static Colors field is initialised, from an
 * embedded XML resource. The loader advances to the first element, requires a non-empty
 * "svg-colors" root, and then walks its children. Each "color" child supplies a name attribute and
 * a value attribute, and ParseColor turns the value into an sRGB ColorValue. Every structural
 * problem throws InvalidOperationException; because this runs from a static field initialiser, the
 * first access to ColorTable then fails with a TypeInitializationException.
 */
using System;
using System.Xml;
using System.IO;
using System.Reflection;
using System.Xml.Schema;
using Dalronia.Collections;
using Dalronia.Drawing.Colors;


namespace Dalronia.Xml.Css
{
    /// <summary>
    /// Css named colors.
    /// </summary>
    static class ColorTable
    {
        static StringSegmentTable<ColorValue> LoadDefaultCssColors()
        {
            StringSegmentTable<ColorValue> colors = new StringSegmentTable<ColorValue>(150, false);
            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream("CssColors.xml"))
            {
                // GetManifestResourceStream returns null when no resource with that exact name is
                // embedded in this assembly.
                if (stream == null)
                    throw new InvalidOperationException("Lost embeded resources");
                using (XmlReader reader = XmlReader.Create(stream))
                {
                    // find root - "svg-colors"
                    while (reader.NodeType != XmlNodeType.Element)
                        if (!reader.Read())
                            throw new InvalidOperationException("Invalid CssColors.xml resource - no root element.");
                    // check it is 'svg-colors'
                    if (reader.LocalName != "svg-colors")
                        throw new InvalidOperationException("Invalid CssColors.xml resource - invalid root element.");
                    // An empty root such as <svg-colors/> has no children, so it is rejected here
                    // rather than producing an empty table.
                    if (reader.IsEmptyElement)
                        throw new InvalidOperationException("Invalid CssColors.xml resource - empty root element.");

                    // iterate children - elements
                    for (bool next = reader.Read(); next; )
                    {
                        // Every branch moves the reader itself, so the for header has no
                        // increment; next is false once the root closes or the input ends.
                        switch (reader.NodeType)
                        {
                            case XmlNodeType.Element:
                                // Other elements get no processing but are still skipped in full
                                // below.
                                if (reader.LocalName == "color")
                                {
                                    string name = null;
                                    ColorValue color = null;
                                    // Attributes may appear in any order and unknown ones are
                                    // ignored; if an attribute is repeated, the last one wins.
                                    if (reader.MoveToFirstAttribute())
                                    {
                                        do
                                        {
                                            switch (reader.LocalName)
                                            {
                                                case "name":
                                                    name = reader.Value;
                                                    break;
                                                case "value":
                                                    color = ParseColor(reader.Value);
                                                    break;
                                            }
                                        }
                                        while (reader.MoveToNextAttribute());
                                    }
                                    // A color element that lacks either attribute is dropped
                                    // without an error.
                                    if (name != null && color != null)
                                        colors.Add(name, color);
                                }
                                // Skip moves past the child's content and end tag to the next
                                // sibling; an empty child only needs a Read.
                                if (!reader.IsEmptyElement)
                                    reader.Skip();
                                else
                                    reader.Read();
                                // After Skip or Read the reader is on the next sibling node, or at
                                // EOF if the document ended.
                                next = !reader.EOF;
                                break;
                            // Child elements are always skipped whole, so the only end tag reached
                            // here is the root's own.
                            case XmlNodeType.EndElement:
                                // root element closed - stop
                                next = false;
                                reader.Read();
                                break;
                            default:
                                // Text, whitespace and comments between the children are stepped
                                // over.
                                next = reader.Read();
                                break;
                        }
                    }
                }
            }
            return colors;
        }

        /// <summary>
        /// Only the form rgb(r,g,b) with integer components is recognised, and each component is
        /// divided by 255: rgb(255,128,0) becomes 1.0, about 0.502, and 0.0.
        /// </summary>
        static ColorValue ParseColor(NumberReader value)
        {
            int pos = 0;
            // looking for special colors
            if (value.StartsWith("rgb(", pos))
            {
                pos += "rgb(".Length;
                int red, green, blue;
                // Each Try call advances pos past what it read; the chain stops at the first
                // failure, and the closing parenthesis must follow the blue component.
                if (value.TryParseInt(ref pos, out red)
                 && value.TryExpectChar(',', ref pos) && value.TryParseInt(ref pos, out green)
                 && value.TryExpectChar(',', ref pos) && value.TryParseInt(ref pos, out blue)
                 && value[pos] == ')')
                {
                    return new ColorValue(SRgbColorSpace.Instance, new double[] 
                    {
                        red/255.0, green/255.0, blue/255.0
                    });
                }
            }
            // Any other text, including an rgb form that fails the checks above, gives white (1,
            // 1, 1).
            return new ColorValue(SRgbColorSpace.Instance, new double[] { 1.0, 1.0, 1.0 });
        }

        /// <summary>
        /// Get css color by name.
        /// </summary>
        public static StringSegmentTable<ColorValue> Colors = LoadDefaultCssColors();
    }
}

/*
 * Text node in the parsed tree, carrying its raw character data and whether that data is
 * whitespace only. WriteTo emits the raw value unchanged. ToString returns a fixed marker for
 * whitespace nodes and a whitespace-collapsed form otherwise, which is what callers reading a
 * node's string form, such as option labels, receive.
 */
namespace Dalronia.Xml.Forms.Elements
{
    using Dalronia.Formatting.Writers;
    using Dalronia.Xml.Html;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Xml;

    internal class TextNode : ElementNode, INamedValue
    {
        private readonly string value;
        private readonly bool isWhite;

        public TextNode(ElementDefinition name, IXmlNode parent, ParseContext context, string value, bool isWhite)
            : base(name, parent, context)
        {
            this.value = value;
            this.isWhite = isWhite;
        }

        public override void WriteTo(XmlWriter xml, IDictionary<string, string> unknowns)
        {
            // The raw value is written, without the collapsing that ToString applies.
            xml.WriteString(this.value);
        }

        public string Name2
        {
            get { return this.value; }
        }

        public bool IsEnabled
        {
            get { return this.isWhite; }
        }

        public override string ToString()
        {
            // Whitespace-only nodes return the fixed marker #wsp instead of their content.
            return this.isWhite ? "#wsp" : CollapseWhitespace(this.value);
        }

        /// <summary>
        /// Collapses each run of adjacent whitespace characters to the run's first character. For
        /// example, "a  b" builds "a " at the second space, skips it, then appends b to give "a b".
        /// Text with no adjacent whitespace pair, including the empty string, is returned as the
        /// same instance.
        /// </summary>
        private static string CollapseWhitespace(string text)
        {
            StringBuilder sb = null;

            for (int i = 1; i < text.Length; i++)
            {
                if (Char.IsWhiteSpace(text[i - 1]) && Char.IsWhiteSpace(text[i]))
                {
                    // Double space encountered.
                    if (sb == null)
                    {
                        // Create the StringBuilder and copy all single spaces in
                        //  one operation.
                        int start = Char.IsWhiteSpace(text[0]) ? 1 : 0;

                        // The copy is text[start, i), which ends with the run's first whitespace
                        // character. start 1 drops a leading whitespace character, but only on
                        // this path: " x  y" gives "x y", while " x y" is returned unchanged.
                        sb = new StringBuilder(text, start, (i - start), text.Length);
                    }

                    // The repeated whitespace character is not copied.
                }
                else if (sb != null)
                {
                    // No double space. Just copy the current character.
                    sb.Append(text[i]);
                }
            }

            return (sb != null ? sb.ToString() : text);
        }
    }
}

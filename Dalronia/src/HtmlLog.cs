/*
 * Accumulates a text trace in one static buffer shared by every caller, and returns it wrapped in
 * a pre element for HTML display. Start writes an indented "> message" line and deepens the
 * indent; End reduces the indent first and then writes "< message" at the matching depth, so calls
 * must pair up for the nesting to line up. Only the Start and End messages are HTML-escaped; the
 * Append overloads write their text as given.
 */
namespace Dalronia
{
    internal static class HtmlLog
    {
        /// <summary>
        /// Nesting depth; each level indents two spaces, and a negative depth left by an unmatched
        /// End indents nothing.
        /// </summary>
        private static int i = 0;

        private static readonly TextBuilder s = new TextBuilder();

        public static void WriteIndent()
        {
            for (int j = 0; j < i * 2; j++)
            {
                s.Append(' ');
            }
        }

        public static void NewLine()
        {
            s.Append('\n');
        }

        public static void Start(string message)
        {
            WriteIndent();
            i++;
            Write("> " + message);
            NewLine();
        }

        private static void Write(string text)
        {
            foreach(char ch in text)
            {
                switch (ch)
                {
                    case '<':
                        s.Append("&lt;");
                        break;
                    case '>':
                        s.Append("&gt;");
                        break;
                    case '&':
                        s.Append("&amp;");
                        break;
                    default:
                        s.Append(ch);
                        break;
                }
            }
        }

        /// <summary>
        /// Decrementing before indenting puts the closing line at the depth of its Start line:
        /// after a Start at depth 0, i is 1, and End brings it back to 0 spaces.
        /// </summary>
        public static void End(string message)
        {
            i--;
            WriteIndent();
            Write("< " + message);
            NewLine();
        }

        public static void Append(double val)
        {
            s.Append(val);
        }

        public static void Append(double val, int decPoints)
        {
            s.Append(val, decPoints);
        }

        public static void Append(string val)
        {
            s.Append(val);
        }

        public static void Append(NumberReader val)
        {
            s.Append(val.ToString());
        }

        public static void Append(int val)
        {
            s.Append(val);
        }

        public static void Append(char val)
        {
            s.Append(val);
        }

        public static void AppendFormat(string format, Xml.Attributes.IAttributeValue arg0)
        {
            s.Append<Xml.Attributes.IAttributeValue>(format, arg0);
        }

        public static void AppendFormat(string format, Xml.Attributes.IAttributeValue arg0, Xml.Attributes.IAttributeValue arg1)
        {
            s.Append<Xml.Attributes.IAttributeValue, Xml.Attributes.IAttributeValue>(format, arg0, arg1);
        }

        public static void Append(Dalronia.Drawing.AffineMatrix matrix)
        { 
            s.Append(matrix.ToString());
        }

        /// <summary>
        /// Writes the values separated by single spaces, with no trailing space.
        /// </summary>
        public static void Append(params double[] doubles)
        {
            for (int m=0; m<doubles.Length;m++)
            {
                if (m > 0)
                    s.Append(' ');
                s.Append(doubles[m]);
            }
        }

        public static string Html
        {
            get { return "<pre>"+s+"</pre>"; }
        }
    }
}

/*
 * A text element whose text is built from list numbering. Given a level, a numbering instance and
 * the current counters, it formats each level's number and substitutes them into that level's text
 * pattern. Text is resolved on first read, and again on every read while the stored result is
 * empty.
 */
namespace Dalronia.Publishing {
    using Dalronia.Documents.Theme;
    using Dalronia.Xml;
    using System.Text;

    internal class FormattedTextElement : TextElement {
        private readonly int level;
        private readonly NumberingInstance numbering;
        private readonly LevelCounter counter;
        private string text;

        public FormattedTextElement(ElementDefinition name, IXmlNode parent, ParseContext info, string text, ContentOptions.FontType type) : base(name, parent, info, text, type) {
        }

        public FormattedTextElement(int level, NumberingInstance numbering, LevelCounter counter, ElementDefinition name, IXmlNode parent, ParseContext info, string text, ContentOptions.FontType type) : base(name, parent, info, text, type) {
            this.level = level;
            this.numbering = numbering;
            this.counter = counter;
        }

        public void ResolveText() {
            // With no definition for this level the text is set to empty, so every later read of
            // Text tries to resolve it again.
            if (this.numbering[this.level] == null) {
                this.text = "";
                return;
            }
            string format = this.numbering[this.level].LevelText;
            string[] levels = new string[this.level + 1];
            for (int i = 0; i < (this.level + 1); i++) {
                if (this.numbering[i].Formatter == null) {
                    levels[i] = "";
                } else {
                    int number;
                    // A number below 1 after the formatter's offset is raised. For example, with
                    // Offset 0 and a counter of -1 the candidate is 0, which is under 1, so number
                    // becomes 1 - 0 = 1.
                    if (((this.counter[i] + 1) + this.numbering[i].Formatter.Offset) < 1) {
                        number = 1 - this.numbering[i].Formatter.Offset;
                    } else {
                        number = this.counter[i] + 1;
                    }
                    // The style's Prefix value is passed to the formatter along with the number.
                    levels[i] = this.numbering[i].Formatter.GetString(number, this.ElementStyle.Get<string>(Keys.Prefix));
                }
            }
            StringBuilder builder = new StringBuilder();
            int index = 0;
            while (index < format.Length) {
                // A % followed by digits is replaced with the string for that 1-based level. For
                // example, the pattern "%1.%2." with level strings "3" and "b" gives "3.b.".
                if (format[index] == '%') {
                    StringBuilder digits = new StringBuilder();
                    index++;
                    while ((index < format.Length) && char.IsNumber(format[index])) {
                        digits.Append(format[index]);
                        index++;
                    }
                    builder.Append(levels[int.Parse(digits.ToString()) - 1]);
                    // Steps back one position so the shared index++ below lands on the first
                    // non-digit character instead of skipping it.
                    index--;
                } else {
                    builder.Append(format[index]);
                }
                index++;
            }
            this.text = builder.ToString();
        }

        public override string Text {
            get {
                if (string.IsNullOrEmpty(this.text)) {
                    this.ResolveText();
                }
                return this.text;
            }
        }
    }
}

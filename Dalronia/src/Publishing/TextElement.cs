/*
 * A leaf node holding literal text, a font type and a list of class names. It is written as an
 * escaped XML text node rather than as an element, and both its string form and Name2 are the text
 * itself.
 */
namespace Dalronia.Publishing {
    using Dalronia.Formatting.Writers;
    using Dalronia.Xml;
    using System;
    using System.Collections.Generic;
    using System.Xml;

    internal class TextElement : DocumentElement2, INamedValue {
        internal bool isHidden;
        private string text;
        public List<string> classes;
        internal readonly ContentOptions.FontType type;

        public TextElement(ElementDefinition name, IXmlNode parent, ParseContext info, string text, ContentOptions.FontType type) : base(name, parent, info) {
            this.classes = new List<string>();
            this.text = text;
            this.type = type;
        }

        public virtual string Text {
            get {
                return this.text;
            }
            set {
                this.text = value;
            }
        }

        public override string ToString() {
            return this.text;
        }

        /// <summary>
        /// Only the text is written; attributes and children of this node are not output.
        /// </summary>
        public override void WriteTo(XmlWriter xml, IDictionary<string, string> prefixes) {
            xml.WriteString(this.text);
        }

        /// <summary>
        /// An empty name asks whether any class is present at all. Otherwise matching ignores case
        /// by upper-casing both sides, so "Note" matches "NOTE".
        /// </summary>
        public bool HasClass(string name) {
            if (name == string.Empty) {
                return (classes.Count > 0);
            }
            foreach (string str in classes) {
                if (str.ToUpper() == name.ToUpper()) {
                    return true;
                }
            }
            return false;
        }

        public string Name2 {
            get {
                return this.text;
            }
        }

        public bool IsEnabled {
            get {
                return false;
            }
        }

        /// <summary>
        /// preserveSpace is ignored, and the font type is always Regular.
        /// </summary>
        internal static TextElement Create(ElementDefinition name, IXmlNode parent, ParseContext info, string text, bool preserveSpace) {
            return new TextElement(name, parent, info, text, ContentOptions.FontType.Regular);
        }
    }
}

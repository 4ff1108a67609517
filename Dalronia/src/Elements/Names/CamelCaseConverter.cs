/*
 * Converts hyphenated attribute values to camel case, then passes them to a wrapped attribute
 * definition for parsing. Parse reads the whole raw value as a string, converts it and hands the
 * result to Inner. When there is no inner definition, the value is not parsed at all.
 */
namespace Dalronia.Elements.Names {
    using Dalronia.Xml;
    using System;
    using System.Text;
    using System.Xml;

    internal class CamelCaseConverter : DelegatingAttributeDefinition {
        public CamelCaseConverter() {
        }

        public CamelCaseConverter(Tag localName, Tag namespaceName, AttributeDefinition inner) : base(localName, namespaceName, inner) {
        }

        /// <summary>
        /// Lower-cases the first character, removes every hyphen and upper-cases the character
        /// after it. For example, "Line-Through" gives "lineThrough", "a--b" gives "aB", and a
        /// trailing hyphen simply disappears.
        /// </summary>
        protected string ToCamelCase(string value) {
            // Needed because the next step reads value[0], which an empty string does not have.
            if (value == "") {
                return value;
            }
            int afterHyphen = 0;
            StringBuilder builder = new StringBuilder(value[0].ToString().ToLower());
            for (int i = 1; i < value.Length; i++) {
                if (value[i] == '-') {
                    afterHyphen = 1;
                } else if (afterHyphen == 1) {
                    builder.Append(char.ToUpper(value[i]));
                    afterHyphen = 0;
                } else {
                    builder.Append(value[i]);
                }
            }
            return builder.ToString();
        }

        public override void Parse(NumberReader value, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context) {
            string str = value.ToString(0, value.Length);
            if (this.Inner != null) {
                this.Inner.Parse(this.ToCamelCase(str), node, lineInfo, context);
            }
        }
    }
}

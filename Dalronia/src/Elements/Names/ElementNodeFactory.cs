/*
 * Element definition whose instances are DocumentElement2 nodes. CreateInstance builds one for the
 * given parent and context, appends it to the parent's children and returns it. Named instances
 * are left to the base definition.
 */
namespace Dalronia.Elements.Names {
    using Dalronia.Collections;
    using Dalronia.Publishing;
    using Dalronia.Xml;
    using System.Xml;

    internal class ElementNodeFactory : ElementDefinition {
        public ElementNodeFactory(Tag localName, Tag namespaceName, IntDictionary<AttributeDefinition> attributes) : base(localName, namespaceName, attributes) {
        }

        public override IXmlNode CreateInstance(IXmlNode parent, IXmlLineInfo lineInfo, ParseContext context) {
            IXmlNode item = new DocumentElement2(this, parent, context);
            parent.Children3.Add(item);
            return item;
        }

        public override void CreateNamedInstance(string text, bool preserveSpace, IXmlNode parent, IXmlLineInfo lineInfo, ParseContext context) {
            base.CreateNamedInstance(text, preserveSpace, parent, lineInfo, context);
        }
    }
}

// Written from its caller (CamelCaseConverter): an attribute definition that hands the values it
// parses on to an inner definition.
namespace Dalronia.Xml
{
    internal class DelegatingAttributeDefinition : AttributeDefinition
    {
        public DelegatingAttributeDefinition()
        {
        }

        public DelegatingAttributeDefinition(Tag localName, Tag namespaceName, AttributeDefinition inner)
            : base(namespaceName, localName)
        {
            Inner = inner;
        }

        /// <summary>The definition that parses and stores the value; null drops it.</summary>
        public AttributeDefinition Inner { get; set; }

        public override void Parse(NumberReader buffer, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, ParseContext context)
        {
            if (Inner != null)
                Inner.Parse(buffer, node, lineInfo, context);
        }
    }
}

using System.Collections.Generic;
using Dalronia.Xml.Collections;

namespace Dalronia.Xml.Css
{
    /// <summary>
    /// The node the CSS parser parses one declaration block into: the property parsers store their
    /// values in Attributes as on any element. UseSecondary marks the block as !important, which
    /// decides whether the rule keeps the values as its secondary collection.
    /// </summary>
    internal class CssXmlElement : IXmlNode
    {
        private static readonly IList<IXmlNode> NoChildren = new IXmlNode[0];
        private readonly AttributeCollection2 attributes;

        public CssXmlElement()
        {
            attributes = new AttributeCollection2(this);
        }

        public bool UseSecondary;

        /// <summary>
        /// Empties the declarations so the node can take the next block.
        /// </summary>
        public void Reset()
        {
            attributes.Clear();
            UseSecondary = false;
        }

        public ElementDefinition Name
        {
            get { return null; }
        }

        public int Depth { get; set; }

        public AttributeCollection2 Attributes
        {
            get { return attributes; }
        }

        public IList<IXmlNode> Children3
        {
            get { return NoChildren; }
        }

        public IXmlNode Parent { get; set; }

        public IXmlNode Owner
        {
            get { return Parent; }
        }

        public ParseContext Info { get; set; }

        public int LineNumber
        {
            get { return Info != null && Info.HasLineInfo() ? Info.LineNumber : -1; }
        }

        public int LinePosition
        {
            get { return Info != null && Info.HasLineInfo() ? Info.LinePosition : -1; }
        }

        /// <summary>
        /// A declaration block has no element form of its own.
        /// </summary>
        public void WriteTo(System.Xml.XmlWriter xml, IDictionary<string, string> namespaces)
        {
        }

        public Dalronia.Publisher.Logs.APLogWarningType UnknownAttribute
        {
            get { return Dalronia.Publisher.Logs.APLogWarningType.CssAttribute; }
        }

        public string BaseURI
        {
            get { return Info == null ? null : Info.Source.Location; }
        }
    }
}

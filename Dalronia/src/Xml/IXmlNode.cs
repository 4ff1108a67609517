/*
 * Interface for a parsed XML node. It gives the node's definition, attributes, children, parent
 * and owner, source line and position, base URI and parse info, and writes the node through an
 * XmlWriter with a namespace map.
 */
using System.Collections.Generic;

namespace Dalronia.Xml
{
  internal interface IXmlNode
  {
    ElementDefinition Name { get; }
    int Depth { get; set; }
    Collections.AttributeCollection2 Attributes { get; }
    IList<IXmlNode> Children3 { get; }
    IXmlNode Parent { get; set; }
    IXmlNode Owner { get; }
    ParseContext Info { get; }
    int LineNumber { get; }
    int LinePosition { get; }
    void WriteTo(System.Xml.XmlWriter xml, IDictionary<string, string> namespaces);
    Dalronia.Publisher.Logs.APLogWarningType UnknownAttribute { get; }
    string BaseURI { get; }
  }
}

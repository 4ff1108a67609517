/*
 * Parser interface from XmlReader to IXmlNode, a visitor delegate, and a node-kind enum whose
 * numbering skips 8 and 9.
 */
namespace Dalronia.Xml
{
  internal interface IXmlParser
  {
    IXmlNode Parse(System.Xml.XmlReader xml);
  }
  internal enum NodeKind { Unknown, Element, Text, Comment, Document, HtmlSchema = 5, InputFormatRegistry = 6, PropertyTable = 7, n4D02 = 10, SvgSchema = 11 }
  internal delegate AttributeDefinition NodeVisitor(Tag parent, Tag child, AttributeDefinition definition);
}

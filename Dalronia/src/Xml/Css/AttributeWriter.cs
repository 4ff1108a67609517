/*
 * Delegate taking a node, an attribute definition and a value, returning nothing.
 */
namespace Dalronia.Xml.Css
{
  internal delegate void AttributeWriter(IXmlNode node, AttributeDefinition property, Dalronia.Xml.Attributes.IAttributeValue value);
}

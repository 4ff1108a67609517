/*
 * Delegate returning an attribute value for a node and attribute definition.
 */
namespace Dalronia.Xml.Svg.Attributes
{
  internal delegate Dalronia.Xml.Attributes.IAttributeValue DefaultAttribute(IXmlNode node, AttributeDefinition key);
}

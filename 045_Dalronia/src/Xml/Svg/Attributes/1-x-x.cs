namespace Dalronia.Xml.Svg.Attributes
{
  internal delegate Dalronia.Xml.Attributes.IAttributeValue DefaultAttribute(DocumentNode node, AttributeKey key);
}

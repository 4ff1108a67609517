namespace Dalronia.Xml.Svg.Attributes
{
  internal delegate AttributeValue DefaultAttribute(DocumentNode node, AttributeKey key);
}

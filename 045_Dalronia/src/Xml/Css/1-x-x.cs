namespace Dalronia.Xml.Css
{
  internal delegate void AttributeWriter(IXmlNode node, PropertyEntry property, AttributeValue value);
}

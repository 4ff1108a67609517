/*
 * Delegate returning an ElementNode for an element definition, parent node and context.
 */
namespace Dalronia.Xml.Svg
{
  internal delegate ElementNode ElementHandler(ElementDefinition name, IXmlNode parent, ParseContext context);
}

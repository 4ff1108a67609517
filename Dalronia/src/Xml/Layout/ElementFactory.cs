/*
 * Delegate returning a LayoutElement for an element definition, parent node and context.
 */
namespace Dalronia.Xml.Layout
{
  internal delegate LayoutElement ElementFactory(ElementDefinition name, IXmlNode parent, ParseContext context);
}

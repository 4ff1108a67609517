namespace Dalronia.Xml.Svg
{
  internal delegate ElementNode ElementHandler(ElementBase name, DocumentNode parent, ElementContext context);
}

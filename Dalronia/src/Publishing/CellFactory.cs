/*
 * Delegate returning a DocumentElement2 for an element definition, parent node and context.
 */
namespace Dalronia.Publishing
{
  internal delegate DocumentElement2 CellFactory(Dalronia.Xml.ElementDefinition name, Dalronia.Xml.IXmlNode parent, Dalronia.Xml.ParseContext context);
}

/*
 * Builds a path shape from the element's path-data attribute. ResolvePath copies the parsed path
 * into the inherited path field and leaves the field untouched when the attribute is absent.
 */
using Dalronia.Xml.Svg.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Path tag for SVG.
  /// </summary>
  internal class PathDataElement : Dalronia.Xml.Dom.Shapes.PathElement
  {
    private PathDataElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new PathDataElement(name, parent, context);
    }

    public override void ResolvePath()
    {
      PathDataAttribute attr = (PathDataAttribute)Attributes[Schema.PathData];
      if (null != attr)
      {
        this.path = attr.Path;
      }
    }
  }
}

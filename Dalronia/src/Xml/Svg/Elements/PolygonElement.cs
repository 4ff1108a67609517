/*
 * Builds a path from the points attribute, which is a flat list of x, y length pairs. The first
 * pair starts the path with MoveTo, each later pair adds a position, and line options become
 * NoPaint once a path is built.
 */
using Dalronia.Drawing;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Polyline tag for SVG.
  /// </summary>
  internal class PolygonElement : Dalronia.Xml.Dom.Shapes.PathElement
  {
    private PolygonElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new PolygonElement(name, parent, context);
    }

    public override void ResolvePath()
    {
      ListAttribute attr = (ListAttribute)Attributes[Schema.Points];
      if (null == attr) return;
      int count = attr.Children.Count / 2;

      // An odd number of values or fewer than one pair leaves the path empty. For example, six
      // children give three pairs.
      if (2 * count != attr.Children.Count || count < 1)
      {
        return;
      }

      path.MoveTo(
          (LengthAttribute)attr.Children[0],
          (LengthAttribute)attr.Children[1]);

      for (int i = 1; i < count; ++i)
      {
        path.SetPosition(
            (LengthAttribute)attr.Children[2 * i],
            (LengthAttribute)attr.Children[2 * i + 1]);
      }
      this.lineOptions = LineOptions.NoPaint;
    }
  }
}

/*
 * Builds a path from the points attribute, pair by pair: MoveTo for the first x, y pair and
 * SetPosition for each later pair. It then calls BeginPath after the last point.
 */
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Polygon tag for SVG.
  /// </summary>
  internal class PolylineElement : Dalronia.Xml.Dom.Shapes.PathElement
  {
    private PolylineElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new PolylineElement(name, parent, context);
    }

    public override void ResolvePath()
    {
      ListAttribute attr = (ListAttribute)Attributes[Schema.Points];
      if (null == attr) return;
      int count = attr.Children.Count / 2;

      // For example, five children give a count of 2, and since 2*2 is not 5, nothing is built.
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

      path.BeginPath(); // Чтобы небыло разрыва последней и первой линии
    }
  }
}

/*
 * Builds a rectangle path from the x, y, width, height and corner-radius attributes by passing the
 * four edges and both radii to the path's Pie call. GetOppositeAttribute pairs two attribute codes
 * with each other.
 */
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Rect tag for SVG.
  /// </summary>
  internal class RectangleElement : Dalronia.Xml.Dom.Shapes.PathElement
  {
    private RectangleElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new RectangleElement(name, parent, context);
    }

    /// <summary>
    /// Looks up the attribute paired with the given one by local-name code. Any code outside the
    /// pair throws ArgumentException.
    /// </summary>
    public static IAttributeValue GetOppositeAttribute(IXmlNode node, AttributeDefinition attribute)
    {
      switch (attribute.LocalName.Code)
      {
        case 4554:
          return node.Attributes.Get(4555);
        case 4555:
          return node.Attributes.Get(4554);
        default:
          throw new System.ArgumentException("Unknown tag", "tagA");
      }
    }

    public override void ResolvePath()
    {
      LengthAttribute left;
      LengthAttribute top;
      LengthAttribute right;
      LengthAttribute bottom;

      left = Get(Schema.X);
      top = Get(Schema.Y);

      // The far edges are formed with LengthAttribute addition, so x 10 and width 20 give a right
      // edge of 30.
      right = Get(Schema.X) + Get(Schema.Width);
      bottom = Get(Schema.Y) + Get(Schema.Height);

      LengthAttribute radiusX = Get(Schema.Rx);
      LengthAttribute radiusY = Get(Schema.Ry);

      path.Pie(
          left,
          top,
          right,
          bottom,
          radiusX,
          radiusY);
    }
  }
}

/*
 * Renders its children only when drawn through a UseElement. The viewport size comes from the use
 * element's width and height, falling back to the current viewport's size for any value that is
 * missing.
 */
using Dalronia.Drawing;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Symbol tag for SVG.
  /// </summary>
  internal class ViewportElement : GraphicElement
  {
    private ViewportElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new ViewportElement(name, parent, context);
    }

    public override void Render(SvgRenderer renderer)
    {
      // This is checked before Begin, so CurrentElement is still the element that invoked this
      // render. Reached any other way, nothing is output.
      UseElement parent = renderer.CurrentElement as UseElement;
      if (null == parent)
      {
        return;
      }

      LengthAttribute attrWidth = parent.Attributes.Get(renderer.attributeNames.Width) as LengthAttribute;
      LengthAttribute attrHeight = parent.Attributes.Get(renderer.attributeNames.Height) as LengthAttribute;
      // For example, a use width of 50 with no height inside a 200 by 100 viewport gives a 50 by
      // 100 view box.
      BoundingRect viewBox = new BoundingRect(0, 0,
          attrWidth != null ? attrWidth.GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Width) : renderer.CurrentViewport.Width,
          attrHeight != null ? attrHeight.GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Height) : renderer.CurrentViewport.Height);

      renderer.Begin(this);
      renderer.EnterViewport(viewBox);
      renderer.RenderChildren();
      renderer.End(this);

      ReportProgress(renderer);
    }
  }
}

/*
 * Draws the element named by href in place. Render opens this element, applies its offset
 * transform, fill, stroke, mask and clip path, and renders the resolved element while this one is
 * current. It then adds a link annotation and closes. ViewportElement only draws when reached this
 * way.
 */
using Dalronia.Drawing;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Use tag for SVG.
  /// </summary>
  internal class UseElement : GraphicElement
  {
    public UseElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new UseElement(name, parent, context);
    }

    public override void Render(SvgRenderer renderer)
    {
      renderer.Begin(this);

      // Чтобы за Symbol-ом не переносилась матрица трансформации и ViewBox-а.
      renderer.ApplyOffsetTransform();

      LineOptions options = LineOptions.NoPaint;
      renderer.ApplyFill(ref options);
      renderer.ApplyStroke(ref options);

      renderer.ApplyMask();
      renderer.ApplyClipPath();

      // A reference that resolves to nothing, or to a non-graphic element, draws nothing, but the
      // annotation and End still run.
      GraphicElement use = renderer.ResolveReference(this.Attributes[renderer.attributeNames.Href]) as GraphicElement;
      if (null != use)
      {
        use.Render(renderer);
      }
      renderer.AddLinkAnnotation(true);

      renderer.End(this);

      ReportProgress(renderer);
    }
  }
}

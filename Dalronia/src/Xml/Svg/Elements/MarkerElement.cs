/*
 * Places an SVG marker's content at a vertex of a path. Initialize reads the marker's size, units,
 * viewBox, aspect-ratio, reference-point and orient attributes. It stores a viewBox-to-viewport
 * matrix, the mapped reference point and a fixed angle. Render uses those fields, together with
 * PathInfo (the vertex position and the segment angles), to rotate and shift the content onto the
 * vertex and then renders the children. Initialize must run before Render, because Render reads
 * only the stored fields.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.SVG.Paths;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Marker tag for SVG.
  /// </summary>
  internal class MarkerElement : ElementNode
  {
    /// <summary>
    /// Maps marker content coordinates from the viewBox into the scaled marker viewport. Initialize
    /// builds it, and Render combines it with the placement matrix.
    /// </summary>
    private AffineMatrix transform;
    /// <summary>
    /// Reference point after it has been mapped through transform into viewport units; refY below
    /// is handled the same way.
    /// </summary>
    private double refX;
    private double refY;
    /// <summary>
    /// Fixed rotation in radians from the orient attribute. It is NaN when that attribute is not a
    /// length, and Render treats NaN as automatic orientation.
    /// </summary>
    private double orientation;

    private BoundingRect viewport;

    internal MarkerElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new MarkerElement(name, parent, context);
    }

    /// <summary>
    /// Vertex being marked. Render reads its Position and its In and Out angles, so it has to be
    /// assigned before each Render call.
    /// </summary>
    public Dalronia.Xml.SVG.Paths.PathSegment PathInfo;

    public void Initialize(SvgRenderer renderer)
    {
      double scale = 1;

      // With marker units of type 1, the marker scales with the stroke width of the element
      // currently being rendered; otherwise scale stays 1. For example, a stroke width of 2 over a
      // Convert factor of 1 gives a scale of 2.
      if (this.Attributes[renderer.attributeNames.MarkerUnits].Type == 1)
      {
        scale = ((LengthAttribute)renderer.CurrentElement.Attributes[renderer.attributeNames.StrokeWidth]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.R) / renderer.Convert(AttributeKind.None, AttributeKind.Percent, LengthConverter.ShapeAxis.R);
      }

      double width = ((LengthAttribute)Attributes[renderer.attributeNames.MarkerWidth]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Width);
      double height = ((LengthAttribute)Attributes[renderer.attributeNames.MarkerHeight]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Height);
      // The viewport starts at the origin. With marker width 3, height 4 and scale 2, it is 6 by
      // 8.
      viewport = new BoundingRect(0, 0, width * scale, height * scale);

      double x, y, width1, height1;

      ListAttribute viewBox =
          (ListAttribute)Attributes[renderer.attributeNames.ViewBox];
      // Without a viewBox, content units equal viewport units, so every scale factor computed
      // below is 1.
      if (null == viewBox)
      {
        x = y = 0;
        width1 = viewport.Width;
        height1 = viewport.Height;
      }
      else
      {
        // ViewBox list children are read in the order x, y, width, height.
        x = ((NumberAttribute)viewBox.Children[0]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.X);
        y = ((NumberAttribute)viewBox.Children[1]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Y);
        width1 = ((NumberAttribute)viewBox.Children[2]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Width);
        height1 = ((NumberAttribute)viewBox.Children[3]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Height);
      }

      ListAttribute preserveAspectRatio =
          (ListAttribute)Attributes[renderer.attributeNames.PreserveAspectRatio];
      // Child 1 of the aspect-ratio list selects the alignment, and type 1 scales each axis on its
      // own. A 6 by 6 viewport with viewBox width 3 and height 2 gives an x scale of 2 and a y
      // scale of 3.
      if (preserveAspectRatio.Children[1].Type == 1)
      {
        transform = new AffineMatrix(viewport.Width / width1, 0, 0, viewport.Height / height1,
            viewport.Left - x * viewport.Width / width1, viewport.Bottom - y * viewport.Height / height1);
      }
      else
      {
        double k;
        // Uniform scaling: type 11 in child 2 picks the smaller ratio so the whole viewBox fits,
        // and any other type picks the larger ratio so the viewBox covers the viewport. With
        // ratios 2 and 3, k is 2 or 3.
        if (preserveAspectRatio.Children[2].Type == 11)
        {
          k = Math.Min(viewport.Width / width1, viewport.Height / height1);
        }
        else
        {
          k = Math.Max(viewport.Width / width1, viewport.Height / height1);
        }
        // Each case lines up one side or the centre of the scaled viewBox with the matching side
        // or centre of the viewport on each axis. For example, with k 2, viewBox x 0 and width 3,
        // and a viewport from 0 to 6, the centring cases move viewBox x 1.5 to viewport x 3.
        switch (preserveAspectRatio.Children[1].Type)
        {
          // Maps the viewBox far edges, x+width1 and y+height1, onto the viewport's Right and Top.
          case 10:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Right - k * (x + width1), viewport.Top - k * (y + height1));
            break;
          case 7:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Right - k * (x + width1), viewport.Bottom + viewport.Height / 2 - k * (y + height1 / 2));
            break;
          case 4:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Right - k * (x + width1), viewport.Bottom - k * y);
            break;
          case 9:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Left + viewport.Width / 2 - k * (x + width1 / 2), viewport.Top - k * (y + height1));
            break;
          case 6:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Left + viewport.Width / 2 - k * (x + width1 / 2), viewport.Bottom + viewport.Height / 2 - k * (y + height1 / 2));
            break;
          case 3:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Left + viewport.Width / 2 - k * (x + width1 / 2), viewport.Bottom - k * y);
            break;
          case 8:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Left - k * x, viewport.Top - k * (y + height1));
            break;
          case 5:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Left - k * x, viewport.Bottom + viewport.Height / 2 - k * (y + height1 / 2));
            break;
          // Maps the viewBox origin (x, y) onto the viewport's Left and Bottom.
          case 2:
            transform = new AffineMatrix(k, 0, 0, k,
                viewport.Left - k * x, viewport.Bottom - k * y);
            break;
        }
      }

      // The reference point is read in content units and then mapped through transform, so it
      // lands in the same space as the viewport.
      refX = ((LengthAttribute)Attributes[renderer.attributeNames.RefX]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.X);
      refY = ((LengthAttribute)Attributes[renderer.attributeNames.RefY]).GetLength(AttributeKind.Percent, renderer, LengthConverter.ShapeAxis.Y);
      transform.Transform(ref refX, ref refY);

      // Only a length-typed orient gives a fixed angle. Any other value leaves NaN, and Render
      // then falls back to the path angles.
      LengthAttribute att = Attributes[renderer.attributeNames.Orient] as LengthAttribute;
      if (att != null)
      {
        orientation = att.GetLength(AttributeKind.Radian, renderer, LengthConverter.ShapeAxis.FullTurn);
      }
      else
      {
        orientation = double.NaN;
      }
    }

    /// <summary>
    /// Which vertex of the path the marker is drawn at; Render uses it to choose the automatic
    /// angle.
    /// </summary>
    public enum Type
    {
      Start,
      Middle,
      End
    }

    public void Render(SvgRenderer renderer, Type type)
    {
      renderer.Begin(this);

      // Set rotate angle.
      double angle = -orientation;
      // Automatic orientation: start and end use the incoming or outgoing segment angle, middle
      // uses their average, turned by half a turn when the two angles lie more than half a turn
      // apart.
      if (double.IsNaN(angle))
      {
        switch (type)
        {
          case Type.Start:
            angle = PathInfo.OutAngle.Value;
            break;
          case Type.Middle:
            angle = (PathInfo.OutAngle.Value + PathInfo.InAngle.Value) / 2.0;
            // Example: In 3.0 and Out -3.0 radians average to 0 but differ by 6, which is more
            // than π, so the angle becomes π, close to both segment directions.
            if (Math.Abs(PathInfo.OutAngle.Value - PathInfo.InAngle.Value) > Math.PI)
            {
              angle += Math.PI;
            }
            break;
          case Type.End:
            angle = PathInfo.InAngle.Value;
            break;
        }
      }

      // Calculate rotate matrix.
      AffineMatrix m = AffineMatrix.CreateRotation(angle, PathInfo.Position.X, PathInfo.Position.Y);
      // The translation by position minus the reference point moves the reference point onto the
      // vertex, and the rotation is centred on that same vertex.
      m = m.Multiply(new AffineMatrix(
          1, 0, 0, 1,
          PathInfo.Position.X - refX, PathInfo.Position.Y - refY));

      // Combining the viewBox mapping with the placement takes child content from marker units
      // through the viewport into path space.
      renderer.ApplyMatrix(m.Multiply(transform));

      renderer.RenderChildren();
      renderer.End(this);
    }
  }
}

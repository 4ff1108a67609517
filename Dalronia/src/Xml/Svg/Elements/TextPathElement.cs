/*
 * Lays text along a referenced path. PathReference finds the path element by its href in the
 * nearest root's id map. ArrangeText measures that path and walks the characters bound between
 * start and end. For each character it writes into the shared CharacterLayout a position on the
 * path, a rotation and a perpendicular shift, then passes the filled layout to the text children
 * to draw.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Text;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// TextPath tag for SVG.
  /// </summary>
  internal class TextPathElement : TextBaseElement
  {
    private PathDataElement pathElement;

    public TextPathElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new TextPathElement(name, parent, context);
    }

    public PathDataElement PathReference
    {
      get
      {
        // Only a successful lookup is cached. A missing root returns null, and an href that finds
        // no PathDataElement leaves the cache empty, so the next read searches again.
        if (null != pathElement)
        {
          return pathElement;
        }

        RootElement root = RootElement.FindRootElement(Parent);

        if (null == root)
        {
          return null;
        }

        ElementNode element;
        root.definitions.TryGetValue(Attributes[Schema.Href].ToString(), out element);
        pathElement = element as PathDataElement;

        return pathElement;
      }
    }

    public override void BindText(TextShaper shaper)
    {
      // Records the shaper range covering the children's text, in the same way as
      // TextContainerElement.BindText.
      this.start = shaper.LastNode;
      if (null != this.Children3)
      {
        TextBaseElement textTag;
        foreach (ElementNode child in this.Children3)
        {
          textTag = child as TextBaseElement;
          if (null != textTag)
          {
            textTag.BindText(shaper);
          }
        }
      }
      this.end = shaper.LastNode;
    }

    public override void ArrangeText(SvgRenderer renderer, TextAlignment alignment,
        ref double x, ref double y, CharacterLayout layout)
    {
      // For symbol, this tag moved.
      // Actual if this when exist tag has display='none'
      if (((int)renderer.CurrentRenderMode == 0) || (renderer.CurrentRenderMode == SvgRenderer.RenderMode.BBox))
      {
        IAttributeValue disparr = Attributes[renderer.attributeNames.Display];
        if (null != disparr && disparr.Type == 17)
        {
          return;
        }
      }

      renderer.Begin(this);

      if (null == this.start || null == this.end)
      {
        return;
      }

      TextNavigator navigator = new TextNavigator(this.start);
      MeasuredPath path = renderer.CollectPath(this.PathReference);
      double startOffset =
          renderer.GetLength(renderer.attributeNames.StartOffset, path.Length, 0);

      // startOffset is the distance along the path where the text begins; startOffsetToShow is the
      // running offset advanced by each character.
      double startOffsetToShow = startOffset;

      Vector2D point;
      double length;
      double rotate;

      double angleDiff = 0;
      bool isAngleDiff;

      WritingOrientation style = WritingOrientation.Default;

      #region Сдвиг, расчёты и др.

      while (navigator.MoveNext(this.end, 65535))
      {
        if (null == navigator.Entry.Font)
        {
          continue;
        }
        if (navigator.Entry.IsDeleted)
        {
          continue;
        }

        // A space's advance adds Advance and Spacing without scaling, while other characters add
        // Kerning before scaling by size. For example, width 0.5, kerning 0, size 10 and spacing 1
        // give 6, which is then multiplied by Position.
        if (navigator.Entry.CodePoint == 0x0020)
        {
          length =
              navigator.Entry.Font.Width(style) *
              ((double)navigator.Size) +
              (double)navigator.Advance +
              (double)navigator.Spacing;
          length *= navigator.Position;
        }
        else
        {
          length =
              (navigator.Entry.Font.Width(style) +
                  (double)navigator.Kerning) *
              (double)navigator.Size;
          length += (double)navigator.Spacing;
          length *= navigator.Position;
        }

        // Stops once a character's midpoint would fall past the path end. With path length 100 and
        // a 6-unit character, offset 97 still fits (midpoint 100) but offset 98 does not.
        if (startOffsetToShow + length / 2 > path.Length)
        {
          break;
        }

        // A layout X places this character at that distance from startOffset instead of directly
        // after the previous character.
        if (!double.IsNaN(layout[navigator.Index].X))
        {
          startOffsetToShow = startOffset + layout[navigator.Index].X;
        }

        // Hidden marks where the anchor shift applies: anchor type 2 moves back by half the
        // measured text length, and type 3 by the full length. Clearing the flag makes the shift
        // happen only once.
        if (layout[navigator.Index].Hidden)
        {
          switch (Attributes[renderer.attributeNames.TextAnchor].Type)
          {
            case 2:
              startOffsetToShow -= SvgTextNode.MeasureLength(navigator, layout, style) / 2;
              break;
            case 3:
              startOffsetToShow -= SvgTextNode.MeasureLength(navigator, layout, style);
              break;
          }
          layout[navigator.Index].Hidden = false;
        }

        // DeltaX is used here as extra distance along the path and then reset to NaN, so it is not
        // added again.
        if (!double.IsNaN(layout[navigator.Index].DeltaX))
        {
          startOffsetToShow += layout[navigator.Index].DeltaX;
          layout[navigator.Index].DeltaX = double.NaN;
        }

        // Characters before the path start are not placed: their offset is stored as X, and the
        // walk moves on.
        if (startOffsetToShow < 0)
        {
          layout[navigator.Index].X = startOffsetToShow;

          startOffsetToShow += length;
          continue;
        }

        // Samples the path at the character's midpoint to get the tangent angle. The start point
        // is then set half the length back along that tangent.
        point = path.PointAtDistance(startOffsetToShow + length / 2, out rotate);

        layout[navigator.Index].X =
            point.X - Math.Cos(rotate) * length / 2;
        layout[navigator.Index].Y =
            point.Y + Math.Sin(rotate) * length / 2;

        // DeltaY values accumulate across characters, and the running sum is converted into a
        // shift perpendicular to the tangent, written back as DeltaX and DeltaY. Once the sum is
        // non-zero, every following character receives it.
        if (!double.IsNaN(layout[navigator.Index].DeltaY))
        {
          angleDiff += layout[navigator.Index].DeltaY;
          isAngleDiff = true;
        }
        else
        {
          isAngleDiff = false;
        }

        if (angleDiff != 0 || isAngleDiff)
        {
          layout[navigator.Index].DeltaY = angleDiff * Math.Cos(rotate);
          layout[navigator.Index].DeltaX = angleDiff * Math.Sin(rotate);
        }

        // The negated tangent angle is added to any rotation the layout already holds.
        layout[navigator.Index].Rotate += -rotate;

        startOffsetToShow += length;
      }

      #endregion

      // Transform and mask are applied after the layout is filled and before the children draw
      // from it.
      renderer.ApplyTransform();
      renderer.ApplyMask();

      TextBaseElement textElement;

      foreach (ElementNode child in this.Children3)
      {
        textElement = child as TextBaseElement;
        if (null != textElement)
        {
          textElement.ArrangeText(renderer, alignment, ref x, ref y, layout);
        }
      }

      renderer.End(this);
    }
  }
}

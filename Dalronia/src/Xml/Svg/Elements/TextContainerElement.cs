/*
 * Groups text children for layout and rendering. BindText records the range of shaper nodes that
 * its children produce. Render binds and shapes the text when needed, marks the first drawable
 * character, picks an alignment from the direction and writing-mode attributes, and then calls
 * ArrangeText. ArrangeText hands the shared CharacterLayout and the running x, y to each text
 * child in turn. CharacterLayout keeps per-character overrides, created on first access, with NaN
 * meaning unset.
 */
using Dalronia.Collections;
using Dalronia.Drawing;
using Dalronia.Text;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// Span tag for SVG.
  /// </summary>
  internal class TextContainerElement : TextBaseElement
  {
    /// <summary>
    /// Render sets this after its own Begin, so the ArrangeText it then calls does not Begin and
    /// End this element a second time. When ArrangeText is reached from a parent instead, it opens
    /// and closes this element itself.
    /// </summary>
    private bool hasBegun;

    protected TextContainerElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new TextContainerElement(name, parent, context);
    }

    public override void ArrangeText(SvgRenderer renderer, TextAlignment alignment,
        ref double x, ref double y, CharacterLayout layout)
    {
      // For symbol, this tag moved.
      // Actual if this when exist tag has display='none'
      if (((int)renderer.CurrentRenderMode == 0) || (renderer.CurrentRenderMode == SvgRenderer.RenderMode.BBox))
      {
        // In render mode 0 or bounding-box mode, a display value of type 17 skips this whole
        // subtree before any Begin.
        Dalronia.Xml.Attributes.IAttributeValue disparr = Attributes[renderer.attributeNames.Display];
        if (null != disparr && disparr.Type == 17)
        {
          return;
        }
      }

      if (!hasBegun)
      {
        renderer.Begin(this);
      }
      renderer.ApplyTransform();
      renderer.ApplyClipPath();
      renderer.ApplyMask();

      TextBaseElement textElement;
      // x and y are passed by ref, so a child can move the running position for the next child.
      foreach (ElementNode child in this.Children3)
      {
        textElement = child as TextBaseElement;
        if (null != textElement)
        {
          textElement.ArrangeText(renderer, alignment, ref x, ref y, layout);
        }
      }

      if (!hasBegun)
      {
        renderer.End(this);
      }
    }


    public override void BindText(TextShaper shaper)
    {
      // start and end are the shaper's last node before and after the children bind, so together
      // they bound this element's text. With no text children, they are the same node.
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

    public override void Render(SvgRenderer renderer)
    {
      // Text that has not already been bound through an enclosing element is bound here with a
      // fresh shaper and laid out.
      if (null == start)
      {
        TextShaper shaper = new TextShaper();
        BindText(shaper);

        // Так как шрифт не использовался в документе, его можно и не выводить.
        if (null == shaper.BuildLayout(0, false, renderer.Output.Document.Resources.FontManager))
        {
          return;
        }
      }

      TextData textData = start.Owner;

      int index = -2;
      while ((index = textData.Entries.StepForward(index)) != -1)
      {
        TextData.CharEntry entry = textData.Entries[index];
        if (entry.IsVisible)
        {
          break;
        }
      }

      ApplyScale(1, 1, renderer);

      CharacterLayout charOrderPos = new CharacterLayout();

      TextNavigator navigator = new TextNavigator(start);
      // Advances to the first character that has a font and is not deleted, stopping at end.
      while (navigator.MoveNext(end, 65535))
      {
        if (navigator.Entry.Font != null)
        {
          if (!navigator.Entry.IsDeleted)
          {
            break;
          }
        }
      }

      // TextPathElement.ArrangeText reads this flag to apply the text-anchor shift at that
      // character and then clears it.
      charOrderPos[navigator.Index].Hidden = true; // Первой буквы

      renderer.Begin(this);
      this.hasBegun = true;
      ApplyPositions(charOrderPos, renderer);

      double x = 0;
      double y = 0;
      // Default alignment. A direction of type 2 replaces it, and a writing mode of type 3 or 6
      // replaces either value because that check runs last.
      TextAlignment alignment = TextAlignment.n1953;

      Dalronia.Xml.Attributes.IAttributeValue anchor = renderer.attributeNames.Direction.GetAttribute(this);

      if (null != anchor && anchor.Type == 2)
      {
        alignment = TextAlignment.n1AF1;
      }

      Dalronia.Xml.Attributes.IAttributeValue direction = renderer.attributeNames.WritingMode.GetAttribute(this);

      if (direction != null)
      {
        if (direction.Type == 3 || direction.Type == 6)
        {
          alignment = TextAlignment.n1AF4;
        }
      }

      ArrangeText(renderer, alignment, ref x, ref y, charOrderPos);

      ReportProgress(renderer);
      renderer.End(this);
    }
  }

  /// <summary>
  /// Sparse map from character index to positioning overrides. Reading any index through the
  /// indexer creates and stores an empty entry, so a lookup never returns null.
  /// </summary>
  internal class CharacterLayout
  {
    public CharacterLayout.CharacterPosition this[int index]
    {
      get
      {
        CharacterLayout.CharacterPosition position;
        if (!positions.TryGetValue(index, out position))
        {
          positions.Add(index, position = new CharacterLayout.CharacterPosition());
        }

        return position;
      }
    }

    private System.Collections.Generic.Dictionary<int, CharacterLayout.CharacterPosition> positions = new System.Collections.Generic.Dictionary<int, CharacterLayout.CharacterPosition>();

    public class CharacterPosition
    {
      public double X;
      public double Y;
      public double DeltaX;
      public double DeltaY;
      private double rotation;
      public bool Hidden;

      public CharacterPosition()
      {
        // NaN marks each coordinate, each delta and the rotation as not given.
        X = Y = DeltaX = DeltaY = rotation = double.NaN;
      }

      /// <summary>
      /// True only when nothing is set: every value is NaN and Hidden is false.
      /// </summary>
      public bool IsNaN()
      {
        if (!double.IsNaN(X) ||
            !double.IsNaN(Y) ||
            !double.IsNaN(DeltaX) ||
            !double.IsNaN(DeltaY) ||
            !double.IsNaN(rotation) ||
            Hidden)
        {
          return false;
        }

        return true;
      }

      /// <summary>
      /// An unset rotation reads as 0, so Rotate += -0.5 on a fresh entry stores -0.5.
      /// </summary>
      public double Rotate
      {
        get
        {
          if (!double.IsNaN(rotation))
          {
            return rotation;
          }

          return 0;
        }
        set
        {
          rotation = value;
        }
      }
    }
  }
}

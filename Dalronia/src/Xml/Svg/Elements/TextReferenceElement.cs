/*
 * Reuses the text of another element named by href. TextReference looks that element up in the
 * nearest root's id map and makes this element the owner of its children. BindText binds the
 * referenced text and copies its range. ArrangeText arranges the referenced element's children
 * inside this element's Begin/End, transform and mask. Render comes from TextContainerElement.
 */
using Dalronia.Drawing;
using Dalronia.Text;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.SVG.Paths;

namespace Dalronia.Xml.Svg.Elements
{
  /// <summary>
  /// TRef tag for SVG.
  /// </summary>
  internal class TextReferenceElement : TextContainerElement
  {
    private TextBaseElement referencedElement;

    private TextReferenceElement(ElementDefinition name, IXmlNode parent, ParseContext context)
        : base(name, parent, context)
    {
    }

    internal static ElementNode Create(ElementDefinition name, IXmlNode parent, ParseContext context)
    {
      return new TextReferenceElement(name, parent, context);
    }

    public TextBaseElement TextReference
    {
      get
      {
        // Only a found text element is cached, so Owner is reassigned only on the first successful
        // lookup.
        if (null != referencedElement)
        {
          return referencedElement;
        }

        RootElement root = RootElement.FindRootElement(this.Parent);

        if (null == root)
        {
          return null;
        }

        ElementNode element;
        root.definitions.TryGetValue(Attributes[Schema.Href].ToString(), out element);
        referencedElement = element as TextBaseElement;

        if (null != referencedElement)
        {
          foreach (GraphicElement tag in referencedElement.Children3)
          {
            tag.Owner = this;
          }
        }

        return referencedElement;
      }
    }

    public override void BindText(TextShaper shaper)
    {
      if (null != TextReference)
      {
        TextReference.BindText(shaper);
        // The range is copied after binding, so this element covers exactly the nodes the
        // referenced element produced. When nothing is found, start and end stay as they were.
        this.start = referencedElement.start;
        this.end = referencedElement.end;
      }
    }

    public override void ArrangeText(SvgRenderer renderer, TextAlignment alignment,
        ref double x, ref double y, CharacterLayout layout)
    {
      if (((int)renderer.CurrentRenderMode == 0) || (renderer.CurrentRenderMode == SvgRenderer.RenderMode.BBox))
      {
        IAttributeValue disparr = Attributes[renderer.attributeNames.Display];
        if (null != disparr && disparr.Type == 17)
        {
          return;
        }
      }

      #region Check some things

      // Nothing is arranged when binding found no referenced text and start or end is still null.
      if (null == this.start || null == this.end)
      {
        return;
      }

      #endregion

      renderer.Begin(this);
      renderer.ApplyTransform();
      renderer.ApplyMask();

      TextBaseElement textElement;

      foreach (ElementNode child in this.TextReference.Children3)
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

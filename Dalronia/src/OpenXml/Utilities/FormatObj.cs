/*
 * Two abstract bases for chart output. AttributeHelpers reads values from the indexed attribute
 * slots of a DocumentElement2: an explicit flag, a length, on/off text, a string and an
 * identifier. It also lightens or darkens a color by a tint. ShapeElement reads its flags, names
 * and back color from fixed child paths of its source element when it is constructed. It then
 * gathers the series renderers passed to AddChild and derives values from their rows.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Conversion;
using Dalronia.Drawing.Conversion.ColorSpaces;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;

namespace Dalronia.OpenXml.Utilities
{
  abstract class AttributeHelpers
  {
    protected bool IsExplicitAttribute(DocumentElement2 element, int index)
    {
      // A slot counts as explicit only when it holds a value whose Type is 1; an empty slot is
      // null.
      return element.Attributes[index] != null
        && element.Attributes[index].Type == 1;
    }

    public static double GetAttributeLength(DocumentElement2 element, int index)
    {
      Dalronia.Xml.Attributes.IAttributeValue attribute = element.Attributes[index];
      if (attribute is Dalronia.Xml.Attributes.LengthAttribute)
      {
        return ((Dalronia.Xml.Attributes.LengthAttribute)attribute).GetLength(
          Dalronia.Xml.Attributes.AttributeKind.None,
          null,
          null);
      }

      // NaN marks a missing or non-length attribute, so callers must test it with double.IsNaN,
      // since NaN never compares equal.
      return Double.NaN;
    }

    /// <summary>
    /// An on/off attribute: "1", "true" and "on" (any case) are on; a missing attribute or any
    /// other value is off.
    /// </summary>
    protected bool GetBooleanAttribute(DocumentElement2 element, int index)
    {
      Dalronia.Xml.Attributes.IAttributeValue attribute = element.Attributes[index];
      if (attribute == null)
      {
        return false;
      }
      string text = attribute.ToString();
      // "1" is matched exactly, so a value such as " 1" with a space reads as off.
      return text == "1" || text.Equals("true", StringComparison.OrdinalIgnoreCase) || text.Equals("on", StringComparison.OrdinalIgnoreCase);
    }

    protected string GetAttributeValue(DocumentElement2 element, int index)
    {
      // Only a null element yields null; the slot itself must hold a StringAttribute for the cast
      // and the Value read to succeed.
      if (element == null)
      {
        return null;
      }
      return ((Dalronia.Xml.Attributes.StringAttribute)element.Attributes[index]).Value;
    }

    protected Dalronia.Xml.Attributes.IdentifierAttribute GetTypedAttribute(DocumentElement2 element, int index)
    {
      if (element == null)
      {
        return null;
      }
      // Unlike GetAttributeValue, an empty or differently typed slot gives null here instead of
      // failing.
      return element.Attributes[index] as Dalronia.Xml.Attributes.IdentifierAttribute;
    }

    internal static ColorValue ApplyTint(ColorValue color, double tint)
    {
      if (color == null)
      {
        return color;
      }

      if (double.IsNaN(tint))
      {
        return color;
      }

      // Only a tint strictly between -1 and 1 is applied; a tint of exactly 1 or -1 returns the
      // color unchanged.
      if (-1.0 >= tint || 1.0 <= tint)
      {
        return color;
      }

      PixelData input = new PixelData();
      PixelData output = new PixelData();

      // Components in 0..1 are scaled to 0..255 and truncated, so 0.5 becomes 127.
      input.Hue = (uint)(255 * color.Components[0]);
      input.Saturation = (uint)(255 * color.Components[1]);
      input.Brightness = (uint)(255 * color.Components[2]);
      HslColorSpace.Instance.FromArgb(new PixelData[] { input }, 0, Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance, new PixelData[] { output }, 0, HslColorSpaceInfo.Instance, 1);

      if (tint >= 0)
      {
        // A positive tint t moves brightness b toward the BlueBits maximum M as b*(1-t) + M*t,
        // clamped to M; with t = 0.5, b becomes b/2 + M/2.
        output.Brightness = Math.Min((uint)(output.Brightness * (1.0 - tint) + (HslColorSpaceInfo.Instance.BlueBits - HslColorSpaceInfo.Instance.BlueBits * (1.0 - tint))), HslColorSpaceInfo.Instance.BlueBits);
      }
      else
      {
        // A negative tint scales brightness down, so t = -0.25 turns 100 into 75.
        output.Brightness = Math.Min((uint)(output.Brightness * (1.0 + tint)), HslColorSpaceInfo.Instance.BlueBits);
      }

      HslColorSpace.Instance.ConvertToArgb(new PixelData[] { output }, 0, HslColorSpaceInfo.Instance, new PixelData[] { input }, 0, Dalronia.Drawing.Conversion.Formats.Format32bppArgb.Instance, 1);

      // The back-conversion wrote its result into input, so input now holds the tinted channels,
      // which are divided by 255 back to 0..1.
      ColorValue result = new ColorValue(color.Alpha, SRgbColorSpace.Instance, new double[] { input.Hue / 255.0, input.Saturation / 255.0, input.Brightness / 255.0 });

      return result;
    }
  }
}

namespace Dalronia.Charting.Layout
{
  abstract class ShapeElement
  {
    protected bool Hidden;
    private List<SeriesRenderer> children;
    private List<ChartSeries> allSeries;
    private string name;
    protected string PositionKey;
    private string parentName;
    protected DocumentElement2 Source;
    protected PlotContext Context;
    protected ColorValue Color; // color
    protected bool HasLayout;

    protected ShapeElement(DocumentElement2 source, PlotContext context)
    {
      this.children = new List<SeriesRenderer>();
      this.allSeries = new List<ChartSeries>();

      this.Context = context;
      this.Source = source;

      this.Hidden = ChartUtil.IsOn(source.FindChild(318768570));
      this.name = ChartUtil.GetAttributeText(source.FindChild(318767459), 5856);

      this.PositionKey = ChartUtil.GetAttributeText(source.FindChild(318767463), 5856);
      this.parentName = ChartUtil.GetAttributeText(source.FindChild(318768270), 5856);

      // HasLayout is true only when the full three-step path resolves, and the back color path
      // shares its first two steps.
      this.HasLayout = (source.SelectSingleNode(
        new int[]{318772163, 620760123, 620760580 })
        != null);

      DocumentElement2 backColorNode = source.SelectSingleNode(
        new int[]{318772163, 620760123, 620761939});
      this.Color = context.Options.ParseColor(backColorNode);
    }

    public virtual void WriteStart(GraphicsContext output) { }

    public virtual void WriteEnd(GraphicsContext output) { }

    public virtual void AddChild(SeriesRenderer child)
    {
      this.children.Add(child);
      // allSeries gathers the Rows of every child in the order they were added, and duplicates are
      // kept, so Effects returns this combined list.
      this.allSeries.AddRange(child.Rows);
    }

    public ShapeElement Parent
    {
      get
      {
        // Nothing is cached, so each read asks the context for the element named parentName as it
        // stands at that moment.
        return this.Context.FindElement(this.parentName);
      }
    }

    public string Position
    {
      get
      {
        return this.PositionKey;
      }
    }

    public string Name
    {
      get
      {
        return (this.name);
      }
    }

    public bool IsHidden
    {
      get
      {
        return (this.Hidden);
      }
    }

    public List<SeriesRenderer> Children
    {
      get
      {
        return children;
      }
    }

    protected int MaxOrder
    {
      get
      {
        int result = 0;

        if (this.children == null)
        {
          return result;
        }

        foreach (SeriesRenderer renderer in this.children)
        {
          for (int i = 0; i < renderer.Rows.Count; i++)
          {
            // Gives the largest MaxIndex over every row of every child; it is 0 when there are no
            // rows.
            result = Math.Max(result, renderer.Rows[i].MaxIndex);
          }
        }

        return result;
      }
    }

    protected SeriesRenderer FirstChild
    {
      get
      {
        // Null until AddChild has been called at least once.
        if (this.children == null || this.children.Count <= 0)
        {
          return null;
        }

        return this.children[0];
      }
    }

    protected List<ChartSeries> Effects
    {
      get
      {
        return allSeries;
      }
    }
  }
}

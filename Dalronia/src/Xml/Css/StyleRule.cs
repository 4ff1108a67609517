/*
 * Holds background and border styling: an image or image element, a paint, per-axis repeat,
 * position and size, a border style, a clip, a line style and a keep-ratio flag. StyleRuleBuilder
 * subclasses it and gathers these fields from several sources. Each of its setters takes a
 * priority, so a lower-priority source cannot overwrite a value set at a higher one. Create copies
 * the builder into a plain StyleRule, and Reset restores the defaults for the next round. Equality
 * and hashing are by field value, so rules with the same settings act as one key.
 */
using System;

using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css
{
#pragma warning disable 1591

  internal class StyleRule : System.IEquatable<StyleRule>
  {
    private string image;
    private Dalronia.Drawing.Colors.ColorValue paint;
    private FillStyle repeatX;
    private FillStyle repeatY;
    private Dalronia.Xml.Attributes.IAttributeValue positionX;
    private Dalronia.Xml.Attributes.IAttributeValue positionY;
    private BorderStyle borderStyle;
    private BorderMode clip;
    private LineStyle lineStyle;
    private Dalronia.Xml.Attributes.IAttributeValue sizeX;
    private Dalronia.Xml.Attributes.IAttributeValue sizeY;
    private bool keepRatio;
    private IXmlNode imageNode;

    /// <summary>
    /// The builder writes the inherited value fields directly. Each field has a priority counter
    /// that starts at 0. A setter applies only when its priority is at least the current counter,
    /// and then raises the counter to that priority. For example, SetPaint(a, 2) stores a.
    /// SetPaint(b, 1) is then ignored because 1 &lt; 2, while SetPaint(c, 2) replaces a, since an
    /// equal priority wins.
    /// </summary>
    public class StyleRuleBuilder : StyleRule
    {
      /// <summary>
      /// base(defaults) copies every value field, so a new builder already holds the default
      /// styling. The defaults are also kept for Reset. A null defaults leaves every field at its
      /// type default.
      /// </summary>
      public StyleRuleBuilder(StyleRule defaults, Set<StyleRule> set)
        : base(defaults)
      {
        this.defaults = defaults;
        this.set = set;
      }

      /// <summary>
      /// Because the counters start at 0, any priority of 0 or more succeeds until a higher one is
      /// recorded. A negative priority is rejected from the start.
      /// </summary>
      public void SetImage(string image, int priority)  { if (priority >= ImagePriority) { this.image = image; ImagePriority = priority; } }
      /// <summary>The image as an XML element (a document's background shape); it shares the image's priority.</summary>
      public void SetStyleName(IXmlNode imageNode, int priority) { if (priority >= ImagePriority) { this.imageNode = imageNode; ImagePriority = priority; } }
      public void SetPaint(Dalronia.Drawing.Colors.ColorValue paint, int priority)   { if (priority >= PaintPriority) { this.paint = paint; PaintPriority = priority; } }
      public void SetRepeatX(FillStyle repeatX, int priority)   { if (priority >= RepeatXPriority) { this.repeatX = repeatX; RepeatXPriority = priority; } }
      public void SetRepeatY(FillStyle repeatY, int priority)   { if (priority >= RepeatYPriority) { this.repeatY = repeatY; RepeatYPriority = priority; } }
      /// <summary>
      /// The two repeats are checked separately against their own priorities. If RepeatXPriority is
      /// 5 and RepeatYPriority is 0, SetRepeat(x, y, 3) changes only the vertical repeat.
      /// </summary>
      public void SetRepeat(FillStyle repeatX, FillStyle repeatY, int priority)
      {
        SetRepeatX(repeatX, priority);
        SetRepeatY(repeatY, priority);
      }
      public void SetPositionX(Dalronia.Xml.Attributes.IAttributeValue positionX, int priority) { if (priority >= PositionXPriority) { this.positionX = positionX; PositionXPriority = priority; } }
      public void SetPositionY(Dalronia.Xml.Attributes.IAttributeValue positionY, int priority) { if (priority >= PositionYPriority) { this.positionY = positionY; PositionYPriority = priority; } }
      public void SetBorderStyle(BorderStyle borderStyle, int priority)   { if (priority >= BorderStylePriority) { this.borderStyle = borderStyle; BorderStylePriority = priority; } }
      public void SetClip(BorderMode clip, int priority)   { if (priority >= ClipPriority) { this.clip = clip; ClipPriority = priority; } }
      public void SetLineStyle(LineStyle lineStyle, int priority)   { if (priority >= LineStylePriority) { this.lineStyle = lineStyle; LineStylePriority = priority; } }
      public void SetSizeX(Dalronia.Xml.Attributes.IAttributeValue sizeX, int priority) { if (priority >= SizeXPriority) { this.sizeX = sizeX; SizeXPriority = priority; } }
      public void SetSizeY(Dalronia.Xml.Attributes.IAttributeValue sizeY, int priority) { if (priority >= SizeYPriority) { this.sizeY = sizeY; SizeYPriority = priority; } }
      public void SetKeepRatio(bool keepRatio, int priority)    { if (priority >= KeepRatioPriority) { this.keepRatio = keepRatio; KeepRatioPriority = priority; } }

      /// <summary>
      /// Copies the defaults back over every value field, then zeroes all counters. Without the
      /// zeroing, a new source below the last round's priorities would be silently dropped.
      /// </summary>
      public void Reset()
      {
        Set(defaults);

        ImagePriority = 0;
        PaintPriority = 0;
        RepeatXPriority = 0;
        RepeatYPriority = 0;
        PositionXPriority = 0;
        PositionYPriority = 0;
        BorderStylePriority = 0;
        ClipPriority = 0;
        LineStylePriority = 0;
        SizeXPriority = 0;
        SizeYPriority = 0;
        KeepRatioPriority = 0;
      }

      /// <summary>
      /// Copies the current values into a new StyleRule, so later setter calls or Reset do not
      /// alter the returned rule. Priorities are not carried over.
      /// </summary>
      internal StyleRule Create()
      {
        return new StyleRule(this);
      }
      private Set<StyleRule> set;

      private readonly StyleRule defaults;

      /// <summary>
      /// This is the highest priority accepted so far for each field. SetImage and SetStyleName
      /// share ImagePriority, but neither clears the other's field, so image and imageNode can both
      /// hold values at once.
      /// </summary>
      internal int ImagePriority;
      internal int PaintPriority;
      internal int RepeatXPriority;
      internal int RepeatYPriority;
      internal int PositionXPriority;
      internal int PositionYPriority;
      internal int BorderStylePriority;
      internal int ClipPriority;
      internal int LineStylePriority;
      internal int SizeXPriority;
      internal int SizeYPriority;
      private int KeepRatioPriority;
    }


    internal StyleRule(StyleRule src)
    {
      Set(src);
    }


    /// <summary>
    /// Overwrites every value field, including imageNode. A null source leaves this object
    /// unchanged rather than clearing it.
    /// </summary>
    internal void Set(StyleRule src)
    {
      if (src == null)
      {
        return;
      }

      paint = src.paint;
      image = src.image;
      repeatX = src.repeatX;
      repeatY = src.repeatY;
      positionX = src.positionX;
      positionY = src.positionY;
      borderStyle = src.borderStyle;
      clip = src.clip;
      lineStyle = src.lineStyle;
      sizeX = src.sizeX;
      sizeY = src.sizeY;
      keepRatio = src.keepRatio;
      imageNode = src.imageNode;
    }



    public string Image
    {
      get
      {
        return image;
      }
    }

    /// <summary>An image given as an XML element in place of a URI; null when there is none.</summary>
    public IXmlNode ImageNode
    {
      get
      {
        return imageNode;
      }
    }

    public Dalronia.Drawing.Colors.ColorValue Paint
    {
      get
      {
        return paint;
      }
    }

    public FillStyle RepeatX
    {
      get
      {
        return repeatX;
      }
    }

    public FillStyle RepeatY
    {
      get
      {
        return repeatY;
      }
    }

    public Dalronia.Xml.Attributes.IAttributeValue PositionX
    {
      get
      {
        return positionX;
      }
    }

    public Dalronia.Xml.Attributes.IAttributeValue PositionY
    {
      get
      {
        return positionY;
      }
    }

    public BorderStyle BorderStyle
    {
      get
      {
        return borderStyle;
      }
    }

    public BorderMode Clip
    {
      get
      {
        return clip;
      }
    }

    public LineStyle LineStyle
    {
      get
      {
        return lineStyle;
      }
    }

    public Dalronia.Xml.Attributes.IAttributeValue SizeX
    {
      get
      {
        return sizeX;
      }
    }

    public Dalronia.Xml.Attributes.IAttributeValue SizeY
    {
      get
      {
        return sizeY;
      }
    }

    public bool KeepRatio
    {
      get
      {
        return keepRatio;
      }
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as StyleRule);
    }


    /// <summary>
    /// Hashes the same fields Equals compares, in a fixed order: h becomes 359*h plus the next
    /// field's hash. Equal rules therefore hash alike, and reordering the steps would change every
    /// hash.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = CommonUtilities.GetHashCode(image);

      hash = (359 * hash) + CommonUtilities.GetHashCode(paint);
      hash = (359 * hash) + repeatX.GetHashCode();
      hash = (359 * hash) + repeatY.GetHashCode();
      hash = (359 * hash) + CommonUtilities.GetHashCode(positionX);
      hash = (359 * hash) + CommonUtilities.GetHashCode(positionY);
      hash = (359 * hash) + borderStyle.GetHashCode();
      hash = (359 * hash) + clip.GetHashCode();
      hash = (359 * hash) + lineStyle.GetHashCode();
      hash = (359 * hash) + CommonUtilities.GetHashCode(sizeX);
      hash = (359 * hash) + CommonUtilities.GetHashCode(sizeY);
      hash = (359 * hash) + keepRatio.GetHashCode();

      return hash;
    }

    /// <summary>
    /// The image is compared with string ==, which compares content. Enums and the flag use ==, and
    /// the paint, position and size go through CommonUtilities.Equals. The check stops at the first
    /// field that differs.
    /// </summary>
    public bool Equals(StyleRule other)
    {
      return other != null
             && image == other.image
             && CommonUtilities.Equals<Dalronia.Drawing.Colors.ColorValue>(paint, other.paint)
             && repeatX == other.repeatX
             && repeatY == other.repeatY
             && CommonUtilities.Equals<IAttributeValue>(positionX, other.positionX)
             && CommonUtilities.Equals<IAttributeValue>(positionY, other.positionY)
             && borderStyle == other.borderStyle
             && clip == other.clip
             && lineStyle == other.lineStyle
             && CommonUtilities.Equals<IAttributeValue>(sizeX, other.sizeX)
             && CommonUtilities.Equals<IAttributeValue>(sizeY, other.sizeY)
             && keepRatio == other.keepRatio;
    }

  }
#pragma warning restore 1591
}

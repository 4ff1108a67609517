using System;

using Dalronia.Collections;
using Dalronia.Xml.Attributes;

namespace Dalronia.Xml.Css
{
#pragma warning disable 1591

  /// <summary>
  /// Immutable set of resolved style values. Mutable state is confined to the nested builder, and
  /// Create snapshots the builder into a new instance.
  /// </summary>
  internal class StyleRule : System.IEquatable<StyleRule>
  {
    private string image;
    private Brush paint;
    private FillStyle width;
    private FillStyle height;
    private Dalronia.Xml.Css.Attributes.ContentAttribute startMarker;
    private Dalronia.Xml.Css.Attributes.ContentAttribute endMarker;
    private BorderStyle font;
    private BorderMode clip;
    private LineStyle border;
    private Dalronia.Xml.Css.Attributes.ContentAttribute prefix;
    private Dalronia.Xml.Css.Attributes.ContentAttribute suffix;
    private bool visible;

    /// <summary>
    /// Builder that resolves competing declarations. Each property keeps the priority of the value
    /// it holds, and a new value wins only if its priority is at least that high.
    /// </summary>
    public class StyleRuleBuilder : StyleRule
    {
      /// <summary>
      /// Starts from a copy of the defaults. Every priority starts at 0, so any priority of 0 or
      /// more replaces a default and a negative one never does.
      /// </summary>
      public StyleRuleBuilder(StyleRule defaults, Set<StyleRule> set)
        : base(defaults)
      {
        this.defaults = defaults;
        this.set = set;
      }

      /// <summary>
      /// Uses &gt;= rather than &gt;, so at equal priority the later call wins. For example,
      /// SetImage("a", 2) then SetImage("b", 2) leaves "b".
      /// </summary>
      public void SetImage(string image, int priority)  { if (priority >= ImagePriority) { this.image = image; ImagePriority = priority; } }
      public void SetPaint(Brush paint, int priority)   { if (priority >= PaintPriority) { this.paint = paint; PaintPriority = priority; } }
      public void SetWidth(FillStyle width, int priority)   { if (priority >= WidthPriority) { this.width = width; WidthPriority = priority; } }
      public void SetHeight(FillStyle height, int priority)   { if (priority >= HeightPriority) { this.height = height; HeightPriority = priority; } }
      /// <summary>
      /// Width and height are checked separately against their own priorities. If WidthPriority is
      /// 5 and HeightPriority is 0, SetSize(w, h, 3) changes only the height.
      /// </summary>
      public void SetSize(FillStyle width, FillStyle height, int priority)
      {
        SetWidth(width, priority);
        SetHeight(height, priority);
      }
      public void SetStartMarker(Dalronia.Xml.Css.Attributes.ContentAttribute startMarker, int priority) { if (priority >= StartMarkerPriority) { this.startMarker = startMarker; StartMarkerPriority = priority; } }
      public void SetEndMarker(Dalronia.Xml.Css.Attributes.ContentAttribute endMarker, int priority) { if (priority >= EndMarkerPriority) { this.endMarker = endMarker; EndMarkerPriority = priority; } }
      public void SetFont(BorderStyle font, int priority)   { if (priority >= FontPriority) { this.font = font; FontPriority = priority; } }
      public void SetClip(BorderMode clip, int priority)   { if (priority >= ClipPriority) { this.clip = clip; ClipPriority = priority; } }
      public void SetBorder(LineStyle border, int priority)   { if (priority >= BorderPriority) { this.border = border; BorderPriority = priority; } }
      public void SetPrefix(Dalronia.Xml.Css.Attributes.ContentAttribute prefix, int priority) { if (priority >= PrefixPriority) { this.prefix = prefix; PrefixPriority = priority; } }
      public void SetSuffix(Dalronia.Xml.Css.Attributes.ContentAttribute suffix, int priority) { if (priority >= SuffixPriority) { this.suffix = suffix; SuffixPriority = priority; } }
      public void SetVisible(bool visible, int priority)    { if (priority >= visiblePriority) { this.visible = visible; visiblePriority = priority; } }

      /// <summary>
      /// Restores the default values and drops all priorities back to 0, so the builder can be
      /// reused for the next rule. Without the reset, stale high priorities would block later
      /// values.
      /// </summary>
      public void Reset()
      {
        Set(defaults);

        ImagePriority = 0;
        PaintPriority = 0;
        WidthPriority = 0;
        HeightPriority = 0;
        StartMarkerPriority = 0;
        EndMarkerPriority = 0;
        FontPriority = 0;
        ClipPriority = 0;
        BorderPriority = 0;
        PrefixPriority = 0;
        SuffixPriority = 0;
        visiblePriority = 0;
      }

      /// <summary>
      /// Copies the current values into a new StyleRule. Later setter calls or a Reset do not
      /// change rules already created.
      /// </summary>
      internal StyleRule Create()
      {
        return new StyleRule(this);
      }
      private Set<StyleRule> set;

      private readonly StyleRule defaults;

      internal int ImagePriority;
      internal int PaintPriority;
      internal int WidthPriority;
      internal int HeightPriority;
      internal int StartMarkerPriority;
      internal int EndMarkerPriority;
      internal int FontPriority;
      internal int ClipPriority;
      internal int BorderPriority;
      internal int PrefixPriority;
      internal int SuffixPriority;
      private int visiblePriority;
    }


    internal StyleRule(StyleRule src)
    {
      Set(src);
    }


    /// <summary>
    /// A null source is ignored and leaves every field as it was. This makes a null defaults rule
    /// produce a builder with unset fields.
    /// </summary>
    internal void Set(StyleRule src)
    {
      if (src == null)
      {
        return;
      }

      paint = src.paint;
      image = src.image;
      width = src.width;
      height = src.height;
      startMarker = src.startMarker;
      endMarker = src.endMarker;
      font = src.font;
      clip = src.clip;
      border = src.border;
      prefix = src.prefix;
      suffix = src.suffix;
      visible = src.visible;
    }



    public string Image
    {
      get
      {
        return image;
      }
    }

    public Brush Paint
    {
      get
      {
        return paint;
      }
    }

    public FillStyle Width
    {
      get
      {
        return width;
      }
    }

    public FillStyle Height
    {
      get
      {
        return height;
      }
    }

    public Dalronia.Xml.Css.Attributes.ContentAttribute StartMarker
    {
      get
      {
        return startMarker;
      }
    }

    public Dalronia.Xml.Css.Attributes.ContentAttribute EndMarker
    {
      get
      {
        return endMarker;
      }
    }

    public BorderStyle Font
    {
      get
      {
        return font;
      }
    }

    public BorderMode Clip
    {
      get
      {
        return clip;
      }
    }

    public LineStyle Border
    {
      get
      {
        return border;
      }
    }

    public Dalronia.Xml.Css.Attributes.ContentAttribute Prefix
    {
      get
      {
        return prefix;
      }
    }

    public Dalronia.Xml.Css.Attributes.ContentAttribute Suffix
    {
      get
      {
        return suffix;
      }
    }

    public bool Visible
    {
      get
      {
        return visible;
      }
    }

    public override bool Equals(object obj)
    {
      return Equals(obj as StyleRule);
    }


    /// <summary>
    /// Folds each field in with a multiplier of 359: hash = 359 * previous + field hash. For two
    /// fields with hashes 1 and 2 the result is 359 * 1 + 2 = 361.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = CommonUtilities.GetHashCode(image);

      hash = (359 * hash) + CommonUtilities.GetHashCode(paint);
      hash = (359 * hash) + width.GetHashCode();
      hash = (359 * hash) + height.GetHashCode();
      hash = (359 * hash) + CommonUtilities.GetHashCode(startMarker);
      hash = (359 * hash) + CommonUtilities.GetHashCode(endMarker);
      hash = (359 * hash) + font.GetHashCode();
      hash = (359 * hash) + clip.GetHashCode();
      hash = (359 * hash) + border.GetHashCode();
      hash = (359 * hash) + CommonUtilities.GetHashCode(prefix);
      hash = (359 * hash) + CommonUtilities.GetHashCode(suffix);
      hash = (359 * hash) + visible.GetHashCode();

      return hash;
    }

    public bool Equals(StyleRule other)
    {
      return other != null
             && width == other.width
             && height == other.height
             && CommonUtilities.Equals<IAttributeValue>(startMarker, other.startMarker)
             && CommonUtilities.Equals<IAttributeValue>(endMarker, other.endMarker)
             && font == other.font
             && clip == other.clip
             && border == other.border
             && CommonUtilities.Equals<IAttributeValue>(prefix, other.prefix)
             && CommonUtilities.Equals<IAttributeValue>(suffix, other.suffix)
             && visible == other.visible;
    }

  }
#pragma warning restore 1591
}

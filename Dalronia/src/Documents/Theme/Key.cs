using System;
using System.Collections.Generic;
using Dalronia.Drawing.Colors;
using Dalronia.Xml.Attributes;
using Dalronia.Xml;

namespace Dalronia.Documents.Theme
{
    /// <summary>
    /// Ids come from a static counter in the order keys are created, so they are unique per
    /// process, and equality and hashing rely on them.
    /// </summary>
    class KeyBase
    {
        private static int nextId = 0;
        public override int GetHashCode()
        {
            return this.Id;
        }
        public bool Equals(KeyBase key)
        {
            if (key == null)
                return false;
            return Id == key.Id;
        }
        /// <summary>
        /// Not thread-safe; keys are meant to be created once as static fields.
        /// </summary>
        internal int Id = nextId++;
    }
    class Key<T> : KeyBase
    {
        public Key(T initialValue)
        {
            this.defaultValue = initialValue;
        }
        /// <summary>
        /// A fixed key is read only from the style's own values, never from the chain.
        /// </summary>
        public Key(T initialValue, bool isFixed)
        {
            this.defaultValue = initialValue;
            this.isFixed = isFixed;
        }
        public Key() { }
        public T DefaultValue
        {
            get { return defaultValue; }
            set { defaultValue = value; }
        }
        private T defaultValue;
        public bool IsFixed
        {
            get
            {
                return isFixed;
            }
        }
        private bool isFixed;
        /// <summary>
        /// Zero means no element binding; a non-zero code limits the cascade to elements up to the
        /// first one with that name code.
        /// </summary>
        public int ElementCode
        {
            get { return elementCode; }
            set { elementCode = value; }
        }
        private int elementCode;

        /// <summary>
        /// Only MergedListKey and ToggleKey override this; plain keys throw, as Style.Get never
        /// calls it for them.
        /// </summary>
        public virtual T Get(Style style)
        {
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Merges tab stops from every style in the chain, nearest first.
    /// </summary>
    class MergedListKey : Key<TabStopCollection>
    {
        public override TabStopCollection Get(Style style)
        {
            TabStopCollection list = new TabStopCollection(0);
            {
                object val;
                foreach (Style stl in style.Chain)
                    if (stl.Values.TryGetValue(this.Id, out val))
                        for (int i = 0; i < ((TabStopCollection)val).Count; i++)
                        {
                            // A later stop at a position already present is dropped unless it
                            // carries this flag.
                            if (!list.Contains(((TabStopCollection)val)[i].Position) || ((TabStopCollection)val)[i].IsDefault)
                                list.Add(((TabStopCollection)val)[i]);
                        }
            }
            return list;
        }
    }

    /// <summary>
    /// Each style in the chain that sets the key to true flips the result, so two true settings
    /// cancel out. Example: true, false, true gives false.
    /// </summary>
    class ToggleKey : Key<bool>{
        public override bool Get(Style style)
        {
            object res;

            bool val = false;
            foreach (Style candidate in style.Chain)
            {
                if (candidate.Values.TryGetValue(this.Id, out res))
                {
                    if (candidate.StopsCascade)
                        return (bool)res;

                    if ((bool)res)
                        val = !val;
                }

                if (candidate.Values.TryGetValue(Keys.IncludeMask.Id, out res))
                {
                    int css1 = (int)res;
                    int serial = 255;
                    foreach (Style stl in style.Chain)
                    {
                        if (stl.Values.TryGetValue(Keys.SpecificityMask.Id, out res))
                        {
                            serial = (int)res;
                            break;
                        }
                    }

                    foreach (Style levelStyle in style.Chain)
                    {
                        foreach (KeyValuePair<int, Style> kvp in levelStyle.Levels)
                        {
                            if ((css1 & serial & (1 << (12 - kvp.Key))) == 1 << (12 - kvp.Key))
                            {
                                bool value;
                                // A matching level variant makes the result the inverse of the
                                // toggles counted so far, whatever value the variant holds.
                                if (levelStyle.TryGetLevel(this, kvp.Key, out value))
                                    return !val;
                            }
                        }
                    }
                }
                if (candidate.Values.TryGetValue(Keys.Classes.Id, out res))
                {
                    int css1 = (int)res;
                    int serial = 240;
                    foreach (Style stl in style.Chain)
                    {
                        if (stl.Values.TryGetValue(Keys.SpecificityMask.Id, out res))
                        {
                            serial = (int)res;
                            break;
                        }
                    }

                    foreach (Style levelStyle in style.Chain)
                    {
                        foreach (KeyValuePair<int, Style> kvp in levelStyle.Levels)
                        {
                            if ((css1 & serial & (1 << (12 - kvp.Key))) == 1 << (12 - kvp.Key))
                            {
                                bool value;
                                if (levelStyle.TryGetLevel(this, kvp.Key, out value))
                                    return !val;
                            }
                        }
                    }
                }
            }
            return val;
        }
    }

    /// <summary>
    /// Registry of style properties with their defaults; adding or reordering fields changes Id
    /// values.
    /// </summary>
    class Keys
    {
        public static Key<string> Title = new Key<string>();
        public static Key<string> Language = new Key<string>();
        public static Key<string> Identifier = new Key<string>();
        public static Key<int> Index = new Key<int>(-1);
        public static Key<double> Width = new Key<double>();
        public static Key<double> LineHeight = new Key<double>(-1.0);
        public static Key<double> Height = new Key<double>();
        public static Key<double> MinHeight = new Key<double>(-1.0);
        public static Key<bool> IsHidden = new Key<bool>(false);
        public static Key<double> Spacing = new Key<double>(0.0);
        public static Key<bool> IsBreakBefore = new Key<bool>();
        public static Key<bool> IsBreakAfter = new Key<bool>();
        public static Key<bool> IsKeepTogether = new Key<bool>();
        public static Key<double> OffsetX = new Key<double>();
        public static Key<double> Scale = new Key<double>(1.0);
        public static Key<Visibility> Orientation = new Key<Visibility>();
        public static Key<double> Padding = new Key<double>(double.NaN);
        public static Key<bool> IsUnderlined = new Key<bool>();
        public static Key<int> ColumnSpan = new Key<int>(-1);
        public static Key<int> Columns = new Key<int>(0);
        public static Key<bool> IsStrikethrough = new Key<bool>();
        public static Key<double> OffsetY = new Key<double>();
        public static Key<bool> IsVertical = new Key<bool>(false);
        public static Key<TabStopCollection> Items = new MergedListKey();
        public static Key<bool> IsAutoWidth = new Key<bool>();
        public static Key<CellAlign> Horizontal = new Key<CellAlign>(CellAlign.Left);
        public static Key<Anchor> Metrics = new Key<Anchor>();
        public static Key<EdgeStyles> Margins = new Key<EdgeStyles>();
        public static Key<double> Indent = new Key<double>();
        public static Key<ColorValue> Foreground = new Key<ColorValue>();
        public static Key<bool> IsSelectable = new Key<bool>(false);
        public static Key<bool> IsPrintable = new Key<bool>();
        public static Key<bool> IsEditable = new Key<bool>();
        public static Key<double> ContentLeft = new Key<double>(double.NaN);
        public static Key<double> ContentTop = new Key<double>(double.NaN);
        public static Key<string> FontName = new Key<string>();
        public static Key<string> Uri = new Key<string>();
        public static Key<string> Note = new Key<string>();
        public static Key<string> Alias = new Key<string>();
        public static Key<double> LineWidth = new Key<double>();
        public static ToggleKey Bold = new ToggleKey();
        public static ToggleKey Italic = new ToggleKey();
        public static Key<bool?> IsEnabled = new Key<bool?>();
        public static Key<bool> IsBlock = new Key<bool>(false);
        public static Key<bool> IsInline = new Key<bool>(false);
        public static Key<bool> IsRepeated = new Key<bool>();
        public static Key<bool> IsFloating = new Key<bool>();
        public static Key<double> Rotation = new Key<double>();
        public static Key<double> Position = new Key<double>();
        public static Key<double> Radius = new Key<double>();
        public static ToggleKey Underline = new ToggleKey();
        public static Key<ColorValue> Color = new Key<ColorValue>(new ContrastColor());
        public static Key<ColorValue> Shade = new Key<ColorValue>();
        public static Key<UnderlineStyle> TextAlign = new Key<UnderlineStyle>(UnderlineStyle.None);
        public static Key<ColorValue> Accent = new Key<ColorValue>();
        public static ToggleKey Strikethrough = new ToggleKey();
        public static ToggleKey SmallCaps = new ToggleKey();
        public static Key<double> Kerning = new Key<double>();
        public static Key<bool> IsHyphenated = new Key<bool>();
        public static Key<EdgeStyles> Borders = new Key<EdgeStyles>();
        public static Key<double> Percent = new Key<double>(100.0);
        public static Key<string> Prefix = new Key<string>((string)null);
        public static Key<string> Suffix = new Key<string>((string)null);
        public static Key<bool> IsPreformatted = new Key<bool>();
        public static Key<IdentifierAttribute> Kind = new Key<IdentifierAttribute>();
        public static Key<GlyphKind> Caption = new Key<GlyphKind>(default(GlyphKind));
        public static Key<bool> IsCollapsed = new Key<bool>();
        public static Key<CellAlign> Anchor = new Key<CellAlign>(CellAlign.Left);
        public static Key<ColorValue> Tint = new Key<ColorValue>();
        /// <summary>
        /// These border keys cascade only up to the first element with code 5407.
        /// </summary>
        public static Key<BorderSpec> BorderTop = new Key<BorderSpec>() { ElementCode = 5407 };
        public static Key<BorderSpec> BorderRight = new Key<BorderSpec>() { ElementCode = 5407 };
        public static Key<BorderSpec> BorderBottom = new Key<BorderSpec>() { ElementCode = 5407 };
        public static Key<BorderSpec> BorderLeft = new Key<BorderSpec>() { ElementCode = 5407 };
        public static Key<BorderSpec> BorderStart = new Key<BorderSpec>() { ElementCode = 5407 };
        public static Key<BorderSpec> BorderEnd = new Key<BorderSpec>() { ElementCode = 5407 };
        public static Key<double> PaddingTop = new Key<double>(0.0);
        public static Key<double> PaddingRight = new Key<double>(0.0);
        public static Key<double> PaddingBottom = new Key<double>(0.0);
        public static Key<double> PaddingLeft = new Key<double>(0.0);
        public static Key<double> Shift = new Key<double>(0.0);
        public static Key<double> Offset = new Key<double>();
        /// <summary>
        /// Default 255 lets only levels 5 to 12 (bits 7 down to 0) pass the mask test.
        /// </summary>
        public static Key<int> SpecificityMask = new Key<int>(255);
        public static Key<bool> IsSpecial = new Key<bool>();
        public static Key<int> Ordinal = new Key<int>();
        public static Key<int> Rank = new Key<int>();
        public static Key<LengthAttribute> ElementAttribute = new Key<LengthAttribute>();
        public static Key<bool> IsDefaulted = new Key<bool>(false);
        public static Key<BorderSpec> TopBorderWidth = new Key<BorderSpec>();
        public static Key<BorderSpec> RightBorderWidth = new Key<BorderSpec>();
        public static Key<BorderSpec> BottomBorderWidth = new Key<BorderSpec>();
        public static Key<BorderSpec> LeftBorderWidth = new Key<BorderSpec>();
        public static Key<BorderSpec> TopBorderColor = new Key<BorderSpec>();
        public static Key<BorderSpec> RightBorderColor = new Key<BorderSpec>();
        public static Key<BorderSpec> BottomBorderColor = new Key<BorderSpec>();
        public static Key<BorderSpec> LeftBorderColor = new Key<BorderSpec>();
        public static Key<BorderSpec> TopBorderStyle = new Key<BorderSpec>();
        public static Key<BorderSpec> RightBorderStyle = new Key<BorderSpec>();
        public static Key<BorderSpec> BottomBorderStyle = new Key<BorderSpec>();
        public static Key<BorderSpec> LeftBorderStyle = new Key<BorderSpec>();
        public static Key<bool> IsBorderless = new Key<bool>(false);
        public static Key<int> Classes = new Key<int>();
        public static Key<bool> IsSelected = new Key<bool>();
        public static Key<bool> IsHovered = new Key<bool>();
        public static Key<CellAlign> Placement = new Key<CellAlign>();
        public static Key<bool> IsAbsolute = new Key<bool>();
        /// <summary>
        /// Fixed keys: read only from a style's own values, with these defaults when absent.
        /// </summary>
        public static Key<double> ExplicitWidth = new Key<double>(double.NaN,true);
        public static Key<double> FixedOffsetX = new Key<double>(0.0,true);
        public static Key<double> FixedOffsetY = new Key<double>(0.0,true);
        public static Key<NumberAttribute> PrimaryAttribute = new Key<NumberAttribute>();
        public static Key<NumberAttribute> SecondaryAttribute = new Key<NumberAttribute>();
        public static Key<BorderSpec> TopLeftRadius = new Key<BorderSpec>();
        public static Key<BorderSpec> TopRightRadius = new Key<BorderSpec>();
        public static Key<BorderSpec> BottomLeftRadius = new Key<BorderSpec>();
        public static Key<BorderSpec> BottomRightRadius = new Key<BorderSpec>();
        public static Key<BorderSpec> TopLeftInset = new Key<BorderSpec>();
        public static Key<BorderSpec> TopRightInset = new Key<BorderSpec>();
        public static Key<BorderSpec> BottomLeftInset = new Key<BorderSpec>();
        public static Key<BorderSpec> BottomRightInset = new Key<BorderSpec>();
        public static Key<BorderSpec> LeftOffset = new Key<BorderSpec>();
        public static Key<BorderSpec> RightOffset = new Key<BorderSpec>();
        public static Key<BorderSpec> TopOffset = new Key<BorderSpec>();
        public static Key<BorderSpec> BottomOffset = new Key<BorderSpec>();
        public static Key<Visibility> Direction = new Key<Visibility>(Visibility.AtLeast);
        public static Key<int> ListLevel = new Key<int>();
        public static Key<int> ListStart = new Key<int>();
        public static Key<int> IncludeMask = new Key<int>();
        public static Key<bool> IsInherited = new Key<bool>();
        public static Key<bool> IsAnimated = new Key<bool>();
        public static Key<bool> IsVisible = new Key<bool>(true);
        public static Key<ColorValue> ShadowColor = new Key<ColorValue>();
        /// <summary>
        /// These header border keys cascade only up to the first element with code 5436.
        /// </summary>
        public static Key<BorderSpec> HeaderTop = new Key<BorderSpec>() { ElementCode = 5436 };
        public static Key<BorderSpec> HeaderRight = new Key<BorderSpec>() { ElementCode = 5436 };
        public static Key<BorderSpec> HeaderBottom = new Key<BorderSpec>() { ElementCode = 5436 };
        public static Key<BorderSpec> HeaderLeft = new Key<BorderSpec>() { ElementCode = 5436 };
        public static Key<double> TopMargin = new Key<double>(double.NaN);
        public static Key<double> BottomMargin = new Key<double>(double.NaN);
        public static Key<double> LeftMargin = new Key<double>(double.NaN);
        public static Key<double> RightMargin = new Key<double>(double.NaN);
        public static Key<bool> FitText = new Key<bool>();
        public static Key<LengthAttribute> NameAttribute = new Key<LengthAttribute>();
        public static Key<VerticalAlign> Vertical = new Key<VerticalAlign>(VerticalAlign.Top);
        public static Key<bool> IsRemovable = new Key<bool>();
        public static Key<CellPadding> Overflow = new Key<CellPadding>(CellPadding.Horizontal);

    }
}

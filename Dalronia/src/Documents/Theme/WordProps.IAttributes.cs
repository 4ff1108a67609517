/*
 * Holds one border definition and converts it to a Dalronia.Formatting.Border. The type identifier
 * picks a BorderStyle through a fixed switch, which the inversion flag can flip. The stored width
 * is divided by 8 and passed through the style's ToOuterWidth before use. Set and Clone copy
 * specs, the equality members compare them, and ToBorder and the implicit operator turn them into
 * borders.
 */
using BorderStyle = Dalronia.Formatting.BorderStyle;
using Dalronia.Xml.Attributes;
using Dalronia.Drawing.Colors;

namespace Dalronia.Documents.Theme
{
    class BorderSpec
    {
        IdentifierAttribute type;
        /// <summary>
        /// Raw stored width; the Width property scales it by 1/8 before use.
        /// </summary>
        double width;
        double spacing;
        ColorValue color;
        bool shadow;
        bool inverted;

        /// <summary>
        /// Zero width, a zeroed three-component sRGB color and the NoBorder style.
        /// </summary>
        public static Dalronia.Formatting.Border EmptyBorder
            = new Dalronia.Formatting.Border(0, new ColorValue(0, SRgbColorSpace.Instance, new double[3]), BorderStyle.NoBorder, false);

        /// <summary>
        /// The width and spacing arguments arrive as ints and are stored as doubles.
        /// </summary>
        public BorderSpec(IdentifierAttribute type, int width, int spacing, ColorValue color, bool shadow, bool inverted)
        {
            this.type      = type;
            this.width   = width;
            this.spacing = spacing;
            this.color      = color;
            this.shadow = shadow;
            this.inverted = inverted;
        }

        public BorderSpec() { }

        public void Set(BorderSpec src)
        {
            // A null source leaves this spec unchanged.
            if (src == null)
            {
                return;
            }
            this.type        = src.type;
            this.width     = src.width;
            this.spacing   = src.spacing;
            this.color        = src.color;
            this.shadow   = src.shadow;
            this.inverted   = src.inverted;
        }

        public BorderStyle Style
        {
            get
            {
                // No identifier gives BorderStyle.None without entering the switch.
                if (type == null)
                    return BorderStyle.None;

                BorderStyle style = null;
                // Each identifier type maps to one fixed BorderStyle; ApplesLowBlank and any type
                // not listed fall back to Single.
                switch (type.Type)
                {
                    case IdentifierType.Single:
                        style = BorderStyle.LargeDashed;
                        break;

                    case IdentifierType.Double:
                        style = BorderStyle.DashSmallGap;
                        break;

                    case IdentifierType.Triple:
                        style = BorderStyle.DotDash;
                        break;

                    case IdentifierType.Thick:
                        style = BorderStyle.DotDotDash;
                        break;

                    case IdentifierType.Thin:
                        style = BorderStyle.FineDotted;
                        break;

                    case IdentifierType.ThinGap:
                        style = BorderStyle.DoubleGap;
                        break;

                    case IdentifierType.Outset:
                        style = BorderStyle.Single;
                        break;

                    case IdentifierType.Dash:
                        style = BorderStyle.ThickThinLargeGap;
                        break;

                    case IdentifierType.DotDash:
                        style = BorderStyle.ThickThinMediumGap;
                        break;

                    case IdentifierType.DotDotDash:
                        style = BorderStyle.ThickThinSmallGap;
                        break;

                    case IdentifierType.SingleWave:
                        style = BorderStyle.ThinThickLargeGap;
                        break;

                    case IdentifierType.DoubleWave:
                        style = BorderStyle.ThinThickMediumGap;
                        break;

                    case IdentifierType.DashSmall:
                        style = BorderStyle.ThinThickSmallGap;
                        break;

                    case IdentifierType.DotDashSmall:
                        style = BorderStyle.ThinThickThinLargeGap;
                        break;

                    case IdentifierType.DotDotDashSmall:
                        style = BorderStyle.ThinThickThinMediumGap;
                        break;

                    case IdentifierType.DotLine:
                        style = BorderStyle.ThinThickThinSmallGap;
                        break;

                    case IdentifierType.Threedeemboss:
                        style = BorderStyle.Engrave;
                        break;

                    case IdentifierType.Threedengrave:
                        style = BorderStyle.Emboss;
                        break;

                    case IdentifierType.WavyLine:
                        style = BorderStyle.Triple;
                        break;

                    case IdentifierType.Groove:
                        style = BorderStyle.NoBorder;
                        break;

                    case IdentifierType.Emboss:
                        style = BorderStyle.Nil;
                        break;

                    case IdentifierType.ApplesRight:
                        style = BorderStyle.BasicDashes;
                        break;

                    case IdentifierType.ApplesLeft:
                        style = BorderStyle.BasicDots;
                        break;

                    case IdentifierType.ApplesUpDn:
                        style = BorderStyle.BasicSquares;
                        break;

                    case IdentifierType.ApplesLow:
                        style = BorderStyle.BasicThinLines;
                        break;

                    case IdentifierType.ApplesLowBlank:
                        style = BorderStyle.Single;
                        break;
                    default:
                        style = BorderStyle.Single;
                        break;
                }

                // Inversion is applied after the mapping, so the same type gives either style or
                // style.Invert depending on the flag.
                return inverted ? style.Invert : style;
            }
        }

        public IdentifierAttribute Type
        {
            get { return type; }
            set { type = value; }
        }

        public double Width
        {
            // The stored width is divided by 8 and passed to the current Style's ToOuterWidth, so
            // a stored 12 passes 1.5. The setter stores the raw value without scaling.
            get { return this.Style.ToOuterWidth(width / 8); }
            set { width = value; }
        }

        public double Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        public ColorValue Color
        {
            get { return color; }
            set { color = value; }
        }

        public bool Shadow
        {
            get { return shadow; }
            set { shadow = value; }
        }

        public bool InvertStyle
        {
            get { return inverted; }
            set { inverted = value; }
        }

        /// <summary>
        /// Compares type, raw width, spacing, color and shadow; the inversion flag is not part of
        /// this comparison.
        /// </summary>
        public bool Equals(BorderSpec other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other.type, type) && other.width == width && other.spacing == spacing && Equals(other.color, color) && other.shadow.Equals(shadow);
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Exact type check, so an instance of a derived class never equals a BorderSpec.
            if (other.GetType() != typeof (BorderSpec)) return false;
            return Equals((BorderSpec) other);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiplications by 397 wrap on overflow. Width and spacing are
            // truncated to int, so 12.7 and 12.2 hash alike.
            unchecked
            {
                int result = (type != null ? type.GetHashCode() : 0);
                result = (result*397) ^ (int)width;
                result = (result*397) ^ (int)spacing;
                result = (result*397) ^ (color != null ? color.GetHashCode() : 0);
                result = (result*397) ^ shadow.GetHashCode();
                result = (result*397) ^ inverted.GetHashCode();
                return result;
            }
        }

        public static bool operator ==(BorderSpec left, BorderSpec right)
        {
            // Two null operands are equal; a single null operand is not.
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
            {
                return ReferenceEquals(left, right);
            }
            else
            {
                // Compares color, raw width, the derived Style, spacing and inversion; shadow is
                // not compared.
                return CommonUtilities.Equals<ColorValue>(left.color, right.color)
                    && left.width == right.width
                    && left.Style == right.Style
                    && left.Spacing == right.Spacing
                    && left.inverted == right.inverted;
            }
        }

        public static bool operator !=(BorderSpec left, BorderSpec right)
        {
            // Calls the static object.Equals, which for two non-null operands uses the
            // Equals(object) override rather than operator ==.
            return !Equals(left, right);
        }

        public Dalronia.Formatting.Border ToBorder()
        {
            // Always builds a border from the scaled Width and mapped Style, even when Type is
            // null.
            return new Dalronia.Formatting.Border(Width, Color, Style, false);
        }

        public static implicit operator Dalronia.Formatting.Border(BorderSpec spec)
        {
            // A null spec, or one with no identifier or whose identifier type is None, gives no
            // border, while ToBorder always builds one.
            return spec == null || spec.Type == null || spec.Type.Type == IdentifierType.None
                ? null
                : new Dalronia.Formatting.Border(spec.Width, spec.Color, spec.Style, false);
        }

        public BorderSpec Clone()
        {
            // Copied through Set, then inverted is cleared, so the clone's Style is the
            // un-inverted mapping of the same type.
            BorderSpec clone = new BorderSpec();
            clone.Set(this);
            clone.inverted = false;
            return clone;
        }
    }
}

/*
 * Holds optional shape style values, where null means not set. The read-only properties turn unset
 * values into defaults. MergeFrom fills only the still-unset fields from another set, so values
 * stored earlier win over inherited ones. The static Read helpers fetch a typed attribute from an
 * element by id and return null when the element is missing, the attribute is absent or of another
 * type, or a length does not resolve.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Layout.TextPaths
{
    /// <summary>
    /// Описывает набор параметров оформления фигуры.
    /// </summary>
    internal class ShapeStyle
    {
        /// <summary>
        /// Every field can hold null, meaning "not set"; the getters below map null to a default,
        /// and MergeFrom copies into null fields only.
        /// </summary>
        protected bool? ShowStroke;
        protected bool? ShowFill;
        protected double? OpacityValue;
        protected double? AmountPercent;
        protected ColorValue FillPaint;
        protected ColorValue StrokePaint;
        protected MultipleAttribute Geometry;
        protected double? Margin;
        protected int? type;

        public virtual ColorValue StrokeColor
        {
            get
            {
                // With no stroke paint set, a new sRGB colour with all three components at 1,
                // which is white, is built on each call, so separate reads never share one
                // instance.
                ColorValue color = StrokePaint;
                if (color == null)
                {
                    color = new ColorValue(SRgbColorSpace.Instance, new double[] { 1d, 1d, 1d });
                }
                return color;
            }
        }

        public virtual ColorValue FillColor
        {
            get
            {
                // Same fallback as StrokeColor: an unset fill paint yields a fresh sRGB (1, 1, 1)
                // colour.
                ColorValue color = FillPaint;
                if (color == null)
                {
                    color = new ColorValue(SRgbColorSpace.Instance, new double[] { 1d, 1d, 1d });
                }
                return color;
            }
        }

        public bool IsVisible
        {
            // An unset flag counts as true, so the shape is reported invisible only when stroke or
            // fill is explicitly false.
            get { return ShowStroke.GetValueOrDefault(true) && ShowFill.GetValueOrDefault(true); }
        }

        public double Opacity
        {
            get { return OpacityValue.GetValueOrDefault(1d); }
        }

        /// <summary>
        /// Возвращает долю; значения больше единицы считаются процентами.
        /// </summary>
        public double Amount
        {
            get
            {
                double value = AmountPercent.GetValueOrDefault(0d);
                // The 1.00001 threshold keeps values up to one, with a small tolerance, as
                // fractions: 0.75 stays 0.75, while 50 becomes 0.5 and -150 becomes -1.5. Unset
                // gives 0.
                if (Math.Abs(value) > 1.00001)
                {
                    value /= 100d;
                }
                return value;
            }
        }

        public double Padding
        {
            get { return Margin.GetValueOrDefault(0d); }
        }

        /// <summary>
        /// The base version reads nothing, so every field stays null and each getter returns its
        /// default unless a subclass overrides this.
        /// </summary>
        public virtual void Load(ElementRenderer context, DocumentElement2 element)
        {
        }

        /// <summary>
        /// Дополняет незаданные параметры значениями другого набора.
        /// </summary>
        public virtual void MergeFrom(ElementRenderer context, ShapeStyle parent)
        {
            // Only null fields take the parent's value, so anything already set here is kept;
            // parent must not be null. A second call with another set fills only what is still
            // missing.
            ShowStroke = ShowStroke ?? parent.ShowStroke;
            ShowFill = ShowFill ?? parent.ShowFill;
            OpacityValue = OpacityValue ?? parent.OpacityValue;
            AmountPercent = AmountPercent ?? parent.AmountPercent;
            FillPaint = FillPaint ?? parent.FillPaint;
            StrokePaint = StrokePaint ?? parent.StrokePaint;
            Geometry = Geometry ?? parent.Geometry;
            Margin = Margin ?? parent.Margin;
            type = type ?? parent.type;
        }

        internal static bool? ReadBool(DocumentElement2 element, int attributeId)
        {
            if (element == null)
            {
                return null;
            }
            IdentifierAttribute value = element.Attributes.Get(attributeId) as IdentifierAttribute;
            if (value != null)
            {
                // An identifier whose Type is 2 or higher reads as true, any lower Type as false.
                return value.Type >= 2;
            }
            return null;
        }

        internal static int? ReadInt(DocumentElement2 element, int attributeId)
        {
            if (element == null)
            {
                return null;
            }
            IdentifierAttribute value = element.Attributes.Get(attributeId) as IdentifierAttribute;
            if (value == null)
            {
                return null;
            }
            return value.Type;
        }

        internal static double? ReadDouble(DocumentElement2 element, int attributeId, ElementRenderer context)
        {
            if (element == null)
            {
                return null;
            }
            LengthAttribute value = element.Attributes.Get(attributeId) as LengthAttribute;
            if (value != null)
            {
                // Resolved as a percent-kind length against the renderer on the R axis; a NaN
                // result counts as unset and gives null.
                double length = value.GetLength(AttributeKind.Percent, context, LengthConverter.ShapeAxis.R);
                if (!double.IsNaN(length))
                {
                    return length;
                }
            }
            return null;
        }

        internal static double? ReadDoubleWithoutUnits(DocumentElement2 element, int attributeId)
        {
            if (element == null)
            {
                return null;
            }
            LengthAttribute value = element.Attributes.Get(attributeId) as LengthAttribute;
            if (value != null)
            {
                // No unit kind, no context and a base of 1, so the number is used as written; NaN
                // still gives null.
                double length = value.GetLength(AttributeKind.None, null, 1d);
                if (!double.IsNaN(length))
                {
                    return length;
                }
            }
            return null;
        }

        internal static ColorValue ReadColor(DocumentElement2 element, int attributeId)
        {
            if (element == null)
            {
                return null;
            }
            ColorAttribute value = element.Attributes[attributeId] as ColorAttribute;
            if (value != null)
            {
                return value.Color;
            }
            return null;
        }

        public ShapeStyle()
        {
        }
    }
}

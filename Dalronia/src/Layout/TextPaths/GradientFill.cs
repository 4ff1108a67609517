/*
 * Reads fill settings for a shape and applies them to a graphics context as either a flat colour
 * or a reflected linear gradient. Load takes values from a fill child element, falling back to
 * attributes on the element itself, and must run before Set. Set picks the flat colour unless the
 * fill type is 1, in which case CreateGradient builds a gradient space over the renderer's
 * transformed bounds and AddStops fills it from the stored stop list, bracketed by the fill and
 * stroke colours.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using Dalronia.Xml.Attributes;

namespace Dalronia.Layout.TextPaths
{
    using Dalronia.Publishing;
    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;
    
    
    internal class GradientFill : ShapeStyle
    {

        public override void Load(ElementRenderer context, DocumentElement2 element)
        {
            DocumentElement2 fill = element.FindChild(117442541);
            // Stroke visibility comes from the fill child first and from the element's own
            // attribute only when the child gives no value.
            this.ShowStroke = ShapeStyle.ReadBool(fill, 3777);
            if ((!this.ShowStroke.HasValue))
            {
                this.ShowStroke = ShapeStyle.ReadBool(element, 2034);
            }
            this.ShowFill = ShapeStyle.ReadBool(element.FindChild(117444484), 2047);
            // The fill child may be absent, so type, opacity, colours, stop list and angle are
            // read only when it exists.
            if ((fill != null))
            {
                this.type = ShapeStyle.ReadInt(fill, 5695);
                this.OpacityValue = ShapeStyle.ReadDoubleWithoutUnits(fill, 3815);
                this.FillPaint = ShapeStyle.ReadColor(fill, 940);
                this.StrokePaint = ShapeStyle.ReadColor(fill, 941);
                this.Geometry = fill.Attributes.Get(956) as MultipleAttribute;
                this.AmountPercent = ShapeStyle.ReadDoubleWithoutUnits(fill, 2155);
                LengthAttribute angle = fill.Attributes.Get(174) as LengthAttribute;
                if ((angle != null))
                {
                    // The angle is converted to radians with a full turn as reference and kept in
                    // Margin; CreateGradient reverses the stops when it is negative.
                    this.Margin = angle.GetLength(AttributeKind.Radian, context, LengthConverter.ShapeAxis.FullTurn);
                }
            }
            // When the fill child is missing or has no fill colour, the element's own colour
            // attribute is used.
            this.FillPaint = (this.FillPaint ?? ShapeStyle.ReadColor(element, 2031));
        }
        
        public bool Set(ElementRenderer context, GraphicsContext graphics)
        {
            // Hidden mode reports success without touching the fill colour.
            if ((context.Mode 
                        == ElementRenderer.RenderMode.Hidden))
            {
                return true;
            }
            if ((!this.IsVisible))
            {
                // False tells the caller no fill applies.
                return false;
            }
            ColorValue color = this.FillColor.WithAlpha(this.Opacity);
            Nullable<int> kind = this.type;
            // Only a type of exactly 1 selects the gradient; a missing type or any other value
            // keeps the flat colour with opacity.
            if (((kind.GetValueOrDefault() == 1) && kind.HasValue))
            {
                color = this.CreateGradient(context);
            }
            graphics.SetFillColor(color);
            return true;
        }
        
        private ColorValue CreateGradient(ElementRenderer context)
        {
            BoundingRect bounds = context.TransformRect(context.Bounds);
            // Maps a unit square centred on the origin onto the transformed bounds, so the
            // gradient points below are given in that unit square.
            AffineMatrix mapping = AffineMatrix.CreateRectMapping(new BoundingRect(-0.5, -0.5, 0.5, 0.5), bounds);
            // Rotation by minus Padding is combined into the mapping, and its inverse is applied
            // to both end points below.
            AffineMatrix rotation = AffineMatrix.CreateRotation((- this.Padding), 0, 0);
            mapping = mapping.Multiply(rotation);
            double cos = Math.Cos(this.Padding);
            double sin = Math.Sin(this.Padding);
            // The radius is about 0.707 at Padding 0 and reaches 1 at π/4.
            double radius = ((Math.Abs(cos) + Math.Abs(sin)) / Math.Sqrt(2));
            // Start and end sit an eighth of a turn (π/4) either side of Padding; at Padding 0
            // they land at (0.5, -0.5) and (0.5, 0.5).
            Vector2D start = rotation.Invert().Transform(new Vector2D((radius * Math.Cos((this.Padding - 0.7853981633974483))), (radius * Math.Sin((this.Padding - 0.7853981633974483)))));
            Vector2D end = rotation.Invert().Transform(new Vector2D((radius * Math.Cos((this.Padding + 0.7853981633974483))), (radius * Math.Sin((this.Padding + 0.7853981633974483)))));
            GradientPoint from = new GradientPoint(start);
            GradientPoint to = new GradientPoint(end);
            // Reflect spread repeats the gradient mirrored beyond its ends; no stops are passed
            // here because AddStops adds them.
            GradientColorSpace space = new GradientColorSpace(from, to, GradientColor.SpreadMode.Reflect, ((IEnumerable<ColorStop>)(null)), mapping);
            double amount = this.Amount;
            bool reversed = false;
            Nullable<double> margin = this.Margin;
            // A negative angle reverses the stop order.
            if (((margin.GetValueOrDefault() < 0) && margin.HasValue))
            {
                reversed = true;
            }
            if ((amount < 0))
            {
                // A negative amount becomes its complement and flips direction again: -0.25
                // becomes 0.75 with reversed toggled, so a negative angle with a negative amount
                // cancels out.
                amount = (1 + amount);
                reversed = (!reversed);
            }
            MultipleAttribute stopList = new MultipleAttribute();
            if ((this.Geometry != null))
            {
                stopList.Children.AddRange(this.Geometry.Children);
            }
            // Each call puts 0/fill at the front and 1/stroke at the end of a copy of the stored
            // Geometry list, so the stored list, which may be shared, stays as it was read.
            stopList.Children.Insert(0, new NumberAttribute(0));
            stopList.Children.Insert(1, new ColorAttribute(this.FillColor, null));
            stopList.Children.Add(new NumberAttribute(1));
            stopList.Children.Add(new ColorAttribute(this.StrokeColor, null));
            this.AddStops(space, amount, reversed, stopList, context);
            GradientColor gradient = new GradientColor(space, 1);
            // The bounds pass through the fill transform before the gradient is applied, and
            // KeepColor leaves each colour as computed.
            return gradient.Apply(context.Output.GraphicsState.FillTransform.Transform((IQuadrilateral)bounds), new GradientColor.ColorTransform(KeepColor));
        }
        
        private void AddStops(GradientColorSpace space, double amount, bool reversed, MultipleAttribute stopList, ElementRenderer context)
        {
            // An amount of exactly 1 is treated as 0 with the direction flipped; otherwise every
            // first-pass key would collapse to 0.
            if ((amount == 1))
            {
                amount = 0;
                reversed = (!reversed);
            }
            ChainedDictionary<double, List<ColorValue>> stops = new ChainedDictionary<double, List<ColorValue>>();
            // Stops come as offset/colour pairs; an odd trailing entry is left out by the halved
            // count.
            for (int i = 0; (i < (stopList.Children.Count / 2)); i++)
            {
                List<ColorValue> colors;
                double offset;
                NumberAttribute position = stopList[(2 * i)] as NumberAttribute;
                if ((position.Unit == AttributeKind.F))
                {
                    // Offsets in unit F are converted through the renderer; any other unit is read
                    // as a plain number.
                    offset = (position.Number * context.Convert(AttributeKind.F, AttributeKind.None, LengthConverter.ShapeAxis.R));
                }
                else
                {
                    offset = position.GetLength(AttributeKind.None, null, 1d);
                }
                if (reversed)
                {
                    offset = (1 - offset);
                }
                // The first pass compresses offsets into 0 to 1 - amount: with amount 0.25,
                // offsets 0, 0.5 and 1 give keys 0, 0.375 and 0.75.
                double key = (offset * (1 - amount));
                // Stops landing on the same key share one colour list instead of replacing each
                // other.
                if (!stops.TryGetValue(key, out colors))
                {
                    colors = new List<ColorValue>();
                    stops.Add(key, colors);
                }
                else
                {
                    colors = stops[key];
                }
                colors.Add((stopList.Children[((2 * i) + 1)] as ColorAttribute).Color);
                if (((amount != 0) 
                            && ((2 * i) != stopList.Children.Count)))
                {
                    // The second pass mirrors each stop down from 1: the same offsets give 1,
                    // 0.875 and 0.75, so the fill colour sits at both ends and the stroke colour
                    // meets itself at 0.75.
                    key = (1 - (offset * amount));
                    if (!stops.TryGetValue(key, out colors))
                    {
                        colors = new List<ColorValue>();
                        stops.Add(key, colors);
                    }
                    else
                    {
                        colors = stops[key];
                    }
                    colors.Add((stopList.Children[((2 * i) + 1)] as ColorAttribute).Color);
                }
            }
            foreach (KeyValuePair<double, List<ColorValue>> stop in stops)
            {
                // Each key becomes one stop given the first and last colours collected for it, so
                // a key reached twice passes two colours and a key reached once passes the same
                // colour twice.
                space.AddStop(stop.Key, stop.Value[0], stop.Value[(stop.Value.Count - 1)]);
            }
        }

        /// <summary>
        /// Identity colour transform handed to GradientColor.Apply.
        /// </summary>
        private static ColorValue KeepColor(ColorValue color)
        {
            return color;
        }
    }
}

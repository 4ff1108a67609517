/*
 * Holds a shape's stroke settings and writes them to a graphics context. Load reads them from a
 * stroke child element with a few fallbacks on the element itself, MergeFrom copies unset values
 * from another StrokeStyle, and the getters supply defaults for anything still unset. Set then
 * applies width, miter limit, join, cap and dash pattern, and finally the stroke colour unless the
 * renderer is in hidden mode.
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
    
    
    internal class StrokeStyle : ShapeStyle
    {
        
        /// <summary>
        /// Dash and gap lengths, taken as multiples of the line width when Set applies them.
        /// </summary>
        protected MultipleAttribute DashArray;
        
        protected Nullable<int> LineJoinValue;
        
        protected Nullable<int> LineCapValue;
        
        protected Nullable<int> PatternValue;
        
        protected Nullable<double> MiterLimitValue;
        
        /// <summary>
        /// Null means unset; StrokeWeight then gives 0.75.
        /// </summary>
        protected Nullable<double> weight;
        
        public StrokeStyle()
        {
        }
        
        public double StrokeWeight
        {
            get
            {
                return this.weight.GetValueOrDefault(0.75);
            }
        }
        
        /// <summary>
        /// An unset join code defaults to 2, which Set maps to round.
        /// </summary>
        public int LineJoin
        {
            get
            {
                return this.LineJoinValue.GetValueOrDefault(2);
            }
        }
        
        public int Pattern
        {
            get
            {
                return this.PatternValue.GetValueOrDefault(0);
            }
        }
        
        /// <summary>
        /// An unset cap code defaults to 1, which Set maps to round.
        /// </summary>
        public int LineCap
        {
            get
            {
                return this.LineCapValue.GetValueOrDefault(1);
            }
        }
        
        public double MiterLimit
        {
            get
            {
                return this.MiterLimitValue.GetValueOrDefault(8);
            }
        }
        
        public override ColorValue StrokeColor
        {
            get
            {
                // May be null; Set takes the stroke colour from FillColor instead.
                return this.StrokePaint;
            }
        }
        
        public override ColorValue FillColor
        {
            get
            {
                ColorValue color = this.FillPaint;
                if ((color == null))
                {
                    // Unset paint falls back to all-zero sRGB components, which is black.
                    color = new ColorValue((ColorModel)SRgbColorSpace.Instance, new double[3]);
                }
                return color;
            }
        }
        
        public override void Load(ElementRenderer context, DocumentElement2 element)
        {
            DocumentElement2 stroke = element.FindChild(117445688);
            // Stroke visibility comes from the stroke child first and from the element's own
            // attribute when the child gives none.
            this.ShowStroke = ShapeStyle.ReadBool(stroke, 3777);
            if ((!this.ShowStroke.HasValue))
            {
                this.ShowStroke = ShapeStyle.ReadBool(element, 5180);
            }
            this.ShowFill = ShapeStyle.ReadBool(element.FindChild(117444484), 5193);
            if ((stroke != null))
            {
                this.weight = ShapeStyle.ReadDouble(stroke, 5986, context);
                this.MiterLimitValue = ShapeStyle.ReadDouble(stroke, 3441, context);
                this.LineJoinValue = ShapeStyle.ReadInt(stroke, 2840);
                this.PatternValue = ShapeStyle.ReadInt(stroke, 3074);
                this.LineCapValue = ShapeStyle.ReadInt(stroke, 1812);
                this.DashArray = stroke.Attributes.Get(1286) as MultipleAttribute;
                this.type = ShapeStyle.ReadInt(stroke, 5695);
                this.OpacityValue = ShapeStyle.ReadDoubleWithoutUnits(stroke, 3815);
                this.FillPaint = ShapeStyle.ReadColor(stroke, 940);
                this.StrokePaint = ShapeStyle.ReadColor(stroke, 941);
                this.Geometry = stroke.Attributes.Get(956) as MultipleAttribute;
                LengthAttribute angle = stroke.Attributes.Get(174) as LengthAttribute;
                if ((angle != null))
                {
                    this.Margin = angle.GetLength(AttributeKind.Radian, context, LengthConverter.ShapeAxis.FullTurn);
                }
            }
            // Colour and weight fall back to attributes on the element when the stroke child is
            // missing or lacks them.
            this.FillPaint = (this.FillPaint ?? ShapeStyle.ReadColor(element, 5178));
            if ((this.weight == null))
            {
                this.weight = ShapeStyle.ReadDouble(element, 5195, context);
            }
        }

        public override void MergeFrom(ElementRenderer context, ShapeStyle other)
        {
            StrokeStyle source = (other as StrokeStyle);
            // A style of any other class is ignored entirely, including the base merge.
            if ((source == null))
            {
                return;
            }
            // Base fields merge first, then the stroke-specific ones below, each copied only while
            // unset here.
            base.MergeFrom(context, other);
            if ((this.weight == null))
            {
                this.weight = source.weight;
            }
            if ((this.LineJoinValue == null))
            {
                this.LineJoinValue = source.LineJoinValue;
            }
            if ((this.PatternValue == null))
            {
                this.PatternValue = source.PatternValue;
            }
            if ((this.LineCapValue == null))
            {
                this.LineCapValue = source.LineCapValue;
            }
            if ((this.DashArray == null))
            {
                this.DashArray = source.DashArray;
            }
            if ((this.MiterLimitValue == null))
            {
                this.MiterLimitValue = source.MiterLimitValue;
            }
        }
        
        public bool Set(ElementRenderer context, GraphicsContext graphics)
        {
            // Only the default mode stops on an invisible stroke; other modes still set the line
            // geometry.
            if (((context.Mode == default(ElementRenderer.RenderMode)) 
                        && !this.IsVisible))
            {
                return false;
            }
            // Width is scaled by the renderer and reused below as the unit for dash lengths.
            double width = context.Scale(this.StrokeWeight);
            graphics.SetLineWidth(width);
            graphics.SetMiterLimit(this.MiterLimit);
            // Join codes 2, 0 and 1 pick round, bevel and miter through SetCapStyle; any other
            // code leaves that setting unchanged.
            if ((this.LineJoin == 2))
            {
                graphics.SetCapStyle(LineJoin2.Round);
            }
            else if ((this.LineJoin == 0))
            {
                graphics.SetCapStyle(LineJoin2.Bevel);
            }
            else if ((this.LineJoin == 1))
            {
                graphics.SetCapStyle(LineJoin2.Miter);
            }
            // Cap codes 1, 2 and 0 pick round, square and butt through SetJoinStyle; any other
            // code leaves that setting unchanged.
            if ((this.LineCap == 1))
            {
                graphics.SetJoinStyle(LineCap2.Round);
            }
            else if ((this.LineCap == 2))
            {
                graphics.SetJoinStyle(LineCap2.Square);
            }
            else if ((this.LineCap == 0))
            {
                graphics.SetJoinStyle(LineCap2.Butt);
            }
            if (((this.DashArray != null) 
                        && (this.DashArray.Children.Count > 0)))
            {
                // One slot more than the stored entries; that slot is zeroed at the end.
                double[] dashes = new double[(this.DashArray.Children.Count + 1)];
                for (int i = 0; (i < this.DashArray.Children.Count); i++)
                {
                    // Entries are multiples of width: width 2 with entries 4 and 2 gives 8 and 4.
                    dashes[i] = (this.DashArray[i].GetLength(AttributeKind.None, null, null) * width);
                }
                // Round caps reach about half the width past each end of a dash, so each dash
                // loses 0.99 × width and the following gap gains it. Example: width 2 with dash 8,
                // gap 4 becomes 6.02, 5.98. A dash shorter than 0.99 × width shrinks to zero instead.
                if ((this.LineCap == 1))
                {
                    for (int i = 0; (i < ((int)(Math.Truncate((dashes.Length / 2.0))))); i++)
                    {
                        double shift = Math.Min(dashes[(2 * i)], (0.99 * width));
                        dashes[(2 * i)] = (dashes[(2 * i)] - shift);
                        dashes[((2 * i) + 1)] = (dashes[((2 * i) + 1)] + shift);
                    }
                }
                // The extra slot is set to 0 after the cap adjustment, overwriting anything the
                // loop added to it.
                dashes[(dashes.Length - 1)] = 0;
                graphics.SetDashPattern(new NumberList(dashes));
            }
            else
            {
                // With no dash entries a list built from null is passed.
                graphics.SetDashPattern(new NumberList((double[])null));
            }
            // Hidden mode sets the line geometry but not the colour.
            if ((context.Mode 
                        == ElementRenderer.RenderMode.Hidden))
            {
                return true;
            }
            // The stroke colour comes from FillColor, with opacity as alpha.
            graphics.SetStrokeColor(this.FillColor.WithAlpha(this.Opacity));
            return true;
        }
    }
}

/*
 * Holds the shadow settings of a shape and draws the shadow by redrawing the shape under a
 * temporary transform. Load fills the nullable fields from a shadow child element, InheritFrom
 * then copies any field still unset from another style, and Set uses the result: Type 3 draws one
 * offset copy, Type 0 draws a secondary-colour copy and then a primary-colour copy, and Type 2
 * draws one copy under a matrix anchored near the bounds centre. The static Read helpers return
 * null when the element or a suitably typed attribute is missing, which leaves those fields open
 * for inheritance.
 */
using System;
using System.Collections.Generic;
using Dalronia.Publisher;
using Dalronia.Drawing.Colors;
using Dalronia.Xml.Attributes;
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Drawing;
using Dalronia.Publisher.Output;

namespace Dalronia.Layout.TextPaths
{
    using Dalronia.Publishing;
    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;
    
    
    internal class ShadowStyle
    {
        
        /// <summary>
        /// Null means not stated, so InheritFrom can fill it; IsVisible treats null as false.
        /// </summary>
        protected Nullable<bool> Visible;
        
        /// <summary>
        /// Set once a shadow child has been seen here or in a style inherited from.
        /// </summary>
        protected bool HasStyleAttributes;
        
        protected Nullable<double> OpacityValue;
        
        protected AttributePair OffsetAttribute;
        
        protected AttributePair AltOffsetAttribute;
        
        protected AttributePair OriginAttribute;
        
        protected MultipleAttribute MatrixAttribute;
        
        protected ColorAttribute SecondaryColorAttribute;
        
        /// <summary>
        /// Null falls back to 3 in Type.
        /// </summary>
        protected Nullable<int> type;
        
        protected ColorValue PrimaryColorValue;
        
        public virtual ColorValue SecondaryColor
        {
            get
            {
                if ((this.SecondaryColorAttribute == null))
                {
                    // Without a secondary colour attribute a fixed grey is used.
                    return new ColorValue((ColorModel)SRgbColorSpace.Instance, new double[] { 0.796078431372549, 0.796078431372549, 0.796078431372549 });
                }
                // A colour whose text form starts with "shadow" is taken relative to the primary
                // colour: each attribute component is divided by 255 and added, so primary 0.5
                // with component 51 gives 0.7.
                if (this.SecondaryColorAttribute.ToString().StartsWith("shadow"))
                {
                    return new ColorValue(this.PrimaryColor.ColorSpace, new double[] {
                        (this.PrimaryColor.Components[0] + (this.SecondaryColorAttribute.Color.Components[0] / 255.0)),
                        (this.PrimaryColor.Components[1] + (this.SecondaryColorAttribute.Color.Components[1] / 255.0)),
                        (this.PrimaryColor.Components[2] + (this.SecondaryColorAttribute.Color.Components[2] / 255.0)) });
                }
                return this.SecondaryColorAttribute.Color;
            }
        }
        
        public virtual ColorValue PrimaryColor
        {
            get
            {
                ColorValue color = this.PrimaryColorValue;
                if ((color == null))
                {
                    // An unset primary colour falls back to a fixed grey.
                    color = new ColorValue((ColorModel)SRgbColorSpace.Instance, new double[] { 0.5019607843137255, 0.5019607843137255, 0.5019607843137255 });
                }
                return color;
            }
        }
        
        public bool IsVisible
        {
            get
            {
                // Both a shadow child and an explicit true value are needed.
                return (this.HasStyleAttributes 
                            && this.Visible.GetValueOrDefault(false));
            }
        }
        
        public double Opacity
        {
            get
            {
                // Opacity defaults to fully opaque.
                return this.OpacityValue.GetValueOrDefault(1);
            }
        }
        
        public int Type
        {
            get
            {
                Nullable<int> value = this.type;
                if ((value == null))
                {
                    return 3;
                }
                return value.GetValueOrDefault();
            }
        }
        
        public virtual void Load(ElementRenderer context, DocumentElement2 element)
        {
            DocumentElement2 shadow = element.FindChild(117445241);
            // Visibility is read even when the child is absent, which yields null.
            this.Visible = ShadowStyle.ReadBool(shadow, 3777);
            // Without a shadow child only Visible is reset; the other fields keep their values.
            if ((shadow != null))
            {
                this.HasStyleAttributes = true;
                this.type = ShadowStyle.ReadInt(shadow, 5695);
                this.OpacityValue = ShadowStyle.ReadDouble(shadow, 3815);
                this.OffsetAttribute = (shadow.Attributes.Get(3736) as AttributePair);
                this.AltOffsetAttribute = (shadow.Attributes.Get(3737) as AttributePair);
                this.OriginAttribute = (shadow.Attributes.Get(3836) as AttributePair);
                this.PrimaryColorValue = ShadowStyle.ReadColor(shadow, 940);
                this.SecondaryColorAttribute = (shadow.Attributes.Get(941) as ColorAttribute);
                this.MatrixAttribute = (shadow.Attributes.Get(3300) as MultipleAttribute);
            }
        }
        
        public virtual void InheritFrom(ElementRenderer context, ShadowStyle other)
        {
            // Values already present here win; each field is copied from other only while still
            // null, so the order in which styles are inherited decides precedence.
            this.HasStyleAttributes = (this.HasStyleAttributes || other.HasStyleAttributes);
            if ((this.Visible == null))
            {
                this.Visible = other.Visible;
            }
            if ((this.OpacityValue == null))
            {
                this.OpacityValue = other.OpacityValue;
            }
            if ((this.PrimaryColorValue == null))
            {
                this.PrimaryColorValue = other.PrimaryColorValue;
            }
            if ((this.SecondaryColorAttribute == null))
            {
                this.SecondaryColorAttribute = other.SecondaryColorAttribute;
            }
            if ((this.OffsetAttribute == null))
            {
                this.OffsetAttribute = other.OffsetAttribute;
            }
            if ((this.AltOffsetAttribute == null))
            {
                this.AltOffsetAttribute = other.AltOffsetAttribute;
            }
            if ((this.OriginAttribute == null))
            {
                this.OriginAttribute = other.OriginAttribute;
            }
            if ((this.MatrixAttribute == null))
            {
                this.MatrixAttribute = other.MatrixAttribute;
            }
            if ((this.type == null))
            {
                this.type = other.type;
            }
        }
        
        public bool Set(ElementRenderer context, GraphicsContext graphics, ShapeElement shape)
        {
            // False signals that no shadow was drawn.
            if ((!this.IsVisible))
            {
                return false;
            }
            // Both colours carry the same opacity as alpha.
            ColorValue primary = this.PrimaryColor.WithAlpha(this.Opacity);
            ColorValue secondary = this.SecondaryColor.WithAlpha(this.Opacity);
            int state;
            switch (this.Type)
            {
                case 3:
                {
                    graphics.SetFillColor(primary);
                    graphics.SetStrokeColor(primary);
                    // Save and RestoreTo bracket the translation so it doesn't carry into later
                    // drawing.
                    state = context.Output.Save();
                    if ((this.OffsetAttribute == null))
                    {
                        // An unset offset becomes translation (2, -2); a stated offset has its Y
                        // negated the same way.
                        context.Output.ConcatMatrix(new AffineMatrix(1, 0, 0, 1, 2, -2));
                    }
                    else
                    {
                        context.Output.ConcatMatrix(new AffineMatrix(1, 0, 0, 1, this.OffsetAttribute.ResolveX(context), (- this.OffsetAttribute.ResolveY(context))));
                    }
                    shape.Draw(context);
                    context.Output.RestoreTo(state);
                    return true;
                }
                case 0:
                {
                    // The secondary copy is drawn first, so the primary copy drawn after it lies
                    // on top.
                    graphics.SetFillColor(secondary);
                    graphics.SetStrokeColor(secondary);
                    state = context.Output.Save();
                    // Without AltOffset the secondary copy is drawn with no shift, unlike the
                    // primary copy's default (2, -2).
                    if ((this.AltOffsetAttribute != null))
                    {
                        context.Output.ConcatMatrix(new AffineMatrix(1, 0, 0, 1, this.AltOffsetAttribute.ResolveX(context), (- this.AltOffsetAttribute.ResolveY(context))));
                    }
                    shape.Draw(context);
                    context.Output.RestoreTo(state);
                    graphics.SetFillColor(primary);
                    graphics.SetStrokeColor(primary);
                    state = context.Output.Save();
                    if ((this.OffsetAttribute == null))
                    {
                        context.Output.ConcatMatrix(new AffineMatrix(1, 0, 0, 1, 2, -2));
                    }
                    else
                    {
                        context.Output.ConcatMatrix(new AffineMatrix(1, 0, 0, 1, this.OffsetAttribute.ResolveX(context), (- this.OffsetAttribute.ResolveY(context))));
                    }
                    shape.Draw(context);
                    context.Output.RestoreTo(state);
                    return true;
                }
                case 2:
                {
                    state = context.Output.Save();
                    graphics.SetFillColor(primary);
                    graphics.SetStrokeColor(primary);
                    AffineMatrix matrix = AffineMatrix.Identity;
                    BoundingRect bounds = context.TransformRect(context.Bounds);
                    // Matrix translation terms are scaled by the bounds size, so they act as
                    // fractions of width and height; an offset coordinate with a unit switches
                    // that axis to the fixed factor 12700.
                    double scaleX = bounds.Width;
                    double scaleY = bounds.Height;
                    if ((this.OffsetAttribute != null))
                    {
                        if ((((NumberAttribute)this.OffsetAttribute.X).Unit != default(AttributeKind)))
                        {
                            scaleX = 12700;
                        }
                        if ((((NumberAttribute)this.OffsetAttribute.Y).Unit != default(AttributeKind)))
                        {
                            scaleY = 12700;
                        }
                    }
                    if ((this.MatrixAttribute != null))
                    {
                        // Stored entries are read in the order 0, 2, 1, 3 for the linear part,
                        // with entries 4 and 5 scaled as translation.
                        matrix = new AffineMatrix(((NumberAttribute)this.MatrixAttribute[0]).Number, ((NumberAttribute)this.MatrixAttribute[2]).Number, ((NumberAttribute)this.MatrixAttribute[1]).Number, ((NumberAttribute)this.MatrixAttribute[3]).Number, (((NumberAttribute)this.MatrixAttribute[4]).Number * scaleX), (((NumberAttribute)this.MatrixAttribute[5]).Number * scaleY));
                    }
                    double centerX = ((bounds.Left + bounds.Right) / 2);
                    double centerY = ((bounds.Top + bounds.Bottom) / 2);
                    // Origin moves the anchor as a fraction of the size: bounds 0 to 100 wide with
                    // origin X -0.5 put centerX at 0, the left edge.
                    if ((this.OriginAttribute != null))
                    {
                        centerX = (centerX + (((NumberAttribute)this.OriginAttribute.X).Number * bounds.Width));
                        centerY = (centerY + (((NumberAttribute)this.OriginAttribute.Y).Number * bounds.Height));
                    }
                    Vector2D center = matrix.Transform(centerX, centerY);
                    // The translation is the anchor minus its image under the matrix; for a scale
                    // by 2 around anchor (50, 50) the image is (100, 100), giving (-50, -50).
                    matrix = new AffineMatrix(1, 0, 0, 1, (centerX - center.X), (centerY - center.Y)).Multiply(matrix);
                    if ((this.OffsetAttribute == null))
                    {
                        // Unlike the other types, Y is not negated here; the flip below works on
                        // the whole matrix instead.
                        matrix = new AffineMatrix(1, 0, 0, 1, 2, 2).Multiply(matrix);
                    }
                    else
                    {
                        matrix = new AffineMatrix(1, 0, 0, 1, this.OffsetAttribute.ResolveX(context), this.OffsetAttribute.ResolveY(context)).Multiply(matrix);
                    }
                    // The flip maps y to top + bottom - y, mirroring about the bounds' middle;
                    // wrapping the matrix between the flip and its inverse applies it in that
                    // mirrored frame.
                    AffineMatrix flip = new AffineMatrix(1, 0, 0, -1, 0, (bounds.Top + bounds.Bottom));
                    matrix = flip.Multiply(matrix.Multiply(flip.Invert()));
                    context.Output.ConcatMatrix(matrix);
                    shape.Draw(context);
                    context.Output.RestoreTo(state);
                    break;
                }
            }
            // Reached after Type 2 and for any Type other than 3, 0 or 2, which draws nothing.
            return true;
        }
        
        internal static Nullable<bool> ReadBool(DocumentElement2 element, int attribute)
        {
            if ((element == null))
            {
                return default(Nullable<bool>);
            }
            IdentifierAttribute identifier = element.Attributes.Get(attribute) as IdentifierAttribute;
            if ((identifier != null))
            {
                int value;
                // Identifier types below 2 read as false, 2 and above as true.
                if ((identifier.Type < 2))
                {
                    value = 0;
                }
                else
                {
                    value = 1;
                }
                return new Nullable<bool>((value != 0));
            }
            return default(Nullable<bool>);
        }
        
        internal static Nullable<int> ReadInt(DocumentElement2 element, int attribute)
        {
            if ((element == null))
            {
                return default(Nullable<int>);
            }
            IdentifierAttribute identifier = element.Attributes.Get(attribute) as IdentifierAttribute;
            if ((identifier == null))
            {
                return default(Nullable<int>);
            }
            // The identifier's type number is returned as the value.
            return new Nullable<int>(identifier.Type);
        }
        
        internal static Nullable<double> ReadDouble(DocumentElement2 element, int attribute)
        {
            if ((element == null))
            {
                return default(Nullable<double>);
            }
            LengthAttribute length = element.Attributes.Get(attribute) as LengthAttribute;
            if ((length != null))
            {
                double value = length.GetLength(AttributeKind.None, null, 1d);
                // NaN counts as not stated, so the field can still be inherited.
                if (!Double.IsNaN(value))
                {
                    return new Nullable<double>(value);
                }
            }
            return default(Nullable<double>);
        }
        
        internal static ColorValue ReadColor(DocumentElement2 element, int attribute)
        {
            if ((element == null))
            {
                return null;
            }
            // Returns null when the attribute isn't a ColorAttribute.
            ColorAttribute color = element.Attributes[attribute] as ColorAttribute;
            if ((color != null))
            {
                return color.Color;
            }
            return null;
        }
    }
}

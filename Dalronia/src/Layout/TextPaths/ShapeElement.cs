/*
 * Models a drawable shape in the text-path layout tree and resolves the symbolic lengths that
 * shape attributes refer to. Load runs once per element: it fixes Bounds from the position and
 * size pairs and fills the adjustment slots. It then loads stroke, geometry, fill, effects and the
 * text frame, in that order. ResolveLength answers each ShapeLengthAttribute kind from that loaded
 * state. PathShape adds a render sequence that loads, builds geometry through DrawGeometry, runs
 * the renderer's pipeline and reports progress once per shape. EllipseShape supplies that geometry
 * as a chord path plus its bounds.
 */
using System;
using System.Collections.Generic;
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Layout.TextPaths;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Publishing;
#pragma warning disable 1591

namespace Dalronia.Layout.TextPaths
{
    internal class ShapeElement : DocumentElement2
    {
        /// <summary>
        /// Set by LogOnce, so progress advances only once per element.
        /// </summary>
        private bool logged;
        /// <summary>
        /// Read only on the root shape found by FindRoot; each logged shape adds 1/GroupSize to the
        /// progress.
        /// </summary>
        internal int GroupSize;

        protected internal StrokeStyle Stroke;
        protected internal GradientFill Fill;
        protected internal ShadowStyle Effects;
        protected internal TextPathElement TextFrame;

        protected internal MultipleAttribute path;
        protected bool Loaded;

        /// <summary>
        /// Eight adjustment slots read by #n references; unset slots resolve as 0.
        /// </summary>
        protected internal double?[] Adjustments;

        /// <summary>
        /// Taken from the geometry child; XLimo and YLimo resolve to NaN while this is null.
        /// </summary>
        protected internal AttributePair Limits;
        /// <summary>
        /// Held in percent units; the keyword lengths multiply it by the percent-to-unit factor.
        /// </summary>
        protected internal BoundingRect Bounds;
        protected internal MultipleAttribute ExtraPath;

        public double PixelWidth;

        public double PixelHeight;
        private MultipleAttribute guides;
        /// <summary>
        /// Guide indices currently being resolved, used to cut reference cycles between guides.
        /// </summary>
        public Stack<int> GuardStack;

        public ShapeElement(ElementDefinition name, IXmlNode parent, Xml.ParseContext parseContext)
            : base(name, parent, parseContext)
        {
            Adjustments = new double?[8];
            PixelWidth = 100.0;
            PixelHeight = 100.0;

            guides = new MultipleAttribute();
            GuardStack = new Stack<int>();

            Fill = new GradientFill();
            Stroke = new StrokeStyle();
            Effects = new ShadowStyle();
        }
        /// <summary>
        /// Climbs while the parent is also a shape and returns the first shape whose parent is not
        /// one, i.e. the outermost of directly nested shapes; a non-null node yields at least
        /// itself.
        /// </summary>
        private static ShapeElement FindRoot(ShapeElement node)
        {
            IXmlNode parent = node;
            for (; parent != null && (!(parent is ShapeElement) || parent.Parent is ShapeElement); parent = parent.Parent)
            { }
            return parent as ShapeElement;
        }

        /// <summary>
        /// Runs only in renderer mode 0 and only on the first call; a root GroupSize of 4 adds 0.25
        /// per shape, and a size of 0 adds nothing.
        /// </summary>
        protected void LogOnce(ElementRenderer context)
        {
            if (context.Mode == 0 && !logged)
            {
                logged = true;

                int n = FindRoot(this).GroupSize;
                context.Log.AdvanceProgress(n == 0 ? 0.0 : 1.0 / n);
            }
        }

        public static DocumentElement2 Create(ElementDefinition name, IXmlNode parent, Xml.ParseContext parseContext)
        {
            return new ShapeElement(name, parent, parseContext);
        }

        /// <summary>
        /// Label and flag are not used; this builds the same element as Create.
        /// </summary>
        internal static ShapeElement CreateLabeled(ElementDefinition name, IXmlNode parent, Xml.ParseContext parseContext, string label, bool flag)
        {
            return new ShapeElement(name, parent, parseContext);
        }
        protected double GetRadius(LengthAttribute value, ElementRenderer context)
        {
            return value.GetLength(AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.R);
        }

        public virtual void Load(ElementRenderer context)
        {
            if (Loaded)
                return;

            AttributePair size = Attributes.Get(1115) as AttributePair;
            AttributePair point = Attributes.Get(1113) as AttributePair;

            // Point and size together span from point to point+size; a point alone gets a 1000 by
            // 1000 box; a size alone starts at 0,0; with neither, Bounds keeps its previous value.
            if (point != null)
            {
                if (size != null)
                    Bounds = new BoundingRect(point.ResolveX(context), point.ResolveY(context), point.ResolveX(context) + size.ResolveWidth(context), point.ResolveY(context) + size.ResolveHeight(context));
                else
                    Bounds = new BoundingRect(point.ResolveX(context), point.ResolveY(context), point.ResolveX(context) + 1000.0, point.ResolveY(context) + 1000.0);
            }
            else if (size != null)
                Bounds = new BoundingRect(0.0, 0.0, size.ResolveWidth(context), size.ResolveHeight(context));

            // Each value is resolved unitless on the R axis into its slot; more than eight values
            // overflow the array and throw.
            var args = Attributes.Get(61) as MultipleAttribute;
            if (args != null)
            {
                for (int i = 0; i < args.Children.Count; i++)
                    Adjustments[i] = args[i].GetLength(AttributeKind.None, context, Drawing.LengthConverter.ShapeAxis.R);
            }

            // Set before the sub-loads so a re-entrant Load returns at once; Bounds and
            // Adjustments are already in place for any lengths those loads resolve.
            Loaded = true;

            if (Stroke != null)
            {
                Stroke.Load(context, this);
            }

            LoadGeometry(context);

            if (Fill != null)
            {
                Fill.Load(context, this);
            }

            if (Effects != null)
            {
                Effects.Load(context, this);
            }

            // An already assigned text frame is kept; otherwise it is looked up among the
            // children.
            TextFrame = (TextFrame ?? FindChild(117446019) as TextPathElement);
            if (TextFrame != null)
                TextFrame.Load(context);
        }

        /// <summary>
        /// Takes limits, path and extra path from the geometry child when there is one; path falls
        /// back to the element's own attribute when the child is missing or has no path.
        /// </summary>
        protected virtual void LoadGeometry(ElementRenderer context)
        {
            var child = FindChild(117444484);
            if (child != null)
            {
                Limits = child.Attributes.Get(3041) as AttributePair;
                path = child.Attributes.Get(5854) as MultipleAttribute;
                ExtraPath = child.Attributes.Get(5470) as MultipleAttribute;
            }
            path = path ?? Attributes.Get(3972) as MultipleAttribute;
        }

        public virtual BoundingRect GetBounds(ElementRenderer context)
        {
            return Bounds;
        }


        public virtual void Draw(ElementRenderer context)
        {
        }

        public MultipleAttribute Guides
        {
            get { return guides; }
            set { guides = value; }
        }

        /// <summary>
        /// Returns the node itself or its nearest shape ancestor, or null when there is none.
        /// </summary>
        public static ShapeElement FindNearest(IXmlNode node)
        {
            ShapeElement shape = null;
            for (; node != null && (shape = node as ShapeElement) == null; node = node.Parent)
            { }
            return shape;
        }

        /// <summary>
        /// Turns a symbolic length into a number in unit; width and emusinch are the
        /// percent-to-unit and percent-to-Emu factors on the X axis, applied to the Bounds-based
        /// keywords.
        /// </summary>
        public double ResolveLength(ShapeLengthAttribute attribute, AttributeKind unit, IAttributeResolver context, object axis)
        {
            double width = context.Convert(AttributeKind.Percent, unit, Drawing.LengthConverter.ShapeAxis.X);
            double emusinch = context.Convert(AttributeKind.Percent, AttributeKind.Emu, Drawing.LengthConverter.ShapeAxis.X);

            switch (attribute.kind)
            {
                // Unset slots give 0; an index past the eighth slot throws.
                case ShapeLengthAttribute.IndexRef:
                    return (Adjustments[attribute.index].GetValueOrDefault() * context.Convert(AttributeKind.None, unit, axis));

                case ShapeLengthAttribute.GuideRef:
                    // A guide already on GuardStack means a cycle. If guide 0 is @1 and guide 1 is
                    // @0, resolving @0 pushes 0, then @1 pushes 1 and meets 0 again, giving NaN.
                    // Out-of-range guides also give NaN.
                    if (GuardStack.Contains(attribute.index) || Guides.Children.Count <= attribute.index)
                        return Double.NaN;
                    GuardStack.Push(attribute.index);
                    var result = Guides[attribute.index].GetLength(AttributeKind.None, context, axis)
                        * context.Convert(AttributeKind.None, unit, axis);
                    GuardStack.Pop();
                    return result;

                // Every Bounds keyword here uses the X-axis factor; with Left 10 and Width 40,
                // XCenter is (10 + 20) times that factor.
                case ShapeLengthAttribute.Width:
                    return Bounds.Width * width;
                case ShapeLengthAttribute.Height:
                    return Bounds.Height * width;
                case ShapeLengthAttribute.XCenter: // x-center
                    return (Bounds.Left + (0.5 * Bounds.Width)) * width;
                case ShapeLengthAttribute.YCenter: // y-center
                    return (Bounds.Bottom + (0.5 * Bounds.Height)) * width;

                case ShapeLengthAttribute.XLimo: // limo-x
                    return Limits == null ? Double.NaN : Limits.X.GetLength(unit, context, axis);
                case ShapeLengthAttribute.YLimo: // limo-y
                    return Limits == null ? Double.NaN : Limits.Y.GetLength(unit, context, axis);
                // The flags come back as 0 or 1 with no unit scaling.
                case ShapeLengthAttribute.HasStroke: // has stroke (0/1)
                    return (Stroke == null || !Stroke.IsVisible) ? 0 : 1;
                case ShapeLengthAttribute.HasFill: // has fill (0/1)
                    return (Fill == null || !Fill.IsVisible) ? 0 : 1;

                // Pixel
                case ShapeLengthAttribute.PixelLineWidth:
                    // Pixel keywords scale by the percent-to-pixel factor on the requested axis,
                    // not by the X-axis factor.
                    return Stroke.StrokeWeight * context.Convert(AttributeKind.Percent, AttributeKind.Pixel, axis);
                case ShapeLengthAttribute.PixelWidth:
                    return PixelWidth * context.Convert(AttributeKind.Percent, AttributeKind.Pixel, axis);
                case ShapeLengthAttribute.PixelHeight:
                    return PixelHeight * context.Convert(AttributeKind.Percent, AttributeKind.Pixel, axis);

                case ShapeLengthAttribute.EmuWidth:
                    return Bounds.Width * emusinch;
                case ShapeLengthAttribute.EmuHeight:
                    return Bounds.Height * emusinch;
                case ShapeLengthAttribute.EmuWidth2:
                    return ((Bounds.Width * emusinch) / 2.0);
                case ShapeLengthAttribute.EmuHeight2:
                    return ((Bounds.Height * emusinch) / 2.0);

                // Corner keywords use index 0 for x and 1 for y; any other index falls through to
                // NaN.
                case ShapeLengthAttribute.TopLeft:
                    // topleft
                    if (attribute.index == 0)
                        return Bounds.Left * width;
                    if (attribute.index == 1)
                        return Bounds.Bottom * width;
                    break;
                case ShapeLengthAttribute.BottomRight:
                    // bottomright
                    if (attribute.index == 0)
                        return (Bounds.Left + Bounds.Width) * width;
                    if (attribute.index == 1)
                        return (Bounds.Bottom + Bounds.Height) * width;
                    break;
                case ShapeLengthAttribute.Center:
                    // center
                    if (attribute.index == 0)
                        return (Bounds.Left + (0.5 * Bounds.Width)) * width;
                    if (attribute.index == 1)
                        return (Bounds.Bottom + (0.5 * Bounds.Height)) * width;
                    break;
            }

            // Reached for corner keywords with any other index.
            return Double.NaN;
        }
    }

    /// <summary>
    /// Its geometry is computed on each draw by DrawGeometry rather than read from a geometry
    /// child, which is why LoadGeometry is left empty.
    /// </summary>
    internal class PathShape : ShapeElement
    {
        public PathShape(ElementDefinition name, IXmlNode parent, Xml.ParseContext parseContext)
            : base(name, parent, parseContext)
        {
        }

        protected override void LoadGeometry(ElementRenderer context)
        {
        }

        /// <summary>
        /// Load must come before DrawGeometry, which relies on the loaded state; the renderer steps
        /// then run between Begin and End, and progress is logged last.
        /// </summary>
        public override void Draw(ElementRenderer context)
        {
            context.Begin(this);
            Load(context);

            DrawGeometry(context);

            context.ApplyTransformAttributes();
            context.ScaleToViewport();
            context.ApplyEffects();
            context.ApplyFillClip();
            context.ApplyStrokeClip();
            context.DrawPath();
            context.RenderContent();
            context.AddLinkAnnotations();
            context.RenderGroup();
            context.End(this);
            LogOnce(context);
        }

        /// <summary>
        /// Subclasses must override this; the base throws, so a PathShape without geometry can
        /// neither draw nor report bounds.
        /// </summary>
        protected virtual void DrawGeometry(ElementRenderer context)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Runs the same load and geometry steps as Draw without painting, and reads the bounds
        /// DrawGeometry left on the renderer before End.
        /// </summary>
        public override BoundingRect GetBounds(ElementRenderer context)
        {
            context.Begin(this);
            Load(context);
            DrawGeometry(context);
            BoundingRect result = context.Bounds;
            context.End(this);
            return result;
        }
    }
}

namespace Dalronia.Shapes.Presets
{
    /// <summary>
    /// LoadGeometry records origin and size and builds a chord path from them; DrawGeometry turns
    /// the same values into the renderer's bounds.
    /// </summary>
    internal class EllipseShape : PathShape
    {
        private AttributePair origin;
        private AttributePair size;

        public EllipseShape(ElementDefinition name, IXmlNode parent, Xml.ParseContext parseContext)
            : base(name, parent, parseContext)
        {
        }

        public static DocumentElement2 Create(ElementDefinition name, IXmlNode parent, Xml.ParseContext parseContext)
        {
            return new EllipseShape(name, parent, parseContext);
        }

        internal static EllipseShape CreateLabeled(ElementDefinition name, IXmlNode parent, Xml.ParseContext parseContext, string label, bool flag)
        {
            return new EllipseShape(name, parent, parseContext);
        }

        /// <summary>
        /// Each offset adds position and margin; 0.0 is passed to GetLength for the offsets and
        /// 55.0 for width and height.
        /// </summary>
        protected override void LoadGeometry(ElementRenderer context)
        {
            var arcPath = new PathBuilder<LengthAttribute>();
            double dx = context.GetLength(context.geometry.Left, 0.0) + context.GetLength(context.geometry.MarginLeft, 0.0);
            double dy = context.GetLength(context.geometry.Top, 0.0) + context.GetLength(context.geometry.MarginTop, 0.0);
            double w = context.GetLength(context.geometry.Width, 55.0);
            double h = context.GetLength(context.geometry.Height, 55.0);

            origin = new AttributePair(new NumberAttribute(dx, AttributeKind.Percent), new NumberAttribute(dy, AttributeKind.Percent));
            size = new AttributePair(new NumberAttribute(w, AttributeKind.Percent), new NumberAttribute(h, AttributeKind.Percent));

            // The centre is origin plus half the size and the radii are half the size: dx 10 and w
            // 40 give centre x 30 and radius 20. The angle attribute feeds both angle arguments,
            // with 0 and 90 degrees used when it is absent.
            arcPath.Chord(
                origin.X + 0.5 * size.X,
                origin.Y + 0.5 * size.Y,
                0.5 * size.X,
                0.5 * size.Y,
                (Attributes.Get(5091) as LengthAttribute) ?? new NumberAttribute(0, AttributeKind.Degree),
                (Attributes.Get(5091) as LengthAttribute) ?? new NumberAttribute(90, AttributeKind.Degree),
                true);

            // Replaces any earlier path with this single chord path, drawn without paint.
            path = new MultipleAttribute(new IAttributeValue[] { new VmlPathAttribute(arcPath, LineOptions.NoPaint) });
        }

        /// <summary>
        /// Depends on origin and size from LoadGeometry, which Load runs before this in both Draw
        /// and GetBounds.
        /// </summary>
        protected override void DrawGeometry(ElementRenderer context)
        {
            double x = origin.X.GetLength(Dalronia.Xml.Attributes.AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.R);
            double y = origin.Y.GetLength(AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.R);
            var rect = new BoundingRect(x, y, x + size.X.GetLength(AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.R), y + size.Y.GetLength(AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.R));
            context.SetBounds(rect.Left, rect.Bottom, rect.Width, rect.Height);
        }
    }
}
#pragma warning restore 1591

/*
 * Shape element that works out its own bounding rectangle from a position pair and a size pair
 * when loaded, then measures or draws itself through the renderer. GetBounds and Draw each open
 * the renderer with Begin, call Load, and close with End, so Load runs inside the renderer's
 * context for this element.
 */
namespace Dalronia.Layout.TextPaths
{
    using Dalronia.Documents.Formatting.Attributes;
    using Dalronia.Publisher;
    using Dalronia.Publishing;
    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;
    
    
    internal class BoundedShape : ShapeElement
    {
        
        public BoundedShape(ElementDefinition name, IXmlNode node, ParseContext parseContext)
            : 
                base(name, node, parseContext)
        {
        }
        
        public static DocumentElement2 Create(ElementDefinition name, IXmlNode node, ParseContext parseContext)
        {
            return new BoundedShape(name, node, parseContext);
        }
        
        internal static BoundedShape CreateLabeled(ElementDefinition name, IXmlNode node, ParseContext parseContext, string label, bool flag)
        {
            return new BoundedShape(name, node, parseContext);
        }
        
        public override void Load(ElementRenderer context)
        {
            // A second Load call keeps the bounds set earlier.
            if (this.Loaded)
            {
                return;
            }
            // Either pair may be missing; the cases below decide the rectangle, and with neither
            // pair present Bounds is left untouched.
            AttributePair size = this.Attributes.Get(1115) as AttributePair;
            AttributePair position = this.Attributes.Get(1113) as AttributePair;
            if ((position != null))
            {
                if ((size != null))
                {
                    double left = position.ResolveX(context);
                    double top = position.ResolveY(context);
                    // Right and bottom are edges, not extents: position (10, 20) with size (30,
                    // 40) gives (10, 20, 40, 60).
                    this.Bounds = new BoundingRect(left, top, (left + size.ResolveWidth(context)), (top + size.ResolveHeight(context)));
                    return;
                }
                double x = position.ResolveX(context);
                double y = position.ResolveY(context);
                // Without a size a fixed 1000 extent is used, so position (5, 5) gives (5, 5,
                // 1005, 1005).
                this.Bounds = new BoundingRect(x, y, (x + 1000), (y + 1000));
                return;
            }
            if ((size != null))
            {
                // Size alone anchors the rectangle at the origin.
                this.Bounds = new BoundingRect(0, 0, size.ResolveWidth(context), size.ResolveHeight(context));
            }
        }

        public override BoundingRect GetBounds(ElementRenderer context)
        {
            context.Begin(this);
            this.Load(context);
            // Load runs before UpdateBounds here, and the rectangle is read from the renderer
            // before End closes this element.
            context.UpdateBounds();
            BoundingRect bounds = context.Bounds;
            context.End(this);
            return bounds;
        }

        public override void Draw(ElementRenderer context)
        {
            context.Begin(this);
            // Here bounds are updated before Load, then transform attributes and viewport scaling
            // are applied ahead of drawing the children.
            context.UpdateBounds();
            this.Load(context);
            context.ApplyTransformAttributes();
            context.ScaleToViewport();
            context.ProcessChildren();
            context.End(this);
            this.LogOnce(context);
        }
    }
}

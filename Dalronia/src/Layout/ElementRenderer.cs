/*
 * Turns one package part's XML into drawing calls. Initialize finds the root node and the shape
 * tree and builds a GroupShape from them. Render paints the background found under the root over
 * the slide size, either as an embedded image or as a solid or gradient colour, and then draws the
 * shapes. The resolve and gradient helpers serve that background, resolving colours against the
 * master page's named colours. Initialize must run before Render.
 */
using System;
using System.Collections.Generic;
using Dalronia.Packaging;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;

using Dalronia.IO;
using Dalronia.Collections;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Logs;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing;
using Dalronia.Diagrams.Import;
using Dalronia.Layout.Formatting;

namespace Dalronia.Layout
{
    class ElementRenderer
    {
        internal Dalronia.Publishing.DocumentElement2 RootNode;
        private PackagePart part;
        private GroupShape renderer;
        private PresentationReader context;

        public ElementRenderer(PackagePart part, PresentationReader context) 
        {
            this.part = part;
            this.context = context;
        }

        internal void Initialize(Stack<TransformState> transforms, ChainedDictionary<ShapeIdentity, ShapeBase> shapes, ChainedDictionary<ShapeIdentity, ShapeBase> masterShapes)
        {          
            // Uses child 536872098 as the root when it exists; otherwise the part's whole XML
            // content is the root.
            RootNode = (part.XmlContent as Dalronia.Publishing.DocumentElement2).FindChild(536872098);
            RootNode = RootNode ?? (part.XmlContent as Dalronia.Publishing.DocumentElement2);
            Dalronia.Publishing.DocumentElement2 shapeTree = RootNode.FindChild(536875979);
            if (shapeTree == null)
            {
                // The scan has no break, so when several children have code 5067 the last one
                // becomes the shape tree.
                foreach (IXmlNode child in RootNode.Children3)
                {
                    if (child.Name.LocalName.Code == 5067)
                        shapeTree = child as Dalronia.Publishing.DocumentElement2;
                }
            }
            ShapeHelper.FixPresentationNamespace(shapeTree);
            renderer = new GroupShape(shapeTree, this, transforms, shapes, masterShapes);
        }


        public GroupShape Renderer
        {
            get { return renderer; }
        }
        public PackagePart Source { 
            get { return part;}
        }
        public PresentationReader Context { 
            get { return context;}
        }
        
        public void Render(IOutputContext output, BoundingRect bounds, int pageIndex, bool drawShapes)
        {
            var maskCollection = RootNode.FindChild(536871353);
            if (maskCollection != null)
            {
                var maskItem = maskCollection.FindChild(536871361);
                if (maskItem != null)
                {
                    // Saving here and restoring after the fill keeps the fill colour and path from
                    // leaking into the shape drawing that follows.
                    int state = output.Dest.Save();
                    InputSource image = ResolveImage(maskItem);
                    if (image != null)
                    {
                            // The image is loaded as a document, and its first page is appended
                            // into the slide size.
                            var png = output.Resources.Resources.LoadDocument(image, output.Log, (BoundingRect)null);
                            output.Dest.AppendContext(png.Pages[0].Dest, Context.SlideSize);
                    }
                    else
                    {
                        // With no image, a solid colour from this child comes first. ApplyGradient
                        // may then replace it with a gradient, or clear it for a zero-size slide
                        // or a missing stop list. A null colour paints nothing.
                        var gradient = maskItem.FindChild(620761939);
                        ColorValue _color = null;
                        if (gradient != null)
                        {
                            _color = ResolveColor(gradient);
                        }
                        ApplyGradient(ref _color, maskItem, Context.SlideSize);
                        if (_color != null)
                        {
                            output.Dest.SetFillColor(_color);
                            output.Dest.Rect(Context.SlideSize);
                            output.Dest.FillPath();
                        }
                    }
                    output.Dest.RestoreTo(state);
                }
            }
            if (drawShapes)
                renderer.Draw(output, pageIndex);
        }

        /// <summary>
        /// Tries child 620762067, then 620761607, then 620761600, and resolves the first one found
        /// against the master's named colours. Attribute 2627 reading "0" or "1000" gives null even
        /// when a colour exists.
        /// </summary>
        internal ColorValue ResolveColor(Dalronia.Publishing.DocumentElement2 fillNode)
        {
            if (fillNode == null)
                return null;

            Dalronia.Publishing.DocumentElement2 color = fillNode.FindChild(620762067);
            
            if (color == null)
                color = fillNode.FindChild(620761607);
            
            if (color == null)
                color = fillNode.FindChild(620761600);

            if (fillNode.Attributes[2627] != null)
                if (fillNode.Attributes[2627].ToString() == "0" || fillNode.Attributes[2627].ToString() == "1000")
                    return null;

            if (color != null)
                return WordContentFormatter.ResolveColorWithPalette(color, Context.Master.NamedColors);
            
            return null;
        }

        /// <summary>
        /// Builds a gradient colour over bounds from fillNode, which is either the gradient element
        /// itself (local-name hash 2351) or its parent. If no gradient element exists, it returns
        /// with color untouched.
        /// </summary>
        internal void ApplyGradient(ref ColorValue color, Dalronia.Publishing.DocumentElement2 fillNode, BoundingRect bounds) 
        {                     
            if (bounds.Height == 0 || bounds.Width == 0)
            {
                Context.log.Warning(APLogWarningType.Unknown, "No gradient bbox", this);
                color = null;
                return;
            }
            Dalronia.Publishing.DocumentElement2 gradientFill = fillNode.Name.LocalNameHash == 2351 ? fillNode : fillNode.FindChild(620759343);         
            if (gradientFill == null)
                return;
            Dalronia.Publishing.DocumentElement2 stopList = gradientFill.FindChild(620759404);
            Dalronia.Publishing.DocumentElement2 linear = gradientFill.FindChild(620760036);
            double angle = 0;
            if (linear != null)
                angle = -((NumberAttribute)linear.Attributes[173]).Number * Math.PI / (60000 * 180/*degrees*/);
            // Gradient space spans ±0.7, roughly 1/√2, so a unit landanor fits the box; y is
            // flipped to match page coordinates.
            var gradN2G = AffineMatrix.CreateRectMapping(new BoundingRect(-0.7, -0.7, 0.7, 0.7), bounds);
            var coordsTransform = gradN2G.Multiply(new AffineMatrix(1, 0, 0, -1, bounds.Width, 0));
            var rotate = AffineMatrix.CreateRotation(-angle, 0, 0);
            coordsTransform = coordsTransform.Multiply(rotate);
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            // Scales the end points so the gradient line reaches the corners of the rotated box.
            // At angle 0 the factor is 1/√2 ≈ 0.707; at 45 degrees it is 1.
            double ormCorrBBox = (Math.Abs(cos) + Math.Abs(sin)) / Math.Sqrt(2);
            // Start and end lie a quarter turn either side of angle and are then un-rotated. At
            // angle 0 they are (0, -0.707) and (0, 0.707), spanning the ±0.7 square vertically.
            var startPoint = rotate.Invert().Transform(new Vector2D(ormCorrBBox * Math.Cos(-Math.PI / 2 + angle), ormCorrBBox * Math.Sin(-Math.PI / 2 + angle)));
            var endPoint = rotate.Invert().Transform(new Vector2D(ormCorrBBox * Math.Cos(Math.PI / 2 + angle), ormCorrBBox * Math.Sin(Math.PI / 2 + angle)));
            GradientPoint start = new GradientPoint(startPoint);
            GradientPoint end = new GradientPoint(endPoint);
            
            
            List<ColorStop> stops = new List<ColorStop>();
            if (stopList == null)
            {
                Context.log.Warning(APLogWarningType.Unknown, "No stops in gradient", this);
                color = null;
                return;
            }
            foreach (Dalronia.Publishing.DocumentElement2 stop in stopList.Children3)
            {
                // Offsets are stored in 100000ths, so 50000 becomes 0.5. Each stop passes the same
                // resolved colour for both of its colour arguments.
                double offs = ((NumberAttribute)stop.Attributes[4085]).Number / 100000.0f;
                var stopColor = ResolveColor(stop);
                stops.Add(new ColorStop(offs, stopColor, stopColor));
            }
            // Reflect spread mirrors the colour ramp beyond the start and end points instead of
            // clamping it.
            GradientColorSpace grad = new GradientColorSpace(start, end, GradientColor.SpreadMode.Reflect, stops, coordsTransform);
            GradientColor br = new GradientColor(grad, 1);
            color = br.Apply((IQuadrilateral)bounds, KeepColor);
        }


        static ColorValue KeepColor(ColorValue color) 
        {
            return color;
        }

        /// <summary>
        /// Finds the fill under child 536871406, or else 620757486, and reads a relationship id
        /// from its child 620757485. It follows that relationship to a target part and returns null
        /// when there is no fill or no target part.
        /// </summary>
        internal InputSource ResolveImage(Dalronia.Publishing.DocumentElement2 node)
        {
            Dalronia.Publishing.DocumentElement2 fill = node.FindChild(536871406);
            if (fill == null) fill = node.FindChild(620757486);
            if (fill == null)
                return null;
            Dalronia.Publishing.DocumentElement2 imageRef = fill.FindChild(620757485);
            String imageId = imageRef.Attributes[285214448].ToString();
            PackageRelationship relationship = Source.Relationships[imageId];
            PackagePart target = relationship.GetTargetPart();
            if (target == null)
            {
                Context.log.Warning(APLogWarningType.Unknown, "Wrong image link", this);
                return null;
            }
            return InputSource.Create(target.Content, relationship.Target, target.Type.MediaType, Context.Source, relationship.Target, true, Context.Source.Owner);
        }
    }
}

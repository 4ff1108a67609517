/*
 * Renders an SVG element tree into a graphics context, and uses the same geometry callbacks to
 * measure bounding boxes, build clip paths and capture measured paths. Elements call Begin before
 * their own work and End after it. Begin pushes a RenderState holding the element, viewport,
 * accumulated matrix and saved layer index; End pops it and restores any graphics state saved
 * while it was current. The mode field decides what the overridden path callbacks do with each
 * point: BBox, ClipBuild and PathCapture transform points through the state's matrix into bounds,
 * clipPath or capturedPath, while Normal mode draws through the output. Patterns and masks render
 * into separate forms by swapping the output field for a while, and lengths resolve through the
 * LengthConverter base using point factors and percentage bases from the current viewport.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dalronia.Drawing;
using Dalronia.Xml.SVG.Paths;
using Dalronia.Xml.Dom.Shapes;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Logs;
using Dalronia.Publisher.Output;
using Dalronia.Text;
using Dalronia.Xml.Svg.Elements;
using Dalronia.Xml.Svg.Attributes;
using Dalronia.Xml.Attributes;
using Dalronia.Drawing.Colors;
using Dalronia.Collections;
using Dalronia.Drawing.Links;
using Dalronia.Xml.Css.Attributes2;

namespace Dalronia.Xml.Svg
{
    class SvgRenderer : LengthConverter
    {
        /// <summary>
        /// Saved states of the enclosing elements. Begin pushes the previous current state and End
        /// pops it, so the two calls must be balanced. The top entry is the parent's state, which
        /// ComputeViewBox, ApplyMatrix and MeasureContentBounds(true) read.
        /// </summary>
        readonly Stack<RenderState> stateStack;
        /// <summary>
        /// State of the element being processed. It starts as a root state with no element, the
        /// constructor's viewport and the identity matrix.
        /// </summary>
        RenderState current;
        /// <summary>
        /// Collects points during a BBox pass. MeasureContentBounds sets it to an inverted
        /// rectangle before rendering and back to null afterwards, so it is only usable inside that
        /// pass.
        /// </summary>
        BoundingRect bounds;

        /// <summary>
        /// Target of ClipBuild mode. ApplyClipPath creates it, the path callbacks append
        /// matrix-transformed points to it, and it is set back to null once the clip has been
        /// applied.
        /// </summary>
        Dalronia.Drawing.Graphics.PathBuilder<double> clipPath;
        /// <summary>
        /// Receives lines and cubics in PathCapture mode. CollectPath replaces it on every call and
        /// returns it.
        /// </summary>
        MeasuredPath capturedPath;
        SvgInputSettings svgSettings;
        /// <summary>
        /// Set while a pattern or mask renders its children in objectBoundingBox content units, so
        /// that ApplyStroke can rescale stroke widths. The method that set it clears it again after
        /// RenderChildren.
        /// </summary>
        bool objectBoundingBoxUnits;
        /// <summary>
        /// Chooses what the geometry callbacks do. Every method shown here that switches it saves
        /// the previous value and restores it after its rendering step.
        /// </summary>
        RenderMode mode;
        /// <summary>
        /// Drawing target. CreatePattern and ApplyMask replace it with a new form while content
        /// renders, then put back the context they saved.
        /// </summary>
        Dalronia.Publisher.Output.GraphicsContext output;

        InputDocument input;

        Log log;
        Dalronia.IO.UriResolver resolver;
        Dalronia.IO.InputSource source;
        /// <summary>
        /// Advanced for each non-data image and each ICC profile source created, so each gets a
        /// distinct source id suffix.
        /// </summary>
        int imageCounter;

        public readonly SvgSchema attributeNames;

        /// <summary>
        /// Maps user coordinates into output coordinates. It is also the initial value of the
        /// inherited mapper, which RenderWithPaint and ApplyMarkers swap out temporarily.
        /// </summary>
        protected MatrixMapper userSpace;
        /// <summary>
        /// Identity mapping used in BBox mode, so points reach the bounds accumulator untouched and
        /// only current.Matrix is applied to them.
        /// </summary>
        protected IValueMapper<double, double> identitySpace;

        /// <summary>
        /// Maps a colour-profile name to a profile URI. ResolvePaint looks up the names of
        /// icc-color values here.
        /// </summary>
        public Dictionary<string, string> colorSpaceNames = new Dictionary<string, string>();
        /// <summary>
        /// Cache of loaded ICC profiles keyed by URI, so each profile is opened once. A load that
        /// fails with WebException is not cached, so the next use of that URI tries again.
        /// </summary>
        private Dictionary<string, ICCBased> iccProfiles = new Dictionary<string, ICCBased>();

        /// <summary>
        /// Stores the collaborators, sets up a root state over the given viewport, and builds the
        /// unit tables used by the length conversions.
        /// </summary>
        public SvgRenderer(Publisher.Output.GraphicsContext output, BoundingRect viewport, Log log, Dalronia.IO.UriResolver resolver, Dalronia.IO.InputSource source, int imageCounter, SvgSchema attributeNames)
        {
            this.output = output;
            this.log = log;
            this.resolver = resolver;
            this.source = source;
            this.imageCounter = imageCounter;
            this.attributeNames = attributeNames;

            // The inherited mapper and userSpace start as the same MatrixMapper instance, so
            // UpdateFlipHeight, which tests mapper, reaches userSpace unless something has swapped
            // the mapper.
            this.mapper = this.userSpace = new MatrixMapper();
            identitySpace = Identity.Instance;
            stateStack = new Stack<RenderState>();
            // A state whose Element is null marks the root. ComputeViewBox tests the parent state
            // for that to recognise the outermost element.
            current = new RenderState(null, viewport, AffineMatrix.Identity);
            svgSettings = (SvgInputSettings)output.Document.Configuration[Dalronia.Configuration.SettingsSection.SvgInputSettings];

            // Points per pixel: 72 divided by the configured pixels per inch, so at 96 pixels per
            // inch one pixel is 0.75 pt. Unitless lengths are given the same factor as pixels.
            double kpx = 72 / ((Dalronia.Publisher.Configuration.GeneralInputSettings)output.Document.Configuration[Dalronia.Configuration.SettingsSection.GeneralInputSettings]).PixelsPerInch;

            // Length factors into points: 72/25.4 per millimetre, 72/2.54 per centimetre, 72 per
            // inch and 12 per pica. Percent maps to 1 because percentages are scaled separately by
            // GetPercentFactor.
            unitFactors = new Dictionary<AttributeKind, double>();
            unitFactors.Add(AttributeKind.Millimeter, 2.834645669291339);
            unitFactors.Add(AttributeKind.Centimeter, 28.346456692913385);
            unitFactors.Add(AttributeKind.Percent, 1);
            unitFactors.Add(AttributeKind.None, kpx);
            unitFactors.Add(AttributeKind.Pixel, kpx);
            unitFactors.Add(AttributeKind.Inch, 72);
            unitFactors.Add(AttributeKind.Pica, 12);

            // Angle factors into radians. A bare number gets the degree factor, so 90 and 100
            // gradians both come to pi/2.
            baseFactors = new Dictionary<AttributeKind, double>();
            baseFactors.Add(AttributeKind.Degree, System.Math.PI / 180);
            baseFactors.Add(AttributeKind.None, System.Math.PI / 180);
            baseFactors.Add(AttributeKind.Radian, 1);
            baseFactors.Add(AttributeKind.Gradian, System.Math.PI / 200);
        }

        public int ID { get; set; }

        public InputDocument Input
        {
            get { return input; }
            set { input = value; }
        }

        public GraphicsContext Output
        {
            get { return output; }
        }

        public Log Log
        {
            get { return log; }
        }

        public Dalronia.IO.UriResolver IOContext
        {
            get { return resolver; }
        }

        public Dalronia.IO.InputSource Source
        {
            get { return source; }
        }

        public int ImageCounter
        {
            get { return imageCounter; }
        }

        public BoundingRect CurrentViewport
        {
            get { return current.Viewport; }
        }

        public RenderMode CurrentRenderMode
        {
            get { return mode; }
        }

        public ElementNode CurrentElement
        {
            get { return current.Element; }
        }

        /// <summary>
        /// The new state inherits the current viewport and matrix and starts with LayerIndex -1,
        /// meaning nothing is saved yet. In Normal mode a GraphicElement also gets the enclosing
        /// element as its Owner.
        /// </summary>
        public void Begin(ElementNode element)
        {
            RenderState state = new RenderState(element, current != null ? current.Viewport : null, current != null ? current.Matrix : AffineMatrix.Identity);
            if (element is GraphicElement && mode == RenderMode.Normal)
                element.Owner = current.Element;
            stateStack.Push(current);
            current = state;
        }

        /// <summary>
        /// If anything saved the graphics state while this element was current, restoring to that
        /// index undoes its matrix, clip and mask changes before the parent's state returns. The
        /// element argument is not compared with the state being popped.
        /// </summary>
        public void End(ElementNode element)
        {
            if (current.LayerIndex != -1)
                output.RestoreTo(current.LayerIndex);
            current = stateStack.Pop();
        }

        /// <summary>
        /// Reads the current element's position and size, using 0 for x and y when the parent state
        /// is the root. Only the first rectangle computed becomes the output's BBox; later calls
        /// leave it unchanged.
        /// </summary>
        public BoundingRect ComputeViewBox()
        {
            double x = stateStack.Peek().Element == null ? 0 : GetXValue(attributeNames.X);
            double y = stateStack.Peek().Element == null ? 0 : GetHeightValue(attributeNames.Y);
            double width = GetWidthValue(attributeNames.Width);
            double height = stateStack.Peek().Element == null ? GetYValue(attributeNames.Height) : GetHeightValue(attributeNames.Height);
            BoundingRect viewBox = new BoundingRect(x, y, x + width, y + height);
            if (output.BBox == null)
                output.BBox = viewBox;
            return viewBox;
        }

        /// <summary>
        /// Returns null when there is no viewBox. Otherwise the third and fourth values are added
        /// to the first two as width and height, so "10 20 100 50" gives the rectangle from (10,20)
        /// to (110,70).
        /// </summary>
        public BoundingRect ReadViewBox()
        {
            ListAttribute viewBox = (ListAttribute)this[attributeNames.ViewBox];
            if (viewBox == null)
                return null;
            double min_x = GetLengthX(viewBox.Children[0]);
            double min_y = GetLengthY(viewBox.Children[1]);
            double max_x = GetLengthX(viewBox.Children[2]);
            double max_y = GetLengthY(viewBox.Children[3]);
            return new BoundingRect(min_x, min_y, min_x + max_x, min_y + max_y);
        }

        /// <summary>
        /// Walks up from the current element to the RootElement and looks up the reference text in
        /// its definitions. The result is null when the value's Type is 1, when no root is found,
        /// when the Type is neither -2 nor -7, or when the name is not defined.
        /// </summary>
        public ElementNode ResolveReference(IAttributeValue reference)
        {
            if (reference.Type == 1)
                return null;
            IXmlNode node = current.Element;
            while (node != null && !(node is RootElement))
                node = node.Parent;
            ElementNode found = null;
            if (node != null)
                if (reference.Type == -2 || reference.Type == -7)
                    ((RootElement)node).definitions.TryGetValue(reference.ToString(), out found);
            return found;
        }

        /// <summary>
        /// Sets up a new coordinate system for the current element. The viewBox, or else the
        /// viewport size at origin 0,0, becomes the viewport for percentages, and the
        /// viewBox-to-viewport matrix is applied last.
        /// </summary>
        public void EnterViewport(BoundingRect viewport)
        {
            double x;
            double y;
            double width;
            double height;
            ListAttribute viewBox = (ListAttribute)this[attributeNames.ViewBox];
            if (viewBox == null)
            {
                x = y = 0;
                width = viewport.Width;
                height = viewport.Height;
            }
            else
            {
                x = GetLengthX(viewBox.Children[0]);
                y = GetLengthY(viewBox.Children[1]);
                width = GetLengthX(viewBox.Children[2]);
                height = GetLengthY(viewBox.Children[3]);
            }
            AffineMatrix viewBoxMatrix = ComputeViewBoxTransform(viewport, x, y, width, height);
            current.Viewport = new BoundingRect(x, y, x + width, y + height);
            // Only nested viewports, with more than one saved state, save the graphics state once
            // and clip to the viewport rectangle mapped through userSpace; the outermost viewport
            // gets no clip here.
            if (stateStack.Count > 1)
            {
                if (current.LayerIndex == -1)
                    current.LayerIndex = output.Save();
                Dalronia.Drawing.Graphics.PathBuilder<double> clip = new Dalronia.Drawing.Graphics.PathBuilder<double>();
                clip.Rect(viewport.Left, viewport.Bottom, viewport.Right, viewport.Top);

                Dalronia.Drawing.Graphics.PathBuilder<double> mappedClip = new Dalronia.Drawing.Graphics.PathBuilder<double>();
                clip.Transfer<double>(mappedClip, userSpace);
                output.IntersectClip(mappedClip);
            }
            // The flip height is refreshed from the output box before the viewBox matrix is
            // applied.
            UpdateFlipHeight();

            ApplyMatrix(viewBoxMatrix);
        }

        /// <summary>
        /// Builds the matrix that maps a viewBox rectangle onto a viewport. When the second
        /// preserveAspectRatio value has Type 1, x and y scale independently: a viewBox 100 wide in
        /// a viewport 200 wide gives x scale 2, with x moved to viewport.Left. Otherwise one
        /// uniform scale is used. It is the smaller ratio when the third value has Type 11 and the
        /// larger one otherwise, so a 200 by 100 viewport over a 100 by 100 viewBox gives 1 or 2.
        /// </summary>
        private AffineMatrix ComputeViewBoxTransform(BoundingRect viewport, double x, double y, double width, double height)
        {
            AffineMatrix result = null;
            ListAttribute aspect = (ListAttribute)this[attributeNames.PreserveAspectRatio];
            // The switch has no case for Type 1, so this independent-scale matrix is what gets
            // returned for it.
            if (aspect.Children[1].Type == 1)
                result = new AffineMatrix(viewport.Width / width, 0, 0, viewport.Height / height, viewport.Left - x * viewport.Width / width, viewport.Bottom - y * viewport.Height / height);

            double scale;
            if (aspect.Children[2].Type == 11)
                scale = System.Math.Min(viewport.Width / width, viewport.Height / height);
            else
                scale = System.Math.Max(viewport.Width / width, viewport.Height / height);
            // Cases 2, 5 and 8 put the viewBox's x at viewport.Left, cases 3, 6 and 9 centre it,
            // and cases 4, 7 and 10 put its right edge at viewport.Right. In y, cases 2 to 4 put y
            // at viewport.Bottom, 5 to 7 centre it, and 8 to 10 put y plus height at viewport.Top.
            // For example, case 6 with scale 1, a viewport from 0 to 200 and a viewBox from 0 to
            // 100 gives an x offset of 100 - 50 = 50, which centres the content.
            switch (aspect.Children[1].Type)
            {
                case 10:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Right - scale * (x + width), viewport.Top - scale * (y + height));
                    break;
                case 7:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Right - scale * (x + width), viewport.Bottom + viewport.Height / 2 - scale * (y + height / 2));
                    break;
                case 4:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Right - scale * (x + width), viewport.Bottom - scale * y);
                    break;
                case 9:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Left + viewport.Width / 2 - scale * (x + width / 2), viewport.Top - scale * (y + height));
                    break;
                case 6:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Left + viewport.Width / 2 - scale * (x + width / 2), viewport.Bottom + viewport.Height / 2 - scale * (y + height / 2));
                    break;
                case 3:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Left + viewport.Width / 2 - scale * (x + width / 2), viewport.Bottom - scale * y);
                    break;
                case 8:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Left - scale * x, viewport.Top - scale * (y + height));
                    break;
                case 5:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Left - scale * x, viewport.Bottom + viewport.Height / 2 - scale * (y + height / 2));
                    break;
                case 2:
                    result = new AffineMatrix(scale, 0, 0, scale, viewport.Left - scale * x, viewport.Bottom - scale * y);
                    break;
            }
            return result;
        }

        /// <summary>
        /// Places an image. When the caller passes null, the image is loaded through the document's
        /// resources and handed back through the ref parameter so the caller can reuse it. The
        /// first page is then scaled into the x, y, width, height box according to
        /// preserveAspectRatio and clipped to that box.
        /// </summary>
        public void RenderImage(ref Dalronia.Publisher.Input.InputDocument image)
        {
            // An href whose value has Type 1 draws nothing.
            if (this[attributeNames.Href].Type == 1)
                return;
            string href = this[attributeNames.Href].ToString();

            if (image == null)
            {
                Dalronia.IO.InputSource imageSource;
                try
                {
                    // A data URI gets a source id built from the element's line and column. Any
                    // other reference uses the image counter, which is then advanced.
                    if (href.StartsWith("data:"))
                        imageSource = Dalronia.IO.InputSource.Create(href, null, source, string.Format("{0}#{1},{2}", source.SourceId, current.Element.LineNumber, current.Element.LinePosition), resolver);
                    else
                        imageSource = Dalronia.IO.InputSource.Create(href, null, source, string.Format("{0}#{1}", source.SourceId, imageCounter++), resolver);
                }
                catch
                {
                    // A source that fails to open only logs a warning; the null source still goes
                    // on to LoadDocument.
                    imageSource = null;
                    log.Warning(APLogWarningType.ImageNotFound, string.Format("Can not open image file {0}.", href), current.Element);
                }
                try
                {
                    image = output.Document.Resources.LoadDocument(imageSource, log, null);
                }
                catch
                {
                    // When loading fails, LoadDocument is called again with a null source and that
                    // result is used, so image is not left null by this path.
                    log.Warning(APLogWarningType.ImageNotFound, string.Format("Can not open image file {0} - Invalid or Unsupported image format.", href), current.Element);
                    image = output.Document.Resources.LoadDocument(null, log, null);
                }
                if (image.PagesLoaded && !svgSettings.PrintNotFound)
                    return;
            }

            double x = GetLengthX(this[attributeNames.X]);
            double y = GetLengthY(this[attributeNames.Y]);
            double width = GetLengthX(this[attributeNames.Width]);
            double height = GetLengthY(this[attributeNames.Height]);

            BoundingRect imageBox = image.Pages[0].BBox;
            // A missing width or height arrives as NaN and falls back to the page's own size. An
            // image 300 by 200 with only width 150 is therefore placed in a box 150 wide and 200
            // high, and the aspect ratio rules then fit it inside.
            if (double.IsNaN(width))
                width = imageBox.Width;
            if (double.IsNaN(height))
                height = imageBox.Height;

            BoundingRect placement = new BoundingRect(x, y, x + width, y + height);
            // The element's transform is applied before the BBox check, so in a measuring pass the
            // placement rectangle goes through the element's matrix.
            ApplyTransform();
            if (mode == RenderMode.BBox)
            {
                ((IGeometryWriter<double>)this).Rect(x, y, x + width, y + height);
                return;
            }

            LineOptions paint = LineOptions.NoPaint;
            ApplyFill(ref paint);
            ApplyClipPath();
            ApplyMask();
            AffineMatrix imageMatrix = ComputeViewBoxTransform(placement, imageBox.Left, imageBox.Bottom, imageBox.Width, imageBox.Height);
            // Saving once per element lets End remove the clip, the image matrix and the mask
            // together.
            if (current.LayerIndex == -1)
                current.LayerIndex = output.Save();

            Dalronia.Drawing.Graphics.PathBuilder<double> clip = new Dalronia.Drawing.Graphics.PathBuilder<double>();
            // The clip rectangle is mapped into output coordinates before the image matrix is
            // applied, so it follows the element's transform but not the image scaling.
            placement = userSpace.TransformPoint(placement);
            clip.Rect(placement.Left, placement.Bottom, placement.Right, placement.Top);
            output.IntersectClip(clip);
            ApplyMatrix(imageMatrix);
            imageBox = userSpace.TransformPoint(imageBox);
            // Opacity is the product of opacity and fill-opacity, each defaulting to 1, so 0.5 and
            // 0.8 give 0.4. For any value other than 1, a form filled with grey at that level
            // becomes the graphics state's mask before the page is drawn.
            double opacity = GetNumber(attributeNames.Opacity, 1) * GetNumber(attributeNames.FillOpacity, 1);
            if (opacity != 1)
            {
                Dalronia.Publisher.Output.GraphicsContext maskForm = output.Document.Forms.Add(imageBox);
                Dalronia.Drawing.Colors.ColorValue colors = new ColorValue(SRgbColorSpace.Instance, new double[] { opacity, opacity, opacity });
                maskForm.SetFillColor(colors);
                maskForm.Rect(imageBox);
                maskForm.PaintPath(LineOptions.FillFlag);
                maskForm.Tolerance = opacity;
                output.GraphicsState.Mask = maskForm;
            }
            output.AppendContext(image.Pages[0].Dest, imageBox);
        }

        /// <summary>
        /// Does nothing outside Normal mode. It finds the nearest TextElement ancestor and, if that
        /// element has a Link, adds a link area over the current element's bounds. The search stops
        /// at the first TextElement whether or not it carries a link.
        /// </summary>
        public void AddLinkAnnotation(bool toUserSpace)
        {
            if (mode != RenderMode.Normal)
                return;
            ElementNode ancestor = CurrentElement.Parent as ElementNode;
            while (ancestor != null)
            {
                TextElement textElement = ancestor as TextElement;
                if (textElement != null)
                {
                    IElementHolder target;
                    if ((target = textElement.Link) != null)
                    {
                        // The bounds are measured from the parent state, optionally mapped into
                        // user space, and then turned into a page quadrilateral through the fill
                        // transform.
                        BoundingRect box = MeasureContentBounds(false);
                        if (toUserSpace)
                            box = ToUserBounds(box);
                        IQuadrilateral area = Output.GraphicsState.FillTransform.Transform((IQuadrilateral)box);
                        Link link = new Link(area, null, target, null);
                        Output.Paths.Add(link);
                    }
                    break;
                }
                ancestor = ancestor.Parent as ElementNode;
            }
        }

        /// <summary>
        /// Looks at the root's direct children that are defs elements and renders each
        /// ColorProfileContent inside them. Other definitions are not processed here;
        /// ResolveReference finds them by name when they are used.
        /// </summary>
        public void ProcessDefinitions(RootElement root)
        {
            foreach (ElementNode node in root.Children3)
            {
                if (node.Name.Equals(attributeNames.DefsElement))
                    foreach (ElementNode child in node.Children3)
                    {
                        ColorProfileContent profile = child as ColorProfileContent;
                        if (profile != null)
                            profile.Render(this);
                    }
            }
        }

        /// <summary>
        /// Renders, in order, each child of the current element that is a GraphicElement; every
        /// other node is skipped.
        /// </summary>
        public void RenderChildren()
        {
            foreach (ElementNode node in current.Element.Children3)
            {
                GraphicElement graphic = node as GraphicElement;
                if (graphic != null)
                    graphic.Render(this);
            }
        }

        /// <summary>
        /// Sends a shape's path to a place chosen by the mode. In Normal mode, lengths are
        /// converted by this renderer into a fresh PathBuilder that the active target draws with
        /// the given options. In the other modes the renderer itself is the destination, so its
        /// overridden callbacks record the points.
        /// </summary>
        public void RenderWithPaint(IPathSource<LengthAttribute> path, Drawing.LineOptions options)
        {
            switch (this.mode)
            {
                case RenderMode.Normal:
                    Dalronia.Drawing.Graphics.PathBuilder<double> graphicsPath = new Dalronia.Drawing.Graphics.PathBuilder<double>();
                    path.Transfer<double>(graphicsPath, this);
                    this.output.ActiveTarget.DrawPath(graphicsPath, options);
                    break;
                case RenderMode.PathCapture:
                    // In PathCapture mode the points pass through ReverseSweepMapper instead of
                    // the user-space mapper, and the previous mapper is put back after the
                    // transfer.
                    IValueMapper<double, double> savedMapper = this.mapper;
                    this.mapper = ReverseSweepMapper.Instance;
                    path.Transfer<double>(this, this);
                    this.mapper = savedMapper;
                    break;
                case RenderMode.BBox:
                default:
                    savedMapper = this.mapper;
                    // In BBox mode, and in any mode not listed, the identity mapping leaves all
                    // positioning to current.Matrix, which the callbacks apply.
                    this.mapper = this.identitySpace;
                    path.Transfer<double>(this, this);
                    this.mapper = savedMapper;
                    break;
            }
        }

        /// <summary>
        /// Draws text only in Normal mode. Unlike DrawText, it adds nothing to the bounds during a
        /// BBox pass.
        /// </summary>
        public void DrawTextFiltered(Dalronia.Text.TextSpan span, AffineMatrix matrix, TextAlignment alignment, Drawing.LineOptions options)
        {
            RenderMode currentMode = this.mode;
            if (currentMode != SvgRenderer.RenderMode.Normal)
                return;

            output.ShowText(span, matrix, alignment, options);
        }

        /// <summary>
        /// Reads a unitless number with the given default. No converter is passed, so no viewport
        /// percentage scaling takes place.
        /// </summary>
        double GetNumber(AttributeDefinition name, double defaultValue)
        {
            return ((LengthAttribute)this[name]).GetLength(AttributeKind.None, null, defaultValue);
        }

        /// <summary>
        /// Resolves a horizontal length, taking percentages from the viewport width. A
        /// NumberAttribute with a unit other than None or Percent2 is then scaled by the viewport
        /// width over the output BBox width, so with a 200-wide viewport and a 400-wide box a
        /// result of 10 becomes 5.
        /// </summary>
        double GetLengthX(IAttributeValue attribute)
        {
            double res = ((LengthAttribute)attribute).GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Width);
            if (attribute is NumberAttribute && (attribute as NumberAttribute).Unit != AttributeKind.None && (attribute as NumberAttribute).Unit != AttributeKind.Percent2)
                return res * this.CurrentViewport.Width / this.output.BBox.Width;
            return res;
        }

        /// <summary>
        /// Vertical counterpart of GetLengthX, using the viewport height and the output BBox
        /// height.
        /// </summary>
        double GetLengthY(IAttributeValue attribute)
        {
            double res = ((LengthAttribute)attribute).GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Height);
            if (attribute is NumberAttribute && (attribute as NumberAttribute).Unit != AttributeKind.None && (attribute as NumberAttribute).Unit != AttributeKind.Percent2)
                return res * this.CurrentViewport.Height / this.output.BBox.Height;
            return res;
        }

        /// <summary>
        /// Returns the default when the current element lacks the attribute. A Percent2
        /// NumberAttribute is resolved with percentBase and no converter; any other value is
        /// resolved with the viewport width as its percentage base, whatever the axis.
        /// </summary>
        public double GetLength(AttributeDefinition name, double percentBase, double defaultValue)
        {
            IAttributeValue attribute;
            if ((attribute = current.Element.Attributes.Get(name)) != null)
            {
                if (attribute is NumberAttribute && ((NumberAttribute)attribute).Unit == AttributeKind.Percent2)
                    return ((LengthAttribute)attribute).GetLength(AttributeKind.None, null, percentBase);
                else
                    return ((LengthAttribute)attribute).GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Width);
            }
            else
                return defaultValue;
        }

        /// <summary>
        /// Same rules for an attribute value already looked up; a null value returns the default.
        /// </summary>
        public double GetLength(IAttributeValue attribute, double percentBase, double defaultValue)
        {
            if (attribute != null)
            {
                if (attribute is NumberAttribute && ((NumberAttribute)attribute).Unit == AttributeKind.Percent2)
                    return ((LengthAttribute)attribute).GetLength(AttributeKind.None, null, percentBase);
                else
                    return ((LengthAttribute)attribute).GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Width);
            }
            else
                return defaultValue;
        }

        /// <summary>
        /// These wrappers cast the current element's attribute to LengthAttribute and use the base
        /// class's axis-specific transforms; the cast throws if the attribute is of another type.
        /// </summary>
        public double GetXValue(AttributeDefinition name)
        {
            return TransformX((LengthAttribute)this[name]);
        }

        public double GetYValue(AttributeDefinition name)
        {
            return TransformY((LengthAttribute)this[name]);
        }

        public double GetWidthValue(AttributeDefinition name)
        {
            return TransformWidth((LengthAttribute)this[name]);
        }
        public double GetHeightValue(AttributeDefinition name)
        {
            return TransformHeight((LengthAttribute)this[name]);
        }
        /// <summary>
        /// Stroke widths use TransformRadius, as do the dash lengths in ApplyStroke.
        /// </summary>
        public double GetStrokeWidth(AttributeDefinition name)
        {
            return TransformRadius((LengthAttribute)this[name]);
        }

        /// <summary>
        /// Maps a user point through userSpace into output coordinates.
        /// </summary>
        public Vector2D ToUserPoint(double x, double y)
        {
            return new Vector2D(userSpace.TransformX(x), userSpace.TransformY(y));
        }

        public BoundingRect ToUserBounds(BoundingRect rect)
        {
            return userSpace.TransformPoint(rect);
        }

        /// <summary>
        /// Most attribute reads in this class go through this indexer, so they refer to the element
        /// pushed by the latest Begin.
        /// </summary>
        IAttributeValue this[AttributeDefinition name]
        {
            get { return current.Element.Attributes[name]; }
        }

        /// <summary>
        /// Percentage bases: width or height of the current viewport. For radii, the normalised
        /// landanor sqrt((w² + h²)/2), which is about 353.6 for 300 by 400. For angles, a full
        /// turn.
        /// </summary>
        protected override double GetPercentFactor(LengthConverter.ShapeAxis axis)
        {
            switch (axis)
            {
                case ShapeAxis.X:
                case ShapeAxis.Width:
                    return current.Viewport.Width;
                case ShapeAxis.Y:
                case ShapeAxis.Height:
                    return current.Viewport.Height;
                case ShapeAxis.R:
                    return System.Math.Sqrt((current.Viewport.Width * current.Viewport.Width + current.Viewport.Height * current.Viewport.Height) / 2);
                case ShapeAxis.FullTurn:
                    return System.Math.PI * 2;
            }
            // Any other axis value throws ArgumentException.
            throw new ArgumentException("Invalid type of coordinates", "coordType");
        }

        /// <summary>
        /// Font-relative units use the font size of the current GraphicElement. Any other current
        /// element gives NaN, which then carries into every length computed from it.
        /// </summary>
        protected override double GetRelativeFactor()
        {
            GraphicElement graphic = current.Element as GraphicElement;
            if (graphic == null)
                return double.NaN;
            return graphic.Style.FontSize;
        }

        /// <summary>
        /// Does nothing unless the mode is Normal and StrokeFlag was requested. It clears
        /// StrokeFlag when there is no paint or the width is zero, which tells the caller to skip
        /// stroking.
        /// </summary>
        public void ApplyStroke(ref LineOptions options)
        {
            if (mode != RenderMode.Normal)
                return;
            if ((options & LineOptions.StrokeFlag) == 0)
                return;
            Dalronia.Drawing.Colors.ColorValue strokeColor = ResolvePaint(attributeNames.Stroke, attributeNames.StrokeOpacity);
            if (strokeColor == null)
            {
                options &= ~LineOptions.StrokeFlag;
                return;
            }
            output.SetStrokeColor(strokeColor);
            double scale = 1;
            // Under objectBoundingBox content units the matrix also scales the stroke. A width
            // with a unit is divided by the 45-degree length of the stroke transform, sqrt((dx² +
            // dy²) / 2) of the transformed (1,1). With a uniform scale of 100 that length is 100,
            // so a width of 2 becomes 0.02. Unitless and Percent2 widths are left as they are.
            if (objectBoundingBoxUnits)
            {
                // In case of 'objectBoundingBox' content units pass
                bool unitless = false;
                if (current.Element.Attributes.Get(attributeNames.StrokeWidth) != null)
                {
                    NumberAttribute strokeWidth = current.Element.Attributes[attributeNames.StrokeWidth] as NumberAttribute;
                    unitless = strokeWidth.Unit == AttributeKind.None || strokeWidth.Unit == AttributeKind.Percent2;
                }
                if (!unitless)
                {
                    double diagX = 1;
                    double diagY = 1;
                    output.GraphicsState.StrokeTransform.TransformVector(ref diagX, ref diagY);
                    double norm45 = (System.Math.Sqrt(diagX * diagX / 2 + diagY * diagY / 2));
                    scale = 1 / norm45;
                }
            }
            // Abs turns a negative width into a positive one before the zero check.
            double lineWidth = scale * System.Math.Abs(GetStrokeWidth(attributeNames.StrokeWidth));
            if (lineWidth == 0)
            {
                options &= ~LineOptions.StrokeFlag;
                return;
            }
            output.SetLineWidth(lineWidth);
            // The miter limit comes from the attribute but is capped at 20.
            output.SetMiterLimit(System.Math.Min(this.GetNumber(attributeNames.StrokeMiterlimit, double.NaN), 20));

            // Each dash entry is converted with TransformRadius, and the converted dash offset is
            // appended as the last element, so "5 3" with offset 1 yields three numbers. A value
            // with Type 1 sets an empty pattern, so no dash state from earlier shapes carries
            // over.
            IAttributeValue dlist = this[attributeNames.StrokeDasharray];
            if (dlist.Type != 1)
            {
                IAttributeValue[] dl = ((ListAttribute)dlist).Children.ToArray();
                double[] dlv = new double[dl.Length + 1];
                int i;
                for (i = 0; i < dl.Length; i++)
                    dlv[i] = TransformRadius((NumberAttribute)dl[i]);
                dlv[i] = GetStrokeWidth(attributeNames.StrokeDashoffset);
                output.SetDashPattern(new NumberList(dlv));
            }
            else
                output.SetDashPattern(new NumberList(null));

            // Types 1, 2 and 3 select butt, round and square. Any other type leaves the output's
            // current setting in place; the join switch below follows the same rule.
            switch (this[attributeNames.StrokeLinecap].Type)
            {
                case 1: output.SetJoinStyle(LineCap2.Butt); break;
                case 2: output.SetJoinStyle(LineCap2.Round); break;
                case 3: output.SetJoinStyle(LineCap2.Square); break;
            }

            switch (this[attributeNames.StrokeLinejoin].Type)
            {
                case 1: output.SetCapStyle(LineJoin2.Miter); break;
                case 2: output.SetCapStyle(LineJoin2.Round); break;
                case 3: output.SetCapStyle(LineJoin2.Bevel); break;
            }
        }

        /// <summary>
        /// Same conditions as ApplyStroke. FillFlag is cleared when the paint resolves to nothing,
        /// so the caller does not fill.
        /// </summary>
        public void ApplyFill(ref LineOptions options)
        {
            if (mode != RenderMode.Normal)
                return;
            if ((options & LineOptions.FillFlag) == 0)
                return;
            Dalronia.Drawing.Colors.ColorValue fillColor = ResolvePaint(attributeNames.Fill, attributeNames.FillOpacity);
            if (fillColor == null)
            {
                options &= ~LineOptions.FillFlag;
                return;
            }
            output.SetFillColor(fillColor);
        }

        /// <summary>
        /// Turns a paint attribute into a colour, or null for no paint. Type -5 is a list whose
        /// second entry may be an ICC colour. If its name maps to a profile URI and the profile
        /// loads, its numbers become a colour in that ICC space; otherwise the first entry is used.
        /// References, Type -2 or -7, become gradients or patterns chosen by the referenced
        /// element's local-name code.
        /// </summary>
        private Dalronia.Drawing.Colors.ColorValue ResolvePaint(AttributeDefinition paintName, AttributeDefinition opacityName)
        {
            IAttributeValue paint = this[paintName];
            if (paint == null || paint.Type == 1)
                return null;

            string profileUri;
            ICCBased res;
            if (paint.Type == -5)
            {
                NumericListValue iccColor;
                if ((iccColor = ((ListAttribute)paint).Children[1] as NumericListValue) != null && colorSpaceNames.TryGetValue(iccColor.Name.ToString(), out profileUri))
                {
                    if (!iccProfiles.TryGetValue(profileUri, out res))
                        try
                        {
                            // The profile is opened with as many components as the ICC colour has
                            // numbers. A WebException leaves res null and nothing is cached; other
                            // exceptions propagate to the caller.
                            res = new ICCBased(Dalronia.IO.InputSource.Create(profileUri, null, this.source, string.Format("{0}#{1}", this.source.SourceId, this.imageCounter++), this.resolver), iccColor.Numbers.Count);
                            iccProfiles[profileUri] = res;
                        }
                        catch (System.Net.WebException)
                        {
                        }
                    if (res != null)
                        return new Dalronia.Drawing.Colors.ColorValue(res, iccColor.Numbers.ToArray());
                }
                paint = ((ListAttribute)paint).Children[0];
            }

            if (paint == null)
                return null;

            // A reference that does not resolve, or that names another kind of element, gives no
            // paint.
            if (paint.Type == -2 || paint.Type == -7)
            {
                ElementNode referenced = ResolveReference(paint);
                if (referenced != null)
                {
                    switch (referenced.Name.LocalName.Code)
                    {
                        case 3048: return CreateGradient(referenced, opacityName, false);
                        case 4263: return CreateGradient(referenced, opacityName, true);
                        case 3980: return CreatePattern(referenced, opacityName);
                    }
                }
                return null;
            }

            // Plain colours get alpha equal to opacity times the paint-specific opacity, so 0.5
            // and 0.5 give 0.25.
            return ((ColorAttribute)paint).Color.WithAlpha(GetNumber(attributeNames.Opacity, 1) * GetNumber(opacityName, 1));
        }

        /// <summary>
        /// Renders a pattern element's children into a new form and wraps that form as a tiling
        /// pattern colour. Begin makes the pattern current so its attributes are read. When its
        /// href is a reference, the paint named by that href is returned instead.
        /// </summary>
        private Drawing.Colors.ColorValue CreatePattern(ElementNode element, AttributeDefinition opacityName)
        {
            Begin(element);

            #region revert link
            if (this[attributeNames.Href].Type == -2 || this[attributeNames.Href].Type == -7)
            {
                Dalronia.Drawing.Colors.ColorValue linked = ResolvePaint(attributeNames.Href, opacityName);
                End(element);
                return linked;
            }
            #endregion

            // BeginContentForm replaces output with the new form, so the context in use is kept
            // here and restored before returning.
            Dalronia.Publisher.Output.GraphicsContext savedOutput = output;

            BeginContentForm(1.0, attributeNames.PatternUnits, attributeNames.PatternContentUnits);
            RenderChildren();
            objectBoundingBoxUnits = false;
            // The pattern transform is rebased into output space and later combined with the saved
            // context's fill transform.
            AffineMatrix patternMatrix = ParseTransform(this[attributeNames.PatternTransform]);
            patternMatrix = userSpace.Rebase(patternMatrix);
            End(element);

            // After End, current is the painted element's state again, so the save belongs to that
            // element and its End undoes it.
            if (current.LayerIndex == -1)
                current.LayerIndex = savedOutput.Save();
            Dalronia.Drawing.Colors.PatternColorSpace pattern = new Dalronia.Drawing.Colors.PatternColorSpace(output, output.BBox, Dalronia.Drawing.Colors.PatternColorSpace.PatternPaintType.Tile, patternMatrix.Multiply(savedOutput.GraphicsState.FillTransform));
            // The paint-specific opacity becomes the pattern colour's alpha.
            ColorValue patternColor = new ColorValue(GetNumber(opacityName, 1.0), pattern, null);
            output = savedOutput;
            return patternColor;
        }

        /// <summary>
        /// Makes the gradient element current, resolves href inheritance, builds the start and end
        /// geometry, and collects its stops into a gradient colour space. When the href names
        /// another gradient, the attributes this element lacks, apart from id, are copied into it,
        /// and so are the linked children when it has no stop of its own. These copies stay in the
        /// element tree, so later uses see the merged element.
        /// </summary>
        private Drawing.Colors.ColorValue CreateGradient(ElementNode element, AttributeDefinition opacityName, bool radial)
        {
            Begin(element);

            #region revert link
            if (this[attributeNames.Href].Type == -2 || this[attributeNames.Href].Type == -7)
            {
                ElementNode linked;
                if ((linked = ResolveReference(this[attributeNames.Href])) != null)
                {
                    switch (linked.Name.LocalName.Code)
                    {
                        case 3048:
                        case 4263:

                            foreach (KeyValuePair<AttributeDefinition, IAttributeValue> attribute in linked.Attributes)
                            {
                                if (attribute.Key != attributeNames.Id && element.Attributes.Get(attribute.Key) == null)
                                    element.Attributes[attribute.Key] = attribute.Value;
                            }
                            if (element.FindChild(attributeNames.StopElement) == null)
                                foreach (IXmlNode child in linked.Children3)
                                    element.Children3.Add(child);
                            break;
                        // An href that names a pattern is resolved as paint and returned in place
                        // of this gradient.
                        case 3980:
                            Dalronia.Drawing.Colors.ColorValue linkedColor = ResolvePaint(attributeNames.Href, opacityName);
                            End(element);
                            return linkedColor;
                    }
                }
            }
            #endregion

            // Spread defaults to pad; Type 3 selects wrap and Type 2 selects reflect.
            Dalronia.Drawing.Colors.GradientColor.SpreadMode spread = Drawing.Colors.GradientColor.SpreadMode.Pad;
            switch (this[attributeNames.SpreadMethod].Type)
            {
                case 3: spread = Drawing.Colors.GradientColor.SpreadMode.Wrap; break;
                case 2: spread = Drawing.Colors.GradientColor.SpreadMode.Reflect; break;
            }

            AffineMatrix gradientMatrix;
            Dalronia.Drawing.Colors.GradientPoint startPoint, endPoint;
            BoundingRect box;
            gradientMatrix = radial ? ComputeRadialGradientGeometry(out startPoint, out endPoint, out box) : ComputeLinearGradientGeometry(out startPoint, out endPoint, out box);
            // A matrix with zero in M11 or M22 gives no paint, and End still runs so the stack
            // stays balanced.
            if (gradientMatrix.M11 == 0 || gradientMatrix.M22 == 0)
            {
                End(element);
                return null;
            }

            GradientColorSpace space = new GradientColorSpace(startPoint, endPoint, spread, null, output.GraphicsState.FillTransform.Multiply(gradientMatrix));
            double minOffset = double.PositiveInfinity;
            Dalronia.Drawing.Colors.ColorValue minColor = null;
            double maxOffset = double.NegativeInfinity;
            Dalronia.Drawing.Colors.ColorValue maxColor = null;

            ChainedDictionary<double, List<Drawing.Colors.ColorValue>> stops = new ChainedDictionary<double, List<Drawing.Colors.ColorValue>>();
            List<Drawing.Colors.ColorValue> colorsAtOffset;
            // Stops are grouped by offset. The lowest offset keeps the first stop found at it,
            // while the highest keeps the last, because the max test uses less-or-equal.
            foreach (StopContent stop in element.Children3)
            {
                double offset = stop.GetOffset();
                Dalronia.Drawing.Colors.ColorValue stopColor = stop.GetColor();
                if (minOffset > offset)
                {
                    minOffset = offset;
                    minColor = stopColor;
                }
                if (maxOffset <= offset)
                {
                    maxOffset = offset;
                    maxColor = stopColor;
                }
                if (!stops.TryGetValue(offset, out colorsAtOffset))
                    stops.Add(offset, colorsAtOffset = new List<Dalronia.Drawing.Colors.ColorValue>());
                colorsAtOffset.Add(stopColor);
            }

            // The ends are padded: a lowest offset of 0.2 also adds its colour at 0, and a highest
            // offset of 0.8 also adds its colour at 1.
            if (minOffset > 0)
                space.AddStop(0, minColor);
            if (maxOffset < 1)
                space.AddStop(1, maxColor);
            // Each offset gets the first and last colour recorded there; any colours between them
            // at the same offset are dropped.
            foreach (KeyValuePair<double, List<Drawing.Colors.ColorValue>> entry in stops)
                space.AddStop(entry.Key, entry.Value[0], entry.Value[entry.Value.Count - 1]);

            Dalronia.Drawing.Colors.GradientColor gradient = new Dalronia.Drawing.Colors.GradientColor(space, GetNumber(opacityName, 1));
            End(element);
            // End runs first, so current is the painted element's state. The gradient is applied
            // over that viewport mapped into output space, and GammaTransform returns each colour
            // unchanged.
            return gradient.Apply(output.GraphicsState.FillTransform.Transform((IQuadrilateral)userSpace.TransformPoint(current.Viewport)), GammaTransform);
        }

        static Dalronia.Drawing.Colors.ColorValue GammaTransform(Dalronia.Drawing.Colors.ColorValue color)
        {
            return color;
        }

        #region SVG 1.1 Spec
        /// <summary>
        /// With gradientUnits Type 2, the gradient works in a square box whose side is the
        /// Convert(None, Percent, Width) size, and that square is mapped onto the bounds of the
        /// element being painted, measured from the parent state. Otherwise the current viewport is
        /// the box. x1, y1 and y2 default to 0 and x2 to the box width, so by default the gradient
        /// runs horizontally across the box.
        /// </summary>
        protected AffineMatrix ComputeLinearGradientGeometry(out Dalronia.Drawing.Colors.GradientPoint start, out Dalronia.Drawing.Colors.GradientPoint end, out BoundingRect box)
        {
            AffineMatrix matrix = AffineMatrix.Identity;
            double size;
            if (this[attributeNames.GradientUnits].Type == 2)
            {
                size = Convert(AttributeKind.None, AttributeKind.Percent, LengthConverter.ShapeAxis.Width);
                box = new BoundingRect(0, 0, size, size);
                matrix = AffineMatrix.CreateRectMapping(box, MeasureContentBounds(true));
            }
            else
            {
                box = current.Viewport;
            }

            matrix = matrix.Multiply(ParseTransform(this[attributeNames.GradientTransform]));
            double x1 = GetLength(attributeNames.X1, box.Width, 0);
            double x2 = GetLength(attributeNames.X2, box.Width, box.Width);
            double y1 = GetLength(attributeNames.Y1, box.Height, 0);
            double y2 = GetLength(attributeNames.Y2, box.Height, 0);

            // The flip maps y to 1 - y, so a y1 of 0.25 becomes 0.75. The returned matrix is
            // rebased through userSpace with the same constant 1.
            AffineMatrix flip = new AffineMatrix(1, 0, 0, -1, 0, 1);
            start = new Dalronia.Drawing.Colors.GradientPoint(flip.Transform(x1, y1));
            end = new Dalronia.Drawing.Colors.GradientPoint(flip.Transform(x2, y2));
            return userSpace.RebaseFlipped(matrix, 1);
        }

        /// <summary>
        /// Builds the focus circle, with radius 0, and the end circle at the centre with radius r,
        /// in the same box and matrix setup as the linear case.
        /// </summary>
        protected AffineMatrix ComputeRadialGradientGeometry(out Dalronia.Drawing.Colors.GradientPoint start, out Dalronia.Drawing.Colors.GradientPoint end, out BoundingRect box)
        {
            AffineMatrix matrix = AffineMatrix.Identity;

            double cx, cy, r, fx, fy;

            double size;
            if (this[attributeNames.GradientUnits].Type == 2)
            {
                size = Convert(AttributeKind.None, AttributeKind.Percent, LengthConverter.ShapeAxis.Width);
                box = new BoundingRect(0, 0, size, size);
                matrix = AffineMatrix.CreateRectMapping(box, MeasureContentBounds(true));
            }
            else box = current.Viewport;

            matrix = matrix.Multiply(ParseTransform(this[attributeNames.GradientTransform]));
            // Defaults follow the SVG radial gradient: the centre is at 50%/50%, the focus falls
            // back to the centre, and r is 50% of the normalised landanor. For a 300 by 400 box,
            // the landanor base is sqrt((90000 + 160000) / 2), about 353.6, so r is about 176.8.
            cx = GetLength(attributeNames.Cx, box.Width, box.Width / 2);
            fx = GetLength(attributeNames.Fx, box.Width, cx);
            cy = GetLength(attributeNames.Cy, box.Height, box.Height / 2);
            fy = GetLength(attributeNames.Fy, box.Height, cy);
            r = GetLength(attributeNames.R, System.Math.Sqrt((box.Width * box.Width + box.Height * box.Height) / 2), System.Math.Sqrt((box.Width * box.Width + box.Height * box.Height) / 2) / 2);

            // A focus outside the circle is pulled inside to 98% of r along the same direction.
            // With cx = cy = 0.5, r = 0.5 and fx = 1.5 the distance is 1, so fx becomes 0.5 + 1 ×
            // 0.98 × 0.5 = 0.99.
            var focusDistance = System.Math.Sqrt((fx - cx) * (fx - cx) + (fy - cy) * (fy - cy));
            if (focusDistance > r)
            {
                fx = cx + (fx - cx) * 0.98 * r / focusDistance;
                fy = cy + (fy - cy) * 0.98 * r / focusDistance;
            }

            AffineMatrix flip = new AffineMatrix(1, 0, 0, -1, 0, 1);
            flip.Transform(ref cx, ref cy);
            flip.Transform(ref fx, ref fy);
            start = new Dalronia.Drawing.Colors.GradientPoint(fx, fy, 0);
            end = new Dalronia.Drawing.Colors.GradientPoint(cx, cy, r);

            return userSpace.RebaseFlipped(matrix, 1);
        }
        #endregion

        /// <summary>
        /// Clips to a rectangle given in user coordinates, saving the state once per element so
        /// that End removes the clip.
        /// </summary>
        public void IntersectClip(BoundingRect rect)
        {
            if (current.LayerIndex == -1)
                current.LayerIndex = output.Save();
            Dalronia.Drawing.Graphics.PathBuilder<double> clip = new Dalronia.Drawing.Graphics.PathBuilder<double>();
            rect = userSpace.TransformPoint(rect);
            clip.Rect(rect.Left, rect.Bottom, rect.Right, rect.Top);
            output.IntersectClip(clip);
        }

        /// <summary>
        /// Switches to ClipBuild and renders the referenced clip element's children, so their
        /// geometry lands in clipPath through the callbacks. The output clip is then intersected
        /// with that path mapped through userSpace. A referenced element whose local-name code is
        /// not 874 adds nothing, and an empty path leaves the clip alone.
        /// </summary>
        public void ApplyClipPath()
        {
            if (mode != RenderMode.Normal)
                return;
            clipPath = new Dalronia.Drawing.Graphics.PathBuilder<double>();
            RenderMode savedMode = mode;
            mode = RenderMode.ClipBuild;
            ElementNode clipElement = ResolveReference(this[attributeNames.ClipPath]);
            if (clipElement != null && clipElement.Name.LocalName.Code == 874)
            {
                Begin(clipElement);
                // clipPathUnits can map a unit box onto the clipped element's bounds. In ClipBuild
                // mode, that mapping and the clip element's transform go into current.Matrix
                // instead of the output.
                ApplyObjectBoundingBoxUnits(attributeNames.ClipPathUnits);
                ApplyTransform();
                RenderChildren();
                // An extra EndPath is issued when clip-rule or fill-rule has Type 2.
                if (this[attributeNames.ClipRule].Type == 2 || this[attributeNames.FillRule].Type == 2)
                    clipPath.EndPath();
                End(clipElement);
            }
            // The mode is restored before intersecting, so the Save and the clip act on the real
            // output.
            mode = savedMode;
            if (!clipPath.IsEmpty)
            {
                clipPath.IsValid();
                if (current.LayerIndex == -1)
                    current.LayerIndex = output.Save();
                Dalronia.Drawing.Graphics.PathBuilder<double> mappedClip = new Dalronia.Drawing.Graphics.PathBuilder<double>();
                clipPath.Transfer<double>(mappedClip, userSpace);
                output.IntersectClip(mappedClip);
            }
            clipPath = null;
        }

        /// <summary>
        /// Renders the referenced mask into a new form, by default 1.2 times its box, and makes
        /// that form the mask of the saved context's graphics state. The save is taken on the
        /// masked element's state after End, so the masked element's own End removes the mask.
        /// </summary>
        public void ApplyMask()
        {
            if (mode != RenderMode.Normal)
                return;
            ElementNode maskElement = ResolveReference(this[attributeNames.Mask]);
            if (maskElement == null)
                return;
            Dalronia.Publisher.Output.GraphicsContext graphics = output;
            Begin(maskElement);
            BeginContentForm(1.2, attributeNames.MaskUnits, attributeNames.MaskContentUnits);
            RenderChildren();
            objectBoundingBoxUnits = false;
            End(maskElement);
            if (current.LayerIndex == -1)
                current.LayerIndex = graphics.Save();
            graphics.GraphicsState.Mask = output;
            output = graphics;
        }

        /// <summary>
        /// Creates the form that patterns and masks draw into and sets its content coordinate
        /// system. With units Type 1 the region is in viewport units, and width and height default
        /// to defaultSize times the viewport. Otherwise the values are fractions of the bounds
        /// measured from the parent state: x = 0.1 on a box with left 50 and width 200 gives 70.
        /// </summary>
        private void BeginContentForm(double defaultSize, CssValueParser unitsName, CssValueParser contentUnitsName)
        {
            double x;
            double y;
            double width;
            double height;
            BoundingRect bbox;
            if (this[unitsName].Type == 1)
            {
                x = GetLength(attributeNames.X, current.Viewport.Width, 0);
                width = GetLength(attributeNames.Width, current.Viewport.Width, defaultSize * current.Viewport.Width);
                y = GetLength(attributeNames.Y, current.Viewport.Height, 0);
                height = GetLength(attributeNames.Height, current.Viewport.Height, defaultSize * current.Viewport.Height);
            }
            else
            {
                bbox = MeasureContentBounds(true);
                x = GetLength(attributeNames.X, 1, 0) * bbox.Width + bbox.Left;
                width = GetLength(attributeNames.Width, 1, defaultSize) * bbox.Width;
                y = GetLength(attributeNames.Y, 1, 0) * bbox.Height + bbox.Bottom;
                height = GetLength(attributeNames.Height, 1, defaultSize) * bbox.Height;
            }
            // The form's rectangle is the region mapped through the current mapper, and it becomes
            // output from here on.
            output = output.Document.Forms.Add(new BoundingRect(mapper.TransformX(x), mapper.TransformY(y), mapper.TransformX(x + width), mapper.TransformY(y + height)));
            bbox = ReadViewBox();
            if (bbox == null)
            {
                // Without a viewBox, contentUnits Type 2 maps a unit square onto the object's
                // bounds and sets objectBoundingBoxUnits for ApplyStroke. Patterns, with
                // defaultSize 1, instead translate by (x, -y) and use a width by height viewport
                // at the origin, while masks keep the region itself as their viewport.
                if (this[contentUnitsName].Type == 2)
                {
                    double maxLengthBbox = Convert(AttributeKind.None, AttributeKind.Percent, LengthConverter.ShapeAxis.Width);
                    bbox = new BoundingRect(0, 0, maxLengthBbox, maxLengthBbox);
                    ApplyObjectBoundingBoxUnits(contentUnitsName);
                    objectBoundingBoxUnits = true;
                }
                else if (defaultSize == 1)
                {
                    output.ConcatMatrix(new AffineMatrix(1, 0, 0, 1, x, -y));
                    bbox = new BoundingRect(0, 0, width, height);
                }
                else
                    bbox = new BoundingRect(x, y, x + width, y + height);
            }
            else
            {
                // A viewBox is mapped directly onto the region.
                ApplyMatrix(AffineMatrix.CreateRectMapping(bbox, new BoundingRect(x, y, x + width, y + height)));
            }

            current.Viewport = bbox;
        }

        /// <summary>
        /// Does nothing outside Normal mode. It resolves the start, mid and end markers and, when
        /// any is present, walks the segments of the current PathElement. A segment with no
        /// incoming angle but an outgoing one gets the start marker, one with both gets the mid
        /// marker, and one with an incoming angle only gets the end marker.
        /// </summary>
        public void ApplyMarkers()
        {
            if (mode != RenderMode.Normal)
                return;
            MarkerElement startMarker = ResolveReference(this[attributeNames.MarkerStart]) as MarkerElement;
            MarkerElement midMarker = ResolveReference(this[attributeNames.MarkerMid]) as MarkerElement;
            MarkerElement endMarker = ResolveReference(this[attributeNames.MarkerEnd]) as MarkerElement;
            if (startMarker != null || midMarker != null || endMarker != null)
            {
                // Markers are initialised and the segments built while the mapper is
                // ReverseSweepMapper; the user-space mapper returns before any marker renders.
                IValueMapper<double, double> savedMapper = mapper;
                mapper = ReverseSweepMapper.Instance;
                if (startMarker != null)
                    startMarker.Initialize(this);
                if (midMarker != null)
                    midMarker.Initialize(this);
                if (endMarker != null)
                    endMarker.Initialize(this);
                Dalronia.Xml.SVG.Paths.PathSegment.PathBuilder builder = new Dalronia.Xml.SVG.Paths.PathSegment.PathBuilder((CurrentElement as PathElement).path, this);
                mapper = savedMapper;
                foreach (Dalronia.Xml.SVG.Paths.PathSegment segment in builder.Segments)
                {
                    double? incoming = segment.InAngle;
                    if (!incoming.HasValue)
                    {
                        double? outgoing = segment.OutAngle;
                        if (outgoing.HasValue && startMarker != null)
                        {
                            startMarker.PathInfo = segment;
                            startMarker.Render(this, MarkerElement.Type.Start);
                        }
                    }
                    double? midIncoming = segment.InAngle;
                    if (midIncoming.HasValue)
                    {
                        double? midOutgoing = segment.OutAngle;
                        if (midOutgoing.HasValue && midMarker != null)
                        {
                            midMarker.PathInfo = segment;
                            midMarker.Render(this, MarkerElement.Type.Middle);
                        }
                    }
                    double? endIncoming = segment.InAngle;
                    if (endIncoming.HasValue)
                    {
                        double? endOutgoing = segment.OutAngle;
                        if (!endOutgoing.HasValue && endMarker != null)
                        {
                            endMarker.PathInfo = segment;
                            endMarker.Render(this, MarkerElement.Type.End);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Parses the current element's transform attribute and applies it through ApplyMatrix, so
        /// its effect depends on the mode.
        /// </summary>
        public void ApplyTransform()
        {
            AffineMatrix transform = ParseTransform(this[attributeNames.Transform]);
            ApplyMatrix(transform);
        }

        /// <summary>
        /// The x and y lengths become a translation multiplied onto the parsed transform;
        /// percentages are taken of the viewport width and height.
        /// </summary>
        public void ApplyOffsetTransform()
        {
            double offsetX = GetLength(attributeNames.X, current.Viewport.Width, 0);
            double offsetY = GetLength(attributeNames.Y, current.Viewport.Height, 0);
            AffineMatrix transform = ParseTransform(this[attributeNames.Transform]);
            transform = transform.Multiply(1, 0, 0, 1, offsetX, offsetY);
            if (!AffineMatrix.IsIdentity(transform))
                ApplyMatrix(transform);
        }

        /// <summary>
        /// For units of Type 2, measures the element's bounds from the parent state, sets the
        /// viewport to a square whose side is the Convert(None, Percent, Width) size, and maps that
        /// square onto the bounds. If that side is 100 and the bounds run from 50 to 250
        /// horizontally, a 50% x resolves to 50 and lands at 150.
        /// </summary>
        void ApplyObjectBoundingBoxUnits(CssValueParser unitsName)
        {
            if (this[unitsName].Type == 2)
            {
                BoundingRect val = MeasureContentBounds(true);
                double size = Convert(AttributeKind.None, AttributeKind.Percent, LengthConverter.ShapeAxis.Width);
                current.Viewport = new BoundingRect(0, 0, size, size);
                ApplyMatrix(AffineMatrix.CreateRectMapping(current.Viewport, val));
            }
        }

        /// <summary>
        /// Transformate SVG coordinates
        /// </summary>
        public void ApplyMatrix(AffineMatrix matrix)
        {
            // A null or identity matrix changes nothing, so no state is saved for it.
            if (AffineMatrix.IsNullOrIdentity(matrix))
                return;
            switch (mode)
            {
                // In Normal mode the matrix is rebased through userSpace and concatenated onto the
                // output, after saving the state once for the element.
                case RenderMode.Normal:
                    if (current.LayerIndex == -1)
                        current.LayerIndex = output.Save();
                    output.ConcatMatrix(userSpace.Rebase(matrix));
                    break;

                case RenderMode.BBox:
                    // In BBox mode the matrix is not added when the enclosing saved state is the
                    // one marked as being measured; otherwise it is multiplied into
                    // current.Matrix.
                    if (stateStack.Count > 0 && !stateStack.Peek().IsBoundsPass)
                        current.Matrix = current.Matrix.Multiply(matrix);
                    break;
                // ClipBuild and PathCapture add to current.Matrix, which the callbacks apply to
                // each point.
                default:
                    current.Matrix = current.Matrix.Multiply(matrix);
                    break;
            }
        }

        /// <summary>
        /// Multiplies the transform functions in list order onto the identity. A non-list attribute
        /// gives the identity, and a function with the wrong number of arguments is skipped.
        /// Translation parts take percentages of the viewport width and height.
        /// </summary>
        public AffineMatrix ParseTransform(IAttributeValue attribute)
        {
            ListAttribute functions = attribute as ListAttribute;
            AffineMatrix result = AffineMatrix.Identity;
            if (functions == null)
                return result;
            TransformAttribute.Function function;
            for (int i = 0; i < functions.Children.Count; i++)
            {
                function = (TransformAttribute.Function)functions.Children[i];
                switch (function.FunctionType)
                {
                    case 1: // matrix
                        if (function.Arguments.Children.Count == 6)
                        {
                            result = result.Multiply(
                                function[0].Number, function[1].Number,
                                function[2].Number, function[3].Number,
                                function[4].GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Width),
                                function[5].GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Height)
                                );
                        }
                        break;
                    case 2: // translate
                        if (function.Arguments.Children.Count >= 1)
                        {
                            result = result.Multiply(1, 0, 0, 1,
                                function[0].GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Width),
                                function.Arguments.Children.Count > 1 ? function[1].GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Height) : 0);
                        }
                        break;
                    // With one argument, scale is uniform.
                    case 3: // scale
                        if (function.Arguments.Children.Count >= 1)
                        {
                            result = result.Multiply(function[0].Number, 0, 0,
                                function.Arguments.Children.Count > 1 ? function[1].Number : function[0].Number, 0, 0);
                        }

                        break;
                    // With a centre, the translation terms keep that point fixed: rotate by 90
                    // degrees about (10, 0) gives cos 0 and sin 1, with offsets 10 and -10, which
                    // map (10, 0) back to itself.
                    case 4: // rotate
                        if (function.Arguments.Children.Count >= 1)
                        {
                            double angle = function[0].GetLength(AttributeKind.Radian, this, LengthConverter.ShapeAxis.FullTurn);
                            if (function.Arguments.Children.Count == 3)
                            {
                                double x = function[1].GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Width);
                                double y = function[2].GetLength(AttributeKind.Percent, this, LengthConverter.ShapeAxis.Height);
                                result = result.Multiply(
                                    System.Math.Cos(angle), System.Math.Sin(angle), -System.Math.Sin(angle), System.Math.Cos(angle),
                                    x * (1 - System.Math.Cos(angle)) + y * System.Math.Sin(angle),
                                    -x * System.Math.Sin(angle) + y * (1 - System.Math.Cos(angle))
                                    );
                            }
                            else
                            {
                                result = result.Multiply(System.Math.Cos(angle), System.Math.Sin(angle), -System.Math.Sin(angle), System.Math.Cos(angle), 0, 0);
                            }
                        }
                        break;
                    // Skews put the tangent of the angle in the off-diagonal slot, x-skew in the
                    // third term and y-skew in the second.
                    case 5: // skewX
                        if (function.Arguments.Children.Count >= 1)
                        {
                            result = result.Multiply(1, 0, System.Math.Tan(function[0].GetLength(AttributeKind.Radian, this, LengthConverter.ShapeAxis.FullTurn)), 1, 0, 0);
                        }

                        break;
                    case 6: // skewY
                        if (function.Arguments.Children.Count >= 1)
                        {
                            result = result.Multiply(1, System.Math.Tan(function[0].GetLength(AttributeKind.Radian, this, LengthConverter.ShapeAxis.FullTurn)), 0, 1, 0, 0);
                        }

                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs a BBox pass over the current element's Render and returns the collected rectangle,
        /// which stays inverted if no point was included. With fromParent, the parent state is made
        /// current for the pass, so the element measured is the one a gradient, clip or mask
        /// applies to; the stack is restored afterwards. The measured element must be a
        /// GraphicElement or the cast throws.
        /// </summary>
        public BoundingRect MeasureContentBounds(bool fromParent)
        {
            RenderState savedState = null;
            if (fromParent)
            {
                savedState = current;
                current = stateStack.Pop();
            }
            RenderMode savedMode = this.mode;
            this.mode = RenderMode.BBox;
            this.bounds = BoundingRect.CreateInverted();
            current.IsBoundsPass = true;
            ((GraphicElement)current.Element).Render(this);
            current.IsBoundsPass = false;
            BoundingRect result = bounds;
            this.bounds = null;
            this.mode = savedMode;
            if (fromParent)
            {
                stateStack.Push(current);
                current = savedState;
            }
            return result;
        }

        /// <summary>
        /// Sets FlipHeight to the output box's bottom plus top, so a box from 0 to 800 gives 800.
        /// It does so only while the mapper is a MatrixMapper.
        /// </summary>
        void UpdateFlipHeight()
        {
            if (mapper is MatrixMapper)
                ((MatrixMapper)mapper).FlipHeight = output.BBox.Bottom + output.BBox.Top;
        }

        /// <summary>
        /// Returns null outside Normal mode. Otherwise it renders the path data in PathCapture
        /// mode, so SetPosition, SetEndPoint and BeginPath append lines and cubics transformed by
        /// current.Matrix into a new MeasuredPath.
        /// </summary>
        public MeasuredPath CollectPath(PathDataElement pathData)
        {
            if (mode != RenderMode.Normal)
                return null;
            capturedPath = new MeasuredPath();
            RenderMode savedMode = this.mode;
            mode = RenderMode.PathCapture;
            pathData.Render(this);
            mode = savedMode;
            return capturedPath;
        }

        /// <summary>
        /// Outside BBox mode it simply shows the text. In BBox mode it estimates the text box: it
        /// sums the advances, with spaces adding an extra Advance, and tracks the lowest EdgeX and
        /// highest EdgeY scaled by size. The resulting box goes through the text matrix and
        /// current.Matrix, and its four corners are added to the bounds. Skipped, deleted and
        /// fontless entries add nothing.
        /// </summary>
        public void DrawText(Dalronia.Text.TextSpan span, AffineMatrix matrix, TextAlignment alignment, LineOptions options)
        {
            if (mode != RenderMode.BBox)
            {
                output.ShowText(span, matrix, alignment, options);
                return;
            }
            Dalronia.Text.TextNavigator navigator = new Dalronia.Text.TextNavigator(span.Start);
            Dalronia.Text.TextCursor end = span.End;
            WritingOrientation orientation = WritingOrientation.Create(0, alignment);
            double d = 0d;
            double descent = double.PositiveInfinity;
            double ascent = double.NegativeInfinity;
            while (navigator.MoveNext(end, 65535))
            {
                Dalronia.Text.TextData.CharEntry entry = navigator.Entry;
                if (!entry.IsSkipped && !entry.IsDeleted && entry.Font != null)
                {
                    if (entry.CodePoint == 32)
                        d += navigator.Advance * navigator.Position;
                    d += (navigator.Spacing + (entry.Font.Width(orientation) + navigator.Kerning) * navigator.Size) * navigator.Position;
                    descent = System.Math.Min(descent, entry.Font.EdgeX(orientation) * navigator.Size);
                    ascent = System.Math.Max(ascent, entry.Font.EdgeY(orientation) * navigator.Size);
                }
            }
            if (double.IsNegativeInfinity(descent) || double.IsNegativeInfinity(ascent))
                return;
            IQuadrilateral textBox = Thickness.CreateInner(orientation, ascent, descent, 0, d).InflateRect(default(Vector2D), orientation);
            IQuadrilateral quad;
            quad = matrix.Transform(textBox);
            bounds.Include(current.Matrix.Transform(quad.X0, quad.Y0));
            bounds.Include(current.Matrix.Transform(quad.X1, quad.Y1));
            bounds.Include(current.Matrix.Transform(quad.X2, quad.Y2));
            bounds.Include(current.Matrix.Transform(quad.X3, quad.Y3));
        }

        /// <summary>
        /// In BBox mode it measures the same way as DrawText, using a translation to (x, y) as the
        /// text matrix.
        /// </summary>
        public void DrawTextAt(Dalronia.Text.TextSpan span, double x, double y, TextAlignment alignment)
        {
            if (mode != RenderMode.BBox)
            {
                output.ShowTextAt(span, x, y, alignment);
                return;
            }
            DrawText(span, new AffineMatrix(1, 0, 0, 1, x, y), alignment, LineOptions.NoPaint);
        }

        /// <summary>
        /// NaN coordinates throw FormatException, and the values are clamped before use. BBox mode
        /// includes the transformed point, ClipBuild starts a subpath in clipPath, and PathCapture
        /// records nothing, because the next segment starts from the pen. In ClipBuild the base pen
        /// receives the already transformed values, since the transform works on the same
        /// variables.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            if (double.IsNaN(x))
                throw new System.FormatException("X is Nan");
            if (double.IsNaN(y))
                throw new System.FormatException("Y is Nan");
            this.ClampPair(ref x, ref y);
            switch (this.mode)
            {
                case RenderMode.BBox:
                    this.bounds.Include(this.current.Matrix.Transform(x, y));
                    break;
                case RenderMode.ClipBuild:
                    this.current.Matrix.Transform(ref x, ref y);
                    this.clipPath.MoveTo(x, y);
                    break;
            }
            base.MoveTo(x, y);
        }

        /// <summary>
        /// Same checks as MoveTo. In PathCapture mode a line runs from the transformed pen position
        /// to the transformed new point, so the pen must still hold the previous point when this
        /// runs.
        /// </summary>
        public override void SetPosition(double x, double y)
        {
            if (double.IsNaN(x))
                throw new System.FormatException("X is Nan");
            if (double.IsNaN(y))
                throw new System.FormatException("Y is Nan");
            this.ClampPair(ref x, ref y);
            switch (this.mode)
            {
                case RenderMode.BBox:
                    this.bounds.Include(this.current.Matrix.Transform(x, y));
                    break;
                case RenderMode.ClipBuild:
                    this.current.Matrix.Transform(ref x, ref y);
                    this.clipPath.SetPosition(x, y);
                    break;
                case RenderMode.PathCapture:
                    Vector2D end = this.current.Matrix.Transform(x, y);
                    Vector2D start = this.current.Matrix.Transform(this.PenX, this.PenY);
                    this.capturedPath.AddLine(start.X, start.Y, end.X, end.Y);
                    break;
            }
            base.SetPosition(x, y);
        }

        /// <summary>
        /// Checks and clamps both control points and the end point. Capture mode records a cubic
        /// starting at the transformed pen position.
        /// </summary>
        public override void SetEndPoint(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            if (double.IsNaN(x1))
                throw new System.FormatException("p1X is Nan");
            if (double.IsNaN(y1))
                throw new System.FormatException("p1Y is Nan");
            if (double.IsNaN(x2))
                throw new System.FormatException("p2X is Nan");
            if (double.IsNaN(y2))
                throw new System.FormatException("p2Y is Nan");
            if (double.IsNaN(x3))
                throw new System.FormatException("p3X is Nan");
            if (double.IsNaN(y3))
                throw new System.FormatException("p3Y is Nan");
            this.ClampPair(ref x1, ref y1);
            this.ClampPair(ref x2, ref y2);
            this.ClampPair(ref x3, ref y3);
            switch (this.mode)
            {
                case RenderMode.BBox:
                    this.bounds.Include(this.current.Matrix.Transform(x1, y1));
                    this.bounds.Include(this.current.Matrix.Transform(x2, y2));
                    this.bounds.Include(this.current.Matrix.Transform(x3, y3));
                    break;
                case RenderMode.ClipBuild:
                    this.current.Matrix.Transform(ref x1, ref y1);
                    this.current.Matrix.Transform(ref x2, ref y2);
                    this.current.Matrix.Transform(ref x3, ref y3);
                    this.clipPath.SetEndPoint(x1, y1, x2, y2, x3, y3);
                    break;
                case RenderMode.PathCapture:
                    Vector2D p1 = this.current.Matrix.Transform(x1, y1);
                    Vector2D p2 = this.current.Matrix.Transform(x2, y2);
                    Vector2D p3 = this.current.Matrix.Transform(x3, y3);
                    Vector2D start = this.current.Matrix.Transform(this.PenX, this.PenY);
                    this.capturedPath.AddCubic(start.X, start.Y, p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
                    break;
            }
            base.SetEndPoint(x1, y1, x2, y2, x3, y3);
        }

        /// <summary>
        /// In PathCapture mode closing a subpath records a line from the pen back to OriginX,
        /// OriginY; ClipBuild forwards the call to clipPath.
        /// </summary>
        public override void BeginPath()
        {
            switch (this.mode)
            {
                case RenderMode.ClipBuild:
                    this.clipPath.BeginPath();
                    break;
                case RenderMode.PathCapture:
                    Vector2D from = this.current.Matrix.Transform(this.PenX, this.PenY);
                    Vector2D to = this.current.Matrix.Transform(this.OriginX, this.OriginY);
                    this.capturedPath.AddLine(from.X, from.Y, to.X, to.Y);
                    break;
            }
            base.BeginPath();
        }

        /// <summary>
        /// Only ClipBuild acts on this call; in every other mode it does nothing.
        /// </summary>
        public override void EndPath()
        {
            if (this.mode == RenderMode.ClipBuild)
                this.clipPath.EndPath();
        }

        /// <summary>
        /// Strokes a horizontal line of the given length at each y position, starting at x, with
        /// the current fill colour as stroke colour. The state is saved once, so End undoes the
        /// width and colour changes.
        /// </summary>
        internal void DrawHorizontalLines(double x, List<double> positions, double length, double lineWidth)
        {
            if (this.current.LayerIndex == -1)
                this.current.LayerIndex = this.output.Save();
            this.output.SetLineWidth(lineWidth);
            this.output.SetStrokeColor(this.output.GraphicsState.FillColor);
            foreach (double value in positions)
            {
                this.output.MoveTo(this.mapper.TransformX(x), this.mapper.TransformY(value));
                this.output.SetPosition(this.mapper.TransformX(x + length), this.mapper.TransformY(value));
                this.output.PaintPath(LineOptions.StrokeFlag);
            }
        }

        /// <summary>
        /// Normal draws to the output, BBox measures into bounds, PathCapture fills capturedPath
        /// and ClipBuild fills clipPath.
        /// </summary>
        public enum RenderMode
        {
            Normal,
            BBox,
            PathCapture,
            ClipBuild
        }

        /// <summary>
        /// Per-element state. LayerIndex stays -1 until the first save made for this element,
        /// Matrix is used only outside Normal mode, and IsBoundsPass marks the state
        /// MeasureContentBounds is measuring.
        /// </summary>
        private class RenderState
        {
            internal ElementNode Element;
            internal BoundingRect Viewport;
            internal AffineMatrix Matrix;
            internal bool IsBoundsPass;
            internal int LayerIndex = -1;

            public RenderState(ElementNode element, BoundingRect viewport, AffineMatrix matrix)
            {
                this.Element = element;
                this.Viewport = viewport;
                this.Matrix = matrix;
            }
        }
    }
}

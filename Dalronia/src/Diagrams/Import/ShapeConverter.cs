/*
 * Turns the embedded graphics of a document node into drawing operations on a graphics context.
 * Render is the entry point. It sends charts to ChartBuilder and diagrams either to a nested
 * presentation reader or to a layout built from the diagram's data model, and it places pictures
 * as loaded resource documents under a clip and a fit matrix. Render stores the node in
 * currentNode, and the package part kept in that node's parse context resolves relationship ids on
 * every path. The layout path stores a ShapeDefinition in nodeShape; ApplyFill, ApplyStroke,
 * GetGradientColor and RenderPath read it, so they depend on that path having run first. The class
 * is also the attribute resolver handed to length lookups, and it passes unit conversions on to
 * UnitMath.
 */
namespace Dalronia.Diagrams.Import
{
    using Dalronia.Charting.Layout;
    using Dalronia.Drawing;
    using Dalronia.Drawing.Colors;
    using Dalronia.Drawing.Graphics;
    using Dalronia.IO;
    using Dalronia.Layout;
    using Dalronia.Layout.Formatting;
    using Dalronia.Packaging;
    using Dalronia.Publisher.Input;
    using Dalronia.Publisher.Logs;
    using Dalronia.Publisher.Output;
    using Dalronia.Publishing;
    using Dalronia.Xml;
    using Dalronia.Xml.Attributes;
    using Dalronia.Xml.Css;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    internal class ShapeConverter : IAttributeResolver
    {
        /// <summary>
        /// Schema context handed to the picture effect renderer in RenderPicture.
        /// </summary>
        private readonly CoreSchemaLoader context;
        private Log log;
        private UriResolver resolver;
        private InputSource source;
        private IOutputContext output;
        /// <summary>
        /// Captured once from output.Dest in the constructor. Picture, fill, stroke and path
        /// drawing use this field, while RenderDiagramDrawing reads output.Dest directly.
        /// </summary>
        private GraphicsContext destination;
        /// <summary>
        /// Set by Render before it dispatches. The chart, diagram and picture methods read its Info
        /// to find the package part that owns the relationship ids.
        /// </summary>
        internal DocumentElement2 currentNode;
        private Dictionary<string, DocumentElement2> nodeMap;
        /// <summary>
        /// Assigned only in RenderDiagramLayout, just before the layout is applied. ApplyFill,
        /// ApplyStroke, GetGradientColor and RenderPath dereference it, so calling them before a
        /// layout has been set up fails.
        /// </summary>
        private ShapeDefinition nodeShape;


        public ShapeConverter(IOutputContext output, Log log, UriResolver resolver, InputSource source, CoreSchemaLoader documentContext)
        {
            this.output = output;
            // The destination reference is taken here, so later drawing goes to whatever
            // output.Dest was at construction time.
            destination = output.Dest;
            this.log = log;
            this.resolver = resolver;
            this.source = source;
            context = documentContext;
        }

        public ShapeDefinition NodeShape { get { return nodeShape; } }

        public GraphicsContext Destination { get { return destination; } }

        public CoreSchemaLoader Context { get { return context; } }

        public Dictionary<string, DocumentElement2> NodeMap { get { return nodeMap; } set { nodeMap = value; } }

        /// <summary>
        /// Returns the identity matrix for a null node. Otherwise it builds a matrix from the
        /// node's offset and extent children: it fits the destination box into that rectangle,
        /// rotates about the rectangle's centre and mirrors when the flip attributes are present.
        /// Both the extent child and the offset child must exist, because their attributes are read
        /// without null checks.
        /// </summary>
        public AffineMatrix CreateTransform(DocumentElement2 transformNode)
        {
            double x = 0, y = 0, left = 0, bottom = 0, angle = 0;
            BoundingRect region = new BoundingRect(0, 0, 0, 0);
            AffineMatrix matrix = new AffineMatrix(1, 0, 0, 1, 0, 0);
            if (transformNode != null)
            {
                DocumentElement2 extent = transformNode.FindChild(620758907);
                // Extent values arrive in EMU and are divided by PresentationReader.EmuPerPoint to
                // give points. Here x and y hold the width and height, not a position.
                x = ((NumberAttribute)extent.Attributes[1278]).Number / PresentationReader.EmuPerPoint;
                y = ((NumberAttribute)extent.Attributes[1284]).Number / PresentationReader.EmuPerPoint;
                DocumentElement2 offset = transformNode.FindChild(620760726);
                left = ((NumberAttribute)offset.Attributes[6057]).Number / PresentationReader.EmuPerPoint;
                bottom = ((NumberAttribute)offset.Attributes[6091]).Number / PresentationReader.EmuPerPoint;

                // For example, an offset of (10, 20) and an extent of (72, 36) points give the
                // region 10,20 to 82,56.
                region = new BoundingRect(left, bottom, left + x, bottom + y);
                // CreateFitMatrix scales destination.BBox uniformly so that it sits inside region.
                matrix = CreateFitMatrix(region, destination.BBox);
                if (transformNode.Attributes[4470] != null)
                    angle = ((NumberAttribute)transformNode.Attributes[4470]).Number * Math.PI / (180d * 60000d);
                // The rotation is multiplied in even when no angle attribute exists. In that case
                // the angle is 0 and the rotation is the identity.
                matrix = matrix.Multiply(AffineMatrix.CreateRotation(angle, region.Width / 2 + region.Left, region.Height / 2 + region.Bottom));


                if (transformNode.Attributes[2118] != null)
                    matrix = matrix.Multiply(new AffineMatrix(-1, 0, 0, 1, region.Left + region.Right, 0));
                if (transformNode.Attributes[2119] != null)
                    matrix = matrix.Multiply(new AffineMatrix(1, 0, 0, -1, 0, region.Top + region.Bottom));
            }

            return matrix;
        }

        /// <summary>
        /// Checks for a chart first, then a diagram, and falls back to the picture path. Only the
        /// first match is rendered.
        /// </summary>
        public void Render(DocumentElement2 node)
        {
            this.currentNode = node;
            DocumentElement2 content;
            if ((content = node.FindChild(318767927)) != null)
            {
                RenderChart(content);
            }
            else if ((content = node.FindChild(436211998)) != null)
            {
                RenderDiagram(content);
            }
            else
            {
                DocumentElement2 frame = null;
                // The node is its own frame when its local name has code 4023; otherwise the frame
                // is a child of the node.
                if (node.Name.LocalName.Code == 4023)
                    frame = node;
                else
                    frame = node.FindChild(587206583);
                if (frame != null)
                {
                    content = node.FindChild(201329749);
                    content = content != null ? content.FindChild(620761980) : content;
                    content = content != null ? content.FindChild(620762051) : content;
                }
                // When no frame was found, content is still null from the failed diagram lookup,
                // so nothing is drawn.
                content = content ?? frame;
                if (content != null)
                    content = content.FindChild(587203054) ?? content.FindChild(620757486) ?? content.FindChild(637534702);
                if (content != null)
                {
                    if ((content = content.FindChild(620757485)) != null)
                    {
                        // Stays null when the frame has no properties or transform child, and
                        // RenderPicture then places the picture without an extra matrix.
                        AffineMatrix extentMatrix = null;
                        if (frame != null)
                        {
                            // Two property children are tried first, with a third as the last
                            // resort.
                            DocumentElement2 properties = frame.FindChild(587207619) ?? frame.FindChild(637539267);
                            if (properties == null)
                                properties = frame.FindChild(587204970);
                            DocumentElement2 transformNode = null;
                            if (properties != null)
                                transformNode = properties.FindChild(620763060);
                            if (transformNode != null)
                                extentMatrix = CreateTransform(transformNode);
                        }

                        RenderPicture(content, extentMatrix);
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the chart reference through the package part's relationships and hands the
        /// chart XML to ChartBuilder, which draws onto Destination. The formatter argument is null
        /// when output.Parent is not a WordContentFormatter.
        /// </summary>
        private void RenderChart(DocumentElement2 chartRef)
        {
            ParseContext store = currentNode.Info;
            string resId = chartRef.Attributes.Get(285215287).ToString();
            if (resId != null)
            {
                DocumentElement2 chart = (DocumentElement2)((PackagePart)store.UserState).Relationships[resId].GetTargetPart().XmlContent;
                if (chart != null)
                    ChartBuilder.Build(chart, output.Parent as WordContentFormatter, Destination);
            }
        }

        /// <summary>
        /// Picks the drawing path when the diagram data model names a shape part through
        /// ShapeHelper.GetShapeName. In every other case, including a missing data part or data
        /// model, the diagram is laid out from its data model.
        /// </summary>
        private void RenderDiagram(DocumentElement2 diagramRef)
        {
            ParseContext store = currentNode.Info;
            string resId = diagramRef.Attributes.Get(285214280).ToString();
            if (resId != null)
            {
                DocumentElement2 res = (DocumentElement2)((PackagePart)store.UserState).Relationships[resId].GetTargetPart().XmlContent;
                DocumentElement2 dataModel = null;
                if (res != null)
                    dataModel = res.FindChild(436209545);
                string resId2 = ShapeHelper.GetShapeName(dataModel);
                if (resId2 != null)
                {
                    // RenderDiagramDrawing repeats these lookups from diagramRef itself, so only
                    // the reference is passed on.
                    RenderDiagramDrawing(diagramRef);
                    return;
                }
            }
            RenderDiagramLayout(diagramRef);
        }

        /// <summary>
        /// Replays the diagram's drawing part through a nested PresentationReader. It renders into
        /// a single-page output sized to the host destination box and then appends that page to the
        /// host destination.
        /// </summary>
        private void RenderDiagramDrawing(DocumentElement2 diagramRef)
        {
            ParseContext store = currentNode.Info;
            string resId = diagramRef.Attributes.Get(285214280).ToString();
            if (resId != null)
            {
                DocumentElement2 res = (DocumentElement2)((PackagePart)store.UserState).Relationships[resId].GetTargetPart().XmlContent;
                DocumentElement2 dataModel = null;
                if (res != null)
                    dataModel = res.FindChild(436209545);
                string resId2 = ShapeHelper.GetShapeName(dataModel);
                if (resId2 != null)
                {
                    DocumentElement2 res2 = (DocumentElement2)((PackagePart)store.UserState).Relationships[resId2].GetTargetPart().XmlContent;
                    DocumentElement2 drawing = null;
                    if (res2 != null)
                        drawing = res2.FindChild(805311435);
                    if (res2 != null && drawing == null)
                        drawing = res2.FindChild(822088651);
                    if (drawing != null)
                    {
                        ShapeHelper.FixPresentationNamespace(drawing);
                        // The whole nested render runs once for each child whose name hash is
                        // 4988.
                        foreach (IXmlNode child in drawing.Children3)
                        {
                            if (child.Name.LocalNameHash == 4988)
                            {
                                WordContentFormatter parent = output.Parent as WordContentFormatter;
                                // The nested writer takes its bounds, resources and log from the
                                // host output, so resources loaded during the nested pass are
                                // shared.
                                SinglePageOutput writer = new SinglePageOutput(output.Dest.BBox, output.Resources, output.Log);
                                PresentationReader reader = new PresentationReader(parent.Source, parent.contentCollection, null, writer, parent.PublisherSettings, parent.DocumentStyles, null);
                                // The slide size, the document bounds and the page all copy the
                                // host box, so the nested reader lays out in the same coordinate
                                // space as the destination it is appended to.
                                reader.SlideSize = new BoundingRect(output.Dest.BBox.Left, output.Dest.BBox.Bottom, output.Dest.BBox.Right, output.Dest.BBox.Top);
                                PageElement pageElement = new PageElement();
                                // Uses the host style sheet's named colours so that colour names
                                // resolve the same way inside the nested pass.
                                pageElement.NamedColors = parent.StyleSheet.Colors;
                                reader.Master = pageElement;
                                reader.Builder.InitializeDocument(new BoundingRect(output.Dest.BBox.Left, output.Dest.BBox.Bottom, output.Dest.BBox.Right, output.Dest.BBox.Top));
                                // The layout is built from the drawing part that resId2 points to,
                                // which makes that part the content of the single slide.
                                ArticleLayout layout = new ArticleLayout(((PackagePart)store.UserState).Relationships[resId2].GetTargetPart(), reader);
                                SlidePage Page = new SlidePage(reader, new BoundingRect(output.Dest.BBox.Left, output.Dest.BBox.Bottom, output.Dest.BBox.Right, output.Dest.BBox.Top), layout);
                                reader.Slides.Add(Page);
                                reader.Pages.Add(Page);
                                reader.Layouts.Add(layout);
                                reader.RegisterLayout(layout);
                                // RebuildPages must run before Process, and the page, layout and
                                // registration above must already be in place when it does.
                                reader.RebuildPages();
                                reader.Process();
                                // The nested page's drawing is appended to the host destination
                                // using the host box.
                                output.Dest.AppendContext(((IOutputContext)writer).Dest, output.Dest.BBox);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lays a diagram out from its data model. It sorts the data points by type, maps
        /// connections to their target nodes, walks the layout definition's condition tree to pick
        /// an algorithm, and applies the resulting ShapeOperation. Drawing happens only when the
        /// layout reference is present and the walk reaches an arc algorithm.
        /// </summary>
        private void RenderDiagramLayout(DocumentElement2 diagramRef)
        {
            ParseContext store = currentNode.Info;
            string resId = diagramRef.Attributes.Get(285214280).ToString();
            // This reference is the layout definition part; the attribute read on the next line is
            // discarded.
            string parent = diagramRef.Attributes.Get(285215817).ToString();
            diagramRef.Attributes.Get(285216904).ToString();
            string colorsId = diagramRef.Attributes.Get(285213850).ToString();
            if (resId != null)
            {
                DocumentElement2 res = (DocumentElement2)((PackagePart)store.UserState).Relationships[resId].GetTargetPart().XmlContent;
                Dictionary<string, IXmlNode> xmlNodes = new Dictionary<string, IXmlNode>();
                Dictionary<string, IXmlNode> metroNodes = new Dictionary<string, IXmlNode>();
                Dictionary<string, IXmlNode> shapeNodes = new Dictionary<string, IXmlNode>();
                Dictionary<string, IXmlNode> connectionNodes = new Dictionary<string, IXmlNode>();
                string rootNodeId = null;
                DocumentElement2 root = res.FindChild(436211831);
                // Only children with code 4212 are sorted. Untyped ones go to xmlNodes, and type 1
                // gives the root id, with a later root overwriting an earlier one. Types 3, 5 and
                // 4 go to their own maps and every other type is skipped. Keys come from attribute
                // 3450, and Dictionary.Add throws on a repeated key.
                foreach (IXmlNode child in root.Children3)
                {
                    if (child.Name.LocalName.Code == 4212)
                    {
                        IAttributeValue attr = child.Attributes.Get(5695);
                        if (attr == null)
                        {
                            xmlNodes.Add(child.Attributes[3450].ToString(), child);
                            continue;
                        }
                        switch (attr.Type)
                        {
                            case 1: rootNodeId = child.Attributes[3450].ToString(); break;
                            case 3: metroNodes.Add(child.Attributes[3450].ToString(), child); break;
                            case 5: shapeNodes.Add(child.Attributes[3450].ToString(), child); break;
                            case 4: connectionNodes.Add(child.Attributes[3450].ToString(), child); break;
                            default: continue;
                        }
                    }
                }

                Dictionary<DocumentElement2, DocumentElement2> shapeMap = new Dictionary<DocumentElement2, DocumentElement2>();
                Dictionary<DocumentElement2, DocumentElement2> connectionMap = new Dictionary<DocumentElement2, DocumentElement2>();
                DocumentElement2 root2 = null;
                // builds directories with nodes to render
                foreach (DocumentElement2 child in connectionNodes.Values)
                {
                    DocumentElement2 relation = child.FindChild(436211818);
                    // Each connection is classified by its target id. The root target sets root2,
                    // an untyped target goes into shapeMap, and a typed shape target goes into
                    // connectionMap. Targets that match none of these are dropped.
                    string toNodeId = relation.Attributes[4108].ToString();
                    if (toNodeId.Equals(rootNodeId))
                    {
                        root2 = child;
                        continue;
                    }
                    if (xmlNodes.ContainsKey(toNodeId))
                    {
                        shapeMap.Add(child, xmlNodes[toNodeId] as DocumentElement2);
                        continue;
                    }
                    if (shapeNodes.ContainsKey(toNodeId))
                    {
                        // Connections whose attribute 4132 starts with "conn", compared in lower
                        // case, are excluded from connectionMap.
                        if (!relation.Attributes[4132].ToString().ToLower().StartsWith("conn"))
                            connectionMap.Add(child, shapeNodes[toNodeId] as DocumentElement2);
                        continue;
                    }
                }

                // When the layout reference is null, this definition is built but never stored or
                // drawn.
                ShapeDefinition builder = new ShapeDefinition(root2, shapeMap, connectionMap, this);
                if (parent != null)
                {
                    ShapeOperation layout = null;
                    DocumentElement2 nmXmlMetro = (DocumentElement2)((PackagePart)store.UserState).Relationships[parent].GetTargetPart().XmlContent;
                    DocumentElement2 nmXmlMetroTemplate = nmXmlMetro.FindChild(436210580);
                    DocumentElement2 mxnode = nmXmlMetroTemplate.FindChild(436208459);
                    // Walks the layout tree until it reaches a node with code 83. Nodes with code
                    // 843 are entered through their first child. Any other node must carry a type
                    // attribute of 0 (a count condition) or 7; otherwise the walk stops early.
                    while (mxnode.Name.LocalName.Code != 83)
                    {
                        if (mxnode.Name.LocalName.Code == 843)
                        {
                            mxnode = mxnode.Children3[0] as DocumentElement2;
                            continue;
                        }
                        IAttributeValue nodeType = mxnode.Attributes[2302];
                        if (nodeType == null || (nodeType.Type != 0 && nodeType.Type != 7))
                            break;
                        switch (nodeType.Type)
                        {
                            case 0:
                                #region testConditionalTest
                                // The condition compares the number of entries in shapeMap with
                                // the count in attribute 5856. It is evaluated only when
                                // attributes 356 and 4217 have types 1 and 3; otherwise metro
                                // stays false.
                                int byCount = (int)(mxnode.Attributes[5856] as NumberAttribute).Number;
                                bool metro = false;
                                if (mxnode.Attributes[356].Type == 1 && mxnode.Attributes[4217].Type == 3)
                                {
                                    // Example: with operator type 1 (greater than), a count of 3
                                    // and four entries in shapeMap, 4 > 3 holds and the first
                                    // child branch is taken.
                                    switch (mxnode.Attributes[3814].Type)
                                    {
                                        case 0:
                                            /* Equal To */
                                            if (shapeMap.Count == byCount)
                                                metro = true;
                                            break;
                                        case 1:
                                            /* Greater Than */
                                            if (shapeMap.Count > byCount)
                                                metro = true;
                                            break;
                                        case 2:
                                            /* Greater Than Or Equal To */
                                            if (shapeMap.Count >= byCount)
                                                metro = true;
                                            break;
                                        case 3:
                                            /* Less Than */
                                            if (shapeMap.Count < byCount)
                                                metro = true;
                                            break;
                                        case 4:
                                            /* Less Than Or Equal To */
                                            if (shapeMap.Count <= byCount)
                                                metro = true;
                                            break;
                                        case 5:
                                            // Not Equal To //
                                            if (shapeMap.Count != byCount)
                                                metro = true;
                                            break;
                                    }
                                }

                                // True conditions go down the first child. False ones jump to the
                                // first child of the parent's second child, which is the
                                // alternative branch.
                                if (metro)
                                    mxnode = mxnode.Children3[0] as DocumentElement2;
                                else
                                    mxnode = mxnode.Parent.Children3[1].Children3[0] as DocumentElement2;
                                #endregion
                                break;
                            case 7:
                                // Takes the first child only when all three attributes have the
                                // listed types, and the second child otherwise.
                                if (mxnode.Attributes[263].Type == 5 && mxnode.Attributes[3814].Type == 0 && mxnode.Attributes[5856].Type == 0)
                                    mxnode = mxnode.Children3[0] as DocumentElement2;
                                else
                                    mxnode = mxnode.Children3[1] as DocumentElement2;
                                break;
                        }
                    }
                    // If the walk stopped before reaching a code-83 node, a direct child of the
                    // layout part is used as the algorithm node instead.
                    if (mxnode.Name.LocalName.Code != 83)
                        mxnode = nmXmlMetro.FindChild(436207699);
                    if (mxnode == null)
                        return;
                    int algorithmType = mxnode.Attributes[5695].Type;
                    if (algorithmType == 2)
                    {
                        double startAngleRad = double.NaN;
                        double sweepAngleRad = double.NaN;
                        foreach (IXmlNode attr in mxnode.Children3)
                        {
                            switch (attr.Attributes[5695].Type)
                            {
                                // The start (type 45) and sweep (type 43) values are parsed with
                                // the invariant culture as degrees, despite the variable names. An
                                // angle that is missing stays NaN and is passed on as NaN.
                                case 45: startAngleRad = double.Parse(attr.Attributes[5856].ToString(), CultureInfo.InvariantCulture); break;
                                case 43: sweepAngleRad = double.Parse(attr.Attributes[5856].ToString(), CultureInfo.InvariantCulture); break;
                            }
                        }
                        // Degrees become radians here; for example, 90 becomes PI/2.
                        layout = new ArcRenderer(startAngleRad * Math.PI / 180, sweepAngleRad * Math.PI / 180);
                    }

                    if (layout == null)
                        return;

                    DocumentElement2 arrowType = nmXmlMetroTemplate.FindChild(436209864);
                    arrowType = arrowType != null ? arrowType.FindChild(436210580) : arrowType;
                    // The node type comes from a nested chain of three children. When any link or
                    // the attribute is missing, it defaults to "ellipse".
                    if (arrowType != null && (arrowType = arrowType.FindChild(436212353)) != null)
                    {
                        IAttributeValue attr;
                        if ((attr = arrowType.Attributes[5695]) != null)
                            builder.NodeType = attr.ToString();
                        else
                            builder.NodeType = "ellipse";
                    }
                    else
                        builder.NodeType = "ellipse";
                    builder.Label = "rightArrow";
                    // nodeShape is set before the colour setup and before layout.Apply, so later
                    // calls from the layout see the complete definition.
                    nodeShape = builder;
                    if (colorsId != null)
                    {
                        DocumentElement2 rtesProp = (DocumentElement2)((PackagePart)store.UserState).Relationships[colorsId].GetTargetPart().XmlContent;
                        Dictionary<string, DocumentElement2> css = new Dictionary<string, DocumentElement2>();
                        // Colour definitions with code 5209 are indexed by attribute 3537.
                        // ApplyFill and ApplyStroke look nodes up in this map by name, and a
                        // repeated name makes Add throw.
                        foreach (IXmlNode child in rtesProp.Children3)
                            if (child.Name.LocalName.Code == 5209)
                                css.Add(child.Attributes[3537].ToString(), child as DocumentElement2);
                        builder.ElementsByName = css;
                        DocumentElement2 rootShape = rtesProp.FindChild(436208361);
                        rootShape = rootShape.FindChild(436208354);
                        ColorValue boxColor = null;
                        IAttributeValue borderNameAttr;
                        // The root colour is looked up by name in the host style sheet. If the
                        // name is unknown, TryGetValue leaves boxColor null, so FillColor becomes
                        // null.
                        if ((borderNameAttr = rootShape.Attributes[5695]) != null)
                            (output.Parent as ContentFormatter).StyleSheet.Colors.TryGetValue(borderNameAttr.ToString(), out boxColor);
                        builder.FillColor = boxColor;
                    }
                    layout.Apply(this, builder);
                }
            }
        }

        /// <summary>
        /// Sets the fill colour, taking the first one available. The order is the style's own
        /// gradient (always its first stop, index 0), then the node's named colour entry
        /// interpolated at index, then NodeShape.FillColor, then black. The fill is therefore
        /// always set.
        /// </summary>
        public void ApplyFill(DocumentElement2 style, DocumentElement2 node, int index, GradientAxis type)
        {
            ColorValue boxColor = null;
            DocumentElement2 content;
            if ((content = style.FindChild(436212675)) != null)
                if ((content = content.FindChild(620761939)) != null)
                    boxColor = GetGradientColor(content, 0, type);
            // The named entry is found through an attribute of the node's relation child, so that
            // child must exist.
            IAttributeValue nodeId = node.FindChild(436211818).Attributes[4137];
            if (nodeId != null)
                if (nodeShape.ElementsByName.TryGetValue(nodeId.ToString(), out content) && content != null)
                    boxColor = boxColor ?? GetGradientColor(content.FindChild(436209646), index, type);
            boxColor = boxColor ?? NodeShape.FillColor;
            boxColor = boxColor ?? ColorTable.Colors["black"];
            Destination.SetFillColor(boxColor);
        }

        /// <summary>
        /// Sets stroke colour and width, using the same colour precedence as ApplyFill without the
        /// black fallback. When no colour is found it returns before touching either the colour or
        /// the width.
        /// </summary>
        public void ApplyStroke(DocumentElement2 style, DocumentElement2 node, int index, GradientAxis type)
        {
            ColorValue boxColor = null;
            DocumentElement2 content, content2;
            double lineWidth = double.NaN;
            LengthAttribute lineWidthAttr;
            if ((content = style.FindChild(436212675)) != null)
            {
                if ((content2 = content.FindChild(620760123)) != null)
                {
                    lineWidthAttr = content2.Attributes[5970] as LengthAttribute;
                    if (lineWidthAttr != null)
                        lineWidth = lineWidthAttr.GetLength(AttributeKind.None, this, 2.0) * PresetShapeInput.AngleUnitScale;
                    if ((content = content2.FindChild(620761939)) != null)
                        boxColor = GetGradientColor(content, 0, type);
                }
            }
            IAttributeValue nodeId = node.FindChild(436211818).Attributes[4137];
            if (nodeId != null)
                if (nodeShape.ElementsByName.TryGetValue(nodeId.ToString(), out content) && content != null)
                    boxColor = boxColor ?? GetGradientColor(content.FindChild(436210661), index, type);
            boxColor = boxColor ?? NodeShape.FillColor;
            if (boxColor == null)
                return;
            Destination.SetStrokeColor(boxColor);
            // A NaN width means the style gave none, so a width of 2 is used.
            lineWidth = double.IsNaN(lineWidth) ? 2 : lineWidth;
            // The width is divided by the current fill transform's scaled length and multiplied
            // back. For example, a width of 2 with ScaleLength returning 4 sets a line width of 2
            // / 4 * 2 = 1.
            Destination.SetLineWidth(lineWidth / destination.GraphicsState.FillTransform.ScaleLength(lineWidth) * lineWidth);
        }

        /// <summary>
        /// Returns the gradient colour for position index among the shapes on the given axis, or
        /// null for a null style. Horizontal spreads across nodeShape.PathCount and Vertical across
        /// ConnectorCount. A single stop is returned as it is; otherwise the two neighbouring stops
        /// are blended linearly.
        /// </summary>
        private ColorValue GetGradientColor(DocumentElement2 style, int index, GradientAxis type)
        {
            if (style == null)
                return null;
            ContentFormatter parent = output.Parent as ContentFormatter;
            int max = type == GradientAxis.Horizontal ? nodeShape.PathCount : nodeShape.ConnectorCount;
            int lastIndex = style.Children3.Count - 1;
            if (lastIndex == 0)
                return parent.ResolveColor(style.Children3[0] as DocumentElement2);
            max = max - 1;
            // index is expected to run from 0 to max - 1, after max has been lowered by one, so
            // the last index lands exactly on the last stop. Example: 3 stops and 5 shapes give
            // position 2 * 1 / 4 = 0.5 for index 1, a half-way blend of stops 0 and 1.
            double position = ((double)lastIndex) * index / max;
            int lowerIndex = (int)position;
            // An exact position returns that stop unchanged, which also keeps lowerIndex + 1
            // within range at the last stop.
            if (position == lowerIndex)
                return parent.ResolveColor(style.Children3[lowerIndex] as DocumentElement2);
            double weight = position - lowerIndex;
            ColorValue color = parent.ResolveColor(style.Children3[lowerIndex] as DocumentElement2);
            ColorValue z = parent.ResolveColor(style.Children3[lowerIndex + 1] as DocumentElement2);
            // Only the first three components are blended, and the result uses the lower stop's
            // colour space.
            return new ColorValue(color.ColorSpace, new double[]
                {
                    color.Components[0] + (z.Components[0] - color.Components[0]) * weight,
                    color.Components[1] + (z.Components[1] - color.Components[1]) * weight,
                    color.Components[2] + (z.Components[2] - color.Components[2]) * weight
                });
        }

        /// <summary>
        /// Loads the picture referenced by one of two id attributes as a resource document and
        /// draws its first page into the destination box. The drawing uses the optional frame
        /// transform, a clip to the box and a placement matrix, all inside a saved graphics state.
        /// </summary>
        public void RenderPicture(DocumentElement2 picture, AffineMatrix transform)
        {
            ParseContext store = currentNode.Info;
            IAttributeValue _id;
            if ((_id = picture.Attributes.Get(285214448)) != null ||
                (_id = picture.Attributes.Get(285215751)) != null)
            {
                string _uri = _id.ToString();
                InputSource source = null;
                try
                {
                    source = store.CreateSource(_uri, "", resolver, picture);
                }
                catch (FileNotFoundException) { log.Warning(APLogWarningType.ImageNotFound, "image not found", picture); }
                if (source != null)
                {
                    PresetShapeInput.EffectRenderer defaults = new PresetShapeInput.EffectRenderer(picture, context, output.Parent as WordContentFormatter);
                    // The effect renderer is attached to the source as the image-loaded callback
                    // before loading, so its effects apply while the image loads.
                    source.Tag = new ImageResource.ImageLoadedHandler(defaults.ApplyEffects);
                    source.IsMarked = defaults.IsSimple;
                    InputDocument res = destination.Document.Resources.LoadDocument(source, log, (BoundingRect)null);
                    BoundingRect txt = new BoundingRect(destination.BBox.Left, destination.BBox.Bottom, destination.BBox.Right, destination.BBox.Top);
                    BoundingRect pageBox = res.Pages[0].BBox;
                    AffineMatrix matrix;
                    // Sources whose URI starts with "xPath:" are fitted with their aspect ratio
                    // kept. All other images are stretched onto the box by CreateRectMapping.
                    if (_uri.StartsWith("xPath:"))
                        matrix = CreateFitMatrix(txt, pageBox);
                    else
                        matrix = AffineMatrix.CreateRectMapping(pageBox, txt);
                    // Save and RestoreTo bracket the transform, clip and placement matrix so that
                    // none of them affects later drawing.
                    int state = destination.Save();
                    PathBuilder<double> path = new PathBuilder<double>();
                    path.Rect(txt.Left, txt.Bottom, txt.Right, txt.Top);
                    // The frame transform is concatenated before the corner markers and the clip,
                    // so those follow the frame's rotation and flips.
                    if (transform != null)
                        destination.ConcatMatrix(transform);
                    destination.DrawMarkerAt(txt.Left, txt.Top, 0);
                    destination.DrawMarkerAt(txt.Right, txt.Bottom, 0);
                    destination.DrawMarkerAt(txt.Left, txt.Bottom, 0);
                    destination.DrawMarkerAt(txt.Right, txt.Top, 0);
                    destination.IntersectClip(path);
                    // The placement matrix is added after the clip, so the clip stays in box
                    // coordinates while the page content is mapped into the box.
                    destination.ConcatMatrix(matrix);
                    destination.AppendContext(res.Pages[0].Dest, res.Pages[0].BBox);
                    destination.RestoreTo(state);
                }
            }
        }

        /// <summary>
        /// Returns a uniform-scale matrix that places bounds inside target. The axis with the
        /// smaller ratio fills the target exactly, and the other axis is centred. For example,
        /// target 0,0,100,50 and bounds 0,0,200,200 give a scale of 0.25 and an x offset of 25, so
        /// the bounds cover 25 to 75 across and 0 to 50 up.
        /// </summary>
        private AffineMatrix CreateFitMatrix(BoundingRect target, BoundingRect bounds)
        {
            AffineMatrix matrix = null;
            double x1 = bounds.Left;
            double ty = bounds.Bottom;
            double cx = bounds.Width;
            double cy = bounds.Height;
            double scale = Math.Min(target.Width / cx, target.Height / cy);
            // When the ratios are equal the else branch is taken, and both branches then give the
            // same placement.
            bool widthLimits = target.Width / cx < target.Height / cy;
            if (widthLimits)
            {
                matrix = new AffineMatrix(scale, 0, 0, scale, target.Left - (scale * x1), target.Bottom + target.Height / 2 - (scale * (ty + cy / 2)));
            }
            else
            {
                matrix = new AffineMatrix(scale, 0, 0, scale, target.Left + target.Width / 2 - (scale * (x1 + cx / 2)), target.Bottom - (scale * ty));
            }
            return matrix;
        }

        /// <summary>
        /// Visits the children in document order. Groups with code 3977 are walked recursively and
        /// paths with code 3972 are drawn; all other children are ignored.
        /// </summary>
        internal void RenderGroup(IXmlNode group, GradientAxis axis)
        {
            foreach (IXmlNode child in group.Children3)
            {
                if (child.Name.LocalName.Code == 3977)
                    RenderGroup(child, axis);
                if (child.Name.LocalName.Code == 3972)
                    RenderPath(child, axis);
            }
        }

        /// <summary>
        /// Draws one path in its own coordinate space, inside a saved graphics state. Two
        /// attributes give x and y scale factors against the shape's "w" and "h" values, and the
        /// child segments are then emitted and the path painted. Horizontal reads GuideValues and
        /// Vertical reads AdjustValues.
        /// </summary>
        private void RenderPath(IXmlNode path, GradientAxis axis)
        {
            IXmlNode path2;
            LengthAttribute coordsize, coordorigin;
            // A factor stays 1 when its attribute is absent.
            double coordsize_x = 1, coordorigin_x = 1;
            if ((coordsize = path.Attributes[5970] as LengthAttribute) != null)
            {
                switch (axis)
                {
                    case GradientAxis.Horizontal: coordsize_x = NodeShape.GuideValues["w"] / coordsize.GetLength(AttributeKind.None, this, axis); break;
                    case GradientAxis.Vertical: coordsize_x = NodeShape.AdjustValues["w"] / coordsize.GetLength(AttributeKind.None, this, axis); break;
                }
            }
            if ((coordorigin = path.Attributes[2423] as LengthAttribute) != null)
            {
                switch (axis)
                {
                    case GradientAxis.Horizontal: coordorigin_x = NodeShape.GuideValues["h"] / coordorigin.GetLength(AttributeKind.None, this, axis); break;
                    case GradientAxis.Vertical: coordorigin_x = NodeShape.AdjustValues["h"] / coordorigin.GetLength(AttributeKind.None, this, axis); break;
                }
            }

            int state = destination.Save();
            destination.ConcatMatrix(new AffineMatrix(
                    coordsize_x, 0,
                    0, coordorigin_x,
                    0, 0
                ));
            // The line width is divided by the length of the scale vector, so that the scale
            // matrix does not thicken the stroke. With both factors at 2, the width is divided by
            // about 2.83.
            destination.SetLineWidth(destination.GraphicsState.LineWidth / Math.Sqrt(coordsize_x * coordsize_x + coordorigin_x * coordorigin_x));

            // oX and oY track the current point. Move, position, curve and ellipse segments update
            // it, and the arc segment uses it to find the arc centre.
            double oX = 0;
            double oY = 0;
            foreach (IXmlNode child in path.Children3)
            {
                if (child.Name.LocalName.Code == 3472)
                {
                    path2 = ((DocumentElement2)child).FindChild(620761204);
                    coordsize = path2.Attributes[6057] as LengthAttribute;
                    coordorigin = path2.Attributes[6091] as LengthAttribute;
                    // Point coordinates are resolved through this resolver and multiplied by
                    // PresetShapeInput.AngleUnitScale, like every other coordinate in this loop.
                    destination.MoveTo(oX = coordsize.GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale, oY = coordorigin.GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale);
                }
                else if (child.Name.LocalName.Code == 3144)
                {
                    path2 = ((DocumentElement2)child).FindChild(620761204);
                    coordsize = path2.Attributes[6057] as LengthAttribute;
                    coordorigin = path2.Attributes[6091] as LengthAttribute;
                    destination.SetPosition(oX = coordsize.GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale, oY = coordorigin.GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale);
                }
                else if (child.Name.LocalName.Code == 256)
                {
                    double rx = PresetShapeInput.AngleUnitScale * ((LengthAttribute)child.Attributes[6028]).GetLength(AttributeKind.None, this, axis);
                    double ry = PresetShapeInput.AngleUnitScale * ((LengthAttribute)child.Attributes[2561]).GetLength(AttributeKind.None, this, axis);
                    // Angles are scaled by PresetShapeInput.Tolerance and negated from a full
                    // turn. A result of exactly 2*PI or more wraps down by one turn.
                    double startAngle = 2 * Math.PI - ((LengthAttribute)child.Attributes[5088]).GetLength(AttributeKind.None, this, axis) * PresetShapeInput.Tolerance;
                    if (startAngle >= 2 * Math.PI)
                        startAngle = startAngle - 2 * Math.PI;
                    double wr = ((LengthAttribute)child.Attributes[5275]).GetLength(AttributeKind.None, this, axis) * PresetShapeInput.Tolerance;
                    double endAngle = startAngle - wr;
                    // The centre lies one radius back from the current point along startAngle,
                    // with y mirrored. Example: current point (10,0), radii 5 and start angle 0
                    // give a centre of (5,0); a sweep of PI/2 gives an end angle of -PI/2 and a
                    // new current point of (5,5).
                    double sCpX = oX - rx * Math.Cos(startAngle);
                    double sCpY = oY + ry * Math.Sin(startAngle);
                    // The last flag is true only for a negative sweep.
                    destination.Chord(sCpX, sCpY, rx, ry, -startAngle, -endAngle, (wr >= 0 ? 0 : 1) != 0);
                    oX = sCpX + rx * Math.Cos(endAngle);
                    oY = sCpY - ry * Math.Sin(endAngle);
                }
                else if (child.Name.LocalName.Code == 1199)
                {
                    // A curve uses three child points: two control points and an end point, and
                    // the end point becomes the current point.
                    coordsize = child.Children3[0].Attributes[6057] as LengthAttribute;
                    coordorigin = child.Children3[0].Attributes[6091] as LengthAttribute;
                    double cp1x = (child.Children3[1].Attributes[6057] as LengthAttribute).GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale;
                    double cp1y = (child.Children3[1].Attributes[6091] as LengthAttribute).GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale;
                    oX = (child.Children3[2].Attributes[6057] as LengthAttribute).GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale;
                    oY = (child.Children3[2].Attributes[6091] as LengthAttribute).GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale;
                    destination.SetEndPoint(coordsize.GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale, coordorigin.GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale, cp1x, cp1y, oX, oY);
                }
                else if (child.Name.LocalName.Code == 4235)
                {
                    coordsize = child.Children3[0].Attributes[6057] as LengthAttribute;
                    coordorigin = child.Children3[0].Attributes[6091] as LengthAttribute;
                    // The ellipse's second child point is stored as the current point and passed
                    // as the last two arguments.
                    oX = (child.Children3[1].Attributes[6057] as LengthAttribute).GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale;
                    oY = (child.Children3[1].Attributes[6091] as LengthAttribute).GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale;
                    destination.Ellipse(coordsize.GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale, coordorigin.GetLength(AttributeKind.None, this, axis) * PresetShapeInput.AngleUnitScale, oX, oY);
                }
                else if (child.Name.LocalName.Code == 880)
                {
                    destination.BeginPath();
                }
            }
            LineOptions isClosed = LineOptions.NoPaint;
            if (path.Attributes[5176] != null)
            {
                if (path.Attributes[5176].Type == 2)
                {
                    isClosed &= LineOptions.FillFlag;
                }
            }
            if (path.Attributes[2029] != null)
            {
                if (path.Attributes[2029].Type == 4)
                {
                    isClosed &= LineOptions.StrokeFlag;
                }
            }
            // The path is painted before RestoreTo, so it uses the scale matrix and the adjusted
            // line width set above.
            Destination.PaintPath(isClosed);
            destination.RestoreTo(state);
        }

        /// <summary>
        /// Unit conversion for the resolver interface; state is ignored and only the two kinds
        /// decide the factor.
        /// </summary>
        public double Convert(AttributeKind src, AttributeKind target, object state)
        {
            return UnitMath.GetConversion(src, target);
        }

        /// <summary>
        /// Passes the request to UnitMath.Convert with null in place of the extra argument, and
        /// returns the kind it chooses through target.
        /// </summary>
        public double ResolveLengthWithFallback(AttributeKind from, AttributeKind to, Dalronia.Xml.ArithmeticOperator attributeContext, out AttributeKind target, object state)
        {
            return UnitMath.Convert(from, to, attributeContext, out target, null, state);
        }

        /// <summary>
        /// Function values are not supported, so any expression that needs this resolver to
        /// evaluate a function throws NotSupportedException.
        /// </summary>
        public IAttributeValue ResolveFunction(IAttributeValue[] arguments, Tag name, object state)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Selects the shape collection in GetGradientColor and the size table in RenderPath:
        /// Horizontal uses PathCount and GuideValues, while Vertical uses ConnectorCount and
        /// AdjustValues.
        /// </summary>
        public enum GradientAxis
        {
            Horizontal,
            Vertical
        }
    }
}

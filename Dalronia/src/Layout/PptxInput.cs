/*
 * Reads a PowerPoint .pptx package and renders its slides. PptxInput opens the package, finds the
 * presentation part and the optional presentation properties part, and hands both to a
 * PresentationReader. The reader's constructor loads the theme, default text and table styles,
 * slide size, master and slides in a fixed order, because later steps read what earlier ones set.
 * Its Process method then loads preset shape definitions, runs the page formatter and draws each
 * SlidePage through its ArticleLayout. ShapeBase and PictureShape turn shape XML into bounds in
 * points on a y-up page and a rotation-and-flip transform, registering placeholder shapes by
 * ShapeIdentity so that a shape without its own transform can take its template's bounds.
 */
using System;
using System.Collections.Generic;
using Toolkit.Support.IO2;
using System.Reflection;
using System.IO;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Packaging;
using Dalronia.Publishing;
using Dalronia.Documents.Theme;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Presentation.Formatting;

using System.Drawing;
using Dalronia.Collections;

namespace Dalronia.Layout
{
  /// <summary>
  /// Input handler registered by file extension and MIME type; it returns null rather than throwing
  /// when the stream is not a readable package or has no presentation part.
  /// </summary>
  internal class PptxInput : IStreamSource, IInputNode
  {     
        CoreSchemaLoader schema;
        Dalronia.Publisher.InputFormatRegistry registry;

        readonly string[] extensions = new[] { ".pptx" };
        readonly string[] mimeTypes = new[] { "application/vnd.openxmlformats-officedocument.presentationml.presentation" }; 
    
        public PptxInput(Publisher.InputFormatRegistry registry, CoreSchemaLoader schema)
        {
            this.registry = registry;
            this.schema = schema;            
           
        }
        public string[] SupportedTypes
        {
            get { return extensions; }
        }

        public string[] Children { get { return mimeTypes; } }

        /// <summary>
        /// MalformedDataException and IOException raised anywhere in opening or processing become a
        /// null result, the same signal the overload below gives for a package without a
        /// presentation part.
        /// </summary>
        public InputDocument Process(IO.InputSource source, IOutputContext output, Log log, BoundingRect bounds)
        {
            try
            {
              var pack = Dalronia.Packaging.Package.Open(source.GetStream(), false, schema, registry.ItemTable, source.Owner, registry, schema.ExtendedTypesSet, ResultCode.OK);
                return Process(pack, source, output, log, bounds);
            }
            catch (MalformedDataException)
            {
              return null;
            }
            catch (System.IO.IOException)
            {
              return null;
            }
        }

        public InputDocument Process(Dalronia.Packaging.Package package, IO.InputSource source, IOutputContext output, Log log, BoundingRect bounds)
        {
            PackagePart presentationPart = null;
            PackagePart propertiesPart = null;
            ContentType type;
            // Every part is scanned; if several parts share a content type, the last one
            // enumerated wins. The properties part is optional and may stay null.
            foreach (System.Collections.DictionaryEntry entry in package)
            {
                type = (entry.Value as PackagePart).Type;
                if (type == ContentType.Presentation)
                {
                    presentationPart = entry.Value as PackagePart;
                }
                if (type == ContentType.PresentationProperties)
                {
                    propertiesPart = entry.Value as PackagePart;
                }
            }

            if (presentationPart == null)
            {
                return null;
            }
            else
            {
                // The constructor already loads theme, styles, master and slides, and Process then
                // renders every slide into output, so the returned document has been drawn by the
                // time it is returned.
                PresentationReader reader = new PresentationReader(source, presentationPart, propertiesPart, output, registry, schema, log);
                reader.Process();
                return reader;
            }
        }

        public string Name
        {
            get { return "PowerPointPptX"; }
        }

        public bool IsVisible
        {
            get { return false; }
        }
    }

    #region ShapeBase

    /// <summary>
    /// Parsed state of one shape element: the child nodes that were located, its placement in
    /// points and its transform. The constructor fills all of these in, so subclass constructors
    /// can already use Bounds and Transform.
    /// </summary>
    internal abstract class ShapeBase
    {
        internal ElementRenderer Owner;
        string id = null;
        DocumentElement2 element;
        internal BoundingRect bounds;
        internal double Rotation = 0;
        internal DocumentElement2 TextBody;
        internal DocumentElement2 TableNode;
        protected DocumentElement2 ChartNode;
        protected DocumentElement2 DiagramNode;
        internal DocumentElement2 FillNode;
        Drawing.AffineMatrix transform;
        /// <summary>
        /// Shape with an equal identity taken from the template dictionary; it is set only when
        /// this shape is the first to register its identity.
        /// </summary>
        internal ShapeBase Template;
        ShapeIdentity identity;
        internal DocumentElement2 ShapeProperties;

        public string Id
        {
            get { return id; }
            set { id = value; }
        }

        public ShapeIdentity Identity { get { return identity; } }

        public DocumentElement2 Element { get { return element; } }

        public BoundingRect Bounds { get { return bounds; } }

        public Drawing.AffineMatrix Transform { get { return transform; } }

        /// <summary>
        /// Walks from the properties child (the first of two alternative codes) to its
        /// app-properties child and then to the placeholder child; a missing step at any point
        /// yields null, so only shapes with a placeholder get an identity.
        /// </summary>
        internal ShapeIdentity ReadIdentity()
        {
            DocumentElement2 properties = element.FindChild(536874616);
            if (properties == null)
                properties = element.FindChild(536874613);
            if (properties == null)
                return null;
            DocumentElement2 appProperties = properties.FindChild(536874615);
            DocumentElement2 placeholder = null;
            if (appProperties != null)
                placeholder = appProperties.FindChild(536874926);
            if (placeholder != null)
                return new ShapeIdentity(placeholder);
            return null;
        }

        public Dictionary<int, Style> LevelStyles
        {
            get { return levelStyles; }
            set { levelStyles = value; }
        }
        /// <summary>
        /// Starts empty, so shapes without a list style still expose a usable dictionary;
        /// ReadLevelStyles replaces it instead of merging into it.
        /// </summary>
        private Dictionary<int, Style> levelStyles = new Dictionary<int, Style>(); 

        public ShapeBase(IXmlNode node, ElementRenderer owner, Stack<TransformState> transforms, ChainedDictionary<ShapeIdentity, ShapeBase> shapes, ChainedDictionary<ShapeIdentity, ShapeBase> templateShapes)
        {
            // node must be a DocumentElement2, or the cast throws InvalidCastException.
            this.element = (DocumentElement2)node;

            this.Owner = owner;
            this.TextBody = this.element.FindChild(536876592);
            if (this.TextBody != null)
            {
              // The text body's node style is applied before its level styles are parsed.
              owner.Context.Builder.ApplyNodeStyle(TextBody);
                this.ReadLevelStyles(this.TextBody);
            }

            // Table, chart and diagram nodes are looked up only under the graphic data child; when
            // either the graphic or the graphic data child is missing, all three stay null.
            DocumentElement2 graphic = this.element.FindChild(620759355);
            if (graphic != null)
            {
                DocumentElement2 graphicData = graphic.FindChild(620759356);
                if (graphicData != null)
                {
                    this.TableNode = graphicData.FindChild(620762399);
                }
                if(graphicData != null)
                this.ChartNode = graphicData.FindChild(436211998);

                if(graphicData != null)
                this.DiagramNode = graphicData.FindChild(318767927);
            }

            // Shape properties come from the first of two alternative children. The fill node is
            // then taken from the first of two alternative fill children, and the second is tried
            // only when the first is absent.
            this.ShapeProperties = this.element.FindChild(536875971);
            if (this.ShapeProperties == null)
            {
                this.ShapeProperties = this.element.FindChild(536873322);
            }
            if (this.ShapeProperties != null)
            {              
                this.FillNode = this.ShapeProperties.FindChild(620761198);
            }

            if (this.FillNode == null)
            {
                if (this.ShapeProperties != null) 
                    this.FillNode = this.ShapeProperties.FindChild(620758214);
            }
           
            // Identity and Template must be resolved before ComputeBounds below, because
            // ComputeBounds falls back to Template's bounds when this shape has no transform node.
            // A shape whose identity is already in shapes is not registered and gets no Template.
            identity = ReadIdentity();      
      
             if(identity != null && !shapes.ContainsKey(identity))
                {
                     shapes.Add(identity, this);
                     if (templateShapes != null)
                     {
                         if (templateShapes.ContainsKey(identity))
                         {
                             Template = templateShapes[identity];
                         }
                     }
                 }

            // transforms must not be empty, since Peek throws InvalidOperationException on an
            // empty stack. ComputeBounds resets transform and adds rotation and flips, and the
            // parent's transform is combined onto it afterwards.
            bounds = this.ComputeBounds(transforms.Peek().Bounds);
            transform = transform.Multiply(transforms.Peek().Transform);
        }

        /// <summary>
        /// Parses the list style reached by a one-step path from the text body into styles keyed by
        /// int. Without a list style, the current levelStyles is kept.
        /// </summary>
        internal void ReadLevelStyles(DocumentElement2 textBody)
        {
            DocumentElement2 listStyle = textBody.SelectSingleNode(new int[] { 620760176 });
            if (listStyle != null)
            {
                levelStyles = Owner.Context.Builder.Formatter.ParseStyles(listStyle);
            }
        }
        /// <summary>
        /// Checks four alternative property children in a fixed order and returns the name
        /// attribute of the nested child under the first one present, or null when none is present.
        /// The chosen child must contain that nested child and its attribute, otherwise the
        /// dereference throws NullReferenceException.
        /// </summary>
        internal string GetName()
        {
            if (element.FindChild(536874616) == null)
            {
                if (element.FindChild(536874613) == null)
                {
                    if (element.FindChild(536874611) == null)
                    {
                        if (element.FindChild(536874614) == null)
                        {
                            return null;
                        }
                        else
                        {
                            DocumentElement2 nameNode = element.FindChild(536874614).FindChild(536871826);
                            return nameNode.Attributes[3537].ToString();
                        }
                    }
                    else
                    {
                        DocumentElement2 nameNode = element.FindChild(536874611).FindChild(536871826);
                        return nameNode.Attributes[3537].ToString();
                    }
                }
                else
                {
                    DocumentElement2 nameNode = element.FindChild(536874613).FindChild(536871826);
                    return nameNode.Attributes[3537].ToString();
                }
            }
            else
            {
                DocumentElement2 nameNode = element.FindChild(536874616).FindChild(536871826);
                return nameNode.Attributes[3537].ToString();
            }
        }
    
       /// <summary>
       /// Converts offset and extents from EMU to points and places the shape from parentBounds'
       /// top-left with y growing upward. Example: parent Left 0 and Top 540, an offset of
       /// 914400/914400 EMU and extents of 1828800×914400 EMU give 72, 72, 144 and 72 points, so
       /// the result spans left 72, bottom 396, right 216, top 468.
       /// </summary>
       internal BoundingRect ComputeBounds(BoundingRect parentBounds)
        {
            double width = 0;
            double height = 0;
            double offsetX = 0;
            double offsetY = 0;
            
            // The transform node is looked for under shape properties first, and then as a direct
            // child of the element.
            DocumentElement2 properties = element.FindChild(536875971);
            if (properties == null)
            properties = element.FindChild(536873322);
            DocumentElement2 transformNode = null ;
            if (properties != null)
            transformNode = properties.FindChild(620763060) ;


            if (transformNode == null)
            {
                transformNode = element.FindChild(536876980);
            }

            BoundingRect result = new BoundingRect(0, 0, 0, 0);
            // transform is reset on every call, so repeated calls do not stack rotations or flips.
            transform = new Drawing.AffineMatrix(1, 0, 0, 1, 0, 0);

            if(transformNode!=null)
            {
                // When a transform node exists, the extents and offset children and their four
                // attributes must all be present; if one is missing, the cast or member access
                // throws.
                DocumentElement2 extents = transformNode.FindChild(620758907);
                width = ((NumberAttribute)extents.Attributes[1278]).Number / PresentationReader.EmuPerPoint;
                height = ((NumberAttribute)extents.Attributes[1284]).Number / PresentationReader.EmuPerPoint;

                DocumentElement2 offset = transformNode.FindChild(620760726);
                offsetX = ((NumberAttribute)offset.Attributes[6057]).Number / PresentationReader.EmuPerPoint;
                offsetY = ((NumberAttribute)offset.Attributes[6091]).Number / PresentationReader.EmuPerPoint;

                result = new BoundingRect(offsetX + parentBounds.Left, parentBounds.Top - offsetY - height, parentBounds.Left + offsetX + width, parentBounds.Top - offsetY);
                if (transformNode.Attributes[4470] != null)
                {
                    // The angle attribute is in 60000ths of a degree, so multiplying by π and
                    // dividing by 180·60000 gives radians; for example, 5400000 becomes π/2.
                    Rotation = (((NumberAttribute)transformNode.Attributes[4470]).Number * Math.PI / (180 * (60000)));
                }
                // The rotation turns around the rectangle's centre, which is (144, 432) for the
                // example above.
                transform = transform.Multiply(Drawing.AffineMatrix.CreateRotation(Rotation, result.Width / 2 + result.Left, result.Height / 2 + result.Bottom));

                // The matrix (-1,0,0,1,Left+Right,0) maps x to Left+Right−x, mirroring across the
                // vertical centre line; the next matrix mirrors y across the horizontal centre
                // line in the same way. Each flip applies whenever its attribute is present,
                // whatever its value.
                if (transformNode.Attributes[2118] != null)
                    transform = transform.Multiply(new Drawing.AffineMatrix(-1, 0, 0, 1, result.Left + result.Right, 0));
                if (transformNode.Attributes[2119] != null)
                    transform = transform.Multiply(new Drawing.AffineMatrix(1, 0, 0, -1, 0, result.Top + result.Bottom));
            }
            else
            {
                // With no transform node, the result is the zero rectangle unless a template shape
                // supplies its own bounds for the same parent.
                if (Template != null)
                {
                    return Template.ComputeBounds(parentBounds);
                }
            }
            return result;
        }

        /// <summary>
        /// Does nothing here; subclasses such as PictureShape override it to draw.
        /// </summary>
        public virtual void Draw(IOutputContext output, int elementId)
        {

        }

    }

    #endregion

    #region ShapeBase [Inherited]

    /// <summary>
    /// Picture shape whose bounds are enlarged by the source-rectangle values before it is drawn.
    /// </summary>
    internal class PictureShape : ShapeBase
    {

        public PictureShape(IXmlNode node, ElementRenderer owner, Stack<TransformState> transforms, ChainedDictionary<ShapeIdentity, ShapeBase> shapes, ChainedDictionary<ShapeIdentity, ShapeBase> templateShapes)
            : base(node, owner, transforms, shapes, templateShapes)
        {
            // The fill comes from the first of two alternative children. One of them must exist,
            // because fill is dereferenced without a null check.
            DocumentElement2 fill = this.Element.FindChild(536871406);
            if(fill==null)
            fill = this.Element.FindChild(620757486);
            DocumentElement2 sourceRect = fill.FindChild(620762066);

            if (sourceRect != null)
            {
                // Each of the four attributes is a fraction of the shape's size in 1/100000 units,
                // and a missing attribute adds nothing. The left and bottom values are negated so
                // that those edges move outward. Example: a width of 200 and a left value of 10000
                // move Left 20 points further left.
                if (sourceRect.Attributes.Count != 0)
                {
                    double left = ((sourceRect.Attributes[2895] != null) ?
                    ((-((NumberAttribute)sourceRect.Attributes[2895]).Number * this.bounds.Width) / (100000)) : 0) + this.bounds.Left;
                    double bottom = ((sourceRect.Attributes[361] != null) ?
                    ((-((NumberAttribute)sourceRect.Attributes[361]).Number * this.bounds.Height) / (100000)) : 0) + this.bounds.Bottom;
                    double right = ((sourceRect.Attributes[4254] != null) ?
                    ((((NumberAttribute)sourceRect.Attributes[4254]).Number * this.bounds.Width) / (100000)) : 0) + this.bounds.Right;
                    double top = ((sourceRect.Attributes[5302] != null) ?
                    ((((NumberAttribute)sourceRect.Attributes[5302]).Number * this.bounds.Height) / (100000)) : 0) + this.bounds.Top;
                    this.bounds = new BoundingRect(left, bottom, right, top);
                }
            }
        }

        /// <summary>
        /// Loads the image that the owner resolves for this element as a document and places its
        /// first page's content into the enlarged bounds. The destination state is saved before
        /// Transform is concatenated and restored afterwards, so the rotation and flips do not
        /// carry over into later drawing.
        /// </summary>
        public override void Draw(IOutputContext output, int elementId)
        {
            InputDocument source = output.Resources.Resources.LoadDocument(Owner.ResolveImage(this.Element), output.Log, null);
            int state = output.Dest.Save();
            output.Dest.ConcatMatrix(this.Transform);
            output.Dest.AppendContext(source.Pages[0].Dest, this.bounds);
            output.Dest.RestoreTo(state);
        }
    }




    #endregion

    #region PresentationReader
    /// <summary>
    /// Turns a presentation part into pages: the constructor reads everything layout needs, and
    /// Process renders. Theme, styles, master, slide size and preset shapes built here are read by
    /// layouts and shapes through this instance.
    /// </summary>
    internal class PresentationReader : InputDocument
    {

        private CoreSchemaLoader schemaLoader;
        private Publisher.InputFormatRegistry registry;
        private PageElement master;
        private IOutputContext output;
        private CoreSchemaLoader schema;
        private PackagePart presentationPart;
        private PackagePart propertiesPart;
        internal ThemeColorScheme ColorScheme;
        internal Log log;
        private WordPageFormatter builder;
        /// <summary>
        /// Counter shared by connectors and diagrams in registration order, starting at 0; a
        /// connector followed by a diagram gets ids "0" and "1".
        /// </summary>
        private int nextId;

        private List<ArticleLayout> layouts = new List<ArticleLayout>();
        private List<SlidePage> slides = new List<SlidePage>();
        private Dictionary<int, Style> defaultStyles = new Dictionary<int, Style>();


        private Dictionary<string, Style> tableStyles = new Dictionary<string, Style>();
        /// <summary>
        /// LoadSlideSize in the constructor overwrites this initial value in both of its branches.
        /// </summary>
        private BoundingRect slideSize = new BoundingRect(0, 0, 640, 480);
        private Dictionary<string, DocumentElement2> presetShapes = new Dictionary<string, DocumentElement2>();


        public PresentationReader(IO.InputSource source, PackagePart presentationPart, PackagePart propertiesPart, IOutputContext output, Publisher.InputFormatRegistry registry, CoreSchemaLoader schema, Log log)
            : base(source)
        {
            this.presentationPart = presentationPart;
            this.schema = schema;
            this.propertiesPart = propertiesPart;
            this.registry = registry;

            this.output = output;

            this.log = log;
            // Order matters here. The theme must be read before table styles, which take fonts
            // from ColorScheme. The builder must exist before any style is parsed, the slide size
            // must be known before InitializeDocument, and the master must be loaded before the
            // slides, because registering connectors and diagrams passes master to the builder.
            LoadTheme();
            builder = new WordPageFormatter(source, registry, output, null, schema, this);
            LoadDefaultTextStyles();
            LoadTableStyles();

            LoadSlideSize();
           builder.InitializeDocument(slideSize);
            
            LoadMaster();
            LoadSlides();
        }

        private void LoadDefaultTextStyles()
        {
            DocumentElement2 defaultTextStyle = ((DocumentElement2)presentationPart.XmlContent).FindChild(536872352);
            defaultStyles = Builder.Formatter.ParseStyles(defaultTextStyle);
        }

        private void LoadTableStyles()
        {
            // Table styles are read from a fixed part path; a package without that part leaves
            // tableStyles empty.
            PackagePart tableStylesPart = presentationPart.ParentPackage["/ppt/tableStyles.xml"];
            if (tableStylesPart != null)
            {
                Xml.IXmlNode root = tableStylesPart.XmlContent;
                foreach (DocumentElement2 tableStyle in root.Children3)
                {
                    ReadTableStyle(tableStyle);
                }
            }
        }

        /// <summary>
        /// Builds one Style for the table style node and one Style per child part, then files each
        /// part's Style under a numeric level in r.Levels, chosen by the part's element code. The
        /// style id attribute must be present, because the as-cast yields null and .Value then
        /// throws.
        /// </summary>
        private void ReadTableStyle(DocumentElement2 tableStyleNode)
        {
            Style r = new Style(tableStyleNode);
            string styleId = (tableStyleNode.Attributes[5208] as StringAttribute).Value;
            
            foreach (DocumentElement2 r2 in tableStyleNode.Children3)
            {
                var s = new Style(r2);
                foreach (DocumentElement2 r3 in r2.Children3)
                {
                    // One child kind supplies borders and a shadow color from its nested children;
                    // another supplies the font name and the text color.
                    if (r3.Name.LocalName.Code == 5443)
                    {
                        foreach (DocumentElement2 r4 in r3.Children3)
                        {
                            if (r4.Name.LocalName.Code == 5437)
                                ReadBorders(r4, s);

                            if (r4.Name.LocalName.Code == 2029)
                            {
                                var r5 = r4.FindChild(620761939);
                                if (r5 != null)
                                    s.Set<ColorValue>(Keys.ShadowColor, builder.Formatter.ParseColor(r5));
                            }

                        }
                    }

                    if (r3.Name.LocalName.Code == 5444)
                    {
                        var fontRef = r3.FindChild(620759188);
                        if (fontRef != null)
                        {
                            // Only the theme font references "minor" and "major" set FontName,
                            // taken from ColorScheme, so the theme must already be loaded; any
                            // other value leaves the font unset.
                            switch ((fontRef.Attributes[2627] as IdentifierAttribute).ToString())
                            {
                                case "minor":
                                    s.Set<string>(Keys.FontName, ColorScheme.MinorFont.Text);
                                    break;
                                case "major":
                                    s.Set<string>(Keys.FontName, ColorScheme.MajorFont.Text);
                                    break;
                                default:
                                    break; 
                            }
                        }

                        // The color is parsed from r3 itself, whether or not a font reference was
                        // found.
                        s.Set<ColorValue>(Keys.Color, builder.Formatter.ParseColor(r3));
                    }
                }
                // A part whose code is not listed adds no level, so its Style is dropped.
                switch (r2.Name.LocalName.Code)
                {
                    case 5993:
                        r.Levels.Add(0x0d, s);
                        break;
                    case 388:
                        r.Levels.Add(7, s);
                        break;
                    case 390:
                        r.Levels.Add(8, s);
                        break;
                    case 389:
                        r.Levels.Add(5, s);
                        break;
                    case 391:
                        r.Levels.Add(6, s);
                        break;
                    case 2077:
                        r.Levels.Add(3, s);
                        break;
                    case 2918:
                        r.Levels.Add(4, s);
                        break;
                    case 2091:
                        r.Levels.Add(1, s);
                        break;
                    case 2930:
                        r.Levels.Add(2, s);
                        break;
                    case 3556:
                        r.Levels.Add(0x09, s);
                        break;
                    case 3705:
                        r.Levels.Add(0x0a, s);
                        break;
                    case 4641:
                        r.Levels.Add(0x0b, s);
                        break;
                    case 5277:
                        r.Levels.Add(0x0c, s);
                        break;
                }
            }
            // Because this is an indexer assignment, a later table style with the same id replaces
            // an earlier one.
            this.tableStyles[styleId] = r;
        }

        /// <summary>
        /// Maps each border child to a side by its element code, then reads width and color from
        /// its line child. The width is the line's width attribute in EMU scaled by 8/12700, so
        /// 12700 gives 8.0. A border is stored only when the line has a color child, and each child
        /// with a recognised side must have a line child.
        /// </summary>
        private void ReadBorders(DocumentElement2 bordersNode, Style style)
        {
            foreach (DocumentElement2 r2 in bordersNode.Children3)
            {
                LengthUnit side = LengthUnit.None;
                switch (r2.Name.LocalName.Code)
                {
                    case 2750:
                        side = LengthUnit.End;
                        break;
                    case 2751:
                        side = LengthUnit.Begin;
                        break;
                    case 2990:
                        side = LengthUnit.Left;
                        break;
                    case 4455:
                        side = LengthUnit.Right;
                        break;
                    case 5613:
                        side = LengthUnit.Top;
                        break;
                    case 618:
                        side = LengthUnit.Bottom;
                        break;

                }

                if (side != LengthUnit.None)
                {
                    BorderSpec r3 = new BorderSpec();
                    var line = r2.FindChild(620760123);

                    if (line.Attributes[5970] != null)
                        r3.Width = (line.Attributes[5970] as NumberAttribute).Number * 8.0 / 12700.0;
                    var colorNode = line.FindChild(620761939);
                    if (colorNode != null)
                    {
                        r3.Color = builder.Formatter.ParseColor(colorNode);
                        switch (side)
                        {
                            case LengthUnit.Bottom:
                                style.Set<BorderSpec>(Keys.BorderLeft, r3);
                                break;
                            case LengthUnit.Left:
                                style.Set<BorderSpec>(Keys.BorderBottom, r3);
                                break;
                            case LengthUnit.Right:
                                style.Set<BorderSpec>(Keys.BorderRight, r3);
                                break;
                            case LengthUnit.Top:
                                style.Set<BorderSpec>(Keys.BorderTop, r3);
                                break;
                            case LengthUnit.End:
                                style.Set<BorderSpec>(Keys.BorderEnd, r3);
                                break;
                            case LengthUnit.Begin:
                                style.Set<BorderSpec>(Keys.BorderStart, r3);
                                break;
                        }
                    }
                }
            }
        }

        public WordPageFormatter Builder
        {
            get
            {
                return this.builder;
            }
        }

        public Dictionary<int, Style> DefaultStyles
        {
            get { return defaultStyles; }
            set { defaultStyles = value; }
        }

        /// <summary>
        /// Scans every relationship of the presentation part. If there are several theme
        /// relationships, the last one wins; if there is none, ColorScheme stays null.
        /// </summary>
        private void LoadTheme()
        {

            foreach (KeyValuePair<string, PackageRelationship> part in presentationPart.Relationships)
            {
                switch (part.Value.Type)
                {
                    case RelationshipType.Theme:
                        var m = new ThemeReader();
                        ColorScheme = m.ReadTheme(part.Value.GetTargetPart().XmlContent as DocumentElement2);
                        break;
                    default:
                        break;
                }
            }
        }




        /// <summary>
        /// Only the first master entry is used: its relationship id attribute is resolved through
        /// the presentation part's relationships to the master part. Without a master list, master
        /// stays null.
        /// </summary>
        private void LoadMaster()
        {
            DocumentElement2 masterList = ((DocumentElement2)presentationPart.XmlContent).FindChild(536875826);
            if (masterList == null)
                return;
            string relationId = masterList.FindChild(536875825).Attributes[285215287].ToString();
            master = new PageElement(presentationPart.Relationships[relationId].GetTargetPart(), this);
            Stack<TransformState> transforms = new Stack<TransformState>();
            transforms.Push(new TransformState(SlideSize, new Drawing.AffineMatrix(1, 0, 0, 1, 0, 0)));
          
            builder.ApplyColorNames(master);
        }

        /// <summary>
        /// For each slide entry, resolves its relationship to a part, wraps the part in an
        /// ArticleLayout and a SlidePage (whose constructor builds the layout), and adds the page.
        /// It then registers the layout's shapes and rebuilds the builder's pages, once per slide,
        /// so the builder sees the pages grow one at a time.
        /// </summary>
        private void LoadSlides()
        {
            DocumentElement2 slideList = ((DocumentElement2)presentationPart.XmlContent).FindChild(536875819);
            if (slideList == null)
                return;
            foreach (DocumentElement2 r in slideList.Children3)
            {
                string relationId = r.Attributes[285215287].ToString();
                ArticleLayout layout = new ArticleLayout(presentationPart.Relationships[relationId].GetTargetPart(), this);
                SlidePage slide = new SlidePage(this, slideSize, layout);
                this.slides.Add(slide);
                Pages.Add(slide);
                layouts.Add(layout);
                RegisterLayout(layout);
                RebuildPages();
            }
        }

        /// <summary>
        /// Points the builder at the XML document info of the group's owner before walking the
        /// children, and recurses into nested groups. The type checks are independent ifs, so a
        /// shape matching several types is handled by each matching branch.
        /// </summary>
        private void RegisterShapes(GroupShape group)
        {
            this.builder.xmlDocument = group.Owner.Source.XmlContent.Info;
            foreach (ShapeBase shape in group.Children)
            {

                if (shape is GroupShape)
                {
                    RegisterShapes((GroupShape)shape);
                }

                if (shape is ConnectorShape)
                {
                    RegisterConnector((ConnectorShape)shape);
                }

                if (shape is DiagramShape)
                {
                    RegisterDiagram((DiagramShape)shape);
                }

            }
        }

        /// <summary>
        /// Every connector gets a fresh id, but only a connector with a text body is initialised
        /// against the master.
        /// </summary>
        private void RegisterConnector(ConnectorShape shape)
        {
            shape.Id = (nextId++).ToString();
            if (shape.TextBody != null)
            {
                InitializeConnector(shape);
            }
        }

        /// <summary>
        /// Every diagram gets a fresh id, but it is appended to the builder only when a table node
        /// was found.
        /// </summary>
        private void RegisterDiagram(DiagramShape shape)
        {
            shape.Id = (nextId++).ToString();
            if (shape.TableNode != null)
            {
                AppendShape(shape);
            }
        }

        /// <summary>
        /// Example: cx 9144000 and cy 6858000 EMU give a 720×540 point slide. Without a size node,
        /// the slide size is the zero rectangle rather than the 640×480 initial value.
        /// </summary>
        private void LoadSlideSize()
        {
            DocumentElement2 root = (DocumentElement2)presentationPart.XmlContent;
            DocumentElement2 sizeNode = root.FindChild(536875830);
            if (sizeNode != null)
            {
                double height = ((NumberAttribute)sizeNode.Attributes[1284]).Number / EmuPerPoint;
                double width = ((NumberAttribute)sizeNode.Attributes[1278]).Number / EmuPerPoint;
                slideSize = new BoundingRect(0, 0, width, height);
            }
            else
            {
                slideSize = new BoundingRect(0, 0, 0, 0);
            }
        }

        private void CollectPageNodes(int elementId)
        {
            builder.CollectPageNodes(elementId);
        }

        private void Run()
        {
            builder.Run();
        }

        internal void InitializeConnector(ConnectorShape shape)
        {
            builder.Initialize(shape, master);
        }

        internal void AppendShape(ShapeBase shape)
        {
            builder.AppendNode(shape, master);
        }
        internal void PlaceFloatingObject(BoundingRect bounds, int pageIndex, string id)
        {
            builder.PlaceFloatingObject(bounds, pageIndex, id);
        }
        internal void RegisterLayout(ArticleLayout layout)
        {
            RegisterShapes(layout.Renderer);
        }

        public BoundingRect SlideSize
        {
            get { return slideSize; }
            set { slideSize = value; }
        }

        public PageElement Master
        {
            get { return master; }
            set { master = value; }
        }

        public Dictionary<string, DocumentElement2> PresetShapes
        {
            get
            {
                return presetShapes;
            }
        }

        /// <summary>
        /// Must run once per reader, because preset shapes are added with Dictionary.Add, which
        /// throws ArgumentException on a duplicate key, whether from a second call or from two
        /// definitions with the same name attribute. The definitions are parsed from an embedded
        /// resource, then the builder runs, and each page is opened as an output element, drawn
        /// only when the output has a destination, and discarded afterwards in either case.
        /// </summary>
        public void Process()
        {
            var parser = new XmlTreeParser(schema.SequenceTypes, registry.ItemTable , registry,new ChainedDictionary<Tag,Tag>());

            System.Reflection.Assembly assembly = System.Reflection.Assembly.GetExecutingAssembly();
            string resourceName = "presetShapeDefinitions.xml";
            // GetManifestResourceStream returns null when the executing assembly has no resource
            // with exactly this name.
            var parsed = parser.Parse(IO.InputSource.Create(assembly.GetManifestResourceStream(resourceName), resourceName,null,null,null,false, Source.Owner), new Log());
            var root = (parsed.RootNode);
            foreach (IXmlNode shapeDefinition in root.Children3)
            {
                presetShapes.Add(shapeDefinition.Attributes[5695].ToString(), shapeDefinition as DocumentElement2);
            }

             
                
            Run();

            // foreach casts every entry of Pages to SlidePage, so Pages must hold only SlidePage
            // instances.
            foreach (SlidePage page in this.Pages)
            {
                int id = output.BeginElement(slideSize, page);

                if (output.Dest != null)
                {
                    CollectPageNodes(id);
                    page.Draw(output, id);
                }

                output.Discard(id);
            }
        }

        public List<ArticleLayout> Layouts
        {
            get
            {
                return layouts;
            }
        }

        public Dictionary<string, Style> TableStyles
        {
            get { return tableStyles; }
        }
        public List<SlidePage> Slides
        {
            get { return slides; }
        }


        internal void RebuildPages()
        {
            builder.RebuildPages();
        }

        /// <summary>
        /// Shared by the slide size and shape bounds conversions: 12700 EMU make one point.
        /// </summary>
        public static int EmuPerPoint = 12700;
    }
    #endregion

    #region SlidePage

    /// <summary>
    /// Page bound to one slide's layout. Only the constructor that takes a layout builds it and
    /// makes Draw usable; the other two constructors leave layout null.
    /// </summary>
    internal class SlidePage : DrawingContext
    {
        private ArticleLayout layout;

        public SlidePage(InputDocument source, BoundingRect mediabox)
            : base(source, mediabox)
        {

        }

        public SlidePage(InputDocument source, BoundingRect mediabox, BoundingRect trimbox, object id)
            : base(source, mediabox, trimbox, id)
        {

        }

        public SlidePage(InputDocument source, BoundingRect mediabox, ArticleLayout layout)
            : base(source, mediabox)
        {
            this.layout = layout;
            layout.Build();
        }

        /// <summary>
        /// Renders the layout into this page's bounding box under the output element id the caller
        /// obtained from BeginElement.
        /// </summary>
        public void Draw(IOutputContext output, int elementId)
        {
          
            layout.Render(output, BBox, elementId);
        }
    }

    #endregion
}

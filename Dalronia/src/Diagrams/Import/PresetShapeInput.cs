/*
 * Loads the preset shape definitions from an embedded resource into a cache keyed by name, once,
 * at construction. It then turns a DrawingML shape or macro document into a one-page
 * InputDocument. Process opens an element on the output context and sets a default bounding box on
 * the destination. It then hands the chosen node to a ShapeConverter that shares the cache, and
 * discards the opened output state before returning. The nested EffectRenderer reads an image
 * element's effect children and applies them, in document order, to a bitmap it may replace.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using Dalronia.Drawing.Colors;
using Dalronia.Publishing;

namespace Dalronia.Diagrams.Import
{
    #region PresetShapeInput
    internal class PresetShapeInput : Publisher.Input.IDocumentSource, Publisher.Input.IInputNode
    {
        #region Constants

        /// <summary>
        /// Factor applied to raw extents and offsets before they become boxes or translations: the
        /// Centimeter-to-Percent conversion divided by 360000, so a raw value of 360000 maps to
        /// exactly that conversion factor.
        /// </summary>
        public static readonly double AngleUnitScale = Xml.UnitMath.GetConversion(Xml.Attributes.AttributeKind.Centimeter, Xml.Attributes.AttributeKind.Percent) / 360000.0;
        public static readonly double Tolerance = 2.9088820866572157E-07;

        #endregion Constants
        /// <summary>
        /// The constructor reads this name from the executing assembly's manifest resources, so the
        /// file must be embedded under exactly this name.
        /// </summary>
        private const string PresetDefinitionsResource = "presetShapeDefinitions.xml"; //this is the layout of all preset shape definitions
        private readonly CoreSchemaLoader _data;
        private readonly Publisher.InputFormatRegistry _context;
        private readonly IO.UriResolver _input;
        private readonly Xml.ElementDefinition[] _outputTags;
        /// <summary>
        /// Preset definition elements keyed by the string form of their attribute 5695. The
        /// constructor fills it once, and each ShapeConverter created by Process gets it by
        /// reference as its NodeMap.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, DocumentElement2> _presetCache = new System.Collections.Generic.Dictionary<string, DocumentElement2>();
        private readonly Collections.ChainedDictionary<Tag, Tag> _innerInputTags = new Collections.ChainedDictionary<Tag, Tag>();

        /// <summary>
        /// The whole definitions file is parsed here, so the parsing cost and any parse exception
        /// happen at construction rather than in Process.
        /// </summary>
        public PresetShapeInput(CoreSchemaLoader data, Publisher.InputFormatRegistry context)
        {
            _data = data;
            _context = context;
            _outputTags = _data.ReferenceTypes;
            _input = context.Streams;

            // DrawingML: preset shapes definitions. Load only definition layout from separate file.              
            var innerInputParser = new Xml.XmlTreeParser(_data.SequenceTypes, context.ItemTable, context, new Collections.ChainedDictionary<Tag, Tag>());
            // The parser above gets its own empty tag dictionary, not _innerInputTags, so parsing
            // the definitions leaves the Tags property untouched.
            IO.InputSource innerInputStream = IO.InputSource.Create(
                System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(PresetDefinitionsResource), PresetDefinitionsResource,
                null, null, null, false, _input);
            // A fresh Log is passed and then dropped, so messages from parsing the definitions
            // file do not reach the callers of Process.
            var definitionsDoc = innerInputParser.Parse(innerInputStream, new Log());

            // Each direct child of the root is one preset. Dictionary.Add throws ArgumentException
            // on a repeated key, so two definitions with the same name make construction fail, and
            // a child that is not a DocumentElement2 is stored as null.
            foreach (Xml.IXmlNode child in definitionsDoc.RootNode.Children3)
            {
                _presetCache.Add(child.Attributes[5695].ToString(), child as DocumentElement2);
            }
        }

        #region Dalronia.Publisher.Input.IDocumentSource Members

        /// <summary>
        /// DrawingML preset shapes.
        /// </summary>
        public string Name
        {
            get { return "DrawingML"; }
        }

        public bool IsVisible
        {
            get { return false; }
        }

        public string[] Children
        {
            get { return null; }
        }

        public Collections.ChainedDictionary<Tag, Tag> Tags
        {
            get { return _innerInputTags; }
        }

        public Xml.ElementDefinition[] Nodes
        {
            get { return _outputTags; }
        }

        /// <summary>
        /// Builds a document with one page and renders into outer.Dest only when Dest is set. With
        /// no destination, the page is still added and returned, but nothing is drawn and its BBox
        /// is left as the DrawingContext constructor made it.
        /// </summary>
        public Dalronia.Publisher.Input.InputDocument Process(Dalronia.Xml.IXmlNode doc, Dalronia.Xml.Css.StyleSheet innerOutput, Dalronia.Publisher.Output.IOutputContext outer, Log log, Dalronia.BoundingRect overridePageSettings)
        {
            Dalronia.Publisher.Input.InputDocument xdoc = new Dalronia.Publisher.Input.InputDocument(doc.Info.Source);
            Dalronia.Publisher.Input.DrawingContext page = new Dalronia.Publisher.Input.DrawingContext(xdoc, overridePageSettings);
            xdoc.Pages.Add(page);

            // The value returned here is passed to Discard at the end, pairing the two calls
            // around all rendering.
            var skipCount = outer.BeginElement(overridePageSettings, page);

            // The cast throws InvalidCastException when doc is not a DocumentElement2.
            DocumentElement2 rootNode = (DocumentElement2)doc;
            if (outer.Dest != null)
            {
                // Two element codes are tried in turn for the preset definition; the first one
                // found wins, and the extent child is searched for only inside it.
                var presetDef = rootNode.FindChild(268438181) ?? rootNode.FindChild(268435618);
                var pst = presetDef != null ? presetDef.FindChild(268437376) : null;
                // An extent child marks a preset shape. Without one, the else branch treats the
                // root either as a macro or as a holder of a text body.
                if (pst != null)
                {
                    //Set default BBox at first
                    var tempCx = ((Dalronia.Xml.Attributes.LengthAttribute)pst.Attributes.Get(1278)).GetLength(Dalronia.Xml.Attributes.AttributeKind.None, null, null);
                    // Example: a raw width of 720000 becomes twice the Centimeter-to-Percent
                    // factor once scaled.
                    tempCx *= AngleUnitScale;
                    var tempCy = ((Dalronia.Xml.Attributes.LengthAttribute)pst.Attributes.Get(1284)).GetLength(Dalronia.Xml.Attributes.AttributeKind.None, null, null);
                    tempCy *= AngleUnitScale;
                    // The box is anchored at the origin and set before rendering. Later the page
                    // copies whatever Dest.BBox holds, if it has no box of its own.
                    Dalronia.BoundingRect defaultBBox = new Dalronia.BoundingRect(0, 0, tempCx, tempCy);
                    outer.Dest.BBox = defaultBBox;
                    //Process text section
                    pst = presetDef.FindChild(620759355);
                    if (pst != null)
                    {
                        var preset = pst.FindChild(620759356);
                        if (preset != null)
                        {
                            // The converter is created for each call, but it shares _presetCache
                            // as NodeMap, so preset lookups need no reparse.
                            ShapeConverter pContext = new ShapeConverter(outer, log, _input, doc.Info.Source, _data);
                            pContext.NodeMap = _presetCache;
                            pContext.Render(preset);
                        }
                    }
                }
                else
                {
                    //For Macro output
                    DocumentElement2 macro = null;
                    // A root whose local name code is 4023 is itself the macro to render.
                    if (rootNode.Name.LocalName.Code == 4023)
                        macro = rootNode;

                    // The node found along these two codes, if any, is rendered in preference to
                    // the macro root.
                    DocumentElement2 pst2 = rootNode.SelectSingleNode(620759355, 620759356);
                    if (macro != null || pst2 != null)
                    {
                        // Unlike the preset branch, these sizes are read as plain numbers and are
                        // not scaled by AngleUnitScale. A missing attribute makes .Number throw
                        // NullReferenceException, and a non-number attribute makes the cast throw.
                        var tempCx = ((Dalronia.Xml.Attributes.NumberAttribute)rootNode.Attributes[486545234]).Number;
                        var tempCy = ((Dalronia.Xml.Attributes.NumberAttribute)rootNode.Attributes[486541687]).Number;
                        Dalronia.BoundingRect defaultBBox = new Dalronia.BoundingRect(0, 0, tempCx, tempCy);
                        outer.Dest.BBox = defaultBBox;
                        ////Process text section
                        ShapeConverter pContext = new ShapeConverter(outer, log, _input, doc.Info.Source, _data);
                        pContext.NodeMap = _presetCache;
                        // Only this branch sets currentNode, pointing it at the document root.
                        pContext.currentNode = rootNode;
                        pContext.Render(pst2 ?? macro);
                    }
                }

                // Take the page BBox from the destination
                if (xdoc.Pages[0].BBox == null)
                    page.BBox = outer.Dest.BBox;
            }

            // Discard receives the count from BeginElement even when nothing was rendered.
            outer.Discard(skipCount);
            return xdoc;
        }
        #endregion

        /// <summary>
        /// Applies the effect children of one image element to a bitmap. IsSimple reports true only
        /// when none of the five handled effect codes occurs among those children.
        /// </summary>
        public class EffectRenderer
        {
            DocumentElement2 doc;    //DrawingML image            
            CoreSchemaLoader _data;
            Dalronia.Documents.Theme.ThemeColorScheme _theme;
            Dalronia.Layout.Formatting.WordContentFormatter _context;
            /// <summary>
            /// True means no handled effect was found. The constructor sets it false as soon as any
            /// direct child has one of the five codes handled by ApplyEffects.
            /// </summary>
            private bool ContainEffects = true;
            public bool IsSimple { get { return ContainEffects; } }

            public EffectRenderer(DocumentElement2 doc_, CoreSchemaLoader data_, Dalronia.Layout.Formatting.WordContentFormatter context)
            {
                this.doc = doc_;
                _data = data_;
                _theme = context.StyleSheet;
                _context = context;
                
                // Only direct children are inspected, and the codes listed are the same ones
                // ApplyEffects acts on.
                foreach (DocumentElement2 child in doc_.Children3)
                {
                    switch (child.NameId)
                    {
                        case 466:
                        case 885:
                        case 1723:
                        case 2371:
                        case 3188:
                            ContainEffects = false;
                            break;
                        default:
                            break;
                    }
                }
            }

            #region CustomProcess
            /// <summary>
            /// Effects run in document order on the same bitmap, so each one sees the output of the
            /// ones before it. The image is passed by ref because it may be replaced, and any
            /// replaced image is disposed, so callers must use only the returned reference.
            /// </summary>
            public void ApplyEffects(ref Image image)
            {
                // A non-Bitmap image is copied into a Bitmap whenever there is at least one child,
                // which keeps every (Bitmap) cast in the loop below valid. The original image is
                // disposed.
                if (this.doc.Children3.Count > 0 && !(image is Bitmap))
                {
                    var old = image;
                    image = new Bitmap(image);
                    old.Dispose();
                }
                // The renderer is attached through Image.Tag even when no effect applies.
                image.Tag = this;

                foreach (DocumentElement2 child in doc.Children3)
                {
                    int tagIndex = child.NameId;
                    switch (tagIndex)
                    {
                        case 1723:
                            {
                                // Every child that resolves to a color is collected, but the
                                // duotone runs only when exactly two resolve.
                                List<ColorValue> colors = new List<ColorValue>();
                                {
                                    foreach (DocumentElement2 gsNode in child.Children3)
                                    {
                                        var clr = _context.ResolveColor(gsNode);
                                        if (clr != null)
                                            colors.Add(clr);
                                    }
                                }
                                // Components are taken as fractions and scaled to bytes, so 0.5
                                // gives (int)127.5 = 127. Alpha is dropped and both colors are
                                // opaque. The second color is passed to the converter first.
                                if (colors.Count == 2)
                                {
                                    Color beginCol = Color.FromArgb((int)(colors[0].Components[0] * 255), (int)(colors[0].Components[1] * 255), (int)(colors[0].Components[2] * 255));
                                    Color endCol = Color.FromArgb((int)(colors[1].Components[0] * 255), (int)(colors[1].Components[1] * 255), (int)(colors[1].Components[2] * 255));
                                    new BitmapConversion.BitmapConverter().Convert((Bitmap)image, (Bitmap)image, new Dalronia.Drawing.Conversion.Effects.DuotonePixelConverter(endCol, beginCol));
                                }
                            }
                            break;
                        case 2371:
                            new BitmapConversion.BitmapConverter().Convert((Bitmap)image, (Bitmap)image, new Dalronia.Drawing.Conversion.Effects.GrayscalePixelConverter());
                            break;
                        case 466:
                            {
                                // Lighten is read only when the attribute's Type is -1. The length
                                // is cast to int and then divided by 1000, so 45000 gives 45, 999
                                // gives 0 and -500 gives 0. Results outside 0..100 are ignored.
                                var bright = child.Attributes[5569];
                                if (bright != null && bright.Type == -1)
                                {
                                    int baseNum = (int)((Dalronia.Xml.Attributes.LengthAttribute)bright).GetLength(Dalronia.Xml.Attributes.AttributeKind.None, null, null) / 1000;
                                    if (baseNum >= 0 && baseNum <= 100)
                                    {
                                        Dalronia.Drawing.Conversion.Effects.Lighten light = new Dalronia.Drawing.Conversion.Effects.Lighten(baseNum);
                                        new BitmapConversion.BitmapConverter().Convert((Bitmap)image, (Bitmap)image, light);
                                    }
                                }
                            }
                            break;
                        case 3188:
                            {
                                // Brightness and contrast come from two attributes of one element
                                // and are applied one after the other, brightness first. Each is
                                // accepted in -100..100, so -25000 gives -25 while 150000 gives
                                // 150 and is skipped.
                                var brightNode = child.Attributes[631];
                                if (brightNode != null && brightNode.Type == -1)
                                {
                                    int baseNum = (int)((Dalronia.Xml.Attributes.LengthAttribute)brightNode).GetLength(Dalronia.Xml.Attributes.AttributeKind.None, null, null) / 1000;
                                    if (baseNum >= -100 && baseNum <= 100)
                                    {
                                        Dalronia.Drawing.Conversion.Effects.Brightness bright1 = new Dalronia.Drawing.Conversion.Effects.Brightness(baseNum);
                                        new BitmapConversion.BitmapConverter().Convert((Bitmap)image, (Bitmap)image, bright1);
                                    }
                                }
                                var conNode = child.Attributes[1103];
                                if (conNode != null && conNode.Type == -1)
                                {
                                    int baseNum = (int)((Dalronia.Xml.Attributes.LengthAttribute)conNode).GetLength(Dalronia.Xml.Attributes.AttributeKind.None, null, null) / 1000;
                                    if (baseNum >= -100 && baseNum <= 100)
                                    {
                                        Dalronia.Drawing.Conversion.Effects.Contrast contrast = new Dalronia.Drawing.Conversion.Effects.Contrast(baseNum);
                                        new BitmapConversion.BitmapConverter().Convert((Bitmap)image, (Bitmap)image, contrast);
                                    }
                                }
                            }
                            break;
                        case 885:
                            {
                                // c1 and c2 each hold the result of the last child tried in their
                                // group. A group with no child that resolves to a color leaves its
                                // variable null, even when an earlier group of the same code had
                                // set it.
                                ColorValue c1 = null;
                                ColorValue c2 = null;
                                foreach (DocumentElement2 mainChild in child.Children3)
                                {
                                    // The inner children are matched by local name hash, not by
                                    // NameId as in the outer switch.
                                    int fillIndex = mainChild.Name.LocalNameHash;
                                    switch (fillIndex)
                                    {
                                        case 887:
                                            foreach (DocumentElement2 colorChild in mainChild.Children3)
                                            {
                                                if ((c1 = _context.ResolveColor(colorChild)) != null)
                                                    break;
                                            }
                                            break;
                                        case 897:
                                            foreach (DocumentElement2 colorChild in mainChild.Children3)
                                            {
                                                if ((c2 = _context.ResolveColor(colorChild)) != null)
                                                    break;
                                            }
                                            break;
                                    }
                                }
                                if (c1 != null && c2 != null)
                                {
                                    // Unlike duotone, alpha is kept here: an alpha of 1 gives 255
                                    // and 0.5 gives 127.
                                    Color color1 = Color.FromArgb((int)(c1.Alpha * 255), (int)(c1.Components[0] * 255), (int)(c1.Components[1] * 255), (int)(c1.Components[2] * 255));
                                    Color color2 = Color.FromArgb((int)(c2.Alpha * 255), (int)(c2.Components[0] * 255), (int)(c2.Components[1] * 255), (int)(c2.Components[2] * 255));
                                    // The replacement writes into a 32bpp ARGB bitmap. An image in
                                    // any other format is first copied into a new bitmap of that
                                    // format with the same resolution, and the old bitmap is
                                    // disposed after the conversion.
                                    if (image.PixelFormat == System.Drawing.Imaging.PixelFormat.Format32bppArgb)
                                        new BitmapConversion.BitmapConverter().Convert((Bitmap)image, (Bitmap)image, new Dalronia.Drawing.Conversion.Effects.ColorReplace(color1, color2));
                                    else
                                    {
                                        Bitmap source = (Bitmap)image;
                                        image = new Bitmap(source.Width, source.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                                        ((Bitmap)image).SetResolution(source.HorizontalResolution, source.VerticalResolution);

                                        new BitmapConversion.BitmapConverter().Convert(source, (Bitmap)image, new Dalronia.Drawing.Conversion.Effects.ColorReplace(color1, color2));
                                        source.Dispose();
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            #endregion
        }
    }
    #endregion
}

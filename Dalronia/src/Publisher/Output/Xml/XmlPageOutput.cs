/*
 * Serializes document pages into an indented XML document whose root holds a pages element
 * followed by a resources element. WriteStream opens the writer together with the document and
 * pages elements, each SetOptions call writes one page through the base class's WritePage, and
 * Finish closes pages, appends resources and ends the document, so the three must be called in
 * that order. While pages are written, the overrides here turn colors, text, paths, forms and
 * bitmaps into attribute text that refers to shared objects by the names the base class indexer
 * gives them. At Finish the base class name maps are walked to emit one resource element per
 * entry, embedding font and image bytes as base64 when the settings ask for it.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing.Imaging;
using System.Collections.Generic;

using Dalronia.Configuration;
using Dalronia.Drawing;
using Dalronia.Drawing.Text;
using Dalronia.Fonts;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Text;
using ColorSpaceKind = Dalronia.Drawing.Colors.ColorSpaceKind;

namespace Dalronia.Publisher.Output.Xml
{
    /// <summary>
    /// Used to serialize document into XML format
    /// </summary>
    internal class XmlPageOutput: SvgPageWriter
    {
        /// <summary>
        /// Chunk size in bytes used when copying font and image streams into base64 text.
        /// </summary>
        private const int BufferSize = 8192;

        /// <summary>
        /// Maps output item kinds to the names written for them; filled once by the static
        /// constructor and handed to the base constructor by every instance.
        /// </summary>
        private static readonly Dictionary<OutputItemKind, string> ElementNames;

        /// <summary>
        /// Created by WriteStream and then used by SetOptions and Finish; it stays null until
        /// WriteStream has run.
        /// </summary>
        private XmlTextWriter xmlWriter;

        /// <summary>
        /// When true, SetOptions draws the page footer before the page is written.
        /// </summary>
        public bool PrepareBeforeWrite;

        static XmlPageOutput()
        {
            // The dictionary must exist and be filled before any instance constructor passes it on
            // to the base class.
            ElementNames = new Dictionary<OutputItemKind, string>();
            InitElementNames();
        }

        public XmlPageOutput(OutputContext context) : base(context, ElementNames)
        {
            // EmbedFonts and EmbedImages cast this value to AltOutputSettings, so the section must
            // hold that type or those properties throw InvalidCastException.
            OutputSettings = context.config[SettingsSection.AltOutputSettings];
        }



        protected override bool AlwaysWriteColor
        {
            get { return true; }
        }



        /// <summary>
        /// Read from the settings object on each access rather than cached at construction.
        /// </summary>
        protected override bool EmbedFonts
        {
            get { return ((AltOutputSettings)OutputSettings).EmbedFonts; }
        }



        protected override bool EmbedImages
        {
            get { return ((AltOutputSettings)OutputSettings).EmbedImages; }
        }



        protected override bool SubsetFonts
        {
            // Returns false, so WriteFonts skips EmitCodes and WriteTextAttributes skips remapping
            // glyph codes.
            get { return false; }
        }


        /// <summary>
        /// Builds a color reference from the base indexer's name for its color space plus its
        /// components. Kinds in the first group are wrapped in braces and components are optional,
        /// e.g. components 1, 0, 0 give {N(1,0,0) } with N the space's name, assuming those values
        /// format as 1 and 0; kinds in the second group give N(1,0,0) without braces, and every
        /// other kind throws.
        /// </summary>
        protected override string ColorName(ColorValue color)
        {
            var builder = new StringBuilder();
            
            switch (color.ColorSpace.Type)
            {
                case ColorSpaceKind.DeviceGray:
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.DeviceCMYK:
                case ColorSpaceKind.CalGray:
                case ColorSpaceKind.CalRGB:
                case ColorSpaceKind.Shading:
                case ColorSpaceKind.Lab:
                case ColorSpaceKind.ICCBased:
                case ColorSpaceKind.CalGray2:
                case ColorSpaceKind.Pattern:
                case ColorSpaceKind.Separation:
                case ColorSpaceKind.Indexed:
                    builder.Append('{');
                    builder.Append(this[color.ColorSpace]);
                    // Without components the result is only the braced name, such as {N}.
                    if (color.Components != null)
                    {
                        builder.Append('(');
                        CommonUtilities.AppendDoubles(color.Components, builder, ",", Precision);
                        builder.Append(") ");
                    }
                    builder.Append("}");                    
                    break;

                case ColorSpaceKind.CalGrayDirect:
                case ColorSpaceKind.CalRgb:
                case ColorSpaceKind.Lab2:
                case ColorSpaceKind.IccBased:
                    builder.Append(this[color.ColorSpace]);
                    builder.Append('(');
                    CommonUtilities.AppendDoubles(color.Components, builder, ",", Precision);
                    builder.Append(')');
                    break;

                default: throw new Exception("Incorrect or unknown color");
            }

            return builder.ToString();
        }



        protected override string ColorSpaceName(ColorSpaceKind kind)
        {
            return CommonUtilities.GetColorSpaceName(kind);
        }



        /// <summary>
        /// Writes one form element per FormNameMap entry and keeps going while writing a form's
        /// content adds more entries. Each pass snapshots the map and writes the last count entries
        /// of the snapshot, newest first; count then becomes the number added during that pass, so
        /// 3 forms whose content adds 2 more lead to a second pass over indices 4 and 3 of a
        /// 5-entry snapshot, and the loop ends when a pass adds none.
        /// </summary>
        private void WriteForms(XmlWriter writer)
        {
            if (FormNameMap.Count == 0)
                return;
            
            int count = FormNameMap.Count;

            while (count > 0)
            {
                var values = new List<KeyValuePair<PathRecorder, string>>(FormNameMap);

                for (int index = values.Count - 1; index >= values.Count - count; index--)
                {
                    writer.WriteStartElement("form");
                    writer.WriteAttributeString("id", values[index].Value);
                    // The bbox is taken from the recorder's parent, not from the recorder itself.
                    writer.WriteAttributeString("bbox", values[index].Key.Parent.BBox.ToString());
                    WriteObject(writer, values[index].Key);
                    writer.WriteEndElement();
                }

                count = FormNameMap.Count - values.Count;
            }
        }



        /// <summary>
        /// Writes one font element per FontNameMap entry: a fixed-pitch font is embedded as base64
        /// when EmbedFonts is set or it has no file path, any other font with a path gets a uri
        /// attribute, and a font with neither gets an element holding only its id.
        /// </summary>
        private void WriteFonts(XmlWriter writer)
        {
            if (FontNameMap.Count == 0)
                return;

            foreach (KeyValuePair<Font, string> pair in FontNameMap)
            {
                writer.WriteStartElement("font");
                writer.WriteAttributeString("id", pair.Value);
                
                string path = pair.Key.Location.Path;

                if (pair.Key.IsFixedPitch && (EmbedFonts || string.IsNullOrEmpty(path)))
                {
                    var ms = new MemoryStream();

                    if (SubsetFonts)
                        pair.Key.EmitCodes(null);

                    pair.Key.Save(ms, null);
                    ms.Seek(0, SeekOrigin.Begin);

                    // Starting at -1 makes the loop run at least once; it stops after a read
                    // returns 0, and that zero-length WriteBase64 call adds nothing.
                    int count = -1;
                    var buffer = new byte[BufferSize];

                    while (count != 0)
                    {
                        count = ms.Read(buffer, 0, BufferSize);
                        writer.WriteBase64(buffer, 0, count);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(path))
                        writer.WriteAttributeString("uri", path);
                }
                writer.WriteEndElement();
            }
        }



        /// <summary>
        /// With EmbedImages set, every image is re-encoded to JPEG through ToBitmap and written as
        /// base64 with type jpg whatever its source format; otherwise only its BaseURI is written.
        /// </summary>
        private void WriteImages(XmlWriter writer)
        {
            if (ImageNameMap.Count == 0)
                return;

            foreach (KeyValuePair<IRasterImage, string> pair in ImageNameMap)
            {
                writer.WriteStartElement("image");
                writer.WriteAttributeString("id", pair.Value);

                if (EmbedImages)
                {
                    writer.WriteAttributeString("type", "jpg");
                    var ms = new MemoryStream();
                    pair.Key.ToBitmap().Save(ms, ImageFormat.Jpeg);
                    ms.Seek(0, SeekOrigin.Begin);

                    int position = 0;
                    var buffer = new byte[BufferSize];

                    // Reads until the bytes consumed reach the stream length, so the final chunk
                    // may be shorter than BufferSize.
                    while (position < ms.Length)
                    {
                        int count = ms.Read(buffer, 0, buffer.Length);
                        position += count;
                        writer.WriteBase64(buffer, 0, count);
                    }
                }
                else
                {
                    writer.WriteAttributeString("uri", pair.Key.BaseURI);
                }
                writer.WriteEndElement();
            }
        }


        /// <summary>
        /// Produces x, y and the radial flag separated by spaces, with the radius added only for
        /// radial points; a radial point at (10, 20) with R 5 gives 10 20 F 5, where F is the text
        /// CommonUtilities gives for true, assuming the numbers format without decimals.
        /// </summary>
        private string FormatGradientPoint(Dalronia.Drawing.Colors.GradientPoint point)
        {
            var builder = new StringBuilder();
            CommonUtilities.AppendDoubles(new double[] { point.X, point.Y }, builder, " ", Precision);
            builder.Append(' ');
            builder.Append(CommonUtilities.ToString(point.IsRadial));

            if (point.IsRadial)
            {
                builder.Append(' ');
                CommonUtilities.AppendDouble(point.R, builder, Precision);
            }
            return builder.ToString();
        }



        /// <summary>
        /// Writes one element per ColorSpaceNameMap entry carrying its id and that kind's numeric
        /// parameters as space-separated attributes. ICCBased, CalGray2, Indexed and Separation
        /// throw NotSupportedException and any kind not listed, the device spaces included, throws
        /// as well, so such an entry makes the exception leave Finish before the document is ended.
        /// </summary>
        private void WriteColorSpaces(XmlWriter writer)
        {
            if (ColorSpaceNameMap.Count == 0)
                return;

            var builder = new StringBuilder();

            foreach (KeyValuePair<ColorModel, string> pair in ColorSpaceNameMap)
            {
                ColorSpaceKind type = pair.Key.Type;

                switch (type)
                {
                    case ColorSpaceKind.CalGray:
                        {
                            writer.WriteStartElement("cal-gray");
                            writer.WriteAttributeString("id", pair.Value);
                            var color = (CalGray)pair.Key;
                            // The builder is shared by all attributes, so its length is reset
                            // before each one is built.
                            builder.Length = 0;
                            CommonUtilities.AppendDoubles(color.WhitePoint, builder, " ", Precision);
                            writer.WriteAttributeString("white-point", builder.ToString());
                            builder.Length = 0;
                            CommonUtilities.AppendDoubles(color.BlackPoint, builder, " ", Precision);
                            writer.WriteAttributeString("black-point", builder.ToString());
                            builder.Length = 0;
                            CommonUtilities.AppendDouble(color.Gamma, builder, Precision);
                            writer.WriteAttributeString("gamma", builder.ToString());
                            writer.WriteEndElement();
                            break;
                        }

                    case ColorSpaceKind.CalRGB:
                        {
                            writer.WriteStartElement("cal-rgb");
                            writer.WriteAttributeString("id", pair.Value);
                            var color = (CalRGB)pair.Key;
                            builder.Length = 0;
                            CommonUtilities.AppendDoubles(color.WhitePoint, builder, " ", Precision);
                            writer.WriteAttributeString("white-point", builder.ToString());
                            builder.Length = 0;
                            CommonUtilities.AppendDoubles(color.BlackPoint, builder, " ", Precision);
                            writer.WriteAttributeString("black-point", builder.ToString());
                            builder.Length = 0;
                            // CalRGB gamma is a list of values joined by spaces, unlike the single
                            // CalGray gamma.
                            CommonUtilities.AppendDoubles(color.Gamma, builder, " ", Precision);
                            writer.WriteAttributeString("gamma", builder.ToString());
                            builder.Length = 0;
                            CommonUtilities.AppendDoubles(color.Matrix, builder, " ", Precision);
                            writer.WriteAttributeString("matrix", builder.ToString());
                            writer.WriteEndElement();
                            break;
                        }

                    case ColorSpaceKind.ICCBased:
                    case ColorSpaceKind.CalGray2:
                    case ColorSpaceKind.Indexed:
                        throw new NotSupportedException();

                    case ColorSpaceKind.Lab:
                        {
                            writer.WriteStartElement("lab");
                            writer.WriteAttributeString("id", pair.Value);
                            var color = (Lab)pair.Key;
                            builder.Length = 0;
                            CommonUtilities.AppendDoubles(color.WhitePoint, builder, " ", Precision);
                            writer.WriteAttributeString("white-point", builder.ToString());
                            builder.Length = 0;
                            CommonUtilities.AppendDoubles(color.BlackPoint, builder, " ", Precision);
                            writer.WriteAttributeString("black-point", builder.ToString());
                            builder.Length = 0;
                            CommonUtilities.AppendDoubles(color.Range, builder, " ", Precision);
                            writer.WriteAttributeString("range", builder.ToString());
                            writer.WriteEndElement();
                            break;
                        }

                    case ColorSpaceKind.Pattern:
                        {
                            writer.WriteStartElement("pattern");
                            writer.WriteAttributeString("id", pair.Value);
                            var color = (PatternColorSpace)pair.Key;
                            writer.WriteAttributeString("transform", FormatTransform(color.Transform));
                            writer.WriteAttributeString("tile-mode", CommonUtilities.TileModeToString(color.PaintType));
                            writer.WriteAttributeString("bbox", color.Resources.ToString());
                            // pattern-cell holds the braced, semicolon-separated names of the
                            // recorders cached in the pattern's document context.
                            writer.WriteAttributeString("pattern-cell", GetMaskReference(color.Document));
                            writer.WriteEndElement();
                            break;
                        }

                    case ColorSpaceKind.Shading:
                        {
                            writer.WriteStartElement("gradient");
                            writer.WriteAttributeString("id", pair.Value);
                            var shading = (GradientColorSpace)pair.Key;
                            writer.WriteAttributeString("transform", FormatTransform(shading.Transform));
                            writer.WriteAttributeString("a", FormatGradientPoint(shading.Start));
                            writer.WriteAttributeString("b", FormatGradientPoint(shading.End));
                            writer.WriteAttributeString("is-radial", CommonUtilities.ToString(shading.IsRadial));
                            writer.WriteAttributeString("spread-mode", CommonUtilities.SpreadMethodToString(shading.Spread));

                            // Each stop becomes its position, color and out color separated by
                            // spaces, and stops are joined by semicolons; two stops give 0 A B;1 C
                            // D, with A to D the base indexer's color names, assuming the
                            // positions format as 0 and 1.
                            string stops = string.Empty;
                            bool first = true;
                            
                            foreach (ColorStop stop in shading.Stops)
                            {
                                if (!first)
                                {
                                    stops += ";";
                                }
                                stops += CommonUtilities.FormatDouble(stop.Position, Precision) + " " + this[stop.Color] + " " + this[stop.Out];
                                first = false;
                            }

                            writer.WriteAttributeString("stops", stops);
                            writer.WriteEndElement();
                            break;
                        }

                    case ColorSpaceKind.Separation:
                        throw new NotSupportedException();

                    default:
                        throw new Exception("Incorrect or unknown Color Space");
                }
            }
        }



        protected override void WritePageContent(XmlWriter writer, PageView page)
        {}



        /// <summary>
        /// Writes color spaces, images, fonts and forms in that order inside one resources element,
        /// which is written even when every map is empty.
        /// </summary>
        private void WriteResources(XmlWriter writer)
        {
            writer.WriteStartElement("resources");
            WriteColorSpaces(writer);
            WriteImages(writer);
            WriteFonts(writer);
            WriteForms(writer);
            writer.WriteEndElement();
        }



        /// <summary>
        /// Appends an R command with centre x,y and radius r, followed by a space, through
        /// AppendPathValues.
        /// </summary>
        public override void Circle(double x, double y, double r)
        {
            AppendPathValues("R ", x, ',', y, ' ', r, ' ');
        }



        /// <summary>
        /// Appends an E command with centre x,y and radii rx,ry, followed by a space.
        /// </summary>
        public override void Line(double x, double y, double rx, double ry)
        {
            AppendPathValues("E ", x, ',', y, ' ', rx, ',', ry, ' ');
        }



        public override void Chord(double x, double y, double rx, double ry, double startAngle, double endAngle, bool clockwise)
        {
            // EA adds the start and end angles to the centre and radii, then a final 1 for
            // clockwise or 0 otherwise.
            AppendPathValues("EA", x, ',', y, ' ', rx, ',', ry, ' ', startAngle, ',', endAngle, ' ', clockwise ? '1' : '0');
        }


        /// <summary>
        /// Joins the transform values with spaces at the current precision, with no wrapper around
        /// them.
        /// </summary>
        protected override string FormatTransform(double[] values)
        {
            return CommonUtilities.FormatDoubles(values, " ", Precision);
        }

        protected string FormatTransform(AffineMatrix matrix)
        {
            // Orders the affine entries as M11 M12 M21 M22 OffsetX OffsetY.
            return FormatTransform(new double[] { matrix.M11, matrix.M12, matrix.M21, matrix.M22, matrix.OffsetX, matrix.OffsetY });
        }




        protected override void WriteFillStyle(XmlWriter writer, FillOptions fill)
        {
            // Writes nothing when there is no fill or no fill color.
            if (fill == null || fill.Color == null)
                return;

            writer.WriteAttributeString("fill", this[fill.Color]);

            // Opacity is written at two-digit precision and only when alpha is below 1, so an
            // opaque fill carries only the fill attribute.
            if (fill.color.Alpha < 1)
                writer.WriteAttributeString("fill-opacity", CommonUtilities.FormatDouble(fill.color.Alpha, 2));
        }



        /// <summary>
        /// Run-length encodes the per-glyph properties of a text span into attribute strings. Each
        /// string is a list of values separated by semicolons, and a value that covers more than
        /// one glyph gets :n once the next value starts; each property's counter (u82pos, fpos,
        /// empos and the rest) holds the length of its current run. Glyph and font runs break when
        /// the glyph index or font changes, while every other property breaks when its bit in the
        /// navigator's attribute mask is set.
        /// </summary>
        private void WriteTextAttributes(XmlWriter writer, TextSpan text)
        {
            var unicodes = new StringBuilder();
            var glyphs = new StringBuilder();
            var font = new StringBuilder();
            var em = new StringBuilder();
            var rise = new StringBuilder();
            var kerning = new StringBuilder();
            var spacing = new StringBuilder();
            var charSpacing = new StringBuilder();
            var bidi = new StringBuilder();
            var glyphWidth = new StringBuilder();
            var glyphMode = new StringBuilder();

            int u82pos = 0;
            int fpos = 0;
            int empos = 0;
            int ripos = 0;
            int kpos = 0;
            int spos = 0;
            int chpos = 0;
            int bidipos = 0;
            int gwpos = 0;
            int gmpos = 0;

            int styleCount = 0;
            
            var iter = new TextNavigator(text.StartNode);
            GlyphMetrics prevFont = null;

            bool emdef = true;
            bool ridef = true;
            bool kdef = true;
            bool sdef = true;
            bool chdef = true;
            bool bdef = true;
            bool gwdef = true;
            bool gmdef = true;
            
            while (iter.MoveNext(text.EndNode, 0xFFFF))
            {
                // Invisible entries are skipped and count toward no run.
                if (!iter.Entry.IsVisible)
                    continue;

                int mask = iter.Attributes;

                // The first visible glyph forces every mask bit on, so each property string starts
                // with a value.
                if (emdef)
                    mask = 0xFFFF;

                styleCount++;

                if (SubsetFonts && iter.Font.Font.IsEmbeddable)
                    iter.Font.UserTag = iter.Font.Font.MapCode(iter.Font.GlyphIndex);


                GlyphMetrics curFont = iter.Font;
                    
                if (emdef)
                {
                    // A UserTag of -1 means there is no remapped code, so the glyph index itself
                    // is written.
                    glyphs.Append(curFont.UserTag == -1 ? curFont.GlyphIndex : curFont.UserTag);
                    font.Append("{" + this[curFont.Font] + "}");
                }
                
                emdef = false;

                unicodes.Append((char)iter.Unicode);
                


                // Glyph indexes 7, 7, 9 first append 7, then on 9 the run of 2 closes with :2; and
                // 9 follows, giving 7:2;9; the last run never gets a count because counts are
                // written only when a run closes.
                if (prevFont != null && curFont.GlyphIndex != prevFont.GlyphIndex)
                {
                    if (u82pos > 1)
                    {
                        glyphs.AppendFormat(":{0};", u82pos);
                    }
                    else if (u82pos == 1)
                    {
                        glyphs.Append(';');
                    }

                    u82pos = 1;
                    int index = curFont.UserTag;

                    if (index == -1)
                        index = curFont.GlyphIndex;

                    glyphs.Append(index);
                }
                else
                {
                    u82pos++;
                }


                
                // Fonts are compared with Equals, so equal font objects extend the same run.
                if (prevFont != null && !curFont.Font.Equals(prevFont.Font))
                {
                    if (fpos > 1)
                    {
                        font.AppendFormat(":{0};", fpos);
                    }
                    else if (fpos == 1)
                    {
                        font.AppendFormat(";");
                    }

                    fpos = 1;
                    font.Append("{" + this[curFont.Font] + "}");
                }
                else
                {
                    fpos++;
                }
                

                
                // Bit 2 marks a new font size: sizes 12, 12, 12, 10 with the bit set on the first
                // and fourth glyph give 12:3;10.
                if ((mask & 2) != 0)
                {
                    if (empos > 1)
                    {
                        em.AppendFormat(":{0};", empos);
                    }
                    else if (empos == 1)
                    {
                        em.Append(';');
                    }

                    empos = 1;                    
                    em.Append(CommonUtilities.FormatDouble(iter.Size, Precision));                    
                }
                else
                {
                    empos++;
                }
                
                

                // Bit 128 carries horizontal scaling; a value of 1 counts as the default.
                if ((mask & 128) != 0)
                {
                    if (gwpos > 1)
                    {
                        glyphWidth.AppendFormat(":{0};", gwpos);
                    }
                    else if (gwpos == 1)
                    {
                        glyphWidth.Append(';');
                    }

                    gwpos = 1;

                    if (iter.Position != 1)
                        gwdef = false;

                    glyphWidth.Append(CommonUtilities.FormatDouble(iter.Position, Precision));
                }
                else
                {
                    gwpos++;
                }




                // Bit 1 carries the bidi level; 0 counts as the default.
                if ((mask & 1) != 0)
                {
                    if (bidipos > 1)
                    {
                        bidi.AppendFormat(":{0};", bidipos);
                    }
                    else if (bidipos == 1)
                    {
                        bidi.Append(';');
                    }

                    bidipos = 1;

                    if (iter.Value != 0)
                        bdef = false;


                    bidi.Append(iter.Value);
                }
                else
                {
                    bidipos++;
                }

                

                // Bit 64 carries the glyph mode, written as {angle,mode}; left-to-right
                // top-to-bottom with angle 0 counts as the default.
                if ((mask & 64) != 0)
                {
                    if (gmpos > 1)
                    {
                        glyphMode.AppendFormat(":{0};", gmpos);
                    }
                    else if (gmpos == 1)
                    {
                        glyphMode.Append(';');
                    }

                    gmpos = 1;

                    if (iter.Style.Mode != TextAlignment.LrTb || iter.Style.Angle != 0)
                        gmdef = false;

                    glyphMode.Append("{" + iter.Style.Angle + "," + (int)iter.Style.Mode + "}");
                }
                else
                {
                    gmpos++;
                }




                // Bit 8 carries the rise offset; 0 counts as the default.
                if ((mask & 8) != 0)
                {
                    if (ripos > 1)
                    {
                        rise.AppendFormat(":{0};", ripos);
                    }
                    else if (ripos == 1)
                    {
                        rise.Append(';');
                    }

                    ripos = 1;

                    if (iter.Offset != 0)
                        ridef = false;

                    rise.Append(CommonUtilities.FormatDouble(iter.Offset, Precision));
                }
                else
                {
                    ripos++;
                }


                
                // Bit 4 carries kerning; 0 counts as the default.
                if ((mask & 4) != 0)
                {
                    if (kpos > 1)
                    {
                        kerning.AppendFormat(":{0};", kpos);
                    }
                    else if (kpos == 1)
                    {
                        kerning.Append(';');
                    }

                    kpos = 1;

                    if (iter.Kerning != 0)
                        kdef = false;

                    kerning.Append(CommonUtilities.FormatDouble(iter.Kerning, Precision));
                }
                else
                {
                    kpos++;
                }



                // Bit 16 carries the advance written as word-spacing; 0 counts as the default.
                if ((mask & 16) != 0)
                {
                    if (spos > 1)
                    {
                        spacing.AppendFormat(":{0};", spos);
                    }
                    else if (spos == 1)
                    {
                        spacing.Append(';');
                    }

                    spos = 1;

                    if (iter.Advance != 0)
                        sdef = false;


                    spacing.Append(CommonUtilities.FormatDouble(iter.Advance, Precision));
                }
                else
                {
                    spos++;
                }




                // Bit 32 carries character spacing; 0 counts as the default.
                if ((mask & 32) != 0)
                {
                    if (chpos > 1)
                    {
                        charSpacing.AppendFormat(":{0};", chpos);
                    }
                    else if (chpos == 1)
                    {
                        charSpacing.Append(';');
                    }

                    chpos = 1;

                    if (iter.Spacing != 0)
                        chdef = false;

                    charSpacing.Append(CommonUtilities.FormatDouble(iter.Spacing, Precision));
                }
                else
                {
                    chpos++;
                }


                // The previous glyph's metrics decide the glyph and font run breaks on the next
                // pass.
                prevFont = curFont;
            }

            // unicodes, font and em are always written; glyphs only when fonts are embedded.
            writer.WriteAttributeString("unicodes", unicodes.ToString());

            if (EmbedFonts)
                writer.WriteAttributeString("glyphs", glyphs.ToString());

            writer.WriteAttributeString("font", font.ToString());
            writer.WriteAttributeString("em", em.ToString());

            // An optional attribute is left out only when one run covers every visible glyph, so
            // its counter equals styleCount, and no non-default value was seen; 5 glyphs with rise
            // 0 set only on the first end with ripos 5 and ridef true, so rise is omitted.
            if (ripos != styleCount || !ridef)
                writer.WriteAttributeString("rise", rise.ToString());

            if (kpos != styleCount || !kdef)
                writer.WriteAttributeString("kerning", kerning.ToString());

            if (spos != styleCount || !sdef)
                writer.WriteAttributeString("word-spacing", spacing.ToString());

            if (chpos != styleCount || !chdef)
                writer.WriteAttributeString("char-spacing", charSpacing.ToString());

            if (bidipos != styleCount || !bdef)
                writer.WriteAttributeString("bidi-level", bidi.ToString());

            if (gwpos != styleCount || !gwdef)
                writer.WriteAttributeString("h-scaling", glyphWidth.ToString());

            if (gmpos != styleCount || !gmdef)
                writer.WriteAttributeString("glyph-mode", glyphMode.ToString());
        }


        protected override void WriteGlyphRun(AffineMatrix matrix, TextLayouter.RunState run)
        {}


        protected override int GetFontId(TextData data)
        {
            return 0;
        }




        /// <summary>
        /// Writes a text element only for text with at least one visible entry; the loop stops at
        /// the first visible entry, leaving visible true only when none was found.
        /// </summary>
        protected override void WriteText(XmlWriter writer, TextGraphic graphic)
        {

            if (graphic.Text.IsEmpty)
                return;

            bool visible = true;
            var iter = new TextNavigator(graphic.Text.StartNode);

            while (visible && iter.MoveNext(graphic.Text.EndNode, 0xFFFF))
                visible = !iter.Entry.IsVisible;

            if (visible)
                return;

            writer.WriteStartElement("text");
            
            if (!AffineMatrix.IsNullOrIdentity(graphic.Transform))
            {
                // The graphic's transform is multiplied by the current matrix on one side and its
                // inverse on the other, then written as six numbers.
                AffineMatrix t = CurrentMatrix.Multiply(graphic.Transform).Multiply(CurrentMatrix.Invert());
                var array = new double[] { t.M11, t.M12, t.M21, t.M22, t.OffsetX, t.OffsetY };
                writer.WriteAttributeString("transform", FormatTransform(array));
            }

            // A style of 0 writes no writing-mode attribute; any other style is written as its
            // integer value.
            if (graphic.Style != 0)
                writer.WriteAttributeString("writing-mode", ((int)graphic.Style).ToString());

            WriteTextAttributes(writer, graphic.Text);
            WriteFillStyle(writer, graphic.FillOptions);
            WriteStrokeAttributes(writer, graphic.StrokeOptions);
            writer.WriteEndElement();
        }


        /// <summary>
        /// A form reference is the base indexer's name for the form in braces, such as {N}.
        /// </summary>
        protected override string GetFormName(PathRecorder form)
        {
            return "{" + this[form] + "}";
        }


        /// <summary>
        /// Joins the names of the recorders in the context's state cache with semicolons inside
        /// braces, so an empty cache gives {} and three recorders give {A;B;C}.
        /// </summary>
        protected override string GetMaskReference(GraphicsContext context)
        {
            string s = "{";
            bool first = true;

            foreach (PathRecorder recorder in context.StateCache)
            {
                if (!first)
                {
                    s += ";";
                }
                s += this[recorder];
                first = false;
            }

            return s + "}";
        }


        /// <summary>
        /// The label is only the bounding rectangle's text.
        /// </summary>
        protected override string GetFormLabel(PathRecorder form, BoundingRect bbox)
        {
            return bbox.ToString();
        }



        /// <summary>
        /// A bitmap element refers to its image by the base indexer's name instead of carrying
        /// pixel data.
        /// </summary>
        protected override void WriteImage(XmlWriter writer, BitmapGraphic bitmap)
        {
            writer.WriteStartElement("bitmap");
            writer.WriteAttributeString("bbox", bitmap.Position.ToString());
            writer.WriteAttributeString("image", this[bitmap.Bitmap]);
            writer.WriteEndElement();
        }



        protected override void WritePageAttributes(XmlWriter writer, PageView page)
        {
            writer.WriteAttributeString("bbox", page.BBox.ToString());
            // The label is the page number as text.
            writer.WriteAttributeString("label", page.Number.ToString());
        }



        /// <summary>
        /// Returns a new default matrix for every page rather than one built from the page.
        /// </summary>
        protected override AffineMatrix GetPageMatrix(PageView page)
        {
            return new AffineMatrix();
        }


        /// <summary>
        /// Must run after WriteStream and the last SetOptions: the first WriteEndElement closes
        /// pages, resources follow inside document, then document is closed. Writing resources last
        /// means the name maps hold every entry added while pages were written. The writer is
        /// flushed but not closed, so the stream stays open for the caller.
        /// </summary>
        public override void Finish()
        {
            xmlWriter.WriteEndElement();
            WriteResources(xmlWriter);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();
            xmlWriter.Flush();
        }

        /// <summary>Write page to serializing output stream</summary>
        /// <param name="page">page</param>
        public override void SetOptions(PageView page)
        {
            if (PrepareBeforeWrite)
                page.DrawFooter();
            
            // Each call writes one page inside the pages element opened by WriteStream.
            WritePage(xmlWriter, page);            
        }




        public override bool IsComplete
        {
            get { return false;}
        }
        

        /// <summary>Begin construction for serializing document pipeline</summary>
        /// <param name="stream">output stream.</param>
        public override void WriteStream(Stream stream, Log log, double scale)
        {
            // The base class is set up first; then a StreamWriter over the same stream is wrapped
            // in the XmlTextWriter the other methods use.
            base.WriteStream(stream, log, scale);
            var sw = new StreamWriter(stream);
            xmlWriter = new XmlTextWriter(sw);

            // Nested elements are indented by three spaces.
            xmlWriter.Formatting = System.Xml.Formatting.Indented;
            xmlWriter.IndentChar = ' ';
            xmlWriter.Indentation = 3;

            xmlWriter.WriteStartDocument();
            // document and pages stay open until Finish closes them.
            xmlWriter.WriteStartElement("document");
            // The namespace is written as an ordinary xmlns attribute on the root element.
            xmlWriter.WriteAttributeString("xmlns", "http://www.vendor.example/schemas/doc");
            xmlWriter.WriteStartElement("pages");
        }

        /// <summary>
        /// Group and TransformedGroup share the name group, so both kinds are written under the
        /// same name.
        /// </summary>
        private static void InitElementNames()
        {
            ElementNames[OutputItemKind.Clip] = "clip-region";
            ElementNames[OutputItemKind.FormLabel] = "bbox";
            ElementNames[OutputItemKind.FormName] = "form-link";
            ElementNames[OutputItemKind.Form] = "form";
            ElementNames[OutputItemKind.Group] = "group";
            ElementNames[OutputItemKind.TransformedGroup] = "group";
            ElementNames[OutputItemKind.Path] = "path";
            ElementNames[OutputItemKind.Text] = "text";
            ElementNames[OutputItemKind.Layer] = "layer";
            ElementNames[OutputItemKind.Layers] = "layers";
            ElementNames[OutputItemKind.Ocg] = "ocg";
            ElementNames[OutputItemKind.Page] = "page";
            ElementNames[OutputItemKind.PathData] = "path-data";
            ElementNames[OutputItemKind.Transform] = "transform";
            ElementNames[OutputItemKind.ZIndex] = "z-index";
            ElementNames[OutputItemKind.Mask] = "mask";
            ElementNames[OutputItemKind.Stroke] = "stroke";
            ElementNames[OutputItemKind.StrokeOpacity] = "stroke-opacity";
            ElementNames[OutputItemKind.StrokeStartLineCap] = "stroke-cap-style";
            ElementNames[OutputItemKind.StrokeLineJoin] = "stroke-line-join";
            ElementNames[OutputItemKind.StrokeMiterLimit] = "stroke-miter-limit";
            ElementNames[OutputItemKind.StrokeThickness] = "stroke-line-width";
            ElementNames[OutputItemKind.StrokeDashArray] = "stroke-dash-array";
            ElementNames[OutputItemKind.StrokeDashOffset] = "stroke-dash-offset";
        }
    }
}

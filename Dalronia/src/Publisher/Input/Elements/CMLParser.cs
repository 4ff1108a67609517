/*
 * Turns an XML description of graphics into the program's drawing objects. A resources section is
 * parsed first into dictionaries of images, fonts, color spaces, patterns, gradients and forms,
 * each keyed by its id. Page content is parsed afterwards and looks those ids up. Pages and forms
 * are made of layers, each holding one root group whose children are paths, text runs, images,
 * form references and nested groups. Path geometry, colors and per-character text properties are
 * packed into compact string attributes, which the private readers walk with a moving index, while
 * the currentDocument field names the graphics context that layers are written into.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Fonts;
using Dalronia.IO;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Text;
using Dalronia.Xml;
using Font = Dalronia.Fonts.Font;
using ColorSpaceKind = Dalronia.Drawing.Colors.ColorSpaceKind;

#endregion //Using Directives

namespace Dalronia.Publisher.Input.Elements
{
    /// <summary>
    /// Keeps state across calls, so ParseResources must run before ParseFormPage: page content
    /// resolves fonts, images, colors and forms only by the ids ParseResources stored, and most
    /// unknown ids fail at a dictionary lookup.
    /// </summary>
    internal class CMLParser
    {
        #region Private Fields

        /// <summary>
        /// Number of leading font bytes read and compared when deciding whether new font data
        /// matches a font that is already open.
        /// </summary>
        private const int DEFAULT_DATA_LENGTH = 1024;

        /// <summary>
        /// Attribute definitions used to read every attribute; it is set once by the constructor.
        /// </summary>
        private SchemaNames xml;

        /// <summary>
        /// Output context set by ParseResources; forms and group masks are added to its Forms
        /// collection, so ParseResources must have run before any group with a mask is parsed.
        /// </summary>
        private OutputContext mainDocument;
        /// <summary>
        /// Graphics context that ParseLayer writes into; ParseFormPage points it at the page, and
        /// the Form resource case points it at a new form and restores it afterwards.
        /// </summary>
        private GraphicsContext currentDocument;

        /// <summary>
        /// Base against which font URIs from the resources are resolved.
        /// </summary>
        private UriResolver baseURI;

        #endregion

        #region Internal Fields

        /// <summary>
        /// Resource dictionaries keyed by the id attribute; they are filled through the indexer, so
        /// a repeated id replaces the earlier entry.
        /// </summary>
        private Dictionary<string, IRasterImage> _images = new Dictionary<string, IRasterImage>();
        private Dictionary<string, Font> _fonts = new Dictionary<string, Font>();
        private Dictionary<string, GraphicsContext> _forms = new Dictionary<string, GraphicsContext>();
        private Dictionary<String, ColorModel> _colors = new Dictionary<string, ColorModel>();
        /// <summary>
        /// Every font created by ParseAndLoadFont, mapped to the URI it came from or to null for
        /// fonts embedded as base64; it is searched to reuse fonts, and Clear does not empty it.
        /// </summary>
        private Dictionary<Font, string> _controldFonts = new Dictionary<Font, string>();
        #endregion

        #region Constructors

        public CMLParser(SchemaNames xmlNames)
        {
            xml = xmlNames;
        }

        #endregion //Constructors

        #region get attribute

        /// <summary>
        /// Returns the attribute's text, or null when the element lacks it, so callers can treat
        /// missing attributes as optional.
        /// </summary>
        private string GetAttribute(XmlElementNode node, AttributeDefinition name)
        {
            var attribute = node.Attributes[name];
            if (attribute == null)
            {
                return null;
            }
            return attribute.ToString();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Strips the first and last character of the value, a bracketed list such as "{a;b}", and
        /// splits the rest on ';', each part being a form id. For each id in turn, the form's state
        /// and bounding box are copied onto the target, so with "{a;b}" the target ends up with
        /// form b's state and box. An id that is not in _forms throws at the lookup.
        /// </summary>
        private void ParseRect(NumberReader value, GraphicsContext form)
        {
            string[] bbox = value.Substring(1, value.Length - 2).ToString().Split(new char[] { ';' });
            BoundingRect rect = null;
            foreach (string bboxString in bbox)
            {
                form.ActiveTarget.activeState = _forms[bboxString].ActiveTarget.activeState;
                rect = _forms[bboxString].BBox;
            }
            form.BBox = rect;
        }


        /// <summary>
        /// Reads a gradient end point: the first two numbers become opacity and width, then a word
        /// is parsed as a boolean. When the word is false, a two-value point is returned; when it
        /// is true, the index moves past the word and a third number is read, giving a three-value
        /// point.
        /// </summary>
        private GradientPoint ReadColor(NumberReader data)
        {
            int ix = 0;
            double opacity;
            data.TryParseDouble(ref ix, out opacity);

            double width;
            data.TryParseDouble(ref ix, out width);

            data.SkipWhitespace(ref ix);
            int count2 = data.CountIdentifierChars(ix);
            string strWidth = data.Substring(ix, count2).ToString();
            if (!CommonUtilities.ParseBool(strWidth))
                return new GradientPoint(opacity, width);
            else
            {
                ix += count2;
                double phase;
                data.TryParseDouble(ref ix, out phase);

                return new GradientPoint(opacity, width, phase);
            }
        }

        /// <summary>
        /// Parses a color written as a color space followed by an optional component list, such as
        /// "{cs1}(0.2,0.4)" for a resource space or a space name followed by components; with no
        /// '(' the space is returned with null components.
        /// </summary>
        private ColorValue ReadColorSpace(NumberReader table, double strokeOpacity)
        {
            // ix2 marks the end of the space name; setting it to Length when '(' is absent lets
            // the name run to the end and later signals that there are no components.
            int ix2 = table.IndexOf('(', 0);
            if (ix2 == -1) { ix2 = table.Length; }

            ColorModel colorSpace = null;
            // A braced name refers to a resource color space by id; the ix2 - 2 characters after
            // the '{' form the key, so for "{cs1}(0.5)" the '(' is at 5 and the key is the 3
            // characters "cs1".
            if (table[0] == '{')
            {
                colorSpace = _colors[table.ToString(1, ix2 - 2)];
            }
            else
            {
                ColorSpaceKind type;
                if (!CommonUtilities.TryGetColorSpace(table.ToString(0, ix2), out type))
                    throw new ArgumentException("Unknown Color Space");

                // Only IccBased maps to a space here, the sRGB instance; Lab2, Indexed and CalRgb
                // throw NotSupportedException, and any other kind leaves colorSpace null and is
                // rejected below.
                switch (type)
                {
                    case ColorSpaceKind.Lab2:
                        throw new NotSupportedException();
                    case ColorSpaceKind.Indexed:
                        throw new NotSupportedException();
                    case ColorSpaceKind.CalRgb:
                        throw new NotSupportedException();
                    case ColorSpaceKind.IccBased:
                        colorSpace = SRgbColorSpace.Instance;
                        break;
                }
            }
            if (colorSpace == null) { throw new ArgumentException("Unknown Color Space"); }
            List<double> dd = new List<double>();
            if (ix2 == table.Length)
                return new ColorValue(strokeOpacity, colorSpace, null);
            else
            {
                // Skips the '(' and reads comma-separated numbers; each must parse or an
                // ArgumentException is thrown, and the loop ends at the first position with no
                // comma.
                ix2++;
                do
                {
                    double r_value;
                    bool ok = table.TryParseDouble(ref ix2, out r_value);
                    if (!ok) { throw new ArgumentException("Incorrect color component"); }
                    dd.Add(r_value);
                }
                while (table.TrySkipOptional(',', ref ix2));
                return new ColorValue(strokeOpacity, colorSpace, dd.ToArray());
            }
        }

        /// <summary>
        /// Builds stroke settings from the stroke attributes and returns null when there is no
        /// Stroke color, so the caller gets no outline. Opacity defaults to 1.0 and is read first
        /// because it is passed into the color.
        /// </summary>
        private StrokeOptions ParseStrokeOptions(XmlElementNode xmlData)
        {
            StrokeOptions shape = new StrokeOptions();
            double strokeOpacity = 1.0;
            string strOpacity = GetAttribute(xmlData, xml.StrokeOpacity);
            if (strOpacity != null)
                strokeOpacity = CommonUtilities.ReadDouble(strOpacity);

            strOpacity = GetAttribute(xmlData, xml.Stroke);
            if (strOpacity != null)
                shape.color = ReadColorSpace((NumberReader)strOpacity, strokeOpacity);
            else
                return null;

            strOpacity = GetAttribute(xmlData, xml.StrokeCapStyle);
            // The cap style is written as an integer and cast to the enum.
            if (strOpacity != null)
                shape.lineCap = (LineCap2)int.Parse(strOpacity);

            strOpacity = GetAttribute(xmlData, xml.StrokeLineJoin);
            if (strOpacity != null)
                shape.lineJoin = CommonUtilities.ParseLineJoin(strOpacity);

            strOpacity = GetAttribute(xmlData, xml.StrokeMiterLimit);
            if (strOpacity != null)
                shape.MiterLimit2 = CommonUtilities.ReadDouble(strOpacity);

            strOpacity = GetAttribute(xmlData, xml.StrokeLineWidth);
            if (strOpacity != null)
                shape.Width3 = CommonUtilities.ReadDouble(strOpacity);

            // The dash offset is read before the array because the two are combined into one
            // NumberList; an offset without a dash array is dropped, and an array without an
            // offset uses 0.
            double v = 0;
            strOpacity = GetAttribute(xmlData, xml.StrokeDashOffset);
            if (strOpacity != null)
            {
                v = CommonUtilities.ReadDouble(strOpacity);
            }
            strOpacity = GetAttribute(xmlData, xml.StrokeDashArray);
            if (strOpacity != null)
            {
                shape.DashStyle2 = new NumberList(CommonUtilities.ParseDoubles(strOpacity), v);
            }

            return shape;
        }

        /// <summary>
        /// Reads one run-length entry of an integer list written as "value[:count];", advancing the
        /// index past it. The count says how many characters the entry covers: "5:3;" gives 5 for
        /// three characters and "5;" gives 5 for one. The last entry needs no ';' when it ends the
        /// data and gets count Int32.MaxValue, so it applies to every remaining character; any
        /// other character after the value throws.
        /// </summary>
        private int ReadTextLength(NumberReader data, ref int ix, out int count)
        {
            int length;
            data.TryParseInt(ref ix, out length);
            if (ix == data.Length)
            {
                count = Int32.MaxValue;
                return length;
            }
            if (data[ix] == ':')
            {
                ix++;
                data.TryParseInt(ref ix, out count);
            }
            else
            {
                count = 1;
            }
            if (data.TrySkipOptional(';', ref ix))
                return length;
            throw new Exception("Incorrect data format");
        }

        /// <summary>
        /// Uses the same run-length entry format as ReadTextLength, but with a floating-point
        /// value. For example, "12:3;10" yields 12 with count 3 and leaves the index at the '1' of
        /// 10, and the next call yields 10 with count Int32.MaxValue.
        /// </summary>
        private double ReadValue(NumberReader data, ref int ix, out int count)
        {
            double value;
            data.TryParseDouble(ref ix, out value);
            if (ix == data.Length)
            {
                count = Int32.MaxValue;
                return value;
            }
            if (data[ix] == ':')
            {
                ix++;
                data.TryParseInt(ref ix, out count);
            }
            else
            {
                count = 1;
            }
            if (data.TrySkipOptional(';', ref ix))
                return value;
            throw new Exception("Incorrect data format");
        }

        /// <summary>
        /// Reads a font entry "{key}" with the same optional ":count" and ';' suffix; the key
        /// between the braces is looked up in _fonts, which ParseResources fills from font
        /// resources.
        /// </summary>
        private Font ReadFont(NumberReader data, ref int ix, out int count)
        {
            int tmp = data.IndexOf('{', ix) + 1;
            int tmp2 = data.IndexOf('}', tmp);
            Font font = _fonts[data.Substring(tmp, tmp2 - tmp).ToString()];
            ix = tmp2 + 1;
            if (ix == data.Length)
            {
                count = Int32.MaxValue;
                return font;
            }
            if (data[ix] == ':')
            {
                ix++;
                data.TryParseInt(ref ix, out count);
            }
            else
            {
                count = 1;
            }
            if (data.TrySkipOptional(';', ref ix))
                return font;
            throw new Exception("Incorrect data format");
        }

        /// <summary>
        /// Reads an entry "{mode,alignment}" of two integers and turns it into a
        /// WritingOrientation; both must parse or an exception is thrown, and the count suffix
        /// follows the same rules as ReadTextLength.
        /// </summary>
        private WritingOrientation ReadBlend(NumberReader data, ref int ix, out int count)
        {
            WritingOrientation blend;
            int tmp = data.IndexOf('{', ix) + 1;
            int tmp2 = data.IndexOf('}', tmp);
            int mode, alpha;
            int pos = data.IndexOf(',', tmp);
            if (int.TryParse(data.Substring(tmp, pos - tmp).ToString(), out mode)
                && int.TryParse(data.Substring(pos + 1, tmp2 - pos - 1).ToString(), out alpha))
            {
                blend = WritingOrientation.Create(mode, (TextAlignment)alpha);
            }
            else
            {
                throw new Exception("Incorrect data format");
            }
            ix = tmp2 + 1;
            if (ix == data.Length)
            {
                count = Int32.MaxValue;
                return blend;
            }
            if (data[ix] == ':')
            {
                ix++;
                data.TryParseInt(ref ix, out count);
            }
            else
            {
                count = 1;
            }
            if (data.TrySkipOptional(';', ref ix))
                return blend;
            throw new Exception("Incorrect data format");
        }

        /// <summary>
        /// Any nonzero number is true, so "0" is false and "1" or "0.5" is true.
        /// </summary>
        private bool ReadBool(NumberReader data, ref int ix)
        {
            return ReadDouble(data, ref ix) != 0.0;
        }

        /// <summary>
        /// Skips spaces and commas before the number, so path arguments can be separated by either,
        /// as in "M 10,20"; a missing or malformed number throws.
        /// </summary>
        private double ReadDouble(NumberReader data, ref int ix)
        {
            while (data[ix] == ' ' || data[ix] == ',')
            {
                ix++;
            }
            double res;
            if (!data.TryParseDouble(ref ix, out res))
            {
                throw new Exception("Incorrect path data");
            }

            return res;
        }

        /// <summary>
        /// Interprets path data as single-letter commands, each followed by a fixed number of
        /// arguments read with ReadDouble. The current point is tracked so H, V and A can use the
        /// coordinate they do not supply.
        /// </summary>
        private PathBuilder<double> ParsePath(NumberReader pathData)
        {
            int ix = 0;
            PathBuilder<double> path = new PathBuilder<double>();
            Vector2D current = default(Vector2D);
            // Each pass consumes one command letter and then its arguments; the loop ends when
            // SkipWhitespace returns false.
            while (pathData.SkipWhitespace(ref ix))
            {
                char c = pathData[ix++];
                switch (c)
                {
                    case 'M':
                        {
                            double x = ReadDouble(pathData, ref ix);
                            double y = ReadDouble(pathData, ref ix);
                            current.X = x;
                            current.Y = y;

                            path.MoveTo(x, y);
                        }
                        break;
                    // Takes six arguments; the last pair becomes the current point.
                    case 'C':
                        {
                            double a = ReadDouble(pathData, ref ix);
                            double b = ReadDouble(pathData, ref ix);
                            double c2 = ReadDouble(pathData, ref ix);
                            double d2 = ReadDouble(pathData, ref ix);
                            double e2 = ReadDouble(pathData, ref ix);
                            double f2 = ReadDouble(pathData, ref ix);
                            current.X = e2;
                            current.Y = f2;

                            path.SetEndPoint(a, b, c2, d2, e2, f2);
                        }
                        break;
                    // Takes four arguments, which are passed to Ellipse; the second pair becomes
                    // the current point.
                    case 'Q':
                        {
                            double a = ReadDouble(pathData, ref ix);
                            double b = ReadDouble(pathData, ref ix);
                            double c2 = ReadDouble(pathData, ref ix);
                            double d2 = ReadDouble(pathData, ref ix);
                            current.X = c2;
                            current.Y = d2;

                            path.Ellipse(a, b, c2, d2);
                        }
                        break;
                    // The fill-rule value is read only to advance past it and is not used.
                    case 'F': // <fill rule>
                        ReadDouble(pathData, ref ix);
                        path.EndPath();
                        break;
                    // Resets the tracked point to the default vector, so a following H or V takes
                    // its missing coordinate as 0.
                    case 'Z':
                        path.BeginPath();
                        current = default(Vector2D);
                        break;
                    case 'L':
                        {
                            double x = ReadDouble(pathData, ref ix);
                            double y = ReadDouble(pathData, ref ix);
                            current.X = x;
                            current.Y = y;
                            path.SetPosition(x, y);
                        }
                        break;
                    // Keeps current.Y; for example, after "L 5 7", "H 9" calls SetPosition(9, 7).
                    case 'H':
                        double xt = ReadDouble(pathData, ref ix);
                        current.X = xt;
                        path.SetPosition(xt, current.Y);
                        break;
                    case 'V':
                        double yv = ReadDouble(pathData, ref ix);
                        current.Y = yv;
                        path.SetPosition(current.X, yv);
                        break;
                    // R and E do not update the current point, so a later H, V or A still starts
                    // from the point set before them.
                    case 'R':
                        {
                            double x = ReadDouble(pathData, ref ix);
                            double y = ReadDouble(pathData, ref ix);
                            double radius = ReadDouble(pathData, ref ix);
                            path.Circle(x, y, radius);
                        }
                        break;
                    // "EA" takes seven arguments, the last read as a boolean, for Chord; a plain
                    // "E" takes four for Line.
                    case 'E':
                        if (pathData[ix] == 'A')
                        {
                            ix++;//A
                            double x = ReadDouble(pathData, ref ix);
                            double y = ReadDouble(pathData, ref ix);
                            double radius_x = ReadDouble(pathData, ref ix);
                            double radius_y = ReadDouble(pathData, ref ix);
                            double start = ReadDouble(pathData, ref ix);
                            double sweep = ReadDouble(pathData, ref ix);
                            bool clockwise = ReadBool(pathData, ref ix);
                            path.Chord(x, y, radius_x, radius_y, start, sweep, clockwise);

                        }
                        else
                        {
                            double start = ReadDouble(pathData, ref ix);
                            double top = ReadDouble(pathData, ref ix);
                            double left = ReadDouble(pathData, ref ix);
                            double bottom = ReadDouble(pathData, ref ix);
                            path.Line(start, top, left, bottom);
                        }
                        break;
                    // The arc starts at the tracked current point, which is captured before it is
                    // replaced by the end point.
                    case 'A':
                        {
                            double radiusX = ReadDouble(pathData, ref ix);
                            double radiusY = ReadDouble(pathData, ref ix);
                            double rotation = ReadDouble(pathData, ref ix);
                            bool largeArc = ReadBool(pathData, ref ix);
                            bool sweep = ReadBool(pathData, ref ix);
                            double x = ReadDouble(pathData, ref ix);
                            double y = ReadDouble(pathData, ref ix);
                            double startX = current.X;
                            double startY = current.Y;
                            current.X = x;
                            current.Y = y;
                            path.Bezier(startX, startY, x, y, radiusX, radiusY, rotation, largeArc, sweep);
                        }
                        break;
                    // Unknown letters are ignored without consuming any argument.
                    default:
                        break;
                }
            }
            return path;
        }

        /// <summary>
        /// Returns null for a path element without path data. The fill is created only when a Fill
        /// attribute exists, with FillOpacity defaulting to 1.0, and the stroke may be null as
        /// well.
        /// </summary>
        private PathGraphic ParsePath(XmlElementNode path)
        {
            var xpath = path.Attributes[xml.PathData];
            if (xpath == null)
                return null;

            PathBuilder<double> dPath = ParsePath((NumberReader)xpath.ToString());

            StrokeOptions stroke = ParseStrokeOptions(path);
            FillOptions fill = null;
            var pop = path.Attributes[xml.FillOpacity];
            var xfill = path.Attributes[xml.Fill];
            if (xfill != null)
            {
                fill = new FillOptions(
                    ReadColorSpace((NumberReader)xfill.ToString(), pop == null ? 1.0 : CommonUtilities.ReadDouble(pop.ToString())));
            }
            return new PathGraphic(dPath, fill, stroke);
        }

        /// <summary>
        /// Builds a text graphic from parallel per-character attributes. Unicodes gives the
        /// characters and fixes their number, and every other list is run-length encoded. Each list
        /// keeps an index into its string (ix...) and a count of characters still covered by the
        /// last value read (ct...).
        /// </summary>
        private TextGraphic ParseText(XmlElementNode text)
        {
            AffineMatrix matrix = new AffineMatrix();
            string attr = GetAttribute(text, xml.Transform);
            if (attr != null)
            {
                AffineMatrix.TryParse((NumberReader)attr, out matrix);
            }
            TextAlignment mode = TextAlignment.Default;
            string value = GetAttribute(text, xml.WritingMode);
            if (value != null)
                mode = (TextAlignment)int.Parse(value);

            // Unlike ParsePath, the fill object always exists here; it only gets a color when Fill
            // is present.
            FillOptions fill = new FillOptions();
            var pop = text.Attributes[xml.FillOpacity];
            var xfill = text.Attributes[xml.Fill];
            if (xfill != null)
            {
                fill.color = ReadColorSpace((NumberReader)xfill.ToString(), pop == null ? 1.0 : CommonUtilities.ReadDouble(pop.ToString()));
            }

            StrokeOptions stroke = ParseStrokeOptions(text);

            NumberReader unicodes = (NumberReader)GetAttribute(text, xml.Unicodes);
            NumberReader glyphs = (NumberReader)GetAttribute(text, xml.Glyphs);
            NumberReader fontRefs = (NumberReader)GetAttribute(text, xml.FontAttribute);
            NumberReader ems = (NumberReader)GetAttribute(text, xml.Em);
            NumberReader rises = (NumberReader)GetAttribute(text, xml.Rise);
            NumberReader kernings = (NumberReader)GetAttribute(text, xml.Kerning);
            NumberReader wordSpacings = (NumberReader)GetAttribute(text, xml.WordSpacing);
            NumberReader charSpacings = (NumberReader)GetAttribute(text, xml.CharSpacing);
            NumberReader bidiLevels = (NumberReader)GetAttribute(text, xml.BidiLevel);
            NumberReader hScalings = (NumberReader)GetAttribute(text, xml.HScaling);
            NumberReader glyphModes = (NumberReader)GetAttribute(text, xml.GlyphMode);

            // The Unicodes attribute is required, and its length sets how many characters are
            // produced.
            int countAtr = unicodes.Length;

            int ctGlyph = 0;
            int ixGlyph = 0;

            int ctFont = 0;
            int ixFont = 0;

            int ctEm = 0;
            int ixEm = 0;

            int ctRise = 0;
            int ixRise = 0;

            int ctKerning = 0;
            int ixKerning = 0;

            int ctWord = 0;
            int ixWord = 0;

            int ctChar = 0;
            int ixChar = 0;

            int ctBidi = 0;
            int ixBidi = 0;

            int ctMode = 0;
            int ixMode = 0;

            int ctScaling = 0;
            int ixScaling = 0;

            SlotCollection<double> emList = new SlotCollection<double>();
            SlotCollection<double> kerningList = new SlotCollection<double>();
            SlotCollection<double> riseList = new SlotCollection<double>();
            SlotCollection<double> charSpacingList = new SlotCollection<double>();
            SlotCollection<double> wordSpacingList = new SlotCollection<double>();
            SlotCollection<WritingOrientation> modeList = new SlotCollection<WritingOrientation>();
            SlotCollection<double> scalingList = new SlotCollection<double>();
            SlotCollection<int> bidiList = new SlotCollection<int>();
            // An absent or empty list gets one default value and a count equal to the number of
            // characters, so it is never read and no character sets its flag. Ems and font
            // references have no default and must be present, and an absent glyph list makes every
            // glyph come from the font's encoding.
            if (NumberReader.IsNullOrEmpty(glyphs)) { ctGlyph = countAtr; }
            if (NumberReader.IsNullOrEmpty(rises)) { riseList.Add(0.0); ctRise = countAtr; }
            if (NumberReader.IsNullOrEmpty(kernings)) { kerningList.Add(0.0); ctKerning = countAtr; }
            if (NumberReader.IsNullOrEmpty(wordSpacings)) { wordSpacingList.Add(0.0); ctWord = countAtr; }
            if (NumberReader.IsNullOrEmpty(charSpacings)) { charSpacingList.Add(0.0); ctChar = countAtr; }
            if (NumberReader.IsNullOrEmpty(glyphModes)) { modeList.Add(WritingOrientation.Default); ctMode = countAtr; }
            if (NumberReader.IsNullOrEmpty(hScalings)) { scalingList.Add(1.0); ctScaling = countAtr; }
            if (NumberReader.IsNullOrEmpty(bidiLevels)) { bidiList.Add(0); ctBidi = countAtr; }

            // Bits in each character's mask that record which property lists received a new value
            // at that character, so each list holds one value per run rather than per character.
            const int FlagEm = 1;
            const int FlagRise = 2;
            const int FlagKerning = 4;
            const int FlagWordSpacing = 8;
            const int FlagCharSpacing = 16;
            const int FlagBidi = 32;
            const int FlagMode = 64;
            const int FlagScaling = 128;

            SlotCollection<TextData.CharEntry> chars = new SlotCollection<TextData.CharEntry>();
            int glyph = 0;
            int mask;
            Font font = null;

            for (int i = 0; i < countAtr; i++)
            {
                mask = 0;
                int character = unicodes[i];
                // The font is read before the glyph because the encoding lookup below needs it.
                if (ctFont <= 0)
                {
                    font = ReadFont(fontRefs, ref ixFont, out ctFont);
                }
                ctFont -= 1;

                // When a glyph entry starts, the character takes the index read from it; every
                // other character, including the rest of that entry's run, gets its index through
                // the font's encoding.
                if (ctGlyph <= 0) glyph = ReadTextLength(glyphs, ref ixGlyph, out ctGlyph);
                else glyph = font.Encoding.GlyphIndexByCode(character);
                ctGlyph -= 1;

                // For example, with Em "12:2;10" over four characters, character 0 reads 12 with
                // count 2 and sets FlagEm, and character 1 reuses it. Character 2 reads 10 with
                // count Int32.MaxValue and sets FlagEm again, and character 3 reuses it, so emList
                // ends as [12, 10].
                if (ctEm <= 0)
                {
                    mask |= FlagEm;
                    double em = ReadValue(ems, ref ixEm, out ctEm);
                    emList.Add(em);
                }
                ctEm -= 1;

                if (ctRise <= 0)
                {
                    mask |= FlagRise;
                    double rise = ReadValue(rises, ref ixRise, out ctRise);
                    riseList.Add(rise);
                }
                ctRise -= 1;

                if (ctKerning <= 0)
                {
                    mask |= FlagKerning;
                    double kerning = ReadValue(kernings, ref ixKerning, out ctKerning);
                    kerningList.Add(kerning);
                }
                ctKerning -= 1;

                if (ctWord <= 0)
                {
                    mask |= FlagWordSpacing;
                    double word = ReadValue(wordSpacings, ref ixWord, out ctWord);
                    wordSpacingList.Add(word);
                }
                ctWord -= 1;

                if (ctChar <= 0)
                {
                    mask |= FlagCharSpacing;
                    double charSpacing = ReadValue(charSpacings, ref ixChar, out ctChar);
                    charSpacingList.Add(charSpacing);
                }
                ctChar -= 1;

                if (ctMode <= 0)
                {
                    mask |= FlagMode;
                    WritingOrientation orientation = ReadBlend(glyphModes, ref ixMode, out ctMode);
                    modeList.Add(orientation);
                }
                ctMode -= 1;

                if (ctScaling <= 0)
                {
                    mask |= FlagScaling;
                    double scaling = ReadValue(hScalings, ref ixScaling, out ctScaling);
                    scalingList.Add(scaling);
                }
                ctScaling -= 1;

                // Bidi levels are integers, so they are read with ReadTextLength.
                if (ctBidi <= 0)
                {
                    mask |= FlagBidi;
                    int bidi = ReadTextLength(bidiLevels, ref ixBidi, out ctBidi);
                    bidiList.Add(bidi);
                }
                ctBidi -= 1;

                chars.Add(new TextData.CharEntry(character, new GlyphMetrics(font, glyph), TextFlags.None, mask));
            }
            // The lists passed here hold one value per run, and the masks on the character entries
            // mark where the runs start.
            TextData text1 = new TextData(chars, emList, riseList, kerningList, wordSpacingList, charSpacingList, bidiList, modeList, scalingList);
            TextSpan span = new TextSpan(text1.CreateStartCursor(), text1.CreateEndCursor());

            return new TextGraphic(span, LineOptions.FillFlag, new GraphicsStyle(fill, stroke), mode, matrix);
        }

        /// <summary>
        /// Both a parsable BBox and an image id present in _images are required; if either is
        /// missing, an exception is thrown.
        /// </summary>
        private BitmapGraphic ParseImage(XmlElementNode image)
        {
            BoundingRect bbox = null;
            if (!BoundingRect.TryParse((NumberReader)GetAttribute(image, xml.BBox), out bbox))
            {
                throw new Exception("Incorrect bitmap bbox");
            }
            string imageId = GetAttribute(image, xml.ImageAttribute);
            if (imageId == null || !_images.ContainsKey(imageId))
            {
                throw new Exception("Incorrect bitmap id");
            }
            return new BitmapGraphic(_images[imageId], bbox);
        }

        /// <summary>
        /// FormLink is wrapped in one character on each side, which is stripped before the lookup,
        /// so "{f1}" becomes "f1"; the form must already be in _forms.
        /// </summary>
        private FormGraphic ParseForm(XmlElementNode form)
        {
            BoundingRect bbox = null;
            if (!BoundingRect.TryParse((NumberReader)GetAttribute(form, xml.BBox), out bbox))
            {
                throw new Exception("Incorrect form bbox");
            }
            string formId = GetAttribute(form, xml.FormLink);
            if (formId == null)
            {
                throw new Exception("Incorrect form id");
            }
            formId = formId.Substring(1, formId.Length - 2);
            return new FormGraphic(_forms[formId].ActiveTarget, bbox);
        }

        /// <summary>
        /// Builds a group with its transform, an optional clip and an optional mask, with children
        /// parsed recursively.
        /// </summary>
        private GraphicsGroup ParseGroup(XmlElementNode group)
        {
            GraphicsGroup result = new GraphicsGroup(new GraphicsStyle());
            AffineMatrix matrix = new AffineMatrix();
            string box;
            box = GetAttribute(group, xml.Transform);
            if (box != null)
            {
                AffineMatrix.TryParse((NumberReader)box, out matrix);
            }
            result.Transform = matrix;

            // The clip attribute holds several path strings separated by ';', and each becomes one
            // clip path.
            box = GetAttribute(group, xml.ClipRegion);
            if (box != null)
            {
                result.Clip = new PathCollection();
                string[] clipPaths = box.Split(new char[] { ';' });
                foreach (string clipPath in clipPaths)
                {
                    result.Clip.Paths.Add(ParsePath((NumberReader)clipPath));
                }
            }

            // The mask becomes a new form added to the main document with a null box; ParseRect
            // then copies its state and box from the forms listed in the attribute.
            box = GetAttribute(group, xml.Mask);
            if (box != null)
            {
                result.Mask = mainDocument.Forms.Add(null);
                ParseRect((NumberReader)box, result.Mask);
            }
            // Children are dispatched on the numeric code of their local name, and unrecognised
            // elements are skipped.
            foreach (XmlElementNode child in group.Children3)
            {
                switch (child.Name.LocalName.Code)
                {
                    case 3972://Path
                        result.Children.Add(ParsePath(child));
                        break;
                    case 5454://Text
                        result.Children.Add(ParseText(child));
                        break;
                    case 473://Image
                        result.Children.Add(ParseImage(child));
                        break;
                    case 2252://Form Reference
                        result.Children.Add(ParseForm(child));
                        break;
                    case 2384://Group
                        result.Children.Add(ParseGroup(child));
                        break;
                    default:
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Selects the layer given by the z-index in the current context, then replaces its content
        /// with the layer's single root group. Form layers are taken from the state cache, while
        /// page layers go through SwapState; more or fewer than one child element throws.
        /// </summary>
        private void ParseLayer(XmlElementNode layerNode, bool isForm)
        {
            LayerPath layer;
            if (!LayerPath.TryParse((NumberReader)layerNode.Attributes[xml.zIndex].ToString(), out layer))
            {
                throw new Exception("Incorrect z-index");
            }
            if (isForm)
            {
                currentDocument.ActiveTarget = currentDocument.StateCache[layer];
            }
            else
            {
                currentDocument.SwapState(layer);
            }
            if (layerNode.Children3.Count != 1)
            {
                throw new Exception("Incorrect root group");
            }
            currentDocument.ActiveTarget.activeState = ParseGroup(layerNode.Children3[0] as XmlElementNode);
        }

        #endregion //Private Methods


        /// <summary>
        /// Resolves a font resource to a Font, reusing an already created one where possible, and
        /// stores it under assignedFontKey. One of fontData (base64) and uri must be non-null,
        /// which ParseResources checks.
        /// </summary>
        private void ParseAndLoadFont(string fontData, string uri, string assignedFontKey)
        {
            Font font = null;
            URI fontUri = null;

            // A font already created from the same URI is reused without reading any data.
            if (uri != null)
            {
                foreach (KeyValuePair<Font, string> pair in _controldFonts)
                {

                    if (pair.Value == uri)
                    {
                        font = pair.Key;
                        break;
                    }
                }

                fontUri = new URI(baseURI, uri, true, null);
            }
            if (font != null)
            {
                _fonts[assignedFontKey] = font;
            }
            else
            {
                byte[] startFont;
                long fontDataLength;
                // Inline data is used for matching when present; otherwise only the first
                // DEFAULT_DATA_LENGTH bytes of the URI are read, together with its full length.
                if (fontData != null)
                {
                    startFont = System.Convert.FromBase64String(fontData);
                    fontDataLength = startFont.Length;
                }
                else
                {
                    //get first 1024 bytes of font
                    startFont = new byte[DEFAULT_DATA_LENGTH];
                    fontUri.OpenRead().Read(startFont, 0, DEFAULT_DATA_LENGTH);

                    fontDataLength = fontUri.Length;
                }

                //let's iterate through the cache of already opened fonts - try to find
                //the one that matches the given data
                foreach (Font f in _controldFonts.Keys)
                {
                    if (f.Location.Length == fontDataLength)
                    {
                        System.IO.Stream stream = f.Location.OpenRead();

                        //let's read first 1024 bytes from a file
                        byte[] fontHeader = new byte[DEFAULT_DATA_LENGTH];
                        stream.Read(fontHeader, 0, DEFAULT_DATA_LENGTH);

                        //if this font has the same first 1024 bytes as opened font apply it
                        bool equal = true;
                        for (int i = 0; equal && i < DEFAULT_DATA_LENGTH; i++)
                        {
                            equal = (startFont[i] == fontHeader[i]);
                        }

                        if (equal)
                        {
                            font = f;
                            break;
                        }
                    }
                }

                if (font != null)
                {
                    _fonts[assignedFontKey] = font;
                }
                else
                {
                    // When a URI is given, the font is created from the URI even if inline data
                    // was supplied; in that case the data served only for matching.
                    if (uri != null)
                    {
                        font = Font.Create(fontUri);
                        _controldFonts.Add(font, uri);

                    }
                    else//embedded font
                    {
                        // Embedded fonts are wrapped in a memory stream over the decoded bytes and
                        // recorded with a null URI, so the URI search above never returns them and
                        // only the byte comparison can.
                        System.IO.MemoryStream memoryStream = new System.IO.MemoryStream();
                        memoryStream.Write(startFont, 0, startFont.Length);
                        memoryStream.Seek(0, System.IO.SeekOrigin.Begin);

                        font = Font.Create(new URI(baseURI, uri, true, memoryStream));

                        _controldFonts.Add(font, null);
                    }
                    _fonts[assignedFontKey] = font;
                }
            }

        }

        #region Public Methods

        /// <summary>
        /// Loads one resources element: each child must carry an Id and is stored according to its
        /// element kind. Order matters, because forms must appear before the patterns that name
        /// them in a cell list, and font, image and color ids must be loaded before the pages that
        /// use them.
        /// </summary>
        public void ParseResources(XmlElementNode resources, OutputContext document, UriResolver baseURI)
        {
            this.baseURI = baseURI;
            this.mainDocument = document;

            string id;
            string uri;
            string data;

            foreach (XmlElementNode res in resources.Children3)
            {
                id = res.Attributes[xml.Id].ToString();
                uri = null;
                data = null;

                switch (res.Name.LocalName.Code)
                {
                    // An image needs a URI, inline base64 text in its first child, or both; the
                    // inline data is used when present.
                    case 2647: //Image
                        string str_type = GetAttribute(res, xml.type);

                        uri = GetAttribute(res, xml.uri);

                        if (res.Children3.Count > 0)
                        {
                            data = (res.Children3[0] as XmlTextNode).text;
                        }
                        if (data == null && uri == null)
                        {
                            throw new Exception("Incorrect image");
                        }

                        IRasterImage tmpImage;

                        if (data == null)
                        {
                            tmpImage = new ImageResource(uri, null);
                        }
                        else
                        {
                            System.IO.MemoryStream mds = new System.IO.MemoryStream();
                            byte[] buffer = System.Convert.FromBase64String(data);
                            mds.Write(buffer, 0, buffer.Length);
                            mds.Seek(0, System.IO.SeekOrigin.Begin);

                            tmpImage = new ImageResource(mds, uri, null);
                        }

                        _images[id] = tmpImage;
                        break;
                    // Each calibrated space is built from numeric lists read from its white point,
                    // black point and further attributes.
                    case 2896: //Lab
                        _colors[id] = new Lab(
                            CommonUtilities.ParseDoubles(res.Attributes[xml.WhitePoint].ToString()),
                            CommonUtilities.ParseDoubles(res.Attributes[xml.BlackPoint].ToString()),
                            CommonUtilities.ParseDoubles(res.Attributes[xml.Range].ToString()));
                        break;
                    case 704: //CalGray
                        _colors[id] = new CalGray(
                            CommonUtilities.ParseDoubles(res.Attributes[xml.WhitePoint].ToString()),
                            CommonUtilities.ParseDoubles(res.Attributes[xml.BlackPoint].ToString()),
                            CommonUtilities.ReadDouble(res.Attributes[xml.Gamma].ToString()));
                        break;
                    case 706: //CalRGB
                        _colors[id] = new CalRGB(
                            CommonUtilities.ParseDoubles(res.Attributes[xml.WhitePoint].ToString()),
                            CommonUtilities.ParseDoubles(res.Attributes[xml.BlackPoint].ToString()),
                            CommonUtilities.ParseDoubles(res.Attributes[xml.Gamma].ToString()),
                            CommonUtilities.ParseDoubles(res.Attributes[xml.Matrix].ToString()));
                        break;
                    // The pattern cell list refers to forms by id through ParseRect, so those
                    // forms must already have been parsed.
                    case 3980://Pattern
                        AffineMatrix patternMatrix;
                        AffineMatrix.TryParse((NumberReader)GetAttribute(res, xml.Transform), out patternMatrix);
                        PatternColorSpace.PatternPaintType tileMode = CommonUtilities.ParseTileMode(GetAttribute(res, xml.TileMode));
                        BoundingRect bbox;
                        BoundingRect.TryParse((NumberReader)GetAttribute(res, xml.BBox), out bbox);

                        GraphicsContext patternCell = new GraphicsContext(mainDocument);
                        ParseRect((NumberReader)GetAttribute(res, xml.PatternCell), patternCell);

                        PatternColorSpace pattern = new PatternColorSpace(patternCell, bbox, tileMode, patternMatrix);
                        _colors[id] = pattern;
                        break;
                    // Fonts follow the same data-or-URI rule as images, and loading goes through
                    // ParseAndLoadFont so that repeated fonts are shared.
                    case 2164://Font
                        uri = GetAttribute(res, xml.uri);
                        GetAttribute(res, xml.FontName);

                        if (res.Children3.Count > 0)
                        {
                            data = (res.Children3[0] as XmlTextNode).text;
                        }

                        if (data == null && uri == null)
                        {
                            throw new Exception("Incorrect font");
                        }

                        ParseAndLoadFont(data, uri, id);
                        break;
                    // The current context is saved and then replaced by a new form, created with
                    // the parsed box, so ParseLayer writes into the form; the previous target is
                    // restored afterwards.
                    case 2252://Form
                        GraphicsContext current = currentDocument;
                        BoundingRect bbox1;
                        BoundingRect.TryParse((NumberReader)GetAttribute(res, xml.BBox), out bbox1);

                        currentDocument = mainDocument.Forms.Add(bbox1);

                        foreach (XmlElementNode node in res.Children3)
                        {
                            ParseLayer(node, true);
                        }

                        _forms[id] = currentDocument;
                        currentDocument = current;
                        break;
                    // Stops are ';'-separated entries of the form "offset colorA colorB", and each
                    // color is parsed with opacity 1. For example, "0.5 {c1}(1) {c2}(0)" gives a
                    // stop at 0.5 between the two colors.
                    case 2352://Gradient
                        AffineMatrix gradientMatrix;
                        AffineMatrix.TryParse((NumberReader)GetAttribute(res, xml.Transform), out gradientMatrix);

                        GradientColor.SpreadMode spread = CommonUtilities.ParseSpreadMethod(GetAttribute(res, xml.SpreadMode));
                        CommonUtilities.ParseBool(GetAttribute(res, xml.IsRadial));

                        GradientPoint start = ReadColor((NumberReader)GetAttribute(res, xml.StartColor));
                        GradientPoint end = ReadColor((NumberReader)GetAttribute(res, xml.EndColor));

                        string[] stops = GetAttribute(res, xml.Stops).Split(new char[] { ';' });

                        List<ColorStop> colorStops = new List<ColorStop>();
                        foreach (string value in stops)
                        {
                            NumberReader subFunction = (NumberReader)value;
                            int pos = 0;
                            double offset;
                            subFunction.TryParseDouble(ref pos, out offset);
                            subFunction.SkipWhitespace(ref pos);
                            string[] colors = subFunction.Substring(pos, subFunction.Length - pos).ToString().Split(new char[] { ' ' });
                            colorStops.Add(new ColorStop(offset, ReadColorSpace((NumberReader)colors[0], 1), ReadColorSpace((NumberReader)colors[1], 1)));
                        }
                        GradientColorSpace gradient = new GradientColorSpace(start, end, spread, colorStops, gradientMatrix);
                        _colors[id] = gradient;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Parses a page's content into the given context by locating the child element whose local
        /// name code is 2943; the last such child wins, and a page without one is left unchanged.
        /// Each child of that element is parsed as a page layer.
        /// </summary>
        public void ParseFormPage(XmlElementNode currentPage, GraphicsContext page)
        {
            this.currentDocument = page;
            XmlElementNode automation = null;
            foreach (XmlElementNode node in currentPage.Children3)
            {
                if (node.Name.LocalName.Code == 2943)
                {
                    automation = node;
                }
            }
            if (automation == null)
            {
                return;
            }
            foreach (XmlElementNode child in automation.Children3)
            {
                ParseLayer(child, false);
            }
        }


        #endregion //Public Methods

        /// <summary>
        /// Empties the id dictionaries between resource sets, while the cached fonts in
        /// _controldFonts, the base URI and the contexts are kept.
        /// </summary>
        public void Clear()
        {
            _colors.Clear();
            _fonts.Clear();
            _forms.Clear();
            _images.Clear();
        }
    }
}

/*
 * Produces an XPS package from the laid-out document. It reuses the XAML page writer, swapping in
 * XPS tags, page attributes and Glyphs markup. WriteStream must run first: it creates the package
 * writer and emits the sequence, content-types, root-relationship and document-structure parts.
 * Each SetOptions call then writes one fixed page part and links it to every font and image name
 * registered so far. Finish writes the fixed document, streams the collected font and image
 * binaries, signs when a certificate is present and closes the package. The _package field and the
 * font GUIDs from NewFontName are the state shared between these stages.
 */
using System;
using System.Xml;
using Dalronia.Drawing;
using System.IO;
using Dalronia.Fonts;
using System.Collections.Generic;
using Dalronia.Drawing.Graphics;
using Dalronia.Drawing.Text;
using Dalronia.Drawing.Links;
using Dalronia.Drawing.Links.Targets;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Output.XAML;
using System.Text;

namespace Dalronia.Publisher.Output.XPS
{
    /// <summary>
    /// Uses the XAML element names with the page element overridden. Every part is written through
    /// _package, which WriteStream creates, so SetOptions and Finish fail if called before it.
    /// </summary>
    class XpsWriter : XamlDocumentWriter
    {
        /// <summary>
        /// Subtracting 0x10000 and then adding 0xD800, folded into one constant for the
        /// high-surrogate formula. For U+1F600, 0x1F600 &gt;&gt; 10 is 0x7D, and 0xD7C0 + 0x7D
        /// gives 0xD83D.
        /// </summary>
        const Int32 HighSurrogateOffset = 0xD7C0;
        private XpsPackageWriter _package;

        public Boolean RasterizeBeforeWrite;
        public Boolean signDocument;
        public Boolean compressParts = true;

        readonly static Dictionary<OutputItemKind, String> _tags = CreateTagsDictionary();

        /// <summary>
        /// Entries of -1 emit a dash. Every other entry indexes one of the 16 GUID bytes, which is
        /// written as two hex digits. That gives 32 hex digits and 4 dashes, 36 characters in all.
        /// </summary>
        readonly static Int32[] FontGuidStringParts = new Int32[] { 3, 2, 1, 0, -1, 5, 4, -1, 7, 6, -1, 8, 9, -1, 10, 11, 12, 13, 14, 15 };

        /// <summary>
        /// Starts from a copy of the base XAML element names, so the shared base dictionary is left
        /// unchanged. Only the Page entry is replaced.
        /// </summary>
        private static Dictionary<OutputItemKind, String> CreateTagsDictionary()
        {
            Dictionary<OutputItemKind, String> result = new Dictionary<OutputItemKind, String>();
            foreach (KeyValuePair<OutputItemKind, String> pair in XamlDocumentWriter.elementAttributeNames)
            {
                result.Add(pair.Key, pair.Value);
            }
            result[OutputItemKind.Page] = "FixedPage";
            return result;
        }


        public XpsWriter(OutputContext outputter)
            : base(outputter, _tags)
        {
            OutputSettings = outputter.config[Dalronia.Configuration.SettingsSection.XPSOutputSettings];
        }

        protected override Boolean EmbedFonts
        {
            get { return true; }
        }

        protected override Boolean EmbedImages
        {
            get { return true; }
        }

        protected override Boolean SplitLongPaths
        {
            get
            {
                return true;
            }
        }

        protected override Boolean SubsetFonts
        {
            get { return ((XPSOutputSettings)OutputSettings).SubsetFonts; }
        }

        protected Boolean ObfuscateFonts
        {
            get { return ((XPSOutputSettings)OutputSettings).ObfuscateFonts; }
        }

        protected override String NewFontName(Font font)
        {
            Guid fontGuid = Guid.NewGuid();
            fontGuids[font] = fontGuid;
            StringBuilder result = new StringBuilder();
            result.Append("/Resources/Fonts/");
            if (ObfuscateFonts)
            {
                Byte[] guidBytes = fontGuid.ToByteArray();
                foreach (Int32 index in FontGuidStringParts)
                {
                    if (index == -1)
                    {
                        result.Append('-');
                    }
                    else
                    {
                        result.Append(guidBytes[index].ToString("X2"));
                    }
                }
                result.Append(".odttf");
            }
            else
            {
                result.Append("Font" + (UsedFontNames.Count + 1).ToString() + ".ttf");
            }
            return result.ToString();
        }

        /// <summary>
        /// Numbers images one past the count already registered. The string returned by SaveImage
        /// becomes the extension, so a third image is "/Resources/Images/3." followed by that
        /// string.
        /// </summary>
        protected override String NewImageName(IRasterImage image)
        {
            return String.Format("/Resources/Images/{0}.{1}", UsedImageNames.Count + 1, SaveImage(image as ImageResource));
        }

        /// <summary>
        /// The GUID is read before a synthetic font is swapped for its parent, because fontGuids is
        /// keyed by the font that was named.
        /// </summary>
        private void SaveFont(Stream stream, Font font)
        {
            Guid guid = fontGuids[font];
            
            if (font.Kind == CidFontKind.SyntheticFont)
            {
                font = ((SyntheticFont)font).Parent;
            }
            if (font.Kind != CidFontKind.TrueTypeFont)
            {
                // Any font that is not TrueType after unwrapping goes through
                // FontConverter.Convert first, so the saved part is TrueType data.
                font = FontConverter.Convert(font);
            }

            if (SubsetFonts)
                font.EmitCodes(null);

            MemoryStream fontStream = new MemoryStream();
            font.Save(fontStream, null);
            // The font is rendered into memory and rewound to the start before its bytes are
            // copied into the part stream.
            fontStream.Position = 0;

            if (ObfuscateFonts)
            {
                // Passes the whole in-memory font and the GUID that named it to FontEmbedKeyCodec,
                // which writes the result into the part stream.
                FontEmbedKeyCodec.DeobfuscateFontStream(fontStream, stream, guid);
            }
            else
            {
                // Plain copy in 2048-byte blocks until Read returns 0.
                Byte[] buffer = new Byte[2048];
                Int32 readed;
                while ((readed = fontStream.Read(buffer, 0, buffer.Length)) != 0)
                {
                    stream.Write(buffer, 0, readed);
                }
                stream.Flush();
            }
            fontStream.Close();
        }

        /// <summary>
        /// Called from Finish, after all pages are written, so UsedFontNames and UsedImageNames
        /// hold every resource the pages referenced.
        /// </summary>
        private void OutputPack(XpsPackageWriter package)
        {
            List<KeyValuePair<Font, String>> fontArray = new List<KeyValuePair<Font, String>>();
            foreach (KeyValuePair<Font, String> pair in UsedFontNames)
            {
                fontArray.Add(pair);
            }
            for (Int32 fontIndex = 0; fontIndex < fontArray.Count; fontIndex++)
            {
                // Substring(1) drops the leading '/' from names built by NewFontName and
                // NewImageName, since parts are opened with package-relative names.
                Stream dataStream = package.BeginBinaryPart(fontArray[fontIndex].Value.Substring(1), "application/vnd.ms-package.obfuscated-opentype");
                SaveFont(dataStream, fontArray[fontIndex].Key);
                package.EndBinaryPart();
            }
            foreach (KeyValuePair<IRasterImage, String> pair in UsedImageNames)
            {
                String type = null;
                // Matches the extension, without its dot, against the first column of
                // ContentTypeDefaults and takes the second column. If nothing matches, type stays
                // null.
                foreach (String[] contentType in XpsPackageWriter.ContentTypeDefaults)
                {
                    if (Path.GetExtension(pair.Value).Remove(0, 1) == contentType[0])
                    {
                        type = contentType[1];
                        break;
                    }
                }
                Stream dataStream = package.BeginBinaryPart(pair.Value.Substring(1), type);

                MemoryStream memory = new MemoryStream();
                try
                {
                    SaveImage(pair.Key as ImageResource, memory);
                    memory.WriteTo(dataStream);
                }
                finally
                {
                    if (memory != null)
                        (memory as IDisposable).Dispose();
                }
                package.EndBinaryPart();
            }
        }

        /// <summary>
        /// Writes one XPS Glyphs element for a text run. It uses only the first entry of FontSizes,
        /// HorizontalScales and WordSpacings, so one size and one spacing apply to the whole run.
        /// </summary>
        protected override void WriteGlyphRun(AffineMatrix fragmentMatrix, TextLayouter.RunState group)
        {
            CurrentWriter.WriteStartElement("Glyphs");

            Vector2D origin = new Vector2D(fragmentMatrix.OffsetX, fragmentMatrix.OffsetY);
            // Builds the run's transform in page space as CurrentMatrix × fragmentMatrix ×
            // CurrentMatrix⁻¹. It then multiplies by CurrentMatrix with the sign removed from its
            // four linear terms.
            AffineMatrix renderTransformMatrix = CurrentMatrix.Multiply(fragmentMatrix).Multiply(CurrentMatrix.Invert());
            renderTransformMatrix = renderTransformMatrix.Multiply(new AffineMatrix(
                Math.Abs(CurrentMatrix.M11),
                Math.Abs(CurrentMatrix.M12),
                Math.Abs(CurrentMatrix.M21),
                Math.Abs(CurrentMatrix.M22),
                CurrentMatrix.OffsetX,
                CurrentMatrix.OffsetY));
            origin = renderTransformMatrix.Invert().Transform(origin);

            // An identity result leaves RenderTransform out, so untransformed text carries only
            // the glyph attributes.
            if (!AffineMatrix.IsIdentity(renderTransformMatrix))
            {
                CurrentWriter.WriteAttributeString("RenderTransform", FormatTransform(renderTransformMatrix));
            }
            CurrentWriter.WriteAttributeString("OriginX", "0");
            CurrentWriter.WriteAttributeString("OriginY", "0");
            CurrentWriter.WriteAttributeString("FontRenderingEmSize", CommonUtilities.FormatDouble(group.FontSizes[0], Precision));
            WriteFillStyle(CurrentWriter, currentFill);
            Font font = group.CurrentFont;
            CurrentWriter.WriteAttributeString("FontUri", this[font]);
            // Maps the synthetic font flags to StyleSimulations: emboldened with negative slant
            // gives BoldItalic, emboldened alone gives Bold, and negative slant alone gives
            // Italic. With neither flag set, the attribute is not written.
            if (font.Kind == CidFontKind.SyntheticFont)
            {
                SyntheticFont synthetic = (SyntheticFont)font;
                if (synthetic.IsEmboldened)
                {
                    if (synthetic.HasNegativeSlant)
                    {
                        CurrentWriter.WriteAttributeString("StyleSimulations", "BoldItalicSimulation");
                    }
                    else
                    {
                        CurrentWriter.WriteAttributeString("StyleSimulations", "BoldSimulation");
                    }
                }
                else if (synthetic.HasNegativeSlant)
                {
                    CurrentWriter.WriteAttributeString("StyleSimulations", "ItalicSimulation");
                }
            }

            StringBuilder indices = new StringBuilder();
            StringBuilder unicodeString = new StringBuilder();
            Double spaceExtra = group.HorizontalScales[0];
            Double spacing = group.WordSpacings[0];
            // rindex holds the glyph whose entry is still pending. Its Indices entry is written
            // only once the next real glyph appears, because its advance depends on the character
            // that follows. The value 0xFFFF in rindex or in a character means "none".
            Int32 repeat = 1;
            Int32 rindex = 0xFFFF;
            Int32 previousChar = 0xFFFF;
            List<GlyphMetrics> items = group.Glyphs;
            for (Int32 i = 0; i < items.Count; i++)
            {
                // With subsetting on, UserTag carries the index inside the subset. A tag of -1
                // falls back to the font's own glyph index.
                Int32 index = (SubsetFonts) ? items[i].UserTag : -1;
                if (index == -1)
                {
                    index = items[i].GlyphIndex;
                }

                Int32 lastCode = previousChar;
                previousChar = group.PendingText.Buffer[i];
                // A character of 0xFFFF in PendingText skips the whole step: it adds nothing to
                // UnicodeString, repeat or Indices.
                if (previousChar != 0xFFFF)
                {
                    if (previousChar > 0xFFFF)
                    {
                        // Code points above 0xFFFF are split into a surrogate pair. For U+1F600,
                        // the low unit is 0xDC00 + 0x200 = 0xDE00.
                        unicodeString.Append((Char)(HighSurrogateOffset + (previousChar >> 10)));
                        unicodeString.Append((Char)(0xDC00 + (previousChar & 0x03FF)));
                    }
                    else
                    {
                        switch (previousChar)
                        {
                            case '{':
                                // A UnicodeString that begins with '{' gets the "{}" escape
                                // prefix. A brace anywhere else is appended unchanged.
                                if (unicodeString.Length == 0)
                                {
                                    unicodeString.Append("{}");
                                }
                                unicodeString.Append('{');
                                break;
                            default:
                                unicodeString.Append((Char)previousChar);
                                break;
                        }
                    }
                    // A glyph index of 0xFFFF means this character has no glyph of its own. It
                    // raises repeat, which is written as a "(n:1)" cluster prefix on the pending
                    // glyph.
                    if (index == 0xFFFF)
                    {
                        repeat++;
                    }
                    else
                    {
                        if (rindex != 0xFFFF)
                        {
                            if (repeat > 1)
                            {
                                indices.AppendFormat("({0}:1)", repeat);
                            }
                            indices.Append(rindex);
                            // The space extra applies when the pending glyph's character is a
                            // space and the next one is not. The extra spacing is in user units
                            // and is scaled to hundredths of an em, then the glyph's own width is
                            // added. For example, spacing 2, size 10, width 500 and 1000 units per
                            // em give 20 + 50 = 70. A total of 0 or less writes no advance, so the
                            // font's default is kept.
                            Double advance = spacing;
                            if (lastCode == ' ' && previousChar != ' ')
                            {
                                advance += spaceExtra;
                            }
                            if (advance > 0d)
                            {
                                advance *= 100d / group.FontSizes[0];
                                advance += font.Width(rindex) * 100d / font.UnitsPerEm;
                                indices.Append(',');
                                CommonUtilities.AppendDouble(advance, indices, 3);
                            }
                            indices.Append(';');
                        }
                        rindex = index;
                    }
                }
            }
            // Flushes the last pending glyph. Here the space extra depends only on whether the
            // final character is a space.
            if (rindex != 0xFFFF)
            {
                if (repeat > 1)
                {
                    indices.AppendFormat("({0}:1)", repeat);
                }
                indices.Append(rindex);
                Double lastAdvance = spacing + ((previousChar == ' ') ? spaceExtra : 0d);
                if (lastAdvance > 0d)
                {
                    lastAdvance *= 100d / group.FontSizes[0];
                    lastAdvance += font.Width(rindex) * 100d / font.UnitsPerEm;
                    indices.Append(',');
                    CommonUtilities.AppendDouble(lastAdvance, indices, 3);
                }
                indices.Append(';');
            }
            if (indices.Length > 0)
            {
                // Removes the trailing ';' left by the last entry.
                indices.Remove(indices.Length - 1, 1);
            }
            CurrentWriter.WriteAttributeString("UnicodeString", unicodeString.ToString());
            CurrentWriter.WriteAttributeString("Indices", indices.ToString());
            CurrentWriter.WriteEndElement();
        }

        protected override void WritePageAttributes(XmlWriter writer, PageView page)
        {
            // Converts page points to XPS units at 96 per inch: a 612-point width becomes 816.
            Double width = page.BBox.Width * 96d / 72d;
            Double height = page.BBox.Height * 96d / 72d;
            writer.WriteAttributeString("Width", CommonUtilities.FormatDouble(width, Precision));
            writer.WriteAttributeString("Height", CommonUtilities.FormatDouble(height, Precision));
            writer.WriteAttributeString("xmlns", "http://schemas.microsoft.com/xps/2005/06");
            writer.WriteAttributeString("xmlns:x", "http://schemas.microsoft.com/xps/2005/06/resourcedictionary-key");
            // "und" marks the page language as undetermined.
            writer.WriteAttributeString("xml:lang", "und");
        }

        /// <summary>
        /// The one DocumentReference points at /Documents/1/FixedDoc.fdoc, the part that
        /// OutputFixedDocument writes during Finish.
        /// </summary>
        static void OutputFixedDocumentSequence(XpsPackageWriter package)
        {
            XmlTextWriter writer = package.BeginXmlPart("FixedDocSeq.fdseq", "application/vnd.ms-package.xps-fixeddocumentsequence+xml");
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 0;
            writer.WriteStartDocument();
            writer.WriteStartElement("FixedDocumentSequence");
            writer.WriteAttributeString("xmlns", "http://schemas.microsoft.com/xps/2005/06");
            writer.WriteStartElement("DocumentReference");
            writer.WriteAttributeString("Source", "/Documents/1/FixedDoc.fdoc");
            writer.WriteEndElement();
            writer.WriteEndElement();
            writer.WriteEndDocument();
            package.EndPart();
        }

        static void OutputRels(XpsPackageWriter package)
        {
            XmlTextWriter writer = package.BeginXmlPart(@"_rels/.rels", "application/vnd.openxmlformats-package.relationships+xml");
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 0;
            writer.WriteStartDocument();
            writer.WriteStartElement("Relationships");
            writer.WriteAttributeString("xmlns", "http://schemas.openxmlformats.org/package/2006/relationships");
            writer.WriteStartElement("Relationship");
            writer.WriteAttributeString("Target", "/FixedDocSeq.fdseq");
            writer.WriteAttributeString("Id", "R0");
            writer.WriteAttributeString("Type", "http://schemas.microsoft.com/xps/2005/06/fixedrepresentation");
            writer.WriteEndElement();
            // The origin relationship is added only when a certificate is present. WriteStream
            // clears the certificate before calling this when signDocument is false, so that order
            // decides whether R1 appears.
            if (package.Signer.SigningCertificate != null && package.Signer.SigningCertificate.HasCertificate())
            {
                writer.WriteStartElement("Relationship");
                writer.WriteAttributeString("Target", "/package/services/digital-signature/origin.psdsor");
                writer.WriteAttributeString("Id", "R1");
                writer.WriteAttributeString("Type", "http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/origin");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
            writer.WriteEndDocument();
            package.EndPart();
        }


        /// <summary>
        /// Writes an empty DocumentStructure part. OutputFixedDocument links to it by the relative
        /// name Struct/DocStruct.struct.
        /// </summary>
        static void OutputDocumentStructure(XpsPackageWriter package)
        {
            XmlTextWriter writer = package.BeginXmlPart(@"Documents/1/Struct/DocStruct.struct", "application/vnd.ms-package.xps-documentstructure+xml");
            writer.Formatting = System.Xml.Formatting.Indented;
            writer.Indentation = 0;
            writer.WriteStartDocument();
            writer.WriteStartElement("DocumentStructure");
            writer.WriteAttributeString("xmlns", "http://schemas.microsoft.com/xps/2005/06/documentstructure");
            writer.WriteEndElement();
            writer.WriteEndDocument();
            package.EndPart();
        }

        void OutputFixedDocument(XpsPackageWriter package)
        {
            XmlTextWriter outputter = package.BeginXmlPart("Documents/1/FixedDoc.fdoc", "application/vnd.ms-package.xps-fixeddocument+xml");
            outputter.Formatting = System.Xml.Formatting.Indented;
            outputter.Indentation = 0;
            outputter.WriteStartDocument();
            outputter.WriteStartElement("FixedDocument");
            outputter.WriteAttributeString("xmlns", "http://schemas.microsoft.com/xps/2005/06");

            // Groups named destinations by the page where TryGetTopmost places them. Anchors for
            // which it returns false are left out of every page.
            Dictionary<PageView, List<OutlineAnchor>> linkTargetPages = new Dictionary<PageView, List<OutlineAnchor>>();
            foreach (OutlineAnchor anchor in Document.NamedRegistry.NamedDestinations)
            {
                PageView page;
                BoundingRect bounds;
                if (anchor.TryGetTopmost(out page, out bounds))
                {
                    if (!linkTargetPages.ContainsKey(page))
                        linkTargetPages.Add(page, new List<OutlineAnchor>());

                    linkTargetPages[page].Add(anchor);
                }
            }

            foreach (PageView page in Document.Pages)
            {
                outputter.WriteStartElement("PageContent");
                // The page number is PageIndex + 1, the same scheme SetOptions uses when naming
                // the page part, so each reference resolves to a written page.
                outputter.WriteAttributeString("Source", "/Documents/1/Pages/" + (page.PageIndex + 1) + ".fpage");
                if (linkTargetPages.ContainsKey(page))
                {
                    List<OutlineAnchor> anchors = linkTargetPages[page];
                    outputter.WriteStartElement("PageContent.LinkTargets");
                    foreach (OutlineAnchor anchor in anchors)
                    {
                        outputter.WriteStartElement("LinkTarget");
                        // Target names pass through LinkWriter.GetName, the same transform
                        // VisitLink applies to its fragment, so a link and its target carry the
                        // same name.
                        outputter.WriteAttributeString("Name", LinkWriter.GetName(anchor.Marker.Name));
                        outputter.WriteEndElement();
                    }
                    outputter.WriteEndElement();
                }
                outputter.WriteEndElement();
            }
            outputter.WriteEndElement();
            outputter.WriteEndDocument();
            package.AddRelationship("Struct/DocStruct.struct");
            if (package.Signer.SigningCertificate != null && package.Signer.SigningCertificate.HasCertificate())
                package.AddRelationship("/xmls/xml_1.xaml");

            package.EndPart();
        }

        public override Boolean IsComplete
        {
            get { return false; }
        }

        /// <summary>
        /// Requires WriteStream and every page's SetOptions to have run. The fixed document is
        /// written before the resource parts, and the signature is written just before Close.
        /// </summary>
        public override void Finish()
        {
            OutputFixedDocument(_package);
            OutputPack(_package);

            if (_package.Signer.SigningCertificate != null && _package.Signer.SigningCertificate.HasCertificate())
            {
                _package.WriteDigitalSignature();
            }
            _package.Close();
        }

        /// <summary>
        /// Writes one page as its own .fpage part with three-space indentation.
        /// </summary>
        public override void SetOptions(PageView page)
        {
            if (RasterizeBeforeWrite)
            {
                page.DrawFooter();
            }

            XmlTextWriter outputter = _package.BeginXmlPart(@"Documents/1/Pages/" + (page.PageIndex + 1) + ".fpage", "application/vnd.ms-package.xps-fixedpage+xml");
            outputter.Formatting = System.Xml.Formatting.Indented;
            outputter.Indentation = 3;
            outputter.IndentChar = ' ';
            WritePage(outputter, page);

            // Each page links to every font and image name registered so far, including names
            // first used on earlier pages.
            foreach (String filename in UsedFontNames.Values)
            {
                _package.AddRelationship(filename);
            }
            foreach (String filename in UsedImageNames.Values)
            {
                _package.AddRelationship(filename);
            }
            _package.AddRelationship(null);
            _package.EndPart();
        }

        public override void WritePageExtras(XmlWriter writer, PageView page)
        {
            // The page matrix is passed in so link rectangles land in the same coordinate space as
            // the page content.
            LinkWriter linkWriter = new LinkWriter(writer, GetPageMatrix(page));
            page.CollectLinks(linkWriter);
        }

        /// <summary>
        /// Visits each link on a page and writes an invisible Path with a FixedPage.NavigateUri.
        /// </summary>
        private class LinkWriter : PageView.ILinkVisitor
        {
            private readonly XmlWriter writer;
            private readonly AffineMatrix transform;
            public LinkWriter(XmlWriter writer, AffineMatrix transform)
            {
                this.writer = writer;
                this.transform = transform;
            }

            public void VisitLink(Link link, AffineMatrix ctm)
            {
                writer.WriteStartElement("Path");
                // The fill has zero alpha, so the path acts as a hit area without being drawn.
                writer.WriteAttributeString("Fill", "#00000000");
                AffineMatrix linkTransform = transform.Multiply(ctm);
                writer.WriteAttributeString("Data", GetPathData(linkTransform.Transform(link.Position)));
                // An ExternalReference supplies its Path directly, and a null Path writes no
                // target. Any other parent is cast to GotoStatement and links only when its
                // element is an OutlineAnchor.
                ExternalReference reference = link.Parent as ExternalReference;
                if (reference != null)
                {
                    if (reference.Path != null)
                        writer.WriteAttributeString("FixedPage.NavigateUri", reference.Path);
                }
                else
                {
                    OutlineAnchor anchor = ((GotoStatement)link.Parent).Element as OutlineAnchor;
                    if (anchor != null)
                    {
                        // Pages are stored under Documents/1/Pages/, so "../FixedDoc.fdoc"
                        // resolves to the fixed document that holds the LinkTargets.
                        writer.WriteAttributeString("FixedPage.NavigateUri", @"../FixedDoc.fdoc#" + LinkWriter.GetName(anchor.Marker.Name));
                    }
                }
                writer.WriteEndElement();
            }

            /// <summary>
            /// Gives a closed four-corner path such as "M x0,y0 L x1,y1 L x2,y2 L x3,y3 Z ", with
            /// each coordinate written to 4 decimals.
            /// </summary>
            private static String GetPathData(IQuadrilateral quad)
            {
                StringBuilder builder = new StringBuilder();
                builder.Append("M ");
                CommonUtilities.AppendDouble(quad.X0, builder, 4);
                builder.Append(',');
                CommonUtilities.AppendDouble(quad.Y0, builder, 4);
                builder.Append(" L ");
                CommonUtilities.AppendDouble(quad.X1, builder, 4);
                builder.Append(',');
                CommonUtilities.AppendDouble(quad.Y1, builder, 4);
                builder.Append(" L ");
                CommonUtilities.AppendDouble(quad.X2, builder, 4);
                builder.Append(',');
                CommonUtilities.AppendDouble(quad.Y2, builder, 4);
                builder.Append(" L ");
                CommonUtilities.AppendDouble(quad.X3, builder, 4);
                builder.Append(',');
                CommonUtilities.AppendDouble(quad.Y3, builder, 4);
                builder.Append(" Z ");
                return builder.ToString();
            }

            /// <summary>
            /// Turns a destination name into a target name. Null or empty input gives null. A
            /// leading digit adds "nr_". Each character other than a letter, digit or '_' becomes
            /// "_u" plus its hex code, so "3 a.b" becomes "nr_3_u20a_u2Eb".
            /// </summary>
            public static String GetName(String name)
            {
                if (String.IsNullOrEmpty(name))
                    return null;

                StringBuilder nameBuilder = new StringBuilder();
                if (Char.IsDigit(name[0]))
                    nameBuilder.Append("nr_");

                foreach (Char c in name)
                {
                    if (!Char.IsLetterOrDigit(c) && c != '_')
                    {
                        nameBuilder.Append("_u");
                        nameBuilder.Append(((Int32)c).ToString("X"));
                    }
                    else
                    {
                        nameBuilder.Append(c);
                    }
                }
                return nameBuilder.ToString();
            }
        }

        /// <summary>
        /// Runs the base stream setup, then opens the package over the same stream with the
        /// security settings and compressParts. The parts that do not depend on page content are
        /// written here.
        /// </summary>
        public override void WriteStream(Stream stream, Log log, double weight)
        {
            base.WriteStream(stream, log, weight);

            _package = new XpsPackageWriter(stream, (SecuritySettings)Document.config[Dalronia.Configuration.SettingsSection.SecuritySettings], compressParts);
            // Without the signing feature the package carries no signature.
            if (!signDocument)
                _package.Signer.SigningCertificate = null;
            OutputFixedDocumentSequence(_package);
            // Content types are written before any page or resource part is added.
            _package.WriteContentTypes("[Content_Types].xml");

            OutputRels(_package);
            OutputDocumentStructure(_package);
        }
    }
}

/*
 * Writes pages as SVG XML through three calls that must come in order. WriteStream opens an
 * indented XmlTextWriter on the target stream and starts the svg root, SetOptions writes a page
 * into that root, and Finish closes the root and flushes. The overrides here supply the
 * SVG-specific pieces for the SvgPageWriter base: text runs, images, forms, fills, colours and
 * resource names. The static propertyNames table maps each output item kind to its SVG element or
 * attribute name. Clip paths, images and forms used by a page are written in a defs block under
 * names that drawing elements reference as '#' plus the name.
 */
namespace Dalronia.Publisher.Output.SVG
{
    using Dalronia.Drawing;
    using Dalronia.Drawing.Colors;
    using Dalronia.Drawing.Graphics;
    using Dalronia.Drawing.Text;
    using Dalronia.Fonts;
    using Dalronia.IO;
    using Dalronia.Publisher.Output;
    using Dalronia.Publisher.Output.Graphics;
    using Dalronia.Text;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using System.Xml;
    using ColorSpaceKind = Dalronia.Drawing.Colors.ColorSpaceKind;

    internal class SvgDocumentWriter : SvgPageWriter
    {
        /// <summary>
        /// The dictionary is shared by every instance and filled once by the static constructor.
        /// The language runs that constructor before any instance is created, so the table is
        /// complete when the base constructor receives it.
        /// </summary>
        private static Dictionary<OutputItemKind, string> propertyNames;
        /// <summary>
        /// Created by WriteStream and used by SetOptions and Finish; it is null until WriteStream
        /// runs.
        /// </summary>
        private XmlTextWriter writer;
        private ToSRgbConverter colorConverter = new ToSRgbConverter();

        static SvgDocumentWriter()
        {
            propertyNames = new Dictionary<OutputItemKind, string>();
            InitPropertyNames();
        }
        public SvgDocumentWriter(OutputContext context) : base(context, propertyNames)
        {
        }

        /// <summary>
        /// Emits one tspan for the run's pending text, positioned at the translation of the current
        /// matrix. Style, weight and stretch are written only when they differ from upright, 400
        /// and 100, so plain runs carry fewer attributes. Size and the other per-run values come
        /// from the first entry of each array only. textLength with lengthAdjust="spacing" makes
        /// the viewer adjust spacing so the text spans exactly run.pendingOffset.
        /// </summary>
        protected override void WriteGlyphRun(AffineMatrix matrix, TextLayouter.RunState run)
        {
            this.CurrentWriter.WriteStartElement("tspan");
            this.CurrentWriter.WriteAttributeString("x", CommonUtilities.FormatDouble(base.CurrentMatrix.OffsetX, this.Precision));
            this.CurrentWriter.WriteAttributeString("y", CommonUtilities.FormatDouble(base.CurrentMatrix.OffsetY, this.Precision));
            Font font = run.CurrentFont;
            this.CurrentWriter.WriteAttributeString("font-family", this[font]);
            string style = CommonUtilities.FontSlantToString(font.Style);
            if ((style == "italic") || (style == "oblique"))
            {
                this.CurrentWriter.WriteAttributeString("font-style", style);
            }
            if (font.Weight != 400)
            {
                this.CurrentWriter.WriteAttributeString("font-weight", CommonUtilities.FormatDouble((double) font.Weight, this.Precision));
            }
            if (font.Stretch != 100.0)
            {
                this.CurrentWriter.WriteAttributeString("font-stretch", FontStretch.ToString(font.Stretch));
            }
            this.CurrentWriter.WriteAttributeString("font-size", CommonUtilities.FormatDouble(run.FontSizes[0], this.Precision));
            if (run.Angles[0] != 0.0)
            {
                this.CurrentWriter.WriteAttributeString("transform", "scale (" + CommonUtilities.FormatDouble(run.Angles[0], this.Precision) + ",1)");
            }
            if (run.HorizontalScales[0] != 0.0)
            {
                this.CurrentWriter.WriteAttributeString("word-spacing", CommonUtilities.FormatDouble(run.HorizontalScales[0], this.Precision));
            }
            if (run.WordSpacings[0] != 0.0)
            {
                this.CurrentWriter.WriteAttributeString("letter-spacing", CommonUtilities.FormatDouble(run.WordSpacings[0], this.Precision));
            }
            this.CurrentWriter.WriteAttributeString("textLength", CommonUtilities.FormatDouble(run.pendingOffset, this.Precision));
            this.CurrentWriter.WriteAttributeString("lengthAdjust", "spacing");
            this.CurrentWriter.WriteString(run.PendingText.ToString());
            this.CurrentWriter.WriteEndElement();
        }

        /// <summary>
        /// With EmbedImages, writes a use element that points at the image element WritePageContent
        /// places in defs, under the name the base gives the bitmap. Otherwise it writes a
        /// standalone image element sized to the image position and linked to its BaseURI. Both
        /// variants are placed at the Left and Bottom of the position rectangle.
        /// </summary>
        protected override void WriteImage(XmlWriter writer, BitmapGraphic image)
        {
            if (this.EmbedImages)
            {
                writer.WriteStartElement("use");
                writer.WriteAttributeString("xlink:href", '#' + base[image.Bitmap]);
            }
            else
            {
                writer.WriteStartElement("image");
                writer.WriteAttributeString("height", CommonUtilities.FormatDouble(image.Position.Height, this.Precision));
                writer.WriteAttributeString("width", CommonUtilities.FormatDouble(image.Position.Width, this.Precision));
                writer.WriteAttributeString("xlink:href", image.Bitmap.BaseURI);
            }
            writer.WriteAttributeString("x", CommonUtilities.FormatDouble(image.Position.Left, this.Precision));
            writer.WriteAttributeString("y", CommonUtilities.FormatDouble(image.Position.Bottom, this.Precision));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Places a form as a use element that points at its nested svg in defs, scaled and moved
        /// by the transform from GetFormOptions.
        /// </summary>
        protected override void WriteForm(XmlWriter writer, PathRecorder form, BoundingRect bounds)
        {
            writer.WriteStartElement("use");
            writer.WriteAttributeString("xlink:href", this.GetFormName(form));
            writer.WriteAttributeString("transform", this.GetFormOptions(form, bounds));
            writer.WriteEndElement();
        }

        /// <summary>
        /// A null fill writes fill="none"; without it, SVG would fill the shape black by default.
        /// </summary>
        protected override void WriteFillStyle(XmlWriter writer, FillOptions fill)
        {
            if (fill == null)
            {
                writer.WriteAttributeString("fill", "none");
            }
            else
            {
                // isBlack marks a colour whose components are all zero in a gray or RGB-like
                // space. For such a colour no fill attribute is written, so the SVG default fill,
                // black, applies.
                bool isBlack = false;
                // Lab2 and every other unlisted kind skip the check, so their colours get an
                // explicit fill attribute even when all components are zero.
                switch (fill.color.ColorSpace.Type)
                {
                    case ColorSpaceKind.DeviceGray:
                    case ColorSpaceKind.DeviceRGB:
                    case ColorSpaceKind.CalRgb:
                    case ColorSpaceKind.IccBased:
                        isBlack = true;
                        foreach (double component in fill.Color.Components)
                        {
                            if (component != 0.0)
                            {
                                isBlack = false;
                            }
                        }
                        break;

                    case ColorSpaceKind.Lab2:
                        break;
                }
                if (!isBlack)
                {
                    writer.WriteAttributeString("fill", base[fill.Color]);
                    // Opacity is written only below 1, since 1 is the SVG default.
                    if (fill.Color.Alpha < 1.0)
                    {
                        writer.WriteAttributeString("fill-opacity", CommonUtilities.FormatDouble(fill.Color.Alpha, this.Precision));
                    }
                }
            }
        }

        /// <summary>
        /// Width and height are given in points, and viewBox repeats the same numbers without
        /// units, so one user unit equals one point. For example, a 595 by 842 box gives
        /// width="595pt", height="842pt" and viewBox="0 0 595 842". The xlink namespace is declared
        /// only if its prefix is not already bound, which avoids a duplicate declaration.
        /// </summary>
        protected override void WritePageAttributes(XmlWriter writer, PageView page)
        {
            string attribute = CommonUtilities.FormatDouble(page.BBox.Width, this.Precision);
            string height = CommonUtilities.FormatDouble(page.BBox.Height, this.Precision);
            if (writer.LookupPrefix("http://www.w3.org/1999/xlink") != "xlink")
            {
                writer.WriteAttributeString("xmlns:xlink", "http://www.w3.org/1999/xlink");
            }
            writer.WriteAttributeString("width", attribute + "pt");
            writer.WriteAttributeString("height", height + "pt");
            writer.WriteAttributeString("viewBox", "0 0 " + attribute + " " + height);
        }

        /// <summary>
        /// Mirrors y around the top of the page box, so that y' = Top − y. With Top 842, a point at
        /// y 842 lands at 0 and one at y 0 lands at 842, turning bottom-up page space into SVG's
        /// top-down space.
        /// </summary>
        protected override AffineMatrix GetPageMatrix(PageView page)
        {
            return new AffineMatrix(1.0, 0.0, 0.0, -1.0, 0.0, page.BBox.Top);
        }

        protected override int GetFontId(TextData text)
        {
            return 0xb2;
        }

        protected override string GetFormLabel(PathRecorder form, BoundingRect bounds)
        {
            return null;
        }

        /// <summary>
        /// References a form as '#' plus the name the base assigns to it, which matches the id of
        /// the nested svg written in WritePageContent.
        /// </summary>
        protected override string GetFormName(PathRecorder form)
        {
            return ('#' + base[form]);
        }

        protected override string FormatTransform(double[] values)
        {
            return ("matrix(" + CommonUtilities.FormatDoubles(values, ",", this.Precision) + ")");
        }

        /// <summary>
        /// Scales the form's own box to the target bounds, then translates to the left-bottom
        /// corner of the bounds after the current matrix is applied. For example, bounds of 200 by
        /// 50 for a form whose box is 100 by 100 give scale factors 2 and 0.5.
        /// </summary>
        protected override string GetFormOptions(PathRecorder form, BoundingRect bounds)
        {
            BoundingRect rect = this.CurrentMatrix.Transform((IQuadrilateral) bounds) as BoundingRect;
            return this.FormatTransform(new double[] { bounds.Width / form.owner.BBox.Width, 0.0, 0.0, bounds.Height / form.owner.BBox.Height, rect.Left, rect.Bottom });
        }

        /// <summary>
        /// Fonts of the same family get the same name.
        /// </summary>
        protected override string NewFontName(Font font)
        {
            return font.FontFamily;
        }

        /// <summary>
        /// Without embedding, the image's BaseURI serves as its name, so the link itself identifies
        /// the image.
        /// </summary>
        protected override string NewImageName(IRasterImage image)
        {
            if (this.EmbedImages)
            {
                return base.NewImageName(image);
            }
            return image.BaseURI;
        }

        /// <summary>
        /// The base call runs first, and then the XML writer is set up. The svg root opened here
        /// stays open until Finish closes it, so a page written by SetOptions becomes its child.
        /// </summary>
        public override void WriteStream(Stream stream, Log log, double scale)
        {
            base.WriteStream(stream, log, scale);
            StreamWriter w = new StreamWriter(stream);
            this.writer = new XmlTextWriter(w);
            this.writer.Formatting = Formatting.Indented;
            this.writer.IndentChar = ' ';
            this.writer.Indentation = 3;
            this.writer.WriteStartDocument();
            this.writer.WriteStartElement("svg", "http://www.w3.org/2000/svg");
        }

        public override void Finish()
        {
            this.writer.WriteEndElement();
            this.writer.WriteEndDocument();
            this.writer.Flush();
        }

        /// <summary>
        /// Only a page whose PageIndex is zero or less is written, so the document holds at most
        /// that one page.
        /// </summary>
        public override void SetOptions(PageView page)
        {
            if (page.PageIndex <= 0)
            {
                this.WritePage(this.writer, page);
            }
        }

        public override void EndPath()
        {
            this.UseEvenOddFill = true;
        }

        /// <summary>
        /// A pattern colour becomes a paint reference, url(#name), to the pattern named by the
        /// base. Any other colour is converted to sRGB and written as '#' followed by FormatHex of
        /// its first three components. Alpha is not part of this string; WriteFillStyle writes it
        /// separately as fill-opacity.
        /// </summary>
        protected override string ColorName(ColorValue color)
        {
            int component;
            StringBuilder builder = new StringBuilder();
            ColorSpaceKind type = color.ColorSpace.Type;
            if (type == ColorSpaceKind.Pattern)
            {
                builder.Append("url(#");
                builder.Append(base[color.ColorSpace]);
                builder.Append(")");
                return builder.ToString();
            }
            ColorValue srgbColor = this.colorConverter.Convert(color);
            builder.Append('#');
            for (component = 0; component < 3; component++)
            {
                builder.Append(this.FormatHex(srgbColor.Components[component]));
            }
            return builder.ToString();
        }

        protected override string ColorSpaceName(ColorSpaceKind kind)
        {
            return CommonUtilities.GetColorSpaceName(kind);
        }

        /// <summary>
        /// The defs block is written only when at least one clip path, image, form or colour space
        /// name was used. While clip paths are written the matrix is identity, so their geometry is
        /// not run through the page transform.
        /// </summary>
        protected override void WritePageContent(XmlWriter writer, PageView page)
        {
            if ((this.UsedImageNames.Count > 0) || (this.UsedFormNames.Count > 0) || (this.UsedClipPathNames.Count > 0) || (this.UsedColorSpaceNames.Count > 0))
            {
                writer.WriteStartElement("defs");
                AffineMatrix savedMatrix = base.CurrentMatrix.Clone();
                base.CurrentMatrix = AffineMatrix.Identity;
                foreach (KeyValuePair<PathCollection, string> clipPath in this.UsedClipPathNames)
                {
                    writer.WriteStartElement("clipPath");
                    writer.WriteAttributeString("id", clipPath.Value);
                    foreach (PathBuilder<double> path in clipPath.Key.Paths)
                    {
                        writer.WriteStartElement("path");
                        writer.WriteAttributeString("d", this.FormatPathData(path));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                foreach (KeyValuePair<IRasterImage, string> image in this.UsedImageNames)
                {
                    writer.WriteStartElement("image");
                    writer.WriteAttributeString("id", image.Value);
                    writer.WriteAttributeString("x", "0");
                    writer.WriteAttributeString("y", "0");
                    writer.WriteAttributeString("height", CommonUtilities.FormatDouble(image.Key.Height, this.Precision));
                    writer.WriteAttributeString("width", CommonUtilities.FormatDouble(image.Key.Width, this.Precision));
                    // An embedded image becomes a data URI. SaveImage writes the encoded image
                    // into the memory stream and returns the format named in the MIME type, and
                    // the bytes follow as base64 inside the same attribute.
                    writer.WriteStartAttribute("xlink:href");
                    MemoryStream data = new MemoryStream();
                    string format = this.SaveImage(image.Key as ImageResource, data);
                    writer.WriteString("data:image/" + format + ";base64,");
                    byte[] bytes = data.ToArray();
                    writer.WriteBase64(bytes, 0, bytes.Length);
                    writer.WriteEndAttribute();
                    writer.WriteEndElement();
                }
                foreach (KeyValuePair<PathRecorder, string> form in this.UsedFormNames)
                {
                    // Each form becomes a nested svg whose matrix mirrors y around the top of the
                    // form box; this replaces the previous matrix rather than composing with it.
                    // Transforming (Left, Top) gives x = Left and y = 0, so a box with Left 10 and
                    // Top 50 yields x="10" y="0". WriteObject then writes the form's content in
                    // that space.
                    BoundingRect box = form.Key.owner.BBox;
                    writer.WriteStartElement("svg");
                    writer.WriteAttributeString("id", form.Value);
                    writer.WriteAttributeString("height", CommonUtilities.FormatDouble(box.Height, this.Precision));
                    writer.WriteAttributeString("width", CommonUtilities.FormatDouble(box.Width, this.Precision));
                    base.CurrentMatrix = new AffineMatrix(1.0, 0.0, 0.0, -1.0, 0.0, box.Top);
                    double x = box.Left;
                    double y = box.Top;
                    base.CurrentMatrix.Transform(ref x, ref y);
                    writer.WriteAttributeString("x", CommonUtilities.FormatDouble(x, this.Precision));
                    writer.WriteAttributeString("y", CommonUtilities.FormatDouble(y, this.Precision));
                    this.WriteObject(writer, form.Key);
                    writer.WriteEndElement();
                }
                // Restores the page matrix saved before the defs, so drawing after this point is
                // not affected by the per-form matrices.
                base.CurrentMatrix = savedMatrix;
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Group and TransformedGroup both map to the g element.
        /// </summary>
        private static void InitPropertyNames()
        {
            propertyNames[OutputItemKind.Clip] = "clip-path";
            propertyNames[OutputItemKind.FillRule] = "fill-rule";
            propertyNames[OutputItemKind.FormName] = "xlink:href";
            propertyNames[OutputItemKind.Form] = "use";
            propertyNames[OutputItemKind.TransformedGroup] = "g";
            propertyNames[OutputItemKind.Group] = "g";
            propertyNames[OutputItemKind.Path] = "path";
            propertyNames[OutputItemKind.Text] = "text";
            propertyNames[OutputItemKind.PathData] = "d";
            propertyNames[OutputItemKind.Transform] = "transform";
            propertyNames[OutputItemKind.ZIndex] = "%z-index";
            propertyNames[OutputItemKind.Stroke] = "stroke";
            propertyNames[OutputItemKind.StrokeOpacity] = "stroke-opacity";
            propertyNames[OutputItemKind.StrokeStartLineCap] = "stroke-linecap";
            propertyNames[OutputItemKind.StrokeLineJoin] = "stroke-linejoin";
            propertyNames[OutputItemKind.StrokeMiterLimit] = "stroke-miterlimit";
            propertyNames[OutputItemKind.StrokeThickness] = "stroke-width";
            propertyNames[OutputItemKind.StrokeDashArray] = "stroke-dasharray";
            propertyNames[OutputItemKind.StrokeDashOffset] = "stroke-dashoffset";
        }
    }
}

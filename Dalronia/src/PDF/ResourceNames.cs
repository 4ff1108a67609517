/*
 * Collects the resources that one PDF content stream refers to and writes them out. Each GetName
 * overload gives an object a resource name the first time it is seen and asks the content writer
 * for that object's indirect reference. If that reference is still free, it attaches a Saving
 * handler that later writes the object's body. WriteResources then emits the resource dictionary
 * as the object keyed by this instance, with entries that reference the same objects. Form,
 * pattern and soft-mask handlers create a nested ResourceNames, pass it to WriteContent, write its
 * dictionary afterwards and finish with a separate object that holds the stream length. The image
 * handler chooses between passing JPEG or TIFF data through, re-encoding as JPEG and
 * Flate-compressed pixels, and adds masks or an indexed palette where needed.
 */
using System;
using System.Text;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using Dalronia.PDF.Input;
using Dalronia.PDF.Input.CosLevel;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Conversion;
using Dalronia.Fonts;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Collections;
using Imaging.Core;
using Font = Dalronia.Fonts.Font;
using Color = System.Drawing.Color;
using ColorSpaceKind = Dalronia.Drawing.Colors.ColorSpaceKind;

namespace Dalronia.PDF
{
    /// <summary>
    /// One instance serves one content stream. Nested forms, patterns and soft masks each get their
    /// own instance on the same content writer, so their name counters start again from zero and
    /// their names live in their own resource dictionary.
    /// </summary>
    class ResourceNames
    {
        #region Private fields

        /// <summary>
        /// Content writer whose GetIndirect, BeginObject and CurrentDictionary produce the objects
        /// written by this class. The resource dictionary in WriteResources is written through it.
        /// </summary>
        private readonly PdfContentWriter _writer;
        /// <summary>
        /// Taken from the content writer's writer field in the constructor. Only its WriteContent
        /// is called here, to emit the content of nested soft-mask groups, graphic forms and
        /// pattern cells.
        /// </summary>
        private readonly PdfDocumentWriter _indDim;
        /// <summary>GDI+'s 32-bit CMYK pixel format (PixelFormat32bppCMYK), which System.Drawing does not name.</summary>
        private const PixelFormat Format32bppCmyk = (PixelFormat)0x200F;

        /// <summary>
        /// Each map below pairs an object with its resource name and its indirect reference.
        /// ContainsKey guards every Add, so an object is registered once per instance, and asking
        /// again returns the stored name.
        /// </summary>
        private readonly ChainedDictionary<IFontDescriptor, KeyValuePair<string, PDFIndirect>> _fonts =
            new ChainedDictionary<IFontDescriptor, KeyValuePair<string, PDFIndirect>>();
        /// <summary>
        /// Shared by imported forms and graphic forms, so both draw from one counter. Whichever
        /// form is requested first is /Form0, and the next one of either kind is /Form1.
        /// </summary>
        private readonly ChainedDictionary<object, KeyValuePair<string, PDFIndirect>> _xobjects =
            new ChainedDictionary<object, KeyValuePair<string, PDFIndirect>>();
        private readonly ChainedDictionary<ExtendedGraphicsState,
                                KeyValuePair<string, PDFIndirect>> _extGStates = new ChainedDictionary<ExtendedGraphicsState, KeyValuePair<string, PDFIndirect>>();
        private readonly ChainedDictionary<BitmapGraphic, KeyValuePair<string, PDFIndirect>> _images =
            new ChainedDictionary<BitmapGraphic, KeyValuePair<string, PDFIndirect>>();
        /// <summary>
        /// Holds plain colour spaces and also pattern and shading models. WriteResources sorts them
        /// into the /ColorSpace and /Pattern sub-dictionaries by their Type.
        /// </summary>
        private readonly ChainedDictionary<ColorModel, KeyValuePair<string, PDFIndirect>> _colorSpaces =
            new ChainedDictionary<ColorModel, KeyValuePair<string, PDFIndirect>>();
        private readonly ChainedDictionary<IContentVisibility, KeyValuePair<string, PDFIndirect>> _optionalContents =
            new ChainedDictionary<IContentVisibility, KeyValuePair<string, PDFIndirect>>();
        internal readonly List<SwfGraphics> PendingEntries = new List<SwfGraphics>();
        #endregion

        #region Constructor

        /// <summary>
        /// Fills the pixel reader table for the alpha formats that SaveImage reads through
        /// LockBits. Premultiplied formats share the readers of their straight counterparts because
        /// only the alpha channel is read, and premultiplying leaves that channel as it is.
        /// </summary>
        static ResourceNames()
        {
            _pixelFormatHandlers = new Dictionary<PixelFormat, PixelReader>();

            _pixelFormatHandlers[PixelFormat.Format16bppArgb1555] = ReadByteFrom16bppArgb1555;
            _pixelFormatHandlers[PixelFormat.Format32bppArgb] = ReadByteFrom32bppArgb;
            _pixelFormatHandlers[PixelFormat.Format32bppPArgb] = ReadByteFrom32bppArgb;
            _pixelFormatHandlers[PixelFormat.Format64bppArgb] = ReadByteFrom64bppArgb;
            _pixelFormatHandlers[PixelFormat.Format64bppPArgb] = ReadByteFrom64bppArgb;
        }

        /// <summary>
        /// The document writer is read from the content writer, so the two fields always belong to
        /// the same output.
        /// </summary>
        public ResourceNames(PdfContentWriter writer)
        {
            _writer = writer;
            _indDim = writer.writer;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Reads the alpha of the pixel at byte offset pos within the locked rows and returns it in
        /// the range 0 to 255. It then moves pos past that pixel, so the next call reads the
        /// following one.
        /// </summary>
        private delegate void PixelReader(BitmapData bitmapData,
            ref int pos, out byte alpha);

        /// <summary>
        /// Keyed by pixel format. SaveImage looks up the reader for the bitmap's own format here
        /// before scanning its rows.
        /// </summary>
        private static readonly Dictionary<PixelFormat, PixelReader> _pixelFormatHandlers;

        private static void ReadByteFrom16bppArgb1555(BitmapData bitmapData, ref int pos, out byte alpha)
        {
            // In ARGB1555 a pixel is a little-endian 16-bit word whose top bit is alpha. That bit
            // is bit 128 of the second byte, so it alone decides between 0 (fully transparent) and
            // 255 (opaque).
            alpha = (byte)((Marshal.ReadByte(bitmapData.Scan0, pos + 1) & 128) == 0 ? 0 : 255);
            pos = pos + 2;
        }

        private static void ReadByteFrom32bppArgb(BitmapData bitmapData, ref int pos, out byte alpha)
        {
            // GDI+ lays out 32bpp ARGB in memory as blue, green, red, alpha bytes, so alpha is the
            // fourth byte of each 4-byte pixel.
            alpha = Marshal.ReadByte(bitmapData.Scan0, pos + 3);
            pos = pos + 4;
        }

        private static void ReadByteFrom64bppArgb(BitmapData bitmapData, ref int pos, out byte alpha)
        {
            // Alpha is the last of four 16-bit channels. GDI+ keeps it in the range 0 to 8192.
            int value = (ushort)Marshal.ReadInt16(bitmapData.Scan0, pos + 6);
            // Worked example: a raw alpha of 4096 gives 4096*255/8192 = 127. Any value at or above
            // 8192 clamps to 255.
            alpha = (byte)(value >= 8192 ? 255 : value * 255 / 8192);
            pos = pos + 8;
        }

        /// <summary>
        /// Descriptors that are not Font produce no output. Fonts that Font.IsStandardFont accepts
        /// are written as a Type 1 font with WinAnsiEncoding and no embedded program, and their
        /// object is closed here. Any other font becomes the document writer's current font, gets
        /// its codes emitted first when subsetting is on, and is then written by
        /// FontWriter.WriteFont.
        /// </summary>
        private static void SaveFont(PdfContentWriter pdf, object obj)
        {
            Font font = obj as Font;
            if (font == null)
                return;
            if (Font.IsStandardFont(font))
            {
                pdf.BeginDictionary();
                pdf.CurrentDictionary.WriteEntry("/Type", "/Font");
                pdf.CurrentDictionary.WriteEntry("/Subtype", "/Type1");
                pdf.CurrentDictionary.WriteEntry("/Encoding", "/WinAnsiEncoding");
                // BaseFont is the font's FontName turned into a PDF name by putting a slash in
                // front of it.
                pdf.CurrentDictionary.WriteEntry("/BaseFont", "/" + font.FontName);
                pdf.CurrentDictionary.Close();
                pdf.EndObject();
                return;
            }

            // Set before EmitCodes and WriteFont run, so the document writer's current font is
            // this one during both calls.
            pdf.writer.currentFont = font;

            if (pdf.outputSettings.SubsetFonts)
            {
                font.EmitCodes(pdf.writer);
            }
            FontWriter.WriteFont(font, pdf);
        }

        /// <summary>
        /// Writes a luminosity soft mask for the transparency group in obj, then the group itself
        /// as a form XObject. The mask dictionary refers through /G to the group's StateCache, and
        /// that same key is then begun as the next object, so the form follows the mask within one
        /// handler call.
        /// </summary>
        private void SaveSoftMask(PdfContentWriter pdf, object obj)
        {
            GraphicsContext transGroup = (GraphicsContext)obj;

            pdf.BeginDictionary();
            pdf.CurrentDictionary.AddRawEntry("/Type", "/Mask");
            pdf.CurrentDictionary.AddRawEntry("/S", "/Luminosity");
            pdf.CurrentDictionary.AddReference("/G", transGroup.StateCache);
            pdf.CurrentDictionary.Close();
            pdf.EndObject();

            // A fresh resource set for the group's content. It is handed to WriteContent below and
            // written after the form object closes.
            ResourceNames resources = new ResourceNames(pdf);

            pdf.BeginObject(transGroup.StateCache);

            pdf.BeginDictionary();
            pdf.CurrentDictionary.AddRawEntry("/Type", "/XObject");
            pdf.CurrentDictionary.AddRawEntry("/Subtype", "/Form");
            pdf.CurrentDictionary.AddRectangle("/BBox", transGroup.BBox);
            // Opens the nested /Group dictionary. The Close after /CS returns to the form
            // dictionary before /Resources is added.
            pdf.CurrentDictionary.BeginDictionaryEntry("/Group");
            pdf.CurrentDictionary.AddRawEntry("/S", "/Transparency");
            // SaveColorSpace is attached to the default colour space's indirect only while it is
            // free, so that object gets a single writer.
            PDFIndirect indiref = pdf.GetIndirect(pdf.defaultColorSpace);
            if (indiref.IsFree)
            {
                indiref.Saving += SaveColorSpace;
            }
            pdf.CurrentDictionary.AddRawEntry("/CS", "/DeviceGray");
            pdf.CurrentDictionary.Close();
            pdf.CurrentDictionary.AddReference("/Resources", resources);

            // A bare object used only as the key of the length object. /Length refers to it before
            // the stream size is known, and the number is written into it once WriteContent has
            // returned the byte count.
            object indLength = new object();

            pdf.CurrentDictionary.AddReference("/Length", indLength);
            pdf.CurrentDictionary.Close();

            // WriteContent writes the group's content stream and returns its length in bytes. The
            // resources set is handed to it, and that set's dictionary is written only after this
            // call returns.
            long lengthBytes = this._indDim.WriteContent(transGroup.StateCache, resources);

            pdf.EndObject();

            resources.WriteResources();
            pdf.BeginObject(indLength);
            pdf.AppendNumber(lengthBytes);
            pdf.EndObject();
        }

        /// <summary>
        /// Writes an extended graphics state. If the state carries a soft mask, SaveSoftMask is
        /// attached to the mask's indirect before gstate.Save runs, so the mask object already has
        /// a writer when the state writes itself.
        /// </summary>
        private void SaveState(PdfContentWriter pdf, object obj)
        {
            ExtendedGraphicsState gstate = (ExtendedGraphicsState)obj;

            if (gstate.Mask != null)
            {
                pdf.GetIndirect(gstate.Mask).Saving += SaveSoftMask;
            }
            gstate.Save(pdf);
            pdf.EndObject();
        }

        /// <summary>
        /// Turns an imported page into a form XObject. Its bounding box comes from the form's
        /// Context and its resources are copied from the page dictionary. Its content is the page's
        /// content entry, either as one stream whose filter is carried over or, for an array of
        /// several streams, as their decoded bytes joined into one new stream.
        /// </summary>
        internal void WriteCustomForm(PdfContentWriter pdf, object obj)
        {
            // Anything other than a PDFGrCustomObj writes nothing.
            PDFGrCustomObj form = obj as PDFGrCustomObj;

            if (form == null)
                return;

            pdf.BeginDictionary();

            pdf.CurrentDictionary.AddRawEntry("/Type", "/XObject");
            pdf.CurrentDictionary.AddRawEntry("/Subtype", "/Form");

            pdf.CurrentDictionary.AddRectangle("/BBox", form.Context);

            PDFObject ImgDict;
            // When the page dictionary holds this entry, its direct value gets an indirect whose
            // Saving handler is PDFDirect.Save, and the form's /Resources refers to it.
            form.Page.Dictionary.TryGetValue(227, out ImgDict);
            if (ImgDict != null)
            {
                PDFIndirect indiref;
                indiref = pdf.GetIndirect(ImgDict.AsDirect());
                indiref.Saving += PDFDirect.Save;
                pdf.CurrentDictionary.AddReference("/Resources", indiref);
            }

            object indLength = new object();

            pdf.CurrentDictionary.AddReference("/Length", indLength);

            PDFObject CosData;
            PDFStream Stream = null;
            // The page's content entry is resolved to a direct object. The checks below handle
            // either a single stream or an array of streams.
            CosData = form.Page[50].AsDirect();
            if (CosData is PDFStream)
            {
                Stream = CosData as PDFStream;
                // The stream's filter entry is written as raw text into the form dictionary, which
                // is still open, so the form declares the same filter as the source stream.
                Stream.Dictionary.TryGetValue(92, out ImgDict);
                if (ImgDict != null)
                {
                    pdf.Write("\n");
                    pdf.Write("/Filter");
                    pdf.Write(" ");
                    ImgDict.Save(pdf);
                }
            }
            if (CosData is PDFArray)
            {
                PDFArray imgDataArr = CosData as PDFArray;
                // A one-element array is handled exactly like a single stream, filter included.
                if (imgDataArr.Count == 1)
                {
                    Stream = imgDataArr[0].AsDirect() as PDFStream;
                    Stream.Dictionary.TryGetValue(92, out ImgDict);
                    if (ImgDict != null)
                    {
                        pdf.Write("\n");
                        pdf.Write("/Filter");
                        pdf.Write(" ");
                        ImgDict.Save(pdf);
                    }
                }
                else
                {
                    // Several content streams are joined: each is decoded and appended to a new
                    // stream created without a document. No /Filter entry is written for the
                    // result.
                    Stream = new PDFStream((PDFDocument)null);
                    foreach (PDFObject imgdataObj in CosData as PDFArray)
                        Stream.Append((imgdataObj.AsDirect() as PDFStream).GetDecodedStream());
                }
            }

            pdf.CurrentDictionary.Close();

            // The stream bytes are written only now that the dictionary is closed. The returned
            // byte count fills the length object below.
            long lengthBytes = pdf.WriteEmbeddedStream(Stream.Stream, true, true);

            pdf.EndObject();

            pdf.BeginObject(indLength);
            pdf.AppendNumber(lengthBytes);

            pdf.buffer.Append('\r');
            pdf.EndObject();
        }

        /// <summary>
        /// Writes a collection of graphic instructions as a form XObject whose bounding box is that
        /// of the form's parent. It uses the same order as the soft-mask group: a dictionary with a
        /// deferred /Length, the content through WriteContent with a nested resource set, then that
        /// set's dictionary, then the length object.
        /// </summary>
        internal void WriteGraphicsForm(PdfContentWriter pdf, object obj)
        {
            ResourceNames resources = new ResourceNames(pdf);

            FormGraphic form = (FormGraphic)obj;

            pdf.BeginDictionary();
            pdf.CurrentDictionary.AddRawEntry("/Type", "/XObject");
            pdf.CurrentDictionary.AddRawEntry("/Subtype", "/Form");
            pdf.CurrentDictionary.AddRectangle("/BBox", form.Form.Parent.BBox);
            pdf.CurrentDictionary.AddReference("/Resources", resources);

            object indLength = new object();

            pdf.CurrentDictionary.AddReference("/Length", indLength);
            pdf.CurrentDictionary.Close();

            long lengthBytes = this._indDim.WriteContent(form.Form, resources);
            pdf.EndObject();

            resources.WriteResources();
            pdf.BeginObject(indLength);
            pdf.AppendNumber(lengthBytes);

            pdf.buffer.Append('\r');

            pdf.EndObject();
        }

        /// <summary>
        /// Writes a coloured tiling pattern (PaintType 1, TilingType 1) whose cell is the pattern
        /// document's bounding box. XStep and YStep equal the box's width and height, so cells
        /// touch without gaps or overlap. For a 20 by 10 box the cell repeats every 20 units across
        /// and every 10 units up, in the space set by /Matrix.
        /// </summary>
        private void SavePattern(PdfContentWriter pdf, ColorModel obj)
        {
            PatternColorSpace pattern = (PatternColorSpace)obj;

            // pattern
            pdf.BeginDictionary();
            pdf.CurrentDictionary.AddRawEntry("/Type", "/Pattern");
            pdf.CurrentDictionary.AddMatrix("/Matrix", pattern.Transform);
            pdf.CurrentDictionary.AddNumber("/PatternType", 1);
            pdf.CurrentDictionary.AddNumber("/PaintType", 1);
            pdf.CurrentDictionary.AddNumber("/TilingType", 1);
            pdf.CurrentDictionary.AddNumber("/XStep", pattern.Document.BBox.Width);
            pdf.CurrentDictionary.AddNumber("/YStep", pattern.Document.BBox.Height);
            pdf.CurrentDictionary.AddRectangle("/BBox", pattern.Document.BBox);

            // Nested resources for the cell's content. They are written after WriteContent, in the
            // same order the form writers use.
            ResourceNames resources = new ResourceNames(pdf);
            pdf.CurrentDictionary.AddReference("/Resources", resources);

            object indLength = new object();
            pdf.CurrentDictionary.AddReference("/Length", indLength);
            pdf.CurrentDictionary.Close();

            long length = this._indDim.WriteContent(pattern.Document.StateCache, resources);
            pdf.EndObject();

            resources.WriteResources();
            pdf.BeginObject(indLength);
            pdf.AppendNumber(length);
            pdf.EndObject();

            pdf.buffer.Append('\r');
        }

        /// <summary>
        /// Writes a shading pattern (PatternType 2) as a chain of objects: the pattern dictionary,
        /// the shading dictionary it references, a stitching function (type 3), and one linear
        /// function (type 2, N 1) per pair of neighbouring colour stops. Each object is begun right
        /// after the previous one ends. The keys are fresh objects and the ColorStop instances
        /// themselves.
        /// </summary>
        private void SaveAxialShading(PdfContentWriter pdf, ColorModel obj)
        {
            GradientColorSpace shading = (GradientColorSpace)obj;

            // shading:
            pdf.BeginDictionary();
            pdf.CurrentDictionary.AddRawEntry("/Type", "/Pattern");
            pdf.CurrentDictionary.AddNumber("/PatternType", 2);
            pdf.CurrentDictionary.AddMatrix("/Matrix", shading.Transform);

            // shading dictionary
            object shDict = new object();
            pdf.CurrentDictionary.AddReference("/Shading", shDict);
            pdf.CurrentDictionary.Close();
            pdf.EndObject();

            // write shading dictionary

            pdf.BeginObject(shDict);
            pdf.BeginDictionary();

            // Radial gradients use shading type 3, with a start circle of radius 0 at Start and an
            // end circle of radius End.R at End. Otherwise shading type 2 runs along the line from
            // Start to End.
            if (shading.End.IsRadial)
            {
                pdf.CurrentDictionary.AddNumber("/ShadingType", 3);
                pdf.CurrentDictionary.AddNumberArray("/Coords",
                    new double[] { shading.Start.X, shading.Start.Y, 0, shading.End.X, shading.End.Y, shading.End.R });
            }
            else
            {
                pdf.CurrentDictionary.AddNumber("/ShadingType", 2);
                pdf.CurrentDictionary.AddNumberArray("/Coords",
                    new double[] { shading.Start.X, shading.Start.Y, shading.End.X, shading.End.Y });
            }

            // The merged stop list must hold at least one stop, since the colour space is chosen
            // from the first stop's Out colour.
            IList<ColorStop> axSegs = shading.MergeStops();

            // The first stop's colour, after the conformance conversion, decides the colour space.
            // Device gray and CMYK are named directly. Any other case refers to the first stop's
            // own colour space as an object, which gets SaveColorSpace attached only if it is
            // still free.
            if (pdf.writer.Conformance.ConvertColor(axSegs[0].Out).ColorSpace
                is DeviceGray)
            {
                pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceGray");
            }
            else if (pdf.writer.Conformance.ConvertColor(axSegs[0].Out).ColorSpace
                is DeviceCMYK)
            {
                pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceCMYK");
            }
            else
            {
                PDFIndirect indiref = pdf.GetIndirect(axSegs[0].Out.ColorSpace);
                if (indiref.IsFree)
                {
                    indiref.Saving += SaveColorSpace;
                }
                pdf.CurrentDictionary.AddReference("/ColorSpace", indiref);
            }

            object fnDict = new object();
            pdf.CurrentDictionary.AddReference("/Function", fnDict);

            pdf.CurrentDictionary.Close();
            pdf.EndObject();

            // function dictionary

            pdf.BeginObject(fnDict);
            pdf.BeginDictionary();
            pdf.CurrentDictionary.AddNumber("/FunctionType", 3);

            // domain
            pdf.CurrentDictionary.BeginArrayEntry("/Domain");
            pdf.CurrentArray.AddNumbers(new double[] { 0, 1 });
            pdf.CurrentArray.Close();

            // functions
            pdf.CurrentDictionary.BeginArrayEntry("/Functions");
            // There is one sub-function per gap between stops, referenced through the stop that
            // starts the gap. Stops at 0, 0.4 and 1 give two sub-functions.
            for (int i = 0; i < axSegs.Count - 1; i++)
            {
                pdf.CurrentArray.AddReference(axSegs[i]);
            }
            pdf.CurrentArray.Close();

            // bounds
            pdf.CurrentDictionary.BeginArrayEntry("/Bounds");
            // Bounds lists only the inner stop positions, skipping the first and last. With stops
            // at 0, 0.4 and 1 it is [0.4], so a parameter below 0.4 uses the first sub-function
            // and the rest uses the second.
            for (int i = 1; i < axSegs.Count - 1; i++)
            {
                pdf.CurrentArray.AddNumber(axSegs[i].Position);
            }
            pdf.CurrentArray.Close();

            // encode
            pdf.CurrentDictionary.BeginArrayEntry("/Encode");
            // Each sub-function gets its piece of the domain remapped to 0 to 1, which gives [0 1
            // 0 1] in the three-stop example.
            for (int i = 0; i < axSegs.Count - 1; i++)
            {
                pdf.CurrentArray.AddNumbers(new double[] { 0, 1 });
            }
            pdf.CurrentArray.Close();

            pdf.CurrentDictionary.Close();
            pdf.EndObject();

            // linear segment functions
            for (int i = 0; i < axSegs.Count - 1; i++)
            {
                // Each sub-function object is begun with its starting ColorStop as key, matching
                // the references written into /Functions.
                pdf.BeginObject(axSegs[i]);
                pdf.BeginDictionary();

                pdf.CurrentDictionary.AddNumber("/FunctionType", 2);
                pdf.CurrentDictionary.BeginArrayEntry("/Domain");
                pdf.CurrentArray.AddNumbers(new double[] { 0, 1 });
                pdf.CurrentArray.Close();
                pdf.CurrentDictionary.BeginArrayEntry("/C0");
                // C0 is the converted Out colour of the stop that starts the segment, and C1 is
                // the converted Color of the stop that ends it. A stop can therefore close one
                // segment with one colour and open the next with another.
                pdf.CurrentArray.AddNumbers(pdf.writer.Conformance.ConvertColor(axSegs[i].Out).Components);
                pdf.CurrentArray.Close();
                pdf.CurrentDictionary.BeginArrayEntry("/C1");

                pdf.CurrentArray.AddNumbers(
                    pdf.writer.Conformance.ConvertColor(axSegs[i + 1].Color).Components);
                pdf.CurrentArray.Close();
                pdf.CurrentDictionary.AddNumber("/N", 1);
                pdf.CurrentDictionary.Close();
                pdf.EndObject();
            }
        }

        /// <summary>
        /// Writes [/Lab &lt;&lt; /WhitePoint /BlackPoint /Range &gt;&gt;] from the model's arrays.
        /// The array is the whole object body, so the object is closed here.
        /// </summary>
        private static void SaveLab(PdfContentWriter pdf, ColorModel obj)
        {
            pdf.BeginArray();

            Lab space = (Lab)obj;

            pdf.CurrentArray.AddRaw("/Lab");
            pdf.CurrentArray.BeginDictionary();

            pdf.CurrentDictionary.AddNumberArray("/WhitePoint", space.WhitePoint);
            pdf.CurrentDictionary.AddNumberArray("/BlackPoint", space.BlackPoint);
            pdf.CurrentDictionary.AddNumberArray("/Range", space.Range);

            pdf.CurrentDictionary.Close();
            pdf.CurrentArray.Close();

            pdf.EndObject();
        }

        /// <summary>
        /// Same layout as SaveLab, with a single Gamma number in place of Range.
        /// </summary>
        private static void SaveCalGray(PdfContentWriter pdf, ColorModel obj)
        {
            pdf.BeginArray();

            CalGray cs = (CalGray)obj;

            pdf.CurrentArray.AddRaw("/CalGray");
            pdf.CurrentArray.BeginDictionary();

            pdf.CurrentDictionary.AddNumberArray("/WhitePoint", cs.WhitePoint);
            pdf.CurrentDictionary.AddNumberArray("/BlackPoint", cs.BlackPoint);
            pdf.CurrentDictionary.AddNumber("/Gamma", cs.Gamma);

            pdf.CurrentDictionary.Close();
            pdf.CurrentArray.Close();

            pdf.EndObject();
        }

        /// <summary>
        /// Same layout again. CalRGB writes Gamma as an array and adds a Matrix array.
        /// </summary>
        private static void SaveCalRGB(PdfContentWriter pdf, ColorModel obj)
        {
            pdf.BeginArray();

            CalRGB cs = (CalRGB)obj;

            pdf.CurrentArray.AddRaw("/CalRGB");
            pdf.CurrentArray.BeginDictionary();

            pdf.CurrentDictionary.AddNumberArray("/WhitePoint", cs.WhitePoint);
            pdf.CurrentDictionary.AddNumberArray("/BlackPoint", cs.BlackPoint);
            pdf.CurrentDictionary.AddNumberArray("/Gamma", cs.Gamma);
            pdf.CurrentDictionary.AddNumberArray("/Matrix", cs.Matrix);

            pdf.CurrentDictionary.Close();
            pdf.CurrentArray.Close();

            pdf.EndObject();
        }

        /// <summary>
        /// Writes [/ICCBased ref] and then the referenced profile stream, copied from a resource
        /// embedded in the running assembly. The obj argument is not read, so the same sRGB output
        /// results whatever model triggered the call.
        /// </summary>
        internal static void WriteSrgbSpace(PdfContentWriter pdf, object obj)
        {
            object indiref = new object();

            pdf.BeginArray();
            pdf.CurrentArray.AddRaw("/ICCBased");
            pdf.CurrentArray.AddReference(indiref);

            pdf.CurrentArray.Close();
            pdf.EndObject();

            pdf.BeginObject(indiref);

            pdf.BeginDictionary();

            var cfg = pdf.outputSettings.Conformance;

            // Under PDF/A-1a and PDF/A-1b the profile without black scaling is used. Every other
            // conformance level uses the other file, and /Length is fixed to match the file
            // picked.
            bool PdfxOrPdfa = cfg == PDFConformance.PDFA_1a || cfg == PDFConformance.PDFA_1b;

            pdf.CurrentDictionary.AddNumber("/N", 3);
            pdf.CurrentDictionary.AddNumber("/Length",
                    PdfxOrPdfa ? 3052 : 3144);
            pdf.CurrentDictionary.Close();

            pdf.OpenContentStream();

            string iccfName = PdfxOrPdfa ? @"sRGB_IEC61966-2-1_no_black_scaling.icc" : @"sRGB_IEC61966-2.1.icc";

            // Manifest resource names carry a namespace prefix, so the file is matched by suffix.
            // Every resource whose name ends with the file name is copied into the stream, and if
            // none matches, nothing is copied.
            foreach (string name in System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                if (name.EndsWith(iccfName))
                {
                    Stream source = System.Reflection.Assembly.GetExecutingAssembly().
                        GetManifestResourceStream(name);

                    using (source)
                    {
                        pdf.WriteEmbeddedStream(source, false, true);
                    }
                }
            }

            pdf.CloseContentStream();
            pdf.EndObject();
        }

        /// <summary>
        /// Writes a Separation colour space for a named colorant. It pairs an alternate device
        /// space with a linear tint transform that runs from no ink to the colour's full values.
        /// </summary>
        private void SaveSeparation(PdfContentWriter pdf, ColorModel obj)
        {
            ColorDefinition cs = (ColorDefinition)obj;
            String colorant = cs.Label;
            // The colorant name is trimmed, loses one quote at each end, and has its spaces
            // escaped as #20, the PDF name escape for a space. A label 'Spot Blue' in quotes
            // becomes /Spot#20Blue.
            colorant = colorant.Trim();

            if (colorant.StartsWith("'"))
                colorant = colorant.Remove(0, 1);
            if (colorant.EndsWith("'"))
                colorant = colorant.Remove(colorant.Length - 1, 1);
            colorant = colorant.Replace(" ", "#20");

            object indiref = new object();

            pdf.BeginArray();

            pdf.CurrentArray.AddRaw("/Separation");
            pdf.CurrentArray.AddRaw("/" + colorant);

            // alt
            string alt = cs.Name;

            // The colour's Name selects the alternate space. #CMYK and #RGB pick the device
            // spaces, and any other name falls back to DeviceGray.
            switch (alt)
            {
                case "#CMYK":
                    pdf.CurrentArray.AddRaw("/DeviceCMYK");
                    break;

                case "#RGB":
                    pdf.CurrentArray.AddRaw("/DeviceRGB");
                    break;

                default:
                    pdf.CurrentArray.AddRaw("/DeviceGray");
                    break;
            }
            // func
            pdf.CurrentArray.AddReference(indiref);

            pdf.CurrentArray.Close();

            pdf.EndObject();

            // The tint transform is its own object, keyed by the fresh object referenced as the
            // array's last element.
            pdf.BeginObject(indiref);
            pdf.BeginDictionary();

            // Each branch writes a type 2 function with N 1, so tint t maps to C0 + t*(C1 - C0),
            // which is t*C1 because C0 is all zeros. A tint of 0.5 with C1 [0 0.8 1 0] yields [0
            // 0.4 0.5 0]. Values must hold at least as many entries as the alternate space has
            // components.
            switch (alt)
            {
                case "#CMYK":
                    pdf.CurrentDictionary.AddNumberArray("/C0",
                        new double[4]);
                    pdf.CurrentDictionary.AddNumberArray("/C1",
                        new double[] { cs.Values[0], cs.Values[1], cs.Values[2], cs.Values[3] });
                    pdf.CurrentDictionary.AddNumberArray("/Range",
                        new double[] { 0, 1, 0, 1, 0, 1, 0, 1 });
                    pdf.CurrentDictionary.AddNumberArray("/Domain",
                        new double[] { 0, 1 });
                    pdf.CurrentDictionary.AddNumber("/N", 1);
                    pdf.CurrentDictionary.AddNumber("/FunctionType", 2);

                    break;

                case "#RGB":
                    pdf.CurrentDictionary.AddNumberArray("/C0",
                        new double[3]);
                    pdf.CurrentDictionary.AddNumberArray("/C1",
                        new double[] { cs.Values[0], cs.Values[1], cs.Values[2] });
                    pdf.CurrentDictionary.AddNumberArray("/Range",
                        new double[] { 0, 1, 0, 1, 0, 1 });
                    pdf.CurrentDictionary.AddNumberArray("/Domain",
                        new double[] { 0, 1 });
                    pdf.CurrentDictionary.AddNumber("/N", 1);
                    pdf.CurrentDictionary.AddNumber("/FunctionType", 2);
                    break;

                default:
                    pdf.CurrentDictionary.AddNumberArray("/C0",
                        new double[1]);
                    pdf.CurrentDictionary.AddNumberArray("/C1",
                        new double[] { cs.Values[0] });
                    pdf.CurrentDictionary.AddNumberArray("/Range",
                        new double[] { 0, 1 });
                    pdf.CurrentDictionary.AddNumberArray("/Domain",
                        new double[] { 0, 1 });
                    pdf.CurrentDictionary.AddNumber("/N", 1);
                    pdf.CurrentDictionary.AddNumber("/FunctionType", 2);
                    break;
            }

            pdf.CurrentDictionary.Close();
            pdf.EndObject();
        }

        /// <summary>
        /// Writes [/ICCBased ref] and then the profile's own stream, with N taken from the channel
        /// count. WriteFilters adds the filter entries while the dictionary is open, and
        /// ApplyFilters and RemoveFilters bracket the stream write, so the calls keep this order
        /// around WriteEmbeddedStream.
        /// </summary>
        private void SaveICCBased(PdfContentWriter pdf, ColorModel cs)
        {
            ICCBased color = (ICCBased)cs;

            pdf.BeginArray();
            pdf.CurrentArray.AddRaw("/ICCBased");
            pdf.CurrentArray.AddReference(color.Profile);
            pdf.CurrentArray.Close();
            pdf.EndObject();

            pdf.BeginObject(color.Profile);

            pdf.BeginDictionary();

            pdf.CurrentDictionary.AddNumber("/N", color.ChannelCount);
            pdf.CurrentDictionary.AddNumber("/Length",
                    color.Profile.GetStream().Length);
            pdf.WriteFilters();
            pdf.CurrentDictionary.Close();

            pdf.ApplyFilters(false);
            pdf.WriteEmbeddedStream(color.Profile.GetStream(), false, true);
            pdf.RemoveFilters();

            pdf.EndObject();
        }

        /// <summary>
        /// Dispatches on the model's Type to the matching writer. IccBased always produces the
        /// built-in sRGB profile, while ICCBased writes the model's own profile. Kinds without a
        /// case write nothing.
        /// </summary>
        private void SaveColorSpace(PdfContentWriter pdf, object obj)
        {
            ColorModel cs = (ColorModel)obj;

            switch (cs.Type)
            {
                case ColorSpaceKind.IccBased:
                    WriteSrgbSpace(pdf, null);
                    break;

                case ColorSpaceKind.CalRGB:
                    SaveCalRGB(pdf, cs);
                    break;

                case ColorSpaceKind.CalGray:
                    SaveCalGray(pdf, cs);
                    break;

                case ColorSpaceKind.Lab:
                    SaveLab(pdf, cs);
                    break;

                case ColorSpaceKind.Shading:
                    SaveAxialShading(pdf, cs);
                    break;

                case ColorSpaceKind.Pattern:
                    SavePattern(pdf, cs);
                    break;

                case ColorSpaceKind.DeviceN:
                    SaveSeparation(pdf, cs);
                    break;

                case ColorSpaceKind.ICCBased:
                    SaveICCBased(pdf, cs);
                    break;
            }
        }

        /// <summary>
        /// Writes an indexed colour space over the base space named by the Complement's Type. The
        /// palette follows as a separate stream object with a deferred length.
        /// </summary>
        private static void SaveIndexed(PdfContentWriter pdf, object obj)
        {
            // [/Indexed /DeviceRGB hival lookup]
            IndexedColorSpace cs = (IndexedColorSpace)obj;

            pdf.BeginArray();

            pdf.CurrentArray.AddRaw("/Indexed");
            // The base space name is the enum member's name behind a slash, so it is a valid PDF
            // name only when the member is spelled like one, such as DeviceRGB.
            pdf.CurrentArray.AddRaw('/' + cs.Complement.Type.ToString());
            // hival is written as ChannelCount minus one.
            pdf.CurrentArray.AddNumber(cs.ChannelCount - 1);
            pdf.CurrentArray.AddReference(cs.Palette);

            pdf.CurrentArray.Close();
            pdf.EndObject();

            // The palette array itself is the key of the lookup stream, matching the reference
            // just added to the array.
            pdf.BeginObject(cs.Palette);
            pdf.BeginDictionary();
            object indLength = new object();
            pdf.CurrentDictionary.AddReference("/Length", indLength);

            pdf.Emit(PdfSourceKind.Compressed);
            pdf.WriteFilters();
            pdf.CurrentDictionary.Close();

            // Each palette value in 0 to 1 is scaled by 256 and truncated. SaveImage fills the
            // palette with R/256, so a red of 200 is stored as 0.78125 and comes back here as
            // exactly 200.
            MemoryStream ms = new MemoryStream(cs.Palette.Length);
            for (int i = 0; i < cs.Palette.Length; i++)
            {
                ms.WriteByte((byte)(cs.Palette[i] * 256)); // component [0..256)
            }

            long lengthBytes = pdf.WriteEmbeddedStream(ms, false, true);

            pdf.EndObject();

            pdf.BeginObject(indLength);
            pdf.AppendNumber(lengthBytes);

            pdf.EndObject();
        }

        #endregion

        #region Get names for objects, save objects on physical end object

        /// <summary>
        /// Get a name for an imported form.
        /// </summary>
        /// <param name="form">
        /// An imported form.
        /// </param>
        /// <returns>
        /// Literal, prefixed with "/Form". Suffix values constantly increase from 0.
        /// </returns>
        public string GetName(PDFGrCustomObj form)
        {
            // A repeated request returns the stored name and attaches nothing. WriteCustomForm is
            // attached only while the indirect is free, so an object that already has a handler,
            // for example through another ResourceNames on the same writer, keeps it.
            if (!_xobjects.ContainsKey(form))
            {
                string name = "/Form" + _xobjects.Count;

                PDFIndirect indiref = _writer.GetIndirect(form);
                if (indiref.IsFree)
                {
                    indiref.Saving += WriteCustomForm;
                }
                _xobjects.Add(form, new KeyValuePair<string, PDFIndirect>(name, indiref));
            }
            return _xobjects[form].Key;
        }

        /// <summary>
        /// Names optional content as a slash followed by the current count, so the first entry is
        /// /0. Groups get SaveOCGroup and expressions get SaveOCExpression, attached only while the
        /// indirect is free.
        /// </summary>
        public string GetName(IContentVisibility media)
        {
            if (!_optionalContents.ContainsKey(media))
            {
                string name = "/" + _optionalContents.Count;
                PDFIndirect indiref = _writer.GetIndirect(media);
                if (indiref.IsFree)
                {
                    if (media is ContentGroup)
                    {
                        indiref.Saving += SaveOCGroup;
                    }
                    else
                    {
                        indiref.Saving += SaveOCExpression;
                    }
                }
                _optionalContents.Add(media, new KeyValuePair<string, PDFIndirect>(name, indiref));
            }

            return _optionalContents[media].Key;
        }

        /// <summary>
        /// Attaches the writer for an optional content object without giving it a name here, so it
        /// is not listed under /Properties. Unlike GetName, it does not test IsFree first.
        /// </summary>
        internal void RegisterOptionalContent(IContentVisibility content)
        {
            PDFIndirect indiref = _writer.GetIndirect(content);
            if (content is ContentGroup)
            {
                indiref.Saving += SaveOCGroup;
            }
            else
            {
                indiref.Saving += SaveOCExpression;
            }
        }

        /// <summary>
        /// Writes an optional content group dictionary with a /Usage dictionary. The sub-entries of
        /// /Usage appear only when their settings differ from the defaults tested below, except
        /// /View, which is written every time.
        /// </summary>
        private static void SaveOCGroup(PdfContentWriter writer, object obj)
        {
            ContentGroup ocg = (ContentGroup)obj;

            writer.BeginDictionary();

            writer.CurrentDictionary.AddRawEntry("/Type", "/OCG");
            writer.CurrentDictionary.AddString("/Name", ocg.Name);
            writer.CurrentDictionary.AddRawEntry("/Intent", "/" + ocg.Intent);

            writer.CurrentDictionary.BeginDictionaryEntry("/Usage");

            // Creator information is written only when both Creator and ContentType are set.
            if (!string.IsNullOrEmpty(ocg.Creator) && !string.IsNullOrEmpty(ocg.ContentType))
            {
                writer.CurrentDictionary.BeginDictionaryEntry("/CreatorInfo");
                writer.CurrentDictionary.AddString("/Creator", ocg.Creator);
                writer.CurrentDictionary.AddString("/Subtype", ocg.ContentType);
                writer.CurrentDictionary.Close();
            }

            if (!string.IsNullOrEmpty(ocg.Language))
            {
                writer.CurrentDictionary.BeginDictionaryEntry("/Language");
                writer.CurrentDictionary.AddString("/Lang", ocg.Language);
                // The language entry always marks the group's preferred state as OFF.
                writer.CurrentDictionary.AddRawEntry("/Preferred", "/OFF");
                writer.CurrentDictionary.Close();
            }

            if (ocg.ExportEnabled == false)
            {
                writer.CurrentDictionary.BeginDictionaryEntry("/Export");
                writer.CurrentDictionary.AddRawEntry("/ExportState", "/OFF");
                writer.CurrentDictionary.Close();
            }

            // Zoom is skipped for the full range 0 to infinity. Otherwise only the bounds that
            // differ appear, so MinimumZoom 2 with no maximum writes << /min 2 >>.
            if ((ocg.MinimumZoom != 0.0f) || (ocg.MaximumZoom != float.PositiveInfinity))
            {
                writer.CurrentDictionary.BeginDictionaryEntry("/Zoom");

                if (ocg.MinimumZoom != 0.0f)
                {
                    writer.CurrentDictionary.AddNumber("/min", (double)ocg.MinimumZoom);
                }

                if (ocg.MaximumZoom != float.PositiveInfinity)
                {
                    writer.CurrentDictionary.AddNumber("/max", (double)ocg.MaximumZoom);
                }

                writer.CurrentDictionary.Close();
            }

            if (!string.IsNullOrEmpty(ocg.DisplayLabel) || ocg.CanPrint == false)
            {
                writer.CurrentDictionary.BeginDictionaryEntry("/Print");

                if (!string.IsNullOrEmpty(ocg.DisplayLabel))
                {
                    // A label without a leading slash gets one, so Trapping and /Trapping both
                    // become /Trapping.
                    string subtype = (ocg.DisplayLabel[0].Equals('/') ? ocg.DisplayLabel : "/" + ocg.DisplayLabel);
                    writer.CurrentDictionary.AddRawEntry("/Subtype", subtype);
                }

                if (ocg.CanPrint == false)
                {
                    writer.CurrentDictionary.AddRawEntry("/PrintState", "/OFF");
                }

                writer.CurrentDictionary.Close();
            }

            {
                writer.CurrentDictionary.BeginDictionaryEntry("/View");

                if (ocg.ViewEnabled == false)
                {
                    writer.CurrentDictionary.AddRawEntry("/ViewState", "/OFF");
                }
                else
                {
                    writer.CurrentDictionary.AddRawEntry("/ViewState", "/ON");
                }
                writer.CurrentDictionary.Close();
            }

            if (!string.IsNullOrEmpty(ocg.User))
            {
                writer.CurrentDictionary.BeginDictionaryEntry("/User");
                // The Audience value becomes the user type name after a slash, and User is written
                // as a string.
                writer.CurrentDictionary.AddRawEntry("/Type", "/" + ocg.Audience);
                writer.CurrentDictionary.AddString("/Name", ocg.User);
                writer.CurrentDictionary.Close();
            }

            // The first Close ends /Usage and the second ends the group dictionary.
            writer.CurrentDictionary.Close();
            writer.CurrentDictionary.Close();

            writer.EndObject();
        }

        /// <summary>
        /// Writes an optional content membership dictionary. /OCGs lists every group found anywhere
        /// in the expression. AnyOn, AnyOff, AllOn and AllOff become /P, while All, Any and Negated
        /// are written as a /VE visibility expression with no /P.
        /// </summary>
        private static void SaveOCExpression(PdfContentWriter writer, object obj)
        {
            VisibilityExpression ocGroup = (VisibilityExpression)obj;

            writer.BeginDictionary();

            {
                writer.CurrentDictionary.AddRawEntry("/Type", "/OCMD");

                {
                    writer.CurrentDictionary.BeginArrayEntry("/OCGs");

                    // WriteOCInVE flattens nested expressions, so groups inside sub-expressions
                    // are listed too.
                    WriteOCInVE(writer, ocGroup);

                    writer.CurrentArray.Close();
                }

                switch (ocGroup.Operation)
                {
                    case VisibilityExpression.VisibilityOperator.AnyOn:
                        writer.CurrentDictionary.AddRawEntry("/P", "/AnyOn");
                        break;

                    case VisibilityExpression.VisibilityOperator.AnyOff:
                        writer.CurrentDictionary.AddRawEntry("/P", "/AnyOff");
                        break;

                    case VisibilityExpression.VisibilityOperator.AllOn:
                        writer.CurrentDictionary.AddRawEntry("/P", "/AllOn");
                        break;

                    case VisibilityExpression.VisibilityOperator.AllOff:
                        writer.CurrentDictionary.AddRawEntry("/P", "/AllOff");
                        break;

                    case VisibilityExpression.VisibilityOperator.All:
                    case VisibilityExpression.VisibilityOperator.Any:
                    case VisibilityExpression.VisibilityOperator.Negated:
                        writer.CurrentDictionary.BeginArrayEntry("/VE");
                        WriteExpressionInVE(writer, ocGroup);

                        writer.CurrentArray.Close();
                        break;

                    default:
                        // Any other operator value stops the output with an exception.
                        throw new InvalidOperationException("Unknown expression operation.");
                }

                writer.CurrentDictionary.Close();
            }

            writer.EndObject();
        }

        /// <summary>
        /// Writes root as a nested array whose first element is the operator name and whose
        /// remaining elements are group references or further nested arrays, recursing into
        /// sub-expressions. All(g1, Negated(g2)) yields [/And g1 [/Not g2]]. Normalize runs on each
        /// expression before its operator is read.
        /// </summary>
        private static void WriteExpressionInVE(PdfContentWriter writer, VisibilityExpression root)
        {
            root.Normalize();

            writer.CurrentArray.BeginNestedArray();
            // Operators other than All, Any and Negated are written as their enum name after a
            // slash.
            writer.CurrentArray.AddRaw(
                root.Operation == VisibilityExpression.VisibilityOperator.All ? "/And"
                : root.Operation == VisibilityExpression.VisibilityOperator.Any ? "/Or"
                : root.Operation == VisibilityExpression.VisibilityOperator.Negated ? "/Not"
                : "/" + root.Operation);

            foreach (IContentVisibility obj in root.Operands)
            {
                if (obj is ContentGroup)
                {
                    writer.CurrentArray.AddReference(obj);
                }
                else
                {
                    WriteExpressionInVE(writer, obj as VisibilityExpression);
                }
            }

            writer.CurrentArray.Close();
        }

        // only in OCMD/OCGs
        private static void WriteOCInVE(PdfContentWriter writer, VisibilityExpression root)
        {
            // Operands that are not groups are treated as expressions and searched recursively.
            // Only group references are written; the operators are dropped.
            foreach (IContentVisibility obj in root.Operands)
            {
                if (obj is ContentGroup)
                {
                    writer.CurrentArray.AddReference(obj);
                }
                else
                {
                    WriteOCInVE(writer, obj as VisibilityExpression);
                }
            }
        }

        /// <summary>
        /// The writer's default colour space is named /sRGB. Every other model gets /C plus the
        /// number of models already held, and the default still counts, so with the default
        /// registered first the next model is /C1.
        /// </summary>
        public string GetName(ColorModel cs)
        {
            if (!_colorSpaces.ContainsKey(cs))
            {
                string name;

                if (!cs.Equals(_writer.defaultColorSpace))
                    name = "/C" + _colorSpaces.Count;
                else
                    name = "/sRGB";

                PDFIndirect indiref = _writer.GetIndirect(cs);

                if (indiref.IsFree)
                {
                    indiref.Saving += SaveColorSpace;
                }
                _colorSpaces.Add(cs, new KeyValuePair<string, PDFIndirect>(name, indiref));
            }

            return _colorSpaces[cs].Key;
        }

        /// <summary>
        /// Fonts are named /F plus the number already held, giving /F0, /F1 and so on in the order
        /// they are first requested.
        /// </summary>
        public string GetName(IFontDescriptor font)
        {
            if (!_fonts.ContainsKey(font))
            {
                string name = "/F" + _fonts.Count;

                PDFIndirect indiref = _writer.GetIndirect(font);
                if (indiref.IsFree)
                {
                    indiref.Saving += SaveFont;
                }
                _fonts.Add(font, new KeyValuePair<string, PDFIndirect>(name, indiref));
            }
            return _fonts[font].Key;
        }

        /// <summary>
        /// Get a name for a collection of graphic instructions.
        /// </summary>
        /// <param name="form">
        /// A collection of graphic instructions.
        /// </param>
        /// <returns>
        /// Literal, prefixed with "/Form". Suffix values constantly increase from 0.
        /// </returns>
        public string GetName(FormGraphic form)
        {
            // WriteGraphicsForm is attached only while the indirect is free. The name continues
            // the /Form count shared with imported forms.
            if (!_xobjects.ContainsKey(form))
            {
                string name = "/Form" + _xobjects.Count;

                PDFIndirect indiref = _writer.GetIndirect(form);
                if (indiref.IsFree)
                {
                    indiref.Saving += WriteGraphicsForm;
                }
                _xobjects.Add(form, new KeyValuePair<string, PDFIndirect>(name, indiref));
            }
            return _xobjects[form].Key;
        }

        /// <summary>
        /// States with a soft mask are named /Mask, then the current count, an underscore and the
        /// state's Name, so a masked state named GS1 becomes /Mask2_GS1 when two states are already
        /// held. States without a mask are named with just a slash and their Name.
        /// </summary>
        public string GetName(ExtendedGraphicsState gstate)
        {
            if (!_extGStates.ContainsKey(gstate))
            {
                StringBuilder sb = new StringBuilder();

                if (gstate.Mask != null)
                {
                    sb.Append("/Mask" + _extGStates.Count + '_');
                }
                else
                {
                    sb.Append('/');
                }
                sb.Append(gstate.Name);

                PDFIndirect indiref = _writer.GetIndirect(gstate);
                if (indiref.IsFree)
                {
                    indiref.Saving += SaveState;
                }
                _extGStates.Add(gstate, new KeyValuePair<string, PDFIndirect>(sb.ToString(), indiref));
            }
            return _extGStates[gstate].Key;
        }

        /// <summary>
        /// Get a name for a bitmap graphic.
        /// </summary>
        /// <param name="media">
        /// A bitmap graphic.
        /// </param>
        /// <returns>
        /// Literal, prefixed with "/Im". Suffix values constantly increase from 0.
        /// </returns>
        public string GetName(BitmapGraphic media)
        {
            // SaveImage is attached to the image's indirect only while it is free. A repeated
            // request returns the stored name.
            if (!_images.ContainsKey(media))
            {
                string name = "/Im" + _images.Count;

                PDFIndirect indiref = _writer.GetIndirect(media);
                if (indiref.IsFree)
                {
                    indiref.Saving += SaveImage;
                }
                _images.Add(media, new KeyValuePair<string, PDFIndirect>(name, indiref));
            }
            return _images[media].Key;
        }

        /// <summary>
        /// True only when all six maps are empty.
        /// </summary>
        public bool IsEmpty()
        {
            if (_fonts.Count != 0)
                return false;
            if (_xobjects.Count != 0)
                return false;
            if (_images.Count != 0)
                return false;
            if (_extGStates.Count != 0)
                return false;
            if (_colorSpaces.Count != 0)
                return false;
            if (_optionalContents.Count != 0)
                return false;
            return true;
        }

        #endregion

        #region Methods for resource dictionary output

        /// <summary>
        /// Writes this set's resource dictionary as the object keyed by this instance, the same key
        /// that form, pattern and soft-mask writers pass to AddReference for /Resources. Each entry
        /// references the registered object by the key that GetName passed to GetIndirect, so the
        /// entry points at the object its Saving handler writes. A sub-dictionary is written only
        /// when it would have entries.
        /// </summary>
        public void WriteResources()
        {
            _writer.BeginObject(this);
            _writer.BeginDictionary();

            // The procedure set list is fixed and is written even when nothing else is.
            _writer.CurrentDictionary.BeginArrayEntry("/ProcSet");
            _writer.CurrentArray.AddRaw("/PDF");
            _writer.CurrentArray.AddRaw("/Text");
            _writer.CurrentArray.AddRaw("/ImageB");
            _writer.CurrentArray.AddRaw("/ImageC");
            _writer.CurrentArray.AddRaw("/ImageI");
            _writer.CurrentArray.Close();

            // The colour models are walked twice. The first pass writes ordinary spaces under
            // /ColorSpace, and the second puts Pattern and Shading models under /Pattern. A set
            // holding only patterns gets no /ColorSpace entry.
            if (_colorSpaces.Count != 0)
            {
                bool colorspaceSaved = false;
                foreach (ColorModel cs in _colorSpaces.Keys)
                {
                    if (cs.Type != ColorSpaceKind.Pattern
                        && cs.Type != ColorSpaceKind.Shading)
                    {
                        if (colorspaceSaved == false)
                        {
                            // preparing /ColorSpace name and object for writing:
                            _writer.CurrentDictionary.BeginDictionaryEntry("/ColorSpace");
                            colorspaceSaved = true;
                        }
                        _writer.CurrentDictionary.AddReference(
                            _colorSpaces[cs].Key, cs);
                    }
                }
                if (colorspaceSaved)
                    _writer.CurrentDictionary.Close();
            }
            if (_colorSpaces.Count != 0)
            {
                bool patternSaved = false;
                foreach (ColorModel cs in _colorSpaces.Keys)
                {
                    if (cs.Type == ColorSpaceKind.Pattern
                        || cs.Type == ColorSpaceKind.Shading)
                    {
                        if (patternSaved == false)
                        {
                            // preparing /Pattern name and object for writing:
                            _writer.CurrentDictionary.BeginDictionaryEntry("/Pattern");
                            patternSaved = true;
                        }
                        _writer.CurrentDictionary.AddReference(
                            _colorSpaces[cs].Key, cs);
                    }
                }
                if (patternSaved)
                    _writer.CurrentDictionary.Close();
            }

            // write fonts
            if (_fonts.Count != 0)
            {
                // preparing name and Font for writing
                _writer.CurrentDictionary.BeginDictionaryEntry("/Font");
                // Font entries follow the key order of the map and point at the same descriptor
                // objects that got SaveFont attached.
                foreach (IFontDescriptor font in _fonts.Keys)
                {
                    _writer.CurrentDictionary.AddReference(_fonts[font].Key, font);
                }
                _writer.CurrentDictionary.Close();
            }

            {
                // Images and forms share /XObject. Their names differ by prefix (/Im against
                // /Form), so the two counters cannot produce the same name.
                if (_images.Count != 0 || _xobjects.Count != 0)
                {
                    // preparing name and XObject for writing
                    _writer.CurrentDictionary.BeginDictionaryEntry("/XObject");

                    foreach (BitmapGraphic image in _images.Keys)
                    {
                        _writer.CurrentDictionary.AddReference(_images[image].Key, image);
                    }
                    foreach (object xObj in _xobjects.Keys)
                    {
                        _writer.CurrentDictionary.AddReference(_xobjects[xObj].Key, xObj);
                    }
                    _writer.CurrentDictionary.Close();
                }
            }

            if (_extGStates.Count != 0)
            {
                // preparing names and extended graphics states for writing
                _writer.CurrentDictionary.BeginDictionaryEntry("/ExtGState");
                foreach (ExtendedGraphicsState gstate in _extGStates.Keys)
                {
                    _writer.CurrentDictionary.AddReference(_extGStates[gstate].Key, gstate);
                }
                _writer.CurrentDictionary.Close();
            }

            // Optional content is listed under /Properties by its numeric name.
            if (_optionalContents.Count != 0)
            {
                _writer.CurrentDictionary.BeginDictionaryEntry("/Properties");

                foreach (IContentVisibility media in _optionalContents.Keys)
                {
                    _writer.CurrentDictionary.AddReference(_optionalContents[media].Key, media);
                }

                _writer.CurrentDictionary.Close();
            }

            _writer.CurrentDictionary.Close();

            _writer.EndObject();
        }

        #endregion

        #region Methods for saving parser data

        /// <summary>
        /// Save a physical instance of a bitmap graphic as a PDF object.
        /// </summary>
        /// <param name="pdf">
        /// Specifies a PDF writer.
        /// </param>
        /// <param name="obj">
        /// Specifies a bitmap graphic.
        /// </param>
        private static void SaveImage(PdfContentWriter pdf, object obj)
        {
            BitmapGraphic media = (BitmapGraphic)obj;

            // An image with no positive size on the page writes no image data and is not reset.
            if (media.Position.Width > 0 && media.Position.Height > 0)
            {
                // The ratios are the effective resolution in pixels per inch. A bitmap 600 pixels
                // wide placed 144 points wide gives 600*72/144 = 300.
                double ratioX = media.Bitmap.Width * 72d
                    / media.Position.Width,
                ratioY = media.Bitmap.Height * 72d
                    / media.Position.Height;
                // ClampResolution may lower the ratios, and its result avc says whether they
                // changed. Resampling happens when avc is true or when ToBitmap does not give a
                // Bitmap. The new size is ratio*size/72, so a ratio clamped to 150 over 144 points
                // gives 300 pixels, and a size that truncates to zero keeps the source.
                bool avc = pdf.outputSettings.ClampResolution(media.Bitmap.ToBitmap(), ref ratioX, ref ratioY);
                Bitmap aSourceImage;
                if (avc || !(media.Bitmap.ToBitmap() is Bitmap))
                {
                    if ((int)(ratioX * media.Position.Width / 72) > 0 &&
                        (int)(ratioY * media.Position.Height / 72) > 0)
                        aSourceImage = new Bitmap(media.Bitmap.ToBitmap(),
                            (int)(ratioX * media.Position.Width / 72),
                            (int)(ratioY * media.Position.Height / 72));
                    else aSourceImage = (Bitmap)media.Bitmap.ToBitmap();
                }
                else aSourceImage = (Bitmap)media.Bitmap.ToBitmap();

                pdf.BeginDictionary();

                pdf.CurrentDictionary.AddRawEntry("/Type", "/XObject");
                pdf.CurrentDictionary.AddRawEntry("/Subtype", "/Image");
                // writedata marks fully transparent pixels, for which a 1-bit mask suffices.
                // alphaMask marks partial alpha, which needs an 8-bit soft mask. saveImage stays
                // true until a branch has written the main image's own dictionary entries.
                bool writedata = false;
                bool alphaMask = false;
                bool saveImage = true;

                int width = aSourceImage.Width;
                int height = aSourceImage.Height;

                // Receives the encoded main image. Whichever path runs must leave it set before
                // the stream is written at the end.
                ImageEncoder backupStream = null;

                // For palette images, transparency is judged from the palette entries rather than
                // from each pixel.
                if (aSourceImage.Palette.Entries.Length > 0 && !pdf.outputSettings.IgnoreImageOpacity)
                {
                    ImageEncoder bitStmp = null;
                    Hashtable idxs = null;
                    double[] prv = null;

                    // When HasSmallPalette holds, the image is written as indexed data. The
                    // palette becomes an Indexed colour space over DeviceRGB, and idxs maps each
                    // palette colour back to its index for the pixel data.
                    bool colorChanged = pdf.outputSettings.HasSmallPalette(aSourceImage);
                    if (colorChanged) // need a reconstruction of original colours
                    {
                        bitStmp = new ImageEncoder(ConformanceMode.Flate,
                            aSourceImage, 2048);

                        idxs = new Hashtable();
                        prv = new double[aSourceImage.Palette.Entries.Length * 3];
                    }

                    for (int i = 0; i < aSourceImage.Palette.Entries.Length; i++)
                    {
                        Color color = aSourceImage.Palette.Entries[i];

                        if (colorChanged)
                        {
                            bitStmp.Write(color);
                            idxs[color] = i;
                            prv[3 * i + 0] = color.R / 256d;
                            prv[3 * i + 1] = color.G / 256d;
                            prv[3 * i + 2] = color.B / 256d;
                        }

                        // Without the indexed rebuild, the scan stops at the first partial alpha,
                        // since later entries cannot change the outcome. With the rebuild, every
                        // entry is still needed.
                        if (color.A == 0)
                        {
                            writedata = true;
                        }
                        else if (color.A != 255)
                        {
                            alphaMask = true;

                            if (!colorChanged) break;
                        }
                    }

                    if (colorChanged)
                    {
                        // Each palette entry contributes three values, R/256, G/256 and B/256,
                        // which SaveIndexed scales back to bytes.
                        ColorModel cs = new IndexedColorSpace(prv, DeviceRGB.Instance);

                        PDFIndirect indiref = pdf.GetIndirect(cs);
                        if (indiref.IsFree)
                            indiref.Saving += SaveIndexed;

                        pdf.CurrentDictionary.AddReference("/ColorSpace", indiref);
                    }

                    if (alphaMask)
                    {
                        // Soft masks are added only where the conformance level allows
                        // transparency. Otherwise the partial alpha is dropped and the image is
                        // written opaque.
                        if (pdf.writer.Conformance.AllowsTransparency)
                        {
                            ImageEncoder bitAlpha = new ImageEncoder(
                                pdf.outputSettings.GetColorSpace(aSourceImage),
                                aSourceImage, 2048);

                            if (colorChanged && saveImage)
                                backupStream = new ImageEncoder(
                                    pdf.outputSettings.GetColorSpace(aSourceImage),
                                    aSourceImage, 2048);

                            // write as Alpha, SMask
                            for (int i = 0; i < height; i++)
                            {
                                // One GetPixel pass feeds both the 8-bit alpha stream and, for
                                // indexed output, the index stream. idxs is keyed by the full
                                // Color, alpha included, so each pixel colour must equal a palette
                                // entry.
                                for (int j = 0; j < width; j++)
                                {
                                    Color color = aSourceImage.GetPixel(j, i);

                                    bitAlpha.WriteByte(color.A);

                                    if (colorChanged && saveImage)
                                        backupStream.Write(
                                            (int)idxs[color], aSourceImage.PixelFormat);
                                }

                                // Each row of index data is closed on a byte boundary, as PDF
                                // requires for sample rows.
                                if (colorChanged && saveImage)
                                    backupStream.JoinByte();
                            }

                            // The soft mask is an 8-bit DeviceGray image of the same size,
                            // deflated, with StreamDictionaryWriter.Write as its Saving handler.
                            Dictionary<string, string> hd = new Dictionary<string, string>
                            {
                                { "/Type", "/XObject" },
                                { "/Subtype", "/Image" },
                                { "/Width", aSourceImage.Width.ToString()},
                                { "/Height", aSourceImage.Height.ToString()},
                                { "/Filter", "/FlateDecode" },
                                { "/ColorSpace", "/DeviceGray" },
                                { "/BitsPerComponent", "8" },
                            };

                            StreamDictionaryWriter smask = new StreamDictionaryWriter(hd, bitAlpha.GetOutput());

                            PDFIndirect indiref = pdf.GetIndirect(smask);

                            if (indiref.IsFree)
                                indiref.Saving += StreamDictionaryWriter.Write;

                            pdf.CurrentDictionary.AddReference("/SMask", indiref);
                        }
                    }
                    else if (writedata)
                    {
                        // write as ImageMask
                        ImageEncoder bitMask = new ImageEncoder(ConformanceMode.Flate,
                            aSourceImage, 2048);

                        if (colorChanged && saveImage)
                            backupStream = new ImageEncoder(
                                pdf.outputSettings.GetColorSpace(aSourceImage),
                                aSourceImage, 2048);

                        for (int i = 0; i < height; i++)
                        {
                            for (int j = 0; j < width; j++)
                            {
                                Color color = aSourceImage.GetPixel(j, i);

                                // A set bit marks a fully transparent pixel. In an /ImageMask
                                // image used as /Mask, samples of 1 are masked out by default, so
                                // those pixels are not painted.
                                bitMask.WriteBit(color.A == 0);

                                if (colorChanged && saveImage)
                                    backupStream.Write((int)idxs[color], aSourceImage.PixelFormat);
                            }

                            // Mask rows are padded to whole bytes as well.
                            bitMask.JoinByte();

                            if (colorChanged && saveImage)
                                backupStream.JoinByte();
                        }

                        Dictionary<string, string> hd = new Dictionary<string, string>
                        {
                            { "/Type", "/XObject" },
                            { "/Subtype", "/Image" },
                            { "/Width", aSourceImage.Width.ToString()},
                            { "/Height", aSourceImage.Height.ToString()},
                            { "/ImageMask", "true" },
                            { "/Filter", "/FlateDecode" },
                            { "/BitsPerComponent", "1" },
                        };

                        StreamDictionaryWriter smask = new StreamDictionaryWriter(hd, bitMask.GetOutput());

                        PDFIndirect indiref = pdf.GetIndirect(smask);

                        if (indiref.IsFree)
                            indiref.Saving += StreamDictionaryWriter.Write;

                        pdf.CurrentDictionary.AddReference("/Mask", smask);
                    }
                    // Indexed images that got no mask still need their index data, which is
                    // written here in a separate pass.
                    if (colorChanged && backupStream == null)
                    {
                        if (saveImage)
                        {
                            backupStream = new ImageEncoder(
                                pdf.outputSettings.GetColorSpace(aSourceImage),
                                aSourceImage, 2048);

                            for (int i = 0; i < height; i++)
                            {
                                for (int j = 0; j < width; j++)
                                {
                                    backupStream.Write((int)idxs[aSourceImage.GetPixel(j, i)],
                                        aSourceImage.PixelFormat); // write as source Indexed
                                }

                                backupStream.JoinByte();
                            }
                        }
                    }

                    if (colorChanged)
                    {
                        if (saveImage)
                        {
                            // Bits per component follow the source format: 1 for 1bpp, 4 for 4bpp,
                            // and 8 for everything else.
                            switch (aSourceImage.PixelFormat)
                            {
                                case PixelFormat.Format1bppIndexed:
                                    pdf.CurrentDictionary.AddNumber("/BitsPerComponent", 1);
                                    break;
                                case PixelFormat.Format4bppIndexed:
                                    pdf.CurrentDictionary.AddNumber("/BitsPerComponent", 4);
                                    break;
                                default:
                                    pdf.CurrentDictionary.AddNumber("/BitsPerComponent", 8);
                                    break;
                            }
                            pdf.CurrentDictionary.AddNumber("/Width", aSourceImage.Width);
                            pdf.CurrentDictionary.AddNumber("/Height", aSourceImage.Height);

                            ConformanceMode filter = pdf.outputSettings.GetColorSpace(aSourceImage);

                            // Only the Flate mode adds a /Filter entry here.
                            switch (filter)
                            {
                                case ConformanceMode.Flate:
                                    pdf.CurrentDictionary.AddRawEntry("/Filter", "/FlateDecode");
                                    break;
                            }
                            // Clearing saveImage skips the general path below, since the
                            // dictionary already describes the indexed data.
                            saveImage = false;
                        }
                    }
                }
                else if (System.Drawing.Image.IsAlphaPixelFormat(aSourceImage.PixelFormat)
                 && !pdf.outputSettings.IgnoreImageOpacity)
                {
                    // Formats with alpha but no palette: the reader for the bitmap's format is
                    // taken from the static table.
                    PixelReader handl = _pixelFormatHandlers[aSourceImage.PixelFormat];

                    ImageEncoder bitStmp = new ImageEncoder(
                                    ConformanceMode.Flate,
                                    aSourceImage, 2048);
                    // Rows are locked in blocks of about 2048 pixels: 2048/width rows, at least
                    // one. An image 500 pixels wide locks 4 rows at a time, and one 3000 pixels
                    // wide locks a single row.
                    int blockScanLines = 2048 / width;
                    if (blockScanLines == 0) blockScanLines = 1;
                    for (int blockScanLine = 0, blockHeight;
                        blockScanLine < aSourceImage.Height;
                        blockScanLine += blockScanLines)
                    {
                        blockHeight = Math.Min(blockScanLines, height - blockScanLine);
                        BitmapData srcData = aSourceImage.LockBits(
                            new Rectangle(0, blockScanLine,
                            aSourceImage.Width, blockHeight),
                            ImageLockMode.ReadOnly, aSourceImage.PixelFormat);

                        int long_index = 0;
                        // The first pass builds a 1-bit mask and stops reading at the first
                        // partial alpha. The loop condition then skips the remaining rows.
                        for (int i = 0; i < blockHeight && !alphaMask; ++i)
                        {
                            // Each row starts at its stride offset, because rows can carry padding
                            // beyond width times pixel size.
                            long_index = i * srcData.Stride;
                            for (int j = 0; j < width; ++j)
                            {
                                handl(srcData, ref long_index, out byte alpha);

                                if (alpha == 0)
                                {
                                    bitStmp.WriteBit(true);
                                    writedata = true;
                                }
                                else if (alpha == 255)
                                {
                                    bitStmp.WriteBit(false);
                                }
                                else
                                {
                                    alphaMask = true;
                                    break;
                                }
                            }

                            bitStmp.JoinByte();
                        }

                        // Each block is unlocked before the next one is locked.
                        aSourceImage.UnlockBits(srcData);
                    }

                    // Partial alpha anywhere discards the 1-bit mask. All alpha bytes are then
                    // reread into a fresh encoder for an 8-bit soft mask.
                    if (alphaMask)
                    {
                        if (pdf.writer.Conformance.AllowsTransparency)
                        {
                            bitStmp = new ImageEncoder(ConformanceMode.Flate,
                                    aSourceImage, 2048);

                            for (int blockScanLine = 0, blockHeight;
                                    blockScanLine < aSourceImage.Height;
                                    blockScanLine += blockScanLines)
                            {
                                blockHeight = Math.Min(blockScanLines, height - blockScanLine);
                                BitmapData srcData = aSourceImage.LockBits(
                                    new Rectangle(0, blockScanLine,
                                    aSourceImage.Width, blockHeight),
                                    ImageLockMode.ReadOnly, aSourceImage.PixelFormat);

                                int long_index = 0;
                                for (int i = 0; i < blockHeight; i++)
                                {
                                    for (int j = 0; j < width; j++)
                                    {
                                        handl(srcData, ref long_index, out byte alpha);

                                        bitStmp.WriteByte(alpha);
                                    }
                                }

                                aSourceImage.UnlockBits(srcData);
                            }

                            // write as Alpha, SMask
                            Dictionary<string, string> hd = new Dictionary<string, string>
                                {
                                    { "/Type", "/XObject" },
                                    { "/Subtype", "/Image" },
                                    { "/Width", aSourceImage.Width.ToString()},
                                    { "/Height", aSourceImage.Height.ToString()},
                                    { "/Filter", "/FlateDecode" },
                                    { "/ColorSpace", "/DeviceGray" },
                                    { "/BitsPerComponent", "8" },
                                };

                            StreamDictionaryWriter smask = new StreamDictionaryWriter(hd, bitStmp.GetOutput());

                            PDFIndirect indiref = pdf.GetIndirect(smask);

                            if (indiref.IsFree)
                                indiref.Saving += StreamDictionaryWriter.Write;

                            pdf.CurrentDictionary.AddReference("/SMask", indiref);
                        }
                    }
                    else if (writedata)
                    {
                        // When only fully transparent pixels were found, the 1-bit data from the
                        // first pass becomes an /ImageMask referenced from /Mask, again only where
                        // transparency is allowed.
                        if (pdf.writer.Conformance.AllowsTransparency)
                        {
                            // write as ImageMask
                            Dictionary<string, string> hd = new Dictionary<string, string>
                            {
                                { "/Type", "/XObject" },
                                { "/Subtype", "/Image" },
                                { "/Width", aSourceImage.Width.ToString()},
                                { "/Height", aSourceImage.Height.ToString()},
                                { "/Filter", "/FlateDecode" },
                                { "/ImageMask", "true" },
                                { "/BitsPerComponent", "1" },
                            };

                            StreamDictionaryWriter mask = new StreamDictionaryWriter(hd, bitStmp.GetOutput());

                            PDFIndirect indiref = pdf.GetIndirect(mask);

                            if (indiref.IsFree)
                                indiref.Saving += StreamDictionaryWriter.Write;

                            pdf.CurrentDictionary.AddReference("/Mask", indiref);
                        }
                    }
                }

                // General path for every image not already written as indexed data.
                if (saveImage)
                {
                    // CMYK is recognised from the CMYK or YCCK colour-space flags or from the GDI+
                    // CMYK pixel format. RGB is recognised from its flag alone.
                    bool isCMYK =
                        ((ImageFlags)media.Bitmap.ToBitmap().Flags &
                        ImageFlags.ColorSpaceCmyk) == ImageFlags.ColorSpaceCmyk ||
                        ((ImageFlags)media.Bitmap.ToBitmap().Flags &
                        ImageFlags.ColorSpaceYcck) == ImageFlags.ColorSpaceYcck ||
                        media.Bitmap.ToBitmap().PixelFormat ==
                        Format32bppCmyk;
                    bool isRGB =
                        ((ImageFlags)media.Bitmap.ToBitmap().Flags &
                        ImageFlags.ColorSpaceRgb) == ImageFlags.ColorSpaceRgb;

                    // Under PDF/A-1a or PDF/A-1b neither native CMYK nor native RGB output is
                    // chosen. Otherwise the conformance's ColorSpace string picks one of them.
                    bool doSaveCMYK = !(pdf.writer.Conformance is PdfA1aConformance || pdf.writer.Conformance is PdfA1bConformance) && pdf.writer.Conformance.ColorSpace == "CMYK";
                    bool doSaveRGB = !(pdf.writer.Conformance is PdfA1aConformance || pdf.writer.Conformance is PdfA1bConformance) && pdf.writer.Conformance.ColorSpace == "RGB";
                    bool isTiff = media.Bitmap.Format == ImageFormat.Tiff;
                    bool isJpeg = media.Bitmap.Format == ImageFormat.Jpeg;
                    bool isBinary = IsBinary(media);
                    // A non-null Tag on the bitmap marks it as external, which rules out passing
                    // its TIFF or JPEG data through.
                    bool isExternal = media.Bitmap.ToBitmap().Tag != null;

                    // The source data is passed through as TIFF or JPEG when PDF/A-1 is in force,
                    // when the image's colour model matches the chosen output, or when the image
                    // is binary, provided it is not external. A failed conversion leaves
                    // backupStream null.
                    if (
                        (pdf.writer.Conformance is PdfA1aConformance || pdf.writer.Conformance is PdfA1bConformance)
                        || (doSaveRGB && isRGB)
                        || (doSaveCMYK && isCMYK)
                        || isBinary
                        )
                    {
                        if (!isExternal)
                        {
                            if (isTiff)
                            {
                                backupStream = GetTiffImage(pdf, media);
                            }
                            if (isJpeg)
                            {
                                backupStream = GetJpegImage(pdf, media);
                            }
                        }
                    }

                    // With size optimisation on, anything not yet encoded is tried as JPEG.
                    // GetJpegImage returns null when decoding fails, which leads to the Flate
                    // fallback.
                    if (backupStream == null && pdf.outputSettings.OptimizePDFSize)
                        backupStream = GetJpegImage(pdf, media);

                    // Fallback: raw 8-bit samples, deflated, written by WriteImage as gray, CMYK
                    // or RGB.
                    if (backupStream == null)
                    {
                        backupStream = new ImageEncoder(
                                    ConformanceMode.Flate,
                            aSourceImage, 2048);

                        pdf.CurrentDictionary.AddRawEntry("/Filter", "/FlateDecode");

                        WriteImage(pdf, aSourceImage, backupStream, height, width,
                            doSaveCMYK, isBinary);

                        pdf.CurrentDictionary.AddNumber("/Width", aSourceImage.Width);
                        pdf.CurrentDictionary.AddNumber("/Height", aSourceImage.Height);

                        // The colour space follows the choice WriteImage made. Binary gives gray,
                        // then CMYK when chosen, then RGB when chosen or when no conformance
                        // applies; otherwise the entry references the default colour space.
                        if (isBinary)
                            pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceGray");
                        else
                        if (doSaveCMYK)
                            pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceCMYK");
                        else
                        if (doSaveRGB)
                            pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceRGB");
                        else
                        if (pdf.writer.Conformance is NoConformance)
                            pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceRGB");
                        else
                        {
                            pdf.CurrentDictionary.AddReference("/ColorSpace", pdf.defaultColorSpace);
                        }

                        pdf.CurrentDictionary.AddNumber("/BitsPerComponent", 8);
                    }
                }

                // The length is deferred as in the other writers: the stream goes out after the
                // dictionary closes, and its byte count becomes its own object.
                object indLength = new object();
                pdf.CurrentDictionary.AddReference("/Length", indLength);
                pdf.CurrentDictionary.Close();

                // Flush runs before GetOutput is read for the stream write.
                backupStream.Flush();

                long lengthBytes = pdf.WriteEmbeddedStream(backupStream.GetOutput(),
                   false, true);

                pdf.EndObject();

                pdf.BeginObject(indLength);
                pdf.AppendNumber(lengthBytes);

                pdf.EndObject();

                // Only a resampled copy is disposed. The source bitmap stays with media, which is
                // reset after writing.
                if (!object.ReferenceEquals(media.Bitmap.ToBitmap(), aSourceImage))
                {
                    aSourceImage.Dispose();
                }
                media.Bitmap.Reset();
            }
        }

        /// <summary>
        /// Tests bit 64 of the image flags. Images for which it is set are treated as
        /// single-channel gray throughout this class.
        /// </summary>
        private static bool IsBinary(BitmapGraphic media)
        {
            return (media.Bitmap.ToBitmap().Flags & 64) == 64;
        }

        /// <summary>
        /// Produces DCT data and adds Width, Height, Filter, ColorSpace and BitsPerComponent to the
        /// open image dictionary, returning an encoder over the JPEG bytes. Sources that are not
        /// JPEG are decoded by JpegDecoder and saved again. If the decoder fails to construct, it
        /// returns null and leaves the dictionary untouched, so the caller can fall back to Flate.
        /// </summary>
        private static ImageEncoder GetJpegImage(PdfContentWriter pdf, BitmapGraphic media)
        {
            ImageEncoder bitStream;
            MemoryStream tmp = new MemoryStream();

            if (media.Bitmap.Format != ImageFormat.Jpeg)
            {
                JpegDecoder colorJpeg;

                try
                {
                    colorJpeg = new JpegDecoder(media.Bitmap.Stream);
                }
                catch (Exception)
                {
                    return null;
                }

                colorJpeg.Save(tmp);

                pdf.CurrentDictionary.AddNumber("/Width", colorJpeg.Width);
                pdf.CurrentDictionary.AddNumber("/Height", colorJpeg.Height);
                pdf.CurrentDictionary.AddRawEntry("/Filter", "/DCTDecode");
                // CMYK data gets a /Decode array that inverts every component, mapping sample 0 to
                // 1 and 1 to 0.
                if (colorJpeg.ColorFormat == PixelFormat2.Cmyk)
                {
                    pdf.CurrentDictionary.BeginArrayEntry("/Decode");
                    pdf.CurrentArray.AddNumbers(new double[] { 1, 0, 1, 0, 1, 0, 1, 0 });
                    pdf.CurrentArray.Close();
                    pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceCMYK");
                }
                else
                 if (colorJpeg.ColorFormat == PixelFormat2.Grayscale)
                {
                    pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceGray");
                }
                else
                {
                    pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceRGB");
                }
                // Bits per component come from the decoder for converted sources. An existing JPEG
                // is written with 8 below.
                pdf.CurrentDictionary.AddNumber("/BitsPerComponent", (int)colorJpeg.BitsPerComponent);
            }
            else // jpg is default jpg
            {
                // An existing JPEG is copied byte for byte from the start of its stream. The
                // stream's position is restored afterwards.
                Stream strJpeg = media.Bitmap.Stream;
                long position = strJpeg.Position;
                strJpeg.Position = 0;

                byte[] buf = new byte[strJpeg.Length];

                strJpeg.Read(buf, 0, (int)strJpeg.Length);

                strJpeg.Position = position;

                tmp.Write(buf, 0, buf.Length);

                pdf.CurrentDictionary.AddNumber("/Width", media.Bitmap.Width);
                pdf.CurrentDictionary.AddNumber("/Height", media.Bitmap.Height);
                pdf.CurrentDictionary.AddRawEntry("/Filter", "/DCTDecode");
                // Colour space for the copied JPEG: CMYK by the same flag test as SaveImage, then
                // gray for binary images, then RGB.
                if (IsCMYK(media))
                {
                    pdf.CurrentDictionary.BeginArrayEntry("/Decode");
                    pdf.CurrentArray.AddNumbers(new double[] { 1, 0, 1, 0, 1, 0, 1, 0 });
                    pdf.CurrentArray.Close();
                    pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceCMYK");
                }
                else
                if (IsBinary(media))
                {
                    pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceGray");
                }
                else
                {
                    pdf.CurrentDictionary.AddRawEntry("/ColorSpace", "/DeviceRGB");
                }
                pdf.CurrentDictionary.AddNumber("/BitsPerComponent", 8);
            }
            // The copy is rewound so the encoder reads it from the start.
            tmp.Position = 0;
            bitStream = new ImageEncoder(ConformanceMode.Dct,
                (Bitmap)media.Bitmap.ToBitmap(), tmp);

            return bitStream;
        }

        /// <summary>
        /// Lets the TIFF filter transcode the source stream and, on success, fill in the image
        /// dictionary itself, wrapping the result in an encoder of mode None. A null result or any
        /// exception returns null, and the caller falls back to another encoding.
        /// </summary>
        private static ImageEncoder GetTiffImage(PdfContentWriter pdf, BitmapGraphic media)
        {
            ImageEncoder encoder = null;
            long position = media.Bitmap.Stream.Position;
            // The filter is constructed with the stream at its start, and the previous position is
            // restored right after.
            media.Bitmap.Stream.Position = 0;
            TiffFilters.TiffImageFilter codec = new TiffFilters.TiffImageFilter(media.Bitmap.Stream);
            media.Bitmap.Stream.Position = position;
            try
            {
                MemoryStream data = codec.Transcode();
                if (data != null)
                {
                    encoder = new ImageEncoder(ConformanceMode.None,
                        (Bitmap)media.Bitmap.ToBitmap(), data);
                    codec.FillImageDictionary(pdf);
                }
            }
            catch (Exception)
            {
                encoder = null;
            }
            return encoder;
        }

        /// <summary>
        /// Returns value, which indicates, does specified image have CMYK format
        /// of bits per pixel.
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        private static bool IsCMYK(BitmapGraphic image)
        {
            ImageFlags flags = (ImageFlags)image.Bitmap.ToBitmap().Flags;
            ImageFlags cmyk = flags & ImageFlags.ColorSpaceCmyk;
            ImageFlags ycck = flags & ImageFlags.ColorSpaceYcck;

            if (cmyk == ImageFlags.ColorSpaceCmyk || ycck == ImageFlags.ColorSpaceYcck)
                return true;
            if (image.Bitmap.ToBitmap().PixelFormat == Format32bppCmyk)
                return true;
            return false;
        }

        /// <summary>
        /// Writes every pixel as 8-bit samples: one gray byte for binary images, four CMYK bytes
        /// after the conformance conversion, or three RGB bytes otherwise. The fast path locks one
        /// row at a time and reads it through PixelFormatConverter. If ReadPixel throws
        /// NotImplementedException, the remaining pixels are read with GetPixel, starting at the
        /// row and column where the fast path stopped.
        /// </summary>
        private static void WriteImage(PdfContentWriter pdf, Bitmap aSourceImage,
            ImageEncoder backupStream,
            int height, int width, bool isCMYK, bool isBinary)
        {
            BitmapData srcData = null;
            int row = 0, col = 0;
            try
            {
                // Pixels are read through the converter. ReadPixel throwing
                // NotImplementedException sends the remaining pixels to the slower GetPixel path below.
                PixelFormatConverter bw = (PixelFormatConverter)aSourceImage.PixelFormat;
                PixelData rgb = new PixelData();
                for (int i = 0; i < height; i++)
                {
                    srcData = aSourceImage.LockBits(
                        new Rectangle(0, i, aSourceImage.Width, 1),
                        ImageLockMode.ReadOnly, aSourceImage.PixelFormat);
                    // The row's bytes are copied out, padding included. GetOrder packs them into
                    // 32-bit words for ReadPixel, which advances pos itself.
                    byte[] data = new byte[srcData.Stride];
                    Marshal.Copy(srcData.Scan0, data, 0, srcData.Stride);
                    uint[] order = GetOrder(data);
                    int pos = 0;
                    for (int j = 0; j < width; j++)
                    {
                        // row and col are updated before each ReadPixel, so a throw leaves them on
                        // the pixel not yet written.
                        row = i;
                        col = j;
                        bw.ReadPixel(order, ref pos, rgb);
                        // Gray is the plain mean of the three components, truncated, so red 255,
                        // green 0 and blue 0 gives 85.
                        if (isBinary)
                            backupStream.WriteByte((byte)((rgb.Hue + rgb.Saturation + rgb.Brightness) / 3d));
                        else if (isCMYK)
                        {
                            // CMYK components from the conversion lie in 0 to 1 and are scaled by
                            // 255 and truncated, so 0.5 becomes 127.
                            ColorValue c = pdf.writer.Conformance.ConvertColor(new ColorValue(DeviceRGB.Instance,
                                new double[] { rgb.Hue / 255d, rgb.Saturation / 255d, rgb.Brightness / 255d }));
                            backupStream.WriteByte((byte)(c.Components[0] * 255d));
                            backupStream.WriteByte((byte)(c.Components[1] * 255d));
                            backupStream.WriteByte((byte)(c.Components[2] * 255d));
                            backupStream.WriteByte((byte)(c.Components[3] * 255d));
                        }
                        else
                        {
                            backupStream.WriteByte((byte)rgb.Hue);
                            backupStream.WriteByte((byte)rgb.Saturation);
                            backupStream.WriteByte((byte)rgb.Brightness);
                        }
                    }
                    // srcData is cleared after each unlock, so the handler below unlocks only a
                    // row that is still locked.
                    aSourceImage.UnlockBits(srcData);
                    srcData = null;
                }
            }
            catch (NotImplementedException)
            {
                // The row that was locked when the throw happened is unlocked first, because GDI+
                // fails GetPixel on a locked bitmap.
                if (srcData != null)
                    aSourceImage.UnlockBits(srcData);
                for (int i = row; i < height; i++)
                {
                    // Only the first row resumes mid-way, at col. Later rows start at column 0.
                    for (int j = (i == row ? col : 0); j < width; j++)
                    {
                        Color color = aSourceImage.GetPixel(j, i);
                        if (isBinary)
                            backupStream.WriteByte((byte)((color.R + color.G + color.B) / 3d));
                        else if (isCMYK)
                        {
                            ColorValue c = pdf.writer.Conformance.ConvertColor(new ColorValue(DeviceRGB.Instance,
                                new double[] { color.R / 255d, color.G / 255d, color.B / 255d }));
                            backupStream.WriteByte((byte)(c.Components[0] * 255d));
                            backupStream.WriteByte((byte)(c.Components[1] * 255d));
                            backupStream.WriteByte((byte)(c.Components[2] * 255d));
                            backupStream.WriteByte((byte)(c.Components[3] * 255d));
                        }
                        else
                        {
                            backupStream.WriteByte(color.R);
                            backupStream.WriteByte(color.G);
                            backupStream.WriteByte(color.B);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Packs bytes into little-endian 32-bit words, four per word, so bytes 0x10, 0x20, 0x30,
        /// 0x40 become 0x40302010. Bytes beyond the last whole group of four are dropped. GDI+ row
        /// strides are multiples of four, so a copied row loses none.
        /// </summary>
        private static uint[] GetOrder(byte[] data)
        {
            uint[] rez = new uint[data.Length / 4];

            for (int i = 0; i < rez.Length; i++)
                for (int j = 0; j < 4; j++)
                    rez[i] |= (uint)(data[i * 4 + j]) << (j * 8);
            return rez;
        }

        #endregion
    }
}

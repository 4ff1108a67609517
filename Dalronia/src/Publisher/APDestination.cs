/*
 * Wraps an OutputContext and turns it into saved files, streams, images or printed pages. There
 * are two kinds of destination. One is built in memory: sources are appended to it and later saved
 * in one of many formats. The other is a "fast" destination bound to a stream at construction: its
 * format writer starts at once and is finished only when the instance is disposed. Every output
 * path first checks the engine's license feature mask through HasFeature and throws
 * InvalidOperationException when the feature is absent. Printing is driven by a nested handler
 * that hooks PrintDocument events and draws one page per PrintPage event through SaveGDIPage.
 */
namespace Dalronia.Publisher
{
    using System;
    using System.IO;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices;
    using System.Security.Cryptography;
    using Dalronia.Publisher.Configuration;
    using Dalronia.Publisher.Output;
    using Dalronia.Publisher.Output.Collections;
    using Dalronia.Publisher.Output.XPS;
    using Dalronia.Publisher.Output.SVG;
    using Dalronia.Publisher.Output.XAML;
    using Dalronia.Publisher.Output.Xml;
    using Dalronia.Drawing.Gdi;
    using Dalronia.PDF;
    using Dalronia.Fonts;
    using Dalronia.Fonts.Layout;

    /// <summary>
    /// Represents destination for output formats.
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [Guid("940DF1C9-22CE-452d-BDBC-808140CA8232")]
    public class APDestination : IDisposable
    {
        /// <summary>
        /// Feature identifiers passed to the engine's feature check together with the license mask;
        /// each output, merge or signing path tests one of them before creating its writer.
        /// </summary>
        private const int FeaturePdfOutput = 5;
        private const int FeatureIccProfile = 6;
        private const int FeatureXpsOutput = 7;
        private const int FeatureTiffOutput = 8;
        private const int FeatureAdvancedMerge = 9;
        private const int FeatureGdiPlus = 10;
        private const int FeatureSigning = 11;
        private const int FeatureSvgOutput = 13;
        private const int FeatureAltOutput = 14;
        private const int FeatureXamlOutput = 16;

        /// <summary>
        /// Shared engine supplying the render context, the license and the feature and format
        /// availability checks used by every public method.
        /// </summary>
        readonly APEngine engine;
        /// <summary>
        /// Context holding the pages, font resources and, for fast destinations, the active writer;
        /// every append, save and print works against it, and Dispose releases it.
        /// </summary>
        readonly OutputContext document;
        /// <summary>
        /// Its PdfOutput settings decide the font filter in ApplyFontPolicy and whether the
        /// standard Type1 checks run before GDI+ or non-XPS output.
        /// </summary>
        readonly APConfig config;

        /// <summary>
        /// Created on the first SaveGDIPage call and reused for every later page, so printing a
        /// whole document builds a single renderer.
        /// </summary>
        private GdiRenderer m_GDIPlusOutput;
        
        /// <summary>
        /// Created on the first SaveXamlPage call and reused for later pages, unlike the XAML
        /// branch of Save, which builds a fresh writer each time.
        /// </summary>
        private XamlDocumentWriter m_XAMLOutput;
        /// <summary>
        /// Non-null only for fast destinations; Save, AddBackground, GdiPrint and SaveGDIPage throw
        /// while it is set, and Dispose finishes the writer and clears it.
        /// </summary>
        private Stream fastStream;
        /// <summary>
        /// Whether Dispose also closes the caller's stream; when false the stream is finished but
        /// left open for the caller.
        /// </summary>
        private readonly bool closeStream;
        /// <summary>
        /// Makes Dispose and Close run their cleanup only once, however often they are called.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// Stays Unknown with the two-argument constructor, so Load applies no font policy and the
        /// PDF Type1 checks never run for such a destination.
        /// </summary>
        private readonly APDestinationFormat format = APDestinationFormat.Unknown;

        /// <summary>
        /// Builds a destination with no declared format; Load is not called, so the font manager
        /// keeps its default filter.
        /// </summary>
        internal APDestination(APEngine engine, APConfig config)
        {
            this.engine = engine;
            this.config = config;
            CommonUtilities.AddReference<OutputContext>(document = new OutputContext(this.engine.renderContext, config.config));
        }

        /// <summary>
        /// Declared-format constructor; Load runs here so the font filter is set on the font
        /// manager before any source is appended through Append.
        /// </summary>
        internal APDestination(APEngine engine, APConfig config, APDestinationFormat format)
        {
            this.engine = engine;
            this.config = config;
            this.format = format;
            CommonUtilities.AddReference<OutputContext>(document = new OutputContext(this.engine.renderContext, config.config));
            Load();
        }

        /// <summary>
        /// Fast-destination constructor: the writer is created and bound to the stream immediately,
        /// and the output is completed only by Close or Dispose.
        /// </summary>
        internal APDestination(APEngine engine, APDestinationFormat format, Stream stream, 
            bool closeStream, APLog log, APConfig config)
        {
            this.engine = engine;
            this.config = config;
            this.format = format;
            CommonUtilities.AddReference<OutputContext>(document = new OutputContext(this.engine.renderContext, config.config));
            // The stream is stored before the writer exists; from here on its non-null value is
            // what marks this instance as fast.
            this.fastStream = stream;
            this.closeStream = closeStream;
            Load();
            // Only PDF, XPS and ALT can stream; each needs its own feature, and any other format
            // throws.
            switch (format)
            {
                case APDestinationFormat.PDF:
                    if (!HasFeature(FeaturePdfOutput))
                        throw new InvalidOperationException("PDF output is not available for the current product edition.");
                    // The PDF writer's flags come from engine queries and from the signing and ICC
                    // profile features of the current license.
                    document.Writer = new PdfDocumentWriter(document)
                    {
                        RasterizeBeforeWrite = engine.HasValidLicense(),
                        OutlineEnabled = engine.ReservedFlagTwo(),
                        signDocument = HasFeature(FeatureSigning),
                        useIccProfile = HasFeature(FeatureIccProfile)
                    };
                    break;
                case APDestinationFormat.XPS:
                    if (!HasFeature(FeatureXpsOutput))
                        throw new InvalidOperationException("XPS output is not available for the current product edition.");
                    document.Writer = new XpsWriter(document)
                    {
                        RasterizeBeforeWrite = engine.HasValidLicense(),
                        signDocument = HasFeature(FeatureSigning)
                    };
                    break;
                case APDestinationFormat.ALT:
                    if (!HasFeature(FeatureAltOutput))
                        throw new InvalidOperationException("ALT output is not available for the current product edition.");
                    document.Writer = new XmlPageOutput(document)
                    {
                        PrepareBeforeWrite = engine.HasValidLicense()
                    };
                    break;
                default: throw new InvalidOperationException("Can not create fast destination with given format");
            }
            // The writer must already be assigned to the context, because WriteStream is called
            // through it with weight 1; the output stays incomplete until Dispose calls
            // Writer.Finish.
            document.Writer.WriteStream(fastStream, log.InnerLog, 1);
        }

        /// <summary>
        /// Recomputes the feature mask from the license on every call instead of caching it.
        /// </summary>
        private bool HasFeature(int feature)
        {
            return engine.IsFeatureAvailable(LicenseHost.GetFeatureMask(engine.license.Features), feature);
        }

        /// <summary>
        /// Only XPS gets a font policy here; the other formats leave the font manager's filter as
        /// it was.
        /// </summary>
        private void Load()
        {
            switch (format)
            {
                case APDestinationFormat.XPS:
                    ApplyFontPolicy();
                    break;
            }
        }

        /// <summary>
        /// Maps raster and metafile formats to GDI+ encoders and returns null for all others; Save
        /// only calls it for JPEG, PNG, EMF, GIF and BMP, because TIFF goes through TiffRenderer.
        /// </summary>
        private static System.Drawing.Imaging.ImageFormat GetImageFormat(APDestinationFormat format)
        {
            switch (format)
            {
                case APDestinationFormat.BMP: return System.Drawing.Imaging.ImageFormat.Bmp;
                case APDestinationFormat.EMF: return System.Drawing.Imaging.ImageFormat.Emf;
                case APDestinationFormat.GIF: return System.Drawing.Imaging.ImageFormat.Gif;
                case APDestinationFormat.JPEG: return System.Drawing.Imaging.ImageFormat.Jpeg;
                case APDestinationFormat.PNG: return System.Drawing.Imaging.ImageFormat.Png;
                case APDestinationFormat.TIFF: return System.Drawing.Imaging.ImageFormat.Tiff;
                default: return null;
            }
        }

        /// <summary>
        /// Chooses one font filter by precedence: PDF/A conformance first, then the standard Type1
        /// settings, then EmbedCMAP; it reads PdfOutput settings even though Load calls it only for
        /// XPS.
        /// </summary>
        internal void ApplyFontPolicy()
        {
            // PDF/A-1a or PDF/A-1b overrides every other setting: only fonts accepted by
            // IsUsableFont pass.
            if (config.PdfOutput.Conformance == PDFConformance.PDFA_1a ||
                config.PdfOutput.Conformance == PDFConformance.PDFA_1b)
            {
                document.Resources.FontManager.Filter = new FontVisitor(FontResolver.IsUsableFont);
            }
            else if (config.PdfOutput.UseStdType1)
            {
                // Inside the standard Type1 branch, UseStdType1Only wins over EmbedCMAP, so the
                // three-way choice depends on that order of tests.
                if (config.PdfOutput.UseStdType1Only)
                    document.Resources.FontManager.Filter = new FontVisitor(FontResolver.IsStandardKind);
                else if (config.PdfOutput.EmbedCMAP)
                    document.Resources.FontManager.Filter = new FontVisitor(FontResolver.IsStandardOrEmbedded);
                else
                    document.Resources.FontManager.Filter = new FontVisitor(FontResolver.CanUseStandardOrEmbedded);
            }
            else if (!config.PdfOutput.EmbedCMAP)
            {
                // Reached only when neither PDF/A nor UseStdType1 applies and EmbedCMAP is off;
                // with EmbedCMAP on, the filter is left unchanged.
                document.Resources.FontManager.Filter = new FontVisitor(FontResolver.AcceptAllFonts);
            }
        }

        /// <summary>
        /// Appends another source to existing one with eventually different page geometry.
        /// </summary>
        public void Append(APSource source, APLog log, double weight)
        {
            // Arguments are validated before the license check, so a bad argument is reported
            // first even when the feature is missing.
            ArgumentValidator.ValidateSource(source);
            ArgumentValidator.ValidateLog(log);
            ArgumentValidator.ValidateWeight(weight);
            // The first append into an empty context is always allowed; merging into existing
            // pages needs Advanced Merge. For example, with 0 pages any license may append, but
            // once that append has produced 3 pages a second call needs the feature.
            if (document.Pages.Count > 0 && !HasFeature(FeatureAdvancedMerge))
                throw new InvalidOperationException("Advanced Merge is not available for the current product edition.");
            // Rejects source formats the engine does not enable before any content is read.
            engine.EnsureSourceFormatAvailable(source.Format);
            // Each recognized format is passed to the context with a format name string and the
            // caller's weight.
            switch (source.Format)
            {
                case APSourceFormat.FO:
                    document.Append(source.source, "XSL-FO", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.SVG:
                    document.Append(source.source, "SVG", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.SVGZ:
                    document.Append(source.source, "SVGZ", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.Word2003Xml:
                    document.Append(source.source, "Office2003Xml", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.WordDoc:
                    // WordDoc and unlisted formats are marked and appended through the overload
                    // without a format name or weight, so the weight argument has no effect for
                    // them.
                    source.source.IsMarked = true;
                    document.Append(source.source, log.InnerLog, null);
                    break;
                case APSourceFormat.WordDocX:
                    document.Append(source.source, "WordDocX", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.WordXml:
                    document.Append(source.source, "OfficeXml", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.ExcelXlsX:
                    document.Append(source.source, "ExcelXlsX", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.PowerPointPptX:
                    document.Append(source.source, "PowerPointPptX", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.XHTML:
                    document.Append(source.source, "HTML", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.MHT:
                    document.Append(source.source, "MHT", log.InnerLog, weight, null);
                    break;
                case APSourceFormat.ALT:
                    document.Append(source.source, "ALT", log.InnerLog, weight, null);
                    break;
                default:
                    source.source.IsMarked = true;
                    document.Append(source.source, log.InnerLog, null);
                    break;
            }
        }

        /// <summary>
        /// Appends another source to existing one with eventually different page geometry.
        /// </summary>
        public APLog Append(APSource source)
        {
            // Convenience overload: a fresh log and weight 1, with the log returned so the caller
            // can inspect the outcome.
            APLog log = new APLog();
            Append(source, log, 1);
            return log;
        }

        /// <summary>
        /// Adds background document to the current one, either to all pages, to a certain page range or a specified page.
        /// </summary>
        public APLog AddBackground(APSource source, int fromPage, int toPage, bool useOnlyFirstPage, double zIndex)
        {
            // Backgrounds are merged into already built pages, which fast destinations do not
            // keep, and the operation always needs Advanced Merge.
            if (fastStream != null)
                throw new InvalidOperationException("Can not add background to fast destinations");
            if (!HasFeature(FeatureAdvancedMerge))
                throw new InvalidOperationException("Advanced Merge is not available for the current product edition.");
            APLog log = new APLog();
            // The page-range wrapper targets this context with the given range, first-page option
            // and z-order; the source is rendered into that wrapper rather than appended as new
            // pages.
            PageRangeOutput dest = new PageRangeOutput(null, document, log.InnerLog, fromPage, toPage,
                useOnlyFirstPage, zIndex);
            // Rendering goes through the engine's render context and reports to the wrapper's log,
            // which is built from the returned log's inner log.
            engine.renderContext.Append(source.source, dest, dest.Log, null);
            return log;
        }

        /// <summary>
        /// Print to GDI+ from a destination
        /// </summary>
        public APLog GdiPrint(PrintDocument printDoc)
        {
            // Fast destinations and licenses without the GDI+ feature are rejected before any
            // printer event is hooked.
            if (fastStream != null)
                throw new InvalidOperationException("Can not print fast destinations");
            if (!HasFeature(FeatureGdiPlus))
                throw new InvalidOperationException("GDI+ Draw & Print are not available for the current product edition.");
            switch (format)
            {
                case APDestinationFormat.PDF:
                    // Only PDF destinations set up for standard Type1 fonts are checked; one
                    // StandardFont in the font manager is enough to refuse printing.
                    if (config.PdfOutput.UseStdType1 || config.PdfOutput.UseStdType1Only)
                    {
                        bool found = false;
                        foreach (Dalronia.Fonts.Font f in document.Resources.FontManager.Fonts)
                            if (f is StandardFont)
                            {
                                found = true;
                                break;
                            }
                        if (found) throw new InvalidOperationException("Document contains PDF standard Type1 fonts and can not be printed to GDI+.");
                    }
                    break;
            }
            var log = new APLog();
            // The whole print job is recorded as a single log stage.
            int log_stage = log.StartStage("Print to GDI+", 1);
            try
            {
                // The handler attaches only BeginPrint here and adds its other handlers once
                // printing begins; Print raises these events before it returns.
                PrintDocumentHandler printDocWrapper = new PrintDocumentHandler(this, printDoc);
                printDocWrapper.SubscribePrintEvents();
                printDoc.Print();
                log.EndStage(log_stage);
            }
            catch (Exception e)
            {
                // A failure while printing is recorded on the log and not rethrown, whereas the
                // license and Type1 checks above still throw to the caller.
                log.Failed(e, log_stage);
            }
            return log;
        }

        /// <summary>
        /// Gets the number of pages contained in the current destination.
        /// </summary>
        public int PageCount { get { return document.Pages.Count; } }

        /// <summary>
        /// Gets the BBox of a page.
        /// </summary>
        public RectangleF GetPageBBox(int pageNr)
        {
            // Page numbers are zero-based; anything outside 0 to PageCount - 1 throws.
            if (pageNr < 0 || pageNr >= document.Pages.Count)
                throw new ArgumentOutOfRangeException("pageNr");
            BoundingRect box = document.Pages[pageNr].BBox;
            // Left and Bottom become the rectangle's X and Y; a box with left 10, bottom 20, width
            // 595 and height 842 gives RectangleF(10, 20, 595, 842).
            return new RectangleF((float)box.Left, (float)box.Bottom, (float)box.Width, (float)box.Height);
        }

        /// <summary>
        /// Saves the destination document into a stream of the specified format.
        /// The conversion is tracked down and logged through the specified log;
        /// a weight can be also specified.
        /// </summary>
        public void Save(APDestinationFormat destFormat, Stream stream, APLog log, double weight)
        {
            // Fast destinations already write to their own stream and are completed by Close, so
            // saving them again is refused.
            if (fastStream != null)
                throw new InvalidOperationException("Can not save fast destinations - use Close instead.");
            // Checks that the engine enables the target format before the Type1 scan and the
            // remaining argument checks.
            ArgumentValidator.ValidateDestinationFormatAvailable(destFormat, engine);
            switch (this.format)
            {
                case APDestinationFormat.PDF:
                    // The Type1 scan uses the format this destination was created with, not the
                    // target format, and an XPS target skips it.
                    if (destFormat != APDestinationFormat.XPS)
                    {
                        if (config.PdfOutput.UseStdType1 || config.PdfOutput.UseStdType1Only)
                        {
                            bool found = false;
                            foreach (Dalronia.Fonts.Font f in document.Resources.FontManager.Fonts)
                                if (f is StandardFont)
                                {
                                    found = true;
                                    break;
                                }
                            if (found) throw new InvalidOperationException(string.Format("Document contains PDF standard Type1 fonts and can not be saved to {0}.", destFormat));
                        }
                    }
                    break;
            }
            // Stream, log and weight are validated only after the format and font checks have
            // passed.
            ArgumentValidator.ValidateDestinationFormatDefined(destFormat);
            ArgumentValidator.ValidateStream(stream);
            ArgumentValidator.ValidateLog(log);
            ArgumentValidator.ValidateWeight(weight);
            if (engine.ReservedFlagTwo())
                document.EndPages();
            if (engine.HasValidLicense())
            {
                document.StartPages();
                if (destFormat == APDestinationFormat.XPS)
                {
                    config.Security.CanModify = false;
                    config.Security.CanExtract = false;
                    config.Security.CanPrintHQ = false;
                    config.Security.CanPrint = false;
                    byte[] randomBytes = new byte[4];
                    using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
                        rng.GetBytes(randomBytes);
                    config.Security.OwnerPassword = (BitConverter.ToUInt32(randomBytes, 0) & 0x7FFFFFFF).ToString("X8");
                }
            }
            // Each case checks its own feature and builds a writer used only for this call; a
            // target format with no case here writes nothing and returns without error.
            switch (destFormat)
            {
                case APDestinationFormat.XAML:
                    {
                        if (!HasFeature(FeatureXamlOutput))
                            throw new InvalidOperationException("XAML output is not available for the current product edition.");
                        XamlDocumentWriter xamlOutput = new XamlDocumentWriter(document);
                        xamlOutput.Save(stream, log.InnerLog, weight);
                    }
                    break;
                case APDestinationFormat.JPEG:
                case APDestinationFormat.PNG:
                case APDestinationFormat.EMF:
                case APDestinationFormat.GIF:
                case APDestinationFormat.BMP:
                    {
                        if (!HasFeature(FeatureGdiPlus))
                            throw new InvalidOperationException("GDI+ Draw & Print are not available for the current product edition.");
                        var gdiOutput = new GdiRenderer(document);
                        // GetImageFormat supplies the encoder for the five formats that reach this
                        // branch.
                        gdiOutput.Save(stream, GetImageFormat(destFormat), log.InnerLog, weight);
                    }
                    break;
                case APDestinationFormat.TIFF:
                    {
                        if (!HasFeature(FeatureTiffOutput))
                            throw new InvalidOperationException("TIFF output is not available for the current product edition.");
                        var tiffOutput = new TiffRenderer(document);
                        tiffOutput.Save(stream, log.InnerLog, weight);
                    }
                    break;
                case APDestinationFormat.ALT:
                    {
                        if (!HasFeature(FeatureAltOutput))
                            throw new InvalidOperationException("ALT output is not available for the current product edition.");
                        var gdiOutput = new XmlPageOutput(document);
                        gdiOutput.Save(stream, log.InnerLog, weight);
                    }
                    break;
                case APDestinationFormat.PDF:
                    {
                        if (!HasFeature(FeaturePdfOutput))
                            throw new InvalidOperationException("PDF output is not available for the current product edition.");
                        // Besides the feature flags, the PDF writer receives the engine's
                        // ideograph text settings.
                        PdfDocumentWriter pdfOutput = new PdfDocumentWriter(document)
                        {
                            textSettings = engine.ideographConfig,
                            signDocument = HasFeature(FeatureSigning),
                            useIccProfile = HasFeature(FeatureIccProfile)
                        };
                        pdfOutput.Save(stream, log.InnerLog, weight);
                    }
                    break;
                case APDestinationFormat.PS:
                    {
                        if (!HasFeature(FeatureXpsOutput))
                            throw new InvalidOperationException("XPS output is not available for the current product edition.");
                        PostScriptWriter psOutput = new PostScriptWriter(document)
                        {
                            IsEnabled = HasFeature(FeatureSigning)
                        };
                        psOutput.Save(stream, log.InnerLog, weight);
                    }
                    break;
                case APDestinationFormat.SVG:
                    {
                        if (!HasFeature(FeatureSvgOutput))
                            throw new InvalidOperationException("SVG output is not available for the current product edition.");
                        var svgOutput = new SvgDocumentWriter(document);
                        svgOutput.Save(stream, log.InnerLog, weight);
                    }
                    break;
                case APDestinationFormat.XPS:
                    {
                        if (!HasFeature(FeatureXpsOutput))
                            throw new InvalidOperationException("XPS output is not available for the current product edition.");
                        XpsWriter xpsOutput = new XpsWriter(document)
                        {
                            signDocument = HasFeature(FeatureSigning)
                        };
                        xpsOutput.Save(stream, log.InnerLog, weight);
                    }
                    break;
            }
        }

        /// <summary>
        /// Saves the destination document at the indicated path in the specified format.
        /// The conversion is tracked down and logged through the specified log;
        /// a weight can be also specified.
        /// </summary>
        public void Save(APDestinationFormat destFormat, string path, APLog log, double weight)
        {
            // FileMode.Create overwrites an existing file; if Save throws, the using block still
            // closes the file, and whatever was already written stays on disk.
            ArgumentValidator.ValidatePath(path);
            using (Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                Save(destFormat, stream, log, weight);
            }
        }

        /// <summary>
        /// Same behavior as the public path overload, kept for internal callers.
        /// </summary>
        internal void SaveToFile(APDestinationFormat destFormat, string path, APLog log, double weight)
        {
            ArgumentValidator.ValidatePath(path);
            using (Stream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                Save(destFormat, stream, log, weight);
            }
        }

        /// <summary>
        /// pageNr indexes Pages directly from zero with no range check, so an invalid number fails
        /// in the Pages indexer.
        /// </summary>
        internal void SaveXamlPage(Stream stream, APLog log, double weight, int pageNr)
        {
            if (m_XAMLOutput == null)
                m_XAMLOutput = new XamlDocumentWriter(document);
            m_XAMLOutput.WriteDocument(stream, log.Log, weight, document.Pages[pageNr]);
        }

        /// <summary>
        /// Saves the destination document into a stream of the specified format.
        /// The conversion is tracked down and logged by the provided APLog object.
        /// </summary>
        public APLog Save(APDestinationFormat destFormat, Stream stream)
        {
            // Convenience overload: weight 1 and a new log returned to the caller.
            APLog log = new APLog();
            Save(destFormat, stream, log, 1);
            return log;
        }

        /// <summary>
        /// Saves the destination document at the indicated path in the specified format.
        /// The conversion is tracked down and logged by the provided APLog object.
        /// </summary>
        public APLog Save(APDestinationFormat destFormat, string path)
        {
            // Opens the file through the path overload with weight 1 and returns the new log.
            APLog log = new APLog();
            Save(destFormat, path, log, 1);
            return log;
        }

        /// <summary>
        /// Saves a page of the destination into a device context.
        /// </summary>
        public void SaveGDIPage(int pageNumber, Graphics graphics, RectangleF boundingBox)
        {
            // The checks run on every call, so printing repeats the Type1 font scan once per page.
            if (fastStream != null)
                throw new InvalidOperationException("Can not save fast destinations - use Close instead.");
            if (!HasFeature(FeatureGdiPlus))
                throw new InvalidOperationException("GDI+ Draw & Print are not available for the current product edition.");
            switch (format)
            {
                case APDestinationFormat.PDF:
                    if (config.PdfOutput.UseStdType1 || config.PdfOutput.UseStdType1Only)
                    {
                        bool found = false;
                        foreach (Dalronia.Fonts.Font f in document.Resources.FontManager.Fonts)
                            if (f is StandardFont)
                            {
                                found = true;
                                break;
                            }
                        if (found) throw new InvalidOperationException("Document contains PDF standard Type1 fonts and can not be saved to GDI+.");
                    }
                    break;
            }
            // The renderer is cached in a field and keeps working against the same context for
            // every later page.
            if (m_GDIPlusOutput == null)
                m_GDIPlusOutput = new GdiRenderer(document);
            // pageNumber is zero-based; the print handler passes its one-based counter minus one.
            m_GDIPlusOutput.DrawPage(graphics, boundingBox, pageNumber);
        }

        /// <summary>
        /// Internal accessors that give other internal callers the context's annotations, embedded
        /// file list, named registry and the context itself.
        /// </summary>
        internal AnnotationCollection Images { get { return document.Annotations; } }
        internal EmbeddedFileList Forms { get { return document.ExtraState; } }
        internal DestinationRegistry Layers { get { return document.NamedRegistry; } }
        internal OutputContext Document { get { return document; } }

        #region -- IDisposable Members --

        /// <summary>
        /// The disposed flag makes this run once; for a fast destination the writer is finished
        /// before the stream is closed, so it can complete its output while the stream is still
        /// open.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (!disposed)
            {
                disposed = true;
                if (fastStream != null)
                {
                    document.Writer.Finish();
                    if (closeStream)
                    {
                        fastStream.Close();
                    }
                    // Clearing the stream removes the fast mark, so a later check sees an ordinary
                    // destination.
                    fastStream = null;
                }
                // The context is released for both kinds of destination.
                document.Dispose();
            }
        }

        /// <summary>
        /// Releases all resources used by the current instance.
        /// </summary>
        public void Close()
        {
            ((IDisposable)this).Dispose();
        }

        #endregion -- IDisposable Members --

        /// <summary>
        /// Turns PrintDocument events into one SaveGDIPage call per printed page, tracking its
        /// position with a one-based page counter.
        /// </summary>
        private class PrintDocumentHandler
        {
            private readonly APDestination destination;
            private readonly PrintDocument printDoc;
            /// <summary>
            /// One-based number of the next page to print; -1 means it has not been set from the
            /// printer settings yet.
            /// </summary>
            private int current = -1;

            public PrintDocumentHandler(APDestination destination, PrintDocument printDoc)
            {
                this.destination = destination;
                this.printDoc = printDoc;
            }

            /// <summary>
            /// Only BeginPrint is attached here, so an empty destination never gets page handlers.
            /// </summary>
            public void SubscribePrintEvents()
            {
                printDoc.BeginPrint += OnBeginPrint;
            }

            /// <summary>
            /// The printer raises this before each page, but the counter is set only on the first
            /// call: FromPage for a SomePages range, otherwise 1.
            /// </summary>
            private void OnQueryPageSettings(object sender, QueryPageSettingsEventArgs e)
            {
                if (current < 0)
                {
                    if (e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages)
                        current = e.PageSettings.PrinterSettings.FromPage;
                    else
                        current = 1;
                }
            }

            /// <summary>
            /// With 3 pages and all pages selected, the counter goes 1, 2, 3, drawing indexes 0, 1
            /// and 2; after the third page it reaches 4, which is above PageCount, so HasMorePages
            /// stays false. For SomePages 2 to 3 it starts at 2 and stops once it passes ToPage.
            /// </summary>
            private void OnPrintPage(object sender, PrintPageEventArgs e)
            {
                destination.SaveGDIPage(current - 1, e.Graphics, e.PageBounds);
                current++;
                if (current > destination.PageCount
                    || e.PageSettings.PrinterSettings.PrintRange == PrintRange.SomePages
                    && current > e.PageSettings.PrinterSettings.ToPage)
                {
                    // After the last page all four handlers are detached, so a reused
                    // PrintDocument does not call back into this destination.
                    this.printDoc.BeginPrint -= OnBeginPrint;
                    this.printDoc.EndPrint -= OnEndPrint;
                    this.printDoc.PrintPage -= OnPrintPage;
                    this.printDoc.QueryPageSettings -= OnQueryPageSettings;
                }
                else
                    e.HasMorePages = true;
            }

            /// <summary>
            /// EndPrint removes all four handlers again; removing a handler that is not attached
            /// has no effect, so this also cleans up after an empty or interrupted job.
            /// </summary>
            private void OnEndPrint(object sender, PrintEventArgs e)
            {
                this.printDoc.BeginPrint -= OnBeginPrint;
                this.printDoc.EndPrint -= OnEndPrint;
                this.printDoc.PrintPage -= OnPrintPage;
                this.printDoc.QueryPageSettings -= OnQueryPageSettings;
            }

            /// <summary>
            /// Page and page-settings handlers are attached only when there is at least one page;
            /// EndPrint is attached every time so that cleanup always runs.
            /// </summary>
            private void OnBeginPrint(object sender, PrintEventArgs e)
            {
                if (destination.PageCount > 0)
                {
                    this.printDoc.PrintPage += OnPrintPage;
                    this.printDoc.QueryPageSettings += OnQueryPageSettings;
                }
                this.printDoc.EndPrint += OnEndPrint;
            }
        }
    }
}

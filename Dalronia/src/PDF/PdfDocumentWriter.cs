/*
 * Turns the laid-out pages of an OutputContext into a PDF file. Each page's graphics tree becomes
 * content-stream operators, and the writer then adds the page tree, optional content, named
 * destinations, outlines, embedded files, output intents, catalog, info, encryption and trailer.
 * Save runs the sequence: WriteStream sets up the signature, conformance profile, text layouter,
 * filters, document identifier and encryption and writes the header; SetOptions writes each page's
 * content and records its resources; Finish writes the document-level objects and closes the
 * stream. A stack of GraphicsState mirrors the q/Q nesting, so colors, alpha, line style and text
 * state are written only when they change. Path geometry arrives through the PathBuilder
 * overrides, and laid-out text comes back from TextLayouter through the DrawText callback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using Dalronia;
using Dalronia.Configuration;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Links;
using Dalronia.Drawing.Links.Targets;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Drawing.Text;
using Dalronia.Fonts;
using Dalronia.PDF.Input;
using Dalronia.PDF.Input.CosLevel;
using Dalronia.Publisher;
using Dalronia.Publisher.Configuration;
using Dalronia.Publisher.Logs;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Collections;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Text;
using Encoding = System.Text.Encoding;
using ColorSpaceKind = Dalronia.Drawing.Colors.ColorSpaceKind;
using TextStyle = Dalronia.Drawing.Links.TextStyle;

namespace Dalronia.PDF{
    /// <summary>
    /// Three roles meet in this class. It is the geometry sink that PlayPath replays path segments
    /// into. Through IFontInfo it supplies subset-font prefixes and the creation time. Through
    /// ILinkVisitor it receives page links while a page's /Annots array is open. The public setup
    /// fields (RasterizeBeforeWrite, OutlineBeforeWrite, useIccProfile, signDocument, textSettings)
    /// are read during Save, so they must be set before it.
    /// </summary>
    internal class PdfDocumentWriter : PathBuilder, IOutputWriter, IFontInfo, PageView.ILinkVisitor{
        /// <summary>
        /// Colors with alpha below this value count as invisible: a fill with alpha 0.04 is
        /// skipped, while 0.05 is drawn. A gradient counts as invisible only if every stop color
        /// falls below it.
        /// </summary>
        private const double MinVisibleAlpha = 0.05;
        /// <summary>
        /// These three constants are the keys under which WriteOutlineItems stores references to
        /// the parent, the previous sibling and the next sibling in an OcGroupNode's GroupDict.
        /// </summary>
        private const int ParentKey = 205;
        private const int PrevKey = 211;
        private const int NextKey = 175;

        /// <summary>
        /// When set, SetOptions calls page.DrawFooter on each page before writing its content.
        /// </summary>
        public bool RasterizeBeforeWrite;
        /// <summary>
        /// When set, SetOptions calls page.FitToPageView before writing; OutlineEnabled also sets
        /// it.
        /// </summary>
        public bool OutlineBeforeWrite;
        private readonly OutputContext m_output;
        /// <summary>
        /// Created at the end of WriteStream, so every writing method depends on WriteStream having
        /// run first.
        /// </summary>
        private PdfContentWriter GR;
        /// <summary>
        /// The MD5 hash of the creation time text. It is written twice in the trailer /ID and
        /// handed to PdfEncryption.
        /// </summary>
        private byte[] documentIdentifier;
        /// <summary>
        /// Set by EndPath while PlayPath replays a path, and reset at the start of each replay.
        /// </summary>
        private bool evenOddPath;
        /// <summary>
        /// Holds a value only when InitSignature loaded a certificate; null means the document is
        /// not signed.
        /// </summary>
        private PdfSignature signder;
        /// <summary>
        /// The log stage opened by Save. LoadConformance reports profile errors against it.
        /// </summary>
        private int curStageId;
        private PdfConformanceBase m_conformance;
        /// <summary>
        /// Tracks whether a BT text object is open, so consecutive text children share one BT/ET
        /// pair and a non-text child closes it.
        /// </summary>
        private bool inTextObject;
        private Log log;
        private TextLayouter textLayouter;
        /// <summary>
        /// The resource list of the page or stream being written now. The WriteContent overloads
        /// swap it temporarily, and WritePageObject replaces it with the stored list of the page it
        /// writes.
        /// </summary>
        private ResourceNames m_resourceList;
        private readonly PdfOutputSettings settings;
        private OutputStream outputStream;
        /// <summary>
        /// Taken from the configured creation time or the clock. It feeds the document identifier,
        /// the info dates, the font prefix seed and IFontInfo.CreationTime.
        /// </summary>
        private DateTime docCreationTime;
        /// <summary>
        /// The font whose name seeds the subset prefix in IFontInfo.GetFontName.
        /// </summary>
        internal Font currentFont;
        public IGlyphFilter textSettings { get; set; }
        /// <summary>
        /// When false, LoadConformance returns at once and the writer stays at NoConformance.
        /// </summary>
        public bool useIccProfile = true;
        public bool signDocument = true;
        /// <summary>
        /// Maps filter names to filter instances. WriteStream registers /FlateDecode,
        /// ApplyStreamFilters reads the map, and WriteDocumentEnd clears it.
        /// </summary>
        private readonly Dictionary<string, IPdfFilter> filters = new Dictionary<string, IPdfFilter>();
        /// <summary>
        /// Holds the catalog-level entries written so far, keyed by name, and WriteCatalog tests
        /// these keys to decide what the catalog references. The dictionary instance is also the
        /// object key of the catalog and the target of the trailer /Root.
        /// </summary>
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();
        /// <summary>
        /// WriteStream pushes the base state, and WriteGroup pushes a clone for each group, so Peek
        /// always sees the state in effect at the current q level.
        /// </summary>
        private readonly Stack<GraphicsState> graphicStacks = new Stack<GraphicsState>();
        /// <summary>
        /// The last text matrix written inside the open text object. It is reset to identity
        /// whenever a text object ends, so the next run writes a full Tm.
        /// </summary>
        private AffineMatrix textMatrix = new AffineMatrix();
	    /// <summary>
	    /// Filled by SetOptions and read by WritePageObject. Writing the same page twice makes Add
	    /// throw.
	    /// </summary>
	    private readonly Dictionary<PageView, ResourceNames> pageResources = new Dictionary<PageView, ResourceNames>();
	    /// <summary>
	    /// Links collected from the page object being written. WriteLinkAnnotations turns them into
	    /// annotation objects right after the page dictionary.
	    /// </summary>
	    private readonly List<KeyValuePair<Link, AffineMatrix>> savedLinks = new List<KeyValuePair<Link, AffineMatrix>>();

		/// <summary>
		/// Starts at NoConformance, so a writer whose profile never loads produces plain PDF. The
		/// settings section is cast to PdfOutputSettings; a section of another type throws
		/// InvalidCastException.
		/// </summary>
		public PdfDocumentWriter(OutputContext output)
        {
	        m_conformance = new NoConformance();

            m_output = output;
            settings = (PdfOutputSettings) output.config[SettingsSection.PdfOutputSettings];
	    }

		/// <summary>
		/// A write-only alias for OutlineBeforeWrite.
		/// </summary>
		public bool OutlineEnabled { set { OutlineBeforeWrite = value; } }

		/// <summary>
		/// The font filter handed to TextLayouter: it returns false for standard fonts and true for
		/// every other font.
		/// </summary>
		private static bool include(Font font)
		{
			return !Font.IsStandardFont(font);
		}

	    /// <summary>
	    /// A signer exists only when signDocument is true, both the certificate path and the
	    /// password are non-empty, and LoadCertificate succeeds. Short-circuiting keeps
	    /// LoadCertificate from being called with an empty path or password. In every other case
	    /// signder stays null and nothing is signed.
	    /// </summary>
	    private void InitSignature()
	    {
		    PdfSignature.SignatureSettings param = new PdfSignature.SignatureSettings();
		    if (signDocument && !string.IsNullOrEmpty(settings.Security.CertificatePath)
				&& !string.IsNullOrEmpty(settings.Security.CertificatePassword)
				&& param.LoadCertificate(settings.Security.CertificatePath, settings.Security.CertificatePassword))
		    {
				param.SignerContactInfo = settings.Security.SignerContactInfo;
			    param.SignerLocation = settings.Security.SignerLocation;
			    param.SignerName = settings.Security.SignerName;
			    param.SigningReason = settings.Security.SigningReason;
			    signder = new PdfSignature { Settings = param };
			}
	    }

	    /// <summary>
	    /// Chooses the colour profile and builds the matching conformance object from it. A profile
	    /// comes from the named IccStore registry, a custom file, or the sRGB profile embedded in
	    /// this assembly. The result decides which PDF/X or PDF/A rules the rest of the writer
	    /// follows.
	    /// </summary>
	    private void LoadConformance()
        {
            ConformanceOptions profile = null;
            IccStore.IccProfile registry = null;
            // Leaves the NoConformance from the constructor in place. That also lets signing and
            // encryption pass the conformance checks in WriteStream.
            if (!useIccProfile) return;
            try
            {
                // Any name other than "custom" is looked up in IccStore. With "custom",
                // settings.Profile is opened as a file, and an empty path falls back to the
                // embedded resource whose name ends with the sRGB file name (the last such
                // resource wins).
                if (settings.RegistryName != "custom")
                    registry = IccStore.Instance.ProfilesByName[settings.RegistryName];
                else
					if (settings.Profile != "")
					{
						profile = new ConformanceOptions(new FileStream(settings.Profile, FileMode.Open));
					}
					else
						{
                        string elem = "sRGB_IEC61966-2-1_no_black_scaling.icc";

                        foreach (string name in Assembly.GetExecutingAssembly().GetManifestResourceNames())
                            if (name.EndsWith(elem))
                                profile =
                                    new ConformanceOptions(
                                        Assembly.GetExecutingAssembly().GetManifestResourceStream(name));
					}
            }catch(Exception)
	        {
                // Profile errors end the log stage with an error instead of propagating, and
                // conformance then depends on whatever was loaded before the failure. This needs
                // log, which WriteStream assigns before calling here.
                log.EndStageWithError(new InvalidOperationException("Invalid ICC Profile"), curStageId);
	        }

			// Warns when a conformance level is requested with the "custom" registry and no
			// profile path. The embedded profile search above has still run in that case.
			if (settings.RegistryName == "custom" && settings.Profile == "" && settings.Conformance != PDFConformance.Default)
				log.Warning(APLogWarningType.Unknown,
					"Both registriy name and profile are empty. Conformance hasn't been applied.", settings);
			
			// At most one of the two switches takes effect, because registry is set only for
			// non-custom names and profile only for "custom". Each listed level maps to its
			// conformance class, built from the loaded profile. A level with no case here, such as
			// PDFX_1_2001, throws ArgumentOutOfRangeException.
			if (registry != null)
                switch (settings.Conformance)
                {
                    case PDFConformance.Default: m_conformance = new NoConformance();
                        break;
                    case PDFConformance.PDFX_1a_2001: m_conformance = new PdfX1a2001Conformance(registry);
                        break;
                    case PDFConformance.PDFX_1a_2003: m_conformance = new PdfX1a2003Conformance(registry);
                        break;
                    case PDFConformance.PDFX_3_2002: m_conformance = new PdfX32002Conformance(registry);
                        break;
                    case PDFConformance.PDFX_3_2003: m_conformance = new PdfX32003Conformance(registry);
                        break;
                    case PDFConformance.PDFX_4: m_conformance = new PdfX4Conformance(registry);
                        break;
                    case PDFConformance.PDFA_1a: m_conformance = new PdfA1aConformance(registry);
                        break;
                    case PDFConformance.PDFA_1b: m_conformance = new PdfA1bConformance(registry);
                        break;
                    default:
			            throw new ArgumentOutOfRangeException("settings.Conformance");
                }

            if(profile!= null)
                switch (settings.Conformance)
                {
                    case PDFConformance.Default: m_conformance = new NoConformance();
                        break;
                    case PDFConformance.PDFX_1a_2001: m_conformance = new PdfX1a2001Conformance(profile);
                        break;
                    case PDFConformance.PDFX_1a_2003: m_conformance = new PdfX1a2003Conformance(profile);
                        break;
                    case PDFConformance.PDFX_3_2002: m_conformance = new PdfX32002Conformance(profile);
                        break;
                    case PDFConformance.PDFX_3_2003: m_conformance = new PdfX32003Conformance(profile);
                        break;
                    case PDFConformance.PDFX_4: m_conformance = new PdfX4Conformance(profile);
                        break;
                    case PDFConformance.PDFA_1a: m_conformance = new PdfA1aConformance(profile);
                        break;
                    case PDFConformance.PDFA_1b: m_conformance = new PdfA1bConformance(profile);
                        break;
                    default:
			            throw new ArgumentOutOfRangeException("settings.Conformance");
                }
        }

        /// <summary>
        /// Derives a 16-byte MD5 document identifier from the creation time text, so a fixed
        /// CreationTime in GeneralOutputSettings gives the same identifier on every run.
        /// docCreationTime is set here as a side effect. Because the info dates, the subset prefix
        /// and IFontInfo.CreationTime read it, this must run before any of them.
        /// </summary>
        private void CalculateDocumentIdentifier()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("");
            string creationTime = ((GeneralOutputSettings) m_output.config[SettingsSection.GeneralOutputSettings]).CreationTime;
            // An empty value, or one that DateTime.TryParse rejects, falls back to the local
            // clock. Parsing follows the current culture.
            if (string.IsNullOrEmpty(creationTime) || !DateTime.TryParse(creationTime, out docCreationTime))
            {
                docCreationTime = DateTime.Now;
            }
			// DateTime.ToString also follows the current culture, so the hashed text, and with it
			// the identifier, depends on that culture.
			sb.Append(docCreationTime.ToString());
            using (MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider())
            {
                documentIdentifier = md5.ComputeHash(Encoding.ASCII.GetBytes(sb.ToString()));
            }
        }

        /// <summary>
        /// Picks filter names by stream kind: Image gets none, while File, Compressed and any other
        /// kind get /FlateDecode. ApplyStreamFilters turns the names into IPdfFilter instances.
        /// </summary>
        internal static List<string> GetStreamFilters(PdfSourceKind type, System.Drawing.Bitmap image)
        {
            List<string> list = new List<string>();
            switch (type)
            {
                case PdfSourceKind.File:
                    list.Add("/FlateDecode");
                    break;
                case PdfSourceKind.Compressed:
                    list.Add("/FlateDecode");
                    break;
                case PdfSourceKind.Image:
                    break;
                default:
                    list.Add("/FlateDecode");
                    break;
            }
            return list;
        }

        /// <summary>
        /// Returns a signed angle in radians: Acos of the normalised dot product gives the size and
        /// the sign of the cross product gives the direction. Example: v = (1,0) and u = (0,1) give
        /// cross 1, dot 0, and so +π/2; swapping the vectors gives -π/2.
        /// </summary>
        public double AngleBetween(double vx, double vy, double ux, double uy)
        {
            return Math.Sign(vx * uy - vy * ux) * Math.Acos((vx * ux + vy * uy) / (Math.Sqrt(vx * vx + vy * vy) * Math.Sqrt(ux * ux + uy * uy)));
        }

        /// <summary>
        /// Solves two closed-form expressions from the points a and b. Example: a = (2,1), b =
        /// (1,2) gives x = (4·2 − 1·1)/(2·1 − 1·1) = 7, then y = 1 − (7 − 2)·2/1 = -9. When ay is
        /// 0, or ax equals bx, the doubles divide by zero.
        /// </summary>
        public void ComputeCurveControl(double ax, double ay, double bx, double by, out double x, out double y)
        {
            x = (ax * ax * by - bx * bx * ay) / (ax * ay - bx * ay);
            y = ay - (x - ax) * ax / ay;
        }

		public PdfConformanceBase Conformance { get { return m_conformance; } }
        /// <summary>
        /// Set only by WriteStream, when the security settings ask for encryption under
        /// NoConformance. Null means no encryption dictionary and no /Encrypt trailer entry.
        /// </summary>
        internal PdfEncryption Encryption { get; private set; }

        public PdfContentWriter Writer
	    {
		    get { return GR; }
	    }

        /// <summary>
        /// Writes the m operator first, then lets the base PathBuilder update its own position
        /// state.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            GR.ContentStream.MoveTo(x, y);
            base.MoveTo(x, y);
        }

        /// <summary>
        /// Writes a straight segment (l) to the point, then updates the base position.
        /// </summary>
        public override void SetPosition(double x, double y)
        {
            GR.ContentStream.LineTo(x, y);
            base.SetPosition(x, y);
        }

        /// <summary>
        /// Normalises the corners before writing re: Rect(10, 20, 4, 8) becomes re at (4, 8) with
        /// width 6 and height 12.
        /// </summary>
        public override void Rect(double x, double y, double x1, double y1)
        {
            GR.ContentStream.AppendRectangle(Math.Min(x, x1), Math.Min(y, y1), Math.Abs(x - x1), Math.Abs(y - y1));
            // Pen and origin become NaN after a rectangle, so a BeginPath right after it copies
            // NaN rather than a point from an earlier subpath.
            OriginX = PenX = OriginY = PenY = double.NaN;
        }

        public override void SetEndPoint(double x, double y, double x1, double y1, double x2, double y2)
        {
            // Writes a cubic c segment with two control points and records the end point as the
            // pen, without calling the base class.
            GR.ContentStream.CurveTo(x, y, x1, y1, PenX = x2, PenY = y2);
        }

        public override void BeginPath()
        {
            // Writes h and moves the pen back to the subpath origin, just as closepath returns the
            // current point to the start of the subpath.
            GR.ContentStream.ClosePath();
            PenX = OriginX;
            PenY = OriginY;
        }

        public override void EndPath()
        {
		    // Only marks the path as even-odd. PlayPath resets the flag before each replay and
		    // returns it, so WritePath and clipping choose f*, B* or W* for that path.
		    evenOddPath = true;
        }

        /// <summary>
        /// Prepares the writer and writes the file header; Save calls this before any page. The
        /// order matters. The signer must exist before OutputStream, which receives it. log must be
        /// set before LoadConformance, which logs. Conformance must be known before the signature
        /// and encryption checks. The identifier must exist before PdfEncryption uses it. Calling
        /// it twice throws, because the /FlateDecode key is added to filters a second time.
        /// </summary>
        public void WriteStream(Stream stream, Log log, double weight)
	    {
		    InitSignature();
		    outputStream = new OutputStream(stream, 1024L, signder);
		    this.log = log;
            LoadConformance();

			// Any conformance other than none rejects a signed document outright, before anything
			// is written.
			if (!(m_conformance is NoConformance) && signder != null)
				throw new InvalidOperationException("Signature is not allowed in " + m_conformance.Conformance);

			textLayouter = new TextLayouter(settings.ShouldSubsetFonts) { CharacterFilter = textSettings };
			// The layouter calls DrawText for each run it flushes, and include decides which fonts
			// it passes through.
			textLayouter.RunFlushed += new TextLayouter.RunFlushHandler(DrawText);
			textLayouter.FontFilterRequested += new TextLayouter.FontFilter(include);

			// The base state that the first WriteGroup clones. Without it, Peek would throw on an
			// empty stack.
			graphicStacks.Push(new GraphicsState());

			filters.Add("/FlateDecode", FlateFilter.Instance);

            CalculateDocumentIdentifier();

            string userPassword;
            string ownerPassword;
            UInt32 flags;
			bool crypt;

            // The security settings report the user and owner passwords, the permission flags, and
            // whether to encrypt at all.
            settings.Security.GetProtectionOptions(out  userPassword, out ownerPassword, out flags, out crypt);

			// Encryption, like signing, is allowed only under NoConformance; any other level
			// throws.
			if (crypt)
				if (m_conformance is NoConformance)
					Encryption = new PdfEncryption(userPassword, ownerPassword, flags, documentIdentifier);
				else
					throw new InvalidOperationException("Encryption is not allowed in " + m_conformance.Conformance);

			// The content writer is built only after the encryption and signature decisions, and
			// the header is written straight away.
			GR = new PdfContentWriter(this, outputStream, settings);
		    GR.WriteHeader();
	    }

        /// <summary>
        /// Writes every document-level object and the trailer, then closes the output stream. After
        /// this the writer cannot be used again.
        /// </summary>
        public void Finish()
        {
            WriteDocumentEnd();
            outputStream.Close();
        }

		/// <summary>
		/// Runs the whole save inside one log stage and advances progress evenly per page: 4 pages
		/// advance 0.25 each. OutOfMemoryException is rethrown without touching the stage. Any
		/// other exception ends the stage with that error and is rethrown. The stage is ended
		/// normally only after Finish succeeds.
		/// </summary>
		public void Save(Stream stream, Log log, double weight)
        {
            curStageId = log.StartStage("Saving",weight);
            try
            {
                WriteStream(stream,log,weight);
                // With zero pages the weight is infinite, but the loop then never runs, so it is
                // never used.
                double pageweight = 1.0 / m_output.Pages.Count;
                foreach (PageView page in m_output.Pages)
                {
                    SetOptions(page);
                    log.AdvanceProgress(pageweight);
                }
                Finish();
            }
            catch (OutOfMemoryException) { throw; }
            catch (Exception err)
            {
                log.EndStageWithError(err, curStageId);
                throw;
            }
            log.EndStage(curStageId);
        }

	    /// <summary>
	    /// Writes one page's content. The optional footer and fit steps come first, then a pass
	    /// over the fonts, so every character of the page has been offered to MapCode before its
	    /// text is laid out. A new resource list collects the names used by the content, and the
	    /// page keeps it for WritePageObject, which runs later from WriteDocumentEnd.
	    /// </summary>
	    public void SetOptions(PageView page)
        {
            if (RasterizeBeforeWrite)
                page.DrawFooter();
			if (OutlineBeforeWrite)
				page.FitToPageView();

            VisitFonts(page);
            m_resourceList = new ResourceNames(GR);
            WritePageContents(page.StateCache);
            pageResources.Add(page, m_resourceList);
        }

        private void WritePageContents(IEnumerable<PathRecorder> layers)
        {
            // The content stream object is keyed by the page's StateCache, which WritePageObject
            // later references as /Contents.
            GR.BeginObject(layers);
            GR.BeginDictionary();
            if (settings.UseCompression)
            {
                ApplyStreamFilters(PdfSourceKind.Compressed);
            }
            GR.WriteFilters();
            // The stream's size is known only after writing, so /Length points to a separate
            // placeholder object. The placeholder is written right after the stream with the
            // measured size. The bare object exists only to serve as that indirect object's
            // identity.
            object length = new object();
            GR.CurrentDictionary.AddReference("/Length", length);
            GR.CurrentDictionary.Close();
            long size = WriteContent(layers);
            GR.EndObject();
            GR.BeginObject(length);
            GR.AppendNumber(size);
            GR.buffer.Append('\r');
            GR.EndObject();
			// The page's resource dictionary is written after its content, and only if the content
			// used any named resource.
			if (!m_resourceList.IsEmpty())
			{
				m_resourceList.WriteResources();
			}
        }

        private long WriteContent(IEnumerable<PathRecorder> layers)
        {
            GR.OpenContentStream();
            // The start is the bytes already flushed plus those still buffered. The same sum after
            // RemoveFilters gives the stream's encoded length, so compressed output is counted as
            // compressed bytes.
            long start = outputStream.Position + GR.buffer.Length;
            GR.ApplyFilters(false);
            foreach (PathRecorder layer in layers)
            {
                WriteLayer(layer);
            }
            GR.RemoveFilters();
            int length = (int)(outputStream.Position + GR.buffer.Length - start);
            // The trailing carriage return comes after the measurement, so it is not counted in
            // /Length.
            GR.buffer.Append('\r');
            GR.CloseContentStream();
            return length;
        }

        /// <summary>
        /// Writes one layer, preceded by a PDF comment with its depth key.
        /// </summary>
        private void WriteLayer(PathRecorder layer)
        {
            GR.ContentStream.Comment("z-index = " + layer.DepthKey);
            WriteGroup(layer.State);
            // Closes any text object the layer left open and forgets the text matrix.
            if (inTextObject)
            {
                inTextObject = false;
                GR.ContentStream.EndText();
                textMatrix = new AffineMatrix();
            }
            // Resetting the base text state makes the next layer write its font and spacing again
            // rather than rely on values from this one.
            graphicStacks.Peek().Text.Reset();
        }

        /// <summary>
        /// Writes one graphics group. Operators open outward-in: q with cm for a transform, q for a
        /// clip if no transform q is open, q with gs for a mask, BDC for optional content. The
        /// children follow, then the closers in reverse: EMC, ET, then Q for clip, mask and
        /// transform. A cloned GraphicsState is pushed for the group and popped at the end, so
        /// cached colors and alpha match what the q/Q nesting restores.
        /// </summary>
        private void WriteGroup(GraphicsGroup group)
        {
            graphicStacks.Push(graphicStacks.Peek().Clone());
            if (!AffineMatrix.IsNullOrIdentity(group.Transform))
            {
                // The transform gets its own q, so the Q at the end undoes the cm. This same q
                // also holds the clip below, which is why the clip opens a q of its own only when
                // there is no transform.
                GR.ContentStream.SaveGraphicsState();
                GR.ContentStream.ConcatenateMatrix(group.Transform);
                // The cached paint matrix accumulates group transforms; CreateFillState inverts it
                // when building gradient soft masks.
                graphicStacks.Peek().Paint.Matrix = graphicStacks.Peek().Paint.Matrix.Multiply(group.Transform);
            }
            if (group.Clip != null)
            {
                if (AffineMatrix.IsNullOrIdentity(group.Transform))
                {
                    GR.ContentStream.SaveGraphicsState();
                }
                // Each clip path is replayed, then W* or W is chosen from the even-odd flag that
                // PlayPath returns.
                foreach (global::Dalronia.Drawing.Graphics.PathBuilder<double> clipPath in group.Clip.Paths)
                {
                    if (PlayPath(clipPath))
                        GR.ContentStream.ClipEvenOdd();
                    else
                        GR.ContentStream.ClipNonZero();
                }
            }

            // A mask that differs from the one in effect is applied through an ExtGState inside
            // its own q. Under a conformance without transparency the mask is ignored.
            if (!ReferenceEquals(graphicStacks.Peek().Scaling.Mask, group.Mask) && m_conformance.AllowsTransparency)
            {
                graphicStacks.Peek().Scaling.FillAlpha = 1d;
                graphicStacks.Peek().Scaling.StrokeAlpha = 1d;
                // Both alphas start at 1. A mask whose Tolerance is not -1 becomes a constant fill
                // alpha instead of a soft mask: Tolerance 0.4 gives fill alpha 0.4 and stroke
                // alpha 1. Otherwise the mask itself, possibly null, is stored.
                if (group.Mask != null && group.Mask.Tolerance != -1d)
                    graphicStacks.Peek().Scaling.FillAlpha = group.Mask.Tolerance;
                else
                    graphicStacks.Peek().Scaling.Mask = group.Mask;
                ExtendedGraphicsState maskState = new ExtendedGraphicsState(graphicStacks.Peek().Scaling.FillAlpha,
                    graphicStacks.Peek().Scaling.StrokeAlpha, graphicStacks.Peek().Scaling.Mask);
                GR.ContentStream.SaveGraphicsState();
                GR.ContentStream.SetGraphicsState(m_resourceList.GetName(maskState));
            }
            // Marked optional content is written only when the conformance reports
            // AllowsEncryption.
            if (group.OptionalContent != null && m_conformance.AllowsEncryption)
            {
                GR.ContentStream.BeginOptionalContent(m_resourceList.GetName(group.OptionalContent));
            }
            // Children are written when the group has no optional content, or when it has some and
            // AllowsEncryption is true. When the group has optional content and AllowsEncryption
            // is false, its children produce no output, though its transform, clip and mask
            // operators are still written.
            if (group.OptionalContent != null && m_conformance.AllowsEncryption || group.OptionalContent == null)
            {
                if (group is PDFGrCustomObj)
                {
                    GR.ContentStream.ConcatenateMatrix(group.Transform);
                    GR.ContentStream.PaintXObject(m_resourceList.GetName(group as PDFGrCustomObj));
                    // Custom objects are drawn as a single XObject, so their children are not
                    // written; the closing Q, EMC and stack pop below still run for them.
                }
                else
                foreach (IGraphicsItem child in group.Children)
                {
                    // The first text child opens a text object, and the text children after it
                    // share it.
                    if (child is TextGraphic && !inTextObject)
                    {
                        inTextObject = true;
                        GR.ContentStream.BeginText();
                    }
                    // A non-text child closes the open text object and forgets the text matrix,
                    // font name and size. The next text run then writes Tm and Tf again instead of
                    // relying on cached values.
                    if (!(child is TextGraphic) && inTextObject)
                    {
                        inTextObject = false;
                        textMatrix = new AffineMatrix();
                        graphicStacks.Peek().Text.FontName = "";
                        graphicStacks.Peek().Text.FontSize = 0d;
                        GR.ContentStream.EndText();
                    }
                    switch (child.Kind)
                    {
                        case GraphicsKind.Group:
                            // Nested groups get an extra q/Q, so nothing they set leaks into later
                            // siblings.
                            GR.ContentStream.SaveGraphicsState();
                            WriteGroup(child as GraphicsGroup);
                            GR.ContentStream.RestoreGraphicsState();
                            break;
                        case GraphicsKind.Path:
                            WritePath(child as PathGraphic);
                            break;
                        case GraphicsKind.Text:
                            WriteText(child as TextGraphic);
                            break;
                        case GraphicsKind.Form:
                            // Forms and bitmaps are wrapped in q/Q with a cloned cache entry,
                            // because the cm that places them would otherwise change the
                            // coordinates of everything drawn after them.
                            GR.ContentStream.SaveGraphicsState();
                            graphicStacks.Push(graphicStacks.Peek().Clone());
                            WriteForm(child as FormGraphic);
                            graphicStacks.Pop();
                            GR.ContentStream.RestoreGraphicsState();
                            break;
                        case GraphicsKind.Bitmap:
                            GR.ContentStream.SaveGraphicsState();
                            graphicStacks.Push(graphicStacks.Peek().Clone());
                            WriteBitmap(child as BitmapGraphic);
                            graphicStacks.Pop();
                            GR.ContentStream.RestoreGraphicsState();
                            break;
                        case GraphicsKind.Swf:
                            // SWF items write nothing into the content stream; they are only
                            // queued on the current resource list.
                            m_resourceList.PendingEntries.Add(child as SwfGraphics);
                            break;
                        default:
                            // Any other graphics kind throws.
                            throw new InvalidOperationException();
                    }
                }
            }
            if (group.OptionalContent != null && m_conformance.AllowsEncryption)
            {
                GR.ContentStream.EndMarkedContent();
            }
            // A text object left open by the last child is closed before the Q operators below,
            // since q, Q and cm are not allowed inside BT...ET.
            if (inTextObject)
            {
                GR.ContentStream.EndText();
            }
            // The clip's own q was opened only when there was no transform, so it is closed under
            // the same condition.
            if (group.Clip != null && AffineMatrix.IsNullOrIdentity(group.Transform))
            {
                GR.ContentStream.RestoreGraphicsState();
            }
            // Closed in reverse order of opening: the clip first, then the mask, then the
            // transform.
            if (group.Mask != null && m_conformance.AllowsTransparency)
            {
                GR.ContentStream.RestoreGraphicsState();
            }
            if (!AffineMatrix.IsNullOrIdentity(group.Transform))
            {
                GR.ContentStream.RestoreGraphicsState();
            }
            // The text state is reset after the group, so the parent opens a fresh BT for its next
            // text child and writes a full text matrix.
            inTextObject = false;
            textMatrix = new AffineMatrix();
            graphicStacks.Pop();
        }

        private void WritePath(PathGraphic path)
        {
            // Fill and stroke state are written before the geometry, because color and state
            // operators may not appear while a path is being built.
            ApplyPaint(path.FillOptions);
            ApplyPaint(path.StrokeOptions);
            // Replays the geometry through the PathBuilder overrides and learns whether it used
            // the even-odd rule.
            bool evenOdd = PlayPath(path.Path);
            global::Dalronia.Drawing.Graphics.PathBuilder<double> builder = path.Path as global::Dalronia.Drawing.Graphics.PathBuilder<double>;
            if (builder != null && !string.IsNullOrEmpty(builder.Label))
            {
                // A path label is written as a PDF comment between the path and its painting
                // operator.
                GR.ContentStream.Comment(builder.Label);
            }
            // A missing or nearly transparent fill or stroke counts as absent when choosing the
            // painting operator.
            bool fill = path.FillOptions != null && !IsInvisible(path.FillOptions.color);
            bool stroke = path.StrokeOptions != null && !IsInvisible(path.StrokeOptions.color);
            // With neither fill nor stroke, n ends the path without painting. Stroke only gives S;
            // fill only gives f* or f; both give B* or B, with the starred forms for even-odd
            // paths.
            if (!fill && !stroke)
                GR.ContentStream.EndPath();
            if (!fill && stroke)
                GR.ContentStream.StrokePath();
            if (fill && !stroke)
            {
                if (evenOdd)
                    GR.ContentStream.FillPathEvenOdd();
                else
                    GR.ContentStream.FillPathNonZero();
            }
            if (fill && stroke)
            {
                if (evenOdd)
                    GR.ContentStream.FillEvenOddAndStroke();
                else
                    GR.ContentStream.FillAndStroke();
            }
        }

        private void WriteText(TextGraphic text)
        {
            // Text whose fill or stroke is present but below MinVisibleAlpha is skipped entirely,
            // even if the other one is visible.
            if (text.FillOptions != null && IsInvisible(text.FillOptions.color) || text.StrokeOptions != null && IsInvisible(text.StrokeOptions.color))
            {
                return;
            }
            ApplyPaint(text.FillOptions);
            ApplyPaint(text.StrokeOptions);
            // The render mode is written only when it differs from the cached text state.
            if (text.GraphicsMode != graphicStacks.Peek().Text.RenderMode)
            {
                GR.ContentStream.SetTextRenderMode(text.GraphicsMode);
                graphicStacks.Peek().Text.RenderMode = text.GraphicsMode;
            }
            // MoveNext is called with 65535 as its limit, and a false result ends the method with
            // no text laid out. The layouter then receives 234 as its limit and calls DrawText for
            // each run it flushes.
            TextNavigator navigator = new TextNavigator(text.Text.Start);
            int limit = 65535;
            if (!navigator.MoveNext(text.Text.End, limit))
            {
                return;
            }
            limit = 234;
            textLayouter.LayoutText(text, limit);
        }

        private void WriteForm(FormGraphic form)
        {
            // The cm maps the form's bounding box onto its placement rectangle using
            // CreateRectMapping, then the form XObject is painted by its resource name.
            GR.ContentStream.ConcatenateMatrix(AffineMatrix.CreateRectMapping(form.Form.owner.BBox, form.Position));
            GR.ContentStream.PaintXObject(m_resourceList.GetName(form));
        }

        private void WriteBitmap(BitmapGraphic bitmap)
        {
            // Image XObjects paint into the unit square of user space, so the unit rectangle is
            // mapped onto the bitmap's position before Do.
            GR.ContentStream.ConcatenateMatrix(AffineMatrix.CreateRectMapping(new BoundingRect(0d, 0d, 1d, 1d), bitmap.Position));
            GR.ContentStream.PaintXObject(m_resourceList.GetName(bitmap));
        }

        /// <summary>
        /// Writes the fill state for a path or text. Absent or invisible fills change nothing.
        /// Otherwise the ExtGState for alpha or a gradient mask comes first, then the color after
        /// conformance conversion, skipped when it equals the cached fill color.
        /// </summary>
        private void ApplyPaint(FillOptions fill)
        {
            if (fill == null || IsInvisible(fill.color))
            {
                return;
            }
            ColorValue color = fill.Color;
            // The ExtGState is written before the color comparison, so an alpha change goes out
            // even when the color itself is unchanged.
            ExtendedGraphicsState state = CreateFillState(fill);
            if (state != null)
            {
                GR.ContentStream.SetGraphicsState(m_resourceList.GetName(state));
            }
            // Conformance may convert the color. With OptimizePDFSize, an IccBased result is
            // rewritten as a device color with the same components; for this kind ToDeviceColor
            // picks DeviceRGB.
            color = m_conformance.ConvertColor(color);
            if (color.ColorSpace.Type == ColorSpaceKind.IccBased && settings.OptimizePDFSize)
            {
                color = ToDeviceColor(color);
            }
            // The cache is updated before the switch, so a color whose kind writes no operator
            // below still counts as current.
            if (color.Equals(graphicStacks.Peek().Paint.FillColor))
            {
                return;
            }
            graphicStacks.Peek().Paint.FillColor = color;
            switch (color.ColorSpace.Type)
            {
                // DeviceN colors select their named space with a single tint of 1.
                case ColorSpaceKind.DeviceN:
                    GR.ContentStream.SetFillColorSpace(m_resourceList.GetName(color.ColorSpace));
                    GR.ContentStream.SetFillColor(new double[] { 1d });
                    break;
                case ColorSpaceKind.CalGray:
                case ColorSpaceKind.CalRGB:
                case ColorSpaceKind.Lab:
                case ColorSpaceKind.ICCBased:
                case ColorSpaceKind.CalGray2:
                    GR.ContentStream.SetFillColorSpace(m_resourceList.GetName(color.ColorSpace));
                    GR.ContentStream.SetFillColor(color.Components);
                    break;
                // IccBased colors that were not optimised away are written against the writer's
                // default color space, not their own.
                case ColorSpaceKind.IccBased:
                    GR.ContentStream.SetFillColorSpace(m_resourceList.GetName(GR.defaultColorSpace));
                    GR.ContentStream.SetFillColor(color.Components);
                    break;
                // Shadings and patterns both use the /Pattern space, with the pattern's resource
                // name as operand.
                case ColorSpaceKind.Shading:
                case ColorSpaceKind.Pattern:
                    GR.ContentStream.SetFillColorSpace("/Pattern");
                    GR.ContentStream.SetFillColor(m_resourceList.GetName(color.ColorSpace));
                    break;
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRgb:
                    GR.ContentStream.SetRgbFillColor(color.Components);
                    break;
                case ColorSpaceKind.DeviceCMYK:
                    GR.ContentStream.SetCmykFillColor(color.Components);
                    break;
                case ColorSpaceKind.DeviceGray:
                    GR.ContentStream.SetGrayFillColor(color.Components);
                    break;
                // These kinds write no color operator here.
                case ColorSpaceKind.Separation:
                case ColorSpaceKind.Indexed:
                case ColorSpaceKind.Custom:
                case ColorSpaceKind.Lab2:
                    break;
            }
        }

        /// <summary>
        /// Writes only the stroke state that differs from the cached GraphicsState: color through
        /// SetStrokeColor, then width, cap, join, miter limit and dash. An absent or invisible
        /// stroke changes nothing.
        /// </summary>
        private void ApplyPaint(StrokeOptions stroke)
        {
            if (stroke == null || IsInvisible(stroke.color))
            {
                return;
            }
            SetStrokeColor(stroke.Color);
            if (graphicStacks.Peek().Paint.LineWidth != stroke.Width3)
            {
                graphicStacks.Peek().Paint.LineWidth = stroke.Width3;
                GR.ContentStream.SetLineWidth(stroke.Width);
            }
            if (graphicStacks.Peek().Paint.Dash != stroke.lineCap)
            {
                graphicStacks.Peek().Paint.Dash = stroke.lineCap;
                // Square maps to cap 2 and Round to 1; any other value gives 0. The cap is cached
                // in Paint.Dash.
                switch (stroke.lineCap)
                {
                    case LineCap2.Square:
                        GR.ContentStream.SetLineCap(2);
                        break;
                    case LineCap2.Round:
                        GR.ContentStream.SetLineCap(1);
                        break;
                    default:
                        GR.ContentStream.SetLineCap(0);
                        break;
                }
            }
            if (graphicStacks.Peek().Paint.Pattern != stroke.LineJoin)
            {
                graphicStacks.Peek().Paint.Pattern = stroke.lineJoin;
                // Bevel maps to join 2, Round to 1 and Miter to 0. Any other value writes no
                // operator but is still cached in Paint.Pattern.
                switch (stroke.LineJoin)
                {
                    case LineJoin2.Bevel:
                        GR.ContentStream.SetLineJoin(2);
                        break;
                    case LineJoin2.Round:
                        GR.ContentStream.SetLineJoin(1);
                        break;
                    case LineJoin2.Miter:
                        GR.ContentStream.SetLineJoin(0);
                        break;
                }
            }
            if (graphicStacks.Peek().Paint.MiterLimit != stroke.MiterLimit2)
            {
                graphicStacks.Peek().Paint.MiterLimit = stroke.MiterLimit2;
                GR.ContentStream.SetMiterLimit(stroke.MiterLimit2);
            }
            // The dash style is cached even when DashStyle is null, in which case no dash operator
            // is written.
            if (!graphicStacks.Peek().Paint.Brush.Equals(stroke.DashStyle2))
            {
                graphicStacks.Peek().Paint.Brush = stroke.DashStyle2;
                if (stroke.DashStyle != null)
                {
                    GR.ContentStream.SetDashPattern(stroke.DashStyle2);
                }
            }
        }

        /// <summary>
        /// A null path writes nothing and reports nonzero winding. Otherwise each segment transfers
        /// itself into this writer, and any segment that calls EndPath makes the whole path
        /// even-odd.
        /// </summary>
        private bool PlayPath(IPathSource<double> path)
        {
            if (path == null)
            {
                return false;
            }
            evenOddPath = false;
            foreach (IPathBuilder<double> segment in path.Segments)
            {
                segment.Transfer((IGeometryWriter<double>)this);
            }
            return evenOddPath;
        }

        /// <summary>
        /// Swaps the color space but keeps the components and alpha unchanged.
        /// </summary>
        private ColorValue ToDeviceColor(ColorValue color)
        {
            ColorModel model;
            ColorSpaceKind kind = color.ColorSpace.Type;
            // CalGray becomes DeviceGray, Lab2 becomes DeviceCMYK, and every other kind becomes
            // DeviceRGB. The callers here pass only IccBased colors, so they always get DeviceRGB.
            if (kind == ColorSpaceKind.CalGray)
                model = DeviceGray.Instance;
            else if (kind == ColorSpaceKind.Lab2)
                model = DeviceCMYK.Instance;
            else
                model = DeviceRGB.Instance;
            return new ColorValue(model, color.Components) { Alpha = color.Alpha };
        }

        /// <summary>
        /// The stroke counterpart of the color half of ApplyPaint(fill), using the same conformance
        /// conversion, optimisation and caching. Unlike the fill side, stroke alpha is handled here
        /// rather than in CreateFillState.
        /// </summary>
        private void SetStrokeColor(ColorValue color)
        {
            color = m_conformance.ConvertColor(color);
            if (color.ColorSpace.Type == ColorSpaceKind.IccBased && settings.OptimizePDFSize)
            {
                color = ToDeviceColor(color);
            }
            if (color.Equals(graphicStacks.Peek().Paint.StrokeColor))
            {
                return;
            }
            graphicStacks.Peek().Paint.StrokeColor = color;
            switch (color.ColorSpace.Type)
            {
                case ColorSpaceKind.Shading:
                case ColorSpaceKind.Pattern:
                    GR.ContentStream.SetStrokeColorSpace("/Pattern");
                    GR.ContentStream.SetStrokeColor(m_resourceList.GetName(color.ColorSpace));
                    break;
                case ColorSpaceKind.DeviceN:
                    GR.ContentStream.SetStrokeColorSpace(m_resourceList.GetName(color.ColorSpace));
                    GR.ContentStream.SetStrokeColor(new double[] { 1d });
                    break;
                case ColorSpaceKind.CalGray:
                case ColorSpaceKind.CalRGB:
                case ColorSpaceKind.Lab:
                case ColorSpaceKind.CalGray2:
                    GR.ContentStream.SetStrokeColorSpace(m_resourceList.GetName(color.ColorSpace));
                    GR.ContentStream.SetStrokeColor(color.Components);
                    break;
                case ColorSpaceKind.IccBased:
                    GR.ContentStream.SetStrokeColorSpace(m_resourceList.GetName(GR.defaultColorSpace));
                    GR.ContentStream.SetStrokeColor(color.Components);
                    break;
                case ColorSpaceKind.ICCBased:
                    GR.ContentStream.SetStrokeColorSpace(m_resourceList.GetName(color.ColorSpace));
                    GR.ContentStream.SetStrokeColor(color.Components);
                    break;
                case ColorSpaceKind.DeviceRGB:
                case ColorSpaceKind.CalRgb:
                    GR.ContentStream.SetRgbStrokeColor(color.Components);
                    break;
                case ColorSpaceKind.DeviceCMYK:
                    GR.ContentStream.SetCmykStrokeColor(color.Components);
                    break;
                case ColorSpaceKind.DeviceGray:
                    GR.ContentStream.SetGrayStrokeColor(color.Components);
                    break;
            }
            // A different stroke alpha gets an ExtGState that keeps the current fill alpha and
            // mask. This is reached only when the color differs from the cached stroke color.
            if (color.Alpha != graphicStacks.Peek().Scaling.StrokeAlpha && m_conformance.AllowsTransparency)
            {
                ExtendedGraphicsState state = new ExtendedGraphicsState(graphicStacks.Peek().Scaling.FillAlpha, color.Alpha, graphicStacks.Peek().Scaling.Mask);
                GR.ContentStream.SetGraphicsState(m_resourceList.GetName(state));
                graphicStacks.Peek().Scaling.StrokeAlpha = color.Alpha;
            }
        }

        private bool IsInvisible(ColorValue color)
        {
            // A gradient is invisible only if every non-null stop color and out color is below
            // MinVisibleAlpha. With stops at alpha 0 and 0.5 it is visible, and a gradient with no
            // stops counts as invisible.
            if (color.ColorSpace is GradientColorSpace)
            {
                GradientColorSpace gradient = color.ColorSpace as GradientColorSpace;
                bool invisible = true;
                foreach (ColorStop stop in gradient.Stops)
                {
                    if (stop.Color != null && stop.Color.Alpha >= MinVisibleAlpha)
                        invisible = false;
                    if (stop.Out != null && stop.Out.Alpha >= MinVisibleAlpha)
                        invisible = false;
                }
                return invisible;
            }
            // Plain colors are judged by their own alpha alone.
            return color.Alpha < MinVisibleAlpha;
        }

        /// <summary>
        /// Returns the ExtGState that ApplyPaint(fill) must set, or null when nothing changes.
        /// Uniform alpha becomes a constant fill alpha. A gradient whose stops differ in alpha
        /// becomes a soft mask. No state is returned without transparency support or without a
        /// fill.
        /// </summary>
        private ExtendedGraphicsState CreateFillState(FillOptions fill)
        {
            if (!m_conformance.AllowsTransparency)
                return null;
            if (fill == null)
                return null;
            if (fill.color.ColorSpace is GradientColorSpace)
            {
                GradientColorSpace gradient = fill.color.ColorSpace as GradientColorSpace;
                // The first stop's alpha is the reference. Any stop that differs sets alpha to -1,
                // which marks the gradient as needing a soft mask.
                double alpha = (gradient.Stops[0].Color ?? gradient.Stops[0].Out).Alpha;
                foreach (ColorStop stop in gradient.Stops)
                {
                    if (stop.Color != null && stop.Color.Alpha != alpha)
                        alpha = -1d;
                    if (stop.Out != null && stop.Out.Alpha != alpha)
                        alpha = -1d;
                }
                // Example: stops at alpha 1 and 0.3 give -1 here and build a mask; stops all at
                // 0.6 fall through to the constant-alpha case below.
                if (alpha == -1d)
                {
                    ExtendedGraphicsState state = new ExtendedGraphicsState(graphicStacks.Peek().Scaling.FillAlpha, graphicStacks.Peek().Scaling.StrokeAlpha, null);
                    List<ColorStop> stops = new List<ColorStop>();
                    for (int i = 0; i < gradient.Stops.Count; i++)
                    {
                        // Each stop is copied into a new ColorStop before the rewrite to gray
                        // below.
                        stops.Add(new ColorStop(gradient.Stops[i].Position, gradient.Stops[i].Color, gradient.Stops[i].Out));
                    }
                    // The inverse of the accumulated paint matrix takes the gradient back to the
                    // space where the mask is painted.
                    AffineMatrix transform = graphicStacks.Peek().Paint.Matrix.Invert().Multiply(gradient.Transform);
                    GradientColorSpace maskSpace = new GradientColorSpace(gradient.Start, gradient.End, gradient.Spread, stops, transform);
                    GradientColor maskColor = new GradientColor(maskSpace, fill.color.Alpha);
                    FillOptions maskFill = new FillOptions(maskColor);
                    // Each stop color becomes a DeviceGray value equal to its alpha, so the mask's
                    // luminosity reproduces the varying transparency: alpha 0.3 becomes gray 0.3.
                    foreach (ColorStop stop in ((GradientColorSpace)maskFill.color.ColorSpace).Stops)
                    {
                        if (stop.Out != null)
                            stop.Out = new ColorValue(DeviceGray.Instance, new double[] { stop.Out.Alpha });
                        if (stop.Color != null)
                            stop.Color = new ColorValue(DeviceGray.Instance, new double[] { stop.Color.Alpha });
                    }
                    // The mask covers the first page's bounding box, mapped through the inverse
                    // paint matrix, and is filled with the gray gradient.
                    IQuadrilateral area = graphicStacks.Peek().Paint.Matrix.Invert().Transform((IQuadrilateral)m_output.Pages[0].BBox);
                    BoundingRect bounds = area.BBox;
                    state.Mask = new GraphicsContext(m_output, bounds, new GraphicsStyle(maskFill, (StrokeOptions)null));
                    state.Mask.SetFillColor(maskFill.color);
                    state.Mask.Rect(bounds);
                    state.Mask.FillPath();
                    // Storing the mask in the current state lets later ApplyPaint stroke alpha
                    // states carry it.
                    graphicStacks.Peek().Scaling.Mask = state.Mask;
                    return state;
                }
            }
            // Constant alpha is written only when it differs from the cached fill alpha. Going
            // from 1 to 0.5 gives fill alpha 0.5 with the current stroke alpha and no mask.
            if (fill.color.Alpha != graphicStacks.Peek().Scaling.FillAlpha && m_conformance.AllowsTransparency)
            {
                graphicStacks.Peek().Scaling.FillAlpha = fill.color.Alpha;
                return new ExtendedGraphicsState(fill.color.Alpha, graphicStacks.Peek().Scaling.StrokeAlpha, null);
            }
            return null;
        }

        /// <summary>
        /// Writes the document-level objects in an order WriteCatalog relies on. The page tree
        /// registers /Pages. Destinations and embedded files register /Names, outlines register
        /// /Outlines, and output intents register /OutputIntents. All of this happens before the
        /// catalog reads the objects map.
        /// </summary>
        private void WriteDocumentEnd()
        {
            WritePageTree();
            WriteOptionalContent();
            WriteDestinations();
            WriteOutlines();
            WriteEmbeddedFiles();
            WriteOutputIntents();
            WriteCatalog();
            // The Default and older PDF/X levels also get an info dictionary and then fall into
            // the shared tail. PDF/X-4 and PDF/A skip it. Any other level throws.
            switch (m_conformance.Conformance)
			{
                case PDFConformance.Default:
                case PDFConformance.PDFX_1_2001:
                case PDFConformance.PDFX_1a_2001:
                case PDFConformance.PDFX_1a_2003:
                case PDFConformance.PDFX_3_2002:
                case PDFConformance.PDFX_3_2003:
			        WriteInfo();
                    goto case PDFConformance.PDFX_4;
                case PDFConformance.PDFX_4:
                case PDFConformance.PDFA_1a:
                case PDFConformance.PDFA_1b:
			        WriteEncryption(Encryption);
				    GR.WriteTrailer(new PdfContentWriter.TrailerAction(WriteTrailerEntries));
                    GR.FlushBuffer();
                    // The filters are cleared only after the trailer is flushed.
                    filters.Clear();
				    break;
                default:
			        throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Builds the page tree from all pages. Up to 10 pages sit directly under the root; more
        /// are split into balanced chunks first.
        /// </summary>
        private void WritePageTree()
        {
            object[] pages = new object[m_output.Pages.Count];
            for (int i = 0; i < m_output.Pages.Count; i++)
            {
                pages[i] = m_output.Pages[i];
            }
            if (pages.Length > 10)
            {
                pages = SplitIntoChunks(pages);
            }
            // The root array doubles as the key of the root Pages object, which WriteCatalog reads
            // back from objects.
            objects.Add("/Pages", pages);
            WritePages(pages, null);
        }

		/// <summary>
		/// Groups pages so that no node has more than 10 kids. The group count is n/10 + 1, or n/10
		/// when n is a multiple of 10, and the first n % groups groups get one extra page. Example:
		/// 25 pages give 3 groups of 9, 8 and 8; 30 give 3 groups of 10.
		/// </summary>
		private static object[] SplitIntoChunks(object[] SubPages)
		{
            int pageInKid = SubPages.Length / 10 + 1;
            if (SubPages.Length % 10 == 0) pageInKid--;
			int restLength = SubPages.Length % pageInKid;
			object[][] Pages = new object[pageInKid][];

			int current = 0;
			for (int i = 0; i < pageInKid; ++i)
			{
				int length = SubPages.Length / pageInKid;
				if(i<restLength) length++;
				Pages[i] = new object[length];
				for (int j = 0; j < length; ++j, ++current)
					Pages[i][j] = SubPages[current];
			}

            // Too many groups are grouped again. For 250 pages there are first 25 groups of 10,
            // and these become 3 groups of 9, 8 and 8 groups.
            if (pageInKid > 10) return SplitIntoChunks(Pages);
			else return Pages;
		}

        /// <summary>
        /// Writes the tree depth-first, so every page object and sub-node is written before the
        /// node that lists it. Returns the number of leaf pages below this node.
        /// </summary>
        private int WritePages(object[] kidslist, object parentRef)
        {
            int count = 0;
            for (int i = 0; i < kidslist.Length; ++i)
            {
                if (kidslist[i] is PageView)
                {
                    ++count;
                    // Pages name their containing array as parent, which is the key of the Pages
                    // node written after them.
                    WritePageObject(kidslist[i] as PageView, kidslist);
                }
                else
                {
                    count += WritePages(kidslist[i] as object[], kidslist);
                }
            }
            GR.BeginObject(kidslist);
            GR.BeginDictionary();
            GR.CurrentDictionary.AddRawEntry("/Type", "/Pages");
            if (parentRef != null)
            {
                GR.CurrentDictionary.AddReference("/Parent", parentRef);
            }
            GR.CurrentDictionary.BeginArrayEntry("/Kids");
            for (int i = 0; i < kidslist.Length; ++i)
            {
                GR.CurrentArray.AddReference(kidslist[i]);
            }
            GR.CurrentArray.Close();
            // /Count is the total of leaf pages below this node, not its direct kids: a root over
            // chunks of 9, 8 and 8 pages gets 25.
            GR.CurrentDictionary.AddNumber("/Count", count);
            GR.CurrentDictionary.Close();
            GR.EndObject();
            return count;
        }

		/// <summary>
		/// Writes one page dictionary, then the link annotations found while writing it. MediaBox
		/// and ArtBox are both the page's bounding box.
		/// </summary>
		private void WritePageObject(PageView opage, object parentRef)
        {
			GR.BeginObject(opage);
            GR.BeginDictionary();
            GR.CurrentDictionary.AddRawEntry("/Type", "/Page");
            GR.CurrentDictionary.AddReference("/Parent", parentRef);
            GR.CurrentDictionary.AddRectangle("/MediaBox", opage.BBox);
            GR.CurrentDictionary.AddRectangle("/ArtBox", opage.BBox);
            // Switching m_resourceList to this page's stored list lets the later link and optional
            // content registration land in this page's resources. The lookup throws for a page
            // that SetOptions never wrote.
            m_resourceList = pageResources[opage];
            if (!m_resourceList.IsEmpty())
            {
                GR.CurrentDictionary.AddReference("/Resources", m_resourceList);
            }

			// With transparency allowed, every page gets a transparency group. Its color space is
			// DeviceRGB only for the Default level with OptimizePDFSize; otherwise it is the
			// writer's default space, whose object is written by WriteSrgbSpace when saved.
			if (m_conformance.AllowsTransparency)
			{
				GR.CurrentDictionary.BeginDictionaryEntry("/Group");
				GR.CurrentDictionary.AddRawEntry("/S", "/Transparency");
				if (m_conformance.Conformance == PDFConformance.Default && settings.OptimizePDFSize)
				{
					GR.CurrentDictionary.AddRawEntry("/CS", "/DeviceRGB");
				}
				else
				{
					GR.CurrentDictionary.AddReference("/CS", GR.defaultColorSpace);
					GR.GetIndirect(GR.defaultColorSpace).Saving += new ObjectWriteHandler(ResourceNames.WriteSrgbSpace);
				}
				GR.CurrentDictionary.Close();
			}

            GR.CurrentDictionary.AddReference("/Contents", opage.StateCache);
            // /Annots is written only when the conformance allows compressed streams.
            // WriteLinkAnnotations checks the same condition, so references and objects stay in
            // step.
            if (m_conformance.AllowsCompressedStreams())
            {
                GR.CurrentDictionary.BeginArrayEntry("/Annots");
                // The signature field is attached to the page with index 0 only.
                if (signder != null && signder.HasSignature && opage.PageIndex == 0)
                {
                    signder.DocumentOutput = opage;
                    GR.CurrentArray.AddReference(signder.CreateFieldReference(GR));
                }
                savedLinks.Clear();
                // CollectLinks calls VisitLink for each link, which appends a reference to the
                // open array and saves the link for WriteLinkAnnotations.
                opage.CollectLinks((PageView.ILinkVisitor)this);
                foreach (Link link in opage.Paths)
                    GR.CurrentArray.AddReference(link);
                GR.CurrentArray.Close();
            }

            GR.CurrentDictionary.Close();
			GR.EndObject();
            // Link annotation objects follow the page object so that the references just written
            // resolve.
            WriteLinkAnnotations();
        }

        /// <summary>
        /// Writes the optional content properties and the default configuration dictionary. Nothing
        /// is written without AllowsEncryption or without any groups.
        /// </summary>
        private void WriteOptionalContent()
        {
            if (!m_conformance.AllowsEncryption) return;
            if (m_output.OptionalContent.Groups.Count == 0) return;
            // The key marks the catalog to add /OCProperties; the string "/OCGs" is also this
            // object's key.
            objects.Add("/OCGs", null);
            GR.BeginObject("/OCGs");
            GR.BeginDictionary();
            GR.CurrentDictionary.BeginArrayEntry("/OCGs");
            foreach (ContentGroup o in m_output.OptionalContent.Groups)
            {
                GR.CurrentArray.AddReference(o);
                // Each group is registered in m_resourceList, which at this point is the resource
                // list of the last page WritePageTree wrote.
                m_resourceList.RegisterOptionalContent(o);
            }
            GR.CurrentArray.Close();
            GR.CurrentDictionary.AddReference("/D", m_output.OptionalContent.Default);
            GR.CurrentDictionary.Close();
            GR.EndObject();

            GR.BeginObject(m_output.OptionalContent.Default);
            GR.BeginDictionary();
			ContentConfig defaultconfigdict = m_output.OptionalContent.Default;
			if (!string.IsNullOrEmpty(defaultconfigdict.Name))
			{
				GR.CurrentDictionary.AddString("/Name", defaultconfigdict.Name);
			}
			if (!string.IsNullOrEmpty(defaultconfigdict.Creator))
			{
				GR.CurrentDictionary.AddString("/Creator", defaultconfigdict.Creator);
			}
		    // No default visibility gives /BaseState /Unchanged and false gives /OFF; true writes
		    // nothing, leaving the PDF default of ON.
		    if (defaultconfigdict.defaultVisibility.HasValue)
		    {
			    if (!defaultconfigdict.defaultVisibility.Value)
			    {
				    GR.CurrentDictionary.AddRawEntry("/BaseState", "/OFF");
			    }
		    }
            else
		    {
			    GR.CurrentDictionary.AddRawEntry("/BaseState", "/Unchanged");
		    }

            // Overrides are written as the exceptions to the base state: with the base OFF, the
            // groups set to true go into /ON; with the base ON, the groups set to false go into
            // /OFF. With no default visibility, no overrides are written.
            if (defaultconfigdict.defaultVisibility == false && defaultconfigdict.groupOverrides != null)
			{
				GR.CurrentDictionary.BeginArrayEntry("/ON");
				foreach (KeyValuePair<ContentGroup, bool> pair in defaultconfigdict.groupOverrides)
				{
					if (pair.Value)
					{
						GR.CurrentArray.AddReference(pair.Key);
					}
				}
				GR.CurrentArray.Close();
			}
			if (defaultconfigdict.defaultVisibility == true && defaultconfigdict.groupOverrides != null)
			{
				GR.CurrentDictionary.BeginArrayEntry("/OFF");
				foreach (KeyValuePair<ContentGroup, bool> pair in defaultconfigdict.groupOverrides)
				{
					if (!pair.Value)
					{
						GR.CurrentArray.AddReference(pair.Key);
					}
				}
				GR.CurrentArray.Close();
			}

			if (defaultconfigdict.Locked != null && defaultconfigdict.Locked.Count != 0)
			{
				GR.CurrentDictionary.BeginArrayEntry("/Locked");
				foreach (ContentGroup groupInLocked in defaultconfigdict.Locked)
				{
					GR.CurrentArray.AddReference(groupInLocked);
				}
				GR.CurrentArray.Close();
			}
			// Each radio-button group set becomes a nested array of group references.
			if (defaultconfigdict.GroupSets != null && defaultconfigdict.GroupSets.Count != 0)
			{
				GR.CurrentDictionary.BeginArrayEntry("/RBGroups");
				foreach (GroupSetHolder rbGroup in defaultconfigdict.GroupSets)
				{
					GR.CurrentArray.BeginNestedArray();
					foreach (ContentGroup groupInRbGroup in rbGroup.Groups)
					{
						GR.CurrentArray.AddReference(groupInRbGroup);
					}
					GR.CurrentArray.Close();
				}
				GR.CurrentArray.Close();
			}

			if (defaultconfigdict.ContentItems != null && defaultconfigdict.ContentItems.Count != 0)
			{
				// Each auto-state entry names its event, its groups and a category list.
				GR.CurrentDictionary.BeginArrayEntry("/AS");
				foreach (OptionalContentSelection autoState in defaultconfigdict.ContentItems)
				{
					GR.CurrentArray.BeginDictionary();
					GR.CurrentDictionary.AddRawEntry("/Event", "/" + autoState.Event);
					GR.CurrentDictionary.BeginArrayEntry("/OCGs");
					foreach (ContentGroup groupInAs in autoState.Categories)
					{
						GR.CurrentArray.AddReference(groupInAs);
					}
					GR.CurrentArray.Close();
					GR.CurrentDictionary.BeginArrayEntry("/Category");
					// A category is listed when its bit is NOT set in Filter: Filter = Print |
					// View gives /Export /Language /User /Zoom.
					if ((autoState.Filter & ContentUsage.Export) == 0)
					{
						GR.CurrentArray.AddRaw("/Export");
					}
					if ((autoState.Filter & ContentUsage.Language) == 0)
					{
						GR.CurrentArray.AddRaw("/Language");
					}
					if ((autoState.Filter & ContentUsage.Print) == 0)
					{
						GR.CurrentArray.AddRaw("/Print");
					}
					if ((autoState.Filter & ContentUsage.User) == 0)
					{
						GR.CurrentArray.AddRaw("/User");
					}
					if ((autoState.Filter & ContentUsage.View) == 0)
					{
						GR.CurrentArray.AddRaw("/View");
					}
					if ((autoState.Filter & ContentUsage.Zoom) == 0)
					{
						GR.CurrentArray.AddRaw("/Zoom");
					}
					GR.CurrentArray.Close();
					GR.CurrentDictionary.Close();
				}
				GR.CurrentArray.Close();
			}

			if (defaultconfigdict.Order != null && defaultconfigdict.Order.Children != null)
			{
				// The order tree is written into /Order; DecodeOrder opens the entry itself when
				// no array is open.
				DecodeOrder(defaultconfigdict.Order);
			}

			GR.CurrentDictionary.Close();
            GR.EndObject();
        }

        /// <summary>
        /// Writes one node of the order tree. A node's group reference goes into the open array. A
        /// label or children open a nested array, or the /Order entry when none is open. Example: a
        /// root with no label and children A and B gives /Order [A B]; a child labelled "L" with
        /// child C adds ("L" C).
        /// </summary>
        private void DecodeOrder(ContentOrderNode order)
		{
			if (order.Group != null)
			{
				GR.CurrentArray.AddReference(order.Group);
			}

			if (!string.IsNullOrEmpty(order.Label) || (order.Children != null && order.Children.Count != 0))
			{
				if (GR.CurrentArray != null)
				{
					GR.CurrentArray.BeginNestedArray();
				}
				else
				{
					GR.CurrentDictionary.BeginArrayEntry("/Order");
				}
				if (!string.IsNullOrEmpty(order.Label))
				{
					GR.CurrentArray.AddString(order.Label);
				}
				foreach (ContentOrderNode child in order.Children)
				{
					DecodeOrder(child);
				}
			    GR.CurrentArray.Close();
			}
		}

		/// <summary>
		/// Writes the named destinations as one flat /Names array of name and destination pairs,
		/// and registers /Names for the catalog.
		/// </summary>
		private void WriteDestinations()
        {
            if (m_output.NamedRegistry.NamedDestinations.Count == 0) return;
            if (!objects.ContainsKey("/Names"))
            {
                objects.Add("/Names", null);
            }
            GR.BeginObject("/Dests");
            GR.BeginDictionary();
            GR.CurrentDictionary.BeginArrayEntry("/Names");

            PageView page;
            BoundingRect position;
			foreach (OutlineAnchor des in m_output.NamedRegistry.NamedDestinations)
			{
				// Page destinations save their own target.
				if (des is PDFProcessor.PageDestination)
				{
					GR.CurrentArray.AddString(des.Marker.Name);
                    ((PDFProcessor.PageDestination)des).Target.Save(GR);
				}
				else if (des.Positions.Count > 0)
				{
					// Other destinations go to their topmost position as [page /XYZ null top
					// null], where the nulls keep the viewer's current left and zoom. Destinations
					// with no positions are left out.
					GR.CurrentArray.AddString(des.Marker.Name);
					GR.CurrentArray.BeginNestedArray();
					des.TryGetTopmost(out page, out position);
					GR.CurrentArray.AddReference(page);
					GR.CurrentArray.AddRaw("/XYZ");
					GR.CurrentArray.AddRaw("null");
					GR.CurrentArray.AddNumber(position.Top);
					GR.CurrentArray.AddRaw("null");
					GR.CurrentArray.Close();
				}
			}
            GR.CurrentArray.Close();
            GR.CurrentDictionary.Close();
            GR.EndObject();
        }

        /// <summary>
        /// Writes the outline root with its first and last top-level items, then the item tree.
        /// Nothing is written when bookmarks are off or there are none.
        /// </summary>
        private void WriteOutlines()
        {
            if (!settings.UseBookmarks) return;
            if (m_output.Annotations.Items.Count == 0) return;
			GR.BeginObject("/Outlines");
			GR.BeginDictionary();
			GR.CurrentDictionary.AddRawEntry("/Type", "/Outlines");
			GR.CurrentDictionary.AddReference("/First", m_output.Annotations.Items[0]);
			GR.CurrentDictionary.AddReference("/Last", m_output.Annotations.Items[m_output.Annotations.Items.Count - 1]);
			GR.CurrentDictionary.Close();
            GR.EndObject();
            // Registering the key makes the catalog reference the outlines and open them with
            // /PageMode /UseOutlines.
            objects.Add("/Outlines", "/Outlines");
            WriteOutlineItems(m_output.Annotations, "/Outlines");
        }

        /// <summary>
        /// Writes all siblings of one level, then recurses into each item's children. Parent, Prev
        /// and Next use the neighbouring items as object keys, so every referenced item is written
        /// as an object in some call.
        /// </summary>
        private void WriteOutlineItems(AnnotationCollection kids, object parrent)
        {
            if (kids.Items.Count == 0) return;
            for (int i = 0; i < kids.Items.Count; ++i)
            {
                Bookmark bookmark = kids.Items[i];
                if (bookmark is PDFProcessor.OcGroupNode)
                {
                    PDFProcessor.OcGroupNode node = bookmark as PDFProcessor.OcGroupNode;
                    // Imported group nodes get their parent, previous and next references stored
                    // as direct objects in their own document's dictionary, which is then saved
                    // whole.
                    PDFDict reference = new PDFDict(node.GroupDict.Document) { Content = parrent };
                    node.GroupDict[ParentKey] = (PDFObject)node.GroupDict.Document.RegisterDirect(reference);
                    if (i != 0)
                    {
                        reference = new PDFDict(node.GroupDict.Document) { Content = kids.Items[i - 1] };
                        node.GroupDict[PrevKey] = (PDFObject)node.GroupDict.Document.RegisterDirect(reference);
                    }
                    if (i != kids.Items.Count - 1)
                    {
                        reference = new PDFDict(node.GroupDict.Document) { Content = kids.Items[i + 1] };
                        node.GroupDict[NextKey] = (PDFObject)node.GroupDict.Document.RegisterDirect(reference);
                    }
                    GR.BeginObject(node);
                    node.GroupDict.Save(GR);
                    GR.EndObject();
                }
                else
                {
                    GR.BeginObject(bookmark);
                    GR.BeginDictionary();
                    GR.CurrentDictionary.AddString("/Title", bookmark.Title);
                    // A GotoStatement parent gives a named destination by marker name. Any other
                    // parent is cast to ExternalReference and becomes a URI action; other types
                    // throw InvalidCastException.
                    if (bookmark.Parent is GotoStatement)
                    {
                        GR.CurrentDictionary.AddString("/Dest", ((OutlineAnchor)((GotoStatement)bookmark.Parent).Element).Marker.Name);
                    }
                    else
                    {
                        GR.CurrentDictionary.BeginDictionaryEntry("/A");
                        GR.CurrentDictionary.AddRawEntry("/S", "/URI");
                        GR.CurrentDictionary.AddString("/URI", ((ExternalReference)bookmark.Parent).Path);
                        GR.CurrentDictionary.Close();
                    }
                    GR.CurrentDictionary.AddReference("/Parent", parrent);
                    if (i != 0) GR.CurrentDictionary.AddReference("/Prev", kids.Items[i - 1]);
                    if (i != kids.Items.Count - 1) GR.CurrentDictionary.AddReference("/Next", kids.Items[i + 1]);
                    if (bookmark.Children.Items.Count != 0)
                    {
                        GR.CurrentDictionary.AddReference("/First", kids.Items[i].Children.Items[0]);
                        GR.CurrentDictionary.AddReference("/Last", kids.Items[i].Children.Items[kids.Items[i].Children.Items.Count - 1]);
                        // For an item with 3 children, IsOpen true writes /Count 0 and false
                        // writes /Count 3.
                        GR.CurrentDictionary.AddNumber("/Count", kids.Items[i].IsOpen ? 0 : kids.Items[i].Children.Items.Count);
                    }
                    if (bookmark.Color != null)
                    {
                        GR.CurrentDictionary.BeginArrayEntry("/C");
                        GR.CurrentArray.AddNumbers(kids.Items[i].Color.Components);
                        GR.CurrentArray.Close();
                    }
                    // Italic gives flag 1, Bold 2 and BoldItalic 3; other styles write no /F.
                    switch (bookmark.Style)
                    {
                        case TextStyle.Italic: GR.CurrentDictionary.AddNumber("/F", 1);
                            break;
                        case TextStyle.Bold: GR.CurrentDictionary.AddNumber("/F", 2);
                            break;
                        case TextStyle.BoldItalic: GR.CurrentDictionary.AddNumber("/F", 3);
                            break;
                    }
                    GR.CurrentDictionary.Close();
                    GR.EndObject();
                }
            }
            for (int i = 0; i < kids.Items.Count; ++i)
            {
                WriteOutlineItems(kids.Items[i].Children, kids.Items[i]);
            }
        }

        /// <summary>
        /// Called by the layouter for each flushed run. It updates the text matrix and text state
        /// only where they changed, then writes the glyphs as a Tj string or a TJ array with
        /// position adjustments.
        /// </summary>
        private void DrawText(AffineMatrix matrix, TextLayouter.RunState run)
		{
            SyntheticFont synthetic = run.CurrentFont as SyntheticFont;
            if (synthetic != null)
            {
                matrix = AffineMatrix.Multiply(matrix, synthetic.GetTransform());
                // Synthetic fonts add their transform to the matrix. Extra weight is drawn by
                // stroking the glyph outlines with that line width, in the fill color, using the
                // LineOptions.NoPaint render mode until the run ends.
                if (synthetic.ExtraWeight > 0d)
                {
                    if (graphicStacks.Peek().Paint.LineWidth != synthetic.ExtraWeight)
                    {
                        GR.ContentStream.SetLineWidth(synthetic.ExtraWeight);
                        graphicStacks.Peek().Paint.LineWidth = synthetic.ExtraWeight;
                    }
                    GR.ContentStream.SetTextRenderMode(LineOptions.NoPaint);
                }
                SetStrokeColor(graphicStacks.Peek().Paint.FillColor);
            }

            if (!ReferenceEquals(matrix, textMatrix))
            {
                // A changed linear part needs a full Tm. Otherwise a Td by the offset of
                // inverse(old) × new is enough: moving from a translation of (100, 700) to (100,
                // 686) with an identity linear part writes Td 0 -14.
                if (matrix.M11 != textMatrix.M11 ||
                    matrix.M12 != textMatrix.M12 ||
                    matrix.M21 != textMatrix.M21 ||
                    matrix.M22 != textMatrix.M22)
                     GR.ContentStream.SetTextMatrix(matrix);
                else
                {
                    AffineMatrix min = textMatrix.Invert().Multiply(matrix);
                    GR.ContentStream.MoveTextPosition(min.OffsetX, min.OffsetY);
                }
                textMatrix = matrix;
            }

            GraphicsState state = graphicStacks.Peek();
            // Each state setting is taken from the first entry of its run array and written only
            // on change. Angles[0] × 100 is written as horizontal scaling, so 0.9 becomes 90.
            if (state.Text.Angle != run.Angles[0])
            {
                GR.ContentStream.SetHorizontalScaling(run.Angles[0] * 100d);
                state.Text.Angle = run.Angles[0];
            }
            if (state.Text.CharacterSpacing != run.CharSpacings[0])
            {
                GR.ContentStream.SetCharacterSpacing(run.CharSpacings[0]);
                state.Text.CharacterSpacing = run.CharSpacings[0];
            }
            if (state.Text.HorizontalScale != run.HorizontalScales[0])
            {
                GR.ContentStream.SetTextCharacterSpacing(run.HorizontalScales[0]);
                state.Text.HorizontalScale = run.HorizontalScales[0];
            }
            if (state.Text.WordSpacing != run.WordSpacings[0])
            {
                GR.ContentStream.SetWordSpacing(run.WordSpacings[0]);
                state.Text.WordSpacing = run.WordSpacings[0];
            }

            // Tf is written when either the font's resource name or its size differs from the
            // cache.
            if (state.Text.FontName != m_resourceList.GetName((IFontDescriptor)run.CurrentFont) ||
                state.Text.FontSize != run.FontSizes[0])
            {
                GR.ContentStream.SetFont(m_resourceList.GetName((IFontDescriptor)run.CurrentFont), run.FontSizes[0]);
                state.Text.FontSize = run.FontSizes[0];
                state.Text.FontName = m_resourceList.GetName((IFontDescriptor)run.CurrentFont);
            }

			textMatrix = matrix;

            // Splits the run into segments, each ending right after a glyph with a nonzero advance
            // adjustment. A run with no adjustment becomes one Tj. Otherwise the segments form a
            // TJ array with -advance × 1000 between them. Example: four glyphs with advances [0,
            // 0, 0.5, 0] give [(abc) -500 (d)] TJ. When Advances is shorter than the text, the
            // rest of the run joins the current segment.
            int start = 0;
            int end;
            for (; start < run.PendingText.Length; start = end)
            {
                end = start;
                for (; end < run.PendingText.Length; end++)
                {
                    if (end < run.Advances.Count)
                    {
                        if (run.Advances[end] == 0d)
                        {
                            continue;
                        }
                        end++;
                        break;
                    }
                    end = run.PendingText.Length - 1;
                }
                if (start == 0)
                {
                    if (end == run.PendingText.Length)
                    {
                        WriteRunText(run, start, end);
                        GR.buffer.Append(" Tj\r");
                        break;
                    }
					GR.buffer.Append('[');
                }
                else if (end == run.PendingText.Length)
                {
                    WriteRunText(run, start, end);
                    GR.buffer.Append("] TJ\n");
                    break;
                }

                WriteRunText(run, start, end);
				// The adjustment is written in thousandths of text space and negated, since TJ
				// numbers are subtracted from the glyph displacement; a positive advance widens
				// the gap.
				GR.buffer.Append((int)(-run.Advances[end - 1] * 1000d));
            }

            // The cached render mode is restored after the faux-bold stroking.
            if (synthetic != null && synthetic.ExtraWeight > 0d)
            {
                GR.ContentStream.SetTextRenderMode(graphicStacks.Peek().Text.RenderMode);
            }
        }

        /// <summary>
        /// Writes the glyphs from start up to end as a literal string or a hex string. An empty
        /// range writes nothing.
        /// </summary>
        private void WriteRunText(TextLayouter.RunState text, int start, int end)
        {
            // The first glyph's font decides the encoding for the whole range, and a synthetic
            // font is judged by its parent.
            CidFontKind type = text.Glyphs[0].Font.Kind;
            if (type == CidFontKind.SyntheticFont) type = (text.Glyphs[0].Font as SyntheticFont).Parent.Kind;
            if (end > start)
            {
                bool literal;
                // Type1, CFF and standard fonts use literal strings; TrueType uses them only with
                // UseAnsiEncoding; every other kind uses hex glyph codes.
                switch (type)
                {
                    case CidFontKind.Type1Font:
                    case CidFontKind.CompactFontFormatFont:
                    case CidFontKind.StandardFont:
                        literal = true;
                        break;
                    case CidFontKind.TrueTypeFont:
                        literal = GR.outputSettings.UseAnsiEncoding;
                        break;
                    default:
                        literal = false;
                        break;
                }
				if (literal)
				{
					GR.buffer.Append('(');

					for (int i = start; i < end; ++i)
					{
						char charCode;
						switch (charCode = text.PendingText.Buffer[i])
						{
							// Parentheses and backslashes are escaped with a backslash so they do
							// not end the literal string.
							case '(':
							case ')':
							case '\\':
								GR.buffer.Append('\\');
								break;
						}
						// Characters above 255 are dropped from literal strings, and a no-break
						// space (160) is written as a plain space.
						if (charCode < 256)
						{
							if (charCode == 160)
							{
								charCode = ' ';
							}
							GR.buffer.Append(charCode);
						}
					}

					GR.buffer.Append(')');
				}
				else
				{
					// Each glyph is written as a hex word of its UserTag, or of its glyph index
					// when the tag is -1.
					GR.buffer.Append('<');
					for (int i = start; i < end; ++i)
					{
						GlyphMetrics info = text.Glyphs[i];
						int code = info.UserTag;
						if (code == -1) code = info.GlyphIndex;
						GR.buffer.AppendHexWord(code);
					}
					GR.buffer.Append('>');
				}
            }
        }

        /// <summary>
        /// Writes the embedded files name tree, then a file specification and a stream object for
        /// each file. Files without a stream are left out of both passes. Registers /Names for the
        /// catalog.
        /// </summary>
        private void WriteEmbeddedFiles()
        {
            if (m_output.ExtraState == null || m_output.ExtraState.Items.Count == 0) return;
            if (!objects.ContainsKey("/Names"))
            {
                objects.Add("/Names", null);
            }
            GR.BeginObject("/EmbeddedFiles");
            GR.BeginDictionary();
            GR.CurrentDictionary.BeginArrayEntry("/Names");
            foreach (EmbeddedFile file in m_output.ExtraState.Items)
            {
                if (file.Stream != null)
                {
                    GR.CurrentArray.AddString(file.EmbeddedFiles);
                    GR.CurrentArray.AddReference(file);
                }
            }
            GR.CurrentArray.Close();
            GR.CurrentDictionary.Close();
            GR.EndObject();

            foreach (EmbeddedFile file in m_output.ExtraState.Items)
            {
                Stream data = file.Stream;
                if (data != null)
                {
                    GR.BeginObject(file);
                    GR.BeginDictionary();
                    GR.CurrentDictionary.AddRawEntry("/Type", "/Filespec");
                    GR.CurrentDictionary.AddString("/F", file.EmbeddedFiles);
                    GR.CurrentDictionary.AddString("/Desc", file.Description);
                    GR.CurrentDictionary.BeginDictionaryEntry("/EF");
                    GR.CurrentDictionary.AddReference("/F", file.Stream);
                    GR.CurrentDictionary.Close();
                    GR.CurrentDictionary.Close();
                    GR.EndObject();

                    // The file's stream object is keyed by the stream itself, which the /EF entry
                    // above references.
                    GR.BeginObject(file.Stream);
                    GR.BeginDictionary();
                    GR.CurrentDictionary.BeginDictionaryEntry("/Params");
                    // /Size is written only for seekable streams, since only those report a length
                    // in advance.
                    if (data.CanSeek)
                    {
                        GR.CurrentDictionary.AddNumber("/Size", data.Length);
                    }
                    GR.CurrentDictionary.Close();
                    // As for page content, /Length points to a placeholder object filled with the
                    // written size.
                    object length = new object();
                    GR.CurrentDictionary.AddReference("/Length", length);
                    GR.CurrentDictionary.Close();
                    long size = GR.WriteEmbeddedStream(data, false, true);
                    GR.EndObject();
                    GR.BeginObject(length);
                    GR.AppendNumber(size);
                    GR.EndObject();
                }
            }
        }

        /// <summary>
        /// Default output has no output intent. Every other level registers the key and lets its
        /// conformance object write the intent.
        /// </summary>
        private void WriteOutputIntents()
        {
            if (m_conformance.Conformance == PDFConformance.Default) return;
            objects.Add("/OutputIntents", null);
            m_conformance.Save(GR);
        }

        /// <summary>
        /// Writes the catalog from the keys registered in objects, along with page labels and any
        /// signature form. The metadata and structure tree objects are written after it.
        /// </summary>
        private void WriteCatalog()
        {
            // The objects dictionary is the catalog's object key, which matches the trailer /Root.
            // Signature data is attached before the dictionary opens.
            GR.BeginObject(objects);
            if (signder != null)
            {
                signder.SetSignatureData(GR, objects);
            }
            GR.BeginDictionary();
            GR.CurrentDictionary.AddRawEntry("/Type", "/Catalog");
            GR.CurrentDictionary.AddReference("/Pages", objects["/Pages"]);
            if (m_conformance.MarkInfo)
            {
                GR.CurrentDictionary.BeginDictionaryEntry("/MarkInfo");
                GR.CurrentDictionary.AddBoolean("/Marked", true);
                GR.CurrentDictionary.Close();
            }
            if (objects.ContainsKey("/Outlines"))
            {
                GR.CurrentDictionary.AddReference("/Outlines", objects["/Outlines"]);
                GR.CurrentDictionary.AddRawEntry("/PageMode", "/UseOutlines");
            }
            if (objects.ContainsKey("/OutputIntents"))
            {
                GR.CurrentDictionary.BeginArrayEntry("/OutputIntents");
                GR.CurrentArray.AddReference("/OutputIntents");
                GR.CurrentArray.Close();
            }
            if (objects.ContainsKey("/AcroForm"))
            {
                GR.CurrentDictionary.AddReference("/AcroForm", "/AcroForm");
            }
            // /Names is present when WriteDestinations or WriteEmbeddedFiles registered it. Each
            // sub-entry checks its own source, so only the trees that were written are referenced.
            if (objects.ContainsKey("/Names"))
            {
                GR.CurrentDictionary.BeginDictionaryEntry("/Names");
                if (m_output.NamedRegistry != null && m_output.NamedRegistry.NamedDestinations.Count != 0)
                {
                    GR.CurrentDictionary.AddReference("/Dests", "/Dests");
                }
                if (m_output.ExtraState != null && m_output.ExtraState.Items.Count != 0)
                {
                    GR.CurrentDictionary.AddReference("/EmbeddedFiles", "/EmbeddedFiles");
                }
                GR.CurrentDictionary.Close();
            }
            if (objects.ContainsKey("/OCGs"))
            {
                GR.CurrentDictionary.AddReference("/OCProperties", "/OCGs");
            }
            // Page labels are written for every document; zero pages give an empty /Nums array.
            WritePageLabels();
            if (signder != null && signder.HasSignature)
            {
                signder.WriteAcroForm(GR);
                if (signder.Settings.CertificationLevel == PdfSignature.CertificationType.DocMDP)
                {
                    signder.WritePerms(GR);
                }
            }
            // Metadata is loaded only when AllowsRgbColors() is true, and a null result leaves
            // /Metadata out. The stream itself is written after the catalog object ends.
            MemoryStream metadata = m_conformance.AllowsRgbColors() ? LoadMetadata() : null;
            if (metadata != null)
            {
                GR.CurrentDictionary.AddReference("/Metadata", "/Metadata");
            }
            // PDF/A levels reference a /StructTreeRoot, whose minimal object WriteStructTreeRoot
            // writes after the catalog.
            if (m_conformance.Conformance == PDFConformance.PDFA_1a || m_conformance.Conformance == PDFConformance.PDFA_1b)
            {
                GR.CurrentDictionary.AddReference("/StructTreeRoot", "/StructTreeRoot");
            }
            GR.CurrentDictionary.Close();
            GR.EndObject();
            if (metadata != null)
            {
                WriteMetadata(metadata);
            }
            WriteStructTreeRoot();
        }

        /// <summary>
        /// Builds the /PageLabels number tree as pairs of page index and label dictionary.
        /// Consecutive pages under the same style share one range.
        /// </summary>
        private void WritePageLabels()
        {
            GR.CurrentDictionary.BeginDictionaryEntry("/PageLabels");
            GR.CurrentDictionary.BeginArrayEntry("/Nums");
            Number.NumberStyle previous = null;
            bool previousAccepted = false;
            foreach (PageView page in m_output.Pages)
            {
                // accepted asks the style whether it can format this page index. Plain styles and
                // accepting ones become a /S range.
                bool accepted = page.NumberingStyle.AcceptsValue(page.PageIndex);
                if (page.NumberingStyle.IsPlain || accepted)
                {
                    // A new range starts only when the style differs from the previous range's
                    // style or the accepted flag flips. Three pages sharing one decimal style give
                    // a single entry at index 0.
                    if (previous == null || !previous.Equals(page.NumberingStyle, 0) || accepted != previousAccepted)
                    {
                        GR.CurrentArray.AddNumber(page.PageIndex);
                        GR.CurrentArray.BeginDictionary();
                        if (page.NumberingStyle is Number.DecimalStyle)
                        {
                            GR.CurrentDictionary.AddRawEntry("/S", "/D");
                        }
                        if (page.NumberingStyle is Number.RomanStyle)
                        {
                            GR.CurrentDictionary.AddRawEntry("/S", ((Number.RomanStyle)page.NumberingStyle).IsUppercase ? "/R" : "/r");
                        }
                        if (page.NumberingStyle is Number.RepeatedLetterStyle)
                        {
                            GR.CurrentDictionary.AddRawEntry("/S", ((Number.RepeatedLetterStyle)page.NumberingStyle).IsUppercase ? "/A" : "/a");
                        }
                        if (page.NumberingStyle.Prefix != null)
                        {
                            GR.CurrentDictionary.AddString("/P", page.NumberingStyle.Prefix);
                        }
                        // /St is Offset + PageIndex for the range's first page and is left out
                        // when it equals 1, the default. A range starting at index 4 with Offset 1
                        // gets /St 5.
                        if (page.NumberingStyle.Offset + page.PageIndex != 1)
                        {
                            GR.CurrentDictionary.AddNumber("/St", page.NumberingStyle.Offset + page.PageIndex);
                        }
                        GR.CurrentDictionary.Close();
                        previous = page.NumberingStyle;
                        previousAccepted = accepted;
                    }
                }
                else
                {
                    // Other pages each get their own entry, with the formatted label as prefix and
                    // no /S. Clearing the accepted flag makes the next accepting page open a new
                    // range.
                    previousAccepted = false;
                    GR.CurrentArray.AddNumber(page.PageIndex);
                    GR.CurrentArray.BeginDictionary();
                    GR.CurrentDictionary.AddString("/P", page.NumberingStyle.GetString(page.PageIndex));
                    GR.CurrentDictionary.Close();
                    previous = page.NumberingStyle;
                }
            }
            GR.CurrentArray.Close();
            GR.CurrentDictionary.Close();
        }

        /// <summary>
        /// Loads the XMP template embedded in this assembly for the active conformance and fills
        /// its placeholders with the current time, plus the part and level for PDF/A. The time is
        /// the clock now, not docCreationTime. If no template matches, there is no metadata stream,
        /// and the catalog names none.
        /// </summary>
        private MemoryStream LoadMetadata()
        {
            MemoryStream metadata = null;
            foreach (string name in Assembly.GetExecutingAssembly().GetManifestResourceNames())
            {
                if (name.EndsWith("PDFA_metadata"))
                {
                    // The PDF/A template is used only for PDF/A levels. If several resources
                    // match, the last one read wins, because metadata is overwritten each time.
                    if (m_conformance.Conformance == PDFConformance.PDFA_1a || m_conformance.Conformance == PDFConformance.PDFA_1b)
                    {
                        using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                        {
                            byte[] data = new byte[resource.Length];
                            resource.Read(data, 0, data.Length);
                            string text = Encoding.Default.GetString(data);
                            if (m_conformance.Conformance == PDFConformance.PDFA_1a)
                            {
                                text = string.Format(text, new object[] { PdfContentWriter.FormatIsoDate(DateTime.Now), PdfContentWriter.FormatIsoDate(DateTime.Now), PdfContentWriter.FormatIsoDate(DateTime.Now), "1", "A" });
                            }
                            else if (m_conformance.Conformance == PDFConformance.PDFA_1b)
                            {
                                text = string.Format(text, new object[] { PdfContentWriter.FormatIsoDate(DateTime.Now), PdfContentWriter.FormatIsoDate(DateTime.Now), PdfContentWriter.FormatIsoDate(DateTime.Now), "1", "B" });
                            }
                            metadata = new MemoryStream(Encoding.Default.GetBytes(text));
                        }
                    }
                }
                // The PDF/X template is used only for PDF/X-4, with the literal "name" filling its
                // fourth placeholder.
                if (name.EndsWith("PDFX_metadata") && m_conformance.Conformance == PDFConformance.PDFX_4)
                {
                    using (Stream resource = Assembly.GetExecutingAssembly().GetManifestResourceStream(name))
                    {
                        byte[] data = new byte[resource.Length];
                        resource.Read(data, 0, data.Length);
                        string text = Encoding.Default.GetString(data);
                        if (m_conformance.Conformance == PDFConformance.PDFX_4)
                        {
                            text = string.Format(text, new object[] { PdfContentWriter.FormatIsoDate(DateTime.Now), PdfContentWriter.FormatIsoDate(DateTime.Now), PdfContentWriter.FormatIsoDate(DateTime.Now), "name" });
                        }
                        metadata = new MemoryStream(Encoding.Default.GetBytes(text));
                    }
                }
            }
            return metadata;
        }

        /// <summary>
        /// Writes the XMP packet as a /Metadata stream, with its /Length taken from a placeholder
        /// object as elsewhere.
        /// </summary>
        private void WriteMetadata(MemoryStream metadata)
        {
            if (metadata != null)
            {
                GR.BeginObject("/Metadata");
                GR.BeginDictionary();
                GR.CurrentDictionary.AddRawEntry("/Type", "/Metadata");
                GR.CurrentDictionary.AddRawEntry("/Subtype", "/XML");
                object length = new object();
                GR.CurrentDictionary.AddReference("/Length", length);
                GR.CurrentDictionary.Close();
                long size = GR.WriteEmbeddedStream(metadata, false, true);
                GR.EndObject();
                GR.BeginObject(length);
                GR.AppendNumber(size);
                GR.EndObject();
            }
        }

        /// <summary>
        /// Writes the info dictionary: a producer string with the assembly version, the descriptive
        /// fields, both dates from docCreationTime, a PDF/X version where it applies, and /Trapped
        /// /False. WriteDocumentEnd calls this only for Default and the PDF/X 1, 1a and 3 levels.
        /// </summary>
        private void WriteInfo()
        {
            GR.BeginObject("/Info");
            GR.BeginDictionary();
            string version = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            GR.CurrentDictionary.AddString("/Producer", "Dalronia XML2PDF " + version);
            // Output metadata takes precedence over the Word settings, and each of its fields is
            // written only when it is not null.
            if (m_output.Metadata != null)
            {
                if (m_output.Metadata.Title != null)
                {
                    GR.CurrentDictionary.AddString("/Title", m_output.Metadata.Title);
                }
                if (m_output.Metadata.Author != null)
                {
                    GR.CurrentDictionary.AddString("/Author", m_output.Metadata.Author);
                }
                if (m_output.Metadata.Subject != null)
                {
                    GR.CurrentDictionary.AddString("/Subject", m_output.Metadata.Subject);
                }
                if (m_output.Metadata.Keywords != null)
                {
                    GR.CurrentDictionary.AddString("/Keywords", m_output.Metadata.Keywords);
                }
            }
            else
            {
                // Without output metadata, the Word metadata settings supply all four fields, but
                // only when UseDocumentMetadata is set.
                WordMetadataSettings wordMetadata = m_output.Configuration[SettingsSection.WordMetadataSettings] as WordMetadataSettings;
                if (wordMetadata != null && wordMetadata.UseDocumentMetadata)
                {
                    GR.CurrentDictionary.AddString("/Title", wordMetadata.TitleMetadata);
                    GR.CurrentDictionary.AddString("/Author", wordMetadata.AuthorMetadata);
                    GR.CurrentDictionary.AddString("/Subject", wordMetadata.SubjectMetadata);
                    GR.CurrentDictionary.AddString("/Keywords", wordMetadata.KeywordsMetadata);
                }
            }
            GR.CurrentDictionary.AddDate("/ModDate", docCreationTime);
            GR.CurrentDictionary.AddDate("/CreationDate", docCreationTime);
            // Every level other than Default and the PDF/A ones adds /GTS_PDFXVersion from the
            // conformance object.
            switch (m_conformance.Conformance)
            {
                case PDFConformance.Default:
                case PDFConformance.PDFA_1a:
                case PDFConformance.PDFA_1b:
                    break;
                default:
                    GR.CurrentDictionary.AddString("/GTS_PDFXVersion", m_conformance.Version);
                    break;
            }
            GR.CurrentDictionary.AddRawEntry("/Trapped", "/False");
            GR.CurrentDictionary.Close();
            GR.EndObject();
        }

        /// <summary>
        /// Writes the standard security handler dictionary with V 2, R 3 and a 128-bit key, the
        /// owner and user values from PdfEncryption, and the permission flags. Without encryption
        /// nothing is written.
        /// </summary>
        private void WriteEncryption(PdfEncryption encryption)
        {
            if (encryption == null) return;
            GR.BeginObject(encryption);
            GR.BeginDictionary();
            GR.CurrentDictionary.AddRawEntry("/Filter", "/Standard");
            GR.CurrentDictionary.AddNumber("/V", 2);
            GR.CurrentDictionary.AddNumber("/Length", 128);
            GR.CurrentDictionary.AddNumber("/R", 3);
            GR.CurrentDictionary.AddHexString("/O", encryption.OwnerValue, false);
            GR.CurrentDictionary.AddHexString("/U", encryption.UserValue, false);
            // /P is a signed 32-bit value in PDF, so the unsigned flags are reinterpreted:
            // 0xFFFFF0C0 becomes -3904.
            GR.CurrentDictionary.AddNumber("/P", (int)encryption.Flags);
            GR.CurrentDictionary.Close();
            GR.EndObject();
        }

        private void WriteTrailerEntries(PdfContentWriter writer)
        {
            // /Size is one more than the indirect object count, covering the free object 0 at the
            // start of the cross-reference table: 40 objects give /Size 41.
            writer.CurrentDictionary.AddNumber("/Size", writer.IndirectObjects.Count + 1);
            writer.CurrentDictionary.AddReference("/Root", objects);
            if (Encryption != null)
            {
                writer.CurrentDictionary.AddReference("/Encrypt", Encryption);
            }
            // /Info is referenced only at the levels for which WriteDocumentEnd wrote it. Every
            // accepted level gets /ID, with the same identifier in both slots.
            switch (m_conformance.Conformance)
            {
                case PDFConformance.Default:
                case PDFConformance.PDFX_1_2001:
                case PDFConformance.PDFX_1a_2001:
                case PDFConformance.PDFX_1a_2003:
                case PDFConformance.PDFX_3_2002:
                case PDFConformance.PDFX_3_2003:
                    writer.CurrentDictionary.AddReference("/Info", "/Info");
                    goto case PDFConformance.PDFX_4;
                case PDFConformance.PDFX_4:
                case PDFConformance.PDFA_1a:
                case PDFConformance.PDFA_1b:
                    writer.CurrentDictionary.BeginArrayEntry("/ID");
                    writer.CurrentArray.AddHexString(documentIdentifier);
                    writer.CurrentArray.AddHexString(documentIdentifier);
                    writer.CurrentArray.Close();
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// PDF/A levels get an empty structure tree root to match the catalog reference; other
        /// levels get none.
        /// </summary>
        private void WriteStructTreeRoot()
        {
            if (m_conformance.Conformance != PDFConformance.PDFA_1a && m_conformance.Conformance != PDFConformance.PDFA_1b) return;
            GR.BeginObject("/StructTreeRoot");
            GR.BeginDictionary();
            GR.CurrentDictionary.AddRawEntry("/Type", "/StructTreeRoot");
            GR.CurrentDictionary.Close();
            GR.EndObject();
        }

        /// <summary>
        /// Walks the active graphics of each layer of the page, so character entries receive subset
        /// codes before the page's text is laid out.
        /// </summary>
        private void VisitFonts(PageView page)
        {
            foreach (PathRecorder layer in page.StateCache)
            {
                VisitFonts((GraphicsElement)layer.activeState);
            }
        }

        /// <summary>
        /// Recurses into groups and into the graphics of forms. Text elements go on to the code
        /// loop, and every other kind is ignored.
        /// </summary>
        private void VisitFonts(GraphicsElement graphics)
        {
            switch (graphics.Kind)
            {
                case GraphicsKind.Group:
                    foreach (GraphicsElement element in ((GraphicsGroup)graphics).Children)
                    {
                        VisitFonts(element);
                    }
                    return;
                case GraphicsKind.Form:
                    VisitFonts((GraphicsElement)((FormGraphic)graphics).Form.activeState);
                    return;
                case GraphicsKind.Text:
                    break;
                default:
                    return;
            }
            TextGraphic textElement = (TextGraphic)graphics;
            TextData text = textElement.Text.Start.Owner;
            int start = textElement.Text.Start.Index;
            int end = textElement.Text.End.Index;
            // The index advances before each read, so the entry at Start is skipped and the one at
            // End is read. With contiguous entries, start 3 and end 6 visit 4, 5 and 6; equal
            // start and end visit nothing.
            for (int i = start; i != end; )
            {
                i = text.Entries.NextIndex(i);
                TextData.CharEntry ci = text.Entries.Items[i];
                // A code is assigned only when subsetting is on, the entry has a font, its UserTag
                // is still -1 and the font is embeddable. An entry is mapped once, and later
                // visits keep its code.
                if (settings.ShouldSubsetFonts && ci.Font != null && ci.Font.UserTag == -1 && ci.Font.Font.IsEmbeddable)
                {
                    ci.Font.UserTag = ci.Font.font.MapCode(ci.Font.glyphIndex);
                }
            }
        }

        /// <summary>
        /// Writes one link annotation object per link collected from the page just written, keyed
        /// by the same objects VisitLink placed in the page's /Annots array. It uses the same
        /// AllowsCompressedStreams condition as that array.
        /// </summary>
        private void WriteLinkAnnotations()
        {
            if (!m_conformance.AllowsCompressedStreams()) return;
            foreach (KeyValuePair<Link, AffineMatrix> pair in savedLinks)
            {
                Link link = pair.Key;
                GR.BeginObject(link);
                GR.BeginDictionary();
                GR.CurrentDictionary.AddRawEntry("/Type", "/Annot");
                GR.CurrentDictionary.AddRawEntry("/Subtype", "/Link");
                IQuadrilateral quad = link.Position;
                // A non-identity matrix captured during collection maps the link's quadrilateral
                // into page space. /Rect is its bounding box, and /QuadPoints keeps the four
                // corners.
                if (!AffineMatrix.IsNullOrIdentity(pair.Value))
                {
                    quad = pair.Value.Transform(quad);
                }
                GR.CurrentDictionary.AddRectangle("/Rect", quad.BBox);
                // /F 4 is the annotation Print flag.
                GR.CurrentDictionary.AddNumber("/F", 4);
                GR.CurrentDictionary.AddNumberArray("/QuadPoints", new double[] { quad.X0, quad.Y0, quad.X1, quad.Y1, quad.X2, quad.Y2, quad.X3, quad.Y3 });
                if (link.Parent != null)
                {
                    if (link.Parent is GotoStatement)
                    {
                        GotoStatement target = (GotoStatement)link.Parent;
                        if (target.Element is OutlineAnchor)
                        {
                            GR.CurrentDictionary.AddString("/Dest", ((OutlineAnchor)target.Element).Marker.Name);
                        }
                        else
                        {
                            // Targets that are not outline anchors must be explicit Destination
                            // objects; anything else throws. The fit mode chooses the destination
                            // type and its operands: FitR writes left, bottom, right and top,
                            // while XYZ writes left, top and zoom.
                            Destination destination = target.Element as Destination;
                            GR.CurrentDictionary.BeginArrayEntry("/Dest");
                            if (destination == null)
                            {
                                throw new InvalidOperationException("Invaild explicit destination");
                            }
                            GR.CurrentArray.AddReference(destination.Page);
                            switch (destination.PageMode)
                            {
                                case Destination.FitMode.Fit:
                                    GR.CurrentArray.AddRaw("/Fit");
                                    break;
                                case Destination.FitMode.FitB:
                                    GR.CurrentArray.AddRaw("/FitB");
                                    break;
                                case Destination.FitMode.FitBH:
                                    GR.CurrentArray.AddRaw("/FitBH");
                                    GR.CurrentArray.AddNumber(destination.Top);
                                    break;
                                case Destination.FitMode.FitBV:
                                    GR.CurrentArray.AddRaw("/FitBV");
                                    GR.CurrentArray.AddNumber(destination.Left);
                                    break;
                                case Destination.FitMode.FitH:
                                    GR.CurrentArray.AddRaw("/FitH");
                                    GR.CurrentArray.AddNumber(destination.Top);
                                    break;
                                case Destination.FitMode.FitR:
                                    GR.CurrentArray.AddRaw("/FitR");
                                    GR.CurrentArray.AddNumber(destination.Left);
                                    GR.CurrentArray.AddNumber(destination.Bottom);
                                    GR.CurrentArray.AddNumber(destination.Right);
                                    GR.CurrentArray.AddNumber(destination.Top);
                                    break;
                                case Destination.FitMode.FitV:
                                    GR.CurrentArray.AddRaw("/FitV");
                                    GR.CurrentArray.AddNumber(destination.Left);
                                    break;
                                case Destination.FitMode.XYZ:
                                    GR.CurrentArray.AddRaw("/XYZ");
                                    GR.CurrentArray.AddNumber(destination.Left);
                                    GR.CurrentArray.AddNumber(destination.Top);
                                    GR.CurrentArray.AddNumber(destination.Zoom);
                                    break;
                            }
                            GR.CurrentArray.Close();
                        }
                    }
                    else
                    {
                        GR.CurrentDictionary.BeginDictionaryEntry("/A");
                        GR.CurrentDictionary.AddRawEntry("/S", "/URI");
                        GR.CurrentDictionary.AddString("/URI", ((ExternalReference)link.Parent).Path);
                        GR.CurrentDictionary.Close();
                    }
                }
                if (link.OptionalContent != null)
                {
                    GR.CurrentDictionary.AddReference("/OC", link.OptionalContent);
                    // The link's optional content group is also registered in the resource list of
                    // the page being written.
                    m_resourceList.RegisterOptionalContent(link.OptionalContent);
                }
                // A border of three zeros draws no border around the link area.
                GR.CurrentDictionary.AddNumberArray("/Border", new double[3]);
                GR.CurrentDictionary.Close();
                GR.EndObject();
            }
        }

        /// <summary>
        /// Writes one layer as a content stream against a caller-supplied resource list. The list
        /// replaces m_resourceList for the duration, and the previous one is restored afterwards.
        /// Length is measured as in the page-level overload, counting filtered bytes and excluding
        /// the trailing carriage return.
        /// </summary>
        internal long WriteContent(PathRecorder layer, ResourceNames resources)
        {
            ResourceNames previous = m_resourceList;
            m_resourceList = resources;
            GR.OpenContentStream();
            long start = outputStream.Position + GR.buffer.Length;
            GR.ApplyFilters(false);
            WriteLayer(layer);
            GR.RemoveFilters();
            int length = (int)(outputStream.Position + GR.buffer.Length - start);
            GR.buffer.Append('\r');
            GR.CloseContentStream();
            m_resourceList = previous;
            return length;
        }

        /// <summary>
        /// Does the same resource swap for a whole layer collection, delegating to the page-level
        /// WriteContent.
        /// </summary>
        internal long WriteContent(LayerCollection layers, ResourceNames resources)
        {
            ResourceNames previous = m_resourceList;
            m_resourceList = resources;
            long length = WriteContent((IEnumerable<PathRecorder>)layers);
            m_resourceList = previous;
            return length;
        }

        /// <summary>
        /// Adds the IPdfFilter for each name from GetStreamFilters to GR.filters, using the
        /// "default" entry for names with no registered filter. Before WriteStream registers
        /// /FlateDecode the map is empty, so nothing is added.
        /// </summary>
        internal void ApplyStreamFilters(PdfSourceKind kind)
        {
            if (filters.Count == 0) return;
            foreach (string name in GetStreamFilters(kind, null))
            {
                if (filters.ContainsKey(name))
                    GR.filters.Add(filters[name]);
                else
                    GR.filters.Add(filters["default"]);
            }
        }

        /// <summary>
        /// Reports false in every case.
        /// </summary>
        public bool IsComplete
        {
            get { return false; }
        }

        /// <summary>
        /// PageView.CollectLinks calls this while WritePageObject has the /Annots array open, so
        /// the reference lands in that array. The link and its matrix are kept for
        /// WriteLinkAnnotations.
        /// </summary>
        public void VisitLink(Link link, AffineMatrix matrix)
        {
            savedLinks.Add(new KeyValuePair<Link, AffineMatrix>(link, matrix));
            GR.CurrentArray.AddReference(link);
        }

        /// <summary>
        /// Builds a subset tag of six uppercase letters followed by '+'. The seed is the creation
        /// time ticks plus the character codes of the current font name, so one font in one
        /// document always gets the same tag. Fonts with different names usually get different
        /// tags.
        /// </summary>
        string IFontInfo.GetFontName()
        {
            long seed = docCreationTime.Ticks;
            if (currentFont != null)
            {
                string fontName = currentFont.FontName;
                for (int i = 0; i < fontName.Length; i++)
                {
                    seed += fontName[i];
                }
            }
            // The long seed is truncated to its low 32 bits before seeding Random.
            Random random = new Random((int)seed);
            string prefix = "";
            for (int i = 0; i < 6; i++)
            {
                // 65 plus a value from 0 to 25 gives the letters 'A' through 'Z'.
                prefix = prefix + (char)(65 + random.Next(26));
            }
            prefix = prefix + '+';
            return prefix;
        }

        /// <summary>
        /// The same creation time that feeds the info dates and the document identifier.
        /// </summary>
        DateTime IFontInfo.CreationTime
        {
            get { return docCreationTime; }
        }
    }
}

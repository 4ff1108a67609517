/*
 * Gives each package part media type an integer code and keeps two static hash tables, one to turn
 * a code into its ContentType and one to turn a media type string into it. The static constructor
 * registers the known types through Add, which writes both tables. When a code or a string is
 * registered twice, the later registration wins in that table. Create looks a string up and
 * registers any unknown one under a fresh code from 1000 upward, and the implicit conversions let
 * codes and ContentType values be used interchangeably. Equality and hashing use the code alone,
 * so different media types that share a code compare equal.
 */
using System;
using System.Collections;

namespace Dalronia.Packaging
{
    internal struct ContentType
    {
        #region Тип
        /// <summary>
        /// Codes below 100 are generic package and media types. The WordprocessingML codes start at
        /// 101, SpreadsheetML at 201 and PresentationML at 301, as registered in the static
        /// constructor.
        /// </summary>
        public const int Unknown = 0;
	public const int Text = 1;		
        public const int RTF = 2;
        public const int HTML = 3;
        public const int XML = 4;
        public const int Theme = 5;
        public const int ThemeOverride = 6;
        public const int DigitalSignatureOrigin = 7;
        public const int DigitalSignature = 8;
        public const int OleObject = 9;
        public const int Package = 10;
        public const int CoreProperties = 11;
        public const int CustomProperties = 12;
        public const int ExtendedProperties = 13;
        public const int FontData = 14;
        public const int TrueTypeFont = 15;
        public const int VmlDrawing = 16;
        public const int Relationships = 17;
        public const int DigitalSignatureCertificate = 18;
        public const int PackageCoreProperties = 19;
        public const int Jpeg = 20;
        public const int Bmp = 21;
        public const int Png = 22;
        public const int Emf = 23;
        public const int Tiff = 24;
        public const int Gif = 25;
        public const int Wmf = 26;
        public const int XHTML = 27;
        /// <summary>
        /// Has the same code as Text, so PlainText and Text are interchangeable.
        /// </summary>
        public const int PlainText = 1;
        /// <summary>WordprocessingML parts, under the codes the type table below gives them.</summary>
        public const int Comments = 101;
        public const int Settings = 102;
        public const int Endnotes = 103;
        public const int FontTable = 104;
        public const int Footer = 105;
        public const int Footnotes = 106;
        public const int Header = 108;
        public const int Numbering = 111;
        public const int Styles = 112;
        public const int WebSettings = 113;
        public const int Document = 115;
        /// <summary>The PresentationML main part, under the code the type table gives it.</summary>
        public const int Presentation = 301;
        public const int PresentationProperties = 306;
        /// <summary>
        /// The parts the Word formatter reads, under the names it reads them by: the package's
        /// core, extended and custom properties, and the main document's styles, numbering,
        /// endnotes, footnotes and settings.
        /// </summary>
        public const int DocumentPageBorder = PackageCoreProperties;
        public const int DocumentAlgorithmic = PackageCoreProperties;
        public const int DocumentCondition = ExtendedProperties;
        public const int DocumentBackground = CustomProperties;
        /// <summary>
        /// These aliases carry no codes of their own; each equals the constant it names. For
        /// example, DocumentFonts is 112 and compares equal to Styles.
        /// </summary>
        public const int DocumentFonts = Styles;
        public const int DocumentMetadata = Numbering;
        public const int DocumentOutlines = Endnotes;
        public const int DocumentEmbeddedFiles = Footnotes;
        public const int DocumentSegment = Settings;
        #endregion

        /// <summary>
        /// Holds the media type string. It is null for default(ContentType), which otherwise has
        /// code 0, like Unknown.
        /// </summary>
        private string mediaType;
        private int code;
        /// <summary>
        /// byUri maps a media type string to its ContentType, and byCode maps a code to its
        /// ContentType. Both hold boxed structs.
        /// </summary>
        private static Hashtable byUri;
        private static Hashtable byCode;

        #region Constructor

        private ContentType(String uri, int id)
        {
            mediaType = uri;
            code = id;
        }

		/// <summary>
		/// Stores the same value under both keys, overwriting any entry already there. Create calls
		/// this only while holding the byUri lock.
		/// </summary>
		private static ContentType Add(int id, String uri)
		{
			ContentType ct = new ContentType(uri, id);
			byCode[id] = byUri[uri] = ct;
			return ct;
		}

        static ContentType()
        {
            byUri = new Hashtable();
            byCode = new Hashtable();

            // Unknown must be registered, because the implicit conversion from int falls back to
            // byCode[Unknown].
            Add(Unknown, "");
		Add(Text, "application/txt");
		Add(RTF, "application/rtf");
		// Two strings share code 27. byUri knows both, while byCode keeps the later text/html
		// entry, so converting 27 back yields text/html as its media type.
		Add(XHTML, "application/xhtml+xml");
		Add(XHTML, "text/html");
		Add(HTML, "application/html");
            Add(XML, "application/xml");
            Add(Theme, "application/vnd.openxmlformats-officedocument.theme+xml");
            Add(ThemeOverride, "application/vnd.openxmlformats-officedocument.themeOverride+xml");
            Add(DigitalSignatureOrigin, "application/vnd.openxmlformats-package.digital-signature-origin");
            Add(DigitalSignature, "application/vnd.openxmlformats-package.digital-signature-xmlsignature+xml");
            Add(OleObject, "application/vnd.openxmlformats-officedocument.oleObject");
            Add(Package, "application/vnd.openxmlformats-officedocument.package");
            Add(CoreProperties, "application/vnd.openxmlformats-package.core-properties+xml");
            Add(CustomProperties, "application/vnd.openxmlformats-officedocument.custom-properties+xml");
            Add(ExtendedProperties, "application/vnd.openxmlformats-officedocument.extended-properties+xml");
            Add(FontData, "application/x-fontdata");
            Add(TrueTypeFont, "application/x-font-ttf");
            Add(VmlDrawing, "application/vnd.openxmlformats-officedocument.vmlDrawing");
		Add(Relationships, "application/vnd.openxmlformats-package.relationships+xml");
            Add(DigitalSignatureCertificate, "application/vnd.openxmlformats-package.digital-signaturecertificate");
            // This uses the same string as CoreProperties, so byUri now maps that string to code
            // 19, while code 11 still maps back to the string in byCode.
            Add(PackageCoreProperties, "application/vnd.openxmlformats-package.core-properties+xml");
            Add(Jpeg, "image/jpeg");
            Add(Bmp, "image/bmp");
            Add(Png, "image/png");
            Add(Emf, "image/x-emf");
            // image/emf overwrites image/x-emf in byCode, so code 23 converts to image/emf. Both
            // strings still find code 23.
            Add(Emf, "image/emf");
            Add(Tiff, "image/tiff");
            Add(Gif, "image/gif");
            Add(Wmf, "image/x-wmf");
            // From here on, the codes are numeric literals. They match the named constants above
            // and in the nested classes; for example, 111 is Numbering and WordNumbering.
            Add(101, "application/vnd.openxmlformats-officedocument.wordprocessingml.comments+xml");
            Add(102, "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml");
            Add(103, "application/vnd.openxmlformats-officedocument.wordprocessingml.endnotes+xml");
            Add(104, "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml");
            Add(105, "application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml");
            Add(106, "application/vnd.openxmlformats-officedocument.wordprocessingml.footnotes+xml");
            Add(107, "application/vnd.openxmlformats-officedocument.wordprocessingml.document.glossary+xml");
            Add(108, "application/vnd.openxmlformats-officedocument.wordprocessingml.header+xml");
            Add(109, "application/vnd.openxmlformats-officedocument.wordprocessingml.main+xml");
            Add(115, "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
            Add(110, "application/vnd.openxmlformats-officedocument.wordprocessingml.template.main+xml");
            Add(111, "application/vnd.openxmlformats-officedocument.wordprocessingml.numbering+xml");
            Add(113, "application/vnd.openxmlformats-officedocument.wordprocessingml.webSettings+xml");
            Add(112, "application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml");
            Add(114, "application/vnd.openxmlformats-officedocument.wordprocessingml.printerSettings");
            Add(116, "application/vnd.openxmlformats-officedocument.obfuscatedFont");
            Add(201, "application/vnd.openxmlformats-officedocument.spreadsheetml.comments+xml");
            Add(209, "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml");
            Add(215, "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml");
            Add(217, "application/vnd.openxmlformats-officedocument.spreadsheetml.sharedStrings+xml");
            Add(212, "application/vnd.openxmlformats-officedocument.spreadsheetml.styles+xml");
            Add(214, "application/vnd.openxmlformats-officedocument.spreadsheetml.printerSettings");
            Add(301, "application/vnd.openxmlformats-officedocument.presentationml.presentation.main+xml");
            Add(302, "application/vnd.openxmlformats-officedocument.presentationml.slide+xml");
            Add(303, "application/vnd.openxmlformats-officedocument.presentationml.slideMaster+xml");
            Add(304, "application/vnd.openxmlformats-officedocument.presentationml.viewProps+xml");
            Add(305, "application/vnd.openxmlformats-officedocument.presentationml.slideLayout+xml");
            Add(306, "application/vnd.openxmlformats-officedocument.presentationml.presProps+xml");
        }

	

		    /// <summary>
		    /// Returns the registered ContentType for name, or registers the name under 1000 plus
		    /// the current number of known strings. Example: with N strings known, a new name gets
		    /// 1000 + N, the count becomes N + 1, and the next new name gets 1000 + N + 1. Lookup
		    /// and registration share one lock on byUri, so concurrent Create calls register a
		    /// given new name once. A null name throws from the Hashtable lookup.
		    /// </summary>
		    public static ContentType Create(string name)
		    {
			    object existing;
			    ContentType result;
			    lock (byUri)
			    {
				    existing = byUri[name];
				    if (existing != null)
				    {
					    result = (ContentType)existing;
				    }
				    else
				    {
					    result = Add(1000 + byUri.Count, name);
				    }
			    }
			    return result;
		    }

        #endregion


        public int Id
        {
            get { return code; }
        }

        public String MediaType
        {
            get { return mediaType; }
        }


        public override Boolean Equals(Object other)
        {
            if (null == other) return false;

            // Accepts either a ContentType or a boxed int and compares codes only, so the x-emf
            // and emf entries are equal. Any other object, or null, is unequal.
            if (other is ContentType) return code == ((ContentType)other).code;
            if (other is Int32) return code == (int)other;
            return false;
        }

        public override int GetHashCode()
        {
            // Returning the code keeps the hash consistent with Equals.
            return code;
        }

        public override string ToString()
        {
            // For default(ContentType), this returns null.
            return mediaType;
        }

        /// <summary>
        /// Constants that repeat the WordprocessingML codes of the type table. The private
        /// constructor keeps the class from being instantiated.
        /// </summary>
        public sealed class WordprocessingContentTypes
        {
            #region WPML
            public const int WordComments = 101;
            public const int WordSettings = 102;
            public const int WordEndnotes = 103;
            public const int WordFontTable = 104;
            public const int WordFooter = 105;
            public const int WordFootnotes = 106;
            public const int WordGlossary = 107;
            public const int WordHeader = 108;
            public const int WordMain = 109;
            public const int WordDocumentMain = 115;
            public const int WordTemplateMain = 110;
            public const int WordNumbering = 111;
            public const int WordStyles = 112;
            public const int WordWebSettings = 113;
            public const int PrinterSettings = 114;
            public const int WordObfuscatedFont = 116;
            #endregion
            private WordprocessingContentTypes() { }
        }

        /// <summary>
        /// Constants for the SpreadsheetML codes registered in the static constructor.
        /// </summary>
        public sealed class SpreadsheetContentTypes
        {
            #region SPML
            public const int SpreadsheetComments = 201;
            public const int SpreadsheetWorksheet = 209;
            public const int SpreadsheetSheetMain = 215;
            public const int SpreadsheetSharedStrings = 217;
            public const int SpreadsheetStyles = 212;
            public const int PrinterSettings = 214;
            #endregion
            private SpreadsheetContentTypes() { }
        }

        /// <summary>
        /// Constants for PresentationML codes 301 to 305. Code 306, PresentationProperties, has no
        /// entry here.
        /// </summary>
        public sealed class PresentationContentTypes
        {
            #region PPML
            public const int PresentationMain = 301;
            public const int PresentationSlide = 302;
            public const int PresentationSlideMaster = 303;
            public const int PresentationViewProps = 304;
            public const int PresentationSlideLayout = 305;
        #endregion
    }

        // Implicit conversions
        #region Implicit conversions. Неявные преобразования

        /// <summary>
        /// Unbox a ContentType
        /// </summary>
        /// <param name="value">The ContentType object to unbox</param>
        /// <returns>The int value of the input ContentType</returns>
        public static implicit operator int(ContentType value)
        {
            // Lets a ContentType be used wherever an int code is expected.
            return value.code;
        }

        /// <summary>
        /// Box an int into a ContentType
        /// </summary>
        /// <param name="value">The int to box</param>
        /// <returns>The ContentType corresponding to the input value</returns>
        public static implicit operator ContentType(int value)
        {
            // A code that was never registered, including one above 1000 that Create has not yet
            // issued, converts to the Unknown entry instead of throwing.
            return (ContentType)byCode[byCode.ContainsKey(value) ? value : Unknown];
        }

        #endregion

        #region Operators

        public static bool operator ==(ContentType left, ContentType right)
        {
            // Compares codes only, matching Equals, so media type strings are ignored.
            return left.code == right.code;
        }

        public static bool operator !=(ContentType left, ContentType right)
        {
            return left.code != right.code;
        }



        #endregion

    }
}

/*
 * Collects the PDF name keys and name values the library reads and writes, each as a constant
 * string that already carries its leading slash. PDFName writes its tag name unchanged, and
 * PDFStream compares AsName() against FlateDecode in a switch. So these constants only match name
 * text in this slash-prefixed, case-sensitive form. Several constants differ only in letter case,
 * and one value appears under two member names.
 */
namespace Dalronia.PDF
{
    /// <summary>
    /// List with valid items
    /// </summary>
    internal class PdfKeys
    {
        /// <summary>
        /// Lower-case /a is a separate key from /A. PDF names compare case-sensitively, so the two
        /// must never be merged when looking up dictionary entries.
        /// </summary>
        public const string Action = "/A";
        public const string ActionShort = "/a";
        public const string AdditionalActions = "/AA";
        public const string AcroForm = "/AcroForm";
        public const string AIS = "/AIS";
        public const string AllOn = "/AllOn";
        public const string AllOff = "/AllOff";
        public const string Alpha = "/Alpha";
        public const string Alternate = "/Alternate";
        public const string AnnotationName = "/AN";
        public const string AnyOn = "/AnyOn";
        public const string AnyOff = "/AnyOff";
        public const string Annot = "/Annot";
        public const string Annots = "/Annots";
        public const string AP = "/AP";
        public const string ArtBox = "/ArtBox";
        public const string AS = "/AS";
        /// <summary>
        /// A filter name. GetDecodedStream in PDFStream decodes only FlateDecode, so a stream whose
        /// filter entry names this value makes it throw NotImplementedException.
        /// </summary>
        public const string AsciiHexDecode = "/ASCIIHexDecode";
        public const string Ascent = "/Ascent";
        public const string AvgWidth = "/AvgWidth";
        /// <summary>
        /// Author, Title, Subject, Keywords, Creator, Producer, CreationDate and ModDate are the
        /// standard entries of a document information dictionary, which the trailer reaches through
        /// /Info.
        /// </summary>
        public const string Author = "/Author";
        public const string BaseState = "/BaseState";
        public const string BaseFont = "/BaseFont";
        public const string BaseEncoding = "/BaseEncoding";
        public const string BC = "/BC";
        public const string BG = "/BG";
        /// <summary>
        /// /BBox gives a form XObject or pattern its bounding rectangle as four numbers. /MediaBox,
        /// /CropBox and /ArtBox are page rectangles of the same four-number shape.
        /// </summary>
        public const string BBox = "/BBox";
        public const string BitsPerComponent = "/BitsPerComponent";
        public const string BlackPoint = "/BlackPoint";
        public const string BM = "/BM";
        public const string Border = "/Border";
        public const string Bounds = "/Bounds";
        public const string BS = "/BS";
        public const string ByteRange = "/ByteRange";
        /// <summary>
        /// /C appears twice, here and as color further down. Both hold the same text, so either can
        /// be used, but a switch that listed both as case labels would not compile.
        /// </summary>
        public const string AnnotationColor = "/C";
        public const string C0 = "/C0";
        public const string C1 = "/C1";
        /// <summary>
        /// /ca sets the fill opacity and /CA the stroke opacity in a graphics state dictionary;
        /// only the letter case tells them apart.
        /// </summary>
        public const string FillAlpha = "/ca";
        public const string StrokeAlpha = "/CA";
        public const string CalRGB = "/CalRGB";
        public const string CalGray = "/CalGray";
        public const string CapHeight = "/CapHeight";
        /// <summary>
        /// The /Type value of the document catalog, the dictionary that the trailer's /Root entry
        /// points to.
        /// </summary>
        public const string Catalog = "/Catalog";
        public const string Category = "/Category";
        public const string Cert = "/Cert";
        public const string CharSet = "/CharSet";
        /// <summary>
        /// CIDFontType0 and CIDFontType2 are /Subtype values of CID fonts reached from a Type0
        /// font's DescendantFonts array.
        /// </summary>
        public const string CIDFontType0 = "/CIDFontType0";
        public const string CIDFontType2 = "/CIDFontType2";
        public const string CIDSet = "/CIDSet";
        public const string CIDSystemInfo = "/CIDSystemInfo";
        public const string CIDToGIDMap = "/CIDToGIDMap";
        public const string CMap = "/CMap";
        public const string CMapName = "/CMapName";
        public const string color = "/C";
        public const string ColorSpace = "/ColorSpace";
        public const string Compatible = "/Compatible";
        public const string ContactInfo = "/ContactInfo";
        /// <summary>
        /// /Contents on a page holds one content stream or an array of them; such streams are made
        /// of operators like those in ContentOperators.
        /// </summary>
        public const string Contents = "/Contents";
        public const string Coords = "/Coords";
        /// <summary>
        /// In a page tree node, /Count is the number of leaf pages beneath that node.
        /// </summary>
        public const string Count = "/Count";
        public const string ColorTransform = "/CT";
        public const string CreationDate = "/CreationDate";
        public const string Creator = "/Creator";
        public const string CreatorInfo = "/CreatorInfo";
        public const string CropBox = "/CropBox";
        public const string CS = "/CS";
        public const string Destination = "/D";
        public const string DA = "/DA";
        public const string Data = "/Data";
        public const string Decode = "/Decode";
        public const string DecodeParms = "/DecodeParms";
        public const string Descent = "/Descent";
        /// <summary>
        /// The three device color space names. Unlike the content operators rg, k and g, they carry
        /// a slash because they appear as name objects.
        /// </summary>
        public const string DeviceCMYK = "/DeviceCMYK";
        public const string DeviceGray = "/DeviceGray";
        public const string DeviceRGB = "/DeviceRGB";
        /// <summary>
        /// Like ASCIIHexDecode, this is a filter name outside the one case that GetDecodedStream
        /// handles.
        /// </summary>
        public const string DCTDecode = "/DCTDecode";
        public const string Desc = "/Desc";
        public const string Dest = "/Dest";
        public const string DestOutputProfile = "/DestOutputProfile";
        public const string Dests = "/Dests";
        public const string DescendantFonts = "/DescendantFonts";
        public const string Differences = "/Differences";
        public const string DigestLocation = "/DigestLocation";
        public const string DigestMethod = "/DigestMethod";
        public const string DigestValue = "/DigestValue";
        public const string DocumentLength = "/DL";
        public const string DocMDP = "/DocMDP";
        public const string Domain = "/Domain";
        public const string DW = "/DW";
        public const string EF = "/EF";
        public const string EmbeddedFile = "/EmbeddedFile";
        public const string EmbeddedFiles = "/EmbeddedFiles";
        public const string Encode = "/Encode";
        public const string Encoding = "/Encoding";
        public const string Encrypt = "/Encrypt";
        public const string Event = "/Event";
        public const string Export = "/Export";
        public const string ExportState = "/ExportState";
        public const string ExtGState = "/ExtGState";
        /// <summary>
        /// /F here and the operator F in ContentOperators share a letter but never collide, because
        /// keys carry a slash and operators do not.
        /// </summary>
        public const string File = "/F";
        public const string False = "/False";
        public const string Fields = "/Fields";
        public const string FileSpec = "/Filespec";
        /// <summary>
        /// /Filter holds either one name or an array of names. PDFStream.GetDecodedStream accepts
        /// both forms and chains one decoder per array element, in order.
        /// </summary>
        public const string Filter = "/Filter";
        public const string First = "/First";
        public const string FirstChar = "/FirstChar";
        /// <summary>
        /// Fit, FitB, FitBH, FitBV, FitH, FitR, FitV and XYZ are destination kinds, written as the
        /// second element of an explicit destination array, after the page reference.
        /// </summary>
        public const string Fit = "/Fit";
        public const string FitB = "/FitB";
        public const string FitBH = "/FitBH";
        public const string FitBV = "/FitBV";
        public const string FitH = "/FitH";
        public const string FitR = "/FitR";
        public const string FitV = "/FitV";
        public const string Flags = "/Flags";
        /// <summary>
        /// The only filter that GetDecodedStream decodes. /Filter /FlateDecode yields one
        /// InflateStream over the raw data, while /Filter [/FlateDecode /FlateDecode] wraps the
        /// first InflateStream in a second one.
        /// </summary>
        public const string FlateDecode = "/FlateDecode";
        public const string Font = "/Font";
        public const string FontBBox = "/FontBBox";
        public const string FontDescriptor = "/FontDescriptor";
        public const string FontFamily = "/FontFamily";
        /// <summary>
        /// FontFile, FontFile2 and FontFile3 are font descriptor keys for embedded font programs;
        /// which one is present tells a reader the program's format.
        /// </summary>
        public const string FontFile = "/FontFile";
        public const string FontFile2 = "/FontFile2";
        public const string FontFile3 = "/FontFile3";
        public const string FontName = "/FontName";
        public const string FontStretch = "/FontStretch";
        public const string FontWeight = "/FontWeight";
        public const string Form = "/Form";
        public const string FormType = "/FormType";
        public const string FT = "/FT";
        public const string Function = "/Function";
        public const string Functions = "/Functions";
        public const string FunctionType = "/FunctionType";
        public const string GraphicsState = "/G";
        public const string Gamma = "/Gamma";
        public const string Group = "/Group";
        public const string GTS_PDFX = "/GTS_PDFX";
        public const string GTS_PDFA = "/GTS_PDFA";
        public const string GTS_PDFA1 = "/GTS_PDFA1";
        public const string GTS_PDFXVersion = "/GTS_PDFXVersion";
        public const string Height = "/Height";
        public const string Inline = "/I";
        public const string ICCBased = "/ICCBased";
        public const string Identity = "/Identity";
        public const string IdentityH = "/Identity-H";
        public const string Image = "/Image";
        public const string ImageB = "/ImageB";
        public const string ImageC = "/ImageC";
        public const string ImageI = "/ImageI";
        public const string ImageMask = "/ImageMask";
        public const string Ind = "/Ind";
        public const string Index = "/Index";
        public const string Indexed = "/Indexed";
        public const string Info = "/Info";
        /// <summary>
        /// /ID in the trailer is an array of two byte strings. These can be written as hex strings
        /// in angle brackets, the way HexString.Save does.
        /// </summary>
        public const string ID = "/ID";
        public const string Intent = "/Intent";
        public const string ItalicAngle = "/ItalicAngle";
        public const string JavaScript = "/JavaScript";
        public const string Keywords = "/Keywords";
        /// <summary>
        /// Kids and Parent make the page tree cyclic through indirect references; PDFIndirect.Clone
        /// copes with such cycles through its number map.
        /// </summary>
        public const string Kids = "/Kids";
        public const string Lab = "/Lab";
        public const string Lang = "/Lang";
        public const string Language = "/Language";
        public const string Last = "/Last";
        public const string LastChar = "/LastChar";
        /// <summary>
        /// StreamDictionaryWriter writes /Length as a reference to a separate object, because the
        /// byte count is only known after WriteEmbeddedStream returns. That number object is
        /// written after the stream.
        /// </summary>
        public const string Length = "/Length";
        /// <summary>
        /// Length1 to Length3 give the section lengths of an embedded font program; they are
        /// separate from the stream's own /Length.
        /// </summary>
        public const string Length1 = "/Length1";
        public const string Length2 = "/Length2";
        public const string Length3 = "/Length3";
        public const string Limits = "/Limits";
        public const string Link = "/Link";
        public const string Location = "/Location";
        public const string Locked = "/Locked";
        public const string Luminosity = "/Luminosity";
        public const string Mode = "/M";
        public const string Marked = "/Marked";
        public const string MarkInfo = "/MarkInfo";
        public const string Mask = "/Mask";
        /// <summary>
        /// max and min keep lower-case values, so they do not match /Max or /Min.
        /// </summary>
        public const string max = "/max";
        public const string Matrix = "/Matrix";
        public const string MaxWidth = "/MaxWidth";
        public const string MediaCriteria = "/MCD";
        public const string MD5 = "/MD5";
        public const string MediaBox = "/MediaBox";
        public const string Metadata = "/Metadata";
        public const string min = "/min";
        public const string MK = "/MK";
        public const string ModDate = "/ModDate";
        public const string MediaRendition = "/MR";
        public const string Multiply = "/Multiply";
        /// <summary>
        /// /N is exposed under the name Components. The same key text has other meanings in other
        /// kinds of dictionary, so this member name describes only one use.
        /// </summary>
        public const string Components = "/N";
        public const string Name = "/Name";
        public const string Names = "/Names";
        public const string Next = "/Next";
        public const string None = "/None";
        public const string Normal = "/Normal";
        public const string Nums = "/Nums";
        public const string ObjStm = "/ObjStm";
        public const string OC = "/OC";
        public const string OCG = "/OCG";
        public const string OCGs = "/OCGs";
        public const string OCMD = "/OCMD";
        public const string OCProperties = "/OCProperties";
        public const string OFF = "/OFF";
        public const string ON = "/ON";
        public const string OpenType = "/OpenType";
        /// <summary>
        /// /OP applies overprint to stroking and /op to nonstroking painting; as with /CA and /ca,
        /// letter case alone separates them.
        /// </summary>
        public const string OverprintStroke = "/OP";
        public const string OverprintFill = "/op";
        public const string OPM = "/OPM";
        public const string Order = "/Order";
        public const string Ordering = "/Ordering";
        public const string Org = "/Org";
        public const string Outlines = "/Outlines";
        public const string OutputCondition = "/OutputCondition";
        public const string OutputConditionIdentifier = "/OutputConditionIdentifier";
        public const string OutputIntent = "/OutputIntent";
        public const string OutputIntents = "/OutputIntents";
        public const string Permissions = "/P";
        public const string Page = "/Page";
        public const string PageLabels = "/PageLabels";
        public const string PageMode = "/PageMode";
        public const string Pages = "/Pages";
        public const string PaintType = "/PaintType";
        public const string Params = "/Params";
        public const string Parent = "/Parent";
        public const string Pattern = "/Pattern";
        public const string PatternType = "/PatternType";
        public const string PDF = "/PDF";
        public const string Perms = "/Perms";
        public const string Preferred = "/Preferred";
        public const string Prev = "/Prev";
        public const string Print = "/Print";
        public const string PrintState = "/PrintState";
        public const string ProcSet = "/ProcSet";
        public const string Producer = "/Producer";
        public const string Properties = "/Properties";
        public const string QuadPoints = "/QuadPoints";
        /// <summary>
        /// /R (Revision) and /r (Radius) differ only in letter case.
        /// </summary>
        public const string Revision = "/R";
        public const string Radius = "/r";
        public const string Range = "/Range";
        public const string RBGroups = "/RBGroups";
        public const string Reason = "/Reason";
        public const string Rect = "/Rect";
        public const string Reference = "/Reference";
        public const string Registry = "/Registry";
        public const string RegistryName = "/RegistryName";
        public const string Rendition = "/Rendition";
        public const string Resources = "/Resources";
        /// <summary>
        /// /Root, /Info, /Size, /Prev, /Encrypt and /ID are trailer entries. /Root names the
        /// catalog, and /Size is one greater than the highest object number.
        /// </summary>
        public const string Root = "/Root";
        /// <summary>
        /// /S names an action's type, which is the use the member name ActionType follows; the same
        /// key text also appears in other dictionaries.
        /// </summary>
        public const string ActionType = "/S";
        public const string SA = "/SA";
        public const string Screen = "/Screen";
        public const string Separation = "/Separation";
        public const string Size = "/Size";
        public const string SHA1 = "/SHA1";
        public const string Shading = "/Shading";
        public const string ShadingType = "/ShadingType";
        public const string Sig = "/Sig";
        public const string SigFlags = "/SigFlags";
        public const string SigRef = "/SigRef";
        public const string SMask = "/SMask";
        public const string St = "/St";
        public const string StemH = "/StemH";
        public const string StemV = "/StemV";
        public const string StructTreeRoot = "/StructTreeRoot";
        /// <summary>
        /// The member is spelled Subfilter, but its value is /SubFilter with a capital F, and the
        /// value is what gets compared.
        /// </summary>
        public const string Subfilter = "/SubFilter";
        public const string Subject = "/Subject";
        public const string Subtype = "/Subtype";
        public const string Supplement = "/Supplement";
        public const string FieldName = "/T";
        public const string Text = "/Text";
        public const string TransferFunction = "/TF";
        public const string TilingType = "/TilingType";
        public const string Title = "/Title";
        public const string ToUnicode = "/ToUnicode";
        public const string TransformMethod = "/TransformMethod";
        public const string TransformParams = "/TransformParams";
        public const string Transparency = "/Transparency";
        public const string Trapped = "/Trapped";
        public const string TrueType = "/TrueType";
        public const string Ttl = "/Ttl";
        public const string Tx = "/Tx";
        /// <summary>
        /// Used as PdfKeys.Type, a const string; it is unrelated to the Type() method that each
        /// PDFObject overrides to return its CosType.
        /// </summary>
        public const string Type = "/Type";
        public const string Type0 = "/Type0";
        public const string Type1 = "/Type1";
        public const string Type1C = "/Type1C";
        public const string UnicodeFileSpec = "/UF";
        public const string Unchanged = "/Unchanged";
        public const string URI = "/URI";
        public const string Usage = "/Usage";
        public const string UseOutlines = "/UseOutlines";
        public const string User = "/User";
        public const string FieldValue = "/V";
        public const string VE = "/VE";
        public const string View = "/View";
        public const string ViewState = "/ViewState";
        public const string Widget = "/Widget";
        public const string Width = "/Width";
        public const string Widths = "/Widths";
        /// <summary>
        /// A predefined encoding name for simple fonts, usable directly as /Encoding or as
        /// /BaseEncoding beneath a /Differences array.
        /// </summary>
        public const string WinAnsiEncoding = "/WinAnsiEncoding";
        public const string WhitePoint = "/WhitePoint";
        public const string WritingMode = "/WMode";
        /// <summary>
        /// /W holds CID font widths. It is unrelated to the content operator w (line width) and to
        /// the clip operator strings W n and W* n in ContentOperators.
        /// </summary>
        public const string CidWidths = "/W";
        public const string XML = "/XML";
        public const string XObject = "/XObject";
        public const string XRef = "/XRef";
        /// <summary>
        /// XStep and YStep give the horizontal and vertical cell spacing of a tiling pattern.
        /// </summary>
        public const string XStep = "/XStep";
        public const string YStep = "/YStep";
        public const string XHeight = "/XHeight";
        public const string XYZ = "/XYZ";
        /// <summary>
        /// /Zoom ends the list. Any new key must keep the leading slash and exact case so that it
        /// compares equal with AsName() results, as in PDFStream's switch.
        /// </summary>
        public const string Zoom = "/Zoom";
    }
}

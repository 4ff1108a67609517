using System;
using System.Collections.Generic;

namespace Dalronia.Fonts
{
    /// <summary>
    /// Fixed names and signatures of PostScript, Type 1, CFF and sfnt fonts: the PostScript
    /// operator names the Type 1 interpreter binds, the Adobe standard encoding, the Macintosh
    /// glyph order of the post table, the predefined CFF charsets and encodings (as string ids
    /// into CffConstants.StandardStrings) and the magic numbers that identify a font file.
    /// </summary>
    internal static class StandardEncodings
    {
        /// <summary>
        /// PostScript operator names as they appear in Type 1 font programs.
        /// </summary>
        internal static class Operators
        {
            /// <summary>
            /// PostScript names are case-sensitive, so each value must match the spelling in the
            /// font program exactly. The C# identifiers only label them.
            /// </summary>
            public const string Abs = "abs";
            public const string Add = "add";
            public const string Aload = "aload";
            public const string Arc = "arc";
            public const string ArcN = "arcn";
            public const string ArcTo = "arcto";
            public const string Arct = "arct";
            public const string Array = "array";
            public const string Begin = "begin";
            /// <summary>
            /// These three and EndArray, EndDictionary and EndProcedure are delimiter tokens, not
            /// executable names, yet they are held as strings like the operators.
            /// </summary>
            public const string BeginArray = "[";
            public const string BeginDictionary = "<<";
            public const string BeginProcedure = "{";
            public const string Bind = "bind";
            public const string ClearToMark = "cleartomark";
            public const string Clip = "clip";
            public const string CloseFile = "closefile";
            public const string ClosePath = "closepath";
            public const string Concat = "concat";
            public const string Copy = "copy";
            public const string Cos = "cos";
            public const string CurrentCmykColor = "currentcmykcolor";
            public const string CurrentColor = "currentcolor";
            public const string CurrentColorSpace = "currentcolorspace";
            public const string CurrentDash = "currentdash";
            public const string CurrentDict = "currentdict";
            public const string CurrentFile = "currentfile";
            public const string CurrentGray = "currentgray";
            public const string CurrentLineCap = "currentlinecap";
            public const string CurrentLineJoin = "currentlinejoin";
            public const string CurrentLineWidth = "currentlinewidth";
            public const string CurrentMatrix = "currentmatrix";
            public const string CurrentMiterLimit = "currentmiterlimit";
            public const string CurrentOverprint = "currentoverprint";
            public const string CurrentPoint = "currentpoint";
            public const string CurrentRgbColor = "currentrgbcolor";
            public const string CurveTo = "curveto";
            public const string Cvi = "cvi";
            public const string Cvs = "cvs";
            public const string Cvx = "cvx";
            public const string Def = "def";
            public const string DefineFont = "definefont";
            public const string DefineResource = "defineresource";
            public const string Dict = "dict";
            public const string Div = "div";
            public const string Dup = "dup";
            public const string Eexec = "eexec";
            public const string End = "end";
            public const string EndArray = "]";
            public const string EndDictionary = ">>";
            public const string EndProcedure = "}";
            public const string Eq = "eq";
            public const string ErrorDict = "errordict";
            public const string Exch = "exch";
            public const string Exec = "exec";
            public const string ExecuteOnly = "executeonly";
            public const string Exit = "exit";
            public const string Fill = "fill";
            public const string FindFont = "findfont";
            public const string FindResource = "findresource";
            public const string Flush = "flush";
            public const string For = "for";
            public const string ForAll = "forall";
            public const string GRestore = "grestore";
            public const string GSave = "gsave";
            public const string Get = "get";
            public const string GlobalDict = "globaldict";
            public const string Gt = "gt";
            public const string If = "if";
            public const string IfElse = "ifelse";
            public const string Index = "index";
            public const string InternalDict = "internaldict";
            public const string Known = "known";
            public const string Le = "le";
            public const string LineTo = "lineto";
            public const string Load = "load";
            public const string Loop = "loop";
            public const string Mark = "mark";
            public const string Matrix = "matrix";
            public const string MoveTo = "moveto";
            public const string Mul = "mul";
            public const string Ne = "ne";
            public const string Neg = "neg";
            public const string NewPath = "newpath";
            public const string NoAccess = "noaccess";
            public const string Not = "not";
            public const string Pop = "pop";
            public const string Put = "put";
            public const string RCurveTo = "rcurveto";
            public const string RLineTo = "rlineto";
            public const string RMoveTo = "rmoveto";
            public const string ReadOnly = "readonly";
            public const string ReadString = "readstring";
            public const string Repeat = "repeat";
            public const string Roll = "roll";
            public const string Rotate = "rotate";
            public const string Scale = "scale";
            public const string SetBBox = "setbbox";
            public const string SetCacheDevice = "setcachedevice";
            public const string SetCacheDevice2 = "setcachedevice2";
            public const string SetCharWidth = "setcharwidth";
            public const string SetCmykColor = "setcmykcolor";
            public const string SetColor = "setcolor";
            public const string SetColorSpace = "setcolorspace";
            public const string SetDash = "setdash";
            public const string SetFlat = "setflat";
            public const string SetGray = "setgray";
            public const string SetLineCap = "setlinecap";
            public const string SetLineJoin = "setlinejoin";
            public const string SetLineWidth = "setlinewidth";
            public const string SetMatrix = "setmatrix";
            public const string SetMiterLimit = "setmiterlimit";
            public const string SetOverprint = "setoverprint";
            public const string SetRgbColor = "setrgbcolor";
            public const string ShowPage = "showpage";
            public const string Sin = "sin";
            public const string String = "string";
            public const string Stroke = "stroke";
            public const string Sub = "sub";
            public const string SystemDict = "systemdict";
            public const string Translate = "translate";
            public const string UserDict = "userdict";
            public const string Where = "where";
        }

        /// <summary>Glyph names of the Adobe standard encoding by code; ".notdef" where unused.</summary>
        public static readonly string[] Standard;

        /// <summary>The CFF predefined standard encoding: code to string id.</summary>
        public static readonly int[] StandardEncoding;

        /// <summary>The CFF predefined expert encoding: code to string id.</summary>
        public static readonly int[] ExpertEncoding;

        /// <summary>The CFF predefined expert charset: glyph index to string id.</summary>
        public static readonly int[] ExpertCharset;

        /// <summary>The CFF predefined expert subset charset: glyph index to string id.</summary>
        public static readonly int[] ExpertSubsetCharset;

        /// <summary>The ISOAdobe charset maps glyph i to string id i for the first 229 glyphs.</summary>
        public const int ISOAdobeCharsetCount = 229;

        /// <summary>The 258 standard Macintosh glyph names in post table order.</summary>
        public static readonly string[] MacGlyphNames = (
            ".notdef .null nonmarkingreturn space exclam quotedbl numbersign dollar percent ampersand " +
            "quotesingle parenleft parenright asterisk plus comma hyphen period slash zero one two three four " +
            "five six seven eight nine colon semicolon less equal greater question at A B C D E F G H I J K L " +
            "M N O P Q R S T U V W X Y Z bracketleft backslash bracketright asciicircum underscore grave a b " +
            "c d e f g h i j k l m n o p q r s t u v w x y z braceleft bar braceright asciitilde Adieresis " +
            "Aring Ccedilla Eacute Ntilde Odieresis Udieresis aacute agrave acircumflex adieresis atilde " +
            "aring ccedilla eacute egrave ecircumflex edieresis iacute igrave icircumflex idieresis ntilde " +
            "oacute ograve ocircumflex odieresis otilde uacute ugrave ucircumflex udieresis dagger degree " +
            "cent sterling section bullet paragraph germandbls registered copyright trademark acute dieresis " +
            "notequal AE Oslash infinity plusminus lessequal greaterequal yen mu partialdiff summation " +
            "product pi integral ordfeminine ordmasculine Omega ae oslash questiondown exclamdown logicalnot " +
            "radical florin approxequal Delta guillemotleft guillemotright ellipsis nonbreakingspace Agrave " +
            "Atilde Otilde OE oe endash emdash quotedblleft quotedblright quoteleft quoteright divide lozenge " +
            "ydieresis Ydieresis fraction currency guilsinglleft guilsinglright fi fl daggerdbl " +
            "periodcentered quotesinglbase quotedblbase perthousand Acircumflex Ecircumflex Aacute Edieresis " +
            "Egrave Iacute Icircumflex Idieresis Igrave Oacute Ocircumflex apple Ograve Uacute Ucircumflex " +
            "Ugrave dotlessi circumflex tilde macron breve dotaccent ring cedilla hungarumlaut ogonek caron " +
            "Lslash lslash Scaron scaron Zcaron zcaron brokenbar Eth eth Yacute yacute Thorn thorn minus " +
            "multiply onesuperior twosuperior threesuperior onehalf onequarter threequarters franc Gbreve " +
            "gbreve Idotaccent Scedilla scedilla Cacute cacute Ccaron ccaron dcroat").Split(' ');

        /// <summary>
        /// TrueTypeVersionSignature, TrueTypeVersion and TrueTypeSignature hold equal bytes in
        /// separate arrays. readonly fixes only the array reference, so writing an element would
        /// change every later comparison against that array. Treat these signature arrays as
        /// read-only.
        /// </summary>
        public static readonly byte[] TrueTypeVersionSignature = { 0x00, 0x01, 0x00, 0x00 };
        public static readonly byte[] TrueTypeVersion = { 0x00, 0x01, 0x00, 0x00 };
        public static readonly byte[] TrueTypeSignature = { 0x00, 0x01, 0x00, 0x00 };
        /// <summary>
        /// Four ASCII bytes, the same width as the numeric signatures above.
        /// </summary>
        public static readonly byte[] TrueTypeTagSignature = { (byte)'t', (byte)'r', (byte)'u', (byte)'e' };
        public static readonly byte[] OpenTypeSignature = { (byte)'O', (byte)'T', (byte)'T', (byte)'O' };
        /// <summary>
        /// sfnt version of an OpenType font with CFF outlines; its first two bytes are not those
        /// of a bare CFF font (major 1, minor 0), which Font.cs also tests for.
        /// </summary>
        public static readonly byte[] CffSignature = { (byte)'O', (byte)'T', (byte)'T', (byte)'O' };
        /// <summary>
        /// CollectionSignature and CollectionTag hold equal bytes in separate arrays, so changing
        /// one leaves the other as it was.
        /// </summary>
        public static readonly byte[] CollectionSignature = { (byte)'t', (byte)'t', (byte)'c', (byte)'f' };
        public static readonly byte[] CollectionTag = { (byte)'t', (byte)'t', (byte)'c', (byte)'f' };
        /// <summary>First bytes of a PFB (segmented Type 1) file: segment marker and ASCII segment type.</summary>
        public static readonly byte[] PfbSignature = { 0x80, 0x01 };
        /// <summary>
        /// Held as strings, unlike the byte signatures above. Each begins with the PostScript
        /// comment marker "%!".
        /// </summary>
        public const string Type1Signature = "%!PS-AdobeFont";
        public const string Type1AltSignature = "%!FontType1";
        public const string CffTextSignature = "%!PS-Adobe-3.0 Resource-CIDFont";

        /// <summary>
        /// Tables that FontFile reads only after the tables they depend on (loca needs head and
        /// maxp, glyf needs loca, the metrics need their headers).
        /// </summary>
        public static readonly CffOperator[] DependentTables = { CffOperator.Glyf, CffOperator.HDMX, CffOperator.HMTX, CffOperator.Loca, CffOperator.VMTX };

        /// <summary>
        /// Runs once, before any static member of this class is first used, and after the field
        /// initializers above such as MacGlyphNames and the signatures. Order matters here: sids
        /// must exist before any table below is built, and StandardEncoding is derived from
        /// Standard. A name missing from CffConstants.StandardStrings throws KeyNotFoundException,
        /// which surfaces as TypeInitializationException and makes every static field of this class
        /// unusable.
        /// </summary>
        static StandardEncodings()
        {
            string[] strings = CffConstants.StandardStrings;
            Dictionary<string, int> sids = new Dictionary<string, int>(strings.Length);
            // Index in StandardStrings is the string id. If a name occurs twice, the later index
            // wins.
            for (int i = 0; i < strings.Length; i++)
                sids[strings[i]] = i;

            // Codes 32 to 126 are string ids 1 to 95; the upper half is listed by code.
            Standard = new string[256];
            // Code 32 maps to string id 1 and code 126 to id 95 (code minus 31). Every other code
            // starts as the name at string id 0, and the upper-half entries are overwritten below.
            for (int code = 0; code < 256; code++)
                Standard[code] = code >= 32 && code <= 126 ? strings[code - 31] : strings[0];
            // Alternating code and glyph name. Codes absent from the list, for example 176, 181
            // and 190, keep the name at string id 0.
            string[] upper = (
            "161 exclamdown 162 cent 163 sterling 164 fraction 165 yen 166 florin 167 section 168 currency " +
            "169 quotesingle 170 quotedblleft 171 guillemotleft 172 guilsinglleft 173 guilsinglright 174 fi " +
            "175 fl 177 endash 178 dagger 179 daggerdbl 180 periodcentered 182 paragraph 183 bullet 184 " +
            "quotesinglbase 185 quotedblbase 186 quotedblright 187 guillemotright 188 ellipsis 189 " +
            "perthousand 191 questiondown 193 grave 194 acute 195 circumflex 196 tilde 197 macron 198 breve " +
            "199 dotaccent 200 dieresis 202 ring 203 cedilla 205 hungarumlaut 206 ogonek 207 caron 208 emdash " +
            "225 AE 227 ordfeminine 232 Lslash 233 Oslash 234 OE 235 ordmasculine 241 ae 245 dotlessi 248 " +
            "lslash 249 oslash 250 oe 251 germandbls").Split(' ');
            // Stepping by two pairs each code with the name after it, so an odd token count would
            // index past the end. int.Parse accepts only plain integers, and a code above 255
            // would fall outside Standard.
            for (int i = 0; i < upper.Length; i += 2)
                Standard[int.Parse(upper[i])] = upper[i + 1];
            // Built only after the upper half of Standard is filled, so codes such as 161 to 251
            // get the ids of their listed names. Every name in Standard must be a key of sids.
            StandardEncoding = new int[256];
            for (int code = 0; code < 256; code++)
                StandardEncoding[code] = sids[Standard[code]];

            // Codes not listed below stay 0, which is string id 0.
            ExpertEncoding = new int[256];
            // Code-name pairs like the standard upper half, but covering both halves. Names are
            // turned into string ids at once instead of being kept as names.
            string[] expert = (
            "32 space 33 exclamsmall 34 Hungarumlautsmall 36 dollaroldstyle 37 dollarsuperior 38 " +
            "ampersandsmall 39 Acutesmall 40 parenleftsuperior 41 parenrightsuperior 42 twodotenleader 43 " +
            "onedotenleader 44 comma 45 hyphen 46 period 47 fraction 48 zerooldstyle 49 oneoldstyle 50 " +
            "twooldstyle 51 threeoldstyle 52 fouroldstyle 53 fiveoldstyle 54 sixoldstyle 55 sevenoldstyle 56 " +
            "eightoldstyle 57 nineoldstyle 58 colon 59 semicolon 60 commasuperior 61 threequartersemdash 62 " +
            "periodsuperior 63 questionsmall 65 asuperior 66 bsuperior 67 centsuperior 68 dsuperior 69 " +
            "esuperior 73 isuperior 76 lsuperior 77 msuperior 78 nsuperior 79 osuperior 82 rsuperior 83 " +
            "ssuperior 84 tsuperior 86 ff 87 fi 88 fl 89 ffi 90 ffl 91 parenleftinferior 93 " +
            "parenrightinferior 94 Circumflexsmall 95 hyphensuperior 96 Gravesmall 97 Asmall 98 Bsmall 99 " +
            "Csmall 100 Dsmall 101 Esmall 102 Fsmall 103 Gsmall 104 Hsmall 105 Ismall 106 Jsmall 107 Ksmall " +
            "108 Lsmall 109 Msmall 110 Nsmall 111 Osmall 112 Psmall 113 Qsmall 114 Rsmall 115 Ssmall 116 " +
            "Tsmall 117 Usmall 118 Vsmall 119 Wsmall 120 Xsmall 121 Ysmall 122 Zsmall 123 colonmonetary 124 " +
            "onefitted 125 rupiah 126 Tildesmall 161 exclamdownsmall 162 centoldstyle 163 Lslashsmall 166 " +
            "Scaronsmall 167 Zcaronsmall 168 Dieresissmall 169 Brevesmall 170 Caronsmall 172 Dotaccentsmall " +
            "175 Macronsmall 178 figuredash 179 hypheninferior 182 Ogoneksmall 183 Ringsmall 184 Cedillasmall " +
            "188 onequarter 189 onehalf 190 threequarters 191 questiondownsmall 192 oneeighth 193 " +
            "threeeighths 194 fiveeighths 195 seveneighths 196 onethird 197 twothirds 200 zerosuperior 201 " +
            "onesuperior 202 twosuperior 203 threesuperior 204 foursuperior 205 fivesuperior 206 sixsuperior " +
            "207 sevensuperior 208 eightsuperior 209 ninesuperior 210 zeroinferior 211 oneinferior 212 " +
            "twoinferior 213 threeinferior 214 fourinferior 215 fiveinferior 216 sixinferior 217 " +
            "seveninferior 218 eightinferior 219 nineinferior 220 centinferior 221 dollarinferior 222 " +
            "periodinferior 223 commainferior 224 Agravesmall 225 Aacutesmall 226 Acircumflexsmall 227 " +
            "Atildesmall 228 Adieresissmall 229 Aringsmall 230 AEsmall 231 Ccedillasmall 232 Egravesmall 233 " +
            "Eacutesmall 234 Ecircumflexsmall 235 Edieresissmall 236 Igravesmall 237 Iacutesmall 238 " +
            "Icircumflexsmall 239 Idieresissmall 240 Ethsmall 241 Ntildesmall 242 Ogravesmall 243 Oacutesmall " +
            "244 Ocircumflexsmall 245 Otildesmall 246 Odieresissmall 247 OEsmall 248 Oslashsmall 249 " +
            "Ugravesmall 250 Uacutesmall 251 Ucircumflexsmall 252 Udieresissmall 253 Yacutesmall 254 " +
            "Thornsmall 255 Ydieresissmall").Split(' ');
            // A code listed twice keeps its last name.
            for (int i = 0; i < expert.Length; i += 2)
                ExpertEncoding[int.Parse(expert[i])] = sids[expert[i + 1]];

            // The glyph index is the position in this list: glyph 0 is .notdef and glyph 1 is
            // space. Inserting or removing a name shifts the string id of every later glyph.
            ExpertCharset = ToSids(sids,
            ".notdef space exclamsmall Hungarumlautsmall dollaroldstyle dollarsuperior ampersandsmall " +
            "Acutesmall parenleftsuperior parenrightsuperior twodotenleader onedotenleader comma hyphen " +
            "period fraction zerooldstyle oneoldstyle twooldstyle threeoldstyle fouroldstyle fiveoldstyle " +
            "sixoldstyle sevenoldstyle eightoldstyle nineoldstyle colon semicolon commasuperior " +
            "threequartersemdash periodsuperior questionsmall asuperior bsuperior centsuperior dsuperior " +
            "esuperior isuperior lsuperior msuperior nsuperior osuperior rsuperior ssuperior tsuperior ff fi " +
            "fl ffi ffl parenleftinferior parenrightinferior Circumflexsmall hyphensuperior Gravesmall Asmall " +
            "Bsmall Csmall Dsmall Esmall Fsmall Gsmall Hsmall Ismall Jsmall Ksmall Lsmall Msmall Nsmall " +
            "Osmall Psmall Qsmall Rsmall Ssmall Tsmall Usmall Vsmall Wsmall Xsmall Ysmall Zsmall " +
            "colonmonetary onefitted rupiah Tildesmall exclamdownsmall centoldstyle Lslashsmall Scaronsmall " +
            "Zcaronsmall Dieresissmall Brevesmall Caronsmall Dotaccentsmall Macronsmall figuredash " +
            "hypheninferior Ogoneksmall Ringsmall Cedillasmall onequarter onehalf threequarters " +
            "questiondownsmall oneeighth threeeighths fiveeighths seveneighths onethird twothirds " +
            "zerosuperior onesuperior twosuperior threesuperior foursuperior fivesuperior sixsuperior " +
            "sevensuperior eightsuperior ninesuperior zeroinferior oneinferior twoinferior threeinferior " +
            "fourinferior fiveinferior sixinferior seveninferior eightinferior nineinferior centinferior " +
            "dollarinferior periodinferior commainferior Agravesmall Aacutesmall Acircumflexsmall Atildesmall " +
            "Adieresissmall Aringsmall AEsmall Ccedillasmall Egravesmall Eacutesmall Ecircumflexsmall " +
            "Edieresissmall Igravesmall Iacutesmall Icircumflexsmall Idieresissmall Ethsmall Ntildesmall " +
            "Ogravesmall Oacutesmall Ocircumflexsmall Otildesmall Odieresissmall OEsmall Oslashsmall " +
            "Ugravesmall Uacutesmall Ucircumflexsmall Udieresissmall Yacutesmall Thornsmall Ydieresissmall");
            // Same layout as the expert charset but shorter. Glyph 2 is dollaroldstyle here and
            // exclamsmall in the expert charset, so the two arrays cannot be indexed
            // interchangeably.
            ExpertSubsetCharset = ToSids(sids,
            ".notdef space dollaroldstyle dollarsuperior parenleftsuperior parenrightsuperior twodotenleader " +
            "onedotenleader comma hyphen period fraction zerooldstyle oneoldstyle twooldstyle threeoldstyle " +
            "fouroldstyle fiveoldstyle sixoldstyle sevenoldstyle eightoldstyle nineoldstyle colon semicolon " +
            "commasuperior threequartersemdash periodsuperior asuperior bsuperior centsuperior dsuperior " +
            "esuperior isuperior lsuperior msuperior nsuperior osuperior rsuperior ssuperior tsuperior ff fi " +
            "fl ffi ffl parenleftinferior parenrightinferior hyphensuperior colonmonetary onefitted rupiah " +
            "centoldstyle figuredash hypheninferior onequarter onehalf threequarters oneeighth threeeighths " +
            "fiveeighths seveneighths onethird twothirds zerosuperior onesuperior twosuperior threesuperior " +
            "foursuperior fivesuperior sixsuperior sevensuperior eightsuperior ninesuperior zeroinferior " +
            "oneinferior twoinferior threeinferior fourinferior fiveinferior sixinferior seveninferior " +
            "eightinferior nineinferior centinferior dollarinferior periodinferior commainferior");
        }

        /// <summary>
        /// Turns a space-separated list of glyph names into string ids, one per position. Each name
        /// must be a key of sids, or KeyNotFoundException stops the static constructor.
        /// </summary>
        private static int[] ToSids(Dictionary<string, int> sids, string names)
        {
            // Splits on single spaces only. Every concatenated literal piece ends in a space, so a
            // piece without its trailing space would fuse two names into one key that the lookup
            // rejects.
            string[] list = names.Split(' ');
            int[] result = new int[list.Length];
            for (int i = 0; i < list.Length; i++)
                result[i] = sids[list[i]];
            // The length equals the number of names, which is the glyph count the charset covers.
            return result;
        }
    }
}

/*
 * Assigns a fixed integer id to each PDF name this reader recognises, one public const per name,
 * and builds lookup tables between names and ids. PopulateNameTable uses reflection over the
 * public static fields. Each field name, prefixed with a slash, becomes the PDF name, and the
 * const value becomes its id. It fills a caller-supplied or new TagTable in the name-to-id
 * direction and the private strings array in the id-to-name direction. The ids run without gaps
 * from 1 to 314, which is what lets the reverse array be sized from the field count.
 */
using System;
using System.Linq;
using System.Text;
using Dalronia.PDF.Input.CosLevel;

namespace Dalronia.PDF.Input.CosLevel
{
    /// <summary>
    /// This contains consts of all tags supported in reading from PDF document
    /// </summary>
    class PDFTags
    {
        /// <summary>
        /// If the table passed in is null, a new one is created and returned through the ref
        /// parameter. If a table is passed in, the tags are added to it. The reverse array is
        /// rebuilt on every call either way.
        /// </summary>
        public static void PopulateNameTable(ref TagTable byName)
        {
            // Reflecting over this class is what turns the const list into data, so declaring
            // another public int const here is enough to make a new name recognised.
            Type cons = typeof(PDFTags);
            // Only public static fields are returned, so the private strings field is left out.
            // Every returned field must hold an int, since each value is unboxed with an int cast
            // below and any other type would throw. GetFields does not promise declaration order,
            // which does not matter here because each entry is placed by its value, not its
            // position.
            System.Reflection.FieldInfo[] fields = cons.GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static);
            // Sized one past the field count because ids start at 1 and slot 0 stays unused. With
            // 314 fields carrying ids 1 to 314, the array has 315 slots and id 314 lands in the
            // last one. An id larger than the field count would throw IndexOutOfRangeException.
            strings = new string[fields.Length + 1];
            if (byName == null)
                byName = new TagTable(fields.Length, true);
            // One pass per field, and each pass writes the same pair in both directions, so the
            // table and the array stay in step.
            for (int i = 0; i < fields.Length; i++)
            {
                // For a static field GetValue ignores its object argument, so passing the
                // FieldInfo itself has no effect. The key takes a leading slash, as a name token
                // is written in PDF syntax; for example the field Type with value 259 is
                // registered as /Type with id 259.
                byName.AddWithId('/' + fields[i].Name, (int)fields[i].GetValue(fields[i]));
                // Writes the same pair in reverse, so strings[259] holds "/Type". If two fields
                // ever shared a value, whichever was enumerated last would win here, and that
                // order is not fixed.
                strings[(int)fields[i].GetValue(fields[i])] = '/' + fields[i].Name;
            }
        }
        /// <summary>
        /// Ids come from the values, not from position in the class. Tag312 and Tag313 sit out of
        /// numeric order, and XRefStm carries 314 among the X names, yet together they complete the
        /// run 1 to 314.
        /// </summary>
        public const int Tag312 = 312;
        /// <summary>
        /// PDF names are case-sensitive, so pairs such as A and a, CA and ca, OP and op, and R and
        /// r get separate ids and separate table entries.
        /// </summary>
        public const int A = 1;
        public const int a = 2;
        public const int AcroForm = 3;  //Catalog entry <AcroForm> - document's interactive form (AcroForm). Type - dictionary
        public const int AIS = 4;
        public const int AllOn = 5;
        public const int AllOff = 6;
        public const int Alpha = 7;
        public const int Alternate = 8;
        public const int AnyOn = 9;
        public const int AnyOff = 10;
        public const int Annot = 11;
        public const int Annots = 12;
        public const int AP = 13;
        public const int ArtBox = 14;
        public const int AS = 15;
        public const int Ascent = 16;
        public const int AvgWidth = 17;
        public const int BaseState = 18;
        public const int BaseFont = 19;
        public const int BC = 20;
        public const int BG = 21;
        public const int BBox = 22;
        public const int BitsPerComponent = 23;
        public const int BlackPoint = 24;
        public const int BM = 25;
        public const int Border = 26;
        public const int Bounds = 27;
        public const int BS = 28;
        public const int ByteRange = 29;
        public const int C0 = 30;
        public const int C1 = 31;
        public const int ca = 32;
        public const int CA = 33;
        public const int CalRGB = 34;
        public const int CalGray = 35;
        public const int CapHeight = 36;
        public const int Catalog = 37;
        public const int Category = 38;
        public const int Cert = 39;
        public const int CharSet = 40;
        public const int CIDFontType0 = 41;
        public const int CIDFontType2 = 42;
        public const int CIDSet = 43;
        public const int CIDSystemInfo = 44;
        public const int CIDToGIDMap = 45;
        public const int color = 46;
        public const int ColorSpace = 47;
        public const int Compatible = 48;
        public const int ContactInfo = 49;
        public const int Contents = 50;
        public const int Coords = 51;
        public const int Count = 52;
        public const int CreationDate = 53; // date: {D:YYYYMMDDhhmmssOHH'mm'}
        public const int Creator = 54;
        public const int CreatorInfo = 55;
        public const int CropBox = 56;
        public const int CS = 57;
        public const int D = 58;
        public const int DA = 59;
        public const int Data = 60;
        public const int DecodeParms = 61;
        public const int Descent = 62;
        public const int DeviceCMYK = 63;
        public const int DeviceGray = 64;
        public const int DeviceRGB = 65;
        public const int DCTDecode = 66;

        public const int Desc = 67;
        public const int Dest = 68;
        public const int DestOutputProfile = 69; //Output color profile  
        public const int Dests = 70;
        public const int DescendantFonts = 71;
        public const int DigestLocation = 72;
        public const int DigestMethod = 73;
        public const int DigestValue = 74;
        public const int DocMDP = 75;
        public const int Domain = 76;
        public const int DW = 77;
        public const int EF = 78;
        public const int EmbeddedFile = 79;
        public const int EmbeddedFiles = 80;
        public const int Encode = 81;
        public const int Encoding = 82;
        public const int Encrypt = 83;
        public const int Event = 84;
        public const int Export = 85;
        public const int ExportState = 86;
        public const int ExtGState = 87;
        public const int F = 88;
        public const int False = 89;
        public const int Fields = 90;
        public const int FileSpec = 91;
        public const int Filter = 92;
        public const int First = 93;
        public const int FirstChar = 94;
        public const int Fit = 95;
        public const int FitB = 96;
        public const int FitBH = 97;
        public const int FitBV = 98;
        public const int FitH = 99;
        public const int FitR = 100;
        public const int FitV = 101;
        public const int Flags = 102;
        public const int FlateDecode = 103;
        public const int Font = 104;
        public const int FontBBox = 105;
        public const int FontDescriptor = 106;
        public const int FontFamily = 107;
        public const int FontFile = 108;
        public const int FontFile2 = 109;
        public const int FontFile3 = 110;
        public const int FontName = 111;
        public const int FontStretch = 112;
        public const int FontWeight = 113;
        public const int Form = 114;
        public const int FormType = 115;
        public const int FT = 116; //What type of field resource has
        public const int Function = 117;
        public const int Functions = 118;
        public const int FunctionType = 119;
        public const int G = 120;
        public const int Gamma = 121;
        public const int Group = 122;
        /// <summary>
        /// Underscores are kept as written, so this field registers the name /GTS_PDFX.
        /// </summary>
        public const int GTS_PDFX = 123;
        public const int GTS_PDFA = 124;
        public const int GTS_PDFA1 = 125;
        public const int GTS_PDFXVersion = 126;
        public const int Height = 127;
        public const int I = 128;
        public const int ICCBased = 129;
        public const int Identity = 130;
        public const int IdentityH = 131;
        public const int Image = 132;
        public const int ImageB = 133;
        public const int ImageC = 134;
        public const int ImageI = 135;
        public const int ImageMask = 136;
        public const int Ind = 137;
        public const int Index = 138;
        public const int Info = 139;
        public const int ID = 140;
        public const int Intent = 141;
        public const int ItalicAngle = 142;
        public const int Kids = 143;
        public const int Lab = 144;
        public const int Lang = 145;
        public const int Language = 146;
        public const int Last = 147;
        public const int LastChar = 148;
        public const int Length = 149;
        public const int Length1 = 150;
        public const int Length2 = 151;
        public const int Length3 = 152;
        public const int Limits = 153;
        public const int Link = 154;
        public const int Location = 155;
        public const int Locked = 156;
        public const int Luminosity = 157;

        public const int Tag313 = 313;
        public const int M = 158;      // date: {D:YYYYMMDDhhmmssOHH'mm'}
        public const int Marked = 159;
        public const int MarkInfo = 160;
        public const int Mask = 161;
        public const int max = 162;
        public const int Matrix = 163;
        public const int MaxWidth = 164;
        public const int MD5 = 165;
        public const int MediaBox = 166;
        public const int Metadata = 167;
        public const int min = 168;
        public const int MK = 169;
        public const int ModDate = 170;
        public const int Multiply = 171;
        public const int N = 172;
        public const int Name = 173;
        public const int Names = 174;
        public const int Next = 175;
        public const int None = 176;
        public const int Normal = 177;
        public const int Nums = 178;

        public const int ObjStm = 179;
        public const int OC = 180;
        public const int OCG = 181;
        public const int OCGs = 182;
        public const int OCMD = 183;
        public const int OCProperties = 184;
        public const int OFF = 185;
        public const int ON = 186;
        public const int OpenType = 187;
        public const int OP = 188; // overprint in stroking mode
        public const int op = 189; // overprint in all other modes
        public const int OPM = 190;
        public const int Order = 191;
        public const int Ordering = 192;
        public const int Org = 193;
        public const int Outlines = 194;
        public const int OutputCondition = 195;
        public const int OutputConditionIdentifier = 196;
        public const int OutputIntent = 197;
        public const int OutputIntents = 198;

        public const int P = 199;
        public const int Page = 200;
        public const int PageLabels = 201;
        public const int Pages = 202;
        public const int PaintType = 203;
        public const int Params = 204;
        public const int Parent = 205;
        public const int Pattern = 206;
        public const int PatternType = 207;
        public const int PDF = 208;
        public const int Perms = 209; //Document Access Permissions
        public const int Preferred = 210;
        public const int Prev = 211;
        public const int Print = 212;
        public const int PrintState = 213;
        public const int ProcSet = 214;
        public const int Producer = 215;
        public const int Properties = 216;
        public const int QuadPoints = 217;

        public const int R = 218;
        public const int r = 219; //radius for pattern (shading)
        public const int Range = 220;
        public const int RBGroups = 221;
        public const int Reason = 222;
        public const int Rect = 223;
        public const int Reference = 224;
        public const int Registry = 225;
        public const int RegistryName = 226;
        public const int Resources = 227;
        public const int Root = 228;

        public const int S = 229;
        public const int SA = 230;
        public const int Separation = 231;
        public const int Size = 232;
        public const int SHA1 = 233;
        public const int Shading = 234;
        public const int ShadingType = 235;
        public const int Sig = 236;
        public const int SigFlags = 237;
        public const int SigRef = 238;
        public const int SMask = 239;
        public const int St = 240;
        public const int StemH = 241;
        public const int StemV = 242;
        public const int StructTreeRoot = 243;
        public const int Subfilter = 244;
        public const int Subtype = 245;
        public const int Supplement = 246;

        public const int T = 247;
        public const int Text = 248;
        public const int TilingType = 249;
        public const int Title = 250;
        public const int ToUnicode = 251;
        public const int TransformMethod = 252;
        public const int TransformParams = 253;
        public const int Transparency = 254;
        public const int Trapped = 255;
        public const int TrueType = 256;
        public const int Ttl = 257;
        public const int Tx = 258;
        public const int Type = 259;
        public const int Type0 = 260;
        public const int Type1 = 261;
        public const int Type1C = 262;

        public const int Unchanged = 263;
        public const int URI = 264;
        public const int Usage = 265;
        public const int User = 266;

        public const int V = 267;
        public const int VE = 268;
        public const int View = 269;
        public const int ViewState = 270;

        public const int Widget = 271;
        public const int Width = 272;
        public const int Widths = 273;
        public const int WhitePoint = 274;
        public const int W = 275;

        public const int XML = 276;
        public const int XObject = 277;
        public const int XRef = 278;
        public const int XRefStm = 314;
        public const int XStep = 279;
        public const int YStep = 280;
        public const int XHeight = 281;
        public const int XYZ = 282;
        public const int Zoom = 283;

        /// <summary>
        /// Fields with generic names such as Tag284 go through the same reflection pass as the rest
        /// and are registered under their own field names, here /Tag284.
        /// </summary>
        public const int Tag284 = 284;
        public const int Tag285 = 285;
        public const int Tag286 = 286;
        public const int Tag287 = 287;
        public const int Tag288 = 288;
        public const int Tag289 = 289;
        public const int Tag290 = 290;
        public const int Tag291 = 291;
        public const int Tag292 = 292;
        public const int Tag293 = 293;
        public const int Tag294 = 294;
        public const int X = 295;
        public const int Tag296 = 296;
        public const int Tag297 = 297;
        public const int Tag298 = 298;
        public const int Tag299 = 299;
        public const int Tag300 = 300;
        public const int PI = 301;
        public const int Tag302 = 302;
        public const int PiGlyphTag = 303;
        public const int Rotate = 304;
        public const int Tag305 = 305;
        public const int Tag306 = 306;
        public const int Tag307 = 307;
        public const int Tag308 = 308;
        public const int Tag309 = 309;
        public const int Tag310 = 310;
        public const int Tag311 = 311;
        /// <summary>
        /// Reverse lookup from id to slash-prefixed name. It is null until PopulateNameTable runs
        /// and is replaced by a new array on each call. Slot 0, and any id no field carries, stays
        /// null.
        /// </summary>
        private static string[] strings = null;
    }
}

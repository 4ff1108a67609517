/*
 * Wraps a relationship type URI with an integer code and converts implicitly to and from int. Two
 * static hashtables, one keyed by URI and one by code, are filled by the static constructor with
 * the known types. Create returns the registered entry for a URI, or registers a new one with a
 * fresh code. Equality, hashing and the int conversions go through the code alone, never the URI.
 */
using System;

namespace Dalronia.Packaging
{
	internal struct RelationshipType
	{
		/// <summary>
		/// Unknown matches the code the static constructor registers for the empty name, which is
		/// also what an unregistered int converts to.
		/// </summary>
		public const int Unknown = 0;
		public const int AFChunk = 1;
		public const int Theme = 2;
		public const int ThemeOverride = 3;
		public const int ReservedFourA = 4;
		public const int ReservedFourB = 4;
		public const int ReservedFourC = 4;
		public const int CustomXmlProps = 7;
		public const int DigitalSignatureOrigin = 8;
		public const int DigitalSignature = 9;
		public const int OleObject = 10;
		public const int Package = 11;
		public const int CoreProperties = 12;
		public const int CustomProperties = 13;
		public const int ExtendedProperties = 14;
		public const int Font = 15;
		public const int Image = 16;
		public const int PrinterSettings = 17;
		public const int Thumbnail = 18;
		public const int Video = 19;
		public const int VmlDrawing = 20;
		public const int Hyperlink = 21;
		public const int OfficeDocument = 22;
		public const int Styles = 23;
		// Codes the type table below registers for these relationships.
		public const int CustomXml = 120;
		public const int SharedStrings = 206;
		public const int Worksheet = 207;
		public const int SlideLayout = 302;

		/// <summary>
		/// Code used for every comparison, hash and int conversion.
		/// </summary>
		private readonly int id;
		/// <summary>
		/// The URI text, returned by Name and ToString; it plays no part in equality.
		/// </summary>
		private readonly string uri;

		/// <summary>
		/// Maps URI strings to entries; Hashtable returns null for a missing key, which Create
		/// checks for.
		/// </summary>
		private static readonly System.Collections.Hashtable byName;
		/// <summary>
		/// Maps boxed int codes to entries, and its Count feeds the code Create assigns to a new
		/// URI.
		/// </summary>
		private static readonly System.Collections.Hashtable byId;

		private RelationshipType(string name,int code)
		{
			uri = name;
			id = code;
		}

		/// <summary>
		/// Writes the entry into both tables, replacing any existing entry under the same name or
		/// code.
		/// </summary>
		private static RelationshipType Register(string name,int code)
		{
			RelationshipType type = new RelationshipType(name,code);
			byId[code]  = type;
			byName[name]  = type;

			return type;
		}
		


		/// <summary>
		/// Lookup is by exact string, case included, and a null name makes the Hashtable throw. A
		/// new URI gets 1000 + byId.Count. After the 42 entries the static constructor registers,
		/// the first new URI gets 1042 and the next 1043, and calling again with either URI returns
		/// the same entry.
		/// </summary>
		public static RelationshipType Create(string name)
		{
			object o = byName[name] ;
			if(o != null)
			{
				return ((RelationshipType)(o));
			}
			return Register(name,1000 + byId.Count);
		}

		/// <summary>
		/// Runs once before the type is first used. The empty name is registered with code 0 first,
		/// so the int conversion always has a fallback entry, and every code here is below 1000, so
		/// codes from Create cannot collide with them.
		/// </summary>
		static RelationshipType()
		{
			byName = new System.Collections.Hashtable();
			byId = new System.Collections.Hashtable();
			Register("",0);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/aFChunk",1);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/theme",2);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/themeOverride",3);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/customXml",120);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/customXmlProps",7);
			Register("http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/origin",8);
			Register("http://schemas.openxmlformats.org/package/2006/relationships/digital-signature/signature",9);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/oleObject",OleObject);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/package",Package);
			Register("http://schemas.openxmlformats.org/officedocument/2006/relationships/metadata/core-properties",CoreProperties);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/custom-properties",CustomProperties);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/extended-properties",ExtendedProperties);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/font",Font);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image",Image);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/printerSettings",PrinterSettings);
			Register("http://schemas.openxmlformats.org/package/2006/relationships/metadata/thumbnail",Thumbnail);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/video",Video);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/vmlDrawing",VmlDrawing);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/hyperlink",Hyperlink);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/comments",101);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings",102);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/endnotes",103);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable",104);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/footer",105);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/footnotes",106);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/glossaryDocument",107);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/header",108);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument",OfficeDocument);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/numbering",110);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles",Styles);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/webSettings",112);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/attachedTemplate",113);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/frame",114);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/subDocument",115);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/mailMergeSource",116);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/mailMergeHeaderS",117);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/transform",118);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/sharedStrings",206);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideLayout",302);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/slideMaster",303);
			Register("http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet",207);		}

		/// <summary>
		/// For a default-constructed value this is null, since only Register sets uri.
		/// </summary>
		public string Name
		{
			get
			{
				return uri;
			}
		}

		/// <summary>
		/// Accepts another RelationshipType or a boxed int and compares codes only; null and any
		/// other type, including a boxed long, give false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if(!(obj is RelationshipType))
			{
				if(obj is int)
				{
					return ((int)obj == id);
				}
				return false;
			}
			return ((RelationshipType)obj).id == id;
		}

		/// <summary>
		/// Uses the code, which keeps it consistent with Equals.
		/// </summary>
		public override int  GetHashCode()
		{
			return id;
		}

		public override string ToString()
		{
			return uri;
		}

		public static implicit operator int(RelationshipType value)
		{
			return value.id;
		}

		/// <summary>
		/// A code with no registered entry, such as 202, becomes the entry for code 0 with an empty
		/// Name; no new entry is created.
		/// </summary>
		public static implicit operator RelationshipType(int value)
		{
			object o = byId[value] ;
			if(o is RelationshipType)
			{
				return ((RelationshipType)(o));
			}
			return ((RelationshipType)byId[0] );
		}
		
		/// <summary>
		/// Compares codes only, so a default-constructed value, with code 0, equals the entry
		/// registered for the empty name.
		/// </summary>
		public static bool operator==(RelationshipType left,RelationshipType right)
		{
			return left.id == right.id;
		}
		
		public static bool operator!=(RelationshipType left,RelationshipType right)
		{
			return left.id != right.id;
		}

		/// <summary>
		/// Codes grouped by document kind. Not all of them are registered in the static
		/// constructor, so converting one of those, such as 119 or 202, gives the code-0 entry.
		/// </summary>
		public static class SlideTypes
		{

			public const int SlideLayout = 302;

			public const int SlideMaster = 303;
		}

		public static class SpreadsheetTypes
		{

			public const int Chartsheet = 202;

			public const int Dialogsheet = 203;

			public const int Macrosheet = 204;

			public const int ExternalLink = 205;

			public const int SharedStrings = 206;

			public const int SharedStringsAlias = 206;

			public const int Worksheet = 207;
		}

		public static class WordprocessingTypes
		{

			public const int Comments = 101;

			public const int DocumentSettings = 102;

			public const int Endnotes = 103;

			public const int FontTable = 104;

			public const int Footer = 105;

			public const int Footnotes = 106;

			public const int GlossaryDocument = 107;

			public const int Header = 108;

			public const int Numbering = 110;

			public const int WebSettings = 112;

			public const int AttachedTemplate = 113;

			public const int Frame = 114;

			public const int SubDocument = 115;

			public const int MailMergeSource = 116;

			public const int MailMergeHeaderSource = 117;

			public const int Transform = 118;

			public const int HyperlinkType = 119;

			public const int CustomXml = 120;
		}
	 }
}

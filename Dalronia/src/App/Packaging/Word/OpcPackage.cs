// Written from its callers (the WordprocessingML part classes in App/Packaging/Word): the part tree of
// an Open Packaging Conventions package. Every node can own child parts (AddPart); a part is named by
// its folder, stem and extension.
using System.Collections.Generic;
using System.IO;

namespace App.Packaging.Word
{
	/// <summary>A node of an OPC package: the package itself or one of its parts, with its child parts.</summary>
	internal abstract class OpcPackage
	{
		private readonly List<OpcPackage> parts = new List<OpcPackage>();

		protected OpcPackage(OpcPackage parent)
		{
			Parent = parent;
		}

		/// <summary>The node that owns this part; null for the package.</summary>
		public OpcPackage Parent { get; }

		/// <summary>The parts this node owns, in the order they were added.</summary>
		public IList<OpcPackage> Parts
		{
			get { return parts; }
		}

		/// <summary>Adds a child part and returns it.</summary>
		public T AddPart<T>(T part) where T : OpcPackage
		{
			parts.Add(part);
			return part;
		}
	}

	/// <summary>A part of a package: its content and relationship type and where it lies.</summary>
	internal abstract class BinaryPart : OpcPackage
	{
		protected BinaryPart(OpcPackage parent) : this(parent, 0) { }

		protected BinaryPart(OpcPackage parent, int index) : base(parent)
		{
			Index = index;
		}

		/// <summary>The number of a part that stands more than once (header1, footer2); 0 otherwise.</summary>
		public int Index { get; }

		public abstract string ContentType { get; }
		public abstract string RelationshipType { get; }
		public abstract string FileStem { get; }
		public abstract string FolderName { get; }

		public virtual string Extension
		{
			get { return ".xml"; }
		}

		/// <summary>The part's name in the package, such as /word/document.xml.</summary>
		public string PartName
		{
			get { return "/" + (FolderName.Length > 0 ? FolderName + "/" : "") + FileStem + Extension; }
		}
	}

	/// <summary>A part that holds XML.</summary>
	internal abstract class XmlPart : BinaryPart
	{
		protected XmlPart(OpcPackage parent) : base(parent) { }
		protected XmlPart(OpcPackage parent, int index) : base(parent, index) { }
	}

	/// <summary>The package: opened from a path or from its part streams.</summary>
	internal class PackagePart : OpcPackage
	{
		protected PackagePart(string path) : base(null)
		{
			Path = path;
		}

		protected PackagePart(ref List<KeyValuePair<string, Stream>> streams) : base(null)
		{
			Streams = streams;
		}

		public string Path { get; }
		public List<KeyValuePair<string, Stream>> Streams { get; }
	}

	/// <summary>Kind of a WordprocessingML document; chooses the main part's content type.</summary>
	internal enum DocumentPartKind
	{
		Document,
		MacroEnabledDocument,
		Template,
		MacroEnabledTemplate,
	}

	/// <summary>The docProps/core.xml part.</summary>
	internal class CorePropertiesPart : XmlPart
	{
		public CorePropertiesPart(OpcPackage parent) : base(parent) { }

		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-package.core-properties+xml"; }
		}

		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/package/2006/relationships/metadata/core-properties"; }
		}

		public override string FileStem
		{
			get { return "core"; }
		}

		public override string FolderName
		{
			get { return "docProps"; }
		}
	}

	/// <summary>The vbaData.xml part under a VBA project part.</summary>
	internal class VbaProjectBinary : XmlPart
	{
		public VbaProjectBinary(OpcPackage parent) : base(parent) { }

		public override string ContentType
		{
			get { return "application/vnd.ms-word.vbaData+xml"; }
		}

		public override string RelationshipType
		{
			get { return "http://schemas.microsoft.com/office/2006/relationships/wordVbaData"; }
		}

		public override string FileStem
		{
			get { return "vbaData"; }
		}

		public override string FolderName
		{
			get { return "word"; }
		}
	}
}

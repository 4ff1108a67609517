using System.Collections.Generic;

namespace App.Packaging.Word.Parts
{
	#region Subclasses
	
	#region AttachedToolbarsPart

	/// <summary>
	/// Represents a *attachedToolbars.bin* part in a package.
	/// </summary>
	internal class AttachedToolbarsPart : BinaryPart
	{
		/// <summary>
		/// Initializes a new instance of the AttachedToolbarsPart class.
		/// </summary>
		/// <param name="parent"></param>
		internal AttachedToolbarsPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return "application/vnd.ms-word.attachedToolbars"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.microsoft.com/office/2006/relationships/attachedToolbars"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "attachedToolbars"; }
		}
		
		/// <summary> Gets the file extension of the part. </summary>
		public override string Extension
		{
			// Extension is overridden to ".bin", so the file is named attachedToolbars.bin.
			get { return ".bin"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#endregion
	
	#region

	/// <summary>
	/// Provides a package that represents a WordprocessingML document.
	/// </summary>
	internal class WordprocessingDocument : PackagePart
	{
		#region Protected members

		protected DocumentPartKind KindField;
		protected CorePropertiesPart CorePropertiesField;
		protected MainDocumentPart MainPartField;

		#endregion

		#region Constructors
		
		/// <summary>
		/// Initializes a new instance of the WordprocessingDocument class
		/// from the specified file.
		/// </summary>
		protected WordprocessingDocument(string path
		                  , DocumentPartKind type)
			: base(path)
		{
			switch (type)
			{
				// Each kind maps to its own main content type. The part name and folder are the
				// same for all four.
				case DocumentPartKind.Document:
					MainPartField = new MainDocumentPart(this, "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
					break;
				case DocumentPartKind.MacroEnabledDocument:
					MainPartField = new MainDocumentPart(this, "application/vnd.ms-word.document.macroEnabled.main+xml");
					break;
				case DocumentPartKind.Template:
					MainPartField = new MainDocumentPart(this, "application/vnd.openxmlformats-officedocument.wordprocessingml.template.main+xml");
					break;
				case DocumentPartKind.MacroEnabledTemplate:
					MainPartField = new MainDocumentPart(this, "application/vnd.ms-word.template.macroEnabledTemplate.main+xml");
					break;
			}
			
			KindField = type;
			
			// The main part is registered during construction, so MainPart is available as soon as
			// Create returns.
			AddPart(MainPartField);
		}
		
		/// <summary>
		/// Initializes a new instance of the WordprocessingDocument class
		/// from the specified stream.
		/// </summary>
		protected WordprocessingDocument(ref List<KeyValuePair<string, System.IO.Stream>> streams
		                  , DocumentPartKind type)
			: base(ref streams)
		{
			// Keep this mapping identical to the path constructor above; the two differ only in
			// how the base package is opened.
			switch (type)
			{
				case DocumentPartKind.Document:
					MainPartField = new MainDocumentPart(this, "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml");
					break;
				case DocumentPartKind.MacroEnabledDocument:
					MainPartField = new MainDocumentPart(this, "application/vnd.ms-word.document.macroEnabled.main+xml");
					break;
				case DocumentPartKind.Template:
					MainPartField = new MainDocumentPart(this, "application/vnd.openxmlformats-officedocument.wordprocessingml.template.main+xml");
					break;
				case DocumentPartKind.MacroEnabledTemplate:
					MainPartField = new MainDocumentPart(this, "application/vnd.ms-word.template.macroEnabledTemplate.main+xml");
					break;
			}
			
			KindField = type;
			
			AddPart(MainPartField);
		}
		
		/// <summary>
		/// Creates a new instance of the WordprocessingDocument initialized with a document found
		/// at the specified path.
		/// </summary>
		/// <param name="path">The path for the document to open.</param>
		/// <param name="type">Type of document.</param>
		/// <returns>An instance of WordprocessingDocument class.</returns>
		public static WordprocessingDocument Create(string path
		                             , DocumentPartKind type)
		{
			WordprocessingDocument retValue = new WordprocessingDocument(path, type);
			return retValue;
		}
		
		/// <summary>
		/// Creates a new instance of the WordprocessingDocument initialized with the specified stream.
		/// </summary>
		/// <param name="streams">The stream containing the document.</param>
		/// <param name="type">Type of document.</param>
		/// <returns>An instance of WordprocessingDocument class.</returns>
		public static WordprocessingDocument Create(ref List<KeyValuePair<string, System.IO.Stream>> streams
		                             , DocumentPartKind type)
		{
			WordprocessingDocument retValue = new WordprocessingDocument(ref streams, type);
			return retValue;
		}

		#endregion

		#region Properties
		
		/// <summary>
		/// Gets or sets the kind of the document.
		/// </summary>
		public DocumentPartKind Kind
		{
			get { return KindField; }
			// Only the stored value changes. The main part keeps the content type chosen at
			// construction.
			set { KindField = value; }
		}

		/// <summary> Gets an instance of the CorePropertiesPart. </summary>
		public CorePropertiesPart CoreProperties
		{
			get
			{
				return CorePropertiesField;
			}
		}

		/// <summary> Gets an instance of the MainDocumentPart. </summary>
		public MainDocumentPart MainPart
		{
			get
			{
				return MainPartField;
			}
		}
		
		#endregion
	}
	
	#endregion
}

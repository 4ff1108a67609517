namespace App.Packaging.Word
{
	#region PackagePart subclasses

	/// <summary>
	/// Represents a *vbaProject.bin* part in a WordprocessingML package.
	/// </summary>
	internal class VbaProjectPart : BinaryPart
	{
		#region Protected members
		
		/// <summary>
		/// Stays null until VbaBinary is first read; that getter is the only shown place that sets
		/// it.
		/// </summary>
		protected VbaProjectBinary VbaBinaryField;
		
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the VbaProjectPart class.
		/// </summary>
		/// <param name="parent"></param>
		internal VbaProjectPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			// The content type and relationship type together identify this part as the VBA
			// project, so change them only as a pair.
			get { return "application/vnd.ms-office.vbaProject"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.microsoft.com/office/2006/relationships/vbaProject"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "vbaProject"; }
		}
		
		/// <summary> Gets the file extension of the part. </summary>
		public override string Extension
		{
			get { return ".bin"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
		
		/// <summary> Gets an instance of the VBA project binary. </summary>
		public VbaProjectBinary VbaBinary
		{
			get
			{
				// The first read creates the binary and registers it with AddPart. Later reads
				// return the same instance, so it is added at most once. Reading this property
				// therefore changes the package.
				if (VbaBinaryField == null)
					VbaBinaryField = AddPart(new VbaProjectBinary(this));
				return VbaBinaryField;
			}
		}
	}
	
	#endregion
}

namespace App.Packaging.Word.Parts
{
	#region Sub classes
	
	#region CommentsPart

	/// <summary>
	/// Represents a *comments.xml* part in a WordprocessingML package.
	/// </summary>
	internal class CommentsPart : BinaryPart
	{
		/// <summary>
		/// Initializes a new instance of the CommentsPart class.
		/// </summary>
		/// <param name="parent"></param>
		internal CommentsPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			// Although it derives from BinaryPart, it advertises the WordprocessingML comments XML
			// content type.
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.comments+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/comments"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "comments"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#region EndnotesPart

	/// <summary>
	/// Represents a *endnotes.xml* part in a WordprocessingML package.
	/// </summary>
	internal class EndnotesPart : BinaryPart
	{
		/// <summary>
		/// Initializes a new instance of the EndnotesPart class.
		/// </summary>
		/// <param name="parent"></param>
		public EndnotesPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.endnotes+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/endnotes"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "endnotes"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#region FontTablePart

	/// <summary>
	/// Represents a *fontTable.xml* part in a WordprocessingML package.
	/// </summary>
	internal class FontTablePart : XmlPart
	{
		/// <summary>
		/// Initializes a new instance of the FontTablePart class.
		/// </summary>
		/// <param name="parent"></param>
		public FontTablePart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			// Font table, numbering, settings and styles derive from XmlPart, while the other
			// WordprocessingML parts here derive from BinaryPart.
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.fontTable+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/fontTable"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "fontTable"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#region FooterPart

	/// <summary>
	/// Represents a *footerN.xml* part in a WordprocessingML package.
	/// </summary>
	internal class FooterPart : BinaryPart
	{
		/// <summary>
		/// Initializes a new instance of the FooterPart class.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="index"></param>
		public FooterPart(OpcPackage parent, int index) : base(parent, index) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.footer+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/footer"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			// Index comes from MainDocumentPart.AddFooter, which starts at 1, so the third footer
			// added is named "footer3".
			get { return "footer" + Index; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#region FootnotesPart

	/// <summary>
	/// Represents a *footnotes.xml* part in a WordprocessingML package.
	/// </summary>
	internal class FootnotesPart : BinaryPart
	{
		/// <summary>
		/// Initializes a new instance of the FootnotesPart class.
		/// </summary>
		/// <param name="parent"></param>
		public FootnotesPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.footnotes+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/footnotes"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "footnotes"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#region MainDocumentPart

	/// <summary>
	/// Represents a *document.xml* part in a WordprocessingML package.
	/// </summary>
	internal class MainDocumentPart : BinaryPart
	{
		#region Protected members

		/// <summary>
		/// Each of these fields stays null until its property is first read. The getters below
		/// create and register the part at that moment.
		/// </summary>
		protected StylesPart StylesField;
		protected FontTablePart FontTableField;
		protected NumberingPart NumberingField;
		protected SettingsPart SettingsField;
		protected FootnotesPart FootnotesField;
		protected EndnotesPart EndnotesField;
		protected CommentsPart CommentsField;
		protected VbaProjectPart VbaProjectField;
		protected GlossaryDocumentPart GlossaryDocumentField;
		protected CustomizationsPart CustomizationsField;
		/// <summary>
		/// These counters only grow and supply the N in headerN and footerN, so a number is never
		/// reused within one main part.
		/// </summary>
		protected int headerCount;
		protected int footerCount;
		/// <summary>
		/// The shown constructor always overwrites this default with its argument.
		/// </summary>
		private string contentType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document.main+xml";
		
		#endregion
		
		/// <summary>
		/// Initializes a new instance of the MainDocumentPart class.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="contentType"></param>
		public MainDocumentPart(OpcPackage parent, string contentType) : base(parent)
		{
			// The caller chooses the content type, which lets one class serve documents,
			// templates, macro-enabled variants and the glossary.
			this.contentType = contentType;
		}
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return contentType; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "document"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return "word"; }
		}

		/// <summary> Gets an instance of the CustomizationsPart. </summary>
		public CustomizationsPart Customizations
		{
			get
			{
				// This follows the same lazy pattern as the getters below, so merely reading the
				// property adds a customizations part to this document.
				if (CustomizationsField == null)
				{
					CustomizationsField = new CustomizationsPart(this);
					AddPart(CustomizationsField);
				}
				return CustomizationsField;
			}
		}
		
		/// <summary> Gets an instance of the GlossaryDocumentPart. </summary>
		public GlossaryDocumentPart GlossaryDocument
		{
			get
			{
				if (GlossaryDocumentField == null)
				{
					// The glossary is itself a MainDocumentPart, so its Styles, Settings and other
					// getters create parts owned by the glossary rather than by this document.
					GlossaryDocumentField = new GlossaryDocumentPart(this, "application/vnd.openxmlformats-officedocument.wordprocessingml.document.glossary+xml");
					AddPart(GlossaryDocumentField);
				}
				return GlossaryDocumentField;
			}
		}

		/// <summary> Gets an instance of the StylesPart. </summary>
		public StylesPart Styles
		{
			get
			{
				if (StylesField == null)
				{
					StylesField = new StylesPart(this);
					AddPart(StylesField);
				}
				return StylesField;
			}
		}
		
		/// <summary> Gets an instance of the SettingsPart. </summary>
		public SettingsPart Settings
		{
			get
			{
				if (SettingsField == null)
				{
					SettingsField = new SettingsPart(this);
					AddPart(SettingsField);
				}
				return SettingsField;
			}
		}
		
		/// <summary> Gets an instance of the NumberingPart. </summary>
		public NumberingPart Numbering
		{
			get
			{
				if (NumberingField == null)
				{
					NumberingField = new NumberingPart(this);
					AddPart(NumberingField);
				}
				return NumberingField;
			}
		}
		
		/// <summary> Gets an instance of the FontTablePart. </summary>
		public FontTablePart FontTable
		{
			get
			{
				if (FontTableField == null)
				{
					FontTableField = new FontTablePart(this);
					AddPart(FontTableField);
				}
				return FontTableField;
			}
		}
		
		/// <summary> Gets an instance of the FootnotesPart. </summary>
		public FootnotesPart Footnotes
		{
			get
			{
				if (FootnotesField == null)
				{
					FootnotesField = new FootnotesPart(this);
					AddPart(FootnotesField);
				}
				return FootnotesField;
			}
		}
		
		/// <summary> Gets an instance of the EndnotesPart. </summary>
		public EndnotesPart Endnotes
		{
			get
			{
				if (EndnotesField == null)
				{
					EndnotesField = new EndnotesPart(this);
					AddPart(EndnotesField);
				}
				return EndnotesField;
			}
		}
		
		/// <summary> Gets an instance of the CommentsPart. </summary>
		public CommentsPart Comments
		{
			get
			{
				if (CommentsField == null)
				{
					CommentsField = new CommentsPart(this);
					AddPart(CommentsField);
				}
				return CommentsField;
			}
		}
		
		/// <summary> Gets an instance of the VbaProjectPart. </summary>
		public VbaProjectPart VbaProject
		{
			get
			{
				// This relies on AddPart returning the part it was given, so assignment and
				// registration happen in one statement.
				if (VbaProjectField == null)
					VbaProjectField = AddPart(new VbaProjectPart(this));
				return VbaProjectField;
			}
		}

		/// <summary> Adds a new instance of the HeaderPart in the collection of headers. </summary>
		public HeaderPart AddHeader()
		{
			// The counter is increased before the part is built, so the first call creates
			// header1, not header0.
			return AddPart(new HeaderPart(this, headerCount = headerCount + 1));
		}
		
		/// <summary> Adds a new instance of the FooterPart in the collection of footers. </summary>
		public FooterPart AddFooter()
		{
			// Footers are numbered the same way as headers but with their own counter, so footer1
			// can exist alongside header1.
			return AddPart(new FooterPart(this, footerCount = footerCount + 1));
		}
	}
	
	#endregion
	
	#region GlossaryDocumentPart

	/// <summary>
	/// Represents a *glossary/document.xml* part in a WordprocessingML package.
	/// </summary>
	internal class GlossaryDocumentPart : MainDocumentPart
	{
		/// <summary>
		/// Initializes a new instance of the GlossaryDocumentPart class.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="contentType"></param>
		public GlossaryDocumentPart(OpcPackage parent, string contentType) : base(parent, contentType) { }
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			// Only the relationship type and the folder differ from the main document. FileStem
			// stays "document" from the base class.
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/glossaryDocument"; }
		}

		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			// Combined with the inherited stem, this gives the glossary/document part.
			get { return "glossary"; }
		}
	}
	
	#endregion
	
	#region HeaderPart

	/// <summary>
	/// Represents a *headerN.xml* part in a WordprocessingML package.
	/// </summary>
	internal class HeaderPart : BinaryPart
	{
		/// <summary>
		/// Initializes a new instance of the HeaderPart class.
		/// </summary>
		/// <param name="parent"></param>
		/// <param name="index"></param>
		public HeaderPart(OpcPackage parent, int index) : base(parent, index) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.header+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/header"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "header" + Index; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#region CustomizationsPart

	/// <summary>
	/// Represents a *customizations.xml* part in a WordprocessingML package.
	/// </summary>
	internal class CustomizationsPart : BinaryPart
	{
		/// <summary>
		/// Created on the first read of AttachedToolbars and reused afterwards.
		/// </summary>
		private AttachedToolbarsPart attachedToolbarsField;
		
		/// <summary>
		/// Initializes a new instance of the CustomizationsPart class.
		/// </summary>
		/// <param name="parent"></param>
		public CustomizationsPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return "application/vnd.ms-word.keyMapCustomizations+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.microsoft.com/office/2006/relationships/keyMapCustomizations"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "customizations"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}

		/// <summary> Gets an instance of the AttachedToolbarsPart. </summary>
		public AttachedToolbarsPart AttachedToolbars
		{
			get
			{
				// Reading AttachedToolbars adds the part under the customizations part, not under
				// the main document.
				if (attachedToolbarsField == null)
				{
					attachedToolbarsField = new AttachedToolbarsPart(this);
					AddPart(attachedToolbarsField);
				}
				return attachedToolbarsField;
			}
		}
	}
	
	#endregion
	
	#region NumberingPart

	/// <summary>
	/// Represents a *numbering.xml* part in a WordprocessingML package.
	/// </summary>
	internal class NumberingPart : XmlPart
	{
		/// <summary>
		/// Initializes a new instance of the NumberingPart class.
		/// </summary>
		/// <param name="parent"></param>
		public NumberingPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.numbering+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/numbering"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "numbering"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#region SettingsPart

	/// <summary>
	/// Represents a *settings.xml* part in a WordprocessingML package.
	/// </summary>
	internal class SettingsPart : XmlPart
	{
		/// <summary>
		/// Initializes a new instance of the SettingsPart class.
		/// </summary>
		/// <param name="parent"></param>
		internal SettingsPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.settings+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/settings"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "settings"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
	
	#endregion
}

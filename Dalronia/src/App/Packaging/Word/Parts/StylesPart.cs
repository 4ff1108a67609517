namespace App.Packaging.Word.Parts
{
	#region

	/// <summary>
	/// Represents a *styles.xml* part in a WordprocessingML package.
	/// </summary>
	internal class StylesPart : XmlPart
	{
		/// <summary>
		/// Initializes a new instance of the StylesPart class.
		/// </summary>
		/// <param name="parent"></param>
		public StylesPart(OpcPackage parent) : base(parent, 0) { }
		
		/// <summary> Gets the string value that represents the content type of the part. </summary>
		public override string ContentType
		{
			// Created once by MainDocumentPart.Styles, which passes the main document as parent.
			// Change the content type and relationship type together.
			get { return "application/vnd.openxmlformats-officedocument.wordprocessingml.styles+xml"; }
		}
		
		/// <summary> Gets the relationship type of the part. </summary>
		public override string RelationshipType
		{
			get { return "http://schemas.openxmlformats.org/officeDocument/2006/relationships/styles"; }
		}
		
		/// <summary> Gets the file name of the part without extension. </summary>
		public override string FileStem
		{
			get { return "styles"; }
		}
		
		/// <summary> Gets the folder of the part relative to the package. </summary>
		public override string FolderName
		{
			get { return ""; }
		}
	}
	
	#endregion
}

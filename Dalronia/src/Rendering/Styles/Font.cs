/*
 * Holds the settings of one stylesheet font entry, filled by StylesheetReader.ReadFontElement from
 * the font element's children and kept in Stylesheet.Fonts by position. The nullable flags and
 * sentinel values let a consumer tell a setting that was never given from one given as false or
 * zero.
 */
namespace Dalronia.Rendering.Styles
{
	using Dalronia.Documents.Theme;


	class Font
	{
		private bool? bold;
		private int colorIndex;
		private Dalronia.Drawing.Colors.ColorValue color;
		private bool? italic;
		private bool? underline;
		private Dalronia.Xml.Attributes.IdentifierAttribute family;
		private double size;
		private Dalronia.Xml.Attributes.IdentifierAttribute scheme;
		private Dalronia.Xml.Attributes.IdentifierAttribute vertAlign;
		private string name;
		private bool? strike;

		/// <summary>
		/// Null flags, ColorIndex int.MinValue and Size NaN are what remain when the element has no
		/// matching child; Size NaN matches the default of StyleKeys.SizeKey. Name starts empty,
		/// not null.
		/// </summary>
		public Font()
		{
			bold = null;
			colorIndex = int.MinValue;
			color = null;
			italic = null;
			underline = null;
			family = null;
			size = double.NaN;
			scheme = null;
			vertAlign = null;
			name = "";
			strike = null;
		}

		public bool? Strike
		{
			get { return this.strike; }
			set { this.strike = value; }
		}

		public string Name
		{
			get { return this.name; }
			set { this.name = value; }
		}

		public bool? Bold
		{
			get { return this.bold; }
			set { this.bold = value; }
		}

		public int ColorIndex
		{
			get { return this.colorIndex; }
			set { this.colorIndex = value; }
		}

		public Dalronia.Drawing.Colors.ColorValue Color
		{
			get { return this.color; }
			set { this.color = value; }
		}

		public bool? Italic
		{
			get { return this.italic; }
			set { this.italic = value; }
		}

		public bool? Underline
		{
			get { return this.underline; }
			set { this.underline = value; }
		}

		public Dalronia.Xml.Attributes.IdentifierAttribute Family
		{
			get { return this.family; }
			set { this.family = value; }
		}

		public double Size
		{
			get { return this.size; }
			set { this.size = value; }
		}

		public Dalronia.Xml.Attributes.IdentifierAttribute Scheme
		{
			get { return this.scheme; }
			set { this.scheme = value; }
		}

		public Dalronia.Xml.Attributes.IdentifierAttribute VertAlign
		{
			get { return this.vertAlign; }
			set { this.vertAlign = value; }
		}
	}

}

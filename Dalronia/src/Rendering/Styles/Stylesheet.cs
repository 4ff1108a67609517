/*
 * Stores the parsed style tables of a document, each as an int-keyed dictionary of objects, plus
 * the theme color scheme used to resolve theme colors. StylesheetReader.Load registers these
 * dictionaries as targets and fills them; the typed Get methods then look up an entry and cast it.
 * Most tables are keyed by the entry's position in its source collection, and number formats by
 * their own id.
 */
using System.Collections.Generic;

namespace Dalronia.Rendering.Styles
{
	using Dalronia.Documents.Theme;

	class Stylesheet
	{
		/// <summary>
		/// Must be set before StylesheetReader.Load reads any color that refers to a theme index,
		/// since ReadColor calls Theme.GetColor directly.
		/// </summary>
		public ThemeColorScheme Theme;

		private Dictionary<int, object> fonts = new Dictionary<int, object>();
		private Dictionary<int, object> borders = new Dictionary<int, object>();
		private Dictionary<int, object> fills = new Dictionary<int, object>();
		private Dictionary<int, object> colors = new Dictionary<int, object>();
		private Dictionary<int, object> cellStyles = new Dictionary<int, object>();
		private Dictionary<int, object> cellFormats = new Dictionary<int, object>();
		private Dictionary<int, object> cellStyleFormats = new Dictionary<int, object>();
		private Dictionary<int, object> protections = new Dictionary<int, object>();
		private Dictionary<int, object> numberFormats = new Dictionary<int, object>();
		private Dictionary<int, object> differentialFormats = new Dictionary<int, object>();

		/// <summary>
		/// The setters replace the dictionary object, and a StylesheetReader that has already
		/// registered the old dictionary keeps filling that one, so replace tables only before
		/// Load.
		/// </summary>
		public Dictionary<int, object> Fonts
		{
			get { return this.fonts; }
			set { this.fonts = value; }
		}

		public Dictionary<int, object> Borders
		{
			get { return this.borders; }
			set { this.borders = value; }
		}

		public Dictionary<int, object> Fills
		{
			get { return this.fills; }
			set { this.fills = value; }
		}

		public Dictionary<int, object> Colors
		{
			get { return this.colors; }
			set { this.colors = value; }
		}

		public Dictionary<int, object> CellStyles
		{
			get { return this.cellStyles; }
			set { this.cellStyles = value; }
		}

		public Dictionary<int, object> CellFormats
		{
			get { return this.cellFormats; }
			set { this.cellFormats = value; }
		}

		public Dictionary<int, object> CellStyleFormats
		{
			get { return this.cellStyleFormats; }
			set { this.cellStyleFormats = value; }
		}

		public Dictionary<int, object> Protections
		{
			get { return this.protections; }
			set { this.protections = value; }
		}

		public Dictionary<int, object> NumberFormats
		{
			get { return this.numberFormats; }
			set { this.numberFormats = value; }
		}

		public Dictionary<int, object> DifferentialFormats
		{
			get { return this.differentialFormats; }
			set { this.differentialFormats = value; }
		}

		/// <summary>
		/// Returns null when no font has that index; an entry of another type raises
		/// InvalidCastException at the cast. The other Get methods follow the same pattern.
		/// </summary>
		public Font GetFont(int index)
		{
			object value = null;

			if (this.Fonts.TryGetValue(index, out value))
			{
				return (Font)value;
			}

			return null;
		}

		/// <summary>
		/// Entries would come from ReadDifferentialFormat, which adds nothing, so after Load this
		/// returns null for every index unless entries are added elsewhere.
		/// </summary>
		public EmptyElement GetDifferentialFormat(int index)
		{
			object value = null;

			if (this.DifferentialFormats.TryGetValue(index, out value))
			{
				return (EmptyElement)value;
			}

			return null;
		}

		/// <summary>
		/// Looks up by number format id, not by position, because ReadNumberFormat keys entries by
		/// NumberFormatId.
		/// </summary>
		public NumberFormat GetNumberFormat(int index)
		{
			object value = null;

			if (this.NumberFormats.TryGetValue(index, out value))
			{
				return (NumberFormat)value;
			}

			return null;
		}

		public RenderOptions GetCellStyleFormat(int index)
		{
			object value = null;

			if (this.CellStyleFormats.TryGetValue(index, out value))
			{
				return (RenderOptions)value;
			}

			return null;
		}

		public RenderOptions GetCellFormat(int index)
		{
			object value = null;

			if (this.CellFormats.TryGetValue(index, out value))
			{
				return (RenderOptions)value;
			}

			return null;
		}

		public RenderOptions GetCellStyle(int index)
		{
			object value = null;

			if (this.CellStyles.TryGetValue(index, out value))
			{
				return (RenderOptions)value;
			}

			return null;
		}

		public Dalronia.Drawing.Colors.ColorValue GetColor(int index)
		{
			object value = null;

			if (this.Colors.TryGetValue(index, out value))
			{
				return (Dalronia.Drawing.Colors.ColorValue)value;
			}

			return null;
		}

		/// <summary>
		/// Fills hold a ColorValue, or null when the fill element produced no color, so null here
		/// can mean either a missing index or a stored null.
		/// </summary>
		public Dalronia.Drawing.Colors.ColorValue GetFill(int index)
		{
			object value = null;

			if (this.Fills.TryGetValue(index, out value))
			{
				return (Dalronia.Drawing.Colors.ColorValue)value;
			}

			return null;
		}

		public Border GetBorder(int index)
		{
			object value = null;

			if (this.Borders.TryGetValue(index, out value))
			{
				return (Border)value;
			}

			return null;
		}
	}

}

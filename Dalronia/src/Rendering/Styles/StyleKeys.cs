/*
 * Declares shared Key instances, each carrying the default value for its style property, such as
 * NaN for size and false for bold and hidden.
 */
using System;

namespace Dalronia.Rendering.Styles
{
	using Dalronia.Documents.Theme;

	class StyleKeys
	{
		public static Dalronia.Documents.Theme.Key<bool?> Bold = new Key<bool?>(false);
		public static Dalronia.Documents.Theme.Key<Border> Border = new Key<Border>(null);
		public static Dalronia.Documents.Theme.Key<RenderOptions> CellFormatKey = new Key<RenderOptions>(null);
		public static Dalronia.Documents.Theme.Key<double> SizeKey = new Key<double>(Double.NaN);
		public static Dalronia.Documents.Theme.Key<NumberFormat> NumberFormatKey = new Key<NumberFormat>(null);
		/// <summary>
		/// The default is one Font instance, created once when the class is first used.
		/// </summary>
		public static Dalronia.Documents.Theme.Key<Font> Font = new Key<Font>(new Font());
		public static Dalronia.Documents.Theme.Key<bool> HiddenKey = new Key<bool>(false);
	}
}

using Dalronia.Drawing.Colors;

namespace Dalronia.Formatting
{
	/// <summary>
	/// Settings for underline, overline and line-through: whether each is on, and its style, color
	/// and width.
	/// </summary>
	internal class DecorationStyle
	{
		public bool underline;
		public BorderStyle underlineStyle;
		public ColorValue underlineColor;
		public double underlineWidth;
		
		public bool underlineContinuous = true;

		
		public bool overline;
		public ColorValue overlineColor;
		public BorderStyle overlineStyle;
		public double overlineWidth;
		
		public ColorValue lineThroughColor;
		public BorderStyle lineThroughStyle;
		public double lineThroughWidth;
		public bool lineThrough;
		public bool overlineContinuous = true;
		
		/// <summary>
		/// Unlike the other two lines this flag defaults to false, so line-through counts as
		/// non-continuous unless it is set.
		/// </summary>
		public bool lineThroughContinuous;
		
		// The settings above under the hidden names the painters and readers use (Area.DecorationPainter,
		// Area.PaintUnderline, ReportItemBox.CreateListStyle).
		public bool n6035 { get { return underline; } set { underline = value; } }
		public BorderStyle n0391 { get { return underlineStyle; } set { underlineStyle = value; } }
		public ColorValue n6046 { get { return underlineColor; } set { underlineColor = value; } }
		public double n05EF { get { return underlineWidth; } set { underlineWidth = value; } }
		public bool n6038 { get { return underlineContinuous; } set { underlineContinuous = value; } }
		public bool n807C { get { return overline; } set { overline = value; } }
		public BorderStyle n8079 { get { return overlineStyle; } set { overlineStyle = value; } }
		public ColorValue n8076 { get { return overlineColor; } set { overlineColor = value; } }
		public double n8077 { get { return overlineWidth; } set { overlineWidth = value; } }
		public bool n7870 { get { return overlineContinuous; } set { overlineContinuous = value; } }
		public bool n6048 { get { return lineThrough; } set { lineThrough = value; } }
		public BorderStyle n6049 { get { return lineThroughStyle; } set { lineThroughStyle = value; } }
		public ColorValue n8073 { get { return lineThroughColor; } set { lineThroughColor = value; } }
		public double n8074 { get { return lineThroughWidth; } set { lineThroughWidth = value; } }
		public bool n7871 { get { return lineThroughContinuous; } set { lineThroughContinuous = value; } }

		public bool IsDecorated()
		{
			return underline || overline || lineThrough;
		}

		/// <summary>
		/// True when any active decoration is non-continuous, so that decoration has to be broken
		/// into separate segments.
		/// </summary>
		public bool NeedsSplitting()
		{
			return (underline && !underlineContinuous) || (overline && !overlineContinuous) || (lineThrough && !lineThroughContinuous);
		}

		/// <summary>NeedsSplitting under the hidden name the decoration painter calls it by.</summary>
		public bool n807E()
		{
			return NeedsSplitting();
		}		
	}
}

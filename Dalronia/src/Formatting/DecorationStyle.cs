/*
 * Text line decorations, namely underline, overline and line-through, each with on flag, style,
 * color, width and continuity flag.
 */
using Dalronia.Drawing.Colors;

namespace Dalronia.Formatting
{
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
		
		public bool lineThroughContinuous;
		
		public bool IsDecorated()
		{
			return underline || overline || lineThrough;
		}

		/// <summary>
		/// True when an active decoration is not continuous; lineThroughContinuous defaults to
		/// false while the others default to true, so turning on only lineThrough makes this true.
		/// </summary>
		public bool NeedsSplitting()
		{
			return (underline && !underlineContinuous) || (overline && !overlineContinuous) || (lineThrough && !lineThroughContinuous);
		}
	}
}

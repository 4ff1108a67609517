/*
 * Holds one gradient stop: a position and two colours. ShadingPaint treats Color as the colour
 * reaching the stop and Out as the one leaving it, and splits the stop into a near-hard step when
 * they differ.
 */
namespace Dalronia.Drawing.Colors
{
	internal class ColorStop
	{
		private double position;
		private ColorValue color;
		private ColorValue outColor;

		public ColorStop( double position,  ColorValue color,  ColorValue outColor)
		{
			this.position=position;
			this.color= color;
			this.outColor= outColor;
		}
		public double Position
		{
			get
			{
				return position;
			}
			set
			{
				position=value;
			}
		}
		public ColorValue Color
		{
			get
			{
				return color;
			}
			set
			{
				color=value;
			}
		}
		public ColorValue Out
		{
			get
			{
				return outColor;
			}
			set
			{
				outColor=value;
			}
		}
	}
}

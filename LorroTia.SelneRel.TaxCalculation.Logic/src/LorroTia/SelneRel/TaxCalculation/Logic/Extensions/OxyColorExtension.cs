namespace LorroTia.SelneRel.TaxCalculation.Logic.Extensions
{
	using System.Drawing;

	using OxyPlot;

	/// <summary>
	/// Class which adds extensions for OxyColor.
	/// </summary>
	public static class OxyColorExtension
	{
		/// <summary>
		/// Converts the <see cref="Color" /> to an <see cref="OxyColor" />.
		/// </summary>
		/// <param name="color">The color to convert.</param>
		/// <returns>
		/// An OxyColor instance.
		/// </returns>
		public static OxyColor ToOxyColor(this Color color)
		{
			// The alpha channel is carried over, so transparent palette colors stay transparent.
			return OxyColor.FromArgb(color.A, color.R, color.G, color.B);
		}

		/// <summary>
		/// Converts the <see cref="Color" /> to an <see cref="OxyColor" />.
		/// </summary>
		/// <param name="color">The color to convert.</param>
		/// <returns>
		/// An OxyColor instance.
		/// </returns>
		public static OxyColor? ToOxyColor(this Color? color)
		{
			// A null color maps to a null OxyColor instead of a default color, so "unset" is
			// preserved.
			if (color == null)
			{
				return null;
			}

			return color.Value.ToOxyColor();
		}

		/// <summary>
		/// Converts the <see cref="OxyColor" /> to an <see cref="Color" />.
		/// </summary>
		/// <param name="color">The color to convert.</param>
		/// <returns>
		/// An Color instance.
		/// </returns>
		public static Color ToColor(this OxyColor color)
		{
			// The channels are bytes, so the int casts always fall within Color.FromArgb's range
			// of 0 to 255.
			return Color.FromArgb((int) color.A, (int) color.R, (int) color.G, (int) color.B);
		}

		/// <summary>
		/// Converts the <see cref="OxyColor" /> to an <see cref="Color" />.
		/// </summary>
		/// <param name="color">The color to convert.</param>
		/// <returns>
		/// An Color nullable instance.
		/// </returns>
		public static Color? ToColor(this OxyColor? color)
		{
			if (color == null)
			{
				return null;
			}

			return color.Value.ToColor();
		}
	}
}

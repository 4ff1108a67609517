using System;
using System.Drawing;
using System.Windows.Media;

namespace LorroTia.EvriVia.WpfControls.Extensions;

/// <summary>
/// Provides a method to convert an <see cref="Icon"/> object to an <see cref="ImageSource"/> object.
/// </summary>
public static class IconToImageSource
{
	/// <summary>
	/// Converts an <see cref="Icon"/> object to an <see cref="ImageSource"/> object.
	/// </summary>
	/// <param name="icon">The <see cref="Icon"/> object to be converted.</param>
	/// <returns>The converted <see cref="ImageSource"/> object.</returns>
	/// <exception cref="ArgumentNullException">Thrown when the <paramref name="icon"/> is null.</exception>
	public static ImageSource ToImageSource(this Icon icon)
	{
		if (icon == null)
		{
			throw new ArgumentNullException("icon");
		}

		// The icon goes through Bitmap, so it follows the same GDI handle path as the bitmap
		// conversion.
		ImageSource imageSource = icon.ToBitmap().ToImageSource();

		return imageSource;
	}
}

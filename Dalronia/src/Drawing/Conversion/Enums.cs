namespace Dalronia.Drawing.Conversion {
	using System;

	/// <summary>
	/// Image pixel color formats
	/// </summary>
	internal enum SampleFormat : int {
		/// <summary>
		/// 1 bit per pixel, black and white
		/// </summary>
		Mono1 = 0,
		/// <summary>
		/// one 8-bit value per pixel, gray scale
		/// </summary>
		Gray8 = 1,
		/// <summary>
		/// 3 8-bit values per pixel, red, green, and blue components
		/// </summary>
		Rgb8 = 2,
		/// <summary>
		/// 4 8-bit values per pixel, red, green, blue, and alpha components
		/// </summary>
		Rgba8 = 3,
		/// <summary>
		/// 4 8-bit values per pixel, Cyan, Magenta, Yellow, K components
		/// </summary>
		Cmyk8 = 4,
		/// <summary>
		/// 5 8-bit values per pixel, Cyan, Magenta, Yellow, K and alpha components
		/// </summary>
		Cmyka8 = 5,
		/// <summary>
		/// Referencies to another color space
		/// </summary>
		Indexed = 6,
		Hsl = 7,
		Hsv = 8,
	}
}
namespace Dalronia.Drawing.Conversion {

	/// <summary>
	/// Interface wich defines color and
	/// bilevel bitmap conversion
	/// </summary>
	internal interface IPixelConverter {
		/// <summary>
		/// Converts pixels from one format to another
		/// </summary>
		void Convert(
			PixelData[] src,
			int srcOffset,
			PixelFormatConverter srcFormat,
			PixelData[] dest,
			int destOffset,
			PixelFormatConverter destFormat,
			int count);
	}
}

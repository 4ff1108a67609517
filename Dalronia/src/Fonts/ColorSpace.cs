using System;
using System.Collections;

namespace Dalronia.Fonts
{
	/// <summary>
	/// This enumeration represents possible color spaces.
	/// </summary>
	public enum ColorSpaceKind
	{
		/// <summary>
		/// Represents unknown color space.
		/// </summary>
		Unknown,
		/// <summary>
		/// Represents DeviceRGB color space.
		/// </summary>
		DeviceRGB,
		/// <summary>
		/// Represents DeviceCMYK color space.
		/// </summary>
		DeviceCMYK,
		/// <summary>
		/// Represents DeviceGray color space.
		/// </summary>
		DeviceGray,
		/// <summary>
		/// Represents CIEBasedABC or CalRGB color space.
		/// </summary>
		CIEBasedABC,
		/// <summary>
		/// Represents CIEBasedA or CalGray color space.
		/// </summary>
		CIEBasedA,
		/// <summary>
		/// Represents CIEBasedDEF or Lab color space.
		/// </summary>
		CIEBasedDEF,
		/// <summary>
		/// Represents CIEBasedDEFG color space.
		/// </summary>
		CIEBasedDEFG,
		/// <summary>
		/// Represents Separation color space.
		/// </summary>
		Separation,
		/// <summary>
		/// Represents DeviceN color space.
		/// </summary>
		DeviceN,
		/// <summary>
		/// Represents Indexed color space.
		/// </summary>
		Indexed,
		/// <summary>
		/// Represents Pattern color space.
		/// </summary>
		Pattern
	}
	internal class ColorSpaceTable
	{
		private static System.Collections.ArrayList info;
		
		/// <summary>
		/// Each kind should appear once. The lookups scan in insertion order and return the first
		/// match, so a later duplicate would never be seen.
		/// </summary>
		static ColorSpaceTable()
		{
			info = new ArrayList();
			info.Add( new ScanToken(
				ColorSpaceKind.DeviceRGB, "DeviceRGB", 3 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.DeviceCMYK, "DeviceCMYK", 4 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.DeviceGray, "DeviceGray", 1 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.CIEBasedABC, "CIEBasedABC", 8 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.CIEBasedA, "CIEBasedA", 8 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.CIEBasedDEF, "CIEBasedDEF", 4 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.CIEBasedDEFG, "CIEBasedDEFG", 8 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.Separation, "Separation", 3 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.DeviceN, "DeviceN", 1 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.Indexed, "Indexed", 3 ) );
			info.Add( new ScanToken(
				ColorSpaceKind.Pattern, "Pattern", 9 ) );
		}
		
		/// <summary>
		/// Position on each entry carries the component count. Unknown has no entry, so it and any
		/// unlisted kind give 0.
		/// </summary>
		public static int ComponentCount( ColorSpaceKind colorSpace )
		{
			for ( int i = 0; i < ColorSpaceTable.info.Count; i++ )
				if ( ( (ScanToken)ColorSpaceTable.info[ i ] ).Kind == colorSpace )
					return ( (ScanToken)ColorSpaceTable.info[ i ] ).Position;
			return 0;
		}

		/// <summary>
		/// Unknown has no entry, so it and any unlisted kind give null.
		/// </summary>
		public static string Name( ColorSpaceKind colorSpace )
		{
			for ( int i = 0; i < ColorSpaceTable.info.Count; i++ )
				if ( ( (ScanToken)ColorSpaceTable.info[ i ] ).Kind == colorSpace )
					return ( (ScanToken)ColorSpaceTable.info[ i ] ).Text;
			return null;
		}

		/// <summary>
		/// The comparison is exact and case-sensitive, so "devicergb" does not match. A null or
		/// unlisted name yields Unknown.
		/// </summary>
		public static ColorSpaceKind FromName( string name )
		{
			for ( int i = 0; i < ColorSpaceTable.info.Count; i++ )
				if ( ( (ScanToken)ColorSpaceTable.info[ i ] ).Text == name )
					return ( (ScanToken)ColorSpaceTable.info[ i ] ).Kind;
			return ColorSpaceKind.Unknown;
		}
	}

	/// <summary>
	/// Performs operations common for work with color spaces.
	/// </summary>
	internal sealed class ColorMath
	{
		/// <summary>
		/// The private constructor blocks instantiation; all members are static.
		/// </summary>
		private ColorMath()
		{
		}

		/// <summary>
		/// Restricts value of parameter to range [0,1]
		/// </summary>
		/// <param name="value">Value</param>
		/// <returns>Restricted value</returns>
		public static double Clamp01( double value )
		{
			// Max is applied before Min, so any value below 0 becomes 0 and any value above 1
			// becomes 1.
			return Math.Min( Math.Max( value, 0.0 ), 1.0 );
		}

		/// <summary>
		/// Converts arbitrary real number to value from range [0,255]
		/// </summary>
		/// <param name="value">Real number</param>
		/// <returns>Value from range [0,255]</returns>
		public static int ToByte( double value )
		{
			// Multiplies and truncates toward zero rather than rounding, so 0.5 gives 127.5 and
			// becomes 127, and only exactly 1.0 or more reaches 255.
			return (int)( Clamp01( value ) * 255.0 );
		}

		/// <summary>
		/// Converts arbitrary integer number to real value from range [0,1].
		/// </summary>
		/// <param name="value">Integer number</param>
		/// <returns>Adjusted real value</returns>
		public static double FromByte( int value )
		{
			// Inputs outside 0..255 are clamped, so 300 gives 1.0 and -5 gives 0.0; 128 gives
			// about 0.502.
			return Clamp01( value / 255.0 );
		}
	}
}

/*
 * Carries the metrics for a font on top of a FontDescriptor. Each property is a plain settable
 * field, with no checks or derived values. A new instance starts as a normal-weight Helvetica
 * descriptor, with all metrics zero or null apart from the character set and Unicode range
 * defaults.
 */
using System;
using System.Drawing;

namespace Dalronia.Fonts {
	class FontMetrics : FontDescriptor {
		string widths;
		int flags;
		int missingWidth;
		double stemV;
		double stemH;
		double avgWidth;
		double capHeight;
		double xHeight;
		double ascent;
		double descent;
		Rectangle bbox;
		/// <summary>
		/// This default string is kept until CharacterSet is set.
		/// </summary>
		string characterSet = "U+0-7FFFFFFF";
		string fontFile;
		double italicAngle;
		double leading;
		double maxWidth;
		double spaceWidth;
		string src;
		/// <summary>
		/// Holds ten zero entries by default. The setter stores the given array reference rather
		/// than copying it.
		/// </summary>
		int[] unicodes = new int[10];


		/// <summary>
		/// The base fields are private and FontMetrics has no setters for them, so these starting
		/// descriptor values cannot be changed through FontMetrics itself.
		/// </summary>
		public FontMetrics()
			: base(new FontFamilyChain("Helvetica"), 400, FontStyle.Normal, 100, Hinting.Normal, Smoothing.Normal, false) { }

		public string CharacterSet {
			get { return characterSet; }
			set { characterSet = value; }
		}
		public string Widths {
			get { return widths; }
			set { widths = value; }
		}
		public int Flags {
			get { return flags; }
			set { flags = value; }
		}
		public int MissingWidth {
			get { return missingWidth; }
			set { missingWidth = value; }
		}
		public string Source {
			get { return src; }
			set { src = value; }
		}
		public int[] UnicodeRanges {
			get { return unicodes; }
			set { unicodes = value; }
		}
		public double StemV {
			get { return stemV; }
			set { stemV = value; }
		}
		public double StemH {
			get { return stemH; }
			set { stemH = value; }
		}
		public double AverageWidth {
			get { return avgWidth; }
			set { avgWidth = value; }
		}
		public double CapHeight {
			get { return capHeight; }
			set { capHeight = value; }
		}
		public double XHeight {
			get { return xHeight; }
			set { xHeight = value; }
		}
		public double Ascent {
			get { return ascent; }
			set { ascent = value; }
		}
		public double Descent {
			get { return descent; }
			set { descent = value; }
		}
		/// <summary>
		/// A System.Drawing Rectangle holds integer coordinates, so bounding box values are whole
		/// numbers.
		/// </summary>
		public Rectangle BBox {
			get { return bbox; }
			set { bbox = value; }
		}
		public string FontFile {
			get { return fontFile; }
			set { fontFile = value; }
		}
		public double ItalicAngle {
			get { return italicAngle; }
			set { italicAngle = value; }
		}
		public double Leading {
			get { return leading; }
			set { leading = value; }
		}
		public double MaxWidth {
			get { return maxWidth; }
			set { maxWidth = value; }
		}
		public double SpaceWidth {
			get { return spaceWidth; }
			set { spaceWidth = value; }
		}
	}
}

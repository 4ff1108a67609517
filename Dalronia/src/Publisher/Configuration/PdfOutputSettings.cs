/*
 * Holds the PDF output options, each kept through a static property descriptor. Every public
 * property reads and writes its value through that descriptor's GetValue and SetValue, passing
 * this instance. Conformance is stored as a display string and converted by ConformanceToString
 * and ParseConformance. The ICC profile and registry name are nested under it as child properties.
 * The instance helpers combine these values with the supplied GeneralOutputSettings to decide
 * image resolution capping and whether fonts are embedded or subset.
 */
using System;
using System.Drawing;
using Dalronia.PDF;
namespace Dalronia.Publisher.Configuration
{
	public class PdfOutputSettings : Settings
	{
		private static readonly Settings.BooleanSettingsProperty _UseStdType1 = new Settings.BooleanSettingsProperty("use-std-type1", 0, false)
		{
			DisplayName = "Use Standard Type1 Fonts",
			Description = "Allows to use standard PDF Type1 fonts",
			Category = "Fonts Options"
		};
		private static readonly Settings.BooleanSettingsProperty _UseStdType1Only = new Settings.BooleanSettingsProperty("use-std-type1-only", 1, false)
		{
			DisplayName = "Use Only Standard Type1 Fonts",
			Description = "Allows to use only standard PDF Type1 fonts",
			Category = "Fonts Options"
		};
		private static readonly Settings.BooleanSettingsProperty _IgnoreImageOpacity = new Settings.BooleanSettingsProperty("ignore-opacity", 2, false)
		{
			DisplayName = "Ignore Image Opacity",
			Description = "Ignores opacity in images.",
			Category = "Image Options"
		};
		/// <summary>
		/// The stored key is "use-encoding" while the property is exposed as UseCompression, so
		/// renaming the property leaves the stored key unchanged.
		/// </summary>
		private static readonly Settings.BooleanSettingsProperty _UseCompression = new Settings.BooleanSettingsProperty("use-encoding", 6, true)
		{
			DisplayName = "Use Encoding",
			Description = "Use Encoding",
			Category = "General"
		};
		private static Settings.BooleanSettingsProperty _UseBookmarks = new Settings.BooleanSettingsProperty("use-bookmarks", 7, true)
		{
			DisplayName = "Use Bookmarks",
			Description = "Enable Bookmarks in output PDF document",
			Category = "General"
		};
		private static readonly Settings.BooleanSettingsProperty _EmbedCMAP = new Settings.BooleanSettingsProperty("embed-cmap", 8, false)
		{
			DisplayName = "Embed CMAP",
			Description = "Embed CMAP, only works with embeded fonts",
			Category = "General"
		};
		private static readonly Settings.BooleanSettingsProperty _EmbedFonts = new Settings.BooleanSettingsProperty("embed-fonts", 9, true)
		{
			DisplayName = "Embed Fonts",
			Description = "Embed Fonts to PDF",
			Category = "General"
		};
		private static readonly Settings.BooleanSettingsProperty _UseAnsiEncoding = new Settings.BooleanSettingsProperty("use-ansi-encoding", 10, false)
		{
			DisplayName = "Use Ansi Encoding",
			Description = "Use Ansi Encoding for TrueType fonts",
			Category = "General"
		};
		private static readonly Settings.BooleanSettingsProperty _SubsetFonts = new Settings.BooleanSettingsProperty("subset-fonts", 11, true)
		{
			DisplayName = "Subset Fonts",
			Description = "Subset Fonts when embeding to PDF",
			Category = "General"
		};
		private static readonly Settings.BooleanSettingsProperty _OptimizePDFSize = new Settings.BooleanSettingsProperty("optimize-pdf-size", 12, false)
		{
			DisplayName = "Optimize PDF size",
			Description = "Use DeviceRGB instead of sRGB, JPEG instead of bitmap",
			Category = "General"
		};
		private static readonly Settings.DefaultStringSettingsProperty _ICCProfile = new Settings.DefaultStringSettingsProperty("icc-profile", 3, "")
		{
			DisplayName = "ICC Profile",
			Description = "ICC Profile",
			Category = "Conformance"
		};
		/// <summary>
		/// GetRegistryNames runs once, while this static field is initialised, so the standard
		/// values are a snapshot of the profiles IccStore holds at that moment.
		/// </summary>
		private static readonly Settings.StringSettingsProperty _RegistryName = new Settings.StringSettingsProperty("registry-name", 4, "custom")
		{
			DisplayName = "Registry name",
			Description = "Registry name",
			Category = "Conformance",
			StandardValues = PdfOutputSettings.GetRegistryNames()
		};
		/// <summary>
		/// Static initializers run in textual order. _ICCProfile and _RegistryName must stay
		/// declared above this field, or ChildProperties would capture nulls.
		/// </summary>
		private static readonly Settings.StringSettingsProperty _Conformance = new Settings.StringSettingsProperty("conformance-level", 5, PdfOutputSettings.ConformanceToString(PDFConformance.Default))
		{
			DisplayName = "Conformance level",
			Description = "Conformance level",
			Category = "Conformance",
			StandardValues = new string[]
			{
				PdfOutputSettings.ConformanceToString(PDFConformance.Default),
				PdfOutputSettings.ConformanceToString(PDFConformance.PDFA_1a),
				PdfOutputSettings.ConformanceToString(PDFConformance.PDFA_1b),
				PdfOutputSettings.ConformanceToString(PDFConformance.PDFX_1a_2001),
				PdfOutputSettings.ConformanceToString(PDFConformance.PDFX_1a_2003),
				PdfOutputSettings.ConformanceToString(PDFConformance.PDFX_3_2002),
				PdfOutputSettings.ConformanceToString(PDFConformance.PDFX_3_2003),
				PdfOutputSettings.ConformanceToString(PDFConformance.PDFX_4)
			},
			ChildProperties = new Settings.StringSettingsProperty[]
			{
				PdfOutputSettings._ICCProfile,
				PdfOutputSettings._RegistryName
			}
		};
		/// <summary>
		/// Only the 11 top-level properties are listed here. The two children of conformance appear
		/// only in _AllProperties, which holds all 13.
		/// </summary>
		private static readonly Settings.SettingsProperty[] _Properties = new Settings.SettingsProperty[]
		{
			PdfOutputSettings._UseStdType1,
			PdfOutputSettings._UseStdType1Only,
			PdfOutputSettings._IgnoreImageOpacity,
			PdfOutputSettings._Conformance,
			PdfOutputSettings._UseCompression,
			PdfOutputSettings._UseBookmarks,
			PdfOutputSettings._EmbedCMAP,
			PdfOutputSettings._EmbedFonts,
			PdfOutputSettings._UseAnsiEncoding,
			PdfOutputSettings._SubsetFonts,
			PdfOutputSettings._OptimizePDFSize
		};
		private static readonly Settings.SettingsProperty[] _AllProperties = new Settings.SettingsProperty[]
		{
			PdfOutputSettings._UseStdType1,
			PdfOutputSettings._UseStdType1Only,
			PdfOutputSettings._IgnoreImageOpacity,
			PdfOutputSettings._Conformance,
			PdfOutputSettings._UseCompression,
			PdfOutputSettings._UseBookmarks,
			PdfOutputSettings._EmbedCMAP,
			PdfOutputSettings._EmbedFonts,
			PdfOutputSettings._UseAnsiEncoding,
			PdfOutputSettings._SubsetFonts,
			PdfOutputSettings._OptimizePDFSize,
			PdfOutputSettings._ICCProfile,
			PdfOutputSettings._RegistryName
		};
		/// <summary>
		/// Both references are set once by the constructor and are only read afterwards, by the
		/// accessors below and by ClampResolution.
		/// </summary>
		private readonly SecuritySettings security;
		private readonly GeneralOutputSettings output;
		public bool UseStdType1
		{
			get
			{
				return PdfOutputSettings._UseStdType1.GetValue(this);
			}
			set
			{
				PdfOutputSettings._UseStdType1.SetValue(this, value);
			}
		}
		public bool UseStdType1Only
		{
			get
			{
				return PdfOutputSettings._UseStdType1Only.GetValue(this);
			}
			set
			{
				PdfOutputSettings._UseStdType1Only.SetValue(this, value);
			}
		}
		public bool IgnoreImageOpacity
		{
			get
			{
				return PdfOutputSettings._IgnoreImageOpacity.GetValue(this);
			}
			set
			{
				PdfOutputSettings._IgnoreImageOpacity.SetValue(this, value);
			}
		}
		public string Profile
		{
			get
			{
				return PdfOutputSettings._ICCProfile.GetValue(this);
			}
			set
			{
				PdfOutputSettings._ICCProfile.SetValue(this, value);
			}
		}
		public string RegistryName
		{
			get
			{
				return PdfOutputSettings._RegistryName.GetValue(this);
			}
			set
			{
				PdfOutputSettings._RegistryName.SetValue(this, value);
			}
		}
		/// <summary>
		/// The getter parses the stored string back to the enum, so a stored value that is not one
		/// of the eight known names makes this throw ArgumentOutOfRangeException.
		/// </summary>
		public PDFConformance Conformance
		{
			get
			{
				return PdfOutputSettings.ParseConformance(PdfOutputSettings._Conformance.GetValue(this));
			}
			set
			{
				PdfOutputSettings._Conformance.SetValue(this, PdfOutputSettings.ConformanceToString(value));
			}
		}
		public bool UseCompression
		{
			get
			{
				return PdfOutputSettings._UseCompression.GetValue(this);
			}
			set
			{
				PdfOutputSettings._UseCompression.SetValue(this, value);
			}
		}
		public bool UseBookmarks
		{
			get
			{
				return PdfOutputSettings._UseBookmarks.GetValue(this);
			}
			set
			{
				PdfOutputSettings._UseBookmarks.SetValue(this, value);
			}
		}
		public bool EmbedCMAP
		{
			get
			{
				return PdfOutputSettings._EmbedCMAP.GetValue(this);
			}
			set
			{
				PdfOutputSettings._EmbedCMAP.SetValue(this, value);
			}
		}
		public bool EmbedFonts
		{
			get
			{
				return PdfOutputSettings._EmbedFonts.GetValue(this);
			}
			set
			{
				PdfOutputSettings._EmbedFonts.SetValue(this, value);
			}
		}
		public bool UseAnsiEncoding
		{
			get
			{
				return PdfOutputSettings._UseAnsiEncoding.GetValue(this);
			}
			set
			{
				PdfOutputSettings._UseAnsiEncoding.SetValue(this, value);
			}
		}
		public bool SubsetFonts
		{
			get
			{
				return PdfOutputSettings._SubsetFonts.GetValue(this);
			}
			set
			{
				PdfOutputSettings._SubsetFonts.SetValue(this, value);
			}
		}
		public bool OptimizePDFSize
		{
			get
			{
				return PdfOutputSettings._OptimizePDFSize.GetValue(this);
			}
			set
			{
				PdfOutputSettings._OptimizePDFSize.SetValue(this, value);
			}
		}
		/// <summary>
		/// Maps each supported level to the exact string used as a standard value and as the stored
		/// value. Any enum member without a case, such as PDFX_1_2001, throws, so assigning it
		/// through Conformance fails in the setter.
		/// </summary>
		internal static string ConformanceToString(PDFConformance value)
		{
			switch (value)
			{
			case PDFConformance.Default:
				return "default";
			case PDFConformance.PDFX_1a_2001:
				return "PDF/X-1a 2001";
			case PDFConformance.PDFX_1a_2003:
				return "PDF/X-1a 2003";
			case PDFConformance.PDFX_3_2002:
				return "PDF/X-3 2002";
			case PDFConformance.PDFX_3_2003:
				return "PDF/X-3 2003";
			case PDFConformance.PDFX_4:
				return "PDF/X-4";
			case PDFConformance.PDFA_1a:
				return "PDF/A-1a";
			case PDFConformance.PDFA_1b:
				return "PDF/A-1b";
			default:
				throw new ArgumentOutOfRangeException("conformance");
			}
		}
		/// <summary>
		/// Inverse of ConformanceToString, using exact case-sensitive comparison. For example,
		/// "pdf/a-1b", null or an empty string all reach the final throw.
		/// </summary>
		internal static PDFConformance ParseConformance(string value)
		{
			if (value == "default")
			{
				return PDFConformance.Default;
			}
			if (value == "PDF/X-1a 2001")
			{
				return PDFConformance.PDFX_1a_2001;
			}
			if (value == "PDF/X-1a 2003")
			{
				return PDFConformance.PDFX_1a_2003;
			}
			if (value == "PDF/X-3 2002")
			{
				return PDFConformance.PDFX_3_2002;
			}
			if (value == "PDF/X-3 2003")
			{
				return PDFConformance.PDFX_3_2003;
			}
			if (value == "PDF/X-4")
			{
				return PDFConformance.PDFX_4;
			}
			if (value == "PDF/A-1a")
			{
				return PDFConformance.PDFA_1a;
			}
			if (value == "PDF/A-1b")
			{
				return PDFConformance.PDFA_1b;
			}
			throw new ArgumentOutOfRangeException("");
		}
		/// <summary>
		/// Builds an array one longer than the profile count, puts "custom" at index 0, and copies
		/// the profile names in from index 1. With two profiles named A and B, the result is
		/// ["custom", A, B], in the dictionary's key enumeration order.
		/// </summary>
		private static string[] GetRegistryNames()
		{
			string[] array = new string[IccStore.Instance.ProfilesByName.Count + 1];
			array.SetValue("custom", 0);
			IccStore.Instance.ProfilesByName.Keys.CopyTo(array, 1);
			return array;
		}
		/// <summary>
		/// Properties exposes only the top-level list, while PropertyDescriptors below also
		/// includes the conformance children.
		/// </summary>
		internal override Settings.SettingsProperty[] Properties
		{
			get
			{
				return PdfOutputSettings._Properties;
			}
		}
		internal override Settings.SettingsProperty[] PropertyDescriptors
		{
			get
			{
				return PdfOutputSettings._AllProperties;
			}
		}
		/// <summary>
		/// Both constructors use the settings key "pdf-output". The second also links this instance
		/// to a parent Settings.
		/// </summary>
		internal PdfOutputSettings(SecuritySettings security, GeneralOutputSettings output) : base("pdf-output")
		{
			this.security = security;
			this.output = output;
		}
		internal PdfOutputSettings(SecuritySettings security, GeneralOutputSettings output, Settings parent) : base("pdf-output", parent)
		{
			this.security = security;
			this.output = output;
		}
		internal SecuritySettings Security
		{
			get
			{
				return this.security;
			}
		}
		internal GeneralOutputSettings Output
		{
			get
			{
				return this.output;
			}
		}
		/// <summary>
		/// The image's width and height are each multiplied by its own resolution and divided by
		/// 72, and the product of the two is compared with 1e8 in float arithmetic. In both
		/// branches the requested DPI is capped at output.DPI only when MakeDownsampling is set.
		/// For example, with DPI 150 and requests of 300 and 120, the result is 150 and 120 and the
		/// method returns true. Without downsampling, the values are left unchanged and it returns
		/// false.
		/// </summary>
		internal bool ClampResolution(Image image, ref double horizontalDpi, ref double verticalDpi)
		{
			if (image.Width * image.HorizontalResolution / 72f * (image.Height * image.VerticalResolution / 72f) > 1E+08f)
			{
				double newHorizontal = horizontalDpi;
				double newVertical = verticalDpi;
				if (this.output.MakeDownsampling)
				{
					newHorizontal = Math.Min(this.output.DPI, newHorizontal);
					newVertical = Math.Min(this.output.DPI, newVertical);
				}
				// The result reports whether either axis was lowered, which the caller can use to
				// tell whether resampling is needed.
				bool result = newHorizontal != horizontalDpi || newVertical != verticalDpi;
				horizontalDpi = newHorizontal;
				verticalDpi = newVertical;
				return result;
			}
			if (this.output.MakeDownsampling)
			{
				double clampedHorizontal = Math.Min(this.output.DPI, horizontalDpi);
				double clampedVertical = Math.Min(this.output.DPI, verticalDpi);
				bool result2 = clampedHorizontal != horizontalDpi || clampedVertical != verticalDpi;
				horizontalDpi = clampedHorizontal;
				verticalDpi = clampedVertical;
				return result2;
			}
			return false;
		}
		/// <summary>
		/// Returns true for 0 through 256 palette entries, so a bitmap whose palette is empty also
		/// counts as small.
		/// </summary>
		internal bool HasSmallPalette(Bitmap bitmap)
		{
			return (long)bitmap.Palette.Entries.Length < 257L;
		}
		/// <summary>
		/// Returns Rgb whatever the bitmap holds, and GetDefaultColorSpace below does the same.
		/// </summary>
		internal ConformanceMode GetColorSpace(Bitmap bitmap)
		{
			return ConformanceMode.Rgb;
		}
		internal ConformanceMode GetDefaultColorSpace(Bitmap bitmap)
		{
			return ConformanceMode.Rgb;
		}
		/// <summary>
		/// Each listed PDF/X and PDF/A level forces embedding regardless of the EmbedFonts option.
		/// Only other levels, such as Default, fall back to EmbedFonts. Reading Conformance here
		/// can throw if the stored string is not recognised.
		/// </summary>
		internal bool MustEmbedFonts
		{
			get
			{
				switch (this.Conformance)
				{
				case PDFConformance.PDFX_1_2001:
				case PDFConformance.PDFX_1a_2001:
				case PDFConformance.PDFX_1a_2003:
				case PDFConformance.PDFX_3_2002:
				case PDFConformance.PDFX_3_2003:
				case PDFConformance.PDFX_4:
				case PDFConformance.PDFA_1a:
				case PDFConformance.PDFA_1b:
					return true;
				default:
					return this.EmbedFonts;
				}
			}
		}
		/// <summary>
		/// Subsetting applies only when fonts are embedded. For example, Default conformance with
		/// EmbedFonts false gives false even if SubsetFonts is true, while PDF/A-1b with
		/// SubsetFonts true gives true.
		/// </summary>
		internal bool ShouldSubsetFonts
		{
			get
			{
				return this.MustEmbedFonts && this.SubsetFonts;
			}
		}
	}
}

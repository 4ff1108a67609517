using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PdfSharp.Fonts;
using PdfSharp.WPFonts;

namespace LorroTia.SelneRel.Reporting.Engine
{
	/// <summary>
	/// Gives every font the report asks for one sans-serif family found on the machine: Arial on
	/// Windows, DejaVu Sans (which fontconfig brings on Debian) or Liberation Sans elsewhere. A style
	/// the family lacks is simulated; without any of them the Segoe WP faces PDFsharp ships are used.
	/// </summary>
	internal sealed class ReportFontResolver : IFontResolver
	{
		private const string PackagedFace = "packaged:";

		// Regular, bold, italic, bold italic file names of each family, in order of preference.
		private static readonly string[][] Families =
		{
			new[] { "arial.ttf", "arialbd.ttf", "ariali.ttf", "arialbi.ttf" },
			new[] { "DejaVuSans.ttf", "DejaVuSans-Bold.ttf", "DejaVuSans-Oblique.ttf", "DejaVuSans-BoldOblique.ttf" },
			new[] { "LiberationSans-Regular.ttf", "LiberationSans-Bold.ttf", "LiberationSans-Italic.ttf", "LiberationSans-BoldItalic.ttf" }
		};

		private readonly string[] faces;

		public ReportFontResolver()
		{
			var files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			var home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
			foreach (var folder in new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts", "/usr/local/share/fonts",
				Path.Combine(home, ".fonts"), Path.Combine(home, ".local/share/fonts") }.Where(f => !string.IsNullOrEmpty(f) && Directory.Exists(f)))
			{
				foreach (var file in Directory.EnumerateFiles(folder, "*.ttf", SearchOption.AllDirectories))
				{
					if (!files.ContainsKey(Path.GetFileName(file))) files.Add(Path.GetFileName(file), file);
				}
			}

			var family = Families.FirstOrDefault(f => files.ContainsKey(f[0]));
			faces = family?.Select(f => files.TryGetValue(f, out var path) ? path : null).ToArray()
				?? new[] { PackagedFace + "SegoeWP", PackagedFace + "SegoeWPBold", null, null };
		}

		public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
		{
			var style = (isBold ? 1 : 0) + (isItalic ? 2 : 0);
			if (faces[style] != null) return new FontResolverInfo(faces[style]);
			// The upright face of the same weight, else the regular one, slanted or emboldened.
			var face = faces[style & 1] ?? faces[0];
			return new FontResolverInfo(face, isBold && face == faces[0], isItalic);
		}

		public byte[] GetFont(string faceName)
		{
			switch (faceName)
			{
				case PackagedFace + "SegoeWP": return FontDataHelper.SegoeWP;
				case PackagedFace + "SegoeWPBold": return FontDataHelper.SegoeWPBold;
				default: return File.ReadAllBytes(faceName);
			}
		}
	}
}

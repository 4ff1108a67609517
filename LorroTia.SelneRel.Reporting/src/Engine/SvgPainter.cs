using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using PdfSharp.Drawing;

namespace LorroTia.SelneRel.Reporting.Engine
{
	/// <summary>
	/// Draws an SVG graphic as vectors on the PDF page: the shapes, paths and texts OxyPlot, the
	/// Swiss map and the legends write (svg, g, rect, line, polyline, polygon, path, circle, ellipse,
	/// text), with transforms, rectangular clip paths and the inherited fill and stroke styles.
	/// </summary>
	internal sealed class SvgPainter
	{
		private static readonly Regex Number = new Regex(@"[-+]?(?:\d+\.?\d*|\.\d+)(?:[eE][-+]?\d+)?");
		private static readonly Regex PathToken = new Regex(@"[A-DF-Za-df-z]|[-+]?(?:\d+\.?\d*|\.\d+)(?:[eE][-+]?\d+)?");
		private static readonly Regex TransformPart = new Regex(@"(\w+)\s*\(([^)]*)\)");
		private static readonly HashSet<string> Presentation = new HashSet<string>
		{
			"fill", "fill-opacity", "fill-rule", "stroke", "stroke-width", "stroke-opacity", "stroke-dasharray", "opacity",
			"font-size", "font-weight", "font-style", "text-anchor", "dominant-baseline", "display", "stop-color"
		};

		private readonly XGraphics gfx;
		private readonly XElement root;

		private SvgPainter(XGraphics gfx, XElement root)
		{
			this.gfx = gfx;
			this.root = root;
		}

		/// <summary>
		/// The graphic's own size in user units: width and height, else those of the view box.
		/// </summary>
		public static XSize GetSize(XElement svg)
		{
			var viewBox = Numbers((string)svg.Attribute("viewBox"));
			double Length(string name, int index) => ((string)svg.Attribute(name))?.Contains("%") == false && Num(svg, name) > 0 ? Num(svg, name)
				: viewBox.Length == 4 ? viewBox[index] : index == 2 ? 300 : 150;
			return new XSize(Length("width", 2), Length("height", 3));
		}

		/// <summary>
		/// Draws the graphic with its top left corner at the origin of the current transform.
		/// </summary>
		public static void Draw(XGraphics gfx, XElement svg)
		{
			var style = new Dictionary<string, string> { ["fill"] = "black", ["stroke"] = "none", ["stroke-width"] = "1", ["font-size"] = "16" };
			new SvgPainter(gfx, svg).DrawViewport(svg, style);
		}

		private void DrawViewport(XElement svg, Dictionary<string, string> style)
		{
			var size = GetSize(svg);
			var viewBox = Numbers((string)svg.Attribute("viewBox"));
			if (svg != root) gfx.TranslateTransform(Num(svg, "x"), Num(svg, "y"));
			gfx.IntersectClip(new XRect(0, 0, size.Width, size.Height));
			if (viewBox.Length == 4 && viewBox[2] > 0 && viewBox[3] > 0)
			{
				// preserveAspectRatio "xMidYMid meet": scaled evenly and centred.
				var scale = Math.Min(size.Width / viewBox[2], size.Height / viewBox[3]);
				gfx.TranslateTransform((size.Width - viewBox[2] * scale) / 2, (size.Height - viewBox[3] * scale) / 2);
				gfx.ScaleTransform(scale);
				gfx.TranslateTransform(-viewBox[0], -viewBox[1]);
			}

			foreach (var child in svg.Elements()) DrawElement(child, style);
		}

		private void DrawElement(XElement element, Dictionary<string, string> parentStyle)
		{
			var name = element.Name.LocalName;
			var style = Style(element, parentStyle);
			if (name == "defs" || name == "clipPath" || name == "title" || name == "desc" || name == "style" || Get(style, "display") == "none") return;

			var state = gfx.Save();
			Transform((string)element.Attribute("transform"));
			Clip((string)element.Attribute("clip-path"));
			var path = new XGraphicsPath { FillMode = Get(style, "fill-rule") == "evenodd" ? XFillMode.Alternate : XFillMode.Winding };
			switch (name)
			{
				case "svg":
					DrawViewport(element, style);
					break;
				case "g":
				case "a":
					foreach (var child in element.Elements()) DrawElement(child, style);
					break;
				case "rect":
					var rect = new XRect(Num(element, "x"), Num(element, "y"), Num(element, "width"), Num(element, "height"));
					path.AddRectangle(rect);
					if (FillGradient(rect, Get(style, "fill"))) style["fill"] = "none";
					Paint(path, style);
					break;
				case "line":
					path.AddLine(Num(element, "x1"), Num(element, "y1"), Num(element, "x2"), Num(element, "y2"));
					Paint(path, style);
					break;
				case "polyline":
				case "polygon":
					var values = Numbers((string)element.Attribute("points"));
					var points = Enumerable.Range(0, values.Length / 2).Select(i => new XPoint(values[2 * i], values[2 * i + 1])).ToArray();
					if (points.Length < 2) break;
					path.AddLines(points);
					if (name == "polygon") path.CloseFigure();
					Paint(path, style);
					break;
				case "circle":
				case "ellipse":
					var rx = Num(element, name == "circle" ? "r" : "rx");
					var ry = name == "circle" ? rx : Num(element, "ry");
					path.AddEllipse(Num(element, "cx") - rx, Num(element, "cy") - ry, 2 * rx, 2 * ry);
					Paint(path, style);
					break;
				case "path":
					AddPathData(path, (string)element.Attribute("d") ?? string.Empty);
					Paint(path, style);
					break;
				case "text":
					DrawText(element, style);
					break;
			}

			gfx.Restore(state);
		}

		private void Paint(XGraphicsPath path, Dictionary<string, string> style)
		{
			var fill = Color(Get(style, "fill"), Opacity(style, "fill-opacity"));
			var stroke = Color(Get(style, "stroke"), Opacity(style, "stroke-opacity"));
			XPen pen = null;
			if (stroke != null)
			{
				var width = Numbers(Get(style, "stroke-width")).DefaultIfEmpty(1).First();
				pen = new XPen(stroke.Value, width);
				var dashes = Numbers(Get(style, "stroke-dasharray"));
				if (dashes.Any(d => d > 0) && width > 0)
				{
					pen.DashStyle = XDashStyle.Custom;
					pen.DashPattern = dashes.Select(d => d / width).ToArray();
				}
			}

			if (fill != null && pen != null) gfx.DrawPath(pen, new XSolidBrush(fill.Value), path);
			else if (fill != null) gfx.DrawPath(new XSolidBrush(fill.Value), path);
			else if (pen != null) gfx.DrawPath(pen, path);
		}

		/// <summary>
		/// A rectangle filled with url(#id) of a linear gradient (the map legend's colour scale):
		/// drawn as one two-colour gradient band between each pair of stops.
		/// </summary>
		private bool FillGradient(XRect rect, string fill)
		{
			var id = fill == null ? null : Regex.Match(fill, @"url\(#([^)]+)\)").Groups[1].Value;
			var gradient = string.IsNullOrEmpty(id) ? null
				: root.Descendants().FirstOrDefault(e => e.Name.LocalName == "linearGradient" && ((string)e.Attribute("id"))?.Trim() == id);
			if (gradient == null) return false;

			var stops = gradient.Elements().Where(e => e.Name.LocalName == "stop")
				.Select(e => (Offset: Numbers((string)e.Attribute("offset")).DefaultIfEmpty(0).First() / (((string)e.Attribute("offset"))?.Contains("%") == true ? 100 : 1),
					Color: Color(Get(Style(e, new Dictionary<string, string>()), "stop-color") ?? "black", 1) ?? XColors.Black)).ToList();
			var vertical = Numbers((string)gradient.Attribute("y2")).DefaultIfEmpty(0).First() > Numbers((string)gradient.Attribute("y1")).DefaultIfEmpty(0).First();
			for (var i = 0; i + 1 < stops.Count; i++)
			{
				var band = vertical
					? new XRect(rect.X, rect.Y + rect.Height * stops[i].Offset, rect.Width, rect.Height * (stops[i + 1].Offset - stops[i].Offset))
					: new XRect(rect.X + rect.Width * stops[i].Offset, rect.Y, rect.Width * (stops[i + 1].Offset - stops[i].Offset), rect.Height);
				if (band.Width <= 0 || band.Height <= 0) continue;
				var end = vertical ? band.BottomLeft : band.TopRight;
				gfx.DrawRectangle(new XLinearGradientBrush(band.TopLeft, end, stops[i].Color, stops[i + 1].Color), band);
			}

			return true;
		}

		private void DrawText(XElement element, Dictionary<string, string> style)
		{
			var text = Regex.Replace(element.Value, @"\s+", " ").Trim();
			var color = Color(Get(style, "fill"), Opacity(style, "fill-opacity"));
			if (text.Length == 0 || color == null) return;

			var weight = Get(style, "font-weight") ?? string.Empty;
			var bold = weight == "bold" || weight == "bolder" || Numbers(weight).Any(w => w >= 600);
			var italic = Get(style, "font-style") == "italic" || Get(style, "font-style") == "oblique";
			var size = Numbers(Get(style, "font-size")).DefaultIfEmpty(16).First();
			var font = ProtocolPdfWriter.Font(size, bold, italic);

			var format = new XStringFormat
			{
				Alignment = Get(style, "text-anchor") == "middle" ? XStringAlignment.Center : Get(style, "text-anchor") == "end" ? XStringAlignment.Far : XStringAlignment.Near,
				LineAlignment = Get(style, "dominant-baseline") == "hanging" ? XLineAlignment.Near
					: Get(style, "dominant-baseline") == "middle" || Get(style, "dominant-baseline") == "central" ? XLineAlignment.Center : XLineAlignment.BaseLine
			};
			var x = Numbers((string)element.Attribute("x")).DefaultIfEmpty(0).First();
			var y = Numbers((string)element.Attribute("y")).DefaultIfEmpty(0).First();
			gfx.DrawString(text, font, new XSolidBrush(color.Value), new XRect(x, y, 0, 0), format);
		}

		private void Transform(string transform)
		{
			foreach (Match part in TransformPart.Matches(transform ?? string.Empty))
			{
				var a = Numbers(part.Groups[2].Value);
				if (a.Length == 0) continue;
				switch (part.Groups[1].Value)
				{
					case "translate": gfx.TranslateTransform(a[0], a.Length > 1 ? a[1] : 0); break;
					case "scale": gfx.ScaleTransform(a[0], a.Length > 1 ? a[1] : a[0]); break;
					case "rotate":
						if (a.Length == 3) gfx.RotateAtTransform(a[0], new XPoint(a[1], a[2]));
						else gfx.RotateTransform(a[0]);
						break;
					case "matrix":
						if (a.Length == 6) gfx.MultiplyTransform(new XMatrix(a[0], a[1], a[2], a[3], a[4], a[5]));
						break;
				}
			}
		}

		/// <summary>
		/// Clips to the rectangle of the clip path that url(#id) names.
		/// </summary>
		private void Clip(string clipPath)
		{
			var id = clipPath == null ? null : Regex.Match(clipPath, @"url\(#([^)]+)\)").Groups[1].Value;
			var rect = string.IsNullOrEmpty(id) ? null
				: root.Descendants().FirstOrDefault(e => e.Name.LocalName == "clipPath" && (string)e.Attribute("id") == id)?.Elements().FirstOrDefault(e => e.Name.LocalName == "rect");
			if (rect != null) gfx.IntersectClip(new XRect(Num(rect, "x"), Num(rect, "y"), Num(rect, "width"), Num(rect, "height")));
		}

		/// <summary>
		/// Path data: moves, lines, cubic and quadratic curves (absolute and relative) and closes;
		/// an arc is drawn as a line to its end point.
		/// </summary>
		private static void AddPathData(XGraphicsPath path, string data)
		{
			var tokens = PathToken.Matches(data).Cast<Match>().Select(m => m.Value).ToList();
			var i = 0;
			var command = 'M';
			XPoint current = default, start = default;
			double Next() => i < tokens.Count && !char.IsLetter(tokens[i][0]) ? double.Parse(tokens[i++], CultureInfo.InvariantCulture) : 0;
			while (i < tokens.Count)
			{
				if (char.IsLetter(tokens[i][0])) command = tokens[i++][0];
				var relative = char.IsLower(command);
				XPoint Point(double x, double y) => relative ? new XPoint(current.X + x, current.Y + y) : new XPoint(x, y);
				XPoint end;
				switch (char.ToUpperInvariant(command))
				{
					case 'M':
						current = start = Point(Next(), Next());
						path.StartFigure();
						command = relative ? 'l' : 'L';
						continue;
					case 'L':
						end = Point(Next(), Next());
						break;
					case 'H':
						var h = Next();
						end = new XPoint(relative ? current.X + h : h, current.Y);
						break;
					case 'V':
						var v = Next();
						end = new XPoint(current.X, relative ? current.Y + v : v);
						break;
					case 'C':
					case 'S':
						var c1 = char.ToUpperInvariant(command) == 'C' ? Point(Next(), Next()) : current;
						var c2 = Point(Next(), Next());
						end = Point(Next(), Next());
						path.AddBezier(current, c1, c2, end);
						current = end;
						continue;
					case 'Q':
						var q = Point(Next(), Next());
						end = Point(Next(), Next());
						path.AddBezier(current, current + (q - current) * 2 / 3, end + (q - end) * 2 / 3, end);
						current = end;
						continue;
					case 'A':
						for (var skip = 0; skip < 5; skip++) Next();
						end = Point(Next(), Next());
						break;
					case 'Z':
						path.CloseFigure();
						current = start;
						command = '\0';
						continue;
					default:
						i++;
						continue;
				}

				path.AddLine(current, end);
				current = end;
			}
		}

		private static XColor? Color(string value, double opacity)
		{
			value = value?.Trim();
			if (string.IsNullOrEmpty(value) || value == "none" || value == "transparent" || opacity <= 0) return null;

			XColor color;
			if (value.StartsWith("#"))
			{
				var hex = value.Length == 4 ? string.Concat(value.Skip(1).Select(c => new string(c, 2))) : value.Substring(1);
				var rgb = int.Parse(hex.Substring(0, Math.Min(6, hex.Length)), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
				color = XColor.FromArgb(rgb >> 16 & 0xFF, rgb >> 8 & 0xFF, rgb & 0xFF);
			}
			else if (value.StartsWith("rgb"))
			{
				var c = Numbers(value);
				color = XColor.FromArgb(c.Length > 3 ? (int)(c[3] * 255) : 255, (int)c[0], (int)c[1], (int)c[2]);
			}
			else
			{
				color = typeof(XColors).GetProperty(value, BindingFlags.Public | BindingFlags.Static | BindingFlags.IgnoreCase)?.GetValue(null) as XColor? ?? XColors.Black;
			}

			return opacity >= 1 ? color : XColor.FromArgb((int)(color.A * opacity * 255), color.R, color.G, color.B);
		}

		private static double Opacity(Dictionary<string, string> style, string name)
		{
			return Numbers(Get(style, name)).DefaultIfEmpty(1).First() * Numbers(Get(style, "opacity")).DefaultIfEmpty(1).First();
		}

		private static Dictionary<string, string> Style(XElement element, Dictionary<string, string> parent)
		{
			var style = new Dictionary<string, string>(parent);
			style.Remove("opacity");
			style.Remove("display");
			foreach (var attribute in element.Attributes().Where(a => Presentation.Contains(a.Name.LocalName)))
			{
				style[attribute.Name.LocalName] = attribute.Value.Trim();
			}

			foreach (var declaration in ((string)element.Attribute("style") ?? string.Empty).Split(';'))
			{
				var colon = declaration.IndexOf(':');
				if (colon > 0) style[declaration.Substring(0, colon).Trim()] = declaration.Substring(colon + 1).Trim();
			}

			return style;
		}

		private static string Get(Dictionary<string, string> style, string name)
		{
			return style.TryGetValue(name, out var value) ? value : null;
		}

		private static double Num(XElement element, string attribute)
		{
			return Numbers((string)element.Attribute(attribute)).DefaultIfEmpty(0).First();
		}

		private static double[] Numbers(string value)
		{
			return value == null ? new double[0]
				: Number.Matches(value).Cast<Match>().Select(m => double.Parse(m.Value, CultureInfo.InvariantCulture)).ToArray();
		}
	}
}

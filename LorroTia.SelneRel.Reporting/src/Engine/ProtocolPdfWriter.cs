using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace LorroTia.SelneRel.Reporting.Engine
{
	/// <summary>
	/// Lays one protocol out on pages: the screen's logo and the header (title, subtitle, person, date, version), then
	/// each block with its tables, rows and cells, and a footer on every page. Page size and margins
	/// come from parameters/global, column widths from parameters/block, cell style (alignment,
	/// bold, italic, borders) from the cell's type; a cell marked svg shows the graphic of its id, a
	/// citation cell the page number of the block it names.
	/// </summary>
	internal sealed class ProtocolPdfWriter
	{
		private const double PointsPerMillimetre = 72 / 25.4;
		private const double FontSize = 9;

		private readonly XElement protocol;
		private readonly GeneralReportParameters general;
		private readonly IDictionary<string, string> graphics;
		private readonly CultureInfo culture;
		private readonly PdfDocument document = new PdfDocument();
		private readonly double pageWidth, pageHeight, left, top, width, bottom, footer, padding, space;
		private XGraphics gfx;
		private double y;

		/// <summary>
		/// The page each block id starts on, and the citation cells (a block id, printed as its
		/// page number) with where they stand, filled in once every page is laid out.
		/// </summary>
		private readonly Dictionary<string, int> blockPages = new Dictionary<string, int>();
		private readonly List<(int Page, double X, double Y, XStringFormat Format, XFont Font, string Id)> citations = new List<(int, double, double, XStringFormat, XFont, string)>();

		public ProtocolPdfWriter(XElement protocol, GeneralReportParameters general, IDictionary<string, string> graphics)
		{
			this.protocol = protocol;
			this.general = general;
			this.graphics = graphics;
			culture = CultureInfo.GetCultures(CultureTypes.AllCultures).FirstOrDefault(c => c.Name == general.Language) ?? CultureInfo.CurrentCulture;

			// Paper width as in the protocol; the height follows from the ISO A series (A4: 210 x 297).
			var global = protocol.Element("parameters")?.Element("global");
			pageWidth = Millimetres(global?.Element("lefttablewidth"), 210);
			pageHeight = general.Landscape ? pageWidth / Math.Sqrt(2) : pageWidth * Math.Sqrt(2);
			left = Millimetres(global?.Element("leftmargin"), 16.5);
			top = Millimetres(global?.Element("topmargin"), 15);
			width = Math.Min(Millimetres(global?.Element("maintablewidth"), 0), pageWidth - left);
			if (width <= 0) width = pageWidth - left - 10 * PointsPerMillimetre;
			footer = Millimetres(global?.Element("footer1_pos"), 25);
			bottom = pageHeight - footer;
			padding = Millimetres(global?.Element("padding"), 1);
			space = Millimetres(global?.Element("vspace"), 5);
		}

		internal static XFont Font(double size, bool bold = false, bool italic = false)
		{
			var style = (bold ? XFontStyleEx.Bold : XFontStyleEx.Regular) | (italic ? XFontStyleEx.Italic : XFontStyleEx.Regular);
			return new XFont("Arial", size, style, new XPdfFontOptions(PdfFontEncoding.Unicode));
		}

		public byte[] Write()
		{
			NewPage();
			WriteHeader(protocol.Element("header"));
			foreach (var block in protocol.Elements("block"))
			{
				WriteBlock(block);
			}

			gfx.Dispose();
			WriteCitations();
			WriteFooters();
			using (var stream = new MemoryStream())
			{
				document.Save(stream, false);
				return stream.ToArray();
			}
		}

		private void NewPage()
		{
			gfx?.Dispose();
			var page = document.AddPage();
			page.Width = XUnit.FromPoint(pageWidth);
			page.Height = XUnit.FromPoint(pageHeight);
			gfx = XGraphics.FromPdfPage(page);
			y = top;
		}

		private void WriteHeader(XElement header)
		{
			if (general.ShowCompanyLogo && !string.IsNullOrEmpty(general.LogoFileName) && File.Exists(general.LogoFileName))
			{
				// The logo chosen on the screen, top right on the first page, 15 mm high.
				using (var logo = XImage.FromFile(general.LogoFileName))
				{
					var logoHeight = 15 * PointsPerMillimetre;
					var logoWidth = Math.Min(width / 3, logoHeight * logo.PixelWidth / Math.Max(1, logo.PixelHeight));
					gfx.DrawImage(logo, left + width - logoWidth, top, logoWidth, logoWidth * logo.PixelHeight / Math.Max(1, logo.PixelWidth));
				}
			}

			if (header == null) return;
			WriteLine((string)header.Element("title"), Font(16, true));
			WriteLine((string)header.Element("subtitle"), Font(12));
			WriteLine((string)header.Element("person"), Font(FontSize));
			var date = DateTime.TryParse((string)header.Element("date"), CultureInfo.InvariantCulture, DateTimeStyles.None, out var created) && created != default
				? created.ToString("d", culture) : null;
			WriteLine(string.Join("   ", new[] { date, (string)header.Element("version"), (string)header.Element("kuerzel") }.Where(s => !string.IsNullOrWhiteSpace(s))), Font(FontSize - 1));
			y += space / 2;
			gfx.DrawLine(new XPen(XColors.Gray, 0.5), left, y, left + width, y);
			y += space;
		}

		private void WriteLine(string text, XFont font)
		{
			if (string.IsNullOrWhiteSpace(text)) return;
			foreach (var line in Wrap(text, font, width))
			{
				gfx.DrawString(line, font, XBrushes.Black, left, y, XStringFormats.TopLeft);
				y += font.GetHeight();
			}
		}

		/// <summary>
		/// A block is one outer table whose rows hold a text, nested tables or both. A block marked
		/// newpage starts a page.
		/// </summary>
		private void WriteBlock(XElement block)
		{
			if ((string)block.Attribute("newpage") == "true" && y > top) NewPage();
			var id = (string)block.Attribute("id");
			if (!string.IsNullOrEmpty(id) && !blockPages.ContainsKey(id)) blockPages[id] = document.PageCount;
			var table = block.Element("table");
			if (table == null) return;

			var name = (string)block.Attribute("name");
			foreach (var column in table.Elements("row").Select(r => r.Element("column")).Where(c => c != null && (string)c.Attribute("invisible") != "true"))
			{
				var text = Text(column);
				if (text.Length > 0) WriteTable(new XElement("table", new XElement("row", new XElement("column", column.Attribute("type"), text))), name);
				foreach (var inner in column.Elements("table")) WriteTable(inner, name);
			}

			y += space;
		}

		private void WriteTable(XElement table, string blockName)
		{
			var rows = table.Elements("row").ToList();
			var columnCount = rows.Select(r => r.Elements("column").Sum(Span)).DefaultIfEmpty(0).Max();
			if (columnCount == 0) return;

			var widths = ColumnWidths(rows, columnCount, blockName);
			foreach (var row in rows) WriteRow(row, widths);
		}

		/// <summary>
		/// Widths given for the block (tdwidth by the cell id) are kept, widened to the longest word of
		/// their cells. The other columns share the
		/// rest of the main table width as an HTML table would: narrow columns get their content's
		/// width, the wide ones split what remains; space left over widens all in proportion.
		/// </summary>
		private double[] ColumnWidths(List<XElement> rows, int columnCount, string blockName)
		{
			var given = protocol.Element("parameters")?.Elements("block").Where(b => (string)b.Attribute("name") == blockName)
				.SelectMany(b => b.Elements("type").Elements("tdwidth")).GroupBy(w => (string)w.Attribute("id")).ToDictionary(g => g.Key ?? string.Empty, g => Millimetres(g.First(), 0))
				?? new Dictionary<string, double>();
			var widths = new double[columnCount];
			var natural = Enumerable.Repeat(2 * padding, columnCount).ToArray();
			var longest = new double[columnCount];
			foreach (var row in rows)
			{
				var index = 0;
				foreach (var cell in row.Elements("column"))
				{
					if (Span(cell) == 1)
					{
						if (widths[index] == 0 && given.TryGetValue((string)cell.Attribute("id") ?? string.Empty, out var w)) widths[index] = w;
						var svg = Graphic(cell);
						var content = svg != null ? SvgPainter.GetSize(svg).Width * 0.75 : gfx.MeasureString(CellText(cell), CellFont(row, cell)).Width;
						natural[index] = Math.Max(natural[index], Math.Min(width, content + 2 * padding));
						// As in HTML a given width does not go below the cell's longest word, whose
						// text would otherwise run into the next cell.
						if (svg == null) longest[index] = Math.Max(longest[index], CellText(cell).Split(' ').Select(word => gfx.MeasureString(word, CellFont(row, cell)).Width + 2 * padding).DefaultIfEmpty(0).Max());
					}

					index += Span(cell);
				}
			}

			for (var i = 0; i < columnCount; i++) if (widths[i] > 0) widths[i] = Math.Max(widths[i], Math.Min(width, longest[i]));
			var open = Enumerable.Range(0, columnCount).Where(i => widths[i] <= 0).OrderBy(i => natural[i]).ToList();
			var remaining = width - widths.Sum();
			for (var k = 0; k < open.Count; k++)
			{
				var share = remaining / (open.Count - k);
				if (remaining > 0 && natural[open[k]] > share)
				{
					open.Skip(k).ToList().ForEach(i => widths[i] = share);
					remaining = 0;
					break;
				}

				widths[open[k]] = natural[open[k]];
				remaining -= natural[open[k]];
			}

			var stretch = open.Sum(i => widths[i]);
			if (remaining > 0 && stretch > 0) open.ForEach(i => widths[i] += remaining * widths[i] / stretch);
			var scale = Math.Min(1, width / widths.Sum());
			return widths.Select(w => w * scale).ToArray();
		}

		private void WriteRow(XElement row, double[] widths)
		{
			var head = IsHead(row);
			var cells = new List<(XElement Cell, double X, double Width, XFont Font, List<string> Lines, XElement Svg, double Scale, double Height)>();
			var index = 0;
			var x = left;
			foreach (var cell in row.Elements("column"))
			{
				var span = Span(cell);
				var cellWidth = widths.Skip(index).Take(span).Sum();
				var inner = cellWidth - 2 * padding;
				var font = CellFont(row, cell);
				var svg = Graphic(cell);
				if (svg != null)
				{
					// SVG user units are CSS pixels (0.75 pt); a graphic wider than its cell or
					// higher than a page is scaled down to fit.
					var size = SvgPainter.GetSize(svg);
					var scale = Math.Min(0.75, Math.Min(inner / size.Width, (bottom - top - 2 * padding) / size.Height));
					cells.Add((cell, x, cellWidth, font, null, svg, scale, size.Height * scale));
				}
				else
				{
					var lines = (string)cell.Attribute("invisible") == "true" ? new List<string> { string.Empty } : Wrap(CellText(cell), font, inner);
					cells.Add((cell, x, cellWidth, font, lines, null, 0, lines.Count * font.GetHeight()));
				}

				index += span;
				x += cellWidth;
			}

			var height = cells.Select(c => c.Height).DefaultIfEmpty(Font(FontSize).GetHeight()).Max() + 2 * padding;
			if (y + height > bottom && y > top) NewPage();
			if (head && (string)row.Attribute("noBG") != "true") gfx.DrawRectangle(new XSolidBrush(XColor.FromGrayScale(0.9)), left, y, x - left, height);

			foreach (var c in cells)
			{
				if (c.Svg != null)
				{
					var state = gfx.Save();
					gfx.TranslateTransform(c.X + padding, y + padding);
					gfx.ScaleTransform(c.Scale);
					SvgPainter.Draw(gfx, c.Svg);
					gfx.Restore(state);
				}
				else
				{
					var type = Regex.Replace((string)c.Cell.Attribute("type") ?? string.Empty, "border(left|top|right|bottom)", string.Empty);
					var lineTop = y + padding;
					foreach (var line in c.Lines)
					{
						var format = type.Contains("right") ? XStringFormats.TopRight : type.Contains("center") ? XStringFormats.TopCenter : XStringFormats.TopLeft;
						var lineX = type.Contains("right") ? c.X + c.Width - padding : type.Contains("center") ? c.X + c.Width / 2 : c.X + padding;
						if (type.Contains("citation")) citations.Add((document.PageCount - 1, lineX, lineTop, format, c.Font, Text(c.Cell)));
						else gfx.DrawString(line, c.Font, XBrushes.Black, lineX, lineTop, format);
						lineTop += c.Font.GetHeight();
					}
				}

				WriteBorders((string)c.Cell.Attribute("type") ?? string.Empty, c.X, c.Width, height);
			}

			y += height;
		}

		private void WriteBorders(string type, double x, double cellWidth, double height)
		{
			var pen = new XPen(XColors.Black, 0.5);
			if (type.Contains("borderleft")) gfx.DrawLine(pen, x, y, x, y + height);
			if (type.Contains("bordertop")) gfx.DrawLine(pen, x, y, x + cellWidth, y);
			if (type.Contains("borderright")) gfx.DrawLine(pen, x + cellWidth, y, x + cellWidth, y + height);
			if (type.Contains("borderbottom")) gfx.DrawLine(pen, x, y + height, x + cellWidth, y + height);
		}

		private void WriteCitations()
		{
			foreach (var citation in citations.Where(c => blockPages.ContainsKey(c.Id)))
			{
				using (var page = XGraphics.FromPdfPage(document.Pages[citation.Page], XGraphicsPdfPageOptions.Append))
				{
					page.DrawString(blockPages[citation.Id].ToString(CultureInfo.InvariantCulture), citation.Font, XBrushes.Black, citation.X, citation.Y, citation.Format);
				}
			}
		}

		/// <summary>
		/// Consultant line and footer disclaimer on every page; page numbers when asked for, not on
		/// the first page when the protocol says so (Seite1OhneSeitenzahl).
		/// </summary>
		private void WriteFooters()
		{
			// The screen's footer line, where the protocol brings none (transformed data).
			var consultant = (string)protocol.Element("header")?.Element("consultant");
			if (string.IsNullOrWhiteSpace(consultant)) consultant = general.ProtocolFooter;
			var noFirstNumber = (int?)protocol.Element("parameters")?.Element("global")?.Element("Seite1OhneSeitenzahl") == 1;
			var font = Font(FontSize - 2);
			for (var i = 0; i < document.PageCount; i++)
			{
				using (var page = XGraphics.FromPdfPage(document.Pages[i], XGraphicsPdfPageOptions.Append))
				{
					var lineTop = bottom + footer / 3;
					page.DrawLine(new XPen(XColors.Gray, 0.5), left, lineTop - padding, left + width, lineTop - padding);
					if (!string.IsNullOrWhiteSpace(consultant)) page.DrawString(consultant, font, XBrushes.Black, left, lineTop, XStringFormats.TopLeft);
					if (general.ShowPageNumbers && !(i == 0 && noFirstNumber))
					{
						page.DrawString($"{i + 1} / {document.PageCount}", font, XBrushes.Black, left + width, lineTop, XStringFormats.TopRight);
					}

					if (!string.IsNullOrWhiteSpace(general.FooterDisclaimer))
					{
						page.DrawString(general.FooterDisclaimer, font, XBrushes.Gray, left, lineTop + font.GetHeight(), XStringFormats.TopLeft);
					}
				}
			}
		}

		private static bool IsHead(XElement row)
		{
			return (string)row.Attribute("title") == "tablehead" || (string)row.Attribute("head") == "yes";
		}

		private static XFont CellFont(XElement row, XElement cell)
		{
			var type = (string)cell.Attribute("type") ?? string.Empty;
			return Font(FontSize, IsHead(row) || type.Contains("bold"), type.Contains("italic"));
		}

		private XElement Graphic(XElement cell)
		{
			return (string)cell.Attribute("svg") == "true" && graphics.TryGetValue((string)cell.Attribute("id") ?? string.Empty, out var data)
				? XDocument.Parse(data).Root : null;
		}

		private List<string> Wrap(string text, XFont font, double maxWidth)
		{
			var lines = new List<string>();
			foreach (var paragraph in text.Replace("\r\n", "\n").Split('\n'))
			{
				var line = string.Empty;
				foreach (var word in paragraph.Split(' '))
				{
					var candidate = line.Length == 0 ? word : line + " " + word;
					if (line.Length > 0 && gfx.MeasureString(candidate, font).Width > maxWidth)
					{
						lines.Add(line);
						line = word;
					}
					else
					{
						line = candidate;
					}
				}

				lines.Add(line);
			}

			return lines;
		}

		private static string Text(XElement element)
		{
			return string.Concat(element.Nodes().OfType<XText>().Select(t => t.Value)).Trim();
		}

		/// <summary>
		/// The text a cell takes room for: a citation's page number, not the block id it holds.
		/// </summary>
		private static string CellText(XElement cell)
		{
			return ((string)cell.Attribute("type") ?? string.Empty).Contains("citation") ? "000" : Text(cell);
		}

		private static int Span(XElement cell)
		{
			return int.TryParse((string)cell.Attribute("colspan"), out var span) && span > 1 ? span : 1;
		}

		/// <summary>
		/// A measure of the protocol ("16.5mm") in points; without a unit it counts as millimetres.
		/// </summary>
		private static double Millimetres(XElement element, double fallback)
		{
			var match = Regex.Match((string)element ?? string.Empty, @"^\s*([-+]?[0-9]*\.?[0-9]+)\s*(mm|pt|px)?");
			if (!match.Success) return fallback * PointsPerMillimetre;
			var value = double.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture);
			return match.Groups[2].Value == "pt" ? value : match.Groups[2].Value == "px" ? value * 0.75 : value * PointsPerMillimetre;
		}
	}
}

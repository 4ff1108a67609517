using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using LorroTia.SelneRel.Reporting.Definition;
using LorroTia.SelneRel.Reporting.Properties;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using PdfSharp.Fonts;

namespace LorroTia.SelneRel.Reporting.Engine
{
	/// <summary>
	/// Lays the protocol XML of a report out as a PDF. Data that is not yet protocol XML is first
	/// turned into it by the archive's transformation (XSLT), unless the definition omits that step;
	/// the protocol layout chosen on the screen (an XSLT) is applied to the protocol last.
	/// </summary>
	public class PdfReportEngine : IReportEngine
	{
		private static readonly object FontLock = new object();

		public IReportResult Execute(ReportingArchive reportArchive, ReportParameterContainer parameter, ReportDataContainer reportData,
			string reportingBasePath, ReportDefinition definition)
		{
			if (reportData == null) throw new ArgumentNullException(nameof(reportData));
			if (string.IsNullOrEmpty(reportData.ReportData)) throw new ArgumentException("The report holds no data.", nameof(reportData));

			var general = parameter?.GeneralParameters ?? new GeneralReportParameters();
			var transformation = definition != null && definition.OmitFirstTransformation ? null
				: reportArchive?.ReportingFiles.FirstOrDefault(f => f.ReportingFileType == ReportingFileTypes.Transformation);
			var protocol = transformation == null ? XDocument.Parse(reportData.ReportData) : Transform(reportData.ReportData, transformation.Content, general);
			if (protocol.Root?.Name.LocalName != "protocol")
			{
				throw new InvalidDataException($"The report data is no protocol but '{protocol.Root?.Name.LocalName}' and the report has no transformation for it.");
			}

			if (transformation != null)
			{
				// Processors that write protocol XML add the remarks and the closing disclaimer
				// themselves; for the transformed data of the others the engine adds them.
				AddRemarksAndDisclaimer(protocol.Root, general);
			}

			// The layout chosen on the screen: a stylesheet that takes the protocol and gives it
			// back with its layout (page, margins, widths) set.
			if (!string.IsNullOrEmpty(general.ProtocolLayoutFileName) && File.Exists(general.ProtocolLayoutFileName))
			{
				protocol = Transform(protocol.ToString(), File.ReadAllBytes(general.ProtocolLayoutFileName), general);
			}

			lock (FontLock)
			{
				if (GlobalFontSettings.FontResolver == null) GlobalFontSettings.FontResolver = new ReportFontResolver();
			}

			var graphics = reportData.GraphicData.Where(g => g.Id != null).GroupBy(g => g.Id).ToDictionary(g => g.Key, g => g.First().GraphicsData);
			return new ReportResult(ReportType.Pdf, new ProtocolPdfWriter(protocol.Root, general, graphics).Write());
		}

		/// <summary>
		/// Applies the archive's XSLT to the report data; the general report parameters are passed as
		/// stylesheet parameters (title, subtitle, addressee, date, version, initials, language).
		/// </summary>
		private static XDocument Transform(string data, byte[] transformation, GeneralReportParameters general)
		{
			var xslt = new XslCompiledTransform();
			using (var reader = XmlReader.Create(new MemoryStream(transformation)))
			{
				xslt.Load(reader);
			}

			var arguments = new XsltArgumentList();
			arguments.AddParam("title", string.Empty, general.Title ?? string.Empty);
			arguments.AddParam("subtitle", string.Empty, general.Subtitle ?? string.Empty);
			arguments.AddParam("addressee", string.Empty, general.Addressee ?? string.Empty);
			arguments.AddParam("date", string.Empty, general.CreationDate.ToString("s", CultureInfo.InvariantCulture));
			arguments.AddParam("version", string.Empty, general.VersionInfo ?? string.Empty);
			arguments.AddParam("initials", string.Empty, general.Initials ?? string.Empty);
			arguments.AddParam("language", string.Empty, general.Language ?? string.Empty);

			var result = new XDocument();
			using (var input = XmlReader.Create(new StringReader(data)))
			using (var output = result.CreateWriter())
			{
				xslt.Transform(input, arguments, output);
			}

			return result;
		}

		/// <summary>
		/// The remarks (under their title, else the default one) when there are any, and the
		/// closing disclaimer (the screen's text, else the default one) when it is asked for.
		/// </summary>
		private static void AddRemarksAndDisclaimer(XElement protocol, GeneralReportParameters general)
		{
			if (!string.IsNullOrWhiteSpace(general.RemarksText))
			{
				var title = string.IsNullOrWhiteSpace(general.RemarksTitle) ? Resources.ProtocolRemarkDefaultTitle : general.RemarksTitle;
				protocol.Add(new XElement("block", new XAttribute("name", "remarks"), new XElement("table", new XElement("row", new XElement("column",
					new XElement("table", new XElement("row", new XAttribute("title", "tablehead"), new XElement("column", new XAttribute("type", "left"), title)),
						new XElement("row", new XElement("column", new XAttribute("type", "left"), general.RemarksText))))))));
			}

			if (general.WithDisclaimer)
			{
				var disclaimer = string.IsNullOrWhiteSpace(general.DisclaimerText) ? Resources.DisclaimerText : general.DisclaimerText;
				protocol.Add(new XElement("block", new XAttribute("name", "disclaimer"),
					new XElement("table", new XElement("row", new XElement("column", new XAttribute("type", "left"), disclaimer)))));
			}
		}
	}

	public class ReportResult : IReportResult
	{
		public ReportResult(ReportType reportType, byte[] report)
		{
			ReportType = reportType;
			Report = report;
		}

		public ReportType ReportType { get; }

		public byte[] Report { get; }
	}
}

using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Xsl;
using LorroTia.SelneRel.Reporting.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using PdfSharp.Fonts;

namespace LorroTia.SelneRel.Reporting.Engine
{
	/// <summary>
	/// Lays the protocol XML of a report out as a PDF. Data that is not yet protocol XML is first
	/// turned into it by the archive's transformation (XSLT), unless the definition omits that step.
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
			var protocol = transformation == null ? XDocument.Parse(reportData.ReportData) : Transform(reportData.ReportData, transformation, general);
			if (protocol.Root?.Name.LocalName != "protocol")
			{
				throw new InvalidDataException($"The report data is no protocol but '{protocol.Root?.Name.LocalName}' and the report has no transformation for it.");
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
		private static XDocument Transform(string data, ReportingFile transformation, GeneralReportParameters general)
		{
			var xslt = new XslCompiledTransform();
			using (var reader = XmlReader.Create(new MemoryStream(transformation.Content)))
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

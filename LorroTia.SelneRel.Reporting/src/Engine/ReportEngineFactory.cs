using LorroTia.SelneRel.Reporting.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.Reporting.Engine
{
	/// <summary>
	/// Turns the protocol XML and graphics of a report, with the archive's layout files, into the
	/// finished report.
	/// </summary>
	public interface IReportEngine
	{
		IReportResult Execute(ReportingArchive reportArchive, ReportParameterContainer parameter, ReportDataContainer reportData,
			string reportingBasePath, ReportDefinition definition);
	}

	/// <summary>
	/// Holds the report engine: the PDF engine unless the program registers another.
	/// </summary>
	public static class ReportEngineFactory
	{
		public static IReportEngine Instance { get; set; } = new PdfReportEngine();
	}
}

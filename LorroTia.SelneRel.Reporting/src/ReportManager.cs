/*
 * Exposes the report pool as static calls, each forwarding to the lazily created ReportPoolManager
 * singleton. Execute combines the pool's archive files and base path with the caller's parameters,
 * data and definition, and passes them all to the report engine.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Utilities;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Reporting.Engine;
using LorroTia.SelneRel.Reporting.Properties;
using LorroTia.SelneRel.ReportingInterfaces.Caching;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;

namespace LorroTia.SelneRel.Reporting
{
	/// <summary>
	/// Interface to assemlby-local reporting engine
	/// </summary>
	public static class ReportManager
	{
		public static IList<ReportArchiveDescriptor> GetReportFilesList(Guid module)
		{
			// A module with no listed reports yields a new empty list rather than null.
			return ReportPoolManager.Instance.GetReportFilesList(module);
		}

		public static ReportDefinition GetReportDefintion(Guid reportId)
		{
			// The first request for an id loads its archive from disk and keeps it in the pool for
			// later calls.
			return ReportPoolManager.Instance.GetReportDefintion(reportId);
		}

		public static IReportResult Execute(ReportParameterContainer parameter, ReportDataContainer reportData, ReportDefinition definition)
		{
			if (parameter == null) throw new ArgumentNullException("parameter");
			if (reportData == null) throw new ArgumentNullException("reportData");
			if (definition == null) throw new ArgumentNullException("definition");

			// The returned ReportingArchive copies the file list from the definition held in the
			// pool, not from the definition passed in here.
			var reportArchive = ReportPoolManager.Instance.GetReportFiles(definition.ReportId);
			var engine = ReportEngineFactory.Instance;

			// The base path is built once from the startup path and the ReportsPath setting, whose
			// default is Reports.
			var reportingBasePath = ReportPoolManager.Instance.ReportingBasePath;

			var reportResult = engine.Execute(reportArchive, parameter, reportData, reportingBasePath, definition);
			return reportResult;
		}

		/// <summary>
		/// Path to where all reports are stored
		/// </summary>
		/// <returns></returns>
		public static string GetReportingBasePath()
		{
			return ReportPoolManager.Instance.ReportingBasePath;
		}
	}
}

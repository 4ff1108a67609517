using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Utilities;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.Reporting.Exceptions;
using LorroTia.SelneRel.Reporting.Properties;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Logic;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;

namespace LorroTia.SelneRel.Reporting
{
	/// <summary>
	/// Base class for all reporting logics
	/// Provides detault implementations for <see cref="IReportingLogicDescriptor"/>
	/// </summary>
	public abstract class ReportingLogic<T> : IReportingLogicDescriptor
		where T : class
	{
		/// <summary>
		/// One logger for every closed generic type, because it is keyed on the open generic
		/// definition.
		/// </summary>
		private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportingLogic<>));

		#region IReportingLogicDescriptor calls

		public abstract Guid ReportingLogicId { get; }

		public abstract string ReportingLogicName { get; }

		#endregion

		#region Reporting calls

		/// <summary>
		/// Loads the data that the logic needs
		/// </summary>
		/// <param name="dossierId"></param>
		protected abstract T LoadData(int dossierId);

		/// <summary>
		/// Returns the <see cref="IReportDataProcessor{T}"/> that are available for this logic
		/// </summary>
		protected abstract IList<IReportDataProcessor<T>> GetAvailableDataProcessors();

		/// <summary>
		/// Gets the report definition for the passed dossier and report
		/// </summary>
		/// <param name="data">The data that the logic needs</param>
		/// <param name="reportId">Report to build the definition for</param>
		/// <returns></returns>
		public ReportDefinition GetReportDefinition(T data, Guid reportId)
		{
			// Checked before the definition lookup so that no clone is made for a call that
			// PrepareParameters would reject anyway.
			if (data == null) throw new ArgumentNullException("data");

			// fetch and clone definition
			var definition = ReportManager.GetReportDefintion(reportId)
				?? throw new ArgumentException($"Report definition with id {reportId} not found.", "reportId");

			// Deep copy by a binary round trip. The data processor changes the parameters of the
			// definition it is given, and the definition from ReportManager is the cached archive
			// header, so changing it in place would leak into every later caller. Every type in
			// the graph must be serializable.
			var definitionClone = BinarySerializer.DeserializeBinary<ReportDefinition>(BinarySerializer.SerializeBinary(definition), LoadedAssembliesBinder.Instance);
			// When DataProcessorId is Guid.Empty, GetDataProcessor returns null and the
			// parameters are left as they are.
			PrepareParameters(data, definitionClone);
			return definitionClone;
		}

		/// <summary>
		/// Gets the report definition for the passed dossier and report
		/// </summary>
		/// <param name="dossierId"></param>
		/// <param name="reportId">Report to build the definition for</param>
		/// <returns></returns>
		public ReportDefinition GetReportDefinition(int dossierId, Guid reportId)
		{
			// LoadData runs once per call; callers that already hold the data should use the
			// overload that takes T, which avoids a second load.
			var data = LoadData(dossierId); // load supporting data, implemented per logic
			return GetReportDefinition(data, reportId);
		}

		/// <summary>
		/// External wrapper to build report
		/// </summary>
		/// <param name="reportParameterContainer">Report parameter</param>
		/// <param name="definition">Definition of defined report in current state</param>
		/// <param name="data">The data that the logic needs</param>
		/// <returns>Resulting reporting archive</returns>
		public IReportResult BuildReport(ReportParameterContainer reportParameterContainer, ReportDefinition definition, T data)
		{
			if (reportParameterContainer == null) throw new ArgumentNullException("reportParameterContainer");
			if (definition == null) throw new ArgumentNullException("definition");

			// An empty DataProcessorId gives a null processor. An unknown id throws here, before
			// any data is built.
			var dataProcessor = GetDataProcessor(definition.DataProcessorId, LanguageHelper.GetText(definition.ReportName));

			ReportDataContainer reportDataContainer = null;

			if (dataProcessor != null)
			{
				Logger.DebugFormat("Building data container for report '{0}', using data processor '{1}'",
					LanguageHelper.GetText(definition.ReportName), dataProcessor.DataProcessorName);
				// Runs only when a processor exists. Without one, the container stays null and
				// ReportManager.Execute rejects it with ArgumentNullException.
				reportDataContainer = dataProcessor.BuildDataContainer(reportParameterContainer, data);
			}

			return ReportManager.Execute(reportParameterContainer, reportDataContainer, definition);
		}

		/// <summary>
		/// External wrapper to build report
		/// </summary>
		/// <param name="reportDataContainer">Report parameter</param>
		/// <param name="definition">Definition of defined report in current state</param>
		/// <param name="dossierId">The dossier to process</param>
		/// <returns>Resulting reporting archive</returns>
		public IReportResult BuildReport(ReportParameterContainer reportDataContainer, ReportDefinition definition, int dossierId)
		{
			// The first parameter is named reportDataContainer, but it is the parameter container
			// and is passed through unchanged.
			var data = LoadData(dossierId); // load supporting data, implemented per logic
			return BuildReport(reportDataContainer, definition, data);
		}

		public IList<IReportDataProcessorDescriptor> GetAvailableDataProcessorDescriptors()
		{
			var availableProcessors = GetAvailableDataProcessors();
			// A null list from the logic becomes an empty list, so callers never receive null.
			return availableProcessors == null ? new List<IReportDataProcessorDescriptor>() : availableProcessors.Cast<IReportDataProcessorDescriptor>().ToList();
		}

		private void PrepareParameters(T data, ReportDefinition reportDefinition)
		{
			if (data == null) throw new ArgumentNullException("data");
			if (reportDefinition == null) throw new ArgumentNullException("reportDefinition");

			var dataProcessor = GetDataProcessor(reportDefinition.DataProcessorId, LanguageHelper.GetText(reportDefinition.ReportName));
			// The processor fills in parameters on the cloned definition only, never on the cached
			// one.
			dataProcessor?.PrepareReportParameter(reportDefinition, data);
		}

		#endregion

		/// <summary>
		/// Searches a data processor depending on the specified data processor id
		/// </summary>
		/// <param name="processorId"></param>
		/// <param name="reportName">Name of report to process (only for logging/exception handling)</param>
		private IReportDataProcessor<T> GetDataProcessor(Guid processorId, string reportName)
		{
			// Guid.Empty means the report uses no data processor, so no lookup or error is done.
			if (processorId == Guid.Empty)
			{
				return null;
			}

			var availableProcessors = GetAvailableDataProcessors();

			IReportDataProcessor<T> processor = null;
			if (availableProcessors != null)
			{
				// If several processors share an id, the first one in the list wins.
				processor = availableProcessors.FirstOrDefault(p => p.DataProcessorId == processorId);
			}

			// An id that is set but unknown is treated as a configuration error: it is logged and
			// then thrown.
			if (processor == null)
			{
				Logger.ErrorFormat("Cannot load data processor for report '{0}', the data processor '{1}' does not exist",
					reportName, processorId);
				throw new DataProcessorNotFoundException(
					string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextDataProcessorNotFound,
					processorId, reportName));
			}

			return processor;
		}
	}
}

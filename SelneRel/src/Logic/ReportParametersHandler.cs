/*
 * Keeps an in-memory table of saved report parameters keyed by report Id and shares it through a
 * lazily created singleton. GetSaveData writes the table out as a JSON list, and LoadData rebuilds
 * the table from such text, dropping whatever it held before. SaveParameters and
 * TryGetSavedParameters update and read single entries. Errors during serializing or deserializing
 * are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;

namespace LorroTia.SelneRel.Logic
{
    internal class ReportParametersHandler
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ReportParametersHandler));

        private static readonly Lazy<ReportParametersHandler> LazyInstance = new Lazy<ReportParametersHandler>(() =>
        {
            return new ReportParametersHandler();
        }, System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// Holds one entry per SavedReportParameters.Id.
        /// </summary>
        private readonly Dictionary<Guid, SavedReportParameters> savedReportParameters = new Dictionary<Guid, SavedReportParameters>();

        public static ReportParametersHandler Instance => LazyInstance.Value;

        public string GetSaveData()
        {
            var parametersToSerialize = new Collection<SavedReportParameters>();

            try
            {
                savedReportParameters.ForEach(param =>
                {
                    parametersToSerialize.Add(param.Value);
                });

                return JsonSerializer.Serialize(parametersToSerialize, true);
            }
            catch (Exception ex)
            {
                Logger.Error("Unable to get report parameter to save report settings.", ex);
                // LoadData treats this empty string as no data, so a failed save round-trips to an
                // empty table.
                return string.Empty;
            }
        }

        public void LoadData(string data)
        {
            // The table is cleared first, so empty or whitespace input leaves it empty.
            savedReportParameters.Clear();

            if (!string.IsNullOrWhiteSpace(data))
            {
                try
                {
                    var parameters = JsonSerializer.Deserialize<Collection<SavedReportParameters>>(data);

                    parameters.ForEach(param =>
                    {
                        // Add throws on a duplicate Id. The catch below then keeps the entries
                        // added before it and drops the rest.
                        savedReportParameters.Add(param.Id, param);
                    });
                }
                catch (Exception ex)
                {
                    Logger.Error("Unable to load report parameters.", ex);
                }
            }
        }

        public void SaveParameters(SavedReportParameters parameters)
        {
            if (parameters == null)
            {
                Logger.Error("Unable to save report parameters. They are empty.");
                return;
            }

            // The indexer overwrites any entry with the same Id instead of throwing as Add does.
            savedReportParameters[parameters.Id] = parameters;
        }

        public bool TryGetSavedParameters(Guid reportId, out SavedReportParameters parameters)
        {
            // With no entry for the Id this returns false, and parameters is null.
            return savedReportParameters.TryGetValue(reportId, out parameters);
        }
    }
}

/*
 * Keeps one process-wide registry of import and export filters. RegisterFilter sorts each filter
 * into the importer list, the exporter list or both, according to the interfaces it implements.
 * Other code in this assembly reads the two lists through the internal properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace LorroTia.SelneRel.DataManager.ImportExport
{
    public class DataImporterExporterManager
    {
        #region Singleton implementation

        /// <summary>
        /// ExecutionAndPublication lets only one thread run the factory, so concurrent first reads
        /// of Instance all get the same manager.
        /// </summary>
        private static readonly Lazy<DataImporterExporterManager> LazyInstance =
            new Lazy<DataImporterExporterManager>(() => { return new DataImporterExporterManager(); },
                                                  LazyThreadSafetyMode.ExecutionAndPublication);


        /// <summary>
        /// The singleton instance of the DataExportAndImportManager.
        /// </summary>
        public static DataImporterExporterManager Instance
        {
            get { return LazyInstance.Value; }
        }

        /// <summary>
        /// Provide private constructor to prevent instantiations.
        /// </summary>
        private DataImporterExporterManager()
        {
            RegisteredImporters = new Collection<IImportFilter>();
            RegisteredExporters = new Collection<IExportFilter>();
        }
        #endregion

        /// <summary>
        /// Registers the filter.
        /// </summary>
        /// <param name="filter">The filter.</param>
        public void RegisterFilter(IImportExportFilter filter)
        {
            // The two checks are independent. A filter implementing both interfaces is added to
            // both lists, one implementing neither is ignored, and registering the same filter
            // twice adds it twice.
            var importer = filter as IImportFilter;
            if (importer != null)
            {
                RegisteredImporters.Add(importer);
            }

            var exporter = filter as IExportFilter;
            if (exporter != null)
            {
                RegisteredExporters.Add(exporter);
            }
        }

        internal ICollection<IImportFilter> RegisteredImporters { get; private set; }

        internal ICollection<IExportFilter> RegisteredExporters { get; private set; }
    }
}

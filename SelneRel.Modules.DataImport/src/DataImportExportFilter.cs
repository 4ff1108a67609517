/*
 * Adapts the data importer to the program's import and export filter registry. Files are offered
 * under one fixed pattern. CanHandleFile and SaveData each build a fresh DataImporter and defer to
 * it. LoadData pairs a new importer with a user-guided validator for the same file, then writes a
 * start statistic followed by either a success or an aborted one.
 */
using LorroTia.EvriVia.Statistics.Client;
using LorroTia.SelneRel.DataManager.ImportExport;
using LorroTia.SelneRel.Modules.DataImport.Logic;
using LorroTia.SelneRel.Modules.DataImport.Logic.Validation;

namespace LorroTia.SelneRel.Modules.DataImport
{
    internal class DataImportExportFilter : IImportFilter, IExportFilter
    {
        private const string FILE_FILTER = "*.txwe";
        public string FileFilter
        {
            get { return FILE_FILTER; }
        }

        public string FilterName
        {
            get { return Properties.Resources.FilterName; }
        }

        public void LoadData(string fileName)
        {
            StatisticsManager.Instance.LogStatistic(9001, "start file import from external software manufacturer");

            var validator = new UserGuidedValidator(fileName);
            var importer = new DataImporter();
            // A false result is logged as aborted; an exception thrown by Import skips both
            // closing statistics.
            if (importer.Import(fileName, validator))
            {
                StatisticsManager.Instance.LogStatistic(9002, "start file import from external software manufacturer succeed");
            }
            else
            {
                StatisticsManager.Instance.LogStatistic(9003, "start file import from external software manufacturer aborted");
            }
        }

        public bool CanHandleFile(string fileName)
        {
            var importer = new DataImporter();
            return importer.CanImportFile(fileName);
        }

        public void SaveData(string fileName)
        {
            var exporter = new DataImporter();
            exporter.Export(fileName);
        }
    }
}

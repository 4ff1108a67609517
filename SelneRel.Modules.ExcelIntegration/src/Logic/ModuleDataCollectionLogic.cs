using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.ModuleHandler;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Logic
{
    /// <summary>
    /// Gathers the Excel export data and keywords of every registered module.
    /// </summary>
    public class ModuleDataCollectionLogic
    {
        /// <summary>
        /// The export values of all registered modules, in module order; modules without data add nothing.
        /// </summary>
        public ICollection<ExportObject> CollectData()
        {
            var data = new Collection<ExportObject>();
            foreach (var module in TaxModuleManager.Instance.GetRegisteredModules())
            {
                foreach (var exportObject in module.GetExcelExportData() ?? Enumerable.Empty<ExportObject>())
                {
                    data.Add(exportObject);
                }
            }

            return data;
        }

        /// <summary>
        /// The keywords all registered modules export, each once, sorted.
        /// </summary>
        public ICollection<string> GetAvailableKeywords()
        {
            return TaxModuleManager.Instance.GetRegisteredModules()
                .SelectMany(module => module.GetExcelExportKeywords() ?? Enumerable.Empty<string>())
                .Distinct()
                .OrderBy(keyword => keyword)
                .ToList();
        }
    }
}

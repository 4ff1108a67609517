using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common
{
    /// <summary>
    /// The flat list of keys and values handed to the Excel export.
    /// </summary>
    public class ExportData
    {
        public Collection<ExportEntry> ExportEntries { get; } = new Collection<ExportEntry>();
    }
}

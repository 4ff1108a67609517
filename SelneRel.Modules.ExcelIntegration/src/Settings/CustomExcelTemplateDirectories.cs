/*
 * Data model holding the list of template directory entries, which ExcelSettingsHandler reads from
 * shared settings and reduces to their paths.
 */
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;
#pragma warning disable 1591

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Settings
{
    [DataModelClass]
    public class CustomExcelTemplateDirectories
    {
        public Collection<ExcelTemplateDirectory> Directories { get; set; }
    }
}

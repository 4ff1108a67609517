/*
 * Data model for one template directory entry, whose Path ExcelSettingsHandler collects into its
 * read-only list.
 */
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.ExcelIntegration.Settings
{
    [DataModelClass]
    public class ExcelTemplateDirectory
    {
        public string Path { get; set; }
    }
}

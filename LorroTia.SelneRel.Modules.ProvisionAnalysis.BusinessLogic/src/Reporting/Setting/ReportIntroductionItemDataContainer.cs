/*
 * Serializable holder for the list of introduction items, starting with an empty collection rather
 * than null.
 */
using System.Collections.ObjectModel;
using LorroTia.EvriVia.UtilitiesStandard.Serialization.FaultTolerantXmlSerializer.Attributes;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting
{
    [DataModelClass]
    public class ReportIntroductionItemDataContainer
    {
        public Collection<IntroductionItem> IntroductionItems { get; set; } = new Collection<IntroductionItem>();
    }
}

/*
 * A Providence Capital report container type that adds no members, so it has exactly the base
 * container's behavior.
 */
namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Reporting
{
    using LorroTia.SelneRel.ReportingInterfaces.Engine;

    public class ProvidenceCapitalVariantContainer : ReportDataContainer
    {
        public ProvidenceCapitalVariantContainer()
        {
        }
    }
}

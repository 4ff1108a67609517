/*
 * Empty class with no members, referenced by DetailRealEstateResult.RepartitionIncome.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    public class DetailRealEstateRepartitionIncomeResult
    {
    }
}

/*
 * An empty class with no members, referenced by DetailBusinessResult.RepartitionIncome.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	public class DetailBusinessRepartitionIncomeResult
    {
	}
}

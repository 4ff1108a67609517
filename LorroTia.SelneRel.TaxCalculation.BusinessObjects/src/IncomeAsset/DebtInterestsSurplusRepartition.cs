/*
 * One Sequence-numbered row of debt-interest surplus figures before and after repartition, with
 * asset amounts and a quota; unlike its neighbours it is not Serializable.
 */
namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
	public class DebtInterestsSurplusRepartition
	{
		public int Sequence { get; set; }
		public decimal YieldAssets { get; set; }
		public decimal DebtInterestsSurplusBeforeRepartition { get; set; }
		public decimal AssetsWithPositiveYield { get; set; }
		public decimal AssetsQuota { get; set; }
		public decimal DebtInterestsSurplusAfterRepartition { get; set; }
	}
}

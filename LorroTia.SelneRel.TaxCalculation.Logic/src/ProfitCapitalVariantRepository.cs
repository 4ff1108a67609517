using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;


/// <summary>
/// Data source of the profit capital variants.
/// </summary>
internal class ProfitCapitalVariantRepository
	: ProcessorDataSource<WrappedBusinessObject<ProfitCapitalVariant>, VariantResultWrapper<ProfitCapitalVariantResult>>
{
	/// <summary>
	/// The single instance.
	/// </summary>
	private static ProfitCapitalVariantRepository _instance;

	/// <summary>
	/// Gets the single instance.
	/// </summary>
	public static ProfitCapitalVariantRepository Instance
	{
		// Lazy creation without a lock; two threads reaching this together can each create an
		// instance.
		get
		{
			if (_instance == null)
			{
				_instance = new ProfitCapitalVariantRepository();
			}

			return _instance;
		}
	}

	/// <summary>
	/// Prevents a default instance of the <see cref="ProfitCapitalVariantRepository"/> class from being created.
	/// </summary>
	private ProfitCapitalVariantRepository()
		: base("tw_pc")
	{
	}

	/// <summary>
	/// Applies the defaults to the given variant.
	/// </summary>
	/// <param name="variant">The wrapped variant.</param>
	protected override void ClearInactiveSecondTaxPayer(WrappedBusinessObject<ProfitCapitalVariant> variant)
	{
	}
}

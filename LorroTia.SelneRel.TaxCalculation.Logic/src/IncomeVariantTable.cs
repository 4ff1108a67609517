using System;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common;

/// <summary>
/// Provider for IA templates.
/// </summary>
/// <seealso cref="ProcessorDataSource{TContainer, TResult}" />
internal class IncomeVariantTable : ProcessorDataSource<WrappedBusinessObject<IncomeVariant>, VariantResultWrapper<IncomeVariantResult>>
{
	/// <summary>
	/// The default instance.
	/// </summary>
	private static IncomeVariantTable defaultInstance;

	/// <summary>
	/// Prevents a default instance of the <see cref="IncomeVariantTable" /> class from being created.
	/// </summary>
	private IncomeVariantTable()
		: base(Constants.INCOME_ASSET_MODULE_PREFIX)
	{
	}

	/// <summary>
	/// Gets the default instance.
	/// </summary>
	/// <value>
	/// The income asset instance.
	/// </value>
	public static IncomeVariantTable Instance
	{
		get
		{
			// The lazy creation is not synchronized; concurrent first calls may each create an
			// instance, and whichever is stored last is kept.
			var localInstance = defaultInstance;

			if (localInstance == null)
			{
				localInstance = new IncomeVariantTable();
				defaultInstance = localInstance;
			}

			return localInstance;
		}
	}

	/// <summary>
	/// Prepares the container before saving the template.
	/// </summary>
	/// <param name="container">The container with the data to save.</param>
	/// <exception cref="System.ArgumentNullException">container is null.</exception>
	protected override void ClearInactiveSecondTaxPayer(WrappedBusinessObject<IncomeVariant> container)
	{
		// Remove the second tax payer if the marital state is not married.
		if (container == null)
		{
			throw new ArgumentNullException("container");
		}

		// Variant is read without a null check, so a container whose Variant is null throws here.
		IncomeVariant tempVariant = container.Variant;

		// An overridden partnership takes precedence over the family's partnership; without a
		// family the default PartnershipType is used.
		if (!CommonHelper.IsSecondTaxPayerActive(
			Utilities.GetValueFromOverriddenOrDefaultValue<PartnershipType>(
				tempVariant.Partnership,
				tempVariant.Family != null ? tempVariant.Family.Partnership : default(PartnershipType))))
		{
			if (tempVariant.TaxPayerSecond != null)
			{
				// The inactive second taxpayer is dropped so that no stale second-person data is
				// saved with the template.
				tempVariant.TaxPayerSecond = null;
			}
		}
	}
}

/*
 * Supplies providence capital variants to the processing base class as a single shared instance,
 * created on first access and built with the key "tw_prc". Before processing, its override drops
 * the second tax payer from a variant whose partnership leaves that person inactive.
 */
using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;

/// <summary>
/// Data source for providence capital variants.
/// </summary>
internal class ProvidenceCapitalVariantRepository
    : ProcessorDataSource<WrappedBusinessObject<ProvidenceCapitalVariant>, VariantResultWrapper<ProvidenceCapitalVariantResult>>
{
    /// <summary>
    /// Stays null until the first read of Instance.
    /// </summary>
    private static ProvidenceCapitalVariantRepository mInstance;

    /// <summary>
    /// Gets the singleton.
    /// </summary>
    public static ProvidenceCapitalVariantRepository Instance
    {
        get
        {
            var value = mInstance;
            if (value == null)
            {
                value = new ProvidenceCapitalVariantRepository();
                mInstance = value;
            }
            return value;
        }
    }

    /// <summary>
    /// The constructor is private, so Instance is the only way to get an object of this class.
    /// </summary>
    private ProvidenceCapitalVariantRepository()
        : base("tw_prc")
    {
    }

    /// <summary>
    /// Implements template method declaration <see cref="ClearInactiveSecondTaxPayer"/>.
    /// </summary>
    protected override void ClearInactiveSecondTaxPayer(WrappedBusinessObject<ProvidenceCapitalVariant> container)
    {
        if (container == null) throw new ArgumentNullException("container");
        // Variant is used without a null check, so the container must hold one.
        var variant = container.Variant;
        
        // Remove the second tax payer, if it is not active
        if (CommonHelper.IsSecondTaxPayerActive(
                Utilities.GetValueFromOverriddenOrDefaultValue(
                    variant.Partnership,
                    variant.Family != null ? variant.Family.Partnership : default(PartnershipType))) == false)
        {
            // The assignment runs only when a second tax payer is set.
            if (variant.TaxPayerSecond != null)
            {
                variant.TaxPayerSecond = null;
            }
        }
    }
}

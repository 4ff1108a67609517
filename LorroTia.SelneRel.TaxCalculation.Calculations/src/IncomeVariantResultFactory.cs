using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;

/// <summary>
/// Builds the result object for a variant before the detail calculations fill it in.
/// </summary>
class IncomeVariantResultFactory
{
   /// <summary>
   /// Creates the result of the variant.
   /// </summary>
   /// <param name="variant">Variant to create the result for.</param>
   /// <returns>Initialized variant result.</returns>
   /// <exception cref="ArgumentNullException">Throws if the parameter is null.</exception>
   public IncomeVariantResult CreateVariantResult(IncomeVariant variant)
   {
      if (variant == null) { throw new ArgumentNullException("variant"); }

      // The partnership comes from CommonHelper using both the family and the variant's own
      // partnership value.
      return new IncomeVariantResult
             {
                Partnership = CommonHelper.GetPartnership(variant.Family, variant.Partnership),
                Id = variant.Id
             };
   }

}

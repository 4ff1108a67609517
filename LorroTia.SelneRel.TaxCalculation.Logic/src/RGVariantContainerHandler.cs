using System;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain;

/// <summary>
/// defines the data source instance for the real estate gain tax calculation
/// </summary>
class RGVariantContainerHandler : ProcessorDataSource<WrappedBusinessObject<RealestateSaleVariant>,
                                                      VariantResultWrapper<RealestateSaleVariantResult>>
{
   /// <summary>
   /// Key handed to the base data source to identify the real estate gain calculation.
   /// </summary>
   const string CalculationKey = "tw_rg";

   #region Instance

   static RGVariantContainerHandler __instance;

   /// <summary>
   /// Gets the singleton <see cref="RGVariantContainerHandler"/> instance
   /// </summary>
   /// <value><see cref="RGVariantContainerHandler"/></value>
   public static RGVariantContainerHandler Instance
   {
      // Lazy creation without locking, so concurrent first access can create more than one
      // instance.
      get { return __instance ?? (__instance = new RGVariantContainerHandler()); }
   }

   #endregion

   private RGVariantContainerHandler()
      : base(CalculationKey)
   {
   }

   #region ProcessorDataSource Members

   /// <summary>
   /// removes the second taxpayer of the wrapped variant when it is not active
   /// </summary>
   /// <param name="container">the wrapped variant</param>
   protected override void ClearInactiveSecondTaxPayer(WrappedBusinessObject<RealestateSaleVariant> container)
   {
      if (container == null)
      {
         throw new ArgumentNullException(nameof(container));
      }

      RealestateSaleVariant variant = container.Variant;

      // Activity depends only on the partnership derived from the family and the real estate
      // partnership, not on the second taxpayer data itself.
      if (!RGCalculator.IsSecondTaxPayerActive(RGCalculator.GetPartnership(variant.Family, variant.RealEstatePartnership)))
      {
         // if second taxpayer is not active, set it to null
         if (variant.TaxPayerSecond != null)
         {
            // Clearing the second taxpayer keeps its data out of the variant that is processed
            // afterwards.
            variant.TaxPayerSecond = null;
         }
      }
   }

   #endregion
}

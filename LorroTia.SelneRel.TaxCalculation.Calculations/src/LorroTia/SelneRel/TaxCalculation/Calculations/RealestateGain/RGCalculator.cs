using System;
using System.Collections.Generic;
using System.Linq;

using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.RealestateGain;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.Exceptions;
using LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Converter;

namespace LorroTia.SelneRel.TaxCalculation.Calculations.RealestateGain
{
    /// <summary>
    /// Represents the calculator that performs calculations for realestate gain and transfer taxes, depending
    /// on the values provided on specified realestate sale variant.
    /// </summary>
    public static class RGCalculator
    {
        /// <summary>
        /// The object that represents the logger.
        /// </summary>
        private static readonly ILogger log = LogManager.GetLogger(typeof(RGCalculator));

        /// <summary>
        /// Performs calculations for realestate gain and transfer taxes, depending
        /// on the values provided on specified realestate sale variant.
        /// </summary>
        /// <param name="variant">The realestate sale variant that represents the object
        /// that contains required parameters within calculation process.</param>
        /// <returns>The realestate sale variant result that contains all calculated parameters
        /// for possible documents that may be created depending on this variant.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="variant"/> is
        /// <value>null</value>.</exception>
        /// <exception cref="GeneralLogicException">realestate gain and transfer taxes can not be calculated for given realestate sale variant.</exception>
        public static RealestateSaleVariantResult Calculate(RealestateSaleVariant variant)
        {
            // Checked outside the try block so a null variant raises ArgumentNullException itself
            // instead of the wrapped logic exception.
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }

            try
            {
                var variantResultFactory = new VariantResultFactory();

                var result = variantResultFactory.CreateVariantResult(variant);

                var taxPayerResultBuilder = new TaxPayerResultBuilder();

                var taxPayers = taxPayerResultBuilder.BuildTaxPayerResults(variant, result);

                // Outcomes are attached before the loop fills them, so the variant result holds
                // the same outcome objects the loop updates; the variant total below reads the
                // finished values through them.
                result.TaxPayerResults.AddRange(taxPayers.Select(x => x.TaxPayerOutcome));

                var gainCalculator = new RealestateSaleGainCalculator();

                foreach (var taxPayer in taxPayers)
                {
                    // One value per domicile; they are listed once so the payer sum and the result
                    // list below both use the same set.
                    var domiciles = gainCalculator.CalculateResults(taxPayer, variant.IsLegalBody).Select(x => x.Value).ToList();

                    switch (variant.RealestateTransferTaxPayerType)
                    {
                        case RealestateTransferTaxPayerType.Buyer:

                            taxPayer.TaxPayerOutcome.TaxPayerTotal = domiciles.Sum(x => x.TotalTaxBuyer);

                            break;
                        case RealestateTransferTaxPayerType.Seller:

                            taxPayer.TaxPayerOutcome.TaxPayerTotal = domiciles.Sum(x => x.TotalTaxSeller);

                            break;
                        default:

                            // Any payer type other than Buyer or Seller (the both-parties case and
                            // any unlisted value) falls back to the full domicile total, so one
                            // share is never dropped from the taxpayer sum.
                            taxPayer.TaxPayerOutcome.TaxPayerTotal = domiciles.Sum(x => x.TotalTax);

                            break;
                    }

                    // Appended after the total is set, so a taxpayer with no domiciles keeps an
                    // empty list and a total of zero.
                    taxPayer.TaxPayerOutcome.DomicileResults.AddRange(domiciles);
                }

                // Summed only after every taxpayer total is set; with no taxpayers the variant
                // total is zero.
                result.VariantTotal = result.TaxPayerResults.Sum(x => x.TaxPayerTotal);

                return result;
            }
            catch (Exception ex)
            {
                log.Error(
                    "Realestate gain and transfer taxes for realestate sale variant could not be calculated.", ex);

                // Any failure, including one from the builders or the gain calculator, reaches
                // callers only as this wrapped exception with the cause kept inside it.
                throw new GeneralLogicException(
                    "Realestate gain and transfer taxes for realestate sale variant could not be calculated.", ex);
            }
        }

        /// <summary>
        /// Tests whether 2nd realestate taxpayer is relevant for specified type of partnership. 
        /// </summary>
        /// <param name="partnershipType">The type of taxpayers partnership;</param>
        /// <returns>true if 2nd realestate taxpayer is active; otherwise false.</returns>
        public static bool IsSecondTaxPayerActive(RealEstatePartnershipType partnershipType)
        {
            switch (partnershipType)
            {
                case RealEstatePartnershipType.Marriage:
                case RealEstatePartnershipType.Registered:
                case RealEstatePartnershipType.Concubinage:
                case RealEstatePartnershipType.Separated:
                case RealEstatePartnershipType.MarriageSeparate:

                    return true;

                // Single and any unlisted value both mean a single taxpayer.
                case RealEstatePartnershipType.Single:
                default:

                    return false;
            }
        }

        /// <summary>
        /// Gets partnership type from family, or from overridden value, depending on the parameters of calculation.
        /// </summary>
        /// <param name="family">The family from which value is selected if no override value is used.</param>
        /// <param name="overridden">The overridden value that may exist or may have null value.</param>
        /// <returns>The value from overridden or family parameter, depending on overridden parameter value.</returns>
        public static RealEstatePartnershipType GetPartnership(Family family, RealEstatePartnershipType? overridden)
        {
            // Without a family the partnership is Single, so a second taxpayer
            // is inactive unless an override says otherwise.
            RealEstatePartnershipType partnership = family == null
                ? RealEstatePartnershipType.Single
                : RealEstatePartnershipTypeConverter.Instance.Convert(family.Partnership);

            // A non-null override takes precedence over the value taken from the family.
            return Utilities.GetValueFromOverriddenOrDefaultValue(overridden, partnership);
        }
    }
}

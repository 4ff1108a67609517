using System;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    /// <summary>
    /// Class for the limit of taxable assets for the eligibility for tax at source.
    /// </summary>
    public class LimitTaxableAssetsForEligibilityForTaxAtSourceCalculation :
        ICalculator<LimitTaxableAssetsForEligibilityForTaxAtSourceParameter, TaxAtSourceLimitAssetsResult>
    {
        /// <summary>
        /// The instance is created lazily on first access, and the private constructor keeps it the
        /// only one.
        /// </summary>
        private static readonly Lazy<LimitTaxableAssetsForEligibilityForTaxAtSourceCalculation> LazyInstance =
            new Lazy<LimitTaxableAssetsForEligibilityForTaxAtSourceCalculation>(() => new LimitTaxableAssetsForEligibilityForTaxAtSourceCalculation());

        private LimitTaxableAssetsForEligibilityForTaxAtSourceCalculation()
        {
        }

        /// <summary>Gets the only instance of the calculation.</summary>
        public static LimitTaxableAssetsForEligibilityForTaxAtSourceCalculation Instance => LazyInstance.Value;

        /// <summary>Calculates the limit of taxable assets depending on the family situation and the law.</summary>
        /// <param name="parameter">The parameter of the calculation.</param>
        /// <returns>The result of the calculation.</returns>
        public TaxAtSourceLimitAssetsResult Calculate(LimitTaxableAssetsForEligibilityForTaxAtSourceParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // The amounts and the social-deduction flag come only from the limit data, so it must
            // be present.
            if (parameter.AssetsLimit == null)
            {
                throw new InconsistentDataException(nameof(parameter.AssetsLimit) + " is null");
            }

            // social deduction should be considered
            var socialDeduction = parameter.AssetsLimit.IsConsideringSocialDeduction ? parameter.SocialDeduction : 0;

            // The result records the flag and the deduction actually used, which is 0 when the
            // flag is off.
            var result = new TaxAtSourceLimitAssetsResult
            {
                IsConsideringSocialDeduction = parameter.AssetsLimit.IsConsideringSocialDeduction,
                SocialDeduction = socialDeduction,
            };

            if (CommonLogic.IsPartnershipStatus(parameter.Partnership))
            {
                result.Amount = parameter.AssetsLimit.AmountMarried;
            }
            else if (parameter.NumChildren > 0)
            {
                result.Amount = parameter.AssetsLimit.AmountMonoparental;
            }
            else
            {
                result.Amount = parameter.AssetsLimit.AmountSingle;
            }

            // The deduction is added after the branch picks a base amount, so it applies to every
            // family situation. For example, a base of 100000 plus a deduction of 20000 gives
            // 120000. With the flag off the base stays unchanged.
            result.Amount += socialDeduction;

            return result;
        }
    }
}

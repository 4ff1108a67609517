using System;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    /// <summary>
    /// Class for the calculation of the permit C from year dependent on the law and country of origin.
    /// </summary>
    public class PermitCFromYearCalculation :
        ICalculator<PermitCFromYearParameter, int>
    {
        /// <summary>
        /// This is the standard permit C duration until a decision dependent on the law ten years or other country enum.
        /// </summary>
        private const int StandardDurationPermitC = 10;

        /// <summary>
        /// The instance is created lazily on first access, and the private constructor keeps it the
        /// only one.
        /// </summary>
        private static readonly Lazy<PermitCFromYearCalculation> LazyInstance =
            new Lazy<PermitCFromYearCalculation>(() => new PermitCFromYearCalculation());

        private PermitCFromYearCalculation()
        {
        }

        /// <summary>Gets the only instance of the calculation.</summary>
        public static PermitCFromYearCalculation Instance => LazyInstance.Value;

        /// <summary>Calculates the permit C from year.</summary>
        /// <param name="parameter">The parameter of the calculation.</param>
        /// <returns>The result of the calculation.</returns>
        public int Calculate(PermitCFromYearParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // This overwrites the caller's TaxYear with the clamped value before the duration
            // lookup.
            parameter.TaxYear = CommonLogic.ClampTaxYearToMinimum(parameter.TaxYear);

            // years for permit C are regulated dependent on the tax year (tax law) and the country of origin
            // returns the year the permit C is being accepted
            return parameter.YearOfEnteringSwitzerland + (parameter.CountryOfOrigin == SubsequentOrdinaryTaxationCountryOfOriginType.OtherCountryOfOrigin ?
                                                                   StandardDurationPermitC :
                                                                   TaxCalculator.Default.GetDurationUntilPermitC(parameter.TaxYear, parameter.CountryOfOrigin));
        }
    }
}

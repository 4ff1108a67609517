using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using VelbeVik.Interface;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.Mapping.Mapper
{
    /// <summary>
    /// Copies the insurance deduction amounts from the library into the exchange object. The
    /// reverse direction is not implemented.
    /// </summary>
    internal class DeductionInsuranceMapper : Mapper<DeductionInsurance, ExchangeObjects.DeductionInsurance>
    {
        #region Singleton
        /// <summary>
        /// Singleton instance
        /// </summary>
        private static DeductionInsuranceMapper _instance;

        private DeductionInsuranceMapper()
        {
        }

        /// <summary>
        /// Gets the singleton instance
        /// </summary>
        public static DeductionInsuranceMapper Instance
        {
            get { return _instance ?? (_instance = new DeductionInsuranceMapper()); }
        }
        #endregion

        /// <summary>
        /// Performs mapping from <see cref="DeductionInsurance" /> to 
        /// <see cref="ExchangeObjects.DeductionInsurance" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        protected override void Perform(DeductionInsurance source, ExchangeObjects.DeductionInsurance target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // The combined deduction is copied as delivered and is not recomputed from the other
            // three amounts.
            target.CombinedDeduction = source.CombinedDeduction;
            target.InterestsOnSavings = source.InterestsOnSavings;
            target.Primes3B = source.Primes3B;
            target.PrimesHealthInsurance = source.PrimesHealthInsurance;
        }

        /// <summary>
        /// Performs mapping from <see cref="ExchangeObjects.DeductionInsurance" /> to 
        /// <see cref="VelbeVik.Interface.DeductionInsurance" />.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="target">The target.</param>
        /// <exception cref="System.NotImplementedException"></exception>
        protected override void Perform(ExchangeObjects.DeductionInsurance source, DeductionInsurance target)
        {
            // The reverse direction always throws, before any null check.
            throw new NotImplementedException();
        }
    }
}

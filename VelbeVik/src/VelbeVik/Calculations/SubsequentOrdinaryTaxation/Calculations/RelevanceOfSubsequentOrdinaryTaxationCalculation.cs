/*
 * Works out one person's subsequent ordinary taxation relevance type. It finds the canton of a
 * work place and asks that canton's data for the type that matches the domicile country. A single
 * instance is created lazily and shared through Instance.
 */
using System;
using System.Linq;
using System.Threading;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    public class RelevanceOfSubsequentOrdinaryTaxationCalculation : ICalculator<RelevanceOfSubsequentOrdinaryTaxationParameter, SubsequentOrdinaryTaxationRelevanceType>
    {
        /// <summary>
        /// ExecutionAndPublication makes the private constructor run only once, even when several
        /// threads read Instance at the same time.
        /// </summary>
        private static readonly Lazy<RelevanceOfSubsequentOrdinaryTaxationCalculation> instance =
            new Lazy<RelevanceOfSubsequentOrdinaryTaxationCalculation>(
                () => new RelevanceOfSubsequentOrdinaryTaxationCalculation(),
                LazyThreadSafetyMode.ExecutionAndPublication);

        private RelevanceOfSubsequentOrdinaryTaxationCalculation()
        {
        }

        public static RelevanceOfSubsequentOrdinaryTaxationCalculation Instance => instance.Value;

        public SubsequentOrdinaryTaxationRelevanceType Calculate(RelevanceOfSubsequentOrdinaryTaxationParameter parameter)
        {
            if (parameter is null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Checking for an empty list here raises a domain exception, instead of the
            // InvalidOperationException that First() below would raise on an empty sequence.
            if (parameter.WorkPlaces is null || !parameter.WorkPlaces.Any())
            {
                throw new InconsistentDataException("Parameter null or no work places available");
            }

            // The clamped year is written back into the caller's parameter object, so the lookups
            // below and the caller both see the corrected year.
            parameter.TaxYear = CommonLogic.ClampTaxYearToMinimum(parameter.TaxYear);
            // The canton comes from the first place in the sequence that the validation and
            // ordering step returns.
            TaxPlaceDto workPlace = CommonLogic.ValidateAndCorrectTaxPlacesAndOrderThemByDate(parameter.TaxYear, parameter.WorkPlaces).First();
            var cantonMunicipality = TaxCalculator.Default.GetCantonMunicipality(parameter.TaxYear, (short)workPlace.ZipCity.ZipCode, workPlace.ZipCity.City);
            return TaxCalculator.Default.GetCantonData(parameter.TaxYear, cantonMunicipality.Canton).GetSubsequentRelevanceType(parameter.DomicileCountry);
        }
    }
}

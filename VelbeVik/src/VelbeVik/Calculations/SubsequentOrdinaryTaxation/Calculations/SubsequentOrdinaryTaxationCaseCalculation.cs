/*
 * Builds the complete subsequent ordinary taxation result for one tax year from the family data
 * and the input sections. If the domicile is outside CH, it first adds per-person relevance types
 * and a quasi-residence result. If residence places exist, it adds canton limits for other income
 * and assets. It then computes tax at source and ordinary tax for the base year and the advantage
 * between them. Future development appends further years, and the comparison runs last over every
 * year in the list. The clamped parameter.TaxYear is shared by all sub-calculations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Parameter;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    public class SubsequentOrdinaryTaxationCaseCalculation : ICalculator<SubsequentOrdinaryTaxationCaseParameter, SubsequentOrdinaryTaxationCaseResult>
    {
        private static readonly Lazy<SubsequentOrdinaryTaxationCaseCalculation> instance =
            new Lazy<SubsequentOrdinaryTaxationCaseCalculation>(
                () => new SubsequentOrdinaryTaxationCaseCalculation(),
                LazyThreadSafetyMode.ExecutionAndPublication);

        private SubsequentOrdinaryTaxationCaseCalculation()
        {
        }

        public static SubsequentOrdinaryTaxationCaseCalculation Instance => instance.Value;

        public SubsequentOrdinaryTaxationCaseResult Calculate(SubsequentOrdinaryTaxationCaseParameter parameter)
        {
            if (parameter is null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (parameter.FamilyData is null)
            {
                throw new InconsistentDataException("FamilyData is null");
            }

            CommonLogic.ValidateFamilyData(parameter.FamilyData);

            // The year is clamped before any sub-calculation runs, and the result is written back
            // into the parameter. Every parameter built below therefore copies the same year.
            parameter.TaxYear = CommonLogic.ClampTaxYearToMinimum(parameter.TaxYear);

            // Only a partnership status causes the second person's work places to be evaluated.
            bool partnership = CommonLogic.IsPartnershipStatus(parameter.FamilyData.Partnership);

            var result = new SubsequentOrdinaryTaxationCaseResult
            {
                Year = parameter.TaxYear
            };

            // Relevance types and the quasi-residence result are computed only for a domicile
            // outside CH. For CH those result fields keep their defaults.
            if (parameter.FamilyData.DomicileCountry != SubsequentOrdinaryTaxationDomicileCountryType.CH)
            {
                // A person without work places is skipped, because the relevance calculation
                // throws InconsistentDataException on a null or empty list.
                if (parameter.FamilyData.PersonLeading.WorkPlaces != null && parameter.FamilyData.PersonLeading.WorkPlaces.Any())
                {
                    var relevanceOfSubsequentOrdinaryTaxationParameter = new RelevanceOfSubsequentOrdinaryTaxationParameter
                    {
                        TaxYear = parameter.TaxYear,
                        DomicileCountry = parameter.FamilyData.DomicileCountry,
                        WorkPlaces = parameter.FamilyData.PersonLeading.WorkPlaces
                    };
                    result.RelevanceTypeLeading = RelevanceOfSubsequentOrdinaryTaxationCalculation.Instance.Calculate(
                        relevanceOfSubsequentOrdinaryTaxationParameter);
                }

                // PersonSecond is read only inside this branch, so a non-partnership case never
                // touches it.
                if (partnership)
                {
                    if (parameter.FamilyData.PersonSecond.WorkPlaces != null && parameter.FamilyData.PersonSecond.WorkPlaces.Any())
                    {
                        var relevanceOfSubsequentOrdinaryTaxationParameter = new RelevanceOfSubsequentOrdinaryTaxationParameter
                        {
                            TaxYear = parameter.TaxYear,
                            DomicileCountry = parameter.FamilyData.DomicileCountry,
                            WorkPlaces = parameter.FamilyData.PersonSecond.WorkPlaces
                        };
                        result.RelevanceTypeSecond = RelevanceOfSubsequentOrdinaryTaxationCalculation.Instance.Calculate(
                            relevanceOfSubsequentOrdinaryTaxationParameter);
                    }
                }

                var quasiResidenceParameter = new QuasiResidenceParameter
                {
                    TaxYear = parameter.TaxYear,
                    FamilyData = parameter.FamilyData,
                    QuasiResidenceData = parameter.QuasiResidence,
                };
                result.QuasiResidenceResult = QuasiResidenceCalculation.Instance.Calculate(quasiResidenceParameter);
            }

            // Without residence places, both TaxAtSourceLimit results stay unset.
            if (parameter.FamilyData.ResidencePlaces != null && parameter.FamilyData.ResidencePlaces.Any())
            {
                // The first place returned by the validation and ordering step decides the canton
                // for both limits.
                TaxPlaceDto residencePlace = CommonLogic.ValidateAndCorrectTaxPlacesAndOrderThemByDate(parameter.TaxYear, parameter.FamilyData.ResidencePlaces).First();
                CantonMunicipality cantonMunicipality = TaxCalculator.Default.GetCantonMunicipality(
                    parameter.TaxYear, (short)residencePlace.ZipCity.ZipCode, residencePlace.ZipCity.City);

                CantonTaxBase cantonData = TaxCalculator.Default.GetCantonData(parameter.TaxYear, cantonMunicipality.Canton);
                result.TaxAtSourceLimitOtherIncomeResult = cantonData.GetSubsequentOrdinaryAmount();

                // The social deduction for this canton, partnership status and child count is
                // combined below with the canton's AssetsLimit to get the asset limit result.
                decimal socialDeduction = TaxCalculator.Default.DeductionAssets(parameter.TaxYear, cantonMunicipality.Canton, parameter.FamilyData.Partnership,
                    parameter.FamilyData.NumChildren, false, 0.0m, 0.0m);

                var limitTaxableAssetsForEligibilityForTaxAtSourceParameter = new LimitTaxableAssetsForEligibilityForTaxAtSourceParameter
                {
                    ShortnameCanton = cantonMunicipality.Canton,
                    Partnership = parameter.FamilyData.Partnership,
                    NumChildren = parameter.FamilyData.NumChildren,
                    AssetsLimit = cantonData.AssetsLimit,
                    SocialDeduction = socialDeduction,
                };
                result.TaxAtSourceLimitAssetsResult = LimitTaxableAssetsForEligibilityForTaxAtSourceCalculation.Instance.Calculate(limitTaxableAssetsForEligibilityForTaxAtSourceParameter);
            }

            // The base year is the first element of the list, and future years are appended after
            // it. So YearResults always starts with the requested year.
            var yearResults = new List<YearResult>
            {
                new YearResult
                {
                    Year = parameter.TaxYear
                }
            };

            YearResult yearResult = yearResults.First();

            var taxAtSourceParameter = new TaxAtSourceParameter
            {
                TaxYear = parameter.TaxYear,
                FamilyData = parameter.FamilyData,
                TaxAtSourceData = parameter.TaxAtSource
            };
            yearResult.TaxAtSourceResult = TaxAtSourceForWholeYearCalculation.Instance.Calculate(taxAtSourceParameter);

            var ordinaryTaxParameter = new OrdinaryTaxParameter
            {
                TaxYear = parameter.TaxYear,
                FamilyData = parameter.FamilyData,
                OrdinaryTaxData = parameter.OrdinaryTax
            };
            yearResult.OrdinaryTaxResult = OrdinaryTaxCalculation.Instance.Calculate(ordinaryTaxParameter);

            // The advantage is set only when both results exist. For example, a tax at source
            // total of 12,000 and an ordinary total of 10,500 give 1,500. Trustee fees of 800 then
            // reduce it to 700.
            if (yearResult.TaxAtSourceResult != null)
            {
                if (yearResult.OrdinaryTaxResult != null)
                {
                    yearResult.AdvantageOrdinaryTax = yearResult.TaxAtSourceResult.TaxesTotal - yearResult.OrdinaryTaxResult.TaxesTotal;

                    if (parameter.ComparisonAndFutureDevelopment is not null)
                    {
                        // Negative fees are raised to 0, so they can never increase the advantage.
                        // For example, -200 becomes 0.
                        decimal feesTrustee = Math.Max(0, parameter.ComparisonAndFutureDevelopment.FeesTrustee);
                        yearResult.AdvantageOrdinaryTax -= feesTrustee;
                        yearResult.FeesTrustee = feesTrustee;
                    }
                }
            }

            // The filled yearResult object is handed to future development. That is why this step
            // must come after the tax results and the advantage are set.
            var futureDevelopmentParameter = new FutureDevelopmentParameter
            {
                TaxYear = parameter.TaxYear,
                FamilyData = parameter.FamilyData,
                OrdinaryTax = parameter.OrdinaryTax,
                ComparisonAndFutureDevelopment = parameter.ComparisonAndFutureDevelopment,
                YearResult = yearResult
            };

            var futureDevelopmentAndFutureYearsResult = FutureDevelopmentCalculation.Instance.Calculate(futureDevelopmentParameter);
            // If the result is null, FutureDevelopmentResult stays unset and the list holds only
            // the base year.
            if (futureDevelopmentAndFutureYearsResult is not null)
            {
                result.FutureDevelopmentResult = futureDevelopmentAndFutureYearsResult.FutureDevelopmentResult;

                if (futureDevelopmentAndFutureYearsResult.YearResults is not null && futureDevelopmentAndFutureYearsResult.YearResults.Any())
                {
                    yearResults.AddRange(futureDevelopmentAndFutureYearsResult.YearResults);
                }
            }

            result.YearResults = yearResults;
            // The comparison must run last, because it reads the complete list of base and future
            // years.
            var futureDevelopmentComparisonParameter = new FutureDevelopmentComparisonParameter
            {
                YearResults = yearResults,
                ComparisonAndFutureDevelopment = parameter.ComparisonAndFutureDevelopment
            };
            result.FutureDevelopmentComparisonResult = FutureDevelopmentComparisonCalculation.Instance.Calculate(futureDevelopmentComparisonParameter);

            return result;
        }
    }
}

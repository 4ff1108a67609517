using System;
using VelbeVik.Calculations.Common;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Exceptions;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;

namespace VelbeVik.Calculations.SubsequentOrdinaryTaxation.Calculations
{
    /// <summary>
    /// Class for the ordinary tax calculation as only part of the requested annual tax at source.
    /// </summary>
    public class OrdinaryTaxCalculation :
        ICalculator<OrdinaryTaxParameter, OrdinaryTaxResult>
    {
        /// <summary>
        /// This is injected through the public constructor so a different income and asset
        /// calculator can be supplied. The singleton uses the default one.
        /// </summary>
        private readonly ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalculations;

        private static readonly Lazy<OrdinaryTaxCalculation> LazyInstance =
            new Lazy<OrdinaryTaxCalculation>(() => new OrdinaryTaxCalculation(IncomeAssetCalculations.Instance));

        /// <summary>
        /// Initializes a new instance of the <see cref="OrdinaryTaxCalculation"/> class.
        /// </summary>
        /// <param name="incomeAssetCalculations">An instance of the <see cref="IncomeAssetCalculations"/> class.</param>
        public OrdinaryTaxCalculation(ICalculator<IncomeAssetCalculationParams, IncomeAssetCalculationResult> incomeAssetCalculations)
        {
            this.incomeAssetCalculations = incomeAssetCalculations;
        }

        /// <summary>Gets the only instance of the calculation.</summary>
        public static OrdinaryTaxCalculation Instance => LazyInstance.Value;

        /// <summary>Calculates the ordinary tax available for the tax at source.</summary>
        /// <param name="parameter">The parameter of the calculation.</param>
        /// <returns>The result of the calculation.</returns>
        public OrdinaryTaxResult Calculate(OrdinaryTaxParameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // Family data is required even when the result will be null because there is no
            // ordinary tax data.
            if (parameter.FamilyData == null)
            {
                throw new InconsistentDataException(nameof(parameter.FamilyData) + " is null");
            }

            // Without ordinary tax data the result is null, and no validation or tax lookup runs.
            if (parameter.OrdinaryTaxData == null)
            {
                return null;
            }

            CommonLogic.ValidateFamilyData(parameter.FamilyData);

            // calculate incomes and assets and get further data
            var partnership = CommonLogic.IsPartnershipStatus(parameter.FamilyData.Partnership);

            CommonLogic.ValidateWorkAndResidencePlaces(parameter.FamilyData, partnership);

            // The tax place is resolved with the year as passed in, before the next line replaces
            // it.
            var taxPlace = CommonLogic.GetRelevantTaxPlace(parameter.TaxYear, parameter.FamilyData, partnership);

            // This overwrites the caller's parameter object. The mapper and the canton lookup then
            // use the adjusted year, not the original.
            parameter.TaxYear = HelperMethods.GetYearForLookingUpTaxDataOrdinaryTaxes(parameter.TaxYear);

            var incomeAssetCalcParams = OrdinaryTaxMapper.BuildIncomeAssetParams(parameter, taxPlace);

            var incomeAssetResult = incomeAssetCalculations.Calculate(incomeAssetCalcParams);

            var cantonMunicipality =
                    TaxCalculator.Default.GetCantonMunicipality(parameter.TaxYear, (short)taxPlace.ZipCity.ZipCode, taxPlace.ZipCity.City);

            return OrdinaryTaxMapper.BuildOrdinaryTaxResult(incomeAssetResult, parameter.OrdinaryTaxData, partnership, cantonMunicipality);
        }
    }
}

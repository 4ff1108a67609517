/*
 * Builds the intermediate result for one tax payer from a FamilyIncomeTaxPayerInfo. It first
 * creates an IncomeTaxPayerResult holding the tax payer id and both denominations. One
 * FamilyCalculator call then derives the child counts, the children responsibility, the child
 * parameters and a half flag. These outputs are split between the inner result and the outer
 * intermediate result. The person count and the tax payer itself are added last, and the
 * intermediate result is returned.
 */
using System;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects;

/// <summary>
/// Calculation of the intermediate result of a tax payer
/// </summary>
class IntermediateIncomeTaxPayerCalculator
{
   /// <summary>
   /// Initializes an instance of <see cref="IntermediateIncomeTaxPayerResult"/>
   /// </summary>
   /// <param name="parameter">Parameter</param>
   /// <returns>IntermediateResult</returns>
   /// <exception cref="ArgumentNullException">Throws if the parameter is null.</exception>
   public IntermediateIncomeTaxPayerResult BuildIntermediateResult(FamilyIncomeTaxPayerInfo parameter)
   {
      // Only the parameter itself is checked; parameter.TaxPayer is dereferenced below without a
      // check, so it must be non-null too.
      if (parameter == null) { throw new ArgumentNullException("parameter"); }

      IntermediateIncomeTaxPayerResult result = new IntermediateIncomeTaxPayerResult();

      // Both denominations come from the same FamilyCalculator.GetDenominationFromAssignedPerson call, and
      // only the isLeading flag differs: true gives the leading denomination, false the second.
      IncomeTaxPayerResult incomeTaxPayerResult = new IncomeTaxPayerResult
                                            {
                                               TaxPayerId = parameter.TaxPayer.Id,
                                               DenominationLeading =
                                                  FamilyCalculator.GetDenominationFromAssignedPerson(
                                                     parameter.TaxPayer.AssignedPersons,
                                                     parameter.TaxPayer.DenominationLeading,
                                                     parameter.TaxPayer.DenominationSecond, 
                                                     parameter.Family,
                                                     isLeading: true),
                                               DenominationSecond =
                                                  FamilyCalculator.GetDenominationFromAssignedPerson(
                                                     parameter.TaxPayer.AssignedPersons,
                                                     parameter.TaxPayer.DenominationLeading,
                                                     parameter.TaxPayer.DenominationSecond,
                                                     parameter.Family,
                                                     isLeading: false)
                                            };

      // These are out targets of the single FamilyCalculator call below, which must assign each of
      // them, so they need no initial values.
      int childrenCount, childrenHalfCount;
      Collection<ChildParameter> childParameters;
      ChildrenResponsibilityType childrenResponsibility;
      bool childrenHalf;

      // The derived values come from parameter.Year, the tax payer's assigned persons, its own
      // ChildrenCount and ChildrenResponsibility inputs, and the family.
      FamilyCalculator.CalculateChildCountChildrenResponsibilityTypeAndChildParameters(
         parameter.Year,
         parameter.TaxPayer.AssignedPersons,
         parameter.TaxPayer.ChildrenCount,
         parameter.TaxPayer.ChildrenResponsibility,
         parameter.Family,
         out childrenCount,
         out childrenHalfCount,
         out childParameters,
         out childrenResponsibility,
         out childrenHalf);

      // Counts and responsibility go onto the IncomeTaxPayerResult, where
      // IncomeVariantDetailCalculator reads ChildrenCount and ChildrenResponsibility for both tax
      // payers when choosing federal and canton tariffs.
      incomeTaxPayerResult.ChildrenCount = childrenCount;
      incomeTaxPayerResult.ChildrenHalfCount = childrenHalfCount;
      // The half flag and child parameters stay on the intermediate result rather than on the
      // inner tax payer result.
      result.ChildrenHalf = childrenHalf;
      result.ChildParameters = childParameters;
      incomeTaxPayerResult.ChildrenResponsibility = childrenResponsibility;

      result.NumPersons = FamilyCalculator.GetNumberPersons(parameter.TaxPayer.AssignedPersons);
      // MortgageInterestCalculator.CalculateMortgageInterest reads TaxPayer.AssignedPersons from
      // this intermediate result, so a result without TaxPayer would fail there.
      result.TaxPayer = parameter.TaxPayer;

      result.TaxPayerResult = incomeTaxPayerResult;

      return result;
   }
}

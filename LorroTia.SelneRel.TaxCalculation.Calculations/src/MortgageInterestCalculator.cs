using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset.DetailCalculation.IntermediateResults;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using LorroTia.SelneRel.BusinessObjects;

/// <summary>
/// Gives the maximum deductible mortgage interest for the leading and second person of one tax
/// payer.
/// </summary>
class MortgageInterestCalculator
{
   /// <summary>
   /// Calculates the interests on mortgage amount for Variant TaxPayerresults.
   /// </summary>
   /// <param name="detailResults">Collection of calculation details.</param>
   /// <param name="variant">Parameter variant</param>
   internal static DecimalPair CalculateMortgageInterest(IntermediateIncomeTaxPayerResult detailResults, IncomeVariant variant)
   {
      (int? yearLeading, int? yearSecond) = GetDate(detailResults.TaxPayer.AssignedPersons, variant.Family);

      (decimal amountLeading, decimal amountSecond) = GetCalculatedValue(yearLeading, yearSecond, variant.Year);

      return new DecimalPair(amountLeading, amountSecond);
   }
   #region helper methods
   /// <summary>
   /// Returns the year of first time property purchase for Leading and Second person of the tax payer.
   /// </summary>
   /// <param name="assignedPersons">Assigned persons of the tax payer</param>
   /// <param name="family">Family</param>
   /// <returns>Years of the leading and the second person</returns>
   private static (int? leadingPersonDate, int? secondPersonDate) GetDate(AssignedPersonsType assignedPersons, Family family)
   {
      // The years are chosen by which persons are assigned to the tax payer. When only the second
      // person is assigned, that person's year goes into the leading slot.
      switch (assignedPersons)
      {
         case AssignedPersonsType.Leading:
         case AssignedPersonsType.Both:
            if (family == null)
            {
               // Without a family both years are null, and the wrapper is still called with null.
               return default;
            }

            return GetDateLeadingPerson(family);
         case AssignedPersonsType.Second:

            int? dateLeadingPerson = default;
            if (family != null
                && family.PersonSecond != null)
            {
               dateLeadingPerson = family.PersonSecond.YearOfFirstTimePropertyPurchase;
            }

            return (dateLeadingPerson, default);
         // Any other assignment returns two null years.
         default:
            return default;
      }
   }

   private static (int? leadingPersonDate, int? secondPersonDate) GetDateLeadingPerson(Family family)
   {
      int? dateLeadingPersion = default;
      if (family.PersonLeading != null)
      {
         dateLeadingPersion = family.PersonLeading.YearOfFirstTimePropertyPurchase;
      }

      int? dateSecondPersor = default;
      if (family.PersonSecond != null)
      {
         dateSecondPersor = family.PersonSecond.YearOfFirstTimePropertyPurchase;
      }

      return (dateLeadingPersion, dateSecondPersor);
   }

   /// <summary>
   /// Delegates the request for the maximum possible amount to the tax wrapper.
   /// </summary>
   /// <param name="year">Year of first time purchase of the property</param>
   /// <param name="participationMonth">IncomeVariant year</param>
   /// <returns>Calculated value</returns>
   private static decimal CalculateMaxPossibleAmount(int? year, int participationMonth)
   {
      return TaxWrapper.Instance.CalculateMaxPossibleMortgageInterests(year, participationMonth);
   }

   /// <summary>
   /// Returns the calculated value
   /// </summary>
   /// <param name="dateLeadingPerson">Date of the person</param>
   /// <param name="dateSecondPerson">Date of the second tax payer</param>
   /// <param name="participationMonth">Participation date</param>
   /// <returns>Calculated value</returns>
   private static (decimal AmountLeading, decimal AmountSecond) GetCalculatedValue(int? dateLeadingPerson, int? dateSecondPerson, int participationMonth)
   {
      // The wrapper is called for each slot even when its year is null, so the result for a null
      // year is whatever the wrapper returns for null.
      decimal values = CalculateMaxPossibleAmount(dateLeadingPerson, participationMonth);
      decimal valuesSecond = CalculateMaxPossibleAmount(dateSecondPerson, participationMonth);

      return (values, valuesSecond);
   }

   #endregion
}

/*
 * One result row pairing a calendar Year with the person's Age in it and the educational credits
 * counted for that year.
 */
#region Using Directives


#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.DetailCalculations.FirstPillar
{
    public class IndividualAccontEntryResult
    {
        #region public properties

        public int Year { get; set; }

        public int Age { get; set; }

        public decimal EducationalCredits { get; set; }

        #endregion
    }
}

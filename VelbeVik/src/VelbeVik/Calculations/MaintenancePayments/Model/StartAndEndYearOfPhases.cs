/*
 * Holds a minimum and maximum tax year plus an open-ended flag.
 */
namespace VelbeVik.Calculations.MaintenancePayments.Model
{
    public class StartAndEndYearOfPhases
    {
        public int MinTaxYear { get; set; }
        
        public int MaxTaxYear { get; set; }

        public bool IsOpenEnded { get; set; }
    }
}

using System;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    /// <summary>
    /// A period of an adult's life with changed income and living costs; an open end has no EndDate.
    /// </summary>
    public class PhaseAdultDto
    {
        public int PhaseId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public decimal NetSalaryChangeMonthly { get; set; }
        public decimal OtherIncomeChangeMonthly { get; set; }
        public decimal LivingCostsMonthly { get; set; }
    }
}

using System;

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    /// <summary>
    /// A period of a child's life with its living costs at each parent and its care share.
    /// </summary>
    public class PhaseChildDto
    {
        public int PhaseId { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public decimal LivingCostsMonthlyLeading { get; set; }
        public decimal LivingCostsMonthlySecond { get; set; }
        public decimal ChildAllowance { get; set; }
        public decimal SmallHeadProportionLeading { get; set; }
    }
}

namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    /// <summary>
    /// A period of a child's life with its living costs at each parent and its care share.
    /// </summary>
    public class PhaseChildDto : PhaseDtoBase
    {
        public LivingCostsChildDto LivingCostsMonthlyLeading { get; set; }
        public LivingCostsChildDto LivingCostsMonthlySecond { get; set; }
        public decimal ChildAllowance { get; set; }
        public decimal SmallHeadProportionLeading { get; set; }
    }
}

/*
 * Breaks an adult's living costs into eight decimal components. Unlike the child version, it has
 * meal, travel and insurance items but no school or child-care costs.
 */
namespace VelbeVik.Models.MaintenancePayments.V2
{
    public class LivingCostsAdultResult
    {
        public decimal BasicAmount { get; set; }
        public decimal HousingCosts { get; set; }
        // 1.5/2 person household
        public decimal HealthInsurancePremiums { get; set; }
        public decimal SpecialHealthCareCosts { get; set; }
        public decimal CommunicationLumpSum { get; set; }
        public decimal MealsAwayFromHome { get; set; }
        public decimal TravelCosts { get; set; }
        public decimal InsuranceLumpSum { get; set; }
    }
}

/*
 * Breaks a child's living costs into seven decimal components: five are shared with the adult
 * version, and school and external child-care costs are added.
 */
namespace VelbeVik.Models.MaintenancePayments.V2
{
    public class LivingCostsChildResult
    {
        public decimal BasicAmount { get; set; }
        public decimal HousingCosts { get; set; }
        public decimal HealthInsurancePremiums { get; set; }
        public decimal SpecialHealthCareCosts { get; set; }
        public decimal CommunicationLumpSum { get; set; }
        public decimal SchoolCosts { get; set; }
        public decimal ExternalChildCareCosts { get; set; }
    }
}

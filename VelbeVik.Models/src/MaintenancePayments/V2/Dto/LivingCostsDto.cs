namespace VelbeVik.Models.MaintenancePayments.V2.Dto
{
    /// <summary>
    /// Monthly living costs of an adult, item by item.
    /// </summary>
    public class LivingCostsAdultDto
    {
        public decimal BasicAmount { get; set; }
        public decimal HousingCosts { get; set; }
        public decimal HealthInsurancePremiums { get; set; }
        public decimal SpecialHealthCareCosts { get; set; }
        public decimal MealsAwayFromHome { get; set; }
        public decimal TravelCosts { get; set; }
        public decimal CommunicationLumpSum { get; set; }
        public decimal InsuranceLumpSum { get; set; }
    }

    /// <summary>
    /// Monthly living costs of a child, item by item.
    /// </summary>
    public class LivingCostsChildDto
    {
        public decimal BasicAmount { get; set; }
        public decimal HousingCosts { get; set; }
        public decimal HealthInsurancePremiums { get; set; }
        public decimal SpecialHealthCareCosts { get; set; }
        public decimal SchoolCosts { get; set; }
        public decimal ExternalChildCareCosts { get; set; }
        public decimal CommunicationLumpSum { get; set; }
    }
}

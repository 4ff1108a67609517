using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1
{
    /// <summary>
    /// IncomeParameters
    /// </summary>
    public class IncomeAssetPersonDetailsV1
    {
        /// <summary>
        /// Denomination
        /// </summary>
        public Denomination Denomination { get; set; }

        /// <summary>
        /// Net wages
        /// </summary>
        public decimal NetWages { get; set; }

        /// <summary>
        /// OtherIncome
        /// </summary>
        public decimal OtherIncome { get; set; }

        /// <summary>
        /// Travel costs
        /// </summary>
        public decimal TravelCosts { get; set; }
        
        /// <summary>
        /// ThirdPillarContribution
        /// </summary>
        public decimal ThirdPillarContribution { get; set; }
        
        /// <summary>
        /// HasLobContributions
        /// </summary>
        public bool? HasLobContributions { get; set; }

        /// <summary>
        /// LobContributions
        /// </summary>
        public decimal LobContributions { get; set; }
        
        /// <summary>
        /// OtherOccupationalExpenses
        /// </summary>
        public decimal OtherOccupationalExpenses { get; set; }

        /// <summary>
        /// LunchOutExpenses
        /// </summary>
        public decimal LunchOutExpenses { get; set; }
        
        /// <summary>
        /// WeeklyStayExpenses
        /// </summary>
        public decimal WeeklyStayExpenses { get; set; }
        
        /// <summary>
        /// BusinessIncome
        /// </summary>
        public decimal BusinessIncome { get; set; }
        
        /// <summary>
        /// BusinessAssets
        /// </summary>
        public decimal BusinessAssets { get; set; }
        
        /// <summary>
        /// PensionIncome
        /// </summary>
        public decimal PensionIncome { get; set; }

        /// <summary>
        /// HasOasiPensions
        /// </summary>
        public bool HasOasiPensions { get; set; }

        /// <summary>
        /// InstructionCosts
        /// </summary>
        public decimal InstructionCosts { get; set; }
    }
}

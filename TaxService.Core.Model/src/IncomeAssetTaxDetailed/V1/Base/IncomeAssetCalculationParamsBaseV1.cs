using System.Collections.Generic;
using TaxService.Core.Model.Enums;

namespace TaxService.Core.Model.IncomeAssetTaxDetailed.V1.Base
{
    /// <summary>
    /// Detailed inputs shared by the calculation and comparison requests. Amounts are non-nullable,
    /// so omitted values count as 0.
    /// </summary>
    public class IncomeAssetCalculationParamsBaseV1
    {
        /// <summary>
        /// Tax year for which we want to calculate
        /// </summary>
        public int? Year { set; get; }

        /// <summary>
        /// Partnership: Single, married
        /// </summary>
        public Partnership Partnership { get; set; }

        /// <summary>
        ///  NumChildren
        /// </summary>
        public int NumChildren { get; set; }

        /// <summary>
        /// LeadingPerson
        /// </summary>
        public IncomeAssetPersonDetailsV1 PersonLeading { get; set; }

        /// <summary>
        /// SecondPerson
        /// </summary>
        public IncomeAssetPersonDetailsV1 PersonSecond { get; set; }

        /// <summary>
        /// MiscIncome
        /// </summary>
        public decimal MiscIncome { get; set; }

        /// <summary>
        /// MiscExpenses
        /// </summary>
        public decimal MiscExpenses { get; set; }

        /// <summary>
        /// Assets
        /// </summary>
        public decimal Assets { get; set; }

        /// <summary>
        /// AssetIncome
        /// </summary>
        public decimal AssetIncome { get; set; }

        /// <summary>
        /// PrivilegedDividends
        /// </summary>
        public decimal PrivilegedDividends { get; set; }

        /// <summary>
        /// PrivilegedParticipations
        /// </summary>
        public decimal PrivilegedParticipations { get; set; }

        /// <summary>
        /// Debts
        /// </summary>
        public decimal Debts { get; set; }

        /// <summary>
        /// DebtInterests
        /// </summary>
        public decimal DebtInterests { get; set; }

        /// <summary>
        /// RealEstates
        /// </summary>
        public List<IncomeAssetRealestateV1> RealEstates { get; set; }
    }
}

using LorroTia.SelneRel.BusinessObjects.Export;
using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Result object for the taxable income
    /// </summary>
    [Serializable]
    public class IncomeTaxableValueResult
    {
        /// <summary>
        /// Gets or sets the id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// Taxable Income Canton
        /// </summary>
        [ExportableValue("taxableIncomeCanton")]
        public decimal TaxableIncomeCanton { get; set; }

        /// <summary>
        /// Taxable Income Federation
        /// </summary>
        [ExportableValue("taxableIncomeFederation")]
        public decimal TaxableIncomeFederation { get; set; }

        /// <summary>
        /// Taxable Assets
        /// </summary>
        [ExportableValue("taxableAssets")]
        public decimal TaxableAssets { get; set; }

        /// <summary>
        /// Qualified dividends and qualified capital gains on private securities 
        /// to be taxed in the survey year allocation quota.
        /// </summary>
        [ExportableValue("ratedefAssets")]
        public decimal RatedefAssets { get; set; }

        /// <summary>
        /// Qualified dividends to be taxed in the survey year allocation quota canton.
        /// </summary>
        [ExportableValue("ratedefIncomeCanton")]
        public decimal RatedefIncomeCanton { get; set; }

        /// <summary>
        /// Qualified dividends to be taxed in the survey year allocation quota federation.
        /// </summary>
        [ExportableValue("ratedefIncomeFederation")]
        public decimal RatedefIncomeFederation { get; set; }

        /// <summary>
        /// Privileged income private Canton
        /// </summary>
        [ExportableValue("privilegedIncomePrivateCanton")]
        public decimal PrivilegedIncomePrivateCanton { get; set; }

        /// <summary>
        /// Participation income private Total
        /// </summary>
        [ExportableValue("participationIncomePrivateTotal")]
        public decimal ParticipationIncomePrivateTotal { get; set; }

        /// <summary>
        /// Participation income business Total
        /// </summary>
        [ExportableValue("participationIncomeBusinessTotal")]
        public decimal ParticipationIncomeBusinessTotal { get; set; }

        /// <summary>
        /// Privileged income private Federation.
        /// </summary>
        [ExportableValue("privilegedIncomePrivateFederation")]
        public decimal PrivilegedIncomePrivateFederation { get; set; }

        /// <summary>
        /// Privileged private assets
        /// </summary>
        [ExportableValue("privilegedPrivateAssets")]
        public decimal PrivilegedPrivateAssets { get; set; }

        /// <summary>
        /// Privileged income business Canton
        /// </summary>
        [ExportableValue("privilegedIncomeBusinessCanton")]
        public decimal PrivilegedIncomeBusinessCanton { get; set; }

        /// <summary>
        /// Privileged income business Federation
        /// </summary>
        [ExportableValue("privilegedIncomeBusinessFederation")]
        public decimal PrivilegedIncomeBusinessFederation { get; set; }

        /// <summary>
        /// Privileged business assets
        /// </summary>
        [ExportableValue("privilegedBusinessAssets")]
        public decimal PrivilegedBusinessAssets { get; set; }

        /// <summary>
        /// Privileged income Canton
        /// </summary>
        [ExportableValue("privilegedIncomeCanton")]
        public decimal PrivilegedIncomeTotalCanton { get; set; }

        /// <summary>
        /// Privileged income Federation
        /// </summary>
        [ExportableValue("privilegedIncomeFederation")]
        public decimal PrivilegedIncomeTotalFederation { get; set; }

        /// <summary>
        /// Privileged Total assets
        /// </summary>
        [ExportableValue("privilegedAssets")]
        public decimal PrivilegedTotalAssets { get; set; }

        /// <summary>
        /// Taxable Income of private participations Canton
        /// </summary>
        [ExportableValue("taxableIncomeOfPrivateParticipationsCanton")]
        public decimal TaxableIncomeOfPrivateParticipationsCanton { get; set; }

        /// <summary>
        /// Taxable Income of business participations Canton
        /// </summary>
        [ExportableValue("taxableIncomeOfBusinessParticipationsCanton")]
        public decimal TaxableIncomeOfBusinessParticipationsCanton { get; set; }

        /// <summary>
        /// Taxable Income of total participations Canton
        /// </summary>
        [ExportableValue("taxableIncomeOfParticipationsTotalCanton")]
        public decimal TaxableIncomeOfParticipationsTotalCanton { get; set; }

        /// <summary>
        /// Taxable Income of private participations Federation
        /// </summary>
        [ExportableValue("taxableIncomeOfPrivateParticipationsFederation")]
        public decimal TaxableIncomeOfPrivateParticipationsFederation { get; set; }

        /// <summary>
        /// Taxable Income of business participations Federation
        /// </summary>
        [ExportableValue("taxableIncomeOfBusinessParticipationsFederation")]
        public decimal TaxableIncomeOfBusinessParticipationsFederation { get; set; }

        /// <summary>
        /// Taxable Income of total participations Federation
        /// </summary>
        [ExportableValue("taxableIncomeOfParticipationsTotalFederation")]
        public decimal TaxableIncomeOfParticipationsTotalFederation { get; set; }

        /// <summary>
        /// Investment income
        /// </summary>
        [ExportableValue("investmentIncome")]
        public decimal? InvestmentIncome { get; set; }

        /// <summary>
        /// Total social deductions
        /// </summary>
        [ExportableValue("totalSocialDeductions")]
        public decimal? TotalSocialDeductions { get; set; }

        /// <summary>
        /// Net income
        /// </summary>
        [ExportableValue("netIncome")]
        public decimal? NetIncome { get; set; }

        /// <summary>
        /// Net income deducted
        /// </summary>
        [ExportableValue("netIncomeDeducted")]
        public decimal? NetIncomeDeducted { get; set; }

        /// <summary>
        /// Rebate for Geneva
        /// </summary>
        [ExportableValue("rebateGeneva")]
        public decimal? RebateGe { get; set; }

        /// <summary>
        /// Movable property income
        /// </summary>
        [ExportableValue("movablePropertyIncome")]
        public decimal? MovablePropertyIncome { get; set; }

        /// <summary>
        /// Second Income
        /// </summary>
        [ExportableValue("secondIncome")]
        public decimal? SecondIncome { get; set; }

        /// <summary>
        /// Normal taxation, Income Canton
        /// </summary>
        [ExportableValue("normalTaxationIncomeCanton")]
        public decimal NormalTaxationIncomeCanton { get; set; }

        /// <summary>
        /// Normal taxation, Income Federal
        /// </summary>
        [ExportableValue("normalTaxationIncomeFederal")]
        public decimal NormalTaxationIncomeFederal { get; set; }

        /// <summary>
        /// Normal taxation, Assets
        /// </summary>
        [ExportableValue("normalTaxationAssets")]
        public decimal NormalTaxationAssets { get; set; }

        /// <summary>
        /// Privileged dividend
        /// </summary>
        [ExportableValue("privilegedDividend")]
        public decimal? PrivilegedDividend { get; set; }

        /// <summary>
        /// Gets or sets the calculated investment income.
        /// </summary>
        public decimal? CalculatedInvestmentIncome { get; set; }
    }
}

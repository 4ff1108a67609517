using System;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ReturnOnInvestment
{
    /// <summary>
    /// Result of the return on investment
    /// </summary>
    [Serializable()]
    public class ReturnOnInvestmentResult : IBusinessResultObject
    {
        /// <summary>
        /// Primary key of the result record when exported. It has no export name of its own; the
        /// export layer uses it to identify this record among the child objects.
        /// </summary>
        [ExportableValuePrimaryKey()]
        public int Id { get; set; }

        /// <summary>
        /// The calculation for the leading person
        /// </summary>
        [ExportableChildObject("returnOnInvestmentPersonResultLeading")]
        public ReturnOnInvestmentPersonResult ReturnOnInvestmentPersonResultLeading { get; set; }

        /// <summary>
        /// The calculation for the second person
        /// </summary>
        [ExportableChildObject("returnOnInvestmentPersonResultSecond")]
        public ReturnOnInvestmentPersonResult ReturnOnInvestmentPersonResultSecond { get; set; }

        /// <summary>
        /// The taxable income in the canton
        /// </summary>
        [ExportableValue("taxableIncomeCanton")]
        public decimal TaxableIncomeCanton { get; set; }

        /// <summary>
        /// The taxable income in the federation
        /// </summary>
        [ExportableValue("taxableIncomeFederation")]
        public decimal TaxableIncomeFederation { get; set; }

        /// <summary>
        /// The saving payment
        /// </summary>
        [ExportableValue("payments")]
        public decimal Payments { get; set; }

        /// <summary>
        /// The total investments
        /// </summary>
        [ExportableValue("totalInvestments")]
        public decimal TotalInvestments { get; set; }

        /// <summary>
        /// The additional taxes on retirement capital
        /// </summary>
        [ExportableValue("additionalTaxesOnRetirementCapital")]
        public decimal AdditionalTaxesOnRetirementCapital { get; set; }

        /// <summary>
        /// The reinvestment capital
        /// </summary>
        [ExportableValue("reinvestmentCapital")]
        public decimal ReinvestmentCapital { get; set; }

        /// <summary>
        /// Alle ausgaben
        /// </summary>
        [ExportableValue("totalExpense")]
        public decimal TotalExpense { get; set; }

        /// <summary>
        /// Total purchases
        /// </summary>
        [ExportableValue("totalPurchases")]
        public decimal TotalPurchases { get; set; }

        /// <summary>
        /// Total tax sving
        /// </summary>
        [ExportableValue("totalTaxSavings")]
        public decimal TotalTaxSavings { get; set; }

        /// <summary>
        /// Total return
        /// </summary>
        [ExportableValue("totalReturn")]
        public decimal TotalReturn { get; set; }

        /// <summary>
        /// Net gain
        /// </summary>
        [ExportableValue("netGain")]
        public decimal NetGain { get; set; }

        /// <summary>
        /// Yearly expenses
        /// </summary>
        [ExportableValue("yearlyExpenses")]
        public decimal YearlyExpenses { get; set; }

        /// <summary>
        /// The net capital after taxes
        /// </summary>
        [ExportableValue("netCapitalAfterTaxes")]
        public decimal NetCapitalAfterTaxes { get; set; }

        /// <summary>
        /// The expected yield rate
        /// </summary>
        [ExportableValue("expectedYieldRate")]
        public decimal ExpectedYieldRate { get; set; }

    }
    /// <summary>
    /// Tax saving investment
    /// </summary>
    [Serializable()]
    public class TaxSavingInvestmentResult : IBusinessResultObject
    {
        /// <summary>
        /// Primary key of one yearly entry. Each entry pairs a year with the purchase made in that
        /// year and the tax it saved, so one result usually has several of these, one per year.
        /// </summary>
        [ExportableValuePrimaryKey()]
        public int Id { get; set; }

        /// <summary>
        /// The year
        /// </summary>
        [ExportableValue("year")]
        public int Year { get; set; }

        /// <summary>
        /// The purchase
        /// </summary>
        [ExportableValue("purchase")]
        public decimal Purchase { get; set; }

        /// <summary>
        /// The tax savings
        /// </summary>
        [ExportableValue("taxSavings")]
        public decimal TaxSavings { get; set; }
    }
}

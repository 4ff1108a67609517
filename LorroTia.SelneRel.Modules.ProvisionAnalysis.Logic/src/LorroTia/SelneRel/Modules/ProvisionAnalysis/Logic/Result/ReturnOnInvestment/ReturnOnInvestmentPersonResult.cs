namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.ReturnOnInvestment
{
    using System;
    using System.Collections.ObjectModel;

    using BusinessObjects;
    using BusinessObjects.Export;

    using TaxCalculation.BusinessObjects;

    /// <summary>
    /// Stores results of return on investment for a specified clients.
    /// </summary>
    [Serializable]
    public class ReturnOnInvestmentPersonResult : IBusinessResultObject
    {
        /// <summary>
        /// Gets or sets the existing capital.
        /// </summary>
        [ExportableValue("existingCapital")]
        public decimal ExistingCapital { get; set; }

        /// <summary>
        /// Gets or sets the projected capital.
        /// </summary>
        [ExportableValue("projectedCapital")]
        public decimal ProjectedCapital { get; set; }

        /// <summary>
        /// Gets or sets the incentives.
        /// </summary>
        [ExportableValue("investments")]
        public decimal Investments { get; set; }

        /// <summary>
        /// Gets or sets the return on investment interest rate.
        /// </summary>
        [ExportableValue("interstsRate")]
        public decimal InterstsRate { get; set; }

        /// <summary>
        /// Gets or sets the projected capital after incentives.
        /// </summary>
        [ExportableValue("projectedCapitalAfterInvests")]
        public decimal ProjectedCapitalAfterInvests { get; set; }

        /// <summary>
        /// Gets or sets the tax Saving incentives.
        /// </summary>
        [ExportableChildList("taxSavingInvestments", "taxSavingInvestment")]
        public Collection<TaxSavingInvestmentResult> TaxSavingInvestmentResults { get; set; }

        /// <summary>
        /// Gets or sets the return on investment.
        /// </summary>
        [ExportableValue("returnOnInvestments")]
        public decimal ReturnOnInvestments { get; set; }

        /// <summary>
        /// Gets or sets the additional taxes on retirementCapital.
        /// </summary>
        [ExportableValue("additionalTAxesOnRetirementCapital")]
        public decimal AdditionalTAxesOnRetirementCapital { get; set; }

        /// <summary>
        /// Gets or sets the net income tax for retirement capital- with investment.
        /// </summary>
        [ExportableValue("taxesForProjectedRetirementCapitalInvestments")]
        public decimal TaxesForProjectedRetirementCapitalInvestments { get; set; }

        /// <summary>
        /// Gets or sets the net income tax for retirement capital.
        /// </summary>
        [ExportableValue("taxesForProjectedRetirementCapital")]
        public decimal TaxesForProjectedRetirementCapital { get; set; }

        /// <summary>
        /// Gets or sets the reinvestibleCapital.
        /// </summary>
        [ExportableValue("reinvestmentCapital")]
        public decimal ReinvestmentCapital { get; set; }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
    }
}

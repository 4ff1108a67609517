namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result
{
    using System;

    using BusinessObjects;
    using BusinessObjects.Export;

    using TaxCalculation.BusinessObjects;

    using ReturnOnInvestment;

    /// <summary>
    /// Stores results of all provision variants.
    /// </summary>
    [Serializable]
    public class ProvisionVariantResult : IBusinessResultObject
    {
        /// <summary>
        /// Gets the provision leading results.
        /// </summary>
        [ExportableChildObject("provisionLeading")]
        public ProvisionResult ProvisionLeadingResult { get; set; }

        /// <summary>
        /// Gets the provision second results.
        /// </summary>
        [ExportableChildObject("provisionSecond")]
        public ProvisionResult ProvisionSecondResult { get; set; }

        /// <summary>
        /// Gets the return on investment results.
        /// </summary>
        public ReturnOnInvestmentResult ReturnOnInvestmentResult { get; set; }

        /// <summary>
        /// Gets or sets the date until to which the analysis was looking.
        /// </summary>
        /// <remarks>
        /// The date refers to the last possible expiration age for any saving or risk part.
        /// </remarks>
        [ExportableValue("endDateOfAnalysis")]
        public DateTime EndDateOfAnalysis { get; set; }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        [ExportableValuePrimaryKey]
        public int Id { get; set; }
    }
}

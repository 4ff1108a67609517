namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Lob
{
    using System;
    using LorroTia.SelneRel.BusinessObjects.Export;
    using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Capital;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
    
    /// <summary>
    /// The different Retirement benefits
    /// </summary>
    [Serializable]
    public class LobPlanRetirementBenefitsResultBase<T> : IBusinessResultObject where T : CapitalResult, new()
    {
        /// <summary>
        /// Primary key of one set of retirement benefits. A plan holds up to three such sets: at
        /// regular retirement, at first desired retirement and at final desired retirement.
        /// </summary>
        [ExportableValuePrimaryKeyAttribute()]
        public int Id { get; set; }

        /// <summary>
        /// Currently available retirement capital (current plan) — Mandatory (can be updated)
        /// </summary>
        public decimal AvailableRetirementCapitalCurrentPlanMandatoryWithoutInterests { get; set; }

        /// <summary>
        /// Currently available retirement capital (current plan) — Supplementary (can be updated)
        /// </summary>
        public decimal AvailableRetirementCapitalCurrentPlanSupplementaryWithoutInterests { get; set; }

        /// <summary>
        /// Currently available retirement capital (current plan) —  With interest!!!
        /// </summary>
        public decimal AvailableRetirementCapitalCurrentPlanMandatoryWithInterests { get; set; }

        /// <summary>
        /// Currently available retirement capital (current plan) Supplementary — With interest!!!
        /// </summary>
        public decimal AvailableRetirementCapitalCurrentPlanSupplementaryWithInterests { get; set; }

        /// <summary>
        /// Total available retirement capital %Mandatory (with interest at the expected lifetime)
        /// </summary>
        public decimal AvailableRetirementCapitalMandatoryWithoutInterests { get; set; }

        /// <summary>
        /// Total available retirement capital %Mandatory (with interest at the expected lifetime)
        /// </summary>
        public decimal AvailableRetirementCapitalMandatoryWithInterests { get; set; }

        /// <summary>
        /// Total available retirement capital %Supplementary (with interest at the expected lifetime)
        /// </summary>
        public decimal AvailableRetirementCapitalSupplementaryWithoutInterests { get; set; }

        /// <summary>
        /// Total available retirement capital %Supplementary (with interest at the expected lifetime)
        /// </summary>
        public decimal AvailableRetirementCapitalSupplementaryWithInterests { get; set; }

        /// <summary>
        /// Total available retirement capital  (with interest at the expected lifetime)
        /// </summary>
        public decimal AvailableRetirementCapitalTotalWithoutInterests { get; set; }

        /// <summary>
        /// Retirement benefits capital drawing total, (Case 1 & 2 without interest, Case 3 capital + interest, Case 4) selected values
        /// </summary>
        [ExportableValue("retirementCapitalTotalWithoutInterests")]
        public decimal DrawedRetirementCapitalTotalWithoutInterests { get; set; }

        /// <summary>
        /// Total available retirement capital  (with interest at the expected lifetime)
        /// </summary>
        public decimal AvailableRetirementCapitalTotalWithInterests { get; set; }

        /// <summary>
        /// Retirement benefits capital drawing total, (Case 1 & 2 without interest, Case 3 capital + interest, Case 4) selected values
        /// </summary>
        [ExportableValue("retirementCapitalTotalWithInterests")]
        public decimal DrawedRetirementCapitalTotalWithInterests { get; set; }

        /// <summary>
        /// Total retirement pension in stage 3 available (with interest) Mandatory
        /// </summary>
        [ExportableValue("retirementPensionMandatoryWithoutInterests")]
        public decimal RetirementPensionMandatoryWithoutInterests { get; set; }

        /// <summary>
        /// Total retirement pension in stage 3 available (with interest) Mandatory
        /// </summary>
        [ExportableValue("retirementPensionMandatoryWithInterests")]
        public decimal RetirementPensionMandatoryWithInterests { get; set; }

        /// <summary>
        /// Total retirement pension in stage 3 available (with interest) Supplementary
        /// </summary>
        [ExportableValue("retirementPensionSupplementaryWithoutInterests")]
        public decimal RetirementPensionSupplementaryWithoutInterests { get; set; }

        /// <summary>
        /// Total retirement pension in stage 3 available (with interest) Supplementary
        /// </summary>
        [ExportableValue("retirementPensionSupplementaryWithInterests")]
        public decimal RetirementPensionSupplementaryWithInterests { get; set; }

        /// <summary>
        /// Total retirement pension in stage 3 available (with interest) Total
        /// </summary>
        [ExportableValue("retirementPensionTotalWithoutInterests")]
        public decimal RetirementPensionTotalWithoutInterests { get; set; }

        /// <summary>
        /// Total retirement pension in stage 3 available (with interest) Total
        /// </summary>
        [ExportableValue("retirementPensionTotalWithInterests")]
        public decimal RetirementPensionTotalWithInterests { get; set; }

        /// <summary>
        /// Total retirement child pension in stage 3 available (with interest) Mandatory
        /// </summary>
        [ExportableValue("retirementChildrenPensionMandatoryWithoutInterests")]
        public decimal RetirementChildrenPensionMandatoryWithoutInterests { get; set; }

        /// <summary>
        /// Total retirement child pension in stage 3 available (with interest) Mandatory
        /// </summary>
        [ExportableValue("retirementChildrenPensionMandatoryWithInterests")]
        public decimal RetirementChildrenPensionMandatoryWithInterests { get; set; }

        /// <summary>
        /// Total retirement child pension in stage 3 available (with interest) Supplementary
        /// </summary>
        [ExportableValue("retirementChildrenPensionSupplementaryWithInterests")]
        public decimal RetirementChildrenPensionSupplementaryWithInterests { get; set; }

        /// <summary>
        /// Total retirement child pension in stage 3 available (with interest) Supplementary
        /// </summary>
        [ExportableValue("retirementChildrenPensionSupplementaryWithoutInterests")]
        public decimal RetirementChildrenPensionSupplementaryWithoutInterests { get; set; }

        /// <summary>
        /// Total retirement child pension in stage 3 available (with interest) Total
        /// </summary>
        [ExportableValue("retirementChildrenPensionTotalWithoutInterests")]
        public decimal RetirementChildrenPensionTotalWithoutInterests { get; set; }

        /// <summary>
        /// Total retirement child pension in stage 3 available (with interest) Total
        /// </summary>
        [ExportableValue("retirementChildrenPensionTotalWithInterests")]
        public decimal RetirementChildrenPensionTotalWithInterests { get; set; }

        /// <summary>
        /// The Component Retirement Capital Mandatory
        /// </summary>
        [ExportableChildObject("retirementCapitalMandatoryWithoutInterests")]
        public T DrawedRetirementCapitalMandatoryWithoutInterests { get; set; } = new T();

        /// <summary>
        /// The Component Retirement Capital Mandatory Withh Interests
        /// </summary>
        [ExportableChildObject("retirementCapitalMandatoryWithInterests")]
        public T DrawedRetirementCapitalMandatoryWithInterests { get; set; } = new T();

        /// <summary>
        /// The Component Retirement Capital Supplementary
        /// </summary>
        [ExportableChildObject("retirementCapitalSupplementaryWithoutInterests")]
        public T DrawedRetirementCapitalSupplementaryWithoutInterests { get; set; } = new T();

        /// <summary>
        /// The Component Retirement Capital Supplementary With Interests
        /// </summary>
        [ExportableChildObject("retirementCapitalSupplementaryWithInterests")]
        public T DrawedRetirementCapitalSupplementaryWithInterests { get; set; } = new T();
    }

    /// <summary>
    /// Benefits at a desired retirement age. Here the capital parts use TaxableCapitalResult. The
    /// type parameter decides which capital result class the four capital properties create by
    /// default through new T().
    /// </summary>
    [Serializable]
    public class LobPlanRetirementBenefitsResultDesired : LobPlanRetirementBenefitsResultBase<TaxableCapitalResult>
    {
    }

    /// <summary>
    /// Benefits at regular retirement age. Here the capital parts use
    /// TaxableCapitalResultAccidentInsurance. Because the base class requires a parameterless
    /// constructor, that class must keep one, or this type will not compile.
    /// </summary>
    [Serializable]
    public class LobPlanRetirementBenefitsResultRegular : LobPlanRetirementBenefitsResultBase<TaxableCapitalResultAccidentInsurance>
    {
    }
}

using System;
using System.Collections.Generic;
using VelbeVik.Models.Common;
using VelbeVik.Models.MaintenancePayments.V1.Enums;

namespace VelbeVik.Models.MaintenancePayments.V1.Result
{
    public class MaintenancePaymentCaseResult
    {
        /// <summary>
        /// Neither person result is initialized, so both are null until set.
        /// </summary>
        public PersonTaxesResult PersonTaxesResultLeading { get; set; }
        public PersonTaxesResult PersonTaxesResultSecond { get; set; }
        /// <summary>
        /// Initialized empty, so a case with no children holds an empty list, not null.
        /// </summary>
        public List<MaintenancePaymentChildTaxResult> MaintenancePaymentsChildren { get; set; } = new List<MaintenancePaymentChildTaxResult>();
    }

    /// <summary>
    /// One adult's taxes before and, year by year, after the maintenance payments.
    /// </summary>
    public class PersonTaxesResult
    {
        public int PersonId { get; set; }
        public decimal TotalAssets { get; set; }
        public decimal TotalIncomes { get; set; }
        public decimal TotalDeductions { get; set; }
        public decimal TotalDebts { get; set; }
        /// <summary>
        /// Null until set, unlike the two lists below, which start empty.
        /// </summary>
        public TaxDataResult BeforeMaintenancePaymentTaxes { get; set; }
        public List<MaintenancePaymentResult> PaymentResults { get; set; } = new List<MaintenancePaymentResult>();
        /// <summary>
        /// One entry per year, each with its own TaxDataResult.TaxYear.
        /// </summary>
        public List<AfterMaintenancePaymentsTaxDataResult> AfterMaintenancePaymentsTaxes { get; set; } = new List<AfterMaintenancePaymentsTaxDataResult>();
    }

    public class MaintenancePaymentChildTaxResult
    {
        public int ChildId { get; set; }
        public List<MaintenancePaymentResult> PaymentResults { get; set; } = new List<MaintenancePaymentResult>();
    }

    /// <summary>
    /// One maintenance payment, split where its monthly tax share changes.
    /// </summary>
    public class MaintenancePaymentResult
    {
        public int Id { get; set; }
        /// <summary>
        /// Starts empty; a part is added for each span with its own monthly tax share.
        /// </summary>
        public List<PartPaymentResult> PartPayments { get; set; } = new List<PartPaymentResult>();
    }

    public class PartPaymentResult
    {
        public DateTime StartDate { get; set; }
        /// <summary>
        /// Null means the part has no end, as with EndDate on the payment DTOs.
        /// </summary>
        public DateTime? EndDate { get; set; }
        public decimal MonthlyTaxAmount { get; set; }
        public decimal MonthlyPaymentNetAmount { get; set; }
        public decimal MonthlyPaymentAmountWithTaxes { get; set; }
    }

    public class AfterMaintenancePaymentsTaxDataResult
    {
        public TaxDataResult Taxes { get; set; }
        public decimal TaxesTotalDifference { get; set; }
        public decimal YearlyMaintenancePayments { get; set; }
        public decimal YearlyTaxNeutralMaintenancePaymentsForAdultChildren { get; set; }
        public decimal TaxPortionChildren { get; set; }
        public decimal TaxBurdenWithoutChildren { get; set; }
    }

    /// <summary>
    /// Tax assessment for one year.
    /// </summary>
    public class TaxDataResult
    {
        public int TaxYear { get; set; }
        public decimal DeductionAssets { get; set; }
        public decimal TotalAssetCanton { get; set; }
        public decimal TaxableIncomeFederal { get; set; }
        public decimal TaxableIncomeCanton { get; set; }
        public decimal TaxableAssets { get; set; }
        public decimal TaxesIncomeFederal { get; set; }
        public decimal TaxesIncomeCantonMunicipalityParish { get; set; }
        public decimal TaxesAssets { get; set; }
        public decimal TaxesTotal { get; set; }
        /// <summary>
        /// Each split amount is created up front, so its canton and federal values read 0, not
        /// null, until filled.
        /// </summary>
        public CantonFederal ChildDeduction { get; set; } = new CantonFederal();
        /// <summary>
        /// Starts empty; one entry per deduction type added.
        /// </summary>
        public List<IncomeDeductionResult> DeductionResults { get; set; } = new List<IncomeDeductionResult>();
        public CantonFederal TotalDeductionsCantonFederal { get; set; } = new CantonFederal();
        public CantonFederal TotalIncomeCantonFederal { get; set; } = new CantonFederal();
        public CantonFederal TotalDebtCantonFederal { get; set; } = new CantonFederal();
    }

    public class IncomeDeductionResult
    {
        public MaintenancePaymentDeductionType DeductionType { get; set; }
        public CantonFederal DeductionResult { get; set; } = new CantonFederal();
    }
}

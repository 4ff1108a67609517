using System;
using System.Collections.Generic;
using VelbeVik.Models.MaintenancePayments.V1.Enums;

namespace VelbeVik.Models.MaintenancePayments.V1.Dto
{
    /// <summary>
    /// A monthly maintenance payment over a period; an open end has no EndDate.
    /// </summary>
    public class MaintenancePaymentDto
    {
        public int Id { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public decimal MonthlyAmount { get; set; }
    }

    /// <summary>
    /// A maintenance payment to an adult, with the receiver's other net income in that period.
    /// </summary>
    public class MaintenancePaymentPersonDto : MaintenancePaymentDto
    {
        public decimal NetIncome { get; set; }
    }

    /// <summary>
    /// An adult's payments use the subtype with NetIncome; a child's payments use the plain
    /// MaintenancePaymentDto.
    /// </summary>
    public class PersonDto
    {
        public int Id { get; set; }
        public TaxDataDto TaxData { get; set; }
        /// <summary>
        /// Not initialized, so null unless set, like every list in these DTOs.
        /// </summary>
        public List<MaintenancePaymentPersonDto> MaintenancePayments { get; set; }
    }

    public class ChildDto
    {
        public int Id { get; set; }
        public DateTime DateOfBirth { get; set; }
        public int EducationUntilAge { get; set; }
        /// <summary>
        /// Null unless set; each entry has its own period and monthly amount.
        /// </summary>
        public List<MaintenancePaymentDto> MaintenancePaymentChildren { get; set; }
    }

    /// <summary>
    /// One adult's place of taxation, denomination and tax items.
    /// </summary>
    public class TaxDataDto
    {
        /// <summary>
        /// Held as an int, so a leading zero is not kept.
        /// </summary>
        public int ZipCode { get; set; }
        public string City { get; set; }
        public EnmDenomination Denomination { get; set; }
        /// <summary>
        /// None of these lists is initialized here; each is null until the caller sets it.
        /// </summary>
        public List<IncomeItemDto> Incomes { get; set; }
        public List<DeductionItemDto> Deductions { get; set; }
        public List<AssetItemDto> Assets { get; set; }
        public List<DebtItemDto> Debts { get; set; }
    }

    public class IncomeItemDto
    {
        public MaintenancePaymentIncomeType IncomeType { get; set; }
        public decimal Amount { get; set; }
    }

    public class DeductionItemDto
    {
        public MaintenancePaymentDeductionType DeductionType { get; set; }
        public decimal Amount { get; set; }
    }

    public class AssetItemDto
    {
        public MaintenancePaymentAssetType AssetType { get; set; }
        public decimal Amount { get; set; }
    }

    public class DebtItemDto
    {
        /// <summary>
        /// Debts carry no type, unlike incomes, deductions and assets: only their amount counts.
        /// </summary>
        public decimal Amount { get; set; }
    }
}

namespace VelbeVik.Models.MaintenancePayments.V1.Enums
{
    /// <summary>
    /// Implicit numbers from 0 in declaration order, as in the other item enums; only appending
    /// keeps the existing values.
    /// </summary>
    public enum MaintenancePaymentIncomeType
    {
        IncomeFormerLeading,
        BusinessIncome,
        PensionIncome,
        AssetIncome,
        MiscIncome,
        MiscTaxBonus,
        PropertyRentedOut,
        PropertyNotRentedOut,
        AssetRentedOut
    }

    public enum MaintenancePaymentDeductionType
    {
        OtherOccupationalExpenses,
        InterestOnDebts,
        AlimonyContribution,
        ThirdPillarContribution,
        LobContribution,
        AdditionalDeductions,
        DeductionsInsurancePrimes,
        DeductionModestIncomePensioners,
        ProfessionalExpenses,
        DeductionPersonalCircumstances,
        DeductionsPrime3a,
        DeductionsLobContributions,
        DeductionsInterestOnDebts,
        DeductionsExistingMaintenanceContributions,
        DeductionsOther
    }

    public enum MaintenancePaymentAssetType
    {
        MovableAssets,
        RealEstateTaxableValue
    }
}

namespace VelbeVik.Models.MaintenancePayments.V1.Parameter
{
    using System.Collections.Generic;
    using VelbeVik.Models.MaintenancePayments.V1.Dto;

    /// <summary>
    /// Input for the maintenance calculation of two adults and their children.
    /// </summary>
    public class MaintenancePaymentCaseParameter
    {
        public int TaxYear { get; set; }
        public PersonDto PersonLeading { get; set; }
        public PersonDto PersonSecond { get; set; }
        /// <summary>
        /// True makes PersonLeading the receiver of the payments; false makes PersonSecond the
        /// receiver.
        /// </summary>
        public bool IsPersonLeadingReceiver { get; set; }
        /// <summary>
        /// Null unless set; nothing here creates an empty list.
        /// </summary>
        public List<ChildDto> Children { get; set; }
    }
}

namespace VelbeVik.Models.MaintenancePayments.V2.Enums
{
    /// <summary>
    /// Members take their integer values from declaration order, so new members go at the end to
    /// keep existing values stable.
    /// </summary>
    public enum MaintenancePaymentIncomeType
    {
        Salary,
        BusinessIncome,
        PensionIncome,
        AssetIncome,
        FamilyAllowance,
        Rent,
        RentalValue,
        OtherIncome,
        Other
    }

    public enum MaintenancePaymentDeductionType
    {
        InsurancePrimes,
        ModestIncomePensioners,
        OccupationalExpenses,
        OtherOccupationalExpenses,
        Personal,
        Prime3a,
        LobContributions,
        InterestOnDebts,
        ExistingMaintenanceContributions,
        LegalDutyAlimonyChildSupport,
        OtherDeductions
    }

    public enum MaintenancePaymentAssetType
    {
        MovableAssets,
        RealEstateTaxableValue
    }

    public enum MaintenancePaymentDebtType
    {
        Mortgage,
        OtherDebts
    }
}

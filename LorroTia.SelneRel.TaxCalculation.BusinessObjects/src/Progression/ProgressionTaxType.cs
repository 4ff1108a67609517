using System;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Progression
{
    /// <summary>
    /// The tax a progression is drawn for; NetTax and NetTaxWithExpenses are the company profit tax
    /// without and with the tax counted as an expense.
    /// </summary>
    [Serializable]
    public enum ProgressionTaxType
    {
        Income,
        Asset,
        ProvidenceCapital,
        ProvidenceCapitalAtSource,
        EstateOfInheritance,
        NetTax,
        NetTaxWithExpenses
    }
}

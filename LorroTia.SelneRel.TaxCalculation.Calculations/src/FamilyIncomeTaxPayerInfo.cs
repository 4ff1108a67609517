/*
 * Groups a family, one income tax payer and a year into one settable object, with no logic of its
 * own.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

internal class FamilyIncomeTaxPayerInfo
{
    public Family Family { get; set; }
    public IncomeTaxPayer TaxPayer { get; set; }
    public int Year { get; set; }
}

using System;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;

/// <summary>
/// A benefit of an event as the yearly totals use it: whether it belongs to the affected person,
/// and the date up to which a children's share counts.
/// </summary>
internal class PensionBenefitRecord
{
    public Benefit Benefit { get; set; }
    public bool IsLeadingPerson { get; set; }
    public DateTime? ChildrenEndDate { get; set; }
}

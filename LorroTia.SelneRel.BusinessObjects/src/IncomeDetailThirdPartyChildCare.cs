/*
 * Records the effective child care costs for one child, linked by ChildId, with an optional
 * responsibility value; no property carries an export attribute.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class IncomeDetailThirdPartyChildCare : IncomeDetailObjectBase, IBusinessObject
    {
        public int ChildId { get; set; }
        public decimal EffectiveCosts { get; set; }
        public Nullable<ChildrenResponsibilityType> Responsibility { get; set; }
    }
}

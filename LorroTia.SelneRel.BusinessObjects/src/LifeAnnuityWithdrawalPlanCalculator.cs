/*
 * Groups one life annuity and withdrawal plan calculation of a dossier: an optional family plus a
 * leading and a second plan. There is no constructor, so both plans and the family start null.
 */
namespace LorroTia.SelneRel.BusinessObjects
{
    using System;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.BusinessObjects.Export;
    
    [Serializable()]
    public class LifeAnnuityWithdrawalPlanCalculator : IBusinessObject
    {
        public int Id { get; set; }
        public int DossierId { get; set; }
        public Nullable<int> FamilyId { get; set; }
        public Family Family { get; set; }
        public LifeAnnuityWithdrawalPlanCalculatorPlan LifeAnnuityWithdrawalPlanCalculatorPlanLeading { get; set; }
        public LifeAnnuityWithdrawalPlanCalculatorPlan LifeAnnuityWithdrawalPlanCalculatorPlanSecond { get; set; }
    }
}

using System;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Wrapper.ExchangeObjects
{
    /// <summary>
    /// A child as the deductions of the tax calculation need it.
    /// </summary>
    public class ChildParameter
    {
        public int ChildId { get; set; }

        public DateTime? DateOfBirth { get; set; }

        public int EducationUntilAge { get; set; }

        public ChildrenHabitationType HabitationType { get; set; }

        public ChildrenResponsibilityType ParentPart { get; set; }
    }
}

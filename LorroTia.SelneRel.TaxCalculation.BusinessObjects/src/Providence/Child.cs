/*
 * Holds one child's personal data and how each of the two parents is responsible for it, so that
 * calculations can tell to which parent the child belongs.
 */
#region Using Directives

using LorroTia.SelneRel.BusinessObjects;

using System;

#endregion

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence
{
    [Serializable]
    public class Child
    {
        #region public properties

        public string Firstname { get; set; }

        public string Lastname { get; set; }

        /// <summary>
        /// Nullable, unlike Person.Gender, so a child's gender may be left unset.
        /// </summary>
        public GenderType? Gender { get; set; }

        public DateTime DateOfBirth { get; set; }

        public int? EducationUntilAge { get;set; }

        /// <summary>
        /// True only when ParentLeadingPart is Full or Mixed, and any other value yields false;
        /// IsChildOfSecond applies the same test to ParentSecondPart.
        /// </summary>
        public bool IsChildOfLeading => ParentLeadingPart == ChildrenResponsibilityType.Full || ParentLeadingPart == ChildrenResponsibilityType.Mixed;

        public bool IsChildOfSecond => ParentSecondPart == ChildrenResponsibilityType.Full || ParentSecondPart == ChildrenResponsibilityType.Mixed;

        public ChildrenResponsibilityType ParentLeadingPart { get;set; }

        public ChildrenResponsibilityType ParentSecondPart { get;set; }

        #endregion
    }
}

using System.Collections.Generic;
using System.Linq;
using PV = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DetailCalculation.Mapper
{
    /// <summary>
    /// Maps the family's children onto the children the provision calculation works with.
    /// </summary>
    public class ChildrenMapper
    {
        /// <summary>
        /// Children without a date of birth cannot be placed in time and are left out; a null
        /// collection gives an empty list.
        /// </summary>
        public List<PV.Child> GetProvidenceChildren(IEnumerable<BusinessObjects.Child> children)
        {
            return (children ?? Enumerable.Empty<BusinessObjects.Child>())
                .Where(child => child.DateOfBirth.HasValue)
                .Select(child => new PV.Child
                {
                    Firstname = child.Firstname,
                    Lastname = child.Lastname,
                    Gender = child.Gender,
                    DateOfBirth = child.DateOfBirth.Value,
                    EducationUntilAge = child.EducationUntilAge,
                    ParentLeadingPart = child.ParentLeadingPart,
                    ParentSecondPart = child.ParentSecondPart
                })
                .ToList();
        }
    }
}

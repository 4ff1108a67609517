using System;

namespace VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto
{
    /// <summary>
    /// Child entry for ordinary taxation; external child care is deducted for each child
    /// separately.
    /// </summary>
    public class ChildDto
    {
        public int Id { get; set; }
        public DateTime DateOfBirth { get; set; }
        /// <summary>
        /// Holds an age, not a year.
        /// </summary>
        public int EducationUntilAge { get; set; } // Explanation because of wrong comments and labeling in the template: In the past, it was possible to write as the endingAgeofEducation also e.g. "25", now it is not possible since the value is calculated based off the current year.
        public decimal DeductionExternalChildCare { get; set; }
    }
}

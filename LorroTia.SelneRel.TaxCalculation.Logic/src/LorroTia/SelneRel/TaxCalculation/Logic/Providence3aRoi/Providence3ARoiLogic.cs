using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Wrapper;
using Providence.Calculation.Data.BusinessObjects;
using System;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi
{
    /// <summary>
    /// Logic class with all Providence Pension ROI calculations
    /// </summary>
    public class Providence3ARoiLogic
    {
        /// <summary>
        /// Gets the persons assigned roi person description.
        /// Description is based on both, tax payer and partnership.
        /// </summary>
        public static string GetRoiPersonDescription(Providence3ARoiVariant roiVariant, bool isPersonLeading)
        {
            if (roiVariant == null)
            {
                // A missing variant yields an empty description rather than an exception.
                return string.Empty;
            }

            // Either person may be null; the overload below handles a null person by returning an
            // empty string.
            var roiPerson = isPersonLeading ? roiVariant.PersonLeading : roiVariant.PersonSecond;

            return GetRoiPersonDescription(roiVariant, roiPerson);
        }

        /// <summary>
        /// Gets the persons assigned roi person description.
        /// Description is based on both, tax payer and partnership.
        /// </summary>
        public static string GetRoiPersonDescription(Providence3ARoiVariant roiVariant, Providence3ARoiPerson roiPerson)
        {
            if (roiVariant == null)
            {
                return string.Empty;
            }

            var variant = roiVariant.IncomeVariant;
            var taxPayer = roiVariant.IncomeTaxPayer;

            if (variant == null || taxPayer == null)
            {
                return string.Empty;
            }

            var family = variant.Family;
            var partnership = CommonHelper.GetPartnership(family, variant.Partnership);

            var personDescription = roiPerson != null ? roiPerson.PersonDescription : string.Empty;

            // An empty person description falls back to the income taxpayer's description.
            if (personDescription == string.Empty)
            {
                personDescription = taxPayer.Description;
            }

            AssignedPersonsType? assignedPersonStatus = null;

            // Only a non-null person matching the leading or second person gets a status; any
            // other person yields an empty string. A missing PersonLeading is skipped; PersonSecond
            // is dereferenced here, so it must be set when compared.
            if (roiPerson != null && roiVariant.PersonLeading != null && roiVariant.PersonLeading.Id == roiPerson.Id)
            {
                // The leading person counts as Single only when the income taxpayer is the
                // variant's leading taxpayer; otherwise the description refers to both partners.
                assignedPersonStatus = variant.TaxPayerLeading.Id == taxPayer.Id ? AssignedPersonsType.Leading : AssignedPersonsType.Both;
            }
            else if (roiPerson != null && roiVariant.PersonSecond.Id == roiPerson.Id)
            {
                assignedPersonStatus = AssignedPersonsType.Both;
            }

            if (assignedPersonStatus != null)
            {
                // The last argument is passed as true for every person handled here.
                return PersonNameFormatter.GetPartnershipDisplayName(family, partnership, personDescription, assignedPersonStatus.Value, true);
            }

            return string.Empty;
        }

        /// <summary>
        /// Gets the expiration range.
        /// </summary>
        /// <param name="gender">The gender.</param>
        /// <param name="taxYear">The tax year.</param>
        /// <param name="dateOfBirth">The date of birth.</param>
        /// <returns></returns>
        public static MinMaxValue GetExpirationRange(GenderType gender, int taxYear, DateTime dateOfBirth)
        {
            // Thin pass-through; the range rules live entirely in the tax wrapper.
            return TaxWrapper.Instance.GetRangeOfExpirationAge(gender, taxYear, dateOfBirth);
        }

        /// <summary>
        /// Gets the pension age for the given gender, date of birth and year of analysis.
        /// </summary>
        /// <param name="gender">The gender.</param>
        /// <param name="dateOfBirth">Date of birth</param>
        /// <param name="yearOfAnalysis">The year of analysis.</param>
        /// <returns>The pension age</returns>
        public static PensionAge GetPensionAge(GenderType gender, DateTime dateOfBirth, int yearOfAnalysis)
        {
            return TaxWrapper.Instance.GetPensionAge(gender, dateOfBirth, yearOfAnalysis);
        }
    }
}

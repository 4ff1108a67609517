/*
 * Extension methods on Person that turn person data into display text by filling resource format
 * strings under the current culture. Age and retirement year are not stored on the person but
 * computed through ProvisionAnalysisCalculator from the date of birth and the analysis date or
 * year. Both computed descriptions return an empty string instead of throwing when a needed value
 * is missing.
 */
using System;
using System.Globalization;
using BO = LorroTia.SelneRel.BusinessObjects;
using pr = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Properties;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper
{
    public static class PersonDescriptionGenerator
    {
        public static string GenerateDateOfBirthAndAgeDescription(this BO.Person person, DateTime? dateOfAnalysis)
        {
            // Any missing input yields an empty description, so callers can show it without null
            // checks.
            if (person is null || !dateOfAnalysis.HasValue || !person.DateOfBirth.HasValue)
            {
                return string.Empty;
            }

            // Age is taken at the analysis date, not today, so one person gives different ages for
            // different analyses.
            var age = ProvisionAnalysisCalculator.GetAge(dateOfAnalysis.Value, person.DateOfBirth.Value);
            return string.Format(CultureInfo.CurrentCulture, pr.Resources.DateOfBirthAndAgeDescription, person.DateOfBirth.Value, age);
        }

        public static string GetZipCity(this BO.Person person)
        {
            return string.Format(CultureInfo.CurrentCulture, pr.Resources.ZipCityDescription, person.Zip, person.City);
        }

        public static string GetLobRetirementAgeAndYearDescription(this BO.Person person, int yearOfAnalysis, int? retirementAge)
        {
            // Without a retirement age or birth date no retirement year can be derived, so the
            // text is left empty.
            if (!retirementAge.HasValue || !person.DateOfBirth.HasValue)
            {
                return string.Empty;
            }

            // The retirement year depends on gender, birth date, analysis year and retirement age
            // together, all passed to the calculator.
            var retirementYear = ProvisionAnalysisCalculator.GetLobRetirementYear(person.Gender, person.DateOfBirth.Value, yearOfAnalysis, retirementAge.Value);
            return string.Format(CultureInfo.CurrentCulture, pr.ReportStrings.RetirementAgeAndYear, retirementAge.Value, retirementYear);
        }
    }
}

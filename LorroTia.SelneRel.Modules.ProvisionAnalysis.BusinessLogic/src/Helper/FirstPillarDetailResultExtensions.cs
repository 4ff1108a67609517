using System.Globalization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Helper
{
    /// <summary>
    /// Report texts of a first-pillar result.
    /// </summary>
    internal static class FirstPillarDetailResultExtensions
    {
        /// <summary>
        /// The OASI retirement age in years, followed by the months beyond it when there are any,
        /// e.g. "64 y" or "64 y 6 months".
        /// </summary>
        public static string RetirementAgeAndMonth(this FirstPillarDetailResult result)
        {
            string age = string.Format(CultureInfo.CurrentCulture, "{0} {1}", result.RetirementAge, ReportStrings.AbbreviationYear);
            if (result.RetirementMonth == 0)
            {
                return age;
            }

            return string.Format(CultureInfo.CurrentCulture, "{0} {1} {2}", age, result.RetirementMonth,
                result.RetirementMonth == 1 ? ReportStrings.AbbreviationMonthSingular : ReportStrings.AbbreviationMonthPlural);
        }
    }
}

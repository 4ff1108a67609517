using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic;
using BoOasiNonGainful = LorroTia.SelneRel.BusinessObjects.OasiNonGainful;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic
{
    /// <summary>
    /// Rules that keep a non-gainful variant consistent while it is edited: as many pension and asset
    /// statements as the calculator has periods, a calculation year and administration cost rates in range,
    /// and overridden person values dropped once the family gives the same values.
    /// </summary>
    public static class BusinessRules
    {
        /// <summary>
        /// Adds or removes pension and asset statements (at the end) so that there is one per period the
        /// calculator pairs them with. Nothing changes while a needed date of birth is missing.
        /// </summary>
        public static void ManagePensionsAndAssets(BoOasiNonGainful oasiNonGainful)
        {
            if (oasiNonGainful == null)
            {
                throw new ArgumentNullException(nameof(oasiNonGainful));
            }

            if (GetDateOfBirth(oasiNonGainful, true) == null
                || HasSecondPerson(oasiNonGainful) && GetDateOfBirth(oasiNonGainful, false) == null)
            {
                return;
            }

            var repository = Repository.Instance.OasiNonGainfulCalculator;
            var pensionCount = OasiNonGainfulCalculator.CalculatePensionCount(oasiNonGainful);
            while (oasiNonGainful.Pensions.Count < pensionCount)
            {
                repository.AddPensionToCalculator(oasiNonGainful, repository.CreatePension());
            }

            while (oasiNonGainful.Pensions.Count > pensionCount)
            {
                oasiNonGainful.Pensions.RemoveAt(oasiNonGainful.Pensions.Count - 1);
            }

            var assetCount = OasiNonGainfulCalculator.CalculateAssetCount(oasiNonGainful);
            while (oasiNonGainful.Assets.Count < assetCount)
            {
                repository.AddAssetToCalculator(oasiNonGainful, repository.CreateAsset());
            }

            while (oasiNonGainful.Assets.Count > assetCount)
            {
                oasiNonGainful.Assets.RemoveAt(oasiNonGainful.Assets.Count - 1);
            }
        }

        /// <summary>
        /// Whether the partnership (overridden, else the family's) needs the second person's data.
        /// </summary>
        public static bool HasSecondPerson(BoOasiNonGainful oasiNonGainful)
        {
            return OasiNonGainfulCalculator.IsSecondPersonRequired(oasiNonGainful.Partnership ?? oasiNonGainful.Family?.Partnership ?? default(PartnershipType));
        }

        /// <summary>
        /// Limits the entered administration cost rates to the range from zero to the year's maximum.
        /// </summary>
        public static void ValidateAdministrationCostRate(BoOasiNonGainful oasiNonGainful)
        {
            var max = OasiNonGainfulCalculator.GetMaxAdministrationCostRate(oasiNonGainful.Year);
            oasiNonGainful.AdministrationCostRateLeading = Limit(oasiNonGainful.AdministrationCostRateLeading, max);
            oasiNonGainful.AdministrationCostRateSecond = Limit(oasiNonGainful.AdministrationCostRateSecond, max);
        }

        /// <summary>
        /// The year limited to the years the calculator has data for.
        /// </summary>
        public static int GetValidCalculationYear(int year)
        {
            return Math.Min(Math.Max(year, OasiNonGainfulCalculator.GetMinCalculationYear()), OasiNonGainfulCalculator.GetMaxCalculationYear());
        }

        /// <summary>
        /// Clears the overridden partnership, genders and dates of birth that equal the family's values.
        /// </summary>
        public static void ResetOverridenValuesEqualFamilyValues(BoOasiNonGainful oasiNonGainful)
        {
            var family = oasiNonGainful.Family;
            if (family == null)
            {
                return;
            }

            if (oasiNonGainful.Partnership == family.Partnership)
            {
                oasiNonGainful.Partnership = null;
            }

            if (family.PersonLeading != null)
            {
                if (oasiNonGainful.GenderLeading == family.PersonLeading.Gender)
                {
                    oasiNonGainful.GenderLeading = null;
                }

                if (oasiNonGainful.DateOfBirthLeading == family.PersonLeading.DateOfBirth)
                {
                    oasiNonGainful.DateOfBirthLeading = null;
                }
            }

            if (family.PersonSecond != null)
            {
                if (oasiNonGainful.GenderSecond == family.PersonSecond.Gender)
                {
                    oasiNonGainful.GenderSecond = null;
                }

                if (oasiNonGainful.DateOfBirthSecond == family.PersonSecond.DateOfBirth)
                {
                    oasiNonGainful.DateOfBirthSecond = null;
                }
            }
        }

        /// <summary>
        /// The date of birth entered on the variant, else the family person's (as the calculator reads it).
        /// </summary>
        private static DateTime? GetDateOfBirth(BoOasiNonGainful oasiNonGainful, bool leading)
        {
            var person = leading ? oasiNonGainful.Family?.PersonLeading : oasiNonGainful.Family?.PersonSecond;
            return (leading ? oasiNonGainful.DateOfBirthLeading : oasiNonGainful.DateOfBirthSecond) ?? person?.DateOfBirth;
        }

        private static decimal? Limit(decimal? rate, decimal max)
        {
            return rate == null ? null : Math.Min(Math.Max(rate.Value, 0m), max);
        }
    }
}

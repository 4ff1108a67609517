/*
 * Answers year-dependent lookups from ProvisionData and caches each answer in thread-safe
 * dictionaries, so repeated calls skip the LINQ scans. For a year, the entry with the latest
 * ValidFrom not after that year applies. Conversion rates are also resolved by age, using the
 * highest listed age at or below the requested one.
 */
using System.Collections.Concurrent;
using System.Linq;
using Providence.Calculation.Data.BusinessObjects;

namespace Providence.Calculation.Data
{
    internal class DataCache
    {
        private readonly ProvisionData provisionData;
        /// <summary>
        /// Keyed by the requested age, not the resolved one, so ages between two listed ages each
        /// get their own entry pointing at the same rate row.
        /// </summary>
        private readonly ConcurrentDictionary<YearAndAgeKey, PensionConversionRate> yearToAgeToConversionRates = new ConcurrentDictionary<YearAndAgeKey, PensionConversionRate> ();
        private readonly ConcurrentDictionary<int, BenefitVariableParameters> yearToBenefitVariableParameters = new ConcurrentDictionary<int, BenefitVariableParameters> ();

        public DataCache (ProvisionData provisionData)
        {
            this.provisionData = provisionData;
        }

        public decimal GetPensionConversionRate (int age, bool rateForFemale, int year)
        {
            var key = new YearAndAgeKey (year, age);

            PensionConversionRate pensionConversionRate;
            if (!yearToAgeToConversionRates.TryGetValue (key, out pensionConversionRate))
            {
                var allPensionConversionRates = GetPensionConversionRates (year).Rates;
                // Example: listed ages 60, 62 and 65 with age 63 give Max 62, so the 62 row is
                // chosen. An age below every listed age makes Max throw on an empty sequence, and
                // duplicate ages make Single throw.
                pensionConversionRate = allPensionConversionRates.Where (pcr => pcr.Age == allPensionConversionRates.Where (pcr2 => pcr2.Age <= age).Max (pcr3 => pcr3.Age)).Single ();
                // Two threads missing at once may both compute; TryAdd keeps whichever stored
                // first.
                yearToAgeToConversionRates.TryAdd (key, pensionConversionRate);
            }

            return rateForFemale ? pensionConversionRate.RateFemales : pensionConversionRate.RateMales;
        }

        public BenefitVariableParameters GetBenefitVariableParameters (int year)
        {
            BenefitVariableParameters benefitVariableParameters;
            if (!yearToBenefitVariableParameters.TryGetValue (year, out benefitVariableParameters))
            {
                // Example: ValidFrom 2010 and 2015 with year 2013 selects 2010. A year before the
                // earliest ValidFrom makes Max throw.
                var validFrom = provisionData.BenefitVariableParameters.Where (vp2 => vp2.ValidFrom <= year).Max (vp3 => vp3.ValidFrom);
                benefitVariableParameters = provisionData.BenefitVariableParameters.Where (vp1 => vp1.ValidFrom == validFrom).Single ();
                yearToBenefitVariableParameters.TryAdd (year, benefitVariableParameters);
            }

            return benefitVariableParameters;
        }

        private PensionConversionRates GetPensionConversionRates (int year)
        {
            var validFrom = provisionData.PensionConversionRates.Where (pcr2 => pcr2.ValidFrom <= year).Max (pcr3 => pcr3.ValidFrom);
            return provisionData.PensionConversionRates.Where (pcr1 => pcr1.ValidFrom == validFrom).Single ();
        }

        /// <summary>
        /// Value key whose Equals compares both fields, so the dictionary matches on year and age
        /// together.
        /// </summary>
        private struct YearAndAgeKey
        {
            private readonly int year;
            private readonly int age;

            public YearAndAgeKey (int year, int age)
            {
                this.year = year;
                this.age = age;
            }

            public override bool Equals (object obj)
            {
                if (!(obj is YearAndAgeKey))
                {
                    return false;
                }

                YearAndAgeKey key = (YearAndAgeKey) obj;
                return year == key.year && age == key.age;
            }

            public override int GetHashCode ()
            {
                // Swapped pairs such as (60, 2010) and (2010, 60) hash alike, but Equals still
                // separates them.
                return year.GetHashCode () ^ age.GetHashCode ();
            }
        }
    }
}

using System.Linq;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using VelbeVik.Interface;
using VelbeVik.BusinessLogic;
using VelbeVik.Calculations.Common;
using VelbeVik.Exceptions;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models;
using LorroTia.EvriVia.Logging;

namespace VelbeVik
{
    /// <summary>
    /// Tax Calculator
    /// </summary>
    public partial class TaxCalculator
    {
        #region Methods
        /// <summary>
        /// Gets kantonKuerzel for a given zip
        /// </summary>
        /// <returns>kantonKuerzel or null if unsuccessful</returns>
        private string CantonFromZip2(int year, short zip, string city)
        {
            // Only the first PLZ element matching both year and zip is searched; a zip repeated
            // under another PLZ element of the same year is never reached. The (short)(int) cast
            // drops the high bits of the stored plz before comparing it with the short argument.
            var xelZip =
                zipDataRoot.Elements("PLZ").FirstOrDefault(x => (int)x.Attribute("jahr") == year && (short)(int)x.Attribute("plz") == zip);
            // A blank or whitespace city falls back to the first Ort of the zip. A city with no
            // exact, case-sensitive match for "bez" gives null rather than falling back.
            var xelOrt = 
                !string.IsNullOrWhiteSpace(city) ? xelZip?.Elements("Ort").FirstOrDefault(x => (string)x.Attribute("bez") == city) : xelZip?.Elements("Ort").FirstOrDefault();
            // Null means either the zip or the city was not found for that year; callers cannot
            // tell which.
            return xelOrt == null ? null : (string) xelOrt.Attribute("kt");
        }
        #endregion

        #region TaxCalculator implementation of ITaxCalculator
        /// <summary>
        /// get the zip code for a certain year and city
        /// </summary>
        /// <param name="year">tax year</param>
        /// <param name="nameCity">name of the city</param>
        /// <returns>zip code</returns>
        public int ZipFromCity(int year, string nameCity)
        {
            // Every Ort of each PLZ element is compared, and the first zip listing the city is
            // returned. The match is exact and case-sensitive.
            var xelZip =
                zipDataRoot.Elements("PLZ").FirstOrDefault(x => (int)x.Attribute("jahr") == year && x.Elements("Ort").Any(o => (string)o.Attribute("bez") == nameCity));
            // -1 is the not-found value; a real zip is always positive, so callers can test for
            // it.
            return xelZip == null ? -1 : (int) xelZip.Attribute("plz");
        }

        /// <summary>
        /// checks if the given municipality is in the same place as the given place of residence
        /// </summary>
        /// <param name="year">the tax year</param>
        /// <param name="shortnameCanton">the shortname of the canton</param>
        /// <param name="nameCity">the name of the city of residence</param>
        /// <param name="nameMunicipality">the name of the municipality to check</param>
        /// <returns>true if the municipalities are the same</returns>
        public bool IsSameMunicipality(int year, string shortnameCanton, string nameCity, string nameMunicipality)
        {
            // Identical names count as the same place without any data lookup, even for years or
            // cantons missing from the data.
            if (nameMunicipality == nameCity)
            {
                return true;
            }

            // Searches Ort entries across all zips of the year and takes the first match, ignoring
            // the canton, so a city name that appears in several cantons resolves to whichever is
            // listed first.
            var xelZip = zipDataRoot.Elements("PLZ").Where(
                    x => (int)x.Attribute("jahr") == year)
                .Elements("Ort").FirstOrDefault(x => (string)x.Attribute("bez") == nameCity);

            if (xelZip == null)
            {
                return false;
            }

            // The explicit int cast throws if the matched Ort has no "bfs" attribute.
            var bfs = (int)xelZip.Attribute("bfs");

            // A zero or negative bfs is treated as unknown. Without this check, an unknown
            // municipality (FsoNumber returns 0) would match a city with bfs 0 and wrongly count
            // as the same place.
            if (bfs > 0)
            {
                return FsoNumber(year, shortnameCanton, nameMunicipality) == bfs;
            }

            return false;
        }

        /// <summary>
        /// determine the fso number
        /// </summary>
        /// <param name="year">the year of the number to determine</param>
        /// <param name="shortnameCanton">the canton to use for the lookup</param>
        /// <param name="nameMunicipality">the name of the municipality</param>
        /// <returns>the fso number or 0 if the municipality is unknown</returns>
        public int FsoNumber(int year, string shortnameCanton, string nameMunicipality)
        {
            // 0 doubles as the "unknown municipality" result, so valid statistical ids must be
            // nonzero.
            return GetCantonData(year, shortnameCanton).CantonData
                       .FindByName(nameMunicipality)?.StatisticalId ?? 0;
        }

        
        /// <summary>
        /// Retrieve all zip cities of the specified year
        /// </summary>
        /// <param name="parameter">Look Up Frame</param>
        /// <returns>The zip cities</returns>
        public List<ZipCity> ZipCitiesLookup(ZipCityLookupParameter parameter)
        {
            #region Delegate to the calculation component
            return ZipCityLookup.FindZipCities(parameter);
            #endregion
        }

        /// <summary>
        /// Calculate the tax for the specified parameters of a real estate
        /// </summary>
        /// <param name="realEstateParams">Parameters of the real estate</param>
        /// <returns>The taxes of the canton and the commune</returns>
        public TaxesRealEstateResults CalculateTaxesRealEstate(TaxesRealEstateParams realEstateParams)
        {
            #region Check parameter
            // Contract
            if (realEstateParams == null)
            {
                throw new ArgumentNullException(nameof(realEstateParams));
            }

            // Three ways to locate the property. When more than one is filled in, the order of the
            // branches below decides which one is used: municipality first, then zip and city,
            // then fso.
            var byMunicipality =
                !string.IsNullOrWhiteSpace(realEstateParams.ShortnameCanton) &&
                !string.IsNullOrWhiteSpace(realEstateParams.Municipality);
            var byZip =
                realEstateParams.ZipCode > 0 &&
                !string.IsNullOrWhiteSpace(realEstateParams.City);
            var byFso =
                realEstateParams.Fso > 0;

            // At least one complete locator is required. A zip without a city, or a canton without
            // a municipality, does not count.
            if (!(byMunicipality || byZip || byFso))
            {
                throw new InvalidRealEstateLocationException();
            }
            #endregion

            #region Local Variables
            CantonTaxBase realEstate = null;
            MunicipalityData municipality = null;
            AmountRange shortTaxCanton;
            AmountRange shortTaxCantonAddition;
            AmountRange shortTaxMunicipality;
            AmountRange shortTaxMunicipalityAddition;
            string shortnameCanton;
            string nameMunicipality;
            #endregion

            #region Determine Municipality
            if (byMunicipality)
            {
                // by shortname of the canton and municipality name
                realEstate = GetCantonData(realEstateParams.Year,realEstateParams.ShortnameCanton);
                municipality = realEstate.CantonData.FindByName(realEstateParams.Municipality);
            }
            else if (byZip)
            {
                // by the zip code and the name of the city
                shortnameCanton = CantonFromZip(realEstateParams.Year, realEstateParams.ZipCode, realEstateParams.City);
                realEstate = GetCantonData(realEstateParams.Year, shortnameCanton);
                nameMunicipality =
                    Municipality(realEstateParams.Year, realEstateParams.ZipCode, realEstateParams.City);
                municipality = realEstate.CantonData.FindByName(nameMunicipality);
            }
            else if (byFso)
            {
                // by the fso number
                CantonMunicipality realEstateLocation =
                    GetCantonMunicipalityFromFsoNumber(realEstateParams.Year, realEstateParams.Fso);
                realEstate = GetCantonData(realEstateParams.Year, realEstateLocation.Canton);
                municipality = realEstate.CantonData.FindByName(realEstateLocation.Municipality);
            }

            // The exception type follows which lookup failed, not which path was taken. A missing
            // canton is always reported with the municipality and canton fields of the request,
            // even when the zip or fso path was used, so those fields may be empty.
            if (realEstate == null || municipality == null)
            {
                if (realEstate == null)
                {
                    throw new InvalidMunicipalityException(realEstateParams.Municipality,
                        realEstateParams.ShortnameCanton);
                }
                // A missing municipality is always reported as a zip/city error, even on the
                // municipality or fso path.
                throw new InvalidZipCityException(
                    realEstateParams.Year,
                    realEstateParams.ZipCode,
                    realEstateParams.City
                );
            }
            #endregion

            // Each tax is calculated twice, once without and once with the addition flag, for both
            // canton and municipality, giving four parts. AmountRange is reused here as a pair:
            // Lower carries the amount and Upper carries the rate, which is how the result fields
            // below are filled.
            shortTaxCanton = realEstate.CalculateRealEstateTax(
                                                         realEstateParams.TaxableEntity,
                                                         realEstateParams.RealEstateUsage,
                                                         realEstateParams.TaxableValueBeginOfYear,
                                                         realEstateParams.TaxableValueEndOfYear,
                                                         false);

            shortTaxCantonAddition = realEstate.CalculateRealEstateTax(
                                                                 realEstateParams.TaxableEntity,
                                                                 realEstateParams.RealEstateUsage,
                                                                 realEstateParams.TaxableValueBeginOfYear,
                                                                 realEstateParams.TaxableValueEndOfYear,
                                                                 true);

            shortTaxMunicipality = realEstate.CalculateRealEstateTaxForEntry(
                                                               municipality,
                                                               realEstateParams.TaxableEntity,
                                                               realEstateParams.RealEstateUsage,
                                                               realEstateParams.TaxableValueBeginOfYear,
                                                               realEstateParams.TaxableValueEndOfYear,
                                                               false);
            shortTaxMunicipalityAddition = realEstate.CalculateRealEstateTaxForEntry(
                                                                       municipality,
                                                                       realEstateParams.TaxableEntity,
                                                                       realEstateParams.RealEstateUsage,
                                                                       realEstateParams.TaxableValueBeginOfYear,
                                                                       realEstateParams.TaxableValueEndOfYear,
                                                                       true);

            // TotalTax and TotalTaxRate are plain sums of the four parts, for example canton 100 +
            // municipality 150 + additions 10 + 15 = 275.
            return new TaxesRealEstateResults
            {
                CantonTax = shortTaxCanton.Lower,
                CantonTaxRate = shortTaxCanton.Upper,
                CantonAdditionalTax = shortTaxCantonAddition.Lower,
                CantonAdditionalTaxRate = shortTaxCantonAddition.Upper,
                Fso = municipality.StatisticalId,
                Municipality = municipality.Name,
                MunicipalityTax = shortTaxMunicipality.Lower,
                MunicipalityTaxRate = shortTaxMunicipality.Upper,
                MunicipalityAdditionalTax = shortTaxMunicipalityAddition.Lower,
                MunicipalityAdditionalTaxRate = shortTaxMunicipalityAddition.Upper,
                ShortnameCanton = realEstate.CantonName,
                TotalTax = shortTaxCanton.Lower +
                           shortTaxMunicipality.Lower +
                           shortTaxCantonAddition.Lower +
                           shortTaxMunicipalityAddition.Lower,
                TotalTaxRate = shortTaxCanton.Upper +
                               shortTaxMunicipality.Upper +
                               shortTaxCantonAddition.Upper +
                               shortTaxMunicipalityAddition.Upper,
                ReferenceDate = realEstate.CantonParams.LgsReferenceDateStartOfYear
                ? new DateTime(realEstateParams.Year, 1, 1)
                : new DateTime(realEstateParams.Year, 12, 31)
            };
        }

        /// <summary>
        /// Determine a circle on which estate are taxed
        /// </summary>
        /// <returns>List of canton to be taxed, known by there ShortName</returns>
        public IEnumerable<string> ListCantonShortname()
        {
            // The bool cast throws if a Kanton element has no "isKanton" attribute.
            return TaxDataRoot.Elements("Kanton").Where(x => (bool) x.Attribute("isKanton")).Select(x => (string) x.Attribute("abk")).ToList();
        }

        /// <summary>
        /// Get the list of all municipality for a specific canton (shortname) and year
        /// </summary>
        /// <param name="year">the tax year</param>
        /// <param name="shortnameCanton">the shortname of the canton</param>
        /// <returns>The list of places with there names</returns>
        public List<string> CantonMunicipalityList(int year, string shortnameCanton)
        {
            // Canton matching is exact and case-sensitive. The from/to range includes both ends,
            // and the int casts throw if a Gde element lacks either attribute. An unknown
            // canton gives an empty list.
            return TaxDataRoot
                   .Elements("Kanton")
                   .Select(x => new {X = x, Attribute = x.Attribute("abk")})
                   .Where(x => (string) x.Attribute == shortnameCanton)
                   .Select(x => x.X.Elements("Gemeinden").Elements("Gde"))
                   .SelectMany(x => x, (x, y) => new {_x = x, _y = y})
                   .Select(x => new {X = x, Name = x._y.Attribute("bez")})
                   .Select(x => new {X = x, From = x.X._y.Attribute("von")})
                   .Select(x => new {X = x, To = x.X.X._y.Attribute("bis")})
                   .Where(x => year >= (int) x.X.From && year <= (int) x.To)
                   .Select(x => (string) x.X.X.Name)
                   .ToList();
        }

        /// <summary>
        /// Get all Zip cities of the specified tax year
        /// </summary>
        /// <param name="year">the year to query for</param>
        /// <returns>a list containing all known zip cities</returns>
        public IList<ZipCity> GetZipCities(int year)
        {
            return LoadZipCities(year);
        }

        /// <summary>
        /// Retrieve all zip cities for a specified year and keep them in a collection for faster access
        /// </summary>
        /// <param name="year">the year to get ZipCities for</param>
        /// <returns>a list containing all requested and known ZipCity objects</returns>
        internal IList<ZipCity> LoadZipCities(int year)
        {
            // Reads the elements from XML and adds an item to the collection, with the year as index
            if (!zipCache.TryGetValue(year, out BlockingCollection<ZipCity> zipCities))
            {
                // Built once per year; later calls for that year read only the cache, so changes
                // to the zip data after the first load are not picked up.
                var zips = from z in zipDataRoot.Elements("PLZ")
                           where (int)z.Attribute("jahr") == year
                           select z;

                zipCities = new BlockingCollection<ZipCity>();

                foreach (var z in zips)
                {
                    var cts = z.Elements("Ort");
                    // The (short)(int) casts keep only the low 16 bits; values above
                    // short.MaxValue would wrap.
                    var zip = (short)(int)z.Attribute("plz");

                    foreach (var c in cts)
                    {
                        var city = (string)c.Attribute("bez");
                        var bfs = (short)(int)c.Attribute("bfs");
                        var kt = (string)c.Attribute("kt");

                        // Ort entries without a name are skipped, so the list can be shorter than
                        // the number of Ort elements.
                        if (!string.IsNullOrEmpty(city))
                        {
                            zipCities.Add(new ZipCity() { Zip = zip, City = city, Bfs = bfs, CantonShortName = kt });
                        }
                    }
                }

                // Two threads that miss the cache at the same time may both build the collection.
                // TryAdd keeps the first one, and the second thread still returns its own copy,
                // which has the same content.
                zipCache.TryAdd(year, zipCities);
            }

            // A fresh list is returned each time, so callers can change it without altering the
            // cached collection.
            var list = new List<ZipCity>(zipCities.Count);
            list.AddRange(zipCities);

            return list;
        }

        /// <summary>
        /// Determine the Principal of the canton
        /// </summary>
        /// <param name="shortnameCanton">the shortname of the canton to get the city name for</param>
        /// <returns>the name of the principal city of the canton</returns>
        public string Principal(string shortnameCanton)
        {
            // First() throws when the canton shortname is unknown. A known canton without a
            // "hauptort" attribute returns null.
            return TaxDataRoot.Elements("Kanton")
                                .Select(x => new { X = x, Attribute = x.Attribute("abk") })
                                .Select(x => new { X = x, Principal = x.X.Attribute("hauptort") })
                                .Where(x => (string)x.X.Attribute == shortnameCanton)
                                .Select(x => (string)x.Principal)
                                .First();
        }
        #endregion

        #region Tax2010
        /// <summary>
        /// calculates deduction for 2nd and 3rd pillar for each contributor individually
        /// </summary>
        /// <param name="socialDeductionType">the type of the social deduction</param>
        /// <param name="grossPay">monthly gross pay</param>
        /// <param name="year">determines the deduction percentage of the year</param>
        /// <param name="employmentType">the contribor type to select the right percentage</param>
        /// <returns>decimal deduction value or 0</returns>
        public decimal CalculateDeduction(ContributionType socialDeductionType, decimal grossPay, int year,
            ContributorType employmentType)
        {
            // Zero pay skips the calculation entirely. Negative pay is passed on, and
            // employmentType is not used in the calculation.
            if (grossPay == decimal.Zero)
            {
                return decimal.Zero;
            }

            return ContributionCalculator.CalculateContributions(socialDeductionType, grossPay, year);
        }
        #endregion
    }
}

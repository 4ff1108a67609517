/*
 * Resolves a location given as tax year, canton, zip code, city and municipality against
 * DomicileLogic's data for that year and writes the resolved values back into the passed object. A
 * canton and municipality pair that is valid is accepted at once; otherwise zip/city candidates
 * are narrowed by canton, zip and city, where a zip or city filter that would leave nothing is
 * skipped and reported instead. One remaining candidate is accepted; with several, one is picked
 * and false is returned. The object is changed on every path that returns.
 */
namespace LorroTia.SelneRel.Modules.DataImport.Logic.Validation.BusinessValidator
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;

    using LorroTia.SelneRel.Modules.DataImport.DataModel;
    using LorroTia.SelneRel.Modules.DataImport.Logic.Mapping.EnumConverter;
    using LorroTia.SelneRel.Modules.DataImport.Properties;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Common;

    using global::SelneRel.Modules.Utilities.Calculation;

    /// <summary>
    /// This validator checks the resolution between zip, city, municipality and canton (ZDEH). Unlike the TW.MH
    /// one this one trusts the zip code more than the city code.
    /// </summary>
    public class ZipTownCantonMunicipalityValidator
    {
        /// <summary>
        /// The instance (Singleton-Pattern).
        /// </summary>
        private static ZipTownCantonMunicipalityValidator bo;

        /// <summary>
        /// Initializes a new instance of the <see cref="ZipTownCantonMunicipalityValidator"/> class.
        /// </summary>
        private ZipTownCantonMunicipalityValidator()
        {
        }

        /// <summary>
        /// Gets the instance (Singleton-Pattern).
        /// </summary>
        public static ZipTownCantonMunicipalityValidator Instance => bo ?? (bo = new ZipTownCantonMunicipalityValidator());

        /// <summary>
        /// Validate the specified value and outputs any validation errors.
        /// </summary>
        /// <param name="value">The value to validate.</param>
        /// <param name="validationErrors">Validation errors will be written to this collection.</param>
        /// <returns>False in case validation errors exist, true otherwise.</returns>
        public bool Validate(TaxYearZipTownCantonMunicipality value, out ICollection<string> validationErrors)
        {
            // A fresh collection on each call, so errors never carry over between calls through
            // the shared instance.
            validationErrors = new Collection<string>();

            if (value.Canton.HasValue && !string.IsNullOrWhiteSpace(value.Municipality))
            {
                // Only the municipality name is checked against the canton here; zip and city are
                // not looked at when it matches.
                var municipalities = DomicileLogic.Instance.GetAvailableMunicipalitiesInCanton(CantonTypeConverter.Instance.Convert(value.Canton.Value), value.TaxYear).ToList();
                if (municipalities.Contains(value.Municipality))
                {
                    // On this path the municipality alone stands for the location, so city is
                    // cleared, zip is set to 0 and no zip list is loaded.
                    value.City = null;
                    value.ZipCode = 0;
                    return true;
                }

                // The error is recorded but resolution goes on, so it stays in the list even if
                // zip and city later resolve and true is returned.
                validationErrors.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageMunicipalityInvalid, value.Municipality));
            }

            List<ZipCityBfsCanton> possibleValues = DomicileLogic.Instance.ReloadZipCityList(value.TaxYear).ToList();

            if (value.Canton.HasValue)
            {
                // Unlike the zip and city filters, the canton filter is applied even when it
                // leaves no entry.
                possibleValues = possibleValues.Where(zipCity => zipCity.Canton == CantonTypeConverter.Instance.Convert(value.Canton.Value)).ToList();
            }

            if (value.ZipCode.HasValue)
            {
                var fromZipCodeList = possibleValues.Where(zipCity => zipCity.Zip == value.ZipCode.Value).ToList();
                if (fromZipCodeList.Count > 0)
                {
                    // Narrowing happens only when the zip has entries; e.g. a zip with no entry
                    // keeps the whole canton list and adds an error.
                    possibleValues = fromZipCodeList;
                }
                else
                {
                    validationErrors.Add(
                        string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageZipInvalid, value.ZipCode.Value));
                }
            }

            if (!string.IsNullOrWhiteSpace(value.City))
            {
                // City names are compared case-insensitively under the invariant culture.
                var fromCityList = possibleValues.Where(zipCity => string.Equals(zipCity.City, value.City, StringComparison.InvariantCultureIgnoreCase)).ToList();
                if (fromCityList.Count > 0)
                {
                    possibleValues = fromCityList;
                }
                else
                {
                    validationErrors.Add(
                        string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageCityInvalid, value.City));
                }
            }

            // Found exactly one match
            if (possibleValues.Count == 1)
            {
                var solution = possibleValues.Single();
                value.Canton = CantonTypeConverter.Instance.Convert(solution.Canton);
                // The municipality is looked up from the match's zip, year and city, not taken
                // from what was entered.
                value.Municipality = DomicileLogic.Instance.GetMunicipalFromZip(solution.Zip, value.TaxYear, solution.City);
                value.City = solution.City;
                value.ZipCode = solution.Zip;
                return true;
            }

            // Found multiple results, we try to get the best match
            if (possibleValues.Count > 1)
            {
                // This is necessary in case a municipality match, but no city match exists.
                if (!string.IsNullOrWhiteSpace(value.Municipality)) {
                    var municipality = value.Municipality;
                    var fromMunicipality = possibleValues.Where(zipCity =>
                        string.Equals(zipCity.City, municipality, StringComparison.InvariantCultureIgnoreCase)).ToList();
                    // The municipality is compared against city names; if none equals it, the
                    // candidates stay as they were.
                    if (fromMunicipality.Count > 0)
                    {
                        possibleValues = fromMunicipality;
                    }
                }
            }

            // If the canton filter left no candidate, First throws an InvalidOperationException
            // here.
            var zipTownCantonMunicipality = possibleValues.First();

            if (possibleValues.Count > 1)
            {
                // Get best match from user input
                if (!string.IsNullOrWhiteSpace(value.City))
                {
                    // The entered city is preferred over the municipality as the text to match,
                    // and the first candidate is passed as the third argument.
                    zipTownCantonMunicipality = possibleValues.BestMatch(zipCity => zipCity.City, value.City, zipTownCantonMunicipality);
                }
                else if (!string.IsNullOrWhiteSpace(value.Municipality))
                {
                    zipTownCantonMunicipality = possibleValues.BestMatch(zipCity => zipCity.City, value.Municipality, zipTownCantonMunicipality);
                }
            }

            // Log validation errors
            if (validationErrors.Count == 0)
            {
                // Added only when no earlier check failed, that is when the input stayed
                // ambiguous; it shows the values as entered, before they are overwritten below.
                validationErrors.Add(string.Format(CultureInfo.CurrentCulture, Resources.ErrorMessageCannotResolveLocation, value.Canton.HasValue ? value.Canton.ToString() : string.Empty, value.ZipCode.HasValue ? value.ZipCode.Value.ToString(CultureInfo.InvariantCulture) : string.Empty, value.City ?? string.Empty, value.Municipality ?? string.Empty));
            }

            // The chosen candidate is written back even though false is returned, so callers get a
            // filled-in location together with the errors.
            value.ZipCode = zipTownCantonMunicipality.Zip;
            value.City = zipTownCantonMunicipality.City;
            value.Canton = CantonTypeConverter.Instance.Convert(zipTownCantonMunicipality.Canton);
            value.Municipality = DomicileLogic.Instance.GetMunicipalFromZip(zipTownCantonMunicipality.Zip, value.TaxYear, zipTownCantonMunicipality.City);
            return false;
        }
    }
}

/*
 * Computes legal-body tax results for every municipality of a set of cantons, answers municipality
 * and gift or heritage exemption queries from per-canton data, reads single attributes out of the
 * tax data XML tree, and runs the OASI calculation for non-gainful persons. The list methods get
 * each canton's municipalities from GetCantonData, call TaxesLegalBodiesBeforeTaxes or
 * TaxesLegalBodiesAfterTaxes once per municipality, and flag the canton's main location as
 * capital. As they loop, they write the current canton and municipality into parameter objects.
 * TaxesParameter walks TaxDataRoot from a Kanton element down to a year-valid child chosen by
 * FindElementForYear, and turns every missing step into an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using VelbeVik.Calculations.OasiNonGainful;
using VelbeVik.Interface;
using VelbeVik.Models;
using EnmPartnership = VelbeVik.Models.EnmPartnership;
using OasiNonGainfulResult = VelbeVik.Calculations.OasiNonGainful.OasiNonGainfulResult;

namespace VelbeVik
{
    public partial class TaxCalculator
    {
        #region Public methods

        /// <summary>
        /// Returns one entry per municipality of every listed canton, each with its total taxes and
        /// a DiffTaxes against a baseline. A null canton list returns an empty list before any
        /// calculation runs. An empty canton list still computes the baseline once and then returns
        /// an empty list.
        /// </summary>
        public List<TaxesLegalBodiesListResults> TaxesLegalBodiesBeforeTaxesList(
            TaxesLegalBodiesBeforeTaxesListParams taxesParams)
        {
            CantonTaxBase municipalityDetails;
            TaxesLegalBodiesBeforeTaxesParams
                taxesBeforeTaxesParamsChantosn = default; // to find out income tazes in each cantons.
            TaxesLegalBodiesListResults result;
            var resultList = new List<TaxesLegalBodiesListResults>();

            if (taxesParams.ShortnameCantonList == null)
            {
                return resultList;
            }

            // The baseline is computed once from the parameters as passed in, before the loop sets
            // any canton or municipality, and every entry shares it. Example: a baseline of 10,000
            // and a municipality total of 10,500 give a DiffTaxes of 500, and a total of 9,800
            // gives -200.
            var taxesInCapital = TaxesLegalBodiesBeforeTaxes(taxesParams).TotalTaxes;
            foreach (var shortnameCanton in taxesParams.ShortnameCantonList)
            {
                taxesBeforeTaxesParamsChantosn = taxesParams;
                // Canton data is fetched per year and canton: its CantonData supplies the
                // municipalities, and MainLocation names the one flagged as capital.
                municipalityDetails = GetCantonData(taxesParams.Year, shortnameCanton);
                taxesBeforeTaxesParamsChantosn.ShortnameCanton = shortnameCanton;
                foreach (var municipality in municipalityDetails.CantonData)
                {
                    taxesBeforeTaxesParamsChantosn.NameMunicipality = municipality.Name;
                    result = new TaxesLegalBodiesListResults
                    {
                        TaxesResults = TaxesLegalBodiesBeforeTaxes(taxesParams),
                        ShortnameCanton = taxesBeforeTaxesParamsChantosn.ShortnameCanton,
                        NameMunicipality = municipality.Name,
                        FsoNumber = municipality.StatisticalId
                    };

                    // The match against the main location ignores case, so "bern" and "Bern" both
                    // set IsCapital; other municipalities leave it unset.
                    if (String.Equals(municipality.Name, municipalityDetails.MainLocation,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.IsCapital = true;
                    }

                    result.DiffTaxes = result.TaxesResults.TotalTaxes - taxesInCapital;
                    resultList.Add(result);
                }
            }

            return resultList;
        }

        /// <summary>
        /// This variant has no baseline. Each parameter object names its own year and canton, and
        /// DiffTaxes is never set. A canton named by two parameter objects yields its
        /// municipalities twice.
        /// </summary>
        public List<TaxesLegalBodiesListResults> TaxesLegalBodiesAfterTaxesList(
            List<TaxesLegalBodiesAfterTaxesParams> taxesParamsList)
        {
            TaxesLegalBodiesListResults result;
            List<TaxesLegalBodiesListResults> resultList = new List<TaxesLegalBodiesListResults>();
            foreach (TaxesLegalBodiesAfterTaxesParams param in taxesParamsList)
            {
                CantonTaxBase municipalityDetails =
                    GetCantonData(param.Year, param.ShortnameCanton);

                foreach (var municipality in municipalityDetails.CantonData)
                {
                    // The caller's parameter object is changed in place, so after the call each
                    // one holds the name of the last municipality of its canton.
                    param.NameMunicipality = municipality.Name;
                    // TaxesLegalBodiesAfterTaxes reads the municipality name that was just
                    // assigned, so that assignment has to come first.
                    result = new TaxesLegalBodiesListResults
                    {
                        TaxesResults = TaxesLegalBodiesAfterTaxes(param),
                        NameMunicipality = municipality.Name,
                        ShortnameCanton = param.ShortnameCanton,
                        FsoNumber = municipality.StatisticalId
                    };

                    if (String.Equals(municipality.Name, municipalityDetails.MainLocation,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.IsCapital = true;
                    }

                    resultList.Add(result);
                }
            }

            return resultList;
        }

        /// <summary>
        /// Follows the same flow as the before-taxes list, but uses TaxesLegalBodiesAfterTaxes for
        /// both the baseline and each municipality.
        /// </summary>
        public List<TaxesLegalBodiesListResults> TaxesLegalBodiesAfterTaxesList(
            TaxesLegalBodiesAfterTaxesListParams taxesParams)
        {
            CantonTaxBase municipalityDetails;
            TaxesLegalBodiesAfterTaxesParams taxesAfterTaxesParamsChantosn = default;
            TaxesLegalBodiesListResults result;
            var resultList = new List<TaxesLegalBodiesListResults>();

            if (taxesParams.ShortnameCantonList == null)
            {
                return resultList;
            }

            // Every DiffTaxes below is measured against this single total, which is taken from the
            // parameters as received.
            var taxesInCapital = TaxesLegalBodiesAfterTaxes(taxesParams).TotalTaxes;
            foreach (var shortnameCanton in taxesParams.ShortnameCantonList)
            {
                taxesAfterTaxesParamsChantosn = taxesAfterTaxesParamsChantosn = taxesParams;
                municipalityDetails = GetCantonData(taxesParams.Year, shortnameCanton);
                taxesAfterTaxesParamsChantosn.ShortnameCanton = shortnameCanton;
                foreach (var municipality in municipalityDetails.CantonData)
                {
                    taxesAfterTaxesParamsChantosn.NameMunicipality = municipality.Name;
                    result = new TaxesLegalBodiesListResults
                    {
                        TaxesResults = TaxesLegalBodiesAfterTaxes(taxesParams),
                        ShortnameCanton = taxesAfterTaxesParamsChantosn.ShortnameCanton,
                        NameMunicipality = municipality.Name,
                        FsoNumber = municipality.StatisticalId
                    };

                    if (String.Equals(municipality.Name, municipalityDetails.MainLocation,
                        StringComparison.InvariantCultureIgnoreCase))
                    {
                        result.IsCapital = true;
                    }

                    result.DiffTaxes = result.TaxesResults.TotalTaxes - taxesInCapital;
                    resultList.Add(result);
                }
            }

            return resultList;
        }

        /// <summary>
        /// The exemption comes entirely from that year's canton data:
        /// CalculateRelationshipDeduction receives the beneficiary degree and the isGift flag.
        /// </summary>
        public decimal ExemptionGiftHeritage(int year, EnmTaxPayee taxPayee, string shortnameCanton,
            EnmDegreeOfRelationship beneficiaryDegree, bool isGift = false, bool withTentatives = false)
        {
            CantonTaxBase municipalityDetails = GetCantonData(year, shortnameCanton);
            var exemptionvalue = municipalityDetails.CalculateRelationshipDeduction(beneficiaryDegree, isGift);
            return exemptionvalue;
        }

        /// <summary>
        /// The canton code is upper-cased first, so a null code throws. For legal bodies, the code
        /// FL is accepted for any municipality name without loading canton data. Every other case
        /// falls through to the three-argument check with the upper-cased code.
        /// </summary>
        public bool MunicipalityExists(int year, string shortnameCanton, string nameMunicipality, bool isLegalBody)
        {
            string cantonUpper = shortnameCanton.ToUpper();
            if (isLegalBody)
            {
                if (String.Equals(cantonUpper, "FL",
                    StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return MunicipalityExists(year, cantonUpper, nameMunicipality);
        }

        /// <summary>
        /// calles to match the municipality exists or not.
        /// </summary>
        /// <param name="year">Year</param>
        /// <param name="shortnameCanton">Shortname canton</param>
        /// <param name="nameMunicipality">Municipality name</param>
        /// <returns> true or false </returns>
        public bool MunicipalityExists(int year, string shortnameCanton, string nameMunicipality)
        {
            // A municipality exists when FindByName returns an entry for its name in that year's
            // canton data.
            var municipalityDetails = GetCantonData(year, shortnameCanton);
            return municipalityDetails.CantonData.FindByName(nameMunicipality) != null;
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Each element carries the integer attributes lin and bis as an inclusive year range, and
        /// Jahr as a further lower bound. The first element in document order with lin &lt;= year
        /// &lt;= bis and Jahr &lt;= year wins. A missing or non-numeric attribute makes the parse
        /// throw. Null or empty input gives null.
        /// </summary>
        private static XElement FindElementForYear(IEnumerable<XElement> coll, int year, bool useBisNotLin)
        {
            if (coll == null)
            {
                return null;
            }

            // The elements are materialised because they can be enumerated up to three times.
            var list = coll.ToList();

            if (list.Count == 0)
            {
                return null;
            }

            // Clamping keeps years outside the data usable. With ranges 2010–2015 and 2016–2020,
            // year 2025 becomes 2020 and year 2005 becomes 2010, so the nearest edge range is
            // chosen. The upper clamp runs last, so it wins if the bounds cross.
            if (useBisNotLin)
            {
                year = Math.Max(year, list.Min(element => int.Parse(element.Attribute("lin").Value)));
                year = Math.Min(year, list.Max(element => int.Parse(element.Attribute("bis").Value)));
            }

            return list.FirstOrDefault(element => int.Parse(element.Attribute("bis").Value) >= year
                                                  && int.Parse(element.Attribute("lin").Value) <= year
                                                  && int.Parse(element.Attribute("Jahr").Value) <= year);
        }

        /// <summary>
        /// Returns one attribute of the element chosen by range. The result is an empty string
        /// whenever the canton, a year-valid element, a child or the attribute is missing, so
        /// callers cannot tell an absent value from an empty one.
        /// </summary>
        public string TaxesParameter(int year, string shortnameKanton, EnmDataRange range,
            string subrange, string attribute, string nameMunicipality = null,
            EnmDenomination denomination = EnmDenomination.None,
            string nameParish = null)
        {
            XElement elementGeneral;
            XElement elementTarget;
            // The canton element is matched by exact, case-sensitive Name. It is looked up even
            // for the General range, which then ignores it.
            elementGeneral = this.TaxDataRoot.Elements("Kanton").FirstOrDefault(selX2 => selX2.Attribute("Name")?.Value == shortnameKanton);
            switch (range)
            {
                case EnmDataRange.General:
                    elementTarget = this.TaxDataRoot;
                    break;
                case EnmDataRange.Canton:
                    elementTarget = elementGeneral;
                    break;
                // Year-versioned sections go through FindElementForYear with clamping, so a year
                // past the data still finds the last range.
                case EnmDataRange.TaxParams:
                    elementTarget = elementGeneral == null
                        ? null
                        : FindElementForYear(elementGeneral.Elements("SteuerParams"), year, true);
                    break;
                case EnmDataRange.Url:
                    // The URLs element is taken as it is, with no year selection.
                    elementTarget = elementGeneral?.Element("URLs");
                    break;
                case EnmDataRange.Deductions:
                    elementTarget = elementGeneral == null
                        ? null
                        : FindElementForYear(elementGeneral.Elements("Abzuege"), year, true);
                    // Deductions are grouped by subrange as child elements inside the year-valid
                    // Abzuege element.
                    elementTarget = elementTarget?.Element(subrange);
                    break;
                case EnmDataRange.Participations:
                    elementTarget = elementGeneral == null
                        ? null
                        : FindElementForYear(elementGeneral.Elements("Beteiligungen"), year, true);
                    break;
                case EnmDataRange.Texts:
                    return string.Empty;
                // Municipality data needs two year selections. The first picks among Gemeinden
                // children of any element name whose name attribute matches. The second picks
                // among that element's polit children.
                case EnmDataRange.Municipality:
                    elementTarget = elementGeneral?.Element("Gemeinden");
                    elementTarget = elementTarget == null
                        ? null
                        : FindElementForYear(
                            elementTarget.Elements().Where(
                                elem => (string)elem.Attribute("name") == nameMunicipality), year, true);
                    elementTarget = elementTarget == null
                        ? null
                        : FindElementForYear(elementTarget.Elements("polit"), year, true);
                    break;
                // A parish is found through three steps: the Gemeinden child named after the
                // parish, then its denomination element, then a Kirche entry. Only the first two
                // steps select by year.
                case EnmDataRange.Parish:
                    elementTarget = elementGeneral?.Element("Gemeinden");
                    elementTarget = elementTarget == null
                        ? null
                        : FindElementForYear(elementTarget.Elements().Where(
                                elem => (string)elem.Attribute("name") == nameParish), year,
                            true);
                    if (elementTarget == null)
                    {
                        break;
                    }

                    string denominationString;
                    switch (denomination)
                    {
                        case EnmDenomination.Protestant:
                            denominationString = "ref";
                            break;
                        case EnmDenomination.RomanCatholic:
                            denominationString = "rkath";
                            break;
                        case EnmDenomination.ChristianCatholic:
                            denominationString = "ckath";
                            break;
                        case EnmDenomination.Jewish:
                            denominationString = "jued";
                            break;
                        // Denominations without a mapping, including None, look for elements named
                        // "invalid".
                        default:
                            denominationString = "invalid";
                            break;
                    }

                    elementTarget = FindElementForYear(elementTarget.Elements(denominationString), year, true);
                    if (elementTarget == null)
                    {
                        break;
                    }

                    // A Kirche named after the parish is preferred. Otherwise the Kirche with a
                    // missing or empty name serves as the fallback. If neither exists, the method
                    // returns an empty string.
                    XElement parishIssuer = elementTarget
                        .Elements("Kirche")
                        .FirstOrDefault(elem => (string)elem.Attribute("name") == nameParish);
                    if (parishIssuer != null)
                    {
                        elementTarget = parishIssuer;
                    }
                    else
                    {
                        elementTarget = elementTarget
                            .Elements("Kirche")
                            .FirstOrDefault(elem => string.IsNullOrEmpty((string)elem.Attribute("name")));
                    }
                    break;
                default:
                    return string.Empty;
            }

            if (elementTarget == null)
            {
                return string.Empty;
            }

            // The string cast gives null for a missing attribute, and that null becomes an empty
            // string here.
            var attributeValue = (string)elementTarget.Attribute(attribute);
            return attributeValue ?? string.Empty;
        }

        public string CalculationDetail()
        {
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// Results are computed per person from the leading person's view. For Married and
        /// RegisteredPartnership, a second result is computed with the two persons swapped. Other
        /// partnerships leave PersonSecondResult null.
        /// </summary>
        public OasiNonGainfulResult OasiNonGainful(OasiNonGainfulParams param)
        {
            if (param == null)
            {
                throw new ArgumentNullException(nameof(param));
            }

            // Second-person data is required only for Married and RegisteredPartnership. For other
            // partnerships it may be null, and it is still passed into the leading person's
            // calculation. The exception reports the parameter name PersonSecondParams.
            if ((param.Partnership == EnmPartnership.Married || param.Partnership == EnmPartnership.RegisteredPartnership)
                && param.PersonSecondParams == null)
            {
                throw new ArgumentNullException(nameof(param.PersonSecondParams));
            }

            // The leading result is always computed. The second result comes from the same
            // calculator, called only for the two joint partnerships.
            return new OasiNonGainfulResult
            {
                PersonLeadingResult =
                    OasiNonGainfulCalculator.CalculateOasiNonGainfulPerson(param.YearOfAnalyse, param.Partnership,
                        param.PersonLeadingParams, param.PersonSecondParams),
                PersonSecondResult =
                    (param.Partnership == EnmPartnership.Married ||
                     param.Partnership == EnmPartnership.RegisteredPartnership)
                        ? OasiNonGainfulCalculator.CalculateOasiNonGainfulPerson(param.YearOfAnalyse, param.Partnership,
                            param.PersonSecondParams, param.PersonLeadingParams)
                        : null
            };
        }
    }
}

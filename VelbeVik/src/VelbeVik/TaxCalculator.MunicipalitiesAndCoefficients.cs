/*
 * Maps municipality numbers and zip codes to canton and municipality names by querying the XML
 * trees TaxDataRoot and zipDataRoot, and caches results per year so later calls skip the scans. A
 * zip lookup goes through GetCantonMunicipality, which picks a municipality number from
 * LoadZipCities and passes it to GetCantonMunicipalityFromFsoNumber. That method in turn combines
 * FindMunicipalityName and FindCantonName. Most other members fetch the per-year canton object
 * from GetCantonData and read a flag, a parameter or a formatted coefficient text from it.
 * GetCantonCoefficient builds a canton-wide report with one entry per municipality and, inside
 * each, one entry per parish of each denomination that has a period for the tax year. Failed zip
 * and number lookups are cached as null, so the same key is not searched again.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Providence.Calculation.Data;
using VelbeVik.Calculations.MaintenancePayments.Model;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models;
using VelbeVik.TextLookup;

namespace VelbeVik
{
    public partial class TaxCalculator
    {
        /// <summary>
        ///     returns CantonMunicipality from fsoNumber of municipality
        /// </summary>
        /// <param name="year"></param>
        /// <param name="fsoNumber"></param>
        /// <returns></returns>
        public CantonMunicipality GetCantonMunicipalityFromFsoNumber(int year, int fsoNumber)
        {
            // Cached per year and municipality number; a hit, including a cached null, skips both
            // XML scans below.
            var key = new IntPair(year, fsoNumber);
            // On a miss, out leaves cantonMunicipality null, and the branch below always assigns
            // it before caching.
            if (!municipalityByNameKey.TryGetValue(key, out var cantonMunicipality))
            {
                // Each helper scans every canton's Gde elements on its own, so a cache miss costs
                // two passes over TaxDataRoot.
                var municipality = FindMunicipalityName(year, fsoNumber);
                var canton = FindCantonName(year, fsoNumber);

                // Both names must be non-blank; if either lookup fails, null is stored, so an
                // unknown number is not searched again for that year.
                if (!string.IsNullOrWhiteSpace(municipality) && !string.IsNullOrWhiteSpace(canton))
                    cantonMunicipality = new CantonMunicipality(canton, municipality);
                else
                    cantonMunicipality = null;

                // TryAdd keeps an entry already stored under the same key, but this call still
                // returns the value it computed itself.
                municipalityByNameKey.TryAdd(key, cantonMunicipality);
            }

            return cantonMunicipality;
        }


        /// <summary>
        /// The year is accepted but ignored; the result depends on the canton short name alone.
        /// </summary>
        public string Principal(int year, string shortnameCanton) => Principal(shortnameCanton);


        /// <summary>
        ///     returns url of calculator
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <returns></returns>
        public string UrlCalculator(int year, string shortnameCanton)
        {
            // The result comes from the CalcNpValue property of whatever canton object
            // GetCantonData yields for this year and short name.
            return GetCantonData(year, shortnameCanton).CalcNpValue;
        }

        /// <summary>
        ///     returns list of Fso-numbers
        /// </summary>
        /// <param name="year"></param>
        /// <returns></returns>
        public List<int> MunicipalityFsoList(int year)
        {
            // The list is built once per year and kept as a ConcurrentBag; later calls for that
            // year only copy it.
            if (!fsoNumbersByYear.TryGetValue(year, out var municipalityList))
            {
                var distinct = new List<int>();
                // All cantons are scanned, and only Gde entries that TaxDataValidity accepts for
                // the year are kept; the year is narrowed to short for that check.
                foreach (var xKanton in TaxDataRoot.Elements("Kanton"))
                {
                    var muns = xKanton.Elements("Gemeinden")
                        .Elements("Gde")
                        .Where(x => TaxDataValidity.IsValidInYear(x, (short)year));
                    foreach (var xGemMut in muns)
                    {
                        // The explicit int conversion of an XAttribute throws when the attribute
                        // is absent, so every Gde entry valid for the year needs a bfs attribute.
                        var fsoNr = (int)xGemMut.Attribute("bfs");
                        distinct.Add(fsoNr);
                    }
                }

                // Distinct drops repeated numbers, so 261, 261, 351 becomes 261, 351. A
                // ConcurrentBag does not keep insertion order, so the returned list has no defined
                // order.
                municipalityList = new ConcurrentBag<int>(distinct.Distinct());
                fsoNumbersByYear.TryAdd(year, municipalityList);
            }

            // copy from baglist to list
            var returnList = new List<int>(municipalityList.Count);
            // Copying into a fresh list lets callers sort or change the result without touching
            // the cached bag.
            returnList.AddRange(municipalityList);
            return returnList;
        }

        /// <summary>
        ///     returns name of municipality from fsoNumber
        /// </summary>
        /// <param name="year"></param>
        /// <param name="fsoNumber"></param>
        /// <returns></returns>
        private string FindMunicipalityName(int year, int fsoNumber)
        {
            // Takes the first Gde across all cantons that has this number and is valid for the
            // year; any later match is ignored.
            var xMunicipality = TaxDataRoot.Elements("Kanton")
                .Elements("Gemeinden")
                .Elements("Gde")
                .FirstOrDefault(x => (int)x.Attribute("bfs") == fsoNumber && TaxDataValidity.IsValidInYear(x, (short)year));
            // There is no Gde with this number that is valid in the year, so the caller gets null
            // and caches a failed lookup.
            if (xMunicipality == null)
                return null;

            // If the bez attribute is missing, the result is null, which
            // GetCantonMunicipalityFromFsoNumber treats like a failed lookup.
            return (string)xMunicipality.Attribute("bez");
        }

        /// <summary>
        ///     returns name of canton from fsoNumber of municipality
        /// </summary>
        /// <param name="year"></param>
        /// <param name="fsoNumber"></param>
        /// <returns></returns>
        private string FindCantonName(int year, int fsoNumber)
        {
            // Uses the same match rule as FindMunicipalityName but returns the bez attribute of
            // the enclosing canton, not of the municipality.
            var xCanton = TaxDataRoot.Elements("Kanton")
                .FirstOrDefault(x => x.Elements("Gemeinden")
                    .Elements("Gde")
                    .Any(g => (int)g.Attribute("bfs") == fsoNumber && TaxDataValidity.IsValidInYear(g, (short)year)));
            if (xCanton == null)
                return null;

            return (string)xCanton.Attribute("bez");
        }

        /// <summary>
        ///     returns city from Zipcode
        /// </summary>
        /// <param name="year"></param>
        /// <param name="zipCode"></param>
        /// <returns></returns>
        public string City(int year, short zipCode)
        {
            // The zip and the year must both match. The year is cast to short, and IsValidInYear
            // decides whether the entry is valid for it.
            var xZip = zipDataRoot.Elements("PLZ")
                .FirstOrDefault(x => (int)x.Attribute("plz") == zipCode && TaxDataValidity.IsValidInYear(x, (short)year));
            // A zip that is unknown or not valid for the year yields null rather than an empty
            // string.
            if (xZip == null)
                return null;

            var xOrts = xZip.Elements("Ort");
            // All Ort names under the zip are upper-cased with the current culture and joined with
            // no separator: entries "a" and "b" give "AB".
            var city = string.Concat(xOrts.Select(x => x.Value.ToUpper()));

            return city;
        }

        /// <summary>
        /// Unlike CantonFromZip, a failed lookup here yields an empty string instead of null.
        /// </summary>
        public string Municipality(int year, short zipCode, string nameCity = null)
        {
            var municipality = GetCantonMunicipality(year, zipCode, nameCity)?.Municipality;
            return municipality ?? string.Empty;
        }

        public CantonMunicipality GetCantonMunicipality(int year, short zipCode, string nameCity = null)
        {
            // The key includes the optional city name, so the same zip with and without a city is
            // cached under separate entries.
            var zipCityKey = new LocationKey(year, zipCode, nameCity);
            CantonMunicipality cantonMunicipality;
            // On a miss, out leaves cantonMunicipality null, and it stays null unless a
            // municipality number is found below.
            if (!municipalityByFsoKey.TryGetValue(zipCityKey, out cantonMunicipality))
            {
                // Where is deferred, so Any and each FirstOrDefault below enumerate LoadZipCities'
                // result again.
                IEnumerable<ZipCity> zipCity = LoadZipCities(year).Where(x => x.Zip == zipCode);
                if (zipCity.Any())
                {
                    int? fso;
                    // With a city name, only an entry whose City equals it exactly by ordinal,
                    // case-sensitive comparison counts, so a non-matching name gives null. Without
                    // a city name, the first entry for the zip is used.
                    if (!string.IsNullOrWhiteSpace(nameCity))
                        fso = zipCity.FirstOrDefault(x => x.City == nameCity)?.Bfs;
                    else
                        fso = zipCity.FirstOrDefault()?.Bfs;

                    // The number is resolved through the number-keyed cache, so the zip lookups
                    // reuse results from earlier number lookups.
                    if (fso != null)
                        cantonMunicipality = GetCantonMunicipalityFromFsoNumber(year, (int)fso);
                }

                // Null results are cached too, so an unknown zip and city combination is not
                // searched again for that year.
                municipalityByFsoKey.TryAdd(zipCityKey, cantonMunicipality);
            }

            return cantonMunicipality;
        }

        public string CantonFromZip(int year, short zipCode, string nameCity)
        {
            var cantonMunicipality = GetCantonMunicipality(year, zipCode, nameCity);
            // Null when the zip, the city name or the municipality number cannot be resolved for
            // the year.
            if (cantonMunicipality == null)
                return null;

            return cantonMunicipality.Canton;
        }

        /// <summary>
        ///     returns list of cantons
        /// </summary>
        /// <param name="language"></param>
        /// <returns></returns>
        public IList<CantonDescription> GetCantonList(Language language) => TaxDataRoot.Elements("Kanton").Where(IsCantonValid).Select(xKan => new CantonDescription((String)xKan.Attribute("bez." + language), (EnmCanton)Enum.Parse(typeof(EnmCanton), (string)xKan.Attribute("abk")), (string)xKan.Attribute("bez." + Language.DE), (string)xKan.Attribute("bez." + Language.FR), (string)xKan.Attribute("bez." + Language.IT))).ToList();

        public string CantonText(int year, string shortnameCanton, EnmTextType textType, List<object> parameters, EnmLanguage language)
        {
            // CreateTextSelector returns null when no text applies for this type and these
            // parameters; that case gives an empty string.
            var textIdentifier = GetCantonData(year, shortnameCanton).CreateTextSelector(textType, parameters);
            if (textIdentifier == null)
                return string.Empty;
            // The template collection is indexed by template id and language together.
            var text = textTemplates[textIdentifier.TextTemplateId, language];

            return text;
        }

        /// <summary>
        /// The filter criteria come straight from the canton object for the year; nothing is cached
        /// here.
        /// </summary>
        public List<FilterCriterion> GetTextFilterCriteria(int year, string shortnameCanton, EnmTextType textType) => GetCantonData(year, shortnameCanton).GetFilterCriteria(textType);


        /// <summary>
        ///     0 no children
        ///     1 at least 1 child
        ///     2 at least 2 children
        ///     3 all children
        /// </summary>
        [Obsolete("Please do not use")]
        public int ChildrenType(int year, string shortnameCanton) => GetCantonData(year, shortnameCanton).CantonOrderNumber;

        public string ParishList(int year, string shortnameCanton, string nameMunicipality, EnmDenomination denomination) => GetCantonData(year, shortnameCanton).FormatDenomination(nameMunicipality, denomination);

        /// <summary>
        ///     returns min part of participation (in case Fed)
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <returns></returns>
        public decimal QualParticipationMinPart(int year, string shortnameCanton) => GetCantonData(year, shortnameCanton).LowerRateLimit;

        /// <summary>
        ///     returns min value of participation (in case Fed)
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <returns></returns>

        public decimal QualParticipationMinValue(int year, string shortnameCanton) => GetCantonData(year, shortnameCanton).UpperRateLimit;

        /// <summary>
        /// returns whether the canton has parish
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameKanton"></param>
        /// <returns></returns>
        public bool WithParish(int year, string shortnameKanton) => GetCantonData(year, shortnameKanton).HasSpecialRule;

        /// <summary>
        ///     returns main coefficient for municipality
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <param name="nameMunicipality"></param>
        /// <param name="forLegalBodies"></param>
        /// <returns></returns>
        public string MunicipalityCoefficientText(int year, string shortnameCanton, string nameMunicipality, bool forLegalBodies = false) => GetCantonData(year, shortnameCanton).FormatText(nameMunicipality, forLegalBodies);

        /// <summary>
        ///     returns all main coefficient for canton
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <returns></returns>
        public CoefficientCanton GetCantonCoefficient(int year, string shortnameCanton)
        {
            // The CantonName of the canton data, not the short name argument, becomes the report's
            // canton name.
            var instData = GetCantonData(year, shortnameCanton);
            // Canton-level coefficient text is formatted twice: once for persons and once with
            // forLegalBodies set.
            var cantonCoefficientData = new CoefficientCanton
            {
                CantonName = instData.CantonName,
                Coefficient = CantonCoefficientText(year, shortnameCanton),
                CoefficientLegalBody = CantonCoefficientText(year, shortnameCanton, true)
            };

            // There is one entry per MunicipalityData of the canton. BuildMunicipalityCoefficients
            // always returns an object, so the null check keeps every entry.
            foreach (var gdeData in instData.CantonData)
            {
                var coefficientMunicipalityData = BuildMunicipalityCoefficients(instData, gdeData);
                if (coefficientMunicipalityData != null)
                    cantonCoefficientData.CoefficientsMunicipalities.Add(coefficientMunicipalityData);
            }

            return cantonCoefficientData;
        }


        /// <summary>
        /// instData.CantonName is passed back as the short name, so MunicipalityCoefficientText
        /// fetches the canton data again through GetCantonData instead of using instData.
        /// </summary>
        internal CoefficientsMunicipality BuildMunicipalityCoefficients(CantonTaxBase instData, MunicipalityData gdeData)
        {
            // The legal-body parish text is always formatted with the Protestant denomination and
            // no parish name, the same call that ParishCoefficientTextForLegalBodies makes.
            var muniCoeffData = new CoefficientsMunicipality
            {
                MunicipalityName = gdeData.Name,
                Coefficient = MunicipalityCoefficientText(instData.TaxYear, instData.CantonName, gdeData.Name),
                CoefficientLegalBody = MunicipalityCoefficientText(instData.TaxYear, instData.CantonName, gdeData.Name, true),
                CoefficientParishLegalBody = instData.FormatDenominatedLabel(gdeData.Name, EnmDenomination.Protestant, null, true)
            };

            var parList = new List<CoefficientParish>();
            // Every EnmDenomination value is tried in the order Enum.GetValues returns them; a
            // denomination with no church data or no period for the year adds nothing.
            foreach (var val in Enum.GetValues(typeof(EnmDenomination)))
            {
                var parishes = BuildParishCoefficients(instData, gdeData, (EnmDenomination)val);
                if (parishes != null)
                    parList.AddRange(parishes);
            }

            // The parishes end up grouped by denomination and, within each group, follow the entry
            // order of that denomination's period.
            muniCoeffData.CoefficientParishes.AddRange(parList);
            return muniCoeffData;
        }

        private List<CoefficientParish> BuildParishCoefficients(CantonTaxBase instData, MunicipalityData gdeData, EnmDenomination enmDenom)
        {
            // When ChurchFor returns null, no period is searched and the denomination is skipped.
            var denomDataGeneric = gdeData.ChurchFor(enmDenom);
            ReligiousPeriod gdeMunData = null;
            // The period is searched for the canton data's TaxYear, not for any separately passed
            // year.
            if (denomDataGeneric != null)
                gdeMunData = denomDataGeneric.FindPeriod(instData.TaxYear, true);

            if (gdeMunData != null)
                return BuildParishCoefficientList(instData, gdeData.Name, gdeMunData, enmDenom);
            // Null, not an empty list, signals that there is no parish data;
            // BuildMunicipalityCoefficients skips it.
            return null;
        }

        private List<CoefficientParish> BuildParishCoefficientList(CantonTaxBase instData, string municipalityName, ReligiousPeriod kircheData, EnmDenomination denomination)
        {
            // Each entry of the period yields one CoefficientParish, in entry order, formatted for
            // persons with forLegalBodies false.
            var xKirchenList = kircheData.Entries;
            var parList = new List<CoefficientParish>();
            foreach (var kircheDataGeneric in xKirchenList)
            {
                var par = new CoefficientParish
                {
                    ParishName = kircheDataGeneric.Designation,
                    Denomination = denomination,
                    Coefficient = instData.FormatDenominatedLabel(municipalityName, denomination, kircheDataGeneric.Designation, false)
                };
                parList.Add(par);
            }

            return parList;
        }

        /// <summary>
        ///     returns coefficient type gain if applicable
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <param name="nameMunicipality"></param>
        /// <param name="denominationLeading"></param>
        /// <param name="denominationSecond"></param>
        /// <param name="nameParishLeading"></param>
        /// <param name="nameParishSecond"></param>
        /// <returns></returns>
        public TaxCoefficientsIncomeAsset GetTaxCoefficientsIncomeAsset(int year, string shortnameCanton, string nameMunicipality, EnmDenomination? denominationLeading = null, EnmDenomination? denominationSecond = null, string nameParishLeading = "", string nameParishSecond = "")
        {
            // The null-conditional call makes this return null when GetCantonData yields null,
            // whereas members that dereference the result directly do not.
            var instBag = GetCantonData(year, shortnameCanton);
            return instBag?.BuildIncomeAssetCoefficients(nameMunicipality, denominationLeading, denominationSecond, nameParishLeading, nameParishSecond);
        }

        /// <summary>
        ///     returns coefficient type gain if applicable
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <param name="nameMunicipality"></param>
        /// <param name="denomination"></param>
        /// <param name="nameParish"></param>
        /// <returns></returns>
        public TaxCoefficientsRealestateGain GetTaxCoefficientsRealestateGain(int year, string shortnameCanton, string nameMunicipality, EnmDenomination? denomination = null, string nameParish = "")
        {
            // Null handling matches GetTaxCoefficientsIncomeAsset, and the empty-string parish
            // default is passed on unchanged.
            var instBag = GetCantonData(year, shortnameCanton);
            return instBag?.BuildRealestateGainCoefficients(nameMunicipality, denomination, nameParish);
        }

        /// <summary>
        ///     returns coefficient type profit and capital if applicable
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <param name="nameMunicipality"></param>
        /// <param name="legalBodyType"></param>
        /// <returns></returns>
        public TaxCoefficientsProfitCapital GetTaxCoefficientsProfitCapital(int year, string shortnameCanton, string nameMunicipality, EnmLegalBodyType legalBodyType)
        {
            // The remap applies only from 2020 onward: HoldingCompany stays HoldingCompany for
            // 2019 but is looked up as CorporateEntity for 2020. Other legal body types are never
            // changed.
            if (year >= 2020)
                switch (legalBodyType)
                {
                    case EnmLegalBodyType.DomiciliaryCompany:
                    case EnmLegalBodyType.HoldingCompany:
                    case EnmLegalBodyType.ManagementCompany:
                        // in 2020 domiciliary companies has to pay JS (Juristische Steuer), CEs (corporate entities=Kapitalgesellschaft) also
                        // as this is handled on tax filling level the tax are "added up"
                        // traditionally in Providence neither HC (holding companies=Holding- und Domizilgesellschaften) 
                        // nor MC (management companies=Verwaltungsgesellschaften) were handled as CEs =Kapitalgesellschaft 
                        // in fiscal calculation though they were handled as CEs
                        // this is a legacy issue that was decided not to altered by the Cantons
                        legalBodyType = EnmLegalBodyType.CorporateEntity;
                        break;
                }

            // The possibly remapped legal body type, not the caller's value, reaches
            // BuildProfitCapitalCoefficients.
            var instBag = GetCantonData(year, shortnameCanton);
            return instBag?.BuildProfitCapitalCoefficients(nameMunicipality, legalBodyType);
        }

        /// <summary>
        ///     returns year status of canton
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameKanton"></param>
        /// <returns></returns>
        public int CantonActuality(int year, string shortnameKanton) => GetCantonData(year, shortnameKanton).TaxYear;

        /// <summary>
        ///     returns main coefficient for canton
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <param name="forLegalBodies"></param>
        /// <returns></returns>
        public string CantonCoefficientText(int year, string shortnameCanton, bool forLegalBodies = false) => GetCantonData(year, shortnameCanton).FormatDefaultText(forLegalBodies);

        /// <summary>
        ///     returns main coefficient for parish
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <param name="nameMunicipality"></param>
        /// <param name="denomination"></param>
        /// <param name="nameParish"></param>
        /// <param name="forLegalBodies"></param>
        /// <returns></returns>
        public string ParishCoefficientText(int year, string shortnameCanton, string nameMunicipality, EnmDenomination denomination, string nameParish = null, bool forLegalBodies = false) => GetCantonData(year, shortnameCanton).FormatDenominatedLabel(nameMunicipality, denomination, nameParish, forLegalBodies);

        public string ParishCoefficientTextForLegalBodies(int year, string shortnameCanton, string nameMunicipality) => GetCantonData(year, shortnameCanton).FormatDenominatedLabel(nameMunicipality, EnmDenomination.Protestant, null, true);

        /// <summary>
        ///     returns all municipalities
        /// </summary>
        /// <param name="year"></param>
        /// <param name="shortnameCanton"></param>
        /// <returns></returns>
        public string MunicipalityList(int year, string shortnameCanton)
        {
            var instance = GetCantonData(year, shortnameCanton);
            // Joins ListedCodes and MainLocation with the fixed separator ";£" between them; a
            // null on either side is concatenated as an empty string.
            return instance.ListedCodes + ";£" + instance.MainLocation;
        }

        public bool HasSpecialField(int year, string shortnameCanton, EnmSpecialField specialField)
        {
            var instBag = GetCantonData(year, shortnameCanton);
            // Each listed EnmSpecialField maps to exactly one supplement flag of CantonParams for
            // the year.
            switch (specialField)
            {
                case EnmSpecialField.SocialDeductions:
                    return instBag.CantonParams.SupplementSocialDeductions;
                case EnmSpecialField.InvestmentIncome:
                    return instBag.CantonParams.SupplementWealthIncome;
                case EnmSpecialField.PureIncome:
                    return instBag.CantonParams.SupplementPureIncome;
                case EnmSpecialField.NetIncomeDeducted:
                    return instBag.CantonParams.SupplementNetIncome;
                case EnmSpecialField.SecondaryIncome:
                    return instBag.CantonParams.SupplementSecondEarner;
                case EnmSpecialField.TaxRebateGe:
                    return instBag.CantonParams.SupplementDiscountGe;
                case EnmSpecialField.ProportionalCapital:
                    return instBag.CantonParams.SupplementRatioCapital;
                case EnmSpecialField.DividendNextYear:
                    return instBag.CantonParams.SupplementDividendNextYear;
                case EnmSpecialField.RealestateValue:
                    return instBag.CantonParams.SupplementPropertyValue;
                case EnmSpecialField.MovablePropertyIncome:
                    return instBag.CantonParams.SupplementMovableAssetIncome;
                case EnmSpecialField.PrivilegedDividend:
                    return instBag.CantonParams.SupplementPrivilegedDividend;
            }

            // Any EnmSpecialField value without a case above falls through to false.
            return false;
        }

        /// <summary>
        /// A fixed rule that reads no canton data: the result is true only for the NW short name
        /// after 2008, so NW 2008 gives false and NW 2009 gives true.
        /// </summary>
        public bool HasAssetIncomeReducedTaxation(int year, string shortnameCanton) => shortnameCanton == EnmCanton.NW.ToString() && year > 2008;

        /// <summary>
        /// The result comes from the HasCapitalTax flag of the canton data for the year.
        /// </summary>
        public bool UseIncomeAdditionalField(int year, string shortnameCanton) => GetCantonData(year, shortnameCanton).HasCapitalTax;

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so BS is true in any year and BL only before 2008: BL
        /// 2007 gives true, BL 2008 false. No canton data is read.
        /// </summary>
        public bool UseCapitalAdditionalField(int year, string shortnameCanton) => shortnameCanton == EnmCanton.BS.ToString() || shortnameCanton == EnmCanton.BL.ToString() && year < 2008;
        /// <summary>
        /// The result comes from the HasProfitTax flag of the canton data for the year.
        /// </summary>
        public bool UseAssetsAdditionalField(int year, string shortnameCanton) => GetCantonData(year, shortnameCanton).HasProfitTax;
        /// <summary>
        /// The result comes from the HasWealthTax flag of the canton data for the year.
        /// </summary>
        public bool ProvidenceWithPensionRate(int year, string shortnameCanton) => GetCantonData(year, shortnameCanton).HasWealthTax;
        public decimal RepartitionFactor(int year, string shortnameCanton, bool isAgriculture = false)
        {
            var instBag = GetCantonData(year, shortnameCanton);
            // isAgriculture defaults to false, so callers that omit it get the ordinary
            // RepartitionValue.
            return isAgriculture
                ? instBag.CantonParams.RepartitionValueLw  // the canton uses this factor for capital taxation on agriculture enterprises
                : instBag.CantonParams.RepartitionValue;  // the canton uses this factor for capital taxation for the ordinary case
        }
    }
}

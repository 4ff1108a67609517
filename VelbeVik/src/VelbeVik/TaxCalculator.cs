using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using Providence.Calculation.Data;
using Providence.Calculation.Data.BusinessObjects;
using VelbeVik.Exceptions;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Interface.Enum;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;

namespace VelbeVik
{
    /// <summary>
    /// Kernklasse zur Berechnung diverser Steuerparameter
    /// </summary>
    public partial class TaxCalculator
    {

        #region Konstanten

        /// <summary>
        /// Wurzelknoten mit Renten-Abzug-Prozenten
        /// </summary>
        private const string PensionTablesElementName = "Rentenabzugtabellen";

        /// <summary>
        /// Wurzelknoten mit allgemeinen Steuerdaten
        /// </summary>
        private const string TaxDataElementName = "Steuerdaten";

        /// <summary>
        /// Wurzelknoten mit allen PLZ-Gemeinde-Zusammenhängen der Schweiz
        /// </summary>
        private const string ZipDataElementName = "PLZdaten";

        /// <summary>
        /// Name der Wurzelknotens aller TextTemplates
        /// </summary>
        private const string TextTemplatesElementName = "TextTemplates";
        
        /// <summary>
        /// Die Abkürzung des Attribut 'from'
        /// </summary>
        private const string FromYearAttributeName = "von";

        /// <summary>
        /// Die Abkürzung des Attribut 'to'
        /// </summary>
        private const string ToYearAttributeName = "bis";

        /// <summary>
        /// Die Abkürzung des Attributs 'Bezeichnung'
        /// </summary>
        private const string DescriptionAttributeName = "bez";

        /// <summary>
        /// Die Abkürzung für die Kantondaten
        /// </summary>
        private const string CantonElementName = "Kanton";

        /// <summary>
        /// Die Abkürzung des Elements "SteuerParams"
        /// </summary>
        private const string TaxParametersElementName = "SteuerParams";

        /// <summary>
        /// Die Abkürzung des Elements "Abzuege"
        /// </summary>
        private const string DeductionsElementName = "Abzuege";

        /// <summary>
        /// Die Abkürzung des Elements "Beteiligungen"
        /// </summary>
        private const string ParticipationsElementName = "Beteiligungen";

        /// <summary>
        /// Die Abkürzung des Elements "Gemeinden"
        /// </summary>
        private const string MunicipalitiesElementName = "Gemeinden";

        private const string PoliticalElementName = "polit";

        private const string ChurchElementName = "Kirche";

        private const string SwissCountryCode = "CH";

        private const string UrlsElementName = "URLs";

        /// <summary>
        /// Die Abkürzung des Elements Gde ("Gemeinde")
        /// </summary>
        private const string MunicipalityElementName = "Gde";

        /// <summary>
        /// Die Abkürzung für 'Bundesamt fuer Statistik'-Nummer
        /// </summary>
        private const string BfsNumberAttributeName = "bfs";

        /// <summary>
        /// Die Abkürzung für das Element PLZ
        /// </summary>
        private const string ZipElementName = "PLZ";

        /// <summary>
        /// Die Abkürzung für die Postleitzahl
        /// </summary>
        private const string ZipAttributeName = "plz";

        /// <summary>
        /// Die Abkürzung für den Ort
        /// </summary>
        private const string CityElementName = "Ort";

        /// <summary>
        /// Die Abkürzung für das Element 'Listen'
        /// </summary>
        private const string ListsElementName = "Listen";

        /// <summary>
        /// Die Abkürzung für die Postleitzahlenlsite
        /// </summary>
        private const string ZipListElementName = "PLZListe";
 
        /// <summary>
        /// Die Abkürzung für die PLZ-Ortsliste
        /// </summary>
        private const string CityListElementName = "OrtsListe";

        /// <summary>
        /// Die Abkürzung für das Kantonskürzel
        /// </summary>
        private const string CantonCodeAttributeName = "kt";

        /// <summary>
        /// Die Abkürzung für das Attribut "isKanton"
        /// </summary>
        private const string IsCantonAttributeName = "isKanton";

        /// <summary>
        /// Die Abkürzung für das Attribut "hauptort"
        /// </summary>
        private const string MainCityAttributeName = "hauptort";

        /// <summary>
        /// Das Kennzeichen für das männliche Geschlecht
        /// </summary>
        private const string MaleCode = "m";

        /// <summary>
        /// Das Kennzeichen für das weibliche Geschlecht
        /// </summary>
        private const string FemaleCode = "f";

        /// <summary>
        /// Die Abkürzung für das Trennzeichen von Textelementen wie Frequenzen und Jahren
        /// </summary>
        private const string ListSeparator = ";";

        /// <summary>
        /// Das Datenjahr ab welchem eine Vermoegenssteuer erhoben wird
        /// </summary>
        public const int MIN_TAX_YEAR_INDIVIDUALS = 2004;

        /// <summary>
        /// Das Datenjahr ab welchem eine Firmengewinnsteuer erhoben wird
        /// </summary>
        public const int MIN_TAX_YEAR_LEGAL_ENTITIES = 2007;


        /// <summary>
        /// First data year for transfer tax.
        /// </summary>
        public const int MIN_TAX_YEAR_TRANSFER_TAX = 2012;

        /// <summary>
        /// First data year of the extended year list, earlier than all other year lists.
        /// </summary>
        public const int MIN_TAX_YEAR_EXTENDED = 2001;

        /// <summary>
        /// First data year for real estate tax.
        /// </summary>
        public const int MIN_TAX_YEAR_REALESTATE_TAX = 2017;

        /// <summary>
        /// First data year for subsequent ordinary taxation.
        /// </summary>
        public const int MIN_TAX_YEAR_SUBSEQUENT_ORDINARY_TAXATION = 2021;

        /// <summary>
        /// Gross income limit in francs for mandatory ordinary taxation.
        /// </summary>
        public const int GROSS_INCOME_LIMIT_FOR_MANDATORY_ORDINARY_TAXATION = 120000;
        /// <summary>
        /// Anzahl von den Jahren, bis zu welchen zukünftige Steuerjahre beachtet werden
        /// </summary>
        public const int VALID_TAX_YEARS_SINCE_TODAY = 50;

        /// <summary>
        /// Das Abschaffungsjahr des Eigenmietwertes
        /// </summary>
        public const int YEAR_OF_ABOLITION_NOTIONAL_RENTAL_VALUE = 2029;

        #endregion

        #region Fields

        /// <summary>
        /// Cache of canton tax data per canton and year.
        /// </summary>
        private readonly ConcurrentDictionary<KantonKey, CantonTaxBase> cantonDataCache = new ConcurrentDictionary<KantonKey, CantonTaxBase>();

        private readonly ConcurrentDictionary<int, BlockingCollection<ZipCity>> zipCache =
                new ConcurrentDictionary<int, BlockingCollection<ZipCity>>();

        private readonly ConcurrentDictionary<LocationKey, CantonMunicipality> municipalityByFsoKey = 
                new ConcurrentDictionary<LocationKey, CantonMunicipality>();

        private readonly ConcurrentDictionary<IntPair, CantonMunicipality> municipalityByNameKey = 
                new ConcurrentDictionary<IntPair, CantonMunicipality>();

        /// <summary>
        /// Statistical municipality numbers grouped by data year.
        /// </summary>
        private readonly ConcurrentDictionary<int, ConcurrentBag<int>> fsoNumbersByYear = new ConcurrentDictionary<int, ConcurrentBag<int>>();

        private readonly Collection<int> extendedFiscalYears = new Collection<int>();

        private readonly Collection<int> legalBodyFiscalYears = new Collection<int>();

        private readonly Collection<int> individualFiscalYears = new Collection<int>();

        private readonly Collection<int> transferTaxFiscalYears = new Collection<int>();

        private readonly Collection<int> realEstateTaxFiscalYears = new Collection<int>();

        /// <summary>
        /// A fixed set of canton codes kept by this class.
        /// </summary>
        private readonly Collection<string> cantonList = new Collection<string>() { @"BE", @"BS", @"BL", @"JU", @"NE", @"SO", @"VD", @"VS" };

        private readonly TemplateCollection textTemplates;

        private readonly XElement TaxDataRoot;

        private readonly XElement zipDataRoot;

        private readonly Version dataVersion;

        #endregion

        #region Singleton

        /// <summary>
        /// Gibt eine standardmäßig initialisierte Instanz des TaxCalculator zurück
        /// </summary>
        public static TaxCalculator Default => lazyInstance.Value;

        #endregion

        #region Constructors

        /// <summary>
        /// Instantiiert Klasse
        /// </summary>
        private TaxCalculator()
        {
            if (logger.IsDebugEnabled)
            {
                var version = AssemblyHelper.GetFileVersion(GetType().Assembly);
                logger.DebugFormat("Instantiating new TaxCalculator, Version '{0}'", version);
            }

            TaxDataRoot = LoadTaxDataRoot();

            // A missing or unparseable Version attribute only logs a warning. dataVersion then
            // stays null, and GetDataVersion returns null.
            var versionAttribute = TaxDataRoot.Attribute("Version");
            if (versionAttribute != null)
            {
                if (Version.TryParse(versionAttribute.Value, out dataVersion))
                {
                    logger.InfoFormat("Loading tax data with version '{0}'", versionAttribute.Value);
                }
                else
                {
                    logger.WarnFormat("Cannot parse tax data version from value '{0}'", versionAttribute.Value);
                }
            }
            else
            {
                logger.Warn("Cannot find 'Version' attribute in tax data");
            }

            // 'Allgemein' and its three children are required. Any missing one stops construction,
            // so the singleton is never created with partial data.
            var provGeneralTaxCalc = TaxDataRoot.Element("Allgemein");
            if (provGeneralTaxCalc is null)
            {
                throw new Exception("Das Element 'Allgemein' existiert nicht im Element 'Steuerdaten'");
            }

            var provInterestTables = provGeneralTaxCalc.Element(PensionTablesElementName);
            if (provInterestTables is null)
            {
                throw new Exception("Das Element 'Rentenabzugtabellen' existiert nicht im Element 'Steuerdaten/Allgemein'");
            }

            // The pension tables, permit durations and exchange rates are loaded into shared
            // stores here. The lookups further down read them without loading them again.
            PensionDeductionRegistry.LoadYears(provInterestTables);

            var provPermitCAfterXYears = provGeneralTaxCalc.Element("PermitCAfterXYears");
            if (provPermitCAfterXYears is null)
            {
                throw new Exception("Das Element 'PermitCAfterXYears' existiert nicht im Element 'Steuerdaten/Allgemein'");
            }

            EntryStore.Load(provPermitCAfterXYears);

            var provCurrencyRatesEurToChf = provGeneralTaxCalc.Element("CurrencyRatesEurToChf");
            if (provCurrencyRatesEurToChf is null)
            {
                throw new Exception("Das Element 'CurrencyRatesEurToChf' existiert nicht im Element 'Steuerdaten/Allgemein'");
            }
            
            RateRepository.LoadRates(provCurrencyRatesEurToChf);

            // Postal code data and text templates are loaded only after the tax data has passed
            // all checks.
            this.zipDataRoot = LoadZipDataRoot();
            this.textTemplates = LoadTextTemplates();
            DateTime limitDate = DateTime.Today;
            limitDate = limitDate.AddYears(VALID_TAX_YEARS_SINCE_TODAY);
            int limitYear = limitDate.Year;
            // Each year list runs from its minimum year up to, but not including, the year fifty
            // years from today. With today in 2025, the limit is 2075, so individuals get 2004 to
            // 2074. The do/while adds the start year before any check, so a start year at or above
            // the limit would still give one entry.
            int fiscalYear = MIN_TAX_YEAR_INDIVIDUALS;
            do
            {
                this.individualFiscalYears.Add(fiscalYear);
            } while (++fiscalYear < limitYear);
            
            fiscalYear = MIN_TAX_YEAR_LEGAL_ENTITIES;
            do
            {
                this.legalBodyFiscalYears.Add(fiscalYear);
            } while (++fiscalYear < limitYear);

            fiscalYear = MIN_TAX_YEAR_TRANSFER_TAX;
            do
            {
                this.transferTaxFiscalYears.Add(fiscalYear);
            } while (++fiscalYear < limitYear);
            
            fiscalYear = MIN_TAX_YEAR_REALESTATE_TAX;
            do
            {
                this.realEstateTaxFiscalYears.Add(fiscalYear);
            } while (++fiscalYear < limitYear);

            fiscalYear = MIN_TAX_YEAR_EXTENDED;
            do
            {
                this.extendedFiscalYears.Add(fiscalYear);
            } while (++fiscalYear < limitYear);
        }


        private static XElement LoadTaxDataRoot()
        {
            // Each loader requires the root element to exist and to have at least one child
            // element, otherwise it throws.
            XElement provTaxCalc = EncryptedXmlLoader.LoadEncryptedDocument(TaxDataFiles.Instance.TaxDataFile).Element(@"Steuerdaten");
            if ((provTaxCalc == null) || !provTaxCalc.Elements().Any())
            {
                throw new Exception("Das Element 'Steuerdaten' existiert nicht oder enthält keine Elemente");
            }
            return provTaxCalc;
        }

        private static XElement LoadZipDataRoot()
        {
            XElement provTaxCalc = EncryptedXmlLoader.LoadEncryptedDocument(TaxDataFiles.Instance.PostalCodeFile).Element(@"PLZdaten");
            if ((provTaxCalc == null) || !provTaxCalc.Elements().Any())
            {
                throw new Exception("Das Element 'PLZdaten' existiert nicht oder enthält keine Elemente");
            }
            return provTaxCalc;
        }

        private static TemplateCollection LoadTextTemplates()
        {
            XElement provTaxTT = EncryptedXmlLoader.LoadEncryptedDocument(TaxDataFiles.Instance.TextTemplatesFile).Element(@"TextTemplates");
            if ((provTaxTT == null) || !provTaxTT.Elements().Any())
            {
                throw new Exception("Das Element 'TextTemplates' existiert nicht.");
            }
            var texts = new TemplateCollection(provTaxTT);
            return texts;
        }

        public Models.MaintenancePayments.V1.Result.MaintenancePaymentCaseResult CalculateMaintenancePaymentCase(Models.MaintenancePayments.V1.Parameter.MaintenancePaymentCaseParameter parameter)
        {
            return Calculations.MaintenancePaymentCaseCalculation.Instance.Calculate(parameter);
        }

        /// <summary>
        /// Bezug nehmend auf die ermittelten <see cref="PerformanceResults"/> wird 
        /// die <see cref="EngagementResults"/> bestimmt, die im Anschluss wiederum die Grundlage für 
        /// die Generierung von Textbausteinen darstellen
        /// </summary>
        /// <param name="performancesParams">Liste mit zu berücksichtigenden Verpflichtungen</param>
        /// <returns><see cref="EngagementResults"/></returns>
        public EngagementResults CalcualteEngagementResults(ICollection<PerformanceParams> performancesParams)
        {
            var engagementResult = new EngagementResults();
            var result = new List<PerformanceResults>();
            foreach (var item in performancesParams)
            {
                // The totals add up every performance result. The amount without taxes is derived
                // once at the end: total amount minus total taxes.
                var performanceResults = PerformanceCalculator.CalculatePerformance(item);
                result.Add(performanceResults);
                engagementResult.TotalAmount += performanceResults.TotalAmount;
                engagementResult.TotalTaxes += performanceResults.TotalTaxes;
            }
            engagementResult.PerformancesResults = result;
            engagementResult.TotalAmountWithoutTaxes = engagementResult.TotalAmount - engagementResult.TotalTaxes;

            return engagementResult;
        }


        #endregion
        #region öffentliche Methoden
        /// <summary>
        /// Liefert je nach Steuerdomizil und Steuerjahr die Anzahl Jahre, innerhalb welcher ein natürliche Person bei vollständigem Kantonswechsel ohne Unterbruch 
        /// die Bewilligung C ausstellen kann.
        /// </summary>
        /// <param name="taxYear"> Steuerjahr</param>
        /// <param name="domicileCountry"> Land des Steuerdomizils </param>
        /// <returns> Anzahl Jahre </returns>
        public int GetDurationUntilPermitC(int taxYear, SubsequentOrdinaryTaxationCountryOfOriginType domicileCountry)
        {
            var filter = new CountryOfOriginFilter();
            filter.Year = taxYear;
            filter.CountryType = domicileCountry;
            // Single throws when no entry, or more than one entry, matches the year and country
            // type. The permit data must therefore hold exactly one entry per combination.
            return EntryStore.GetEntries().Single(filter.IsCountryOfOrigin).NumberOfYears;
        }

        /// <summary>
        /// Nimmt Bezug auf <see cref="RateRepository"/> und 
        /// liefert je nach Steuerjahr den Umrechnungskurs von Euro zu CHF 
        /// </summary>
        /// <param name="taxYear"> Steuerjahr</param>
        /// <returns> Die Umrechnungskurs von Euro zu CHF</returns>
        public decimal GetCurrencyRateEurToChf(int taxYear)
        {
            var query = new CurrencyRateQuery();
            query.Year = taxYear;
            // Single requires exactly one rate whose validity covers the year. A gap or an overlap
            // in the rate periods throws.
            return RateRepository.GetRates().Single(query.IsWithinValidity).Rate;
        }

        /// <summary>
        /// Anhand von übergebenen geschlechts- und jahrspezifischen Daten, werden diverse für die Kalkulation der Überlebenswahrscheinlichkeit
        /// benötigte Parameter abgefragt und bestimmt.
        /// </summary>
        /// <param name="gender"><see cref="EnmGender"/></param>
        /// <param name="dateOfBirth">Geburtstag</param>
        /// <param name="taxYear">Steuerjahr</param>
        /// <returns>Rutheststatum</returns>
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", Justification = "R1.13.1 Inspection")]
        public DateTime GetBenefitRetirementDate(EnmGender gender, DateTime dateOfBirth, int taxYear)
        {
            bool isMale = gender == EnmGender.Male;

            var year = dateOfBirth.Year;
            var pensionAge = ProvidenceDataProvider.Instance.GetBenefitRetirementAge(isMale, year, taxYear);
            // Counting starts on the first of the birth month, so the day of birth never shifts
            // the result.
            var victimRetirementDate = new DateTime(dateOfBirth.Year, dateOfBirth.Month, 1);
            // One month more than the pension age months is added, and one day is removed at the
            // end. This makes the date the last day of the month in which the pension age is
            // reached. Example: born 17.05.1960 with age 65 years 0 months gives 01.05.1960, then
            // 01.06.1960, then 01.06.2025, then 31.05.2025.
            victimRetirementDate = victimRetirementDate.AddMonths(pensionAge.Month + 1);
            victimRetirementDate = victimRetirementDate.AddYears(pensionAge.Year);
            
            return victimRetirementDate.AddDays(-1);
        }

        /// <summary>
        /// Anhand von übergebenen geschlechts- und jahrspezifischen Daten, werden diverse für die Kalkulation der Überlebenswahrscheinlichkeit
        /// benötigte Parameter abgefragt und bestimmt.
        /// </summary>
        /// <param name="gender"><see cref="EnmGender"/></param>
        /// <param name="taxYear"> Steuerjahr </param>
        /// <param name="dateOfBirth">Geburtstag </param>
        /// <returns> <see cref="MinMaxValue"/> </returns>
        public MinMaxValue GetRangeOfExpirationAge(EnmGender gender, int taxYear, DateTime dateOfBirth)
        {
            // This is the age in whole calendar years at the retirement date, taken from the year
            // numbers only.
            var maxValue = GetBenefitRetirementDate(gender, dateOfBirth, taxYear).Year - dateOfBirth.Year;

            // The lower bound is the age reached in the year after the tax year, so the range
            // never starts at an age already passed.
            var lowerBound = taxYear - dateOfBirth.Year + 1;

            var maxValue2 = maxValue + 5;

            // The minimum is five years below retirement age, raised to the lower bound, and
            // capped at the maximum, so MinValue is never above MaxValue. Example: retirement age
            // 65, born 1960, tax year 2024 gives lowerBound 65, max 70 and min max(60,65)=65.
            var minValue = Math.Min(Math.Max(maxValue - 5, lowerBound), maxValue2);

            var result = new MinMaxValue() { MaxValue = maxValue2, MinValue = minValue };

            return result;
        }

        /// <summary>
        /// Bestimmt und liefert den höchst zulässigen Betrag aus Schuldzinsüberhang,
        /// welcher vom Vermögen abgezogen werden kann.
        /// </summary>
        /// <param name="taxYear">Steuerjahr</param>
        /// <returns>Abzugsbetrag</returns>
        public decimal GetMaximumNetDebtInterestDeduction(int taxYear)
        {
            // The value is fixed and does not depend on taxYear.
            return 50000;
        }

        public string GetVersionInfo()
        {
            // The version comes from the file version of the executing assembly. Only major, minor
            // and build are used, giving a three-part string.
            System.Diagnostics.FileVersionInfo fileVersionInfo =
                    System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            Version version = new Version(fileVersionInfo.ProductMajorPart, fileVersionInfo.ProductMinorPart,
                fileVersionInfo.ProductBuildPart);

            return version.ToString();
        }

        public Version GetDataVersion()
        {
            return dataVersion;
        }

        public string GetUsedDataPath()
        {
            return TaxDataFiles.Instance.XrcDirectory;
        }

        public TaxDataLocationType GetUsedTaxDataLocation()
        {
            return TaxDataFiles.Instance.LocationType;
        }

        /// <summary>
        /// The year lists return the field itself and not a copy.
        /// </summary>
        public ICollection<int> FiscalYearsIndividuals() => this.individualFiscalYears;

        public ICollection<int> FiscalYearsLegalBodies() => this.legalBodyFiscalYears;

        public ICollection<int> FiscalYearsTransferTax() => transferTaxFiscalYears;

        public ICollection<int> FiscalYearsRealEstateTax() => this.realEstateTaxFiscalYears;

        public ICollection<int> FiscalYearsExtended() => this.extendedFiscalYears;

        public decimal GetFixValue(FixValueType fixValueType, int year)
        {
            return OasiFixValueProvider.GetFixValue(fixValueType, year);
        }

        /// <summary>
        /// Bestimmt die Nachfolgegemeinde, die in einem Datenjahr eine Zielgemeinde ersetzt.
        /// </summary>
        /// <param name="sourceYear">Datenjahr, ausgehend wovon die Suche beginnt</param>
        /// <param name="sourceCanton">Kürzel des Kantons</param>
        /// <param name="sourceMunicipality">Name der Gemeinde</param>
        /// <param name="targetYear">Datenjahr, an welchem das Resultat ausgerichtet ist.</param>
        /// <returns>Nachfolgegemeinde</returns>
        public string TargetMunicipality(int sourceYear, string sourceCanton, string sourceMunicipality, int targetYear)
        {
            // Canton data for the target year is loaded before the year checks, so an unknown
            // target year can fail there first. It also supplies the main location that replaces
            // an empty municipality name.
            var replaceableDict = GetCantonData(targetYear, sourceCanton);

            if (string.IsNullOrEmpty(sourceMunicipality))
            {
                sourceMunicipality = replaceableDict.MainLocation;
            }
            // Years outside 2000 to 3000 are rejected for both source and target. The message and
            // exception always name the target year.
            if (sourceYear < 2000 || sourceYear > 3000)
            {
                logger.ErrorFormat(
                        "No tax parameters available for canton '{0}' in year '{1}'", sourceCanton, targetYear);
                throw new NoDataForCantonInYearException(sourceCanton, targetYear);
            }
            if (targetYear < 2000 || targetYear > 3000)
            {
                logger.ErrorFormat(
                        "No tax parameters available for canton '{0}' in year '{1}'", sourceCanton, targetYear);
                throw new NoDataForCantonInYearException(sourceCanton, targetYear);
            }

            // The source municipality must exist in the source year, otherwise no mapping starting
            // point exists.
            if (!this.MunicipalityExists(sourceYear, sourceCanton, sourceMunicipality)) 
            {
                logger.ErrorFormat(
                            "Invalid gemeinde '{0}' for canton '{1}' in year '{2}'", sourceMunicipality, sourceCanton, sourceYear);
                throw new InvalidMunicipalityException(sourceMunicipality, sourceCanton);
            }

            // Equal years take the forward path, whose loop does not run, so the name is returned
            // unchanged.
            return sourceYear > targetYear 
                ? this.ResolveMunicipalityBackwards(sourceYear, sourceCanton, sourceMunicipality, targetYear) 
                : this.ResolveMunicipalityForward(sourceYear, sourceCanton, sourceMunicipality, targetYear);
        }

        private string ResolveMunicipalityBackwards(int sourceYear, string sourceCanton, string sourceMunicipality, int targetYear)
        {
            var codeFilter = new CodeFilter();
            // The statistical number is carried from year to year. A merged or renamed
            // municipality can then be found by number in an earlier year where its name does not
            // exist.
            codeFilter.Code = this.FsoNumber(sourceYear, sourceCanton, sourceMunicipality);
            var municipality = sourceMunicipality;
            for (int year = sourceYear - 1; year >= targetYear; --year)
            {
                if (!this.MunicipalityExists(year, sourceCanton, municipality))
                {
                    var parameters = this.GetCantonData(year, sourceCanton);
                    var municipalitiesOfYear = parameters.CantonData.Values;
                    // When no municipality of that year has the number, the canton's main location
                    // is used as the fallback.
                    var gdeElt = municipalitiesOfYear.FirstOrDefault(codeFilter.HasCode);
                    municipality = gdeElt == null
                        ? parameters.MainLocation
                        : gdeElt.Name;
                }
                // The number is refreshed after each year, because the municipality found may
                // carry a different number than the one before.
                codeFilter.Code = this.FsoNumber(year, sourceCanton, municipality);
            }
            return municipality;
        }

        private string ResolveMunicipalityForward(int sourceYear, string sourceCanton, string sourceMunicipality, int targetYear)
        {
            CantonTaxBase fsoData = null;
            int fsoNumber = 0;
            string municipality = sourceMunicipality;
            for (int year = sourceYear + 1; year <= targetYear; ++year)
            {
                if (!this.MunicipalityExists(year, sourceCanton, municipality))
                {
                    // The successor number is read from the previous year, the last year in which
                    // the name still existed.
                    fsoData = this.GetCantonData(year - 1, sourceCanton);
                    fsoNumber = fsoData.CantonData.FindByName(municipality).NewStatisticalId;
                    // A successor number of 0 means none is recorded, and the canton's main
                    // location is used instead.
                    if (fsoNumber == 0)
                    {
                        municipality = fsoData.MainLocation;
                    }
                    else
                    {
                        var municipalityOfYear = this.GetCantonMunicipalityFromFsoNumber(year, fsoNumber);
                        // The lookup can give null. The name then becomes null and stays null for
                        // the rest of the loop.
                        municipality = municipalityOfYear?.Municipality;
                    }
                }
            }
            return municipality;
        }

        /// <summary>
        /// Liefert je nach Kanton und Steuerjahr, ob eine nach § 14 Abs. 5 StHG und § 34 Satz 3 DBG qualifizierende Beteiligung zur Anwendung kommt oder nicht.
        /// </summary>
        /// <param name="year"> Steuerjahr </param>
        /// <param name="shortnameCanton"> Der offizielle Kantonskurzname </param>
        /// <returns> Qualfizierende Beteiligung</returns>
        public bool QualParticipationReductionIncome(int year, string shortnameCanton)
        {
            return this.GetCantonData(year, shortnameCanton).HasReducedRate;
        }

        /// <summary>
        /// Liefert je nach Kanton und Steuerjahr den obgenannten Mindestbetrag in Franken.
        /// </summary>
        /// <param name="year"> Steuerjahr </param>
        /// <param name="shortnameCanton"> Der offizielle Kantonskurzname </param>
        /// <param name="isBusiness">
        /// Ausschlaggebend, ob ein unselbständig oder selbständig tätiger Steuerpflichtiger betroffen ist.
        /// false, unselbständig erwerbstätige Steuerpflichtigen
        /// true, selbständig tätiger Steuerpflichtigen
        /// </param>
        /// <returns> Der steuerbare Anteil beim Einkommen</returns>
        public decimal QualParticipationTaxationIncome(int year, string shortnameCanton, bool isBusiness)
        {
            return this.GetCantonData(year, shortnameCanton).CalculateBaseDeduction(isBusiness);
        }

        /// <summary>
        /// Liefert je nach Kanton und Steuerjahr, ob der steuerpflichtige muss nach § 29 Satz 1 Ziif 20 DBG angemessen berücksichtigt werden.
        /// </summary>
        /// <param name="year"> Steuerjahr </param>
        /// <param name="shortnameCanton"> Der offizielle Kantonskurzname </param>
        /// <param name="isBusiness">
        /// Ausschlaggebend, ob ein unselbständig oder selbständig tätiger Steuerpflichtiger betroffen ist.
        /// false, unselbständig erwerbstätige Steuerpflichtigen
        /// true, selbständig tätiger Steuerpflichtigen
        /// </param>
        /// <returns> Der steuerbare Anteil beim Vermögen</returns>
        public decimal QualParticipationTaxationAssets(int year, string shortnameCanton, bool isBusiness)
        {
            return this.GetCantonData(year, shortnameCanton).CalculateExtendedDeduction(isBusiness);
        }

        /// <summary>
        /// Liefert je nach Kanton und Steuerjahr, ob das Betrag  nach  Art.  33a Abs.1 und 2 StHG vom Roheinkommen abzuziehen ist.
        /// </summary>
        /// <param name="year"> Steuerjahr </param>
        /// <param name="shortnameCanton"> Der offizielle Kantonskurzname </param>
        /// <returns> Die qualifizierende Beteiligung am Eigenkapital der Unternehmung</returns>
        public bool QualParticipationReductionAssets(int year, string shortnameCanton)
        {
            return this.GetCantonData(year, shortnameCanton).HasReducedCapitalRate;
        }

        /// <summary>
        /// Diverse Berechnungen um ein qualifizierende Beteiligung am Eigenkapital der Unternehmung festzustellen.
        /// </summary>
        /// <param name="participation"></param>
        /// <returns>Ergebnis von ein qualifizierende Beteiligung am Eigenkapital der Unternehmung</returns>
        public ParticipationAssetResult GetParticipationAsset(ParticipationParams participation)
        {
            return this.GetCantonData(participation.TaxYear, participation.Canton).CalculateParticipationAsset(participation);

        }

        /// <summary>
        /// Liefert je nach Kanton und Steuerjahr unter Beachtung von qualifizierender Beteiligung den genauen prozentualen Steueranteil.
        /// </summary>
        /// <param name="year"> Steuerjahr </param>
        /// <param name="shortnameCanton"> Der offizielle Kantonskurzname </param>
        /// <param name="isWealthTax">
        /// True, wenn die Vermögenssteuer relevant ist. 
        /// Wenn False oder nicht angegeben, ist die Einkommenssteuer relevant.
        /// </param>
        /// <param name="participationShare">
        /// Die prozentuale Beteiligung am Unternehmen.
        /// Wird verwendet, sofern der Wert nicht 0 ist.
        /// Verwendung bei entweder <paramref name="participationShare"/> oder <paramref name="participationAmount"/>.
        /// </param>
        /// <param name="participationAmount">
        /// Der relevante Börsenwert.
        /// Wird verwendet, falls <paramref name="participationShare"/> ist 0.
        /// Verwendung bei entweder <paramref name="participationShare"/> oder <paramref name="participationAmount"/>.
        /// </param>
        /// <param name="isBusiness">
        /// Ausschlaggebend, ob ein unselbständig oder selbständig tätiger Steuerpflichtiger betroffen ist.
        /// false, unselbständig erwerbstätige Steuerpflichtigen
        /// true, selbständig tätiger Steuerpflichtigen
        /// </param>
        /// <returns> unter Beachtung von qualifizierender Beteiligung den genauen prozentualen Steueranteil </returns>
        public decimal QualParticipationTaxPart(int year, string shortnameCanton, bool isWealthTax = false, decimal participationShare = -1, decimal participationAmount = -1, bool isBusiness = false)
        {
            decimal taxableValueShare = 1.0m;
            var taxRate = this.GetCantonData(year, shortnameCanton);
            // Cantons with a lower limit under 1% are treated as having no qualifying
            // participation rule, and the whole value, 1.0, stays taxable.
            if (taxRate.LowerRateLimit < 0.01m)
            {
                return taxableValueShare;
            }
            // participationShare defaults to -1, so it is always below the limit unless given. The
            // amount check then decides whether to return early.
            if (participationShare < taxRate.LowerRateLimit)
            {
                // Full taxation, 1.0, is returned when the share is below the limit and either the
                // canton has no amount limit or a given amount stays under it. An amount of -1
                // means "not given" and never returns early here, so the reduction below is
                // applied.
                if (taxRate.UpperRateLimit <= 0 || (participationAmount < taxRate.UpperRateLimit)
                    && (participationAmount != -1.0m))
                {
                    return taxableValueShare;
                }
            }
            // The wealth and income branches use separate flags and deductions. If the matching
            // flag is off, the share stays at 1.0.
            if (isWealthTax)
            {
                if (taxRate.HasReducedCapitalRate)
                {
                    taxableValueShare = taxRate.CalculateExtendedDeduction(isBusiness);
                }
            }
            else
            {
                if (taxRate.HasReducedRate)
                {
                    taxableValueShare = taxRate.CalculateBaseDeduction(isBusiness);
                }
            }
            return taxableValueShare;
        }

        /// <summary>
        /// Nimmt Bezug auf <see cref="QualParticipationTaxPart"/> und
        /// wird lediglich beurteilt, ob rezidierend auf qualifizierende Beteiligung die Steuersatzermäßigung zur Anwendung kommt.
        /// </summary>
        /// <param name="year"> Steuerjahr </param>
        /// <param name="shortnameCanton"> Der offizielle Kantonskurzname </param>
        /// <param name="isWealthTax">
        /// True, wenn die Vermögenssteuer relevant ist. 
        /// Wenn False oder nicht angegeben, ist die Einkommenssteuer relevant.
        /// </param>
        /// <param name="participationShare">
        /// Die prozentuale Beteiligung am Unternehmen.
        /// Wird verwendet, sofern der Wert nicht 0 ist.
        /// Verwendung bei entweder <paramref name="participationShare"/> oder <paramref name="participationAmount"/>.
        /// </param>
        /// <param name="participationAmount">
        /// Der relevante Börsenwert.
        /// Wird verwendet, falls <paramref name="participationShare"/> ist 0.
        /// Verwendung bei entweder <paramref name="participationShare"/> oder <paramref name="participationAmount"/>.
        /// </param>
        /// <param name="isBusiness">
        /// Ausschlaggebend, ob ein unselbständig oder selbständig tätiger Steuerpflichtiger betroffen ist.
        /// false, unselbständig erwerbstätige Steuerpflichtigen
        /// true, selbständig tätiger Steuerpflichtigen
        /// </param>
        /// <returns>
        /// je nach später Fallgestaltung -> true or false
        /// </returns>
        public bool QualParticipationRateReduction(int year, string shortnameCanton, bool isWealthTax = false, decimal participationShare = -1, decimal participationAmount = -1, bool isBusiness = false)
        {
            var taxRate = this.GetCantonData(year, shortnameCanton);
            // The early exits match QualParticipationTaxPart, so both methods agree on when a
            // participation qualifies.
            if (taxRate.LowerRateLimit < 0.01m)
            {
                return false;
            }
            if (participationShare < taxRate.LowerRateLimit)
            {
                if (taxRate.UpperRateLimit <= 0 || (participationAmount < taxRate.UpperRateLimit)
                    && (participationAmount != -1))
                {
                    return false;
                }
            }
            if (isWealthTax)
            {
                // For wealth tax, a rate reduction applies only when the reduced capital rate is
                // off and the deduction still leaves less than the full value taxable.
                return !taxRate.HasReducedCapitalRate && taxRate.CalculateExtendedDeduction(isBusiness) < 1.0m;
            }
            return !taxRate.HasReducedRate;
        }

        /// <summary>
        /// Liefert je nach Kanton und Steuerjahr eine qualfizierende Beteiligung am Grund- oder Stammkapital der Kapitalgesellschaft in Prozent
        /// oder den Wert dieser Beteiligung am Verkehrswert in CHF.
        /// </summary>
        /// <param name="year"> Steuerjahr </param>
        /// <param name="shortnameCanton"> Der offizielle Kantonskurzname </param>
        public string QualParticipationCondition(int year, string shortnameCanton)
        {
            var taxRate = this.GetCantonData(year, shortnameCanton);
            if (taxRate.LowerRateLimit < 0.01m)
            {
                // An empty string signals that no qualifying condition exists for this canton and
                // year.
                return "";
            }
            // The percentage and the number format follow the current culture. Example: lower
            // limit 0.1 and upper limit 2000000 give "10.00% / 2 Mio." with a dot as decimal
            // separator.
            var condition = taxRate.LowerRateLimit.ToString("#0.00%", CultureInfo.CurrentCulture);
            if (taxRate.UpperRateLimit > 0)
            {
                condition += @" / " + (taxRate.UpperRateLimit / 1000000).ToString() + @" Mio.";
            }
            return condition;
        }

        public decimal RealEstateGainTaxable(int year, string shortnameCanton, DateTime acquisitionDate, DateTime salesDate, decimal netGain, bool withoutSurcharge = false, bool isSecondGainYearCanton = false)
        {
            var taxRateParam = this.GetCantonData(year, shortnameCanton);
            // The holding period is computed from the sales date back to the acquisition date.
            // Only its years and months are passed on.
            var holdingPeriod = this.CalculateRealEstateHoldingPeriod(salesDate, acquisitionDate);

            return taxRateParam.CalculateFlaggedAmount(
                netGain, holdingPeriod.Years, holdingPeriod.Months, withoutSurcharge, false, isSecondGainYearCanton);
        }

        #endregion
    }
}

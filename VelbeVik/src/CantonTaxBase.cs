/*
 * Shared base for the per-canton tax calculators. The constructor takes one canton's XML element
 * and a tax year, picks the parameter, deduction and optional rule blocks whose year range covers
 * that year, and builds municipality, scale and text-selector data from them. CreateForCanton maps
 * an upper-cased canton code to a concrete subclass, returning null for blank, unknown or absent
 * codes. Subclasses supply the tariff and legal-body base amounts through the abstract methods,
 * and the virtual methods here multiply those amounts by canton, municipal or church rates looked
 * up in the parsed data. The deduction, real-estate, pension-capital and label-formatting helpers
 * all read the CantonParams and DeductionData objects chosen during construction.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

using LorroTia.EvriVia.Logging;
using Providence.Calculation.Data;
using VelbeVik;
using VelbeVik.Exceptions;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Interface.Enum;
using VelbeVik.Models;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;
using VelbeVik.TextLookup;

using Resources = VelbeVik.Properties.Resources;

internal abstract class CantonTaxBase : ITaxCalculator
{
    /// <summary>
    /// Suffix that FormatDefaultText, FormatDenominatedLabel, FormatText and FormatCoefficientLabel
    /// append when the shown rate comes from a period that ended before the year being formatted.
    /// </summary>
    protected const string WildcardMark = "*";

    /// <summary>
    /// Suffix for provisional rates. FormatDefaultText checks it last, so an outdated rate that is
    /// also provisional shows one asterisk there. The municipality and church labels check it
    /// first, so there a provisional rate shows two asterisks even if outdated.
    /// </summary>
    protected const string DoubleWildcardMark = "**";

    /// <summary>
    /// One logger for all calculators. Errors are logged here before the InvalidTaxDataException,
    /// InvalidMunicipalityException and ArgumentException throws below, so the failing canton, year
    /// or input appears in the log.
    /// </summary>
    private static readonly ILogger Log = LogManager.GetLogger(typeof(CantonTaxBase));

    /// <summary>
    /// Calculator module handed in by the factory. CalculatePensionCapitalSource uses it through
    /// the TaxCalculator property to fetch the federal calculator for the same year and subtract
    /// its result.
    /// </summary>
    private readonly VelbeVik.TaxCalculator _provider;

    /// <summary>
    /// Complete XML element of the canton. The constructor reads every year-bound block from its
    /// children, and the hauptort and isKanton attributes from the element itself.
    /// </summary>
    private readonly XElement _cantonTaxParams;

    /// <summary>
    /// Maps each attribute name of the first URLs child element to its value. It stays empty when
    /// no such element exists, and GetUrl returns an empty string for any name that is not present.
    /// </summary>
    private readonly Dictionary<string, string> urlMap;

    private readonly string _name;

    private readonly int _year;

    private readonly MunicipalityCollection _municipalities;

    private readonly TaxParameters _parameters;

    private readonly Deduction _ownDeductions;

    private readonly bool isFlatRate;

    private readonly ScaleData _scales;

    /// <summary>
    /// Stored as passed to the constructor and returned by IsLegalBody. When true, missing
    /// SteuerParams or Abzuege blocks fall back to an edge year, and the flag is passed to the
    /// church-period and pension-scale lookups.
    /// </summary>
    private readonly bool usesExtendedDateRange;

    /// <summary>
    /// Participation rules from the first Beteiligungen block covering TaxYear, or null when none
    /// covers it. Unlike the parameter and deduction blocks there is no edge-year fallback, and
    /// every reader here checks for null first.
    /// </summary>
    private readonly PeriodAssessmentRules _stakes;

    private readonly bool isKanton;

    private readonly string hauptort;

    private readonly int cantonOrderNumber;

    private readonly bool hasSpecialRule;

    private readonly bool hasReducedRate;

    private readonly bool hasReducedCapitalRate;

    /// <summary>
    /// Amount threshold for CalculateParticipationAsset: MinimumAmount of the participation rules
    /// when they are privileged, otherwise -1. Any value not above zero switches the amount test
    /// off there.
    /// </summary>
    private readonly decimal upperRateLimit;

    /// <summary>
    /// Share threshold for CalculateParticipationAsset: MinimumShare when the rules are privileged,
    /// otherwise 0, which lets every non-negative participation share qualify.
    /// </summary>
    private readonly decimal lowerRateLimit;

    /// <summary>
    /// Names of all municipalities of the year, joined with semicolons (for example "A;B;C" for
    /// three municipalities). It is computed once, after the municipality collection is built.
    /// </summary>
    private readonly string listedCodes;

    private readonly bool isPartialTaxation;

    private readonly bool hasCapitalTax;

    private readonly bool hasProfitTax;

    private readonly bool hasWealthTax;

    private readonly bool hasSocialTax;

    private readonly int roundingDigits;

    private readonly decimal baseRate;

    private readonly decimal minimumAmount;

    private readonly decimal maximumAmount;

    private readonly List<TextSelector> textSelectorList;

    /// <summary>
    /// Null when the NonRelevantCountriesForSubsequentOrdinaryTaxation element is absent. When that
    /// element is present, this is built from the NeighbouringCountry entries whose YearFrom to
    /// YearTo covers TaxYear, and that list can be empty.
    /// </summary>
    private readonly NeighbouringCountryList subsequentNeighbours;

    /// <summary>
    /// Null when no SpecialMeasures entry under TaxReformOasiFinancing covers TaxYear. The
    /// patent-box getters read its Engine directly.
    /// </summary>
    private readonly PatentboxHost patentBoxData;

    /// <summary>
    /// Null when no AssetsLimit entry covers TaxYear. Otherwise the first matching entry in
    /// document order is used.
    /// </summary>
    private readonly VelbeVik.AssetsLimit assetsLimit;

    /// <summary>
    /// Null when the income-limit wrapper or a covering IncomeLimit entry is missing;
    /// GetSubsequentOrdinaryAmount then reports zero.
    /// </summary>
    private readonly YearRangeAmount incomeLimit;

    /// <summary>
    /// Per-canton tariff for income with supplements. CalculateTariffWithFlag calls it with null
    /// parameters and rateOnly true to obtain a rate. CalculateAdditionalIncomeA, B and Full pass
    /// rateOnly false and multiply the amount by a canton, municipal or church rate.
    /// </summary>
    public abstract decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams myParams, EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, int person, int zuschlaege, bool rateOnly);

    /// <summary>
    /// Base profit tax of a legal body. CalculateLegalBodyTaxA, C and E multiply it by the church,
    /// canton and municipal profit rate respectively, each passing provisional false.
    /// </summary>
    public abstract decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams myParams, EnmLegalBodyType enmLegalBodyType, decimal profit, decimal capital, decimal amount1, decimal amount2, decimal amount3, decimal amount4, bool provisional);

    /// <summary>
    /// Scaled base amount that CalculatePeriodAmount, CalculateScaledAmount and
    /// CalculateFullDenominatedAmount multiply by a rate; all three pass provisional false.
    /// </summary>
    public abstract decimal CalculateScaledAmountWithFlag(decimal grundsteuer, int councilLawYear, int stichtag = 0, bool calc = false, int steuerPflichtent = 0, decimal tempFactorNR = 1m, decimal tempFaktorNatJur = 1m, bool provisional = false);

    /// <summary>
    /// Base capital tax of a legal body. CalculateLegalBodyTaxB, D and F multiply it by the church,
    /// canton and municipal capital rate respectively.
    /// </summary>
    public abstract decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams myParams, EnmLegalBodyType enmLegalBodyType, decimal profit, decimal capital, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m, decimal amount5 = 0m, int steuerPflichtdauer = -1, bool provisional = false);

    /// <summary>
    /// Tariff used by CalculateIncomeTariffC, CalculateIncomeTariffD and
    /// CalculateIncomeTariffWithDenominationsByOption. They multiply it by the canton rate, the
    /// municipal rate and the averaged church rate respectively.
    /// </summary>
    public abstract decimal CalculateTariffWithOption(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, int person, bool rateOnly = false);

    /// <summary>
    /// Tariff selected by a code string. CalculateTariffWithFlag calls it with an empty code and
    /// rateOnly true when LiquidityPension is set; the text and denomination variants call it with
    /// rateOnly false.
    /// </summary>
    public abstract decimal CalculateTariffByCode(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string code, bool rateOnly = false);

    public abstract decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string municipalityName, decimal amount, EnmDegreeOfRelationship degreeOfRelationship, decimal additionalAmount = 0m);

    protected VelbeVik.TaxCalculator TaxCalculator
    {
        get
        {
            return _provider;
        }
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CantonTaxBase"/> class.
    /// </summary>
    /// <param name="cantonName">
    /// Name of the canton.
    /// </param>
    /// <param name="cantonYear">
    /// The year.
    /// </param>
    /// <param name="cantonParametrisation">
    /// The canton parametrisation.
    /// </param>
    /// <param name="usesExtendedDateRange">whether to use extended date range of canton tax parameters</param>
    /// <param name="cTaxCalcScriptModule">The tax calculator module.</param>
    protected CantonTaxBase(string cantonName, int cantonYear, XElement cantonParametrisation, bool usesExtendedDateRange, VelbeVik.TaxCalculator cTaxCalcScriptModule)
    {
        // These fields are assigned first because the selection filters below read TaxYear and the
        // fallback branches read IsLegalBody, which returns usesExtendedDateRange.
        this._provider = cTaxCalcScriptModule;
        this._name = cantonName;
        this._year = cantonYear;
        this.usesExtendedDateRange = usesExtendedDateRange;
        this._cantonTaxParams = cantonParametrisation;
        // The string cast yields null when the hauptort attribute is missing. The bool cast on the
        // next line throws for a missing isKanton attribute, so that attribute is required.
        this.hauptort = (string)this._cantonTaxParams.Attribute("hauptort");
        this.isKanton = (bool)this._cantonTaxParams.Attribute("isKanton");

        // params
        var xeCantonTaxParams = this._cantonTaxParams.Elements("SteuerParams")
                .Where(xp => (int)xp.Attribute("von") <= this.TaxYear && ((int)xp.Attribute("bis") >= this.TaxYear))
                .ToList();

        // Edge-year fallback, used only when IsLegalBody is true. A year before the earliest von
        // takes the block covering that earliest year; any other uncovered year takes the block
        // covering the latest bis. With blocks 2010–2012 and 2015–2020, year 2008 uses the first
        // block, while 2013 and 2024 both use the second. Min and Max throw
        // InvalidOperationException when the element has no SteuerParams at all.
        if (xeCantonTaxParams.Count == 0 && this.IsLegalBody)
        {
            var minYear = this._cantonTaxParams.Elements("SteuerParams").Min(xp => (int)xp.Attribute("von"));
            var maxYear = this._cantonTaxParams.Elements("SteuerParams").Max(xp => (int)xp.Attribute("bis"));
            var paramsYear = cantonYear < minYear ? minYear : maxYear;

            xeCantonTaxParams = this._cantonTaxParams.Elements("SteuerParams")
                .Where(xp => (int)xp.Attribute("von") <= paramsYear && ((int)xp.Attribute("bis") >= paramsYear))
                .ToList();
        }

        // Reached when neither the direct nor the fallback selection found a block. For a
        // calculator whose IsLegalBody is false, that means any year outside every von–bis range.
        if (xeCantonTaxParams.Count == 0)
        {
            Log.ErrorFormat("No tax parameters exist for canton '{0}' in year '{1}'", cantonName, cantonYear);
            throw new InvalidTaxDataException(
                string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoTaxParamsCantonYear, cantonName, cantonYear));
        }

        // Exactly one block must cover the year. Overlapping ranges make construction fail here
        // rather than picking one of them.
        if (xeCantonTaxParams.Count > 1)
        {
            Log.ErrorFormat(
                "Multiple tax parameters ('{0}') exists for canton '{1}' in year '{2}'",
                xeCantonTaxParams.Count,
                cantonName,
                cantonYear);
            throw new InvalidTaxDataException(
                string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataMultipleTaxParamsCantonYear, xeCantonTaxParams.Count, cantonName, cantonYear));
        }

        this._parameters = new TaxParameters(xeCantonTaxParams[0]);

        // urls
        var xeCantonUrls = this._cantonTaxParams.Elements("URLs").FirstOrDefault();
        // Only the first URLs element is read. Within it, every attribute becomes one map entry
        // keyed by its local name.
        this.urlMap = new Dictionary<string, string>();
        if (xeCantonUrls != null)
        {
            foreach (var xUrl in xeCantonUrls.Attributes())
            {
                this.urlMap[xUrl.Name.LocalName] = (string)xUrl;
            }
        }

        // Deductions
        var xeCantonOwnDeductions =
            this._cantonTaxParams.Elements("Abzuege").FirstOrDefault(
                xp => (int)xp.Attribute("von") <= this.TaxYear && ((int)xp.Attribute("bis") >= this.TaxYear));
        // Same edge-year fallback as for SteuerParams, but FirstOrDefault takes the first covering
        // block in document order, so overlapping Abzuege ranges do not fail construction.
        if (xeCantonOwnDeductions == null && this.IsLegalBody)
        {
            var minYear = this._cantonTaxParams.Elements("Abzuege").Min(xp => (int)xp.Attribute("von"));
            var maxYear = this._cantonTaxParams.Elements("Abzuege").Max(xp => (int)xp.Attribute("bis"));
            var deductionsYear = cantonYear < minYear ? minYear : maxYear;

            xeCantonOwnDeductions = this._cantonTaxParams.Elements("Abzuege")
                .FirstOrDefault(xp => (int)xp.Attribute("von") <= deductionsYear && ((int)xp.Attribute("bis") >= deductionsYear));
        }

        if (xeCantonOwnDeductions == null)
        {
            Log.ErrorFormat("No deductions are defined for canton '{0}' in year '{1}'", cantonName, cantonYear);
            throw new InvalidTaxDataException(
                string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextInvalidDataNoDeductionsYearCanton, cantonName, cantonYear));
        }

        this._ownDeductions = new Deduction(xeCantonOwnDeductions);

        // StakeData
        var xeCantonStakes =
            this._cantonTaxParams.Elements("Beteiligungen").FirstOrDefault(
                xp => xp != null && (int)xp.Attribute("von") <= this.TaxYear && ((int)xp.Attribute("bis") >= this.TaxYear));

        if (xeCantonStakes != null)
        {
            this._stakes = new PeriodAssessmentRules(xeCantonStakes);
        }

        //Subsequent Ordinary Taxation / NonRelevantCountriesForSubsequentOrdinaryTaxation
        var neighbouringCountryWrapper = this._cantonTaxParams.Element("NonRelevantCountriesForSubsequentOrdinaryTaxation");
        var neighbouringCountryElements = neighbouringCountryWrapper == null ? null : neighbouringCountryWrapper.Elements("NeighbouringCountry");
        var neighbouringCountries = neighbouringCountryElements == null
            ? null
            : neighbouringCountryElements
                .Where(xp => xp != null && (int)xp.Attribute("YearFrom") <= this.TaxYear && ((int)xp.Attribute("YearTo") >= this.TaxYear)).ToList();

        if (neighbouringCountries != null)
        {
            this.subsequentNeighbours = new NeighbouringCountryList(neighbouringCountries);
        }

        //Tax reform and AHV/IV financing / SpecialMeasures
        var taxReformElement = this._cantonTaxParams
            .Element("TaxReformOasiFinancing");
        var specialMeasures = taxReformElement == null
            ? null
            : taxReformElement.Elements("SpecialMeasures");
        // SingleOrDefault throws InvalidOperationException when more than one SpecialMeasures
        // entry covers TaxYear, so overlapping ranges make construction fail; no covering entry
        // gives null.
        var oasiParams = specialMeasures == null
            ? null
            : specialMeasures
                .Where(xp =>
                    xp != null
                    && (int)xp.Attribute("YearFrom") <= this.TaxYear
                    && ((int)xp.Attribute("YearTo") >= this.TaxYear))
                .SingleOrDefault();

        if (oasiParams != null)
        {
            this.patentBoxData = new PatentboxHost(oasiParams);
        }

        //Assets limits for subsequent ordinary tax
        var assetLimits =
            this._cantonTaxParams
            .Element("AssetsLimitsObligatorySubsequentOrdinaryTaxation")
            .Elements("AssetsLimit")
            .FirstOrDefault(xp =>
                xp != null
                && (int)xp.Attribute("YearFrom") <= this.TaxYear
                && ((int)xp.Attribute("YearTo") >= this.TaxYear));

        // Construction only gets here if the canton element contains
        // AssetsLimitsObligatorySubsequentOrdinaryTaxation. Unlike the income-limit wrapper, that
        // wrapper is read above without a null check.
        if (assetLimits != null)
        {
            this.assetsLimit = new VelbeVik.AssetsLimit(assetLimits);
        }

        //Income limits for subsequent ordinary tax
        var incomeLimitWrapper = this._cantonTaxParams.Element("IncomeLimitsObligatorySubsequentOrdinaryTaxation");
        var incomeLimits = incomeLimitWrapper == null
            ? null
            : incomeLimitWrapper.Elements("IncomeLimit").FirstOrDefault(xp =>
                xp != null
                && (int)xp.Attribute("YearFrom") <= this.TaxYear
                && ((int)xp.Attribute("YearTo") >= this.TaxYear));

        if (incomeLimits != null)
        {
            this.incomeLimit = new YearRangeAmount(incomeLimits);
        }

        // Built after _parameters because it takes the municipal and church percent flags from
        // CantonParams; it also receives IsLegalBody.
        this._municipalities = new MunicipalityCollection(
            this.TaxYear,
            this._cantonTaxParams.Element("Gemeinden"),
            this.CantonParams.MunicipalRateInPercent,
            this.CantonParams.ChurchRateInPercent,
            this.IsLegalBody);

        this._scales = new ScaleData(cantonParametrisation.Element("Scales"));

        // Textbasinformationen
        this.textSelectorList = new List<TextSelector>();
        // Every child element of TextSelectors counts, whatever its name, as long as its YearFrom
        // to YearTo covers TaxYear. Document order is kept, and that order decides which selector
        // CreateTextSelector returns first.
        var XEtextSelectors = this._cantonTaxParams.Element("TextSelectors");
        if (XEtextSelectors != null)
        {
            foreach (var XEtextSelector in XEtextSelectors.Elements().Where(xp => (int)xp.Attribute("YearFrom") <= this.TaxYear && ((int)xp.Attribute("YearTo") >= this.TaxYear)))
            {
                var textSelector = new TextSelector(XEtextSelector);
                this.TextSelectors.Add(textSelector);
            }
        }

        this.cantonOrderNumber = this.CantonParams.ChildType;
        this.hasSpecialRule = this.CantonParams.WithChurchCommunities;

        // Example: a privileged rule with MinimumShare 0.1 and MinimumAmount 2,000,000 sets the
        // lower limit to 0.1 and the upper limit to 2,000,000. A missing or non-privileged rule
        // yields 0 and -1, and both reduced-rate flags stay false.
        if (this.ParticipationData != null)
        {
            this.hasReducedRate = this.ParticipationData.IsPrivileged && this.ParticipationData.AssessesIncome;
            this.hasReducedCapitalRate = this.ParticipationData.IsPrivileged && this.ParticipationData.AssessesAssets;
            this.upperRateLimit = this.ParticipationData.IsPrivileged ? this.ParticipationData.MinimumAmount : decimal.MinusOne;
            this.lowerRateLimit = this.ParticipationData.IsPrivileged ? this.ParticipationData.MinimumShare : decimal.Zero;
            this.isPartialTaxation = this.ParticipationData.IsSwissOnly;
        }
        else
        {
            this.hasReducedRate = false;
            this.hasReducedCapitalRate = false;
            this.upperRateLimit = decimal.MinusOne;
            this.lowerRateLimit = decimal.Zero;
            this.isPartialTaxation = false;
        }

        this.listedCodes = string.Join(";", this.CantonData.Select(xp => xp.Name));

        // These values are copied from CantonParams once. The matching properties return the
        // copies and do not read CantonParams again.
        this.hasCapitalTax = this.CantonParams.IncomeSupplement;
        this.hasProfitTax = this.CantonParams.WealthSupplement;
        this.hasWealthTax = this.CantonParams.PensionRateEnabled;
        this.hasSocialTax = this.CantonParams.PensionCumulativeCouple;
        this.roundingDigits = this.CantonParams.PensionCumulativeYears;
        this.baseRate = this.CantonParams.IdealProfitLimit;
        this.minimumAmount = this.CantonParams.IdealCapitalLimit;
        this.maximumAmount = this.CantonParams.IdealCapitalAllowance;
        this.isFlatRate = false;
    }

    /// <summary>
    /// Creates the tax calculator of a canton.
    /// </summary>
    /// <param name="cantonName">Abbreviation of the canton.</param>
    /// <param name="cantonYear">The tax year.</param>
    /// <param name="cantons">The element holding all canton parametrisations.</param>
    /// <param name="usesExtendedDateRange">whether to use extended date range of canton tax parameters</param>
    /// <param name="taxCalculator">The tax calculator module.</param>
    /// <returns>The calculator of the canton or null if the canton is unknown.</returns>
    public static CantonTaxBase CreateForCanton(string cantonName, int cantonYear, XElement cantons, bool usesExtendedDateRange, VelbeVik.TaxCalculator taxCalculator)
    {
        // A blank or null name gives null rather than an exception.
        if (string.IsNullOrWhiteSpace(cantonName))
        {
            return null;
        }

        // Upper-casing makes both the XML bez lookup and the switch case-insensitive, so "zh" and
        // "ZH" resolve alike.
        var cantonCode = cantonName.ToUpper();
        var xeCanton = cantons.Elements("Kanton").FirstOrDefault(xp => (string)xp.Attribute("bez") == cantonCode);
        // A code without a Kanton element in the data returns null, even when the switch below has
        // a calculator for it.
        if (xeCanton == null)
        {
            return null;
        }

        // Each code maps to one subclass. CH and BUND share the federal calculator, and FL is
        // accepted here although GetCantonCodes does not list it. Any other code returns null.
        switch (cantonCode)
        {
            case "AG":
                return new CantonTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "AI":
                return new PersonalAssetTax(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "AR":
                return new ArTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "BE":
                return new BernCantonTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "BL":
                return new LegalBodyTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "BS":
                return new CantonalTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "FR":
                return new FrTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "GE":
                return new GenevaTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "GL":
                return new GlTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "GR":
                return new GraubundenTaxCalculation(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "JU":
                return new JuTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "LU":
                return new LucerneTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "NE":
                return new NeuchatelCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "NW":
                return new NwTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "OW":
                return new LocalTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "SG":
                return new SpecialGroupTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "SH":
                return new ShTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "SO":
                return new TaxTariffCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "SZ":
                return new SchwyzCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "TG":
                return new StandardTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "TI":
                return new TaxRuleSet(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "UR":
                return new ScaleTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "VD":
                return new VaudCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "VS":
                return new VsTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "ZG":
                return new TaxRulesCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "ZH":
                return new TaxAssessmentCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "FL":
                return new FlTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            case "CH":
            case "BUND":
                return new SwissTaxCalculator(cantonYear, xeCanton, usesExtendedDateRange, taxCalculator);
            default:
                return null;
        }
    }

    public string CantonName
    {
        get
        {
            return _name;
        }
    }

    public int TaxYear
    {
        get
        {
            return _year;
        }
    }

    internal MunicipalityCollection CantonData
    {
        get
        {
            return _municipalities;
        }
    }

    internal TaxParameters CantonParams
    {
        get
        {
            return _parameters;
        }
    }

    internal Deduction DeductionData
    {
        get
        {
            return _ownDeductions;
        }
    }

    public bool IsFlatRate
    {
        get
        {
            return isFlatRate;
        }
    }

    internal ScaleData ScaleData
    {
        get
        {
            return _scales;
        }
    }

    public bool IsLegalBody
    {
        get
        {
            return usesExtendedDateRange;
        }
    }

    internal PeriodAssessmentRules ParticipationData
    {
        get
        {
            return _stakes;
        }
    }

    public bool IsKanton
    {
        get
        {
            return isKanton;
        }
    }

    /// <summary>
    /// Reads CapitalParticipationDeduction from CantonParams on each call. BaseRate, by contrast,
    /// returns the IdealProfitLimit value copied at construction.
    /// </summary>
    public decimal BaseRateValue
    {
        get
        {
            return CantonParams.CapitalParticipationDeduction;
        }
    }

    public string MainLocation
    {
        get
        {
            return hauptort;
        }
    }

    public int CantonOrderNumber
    {
        get
        {
            return cantonOrderNumber;
        }
    }

    public bool HasSpecialRule
    {
        get
        {
            return hasSpecialRule;
        }
    }

    public bool HasReducedRate
    {
        get
        {
            return hasReducedRate;
        }
    }

    public bool HasReducedCapitalRate
    {
        get
        {
            return hasReducedCapitalRate;
        }
    }

    public decimal UpperRateLimit
    {
        get
        {
            return upperRateLimit;
        }
    }

    public decimal LowerRateLimit
    {
        get
        {
            return lowerRateLimit;
        }
    }

    public string ListedCodes
    {
        get
        {
            return listedCodes;
        }
    }

    public bool IsPartialTaxation
    {
        get
        {
            return isPartialTaxation;
        }
    }

    public bool HasCapitalTax
    {
        get
        {
            return hasCapitalTax;
        }
    }

    public bool HasProfitTax
    {
        get
        {
            return hasProfitTax;
        }
    }

    public bool HasWealthTax
    {
        get
        {
            return hasWealthTax;
        }
    }

    public bool HasSocialTax
    {
        get
        {
            return hasSocialTax;
        }
    }

    public int RoundingDigits
    {
        get
        {
            return roundingDigits;
        }
    }

    public decimal BaseRate
    {
        get
        {
            return baseRate;
        }
    }

    public decimal MinimumAmount
    {
        get
        {
            return minimumAmount;
        }
    }

    public decimal MaximumAmount
    {
        get
        {
            return maximumAmount;
        }
    }

    /// <summary>
    /// Returns the list held by the field itself, so entries a caller adds are also seen by
    /// CreateTextSelector and GetFilterCriteria.
    /// </summary>
    public List<TextSelector> TextSelectors
    {
        get
        {
            return textSelectorList;
        }
    }

    /// <summary>
    /// Empty string when the URLs element has no calcNP attribute.
    /// </summary>
    public string CalcNpValue
    {
        get
        {
            return GetUrl("calcNP");
        }
    }

    public NeighbouringCountryList SubsequentNeighbours
    {
        get
        {
            return subsequentNeighbours;
        }
    }

    public PatentboxHost PatentBoxData
    {
        get
        {
            return patentBoxData;
        }
    }

    public VelbeVik.AssetsLimit AssetsLimit
    {
        get
        {
            return assetsLimit;
        }
    }

    public YearRangeAmount IncomeLimit
    {
        get
        {
            return incomeLimit;
        }
    }

    /// <summary>
    /// Gets the number of days of the tax year (360 when the canton does not count the calendar days).
    /// </summary>
    public int GetDaysInFiscalYear()
    {
        // The span from 1 January to the same date a year later gives 366 days for 2024 and 365
        // for 2023. This value is returned only when the canton counts calendar days.
        DateTime dtStartOfTaxYear = new DateTime(this.TaxYear, 1, 1);
        TimeSpan intervalTaxYear = dtStartOfTaxYear.AddYears(1) - dtStartOfTaxYear;
        int nr_of_days_tax_year = intervalTaxYear.Days;
        if (!this.CantonParams.YearHas365Days)
        {
            return 360;
        }

        return nr_of_days_tax_year;
    }

    /// <summary>
    /// Gets the designations of the church entries of a municipality.
    /// </summary>
    /// <param name="municipalitiesName">
    /// Name of the municipality.
    /// </param>
    /// <param name="municipalityAgencyType">
    /// The denomination.
    /// </param>
    public string FormatDenomination(string municipalitiesName, EnmDenomination municipalityAgencyType)
    {
        // Null when the municipality is unknown or has no church period for the denomination in
        // TaxYear.
        var esGemeinde = this.CantonData.FindByName(municipalitiesName);
        if (esGemeinde == null)
        {
            return null;
        }

        var period = esGemeinde.ChurchFor(municipalityAgencyType).FindPeriod(this.TaxYear, this.IsLegalBody);
        if (period == null)
        {
            return null;
        }

        return string.Join(";", new[] { period.Entries.Designations });
    }

    /// <summary>
    /// Income factor taken from the participation rules. Under a privileged rule, a business gets
    /// DeterminedIncomeG when that value is positive; otherwise the result is DeterminedIncome, as
    /// it is for a non-business. Without rules, or without privilege, the factor is 1.0.
    /// </summary>
    public decimal CalculateBaseDeduction(bool isbusiness)
    {
        if (this.ParticipationData != null)
        {
            if (this.ParticipationData.IsPrivileged)
            {
                if (isbusiness && this.ParticipationData.DeterminedIncomeG > 0.0M)
                {
                    return this.ParticipationData.DeterminedIncomeG;
                }

                return this.ParticipationData.DeterminedIncome;
            }
        }

        return 1.0M;
    }

    /// <summary>
    /// Asset counterpart of CalculateBaseDeduction: DeterminedAssets under a privileged rule,
    /// otherwise 1.0. CalculateParticipationAsset multiplies asset amounts by it.
    /// </summary>
    public decimal CalculateExtendedDeduction(bool isbusiness)
    {
        if (this.ParticipationData != null)
        {
            if (this.ParticipationData.IsPrivileged)
            {
                return this.ParticipationData.DeterminedAssets;
            }
        }

        return 1.0M;
    }

    public virtual ParticipationAssetResult CalculateParticipationAsset(ParticipationParams participation)
    {
        decimal lowerLimit = this.LowerRateLimit;
        decimal upperLimit = this.UpperRateLimit;
        // A participation qualifies by its share or, when the upper limit is positive, by its
        // income. With limits 0.1 and 2,000,000, a 5% share earning 2,500,000 qualifies through
        // the second test. Without privileged rules, the limits 0 and -1 let every non-negative
        // share qualify.
        bool qualifies = participation.ParticipationPart >= lowerLimit
            || (upperLimit > decimal.Zero && participation.AssetIncome >= upperLimit);

        var result = new ParticipationAssetResult();
        if (qualifies)
        {
            bool noReducedCapitalRate = !this.HasReducedCapitalRate;
            decimal factor = this.CalculateExtendedDeduction(participation.IsBusiness);
            // With no reduced capital rate and a factor below one, the full amount is kept and
            // PartialTaxation is flagged. Otherwise the amount is scaled: a factor of 0.4 on
            // 100,000 gives an Asset of 40,000.
            if (noReducedCapitalRate && factor < decimal.One)
            {
                result.AssetReduced = participation.AssetAmount;
                result.Asset = participation.AssetAmount;
                result.PartialTaxation = true;
                return result;
            }

            result.Asset = participation.AssetAmount * factor;
        }
        else
        {
            result.Asset = participation.AssetAmount;
        }

        return result;
    }

    /// <summary>
    /// Gets the municipal tax rate for the given kind of tax.
    /// </summary>
    public decimal CalculateTaxByKind(string municipalityName, EnmTaxKind enmTaxart = EnmTaxKind.Income)
    {
        // An unknown municipality gives 0 rather than an exception, so any product built on this
        // rate becomes 0.
        var municipality = this.CantonData.FindByName(municipalityName);
        if (municipality == null)
        {
            return 0.0M;
        }

        switch (enmTaxart)
        {
            case EnmTaxKind.Income:
            case EnmTaxKind.Providence:
                return municipality.TaxRates.IncomeRate;
            case EnmTaxKind.Asset:
                // Asset tax falls back to the income rate when the municipality has no positive
                // wealth rate.
                if (municipality.TaxRates.Wealth > decimal.Zero)
                {
                    return municipality.TaxRates.Wealth;
                }

                return municipality.TaxRates.IncomeRate;
            // This label matches only the combined flag value itself, which gets rate 0 like any
            // unlisted kind.
            case EnmTaxKind.Income | EnmTaxKind.Asset:
                return decimal.Zero;
            case EnmTaxKind.LiquidationBenefit:
                return municipality.TaxRates.IncomeRate;
            default:
                return decimal.Zero;
        }
    }

    /// <summary>
    /// Gets the municipal tax rate of legal bodies.
    /// </summary>
    public virtual decimal GetLegalBodyRate(
        string municipalitiesName,
        EnmTaxKindLegal kindOfTax = EnmTaxKindLegal.Profits,
        EnmLegalBodyType legalBodyType = EnmLegalBodyType.CorporateEntity)
    {
        // Kinds other than Profits and Capital keep the initial 0.
        var juristicPersonTax = 0.0M;
        if (kindOfTax == EnmTaxKindLegal.Profits)
        {
            juristicPersonTax = this.GetProfitRate(municipalitiesName);
        }
        else if (kindOfTax == EnmTaxKindLegal.Capital)
        {
            juristicPersonTax = this.GetCapitalRate(municipalitiesName);
        }

        return juristicPersonTax;
    }

    public virtual decimal GetProfitRate(string municipalities)
    {
        var juristicPersonTax = 0.0M;
        // With individual rates, the municipality's profit rate is used, and a zero profit rate
        // falls back to its income rate; an unknown municipality gives 0. Otherwise one
        // canton-wide rate is returned, whatever name is passed.
        if (this.CantonParams.LegalPersonRateIndividual)
        {
            var municipality = this.CantonData.FindByName(municipalities);
            if (municipality == null)
            {
                return juristicPersonTax;
            }

            juristicPersonTax = municipality.TaxRates.ProfitRate == decimal.Zero
                ? municipality.TaxRates.IncomeRate
                : municipality.TaxRates.ProfitRate;
        }
        else
        {
            juristicPersonTax = this.CantonParams.LegalPersonMunicipalRate;
        }

        return juristicPersonTax;
    }

    public virtual decimal GetCapitalRate(string municipalities)
    {
        var juristicPersonTax = 0.0M;
        if (this.CantonParams.LegalPersonRateIndividual)
        {
            var municipality = this.CantonData.FindByName(municipalities);
            if (municipality == null)
            {
                return juristicPersonTax;
            }

            // Fallback chain is capital, then profit, then income. A municipality with capital
            // rate 0 and profit rate 1.2 yields 1.2.
            juristicPersonTax = municipality.TaxRates.CapitalRate == decimal.Zero
                ? (municipality.TaxRates.ProfitRate == decimal.Zero ? municipality.TaxRates.IncomeRate : municipality.TaxRates.ProfitRate)
                : municipality.TaxRates.CapitalRate;
        }
        else
        {
            juristicPersonTax = this.CantonParams.LegalPersonMunicipalRate;
        }

        return juristicPersonTax;
    }

    /// <summary>
    /// Bestimmt die Koeffizienten für die Besteuerung der Natürlichen Personen
    /// </summary>
    /// <returns>
    /// Income and asset factors of canton, municipality and parishes.
    /// </returns>
    public virtual TaxCoefficientsIncomeAsset BuildIncomeAssetCoefficients(
        string municipalitiesName,
        EnmDenomination? ortschaftdenomination = null,
        EnmDenomination? ortschaftleading = null,
        string leadingpersontypearg = "",
        string technicalLogicSection = "")
    {
        MunicipalityData thisGemeinde = null;
        var taxCoeff = new TaxCoefficientsIncomeAsset();
        // percent starts as the canton flag and is switched to the church flag before the parish
        // entries. Canton and municipal coefficients therefore share one flag, and parish
        // coefficients use the other.
        var percent = this.CantonParams.RateInPercent;
        var status = EnmCoefficientStatus.Actual;

        if (this.CantonParams.ProvisionRateApplies)
        {
            status = EnmCoefficientStatus.Provisional;
        }

        // The later check wins. A provisional rate valid until 2022, in tax year 2023, is reported
        // as PreviousYear, not Provisional.
        if (this.CantonParams.RateValidUntil < this.TaxYear)
        {
            status = EnmCoefficientStatus.PreviousYear;
        }

        taxCoeff.CantonIncome.Factor = this.CantonParams.NaturalPersonRate;
        taxCoeff.CantonIncome.IsPercent = percent;
        taxCoeff.CantonIncome.Status = status;
        // The asset factor falls back to the natural-person rate only when WealthTaxRateAlt is
        // exactly zero.
        taxCoeff.CantonAsset.Factor = this.CantonParams.WealthTaxRateAlt != 0
                ? this.CantonParams.WealthTaxRateAlt
                : this.CantonParams.NaturalPersonRate;
        taxCoeff.CantonAsset.IsPercent = percent;
        taxCoeff.CantonAsset.Status = status;

        // When the municipality is unknown, only the canton part is filled; the municipal and
        // parish coefficients keep whatever the new TaxCoefficientsIncomeAsset holds.
        thisGemeinde = this.CantonData.FindByName(municipalitiesName);
        if (thisGemeinde != null)
        {
            // Status is reset for each level, so a provisional canton rate does not mark the
            // municipal or parish rates. The same precedence applies: PreviousYear over
            // Provisional.
            status = EnmCoefficientStatus.Actual;
            if (thisGemeinde.TaxRates.IsProvisional)
            {
                status = EnmCoefficientStatus.Provisional;
            }

            if (thisGemeinde.EndYear < this.TaxYear)
            {
                status = EnmCoefficientStatus.PreviousYear;
            }

            taxCoeff.MunicipalityIncome.Factor = thisGemeinde.TaxRates.IncomeRate;
            taxCoeff.MunicipalityIncome.IsPercent = percent;
            taxCoeff.MunicipalityIncome.Status = status;
            taxCoeff.MunicipalityAsset.Factor = thisGemeinde.TaxRates.Wealth != 0 ? thisGemeinde.TaxRates.Wealth : thisGemeinde.TaxRates.IncomeRate;
            taxCoeff.MunicipalityAsset.IsPercent = percent;
            taxCoeff.MunicipalityAsset.Status = status;

            // The first denomination looks up its entry with leadingpersontypearg, the second with
            // technicalLogicSection. A missing period or entry leaves that parish pair untouched.
            // The factors come from CalculateKindedAmount, which matches entries by designation
            // with its own fallbacks.
            if (ortschaftdenomination.HasValue)
            {
                var orts = thisGemeinde.ChurchFor(ortschaftdenomination.Value).FindPeriod(this.TaxYear, this.IsLegalBody);
                if (orts != null)
                {
                    percent = this.CantonParams.ChurchRateInPercent;
                    var lastOrts = orts.Entries.FindEntry(leadingpersontypearg, municipalitiesName);
                    if (lastOrts != null)
                    {
                        status = EnmCoefficientStatus.Actual;
                        if (lastOrts.IsProvisional)
                        {
                            status = EnmCoefficientStatus.Provisional;
                        }

                        if (orts.ToYear < this.TaxYear)
                        {
                            status = EnmCoefficientStatus.PreviousYear;
                        }

                        taxCoeff.ParishIncomeLeading.Factor = this.CalculateKindedAmount(municipalitiesName, ortschaftdenomination.Value, leadingpersontypearg, EnmTaxKind.Income);
                        taxCoeff.ParishIncomeLeading.IsPercent = percent;
                        taxCoeff.ParishIncomeLeading.Status = status;
                        // CalculateKindedAmount returns the entry's Income value for either tax
                        // kind in this class, so the income and asset parish factors agree unless
                        // a subclass overrides it.
                        taxCoeff.ParishAssetLeading.Factor = this.CalculateKindedAmount(municipalitiesName, ortschaftdenomination.Value, leadingpersontypearg, EnmTaxKind.Asset);
                        taxCoeff.ParishAssetLeading.IsPercent = percent;
                        taxCoeff.ParishAssetLeading.Status = status;
                    }
                }
            }

            if (ortschaftleading.HasValue)
            {
                var orts = thisGemeinde.ChurchFor(ortschaftleading.Value).FindPeriod(this.TaxYear, this.IsLegalBody);
                if (orts != null)
                {
                    percent = this.CantonParams.ChurchRateInPercent;
                    var lastOrts = orts.Entries.FindEntry(technicalLogicSection, municipalitiesName);
                    if (lastOrts != null)
                    {
                        status = EnmCoefficientStatus.Actual;
                        if (lastOrts.IsProvisional)
                        {
                            status = EnmCoefficientStatus.Provisional;
                        }

                        if (orts.ToYear < this.TaxYear)
                        {
                            status = EnmCoefficientStatus.PreviousYear;
                        }

                        taxCoeff.ParishIncomeSecond.Factor = this.CalculateKindedAmount(municipalitiesName, ortschaftleading.Value, technicalLogicSection, EnmTaxKind.Income);
                        taxCoeff.ParishIncomeSecond.IsPercent = percent;
                        taxCoeff.ParishIncomeSecond.Status = status;
                        taxCoeff.ParishAssetSecond.Factor = this.CalculateKindedAmount(municipalitiesName, ortschaftleading.Value, technicalLogicSection, EnmTaxKind.Asset);
                        taxCoeff.ParishAssetSecond.IsPercent = percent;
                        taxCoeff.ParishAssetSecond.Status = status;
                    }
                }
            }
        }

        return taxCoeff;
    }

    /// <summary>
    /// Bestimmt die Koeffizienten für die Besteuerung der Juristischen Personen
    /// </summary>
    /// <returns>
    /// Profit and capital factors of canton, municipality and parishes.
    /// </returns>
    public virtual TaxCoefficientsProfitCapital BuildProfitCapitalCoefficients(
        string municipalitiesName,
        EnmLegalBodyType enmLegalBodTyp)
    {
        // Same status precedence as for natural persons. The canton factors come from
        // GetLegalBodyTaxRate, so they follow the legal-person rate overrides.
        var taxCoeff = new TaxCoefficientsProfitCapital();
        var percent = this.CantonParams.RateInPercent;
        var status = EnmCoefficientStatus.Actual;

        if (this.CantonParams.ProvisionRateApplies)
        {
            status = EnmCoefficientStatus.Provisional;
        }

        if (this.CantonParams.RateValidUntil < this.TaxYear)
        {
            status = EnmCoefficientStatus.PreviousYear;
        }

        taxCoeff.CantonProfit.Factor = this.GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, enmLegalBodTyp);
        taxCoeff.CantonProfit.IsPercent = percent;
        taxCoeff.CantonProfit.Status = status;
        taxCoeff.CantonCapital.Factor = this.GetLegalBodyTaxRate(EnmTaxKindLegal.Capital, enmLegalBodTyp);
        taxCoeff.CantonCapital.IsPercent = percent;
        taxCoeff.CantonCapital.Status = status;

        // An unknown municipality leaves the municipal and parish coefficients untouched.
        var thisGemeinde = this.CantonData.FindByName(municipalitiesName);
        if (thisGemeinde != null)
        {
            status = EnmCoefficientStatus.Actual;
            if (thisGemeinde.TaxRates.IsProvisional)
            {
                status = EnmCoefficientStatus.Provisional;
            }

            if (thisGemeinde.EndYear < this.TaxYear)
            {
                status = EnmCoefficientStatus.PreviousYear;
            }

            taxCoeff.MunicipalityProfit.Factor = this.GetLegalBodyRate(municipalitiesName, EnmTaxKindLegal.Profits, enmLegalBodTyp);
            taxCoeff.MunicipalityProfit.IsPercent = percent;
            taxCoeff.MunicipalityProfit.Status = status;
            taxCoeff.MunicipalityCapital.Factor = this.GetLegalBodyRate(municipalitiesName, EnmTaxKindLegal.Capital, enmLegalBodTyp);
            taxCoeff.MunicipalityCapital.IsPercent = percent;
            taxCoeff.MunicipalityCapital.Status = status;
            // Parish factors use church rates from CalculateLegalTaxByKind and the church percent
            // flag, but they reuse the municipality's status.
            percent = this.CantonParams.ChurchRateInPercent;
            taxCoeff.ParishProfit.Factor = this.CalculateLegalTaxByKind(municipalitiesName, EnmTaxKindLegal.Profits);
            taxCoeff.ParishProfit.IsPercent = percent;
            taxCoeff.ParishProfit.Status = status;
            taxCoeff.ParishCapital.Factor = this.CalculateLegalTaxByKind(municipalitiesName, EnmTaxKindLegal.Capital);
            taxCoeff.ParishCapital.IsPercent = percent;
            taxCoeff.ParishCapital.Status = status;
        }

        return taxCoeff;
    }

    /// <summary>
    /// Returns false in this class. Overrides that return true enable the municipal and parish
    /// real-estate gain coefficients and the rate products of CalculatePeriodAmount,
    /// CalculateScaledAmount and CalculateFullDenominatedAmount.
    /// </summary>
    public virtual bool ShouldUseFlatCoefficients()
    {
        return false;
    }

    /// <summary>
    /// Bestimmt die Koeffizienten für die Besteuerung der Grundstückgewinne.
    /// </summary>
    /// <returns>
    /// Factors of canton, municipality and parish.
    /// </returns>
    public virtual TaxCoefficientsRealestateGain BuildRealestateGainCoefficients(
        string municipalitiesName,
        EnmDenomination? ortschaftdenomination = null,
        string technicalLogicSection = "")
    {
        // Without flat coefficients and without a positive MunicipalProfitTaxRate, the canton
        // factor is the constant 1, with IsPercent and Status left as created.
        int percAsInt = 1;
        var taxCoeff = new TaxCoefficientsRealestateGain();
        var percent = this.CantonParams.RateInPercent;
        var status = EnmCoefficientStatus.Actual;

        if (this.CantonParams.ProvisionRateApplies)
        {
            status = EnmCoefficientStatus.Provisional;
        }

        if (this.CantonParams.RateValidUntil < this.TaxYear)
        {
            status = EnmCoefficientStatus.PreviousYear;
        }

        if (this.ShouldUseFlatCoefficients())
        {
            taxCoeff.Canton.Factor = this.CantonParams.NaturalPersonRate;
            taxCoeff.Canton.IsPercent = percent;
            taxCoeff.Canton.Status = status;
        }
        else
        {
            if (this.CantonParams.MunicipalProfitTaxRate > 0.0M)
            {
                taxCoeff.Canton.Factor = this.CantonParams.MunicipalProfitTaxRate;
                taxCoeff.Canton.IsPercent = percent;
                taxCoeff.Canton.Status = status;
            }
            else
            {
                taxCoeff.Canton.Factor = percAsInt;
            }
        }

        // Municipal and parish factors are set only when flat coefficients apply. An unknown
        // municipality then gets both factors set to 0, while a missing church period or entry
        // leaves the parish factor untouched.
        if (this.ShouldUseFlatCoefficients())
        {
            var thisGemeinde = this.CantonData.FindByName(municipalitiesName);
            if (thisGemeinde != null)
            {
                status = EnmCoefficientStatus.Actual;
                if (thisGemeinde.TaxRates.IsProvisional)
                {
                    status = EnmCoefficientStatus.Provisional;
                }

                if (thisGemeinde.EndYear < this.TaxYear)
                {
                    status = EnmCoefficientStatus.PreviousYear;
                }

                taxCoeff.Municipality.Factor = thisGemeinde.TaxRates.IncomeRate;
                taxCoeff.Municipality.IsPercent = percent;
                taxCoeff.Municipality.Status = status;

                if (ortschaftdenomination.HasValue)
                {
                    var orts = thisGemeinde.ChurchFor(ortschaftdenomination.Value).FindPeriod(this.TaxYear, this.IsLegalBody);
                    if (orts != null)
                    {
                        percent = this.CantonParams.ChurchRateInPercent;
                        var lastOrts = orts.Entries.FindEntry(technicalLogicSection, municipalitiesName);
                        if (lastOrts != null)
                        {
                            status = EnmCoefficientStatus.Actual;
                            if (lastOrts.IsProvisional)
                            {
                                status = EnmCoefficientStatus.Provisional;
                            }

                            if (orts.ToYear < this.TaxYear)
                            {
                                status = EnmCoefficientStatus.PreviousYear;
                            }

                            taxCoeff.Parish.Factor = this.CalculateKindedAmount(municipalitiesName, ortschaftdenomination.Value, technicalLogicSection, EnmTaxKind.Income);
                            taxCoeff.Parish.IsPercent = percent;
                            taxCoeff.Parish.Status = status;
                        }
                    }
                }
            }
            else
            {
                taxCoeff.Municipality.Factor = 0.0M;
                taxCoeff.Parish.Factor = 0.0M;
            }
        }

        return taxCoeff;
    }

    /// <summary>
    /// Gets the technical logic section.
    /// </summary>
    /// <param name="enmSteuerart">The kind of tax.</param>
    /// <param name="myLebenspartner">The partnership type.</param>
    /// <param name="myKinderzahl">The number of children.</param>
    /// <param name="gemTechLogic">The technical logic of the municipality.</param>
    /// <returns>An empty string.</returns>
    public string technicalLogicSection(EnmTaxKind enmSteuerart, EnmPartnership myLebenspartner, int myKinderzahl = 0, string gemTechLogic = "")
    {
        return string.Empty;
    }

    public bool IsTaxExempt()
    {
        return this.CantonParams.MunicipalityRelevantForRealEstate;
    }

    public decimal GetSubsequentOrdinaryAmount()
    {
        if (this.IncomeLimit == null)
        {
            return decimal.Zero;
        }

        return this.IncomeLimit.Amount;
    }

    public SubsequentOrdinaryTaxationRelevanceType GetSubsequentRelevanceType(SubsequentOrdinaryTaxationDomicileCountryType domicileCountry)
    {
        // A country missing from the list, or a null Countries collection, counts as Relevant.
        // Listed countries map Unconditional to NotRelevant and Conditional to
        // ConditionallyRelevant; any other reason maps to Relevant. SubsequentNeighbours itself is
        // dereferenced, so the neighbouring-country element has to exist.
        var countries = this.SubsequentNeighbours.Countries;
        var country = countries == null ? null : countries.FirstOrDefault(xp => xp.CountryCode == domicileCountry);
        if (country == null)
        {
            return SubsequentOrdinaryTaxationRelevanceType.Relevant;
        }

        switch (country.NonRelevanceReason)
        {
            case SubsequentOrdinaryTaxationNonRelevanceReasonType.Unconditional:
                return SubsequentOrdinaryTaxationRelevanceType.NotRelevant;
            case SubsequentOrdinaryTaxationNonRelevanceReasonType.Conditional:
                return SubsequentOrdinaryTaxationRelevanceType.ConditionallyRelevant;
            default:
                return SubsequentOrdinaryTaxationRelevanceType.Relevant;
        }
    }

    /// <summary>
    /// Checks run in order and the first match wins. A unitary tariff overrides everything, couples
    /// get Reduced, and single parents follow NormalTariffSingleParent. A separated parent with
    /// children and shared custody also follows NormalTariffSingleParent, and a cohabiting one
    /// follows NormalTariffCohabitingChildren. Without shared custody, both fall through to Normal.
    /// </summary>
    public virtual EnmTariffIncomeAssets ResolveTariffIncomeAssets(EnmPartnership partnership, bool withChildren, bool withSharedCustody)
    {
        if (this.CantonParams.UnitaryTariff)
        {
            return EnmTariffIncomeAssets.Normal;
        }

        if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
        {
            return EnmTariffIncomeAssets.Reduced;
        }

        if ((partnership == EnmPartnership.Single && withChildren) || partnership == EnmPartnership.SingleParent)
        {
            return this.CantonParams.NormalTariffSingleParent ? EnmTariffIncomeAssets.Normal : EnmTariffIncomeAssets.Reduced;
        }

        if ((partnership == EnmPartnership.Cohabiting || partnership == EnmPartnership.Separated) && withChildren && withSharedCustody)
        {
            var normalTariff = partnership == EnmPartnership.Cohabiting
                ? this.CantonParams.NormalTariffCohabitingChildren
                : this.CantonParams.NormalTariffSingleParent;
            return normalTariff ? EnmTariffIncomeAssets.Normal : EnmTariffIncomeAssets.Reduced;
        }

        return EnmTariffIncomeAssets.Normal;
    }

    public virtual decimal CalculateIncomeTariffB(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, int person)
    {
        return this.CalculateTariffWithFlag(enmTarif, waehrung, mySteuerbares, person, false) * this.CantonParams.NaturalPersonRate;
    }

    public virtual decimal CalculateIncomeTariffA(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, int person)
    {
        // The looked-up municipality is used without a null check, so the name has to be known in
        // the canton for TaxYear.
        var municipality = this.CantonData.FindByName(municipalityName);
        return this.CalculateTariffWithFlag(enmTarif, waehrung, mySteuerbares, person, false) * municipality.TaxRates.IncomeRate;
    }

    public virtual decimal CalculateIncomeTariffWithDenominations(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, EnmDenomination firstDenomination, EnmDenomination secondDenomination, int person, string firstKey = null, string secondKey = null)
    {
        // Only waehrung 2 averages the two church rates: rates 0.10 and 0.14 give 0.12. Any other
        // value applies the first rate alone. The first rate is read before the branch, so an
        // unknown municipality throws either way.
        decimal firstRate = this.CalculateKindedAmount(municipalityName, firstDenomination, firstKey, EnmTaxKind.Income);
        if (waehrung != 2)
        {
            return this.CalculateTariffWithFlag(enmTarif, waehrung, mySteuerbares, person, false) * firstRate;
        }

        decimal secondRate = this.CalculateKindedAmount(municipalityName, secondDenomination, secondKey, EnmTaxKind.Income);
        return this.CalculateTariffWithFlag(enmTarif, waehrung, mySteuerbares, person, false) * ((firstRate + secondRate) / 2m);
    }

    /// <summary>
    /// The rate is looked up on the amount scaled by LiquidityRateBest but applied to the unscaled
    /// amount. Example: amount 100,000 with LiquidityRateBest 0.1 looks up the rate for 10,000, say
    /// 0.05. A LiquidityMaxRate of 0.04 caps it, LiquidityMinRate 0.02 leaves it alone, and
    /// LiquidityRateShare 0.5 halves it to 0.02, so the tax is 2,000.0.
    /// </summary>
    public virtual decimal CalculateTariffWithFlag(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, int person, bool rateOnly = false)
    {
        decimal liquidityTaxable = this.CantonParams.LiquidityRateBest * mySteuerbares;
        decimal rate = this.CantonParams.LiquidityPension
            ? this.CalculateTariffByCode(enmTarif, waehrung, liquidityTaxable, string.Empty, true)
            : this.CalculateAdditionalIncomeC(null, enmTarif, waehrung, liquidityTaxable, person, 0, true);

        // The cap applies only when LiquidityMaxRate is positive, while the floor applies whatever
        // its value. Because the floor runs second, it wins when the two conflict.
        if (this.CantonParams.LiquidityMaxRate > decimal.Zero && rate > this.CantonParams.LiquidityMaxRate)
        {
            rate = this.CantonParams.LiquidityMaxRate;
        }

        if (rate < this.CantonParams.LiquidityMinRate)
        {
            rate = this.CantonParams.LiquidityMinRate;
        }

        if (this.CantonParams.LiquidityRateShare > decimal.Zero)
        {
            rate = this.CantonParams.LiquidityRateShare * rate;
        }

        // Amounts are rounded to one decimal place and bare rates to six, both with halves rounded
        // away from zero.
        if (!rateOnly)
        {
            return Math.Round(rate * mySteuerbares, 1, MidpointRounding.AwayFromZero);
        }

        return Math.Round(rate, 6, MidpointRounding.AwayFromZero);
    }

    public virtual decimal GetFixedTax(int persons)
    {
        // The fixed tax doubles only for two persons when the canton charges it per person:
        // FixedTax 24 then gives 48, and any other person count gives 24.
        if (persons != 2 || !this.CantonParams.FixedTaxPerPerson)
        {
            return this.CantonParams.FixedTax;
        }

        return this.CantonParams.FixedTax * 2.0M;
    }

    public virtual decimal CalculateLookupAmount(string municipalityName, int persons)
    {
        return decimal.Zero;
    }

    public virtual decimal CalculateDenominatedAmountA(string municipalityName, int persons, EnmDenomination denomination, string key = null)
    {
        // Sum of the canton's fixed church tax, charged only when the church rate is positive, and
        // the entry's own fixed amount. The rate check passes an empty key rather than key. Both
        // lookups throw for an unknown municipality.
        decimal fixedTax = this.GetChurchFixedTax(municipalityName, denomination);
        decimal fixedAmount = this.GetChurchFixedAmount(municipalityName, denomination, key);
        return fixedTax + fixedAmount;
    }

    public virtual decimal CalculateDenominatedAmountB(string municipalityName, int persons, EnmDenomination denomination, string key = null)
    {
        // Only two persons get the church fixed amounts. Any other count gives zero without
        // touching the municipality data.
        if (persons == 2)
        {
            return this.CalculateDenominatedAmountA(municipalityName, persons, denomination, key);
        }

        return decimal.Zero;
    }

    /// <summary>
    /// Formats the cantonal rate, marked with "*" when taken from a previous year and "**" when provisional.
    /// </summary>
    public virtual string FormatDefaultText(bool forLegalBodies = false)
    {
        // Percent cantons show the rate times 100: 1.05 becomes 105.000 before trailing zeros are
        // trimmed. Invariant culture keeps the point as the decimal separator.
        decimal rate = (forLegalBodies
                ? this.GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity)
                : this.CantonParams.NaturalPersonRate)
            * (this.CantonParams.RateInPercent ? 100.0M : 1.0M);
        string text = NumberStringExtensions.TrimTrailingZeros(rate.ToString(CultureInfo.InvariantCulture));

        // The first two branches both add one asterisk, so a previous-year mark takes priority
        // over the provisional mark. The first branch fires even when RateValidUntil is 0,
        // provided ValidToYear is before TaxYear; the second branch needs a positive
        // RateValidUntil.
        if (this.CantonParams.ValidToYear < this.TaxYear && this.CantonParams.RateValidUntil < this.TaxYear)
        {
            text += WildcardMark;
        }
        else if (this.CantonParams.RateValidUntil > 0 && this.CantonParams.RateValidUntil < this.TaxYear)
        {
            text += WildcardMark;
        }
        else if (this.CantonParams.ProvisionRateApplies)
        {
            text += DoubleWildcardMark;
        }

        return text;
    }

    public virtual decimal CalculateAdjustedAmount(decimal value, bool reducedRate, bool ownerOccupied)
    {
        // An exempt owner-occupied property pays nothing and also skips the minimum below.
        if (ownerOccupied && this.CantonParams.RealEstateExemptOwnerOccupied)
        {
            return decimal.Zero;
        }

        decimal rate = reducedRate ? this.CantonParams.RealEstateTaxRateReduced : this.CantonParams.RealEstateTaxRateFull;
        decimal tax = rate * value;
        // The owner-occupied allowance is subtracted before the rate is applied, and the result is
        // not allowed below 0. Value 500,000, allowance 100,000 and rate 0.001 give 400. A value
        // under the allowance gives 0, which the minimum below then raises, for example to 50.
        if (ownerOccupied && this.CantonParams.RealEstateOwnerOccupiedAllowance > decimal.Zero)
        {
            tax = Math.Max(decimal.Zero, (value - this.CantonParams.RealEstateOwnerOccupiedAllowance) * rate);
        }

        if (tax < this.CantonParams.RealEstateTaxMin)
        {
            tax = this.CantonParams.RealEstateTaxMin;
        }

        // The maximum caps only when it is positive. Because the minimum is applied first, a
        // maximum below the minimum wins.
        if (tax > this.CantonParams.RealEstateTaxMax && this.CantonParams.RealEstateTaxMax > decimal.Zero)
        {
            tax = this.CantonParams.RealEstateTaxMax;
        }

        return tax;
    }

    public virtual decimal CalculateNamedAmount(string municipalityName, decimal value, bool reducedRate, bool ownerOccupied)
    {
        // Uses the municipality's real-estate gain rate with the same exemption and allowance as
        // CalculateAdjustedAmount, but without a minimum or maximum. An unknown municipality
        // yields 0.
        if (ownerOccupied && this.CantonParams.RealEstateExemptOwnerOccupied)
        {
            return decimal.Zero;
        }

        decimal tax = default(decimal);
        var municipality = this.CantonData.FindByName(municipalityName);
        if (municipality != null)
        {
            decimal rate = municipality.TaxRates.RealEstateGainRate;
            tax = rate * value;
            if (ownerOccupied && this.CantonParams.RealEstateOwnerOccupiedAllowance > decimal.Zero)
            {
                tax = Math.Max(decimal.Zero, (value - this.CantonParams.RealEstateOwnerOccupiedAllowance) * rate);
            }
        }

        return tax;
    }

    public virtual decimal CalculateAgeBasedAmount(int yearsOfOwnership, bool isBusiness)
    {
        // A factor of 1 is returned when no PropertyGainIndex scale exists. Here true is passed as
        // the last FindBracketScale argument, where the pension lookup passes IsLegalBody.
        decimal factor = decimal.One;
        var scale = this.ScaleData.FindBracketScale(EnmScaleType.PropertyGainIndex, string.Empty, EnmScaleMaritalStatus.All, this.TaxYear, true);
        if (scale != null)
        {
            factor = scale.FindRate(yearsOfOwnership);
        }

        return factor;
    }

    public virtual decimal GetLegalBodyAdjustment(EnmLegalBodyType legalBodyType, bool isBusiness)
    {
        return decimal.Zero;
    }

    public AmountRange CalculateRealEstateTax(TaxableEntityType entityType, RealEstateUsageType usageType, decimal valueAtStart, decimal valueAtEnd, bool isCombined)
    {
        // Tax years before 2017, and cantons whose four Lgs rates are all zero, get a zero pair
        // without calling the overridable internal method.
        if (this.TaxYear < 2017)
        {
            return new AmountRange(decimal.Zero, decimal.Zero);
        }

        if (this.CantonParams.LgsRateLegal == decimal.Zero
            && this.CantonParams.LgsRateNatural == decimal.Zero
            && this.CantonParams.LgsRateAssociation == decimal.Zero
            && this.CantonParams.LgsRateCombined == decimal.Zero)
        {
            return new AmountRange(decimal.Zero, decimal.Zero);
        }

        return this.CalculateRealEstateTaxInternal(entityType, usageType, valueAtStart, valueAtEnd, isCombined);
    }

    internal virtual AmountRange CalculateRealEstateTaxInternal(TaxableEntityType entityType, RealEstateUsageType usageType, decimal valueAtStart, decimal valueAtEnd, bool isCombined)
    {
        // The pair holds the tax and the rate used: value 800,000 at rate 0.0005 gives (400,
        // 0.0005). A zero taxable value returns (0, 0) without asking for a rate.
        decimal taxableValue = this.GetTaxableValue(valueAtStart, valueAtEnd);
        if (taxableValue.Equals(decimal.Zero))
        {
            return new AmountRange(decimal.Zero, decimal.Zero);
        }

        decimal rate = this.GetRealEstateRate(entityType, usageType, isCombined);
        return new AmountRange(taxableValue * rate, rate);
    }

    internal decimal GetTaxableValue(decimal valueAtStart, decimal valueAtEnd)
    {
        // Cantons with a start-of-year reference date tax the start value; all others tax the end
        // value.
        if (!this.CantonParams.LgsReferenceDateStartOfYear)
        {
            return valueAtEnd;
        }

        return valueAtStart;
    }

    /// <summary>
    /// Order matters. The investment-only rule can zero any entity first. Combined holdings get the
    /// combined rate only for corporate entities. Associations fall back to the legal-person rate
    /// when their own rate is not positive.
    /// </summary>
    internal virtual decimal GetRealEstateRate(TaxableEntityType entityType, RealEstateUsageType usageType, bool isCombined)
    {
        if (this.CantonParams.LgsOnlyCapitalInvestment && !usageType.Equals(RealEstateUsageType.InvestmentProperty))
        {
            return decimal.Zero;
        }

        if (isCombined)
        {
            if (entityType != TaxableEntityType.CorporateEntity)
            {
                return decimal.Zero;
            }

            return this.CantonParams.LgsRateCombined;
        }

        if (entityType == TaxableEntityType.NaturalPerson)
        {
            return this.CantonParams.LgsRateNatural;
        }

        if (entityType == TaxableEntityType.Association && this.CantonParams.LgsRateAssociation > decimal.Zero)
        {
            return this.CantonParams.LgsRateAssociation;
        }

        return this.CantonParams.LgsRateLegal;
    }

    public AmountRange CalculateRealEstateTaxForEntry(MunicipalityData municipality, TaxableEntityType entityType, RealEstateUsageType usageType, decimal valueAtStart, decimal valueAtEnd, bool isCombined)
    {
        // Unlike CalculateRealEstateTax, there is no all-rates-zero shortcut here, because the
        // municipality can supply rates of its own.
        if (this.TaxYear < 2017)
        {
            return new AmountRange(decimal.Zero, decimal.Zero);
        }

        return this.CalculateRealEstateTaxForEntryInternal(municipality, entityType, usageType, valueAtStart, valueAtEnd, isCombined);
    }

    internal virtual AmountRange CalculateRealEstateTaxForEntryInternal(MunicipalityData municipality, TaxableEntityType entityType, RealEstateUsageType usageType, decimal valueAtStart, decimal valueAtEnd, bool isCombined)
    {
        decimal taxableValue = this.GetTaxableValue(valueAtStart, valueAtEnd);
        if (taxableValue.Equals(decimal.Zero))
        {
            return new AmountRange(decimal.Zero, decimal.Zero);
        }

        decimal rate = this.GetRealEstateEntryRate(entityType, usageType, municipality, isCombined);
        return new AmountRange(taxableValue * rate, rate);
    }

    /// <summary>
    /// Combined holdings get the combined rate for any entity type here. Otherwise a non-zero
    /// canton-wide municipal rate overrides the municipality's own rates. Legal persons prefer the
    /// municipality's legal rate and fall back to its general real-estate rate. The municipality is
    /// dereferenced on these paths, so it must not be null.
    /// </summary>
    internal virtual decimal GetRealEstateEntryRate(TaxableEntityType entityType, RealEstateUsageType usageType, MunicipalityData municipality, bool isCombined)
    {
        if (this.CantonParams.LgsOnlyCapitalInvestment && !usageType.Equals(RealEstateUsageType.InvestmentProperty))
        {
            return decimal.Zero;
        }

        if (isCombined)
        {
            return this.CantonParams.LgsRateCombined;
        }

        if (entityType == TaxableEntityType.NaturalPerson)
        {
            if (this.CantonParams.LgsMunicipalRateNatural != decimal.Zero)
            {
                return this.CantonParams.LgsMunicipalRateNatural;
            }

            return municipality.TaxRates.RealEstateRate;
        }

        if (this.CantonParams.LgsMunicipalRateLegal != decimal.Zero)
        {
            return this.CantonParams.LgsMunicipalRateLegal;
        }

        if (municipality.TaxRates.RealEstateRateLegal != decimal.Zero)
        {
            return municipality.TaxRates.RealEstateRateLegal;
        }

        return municipality.TaxRates.RealEstateRate;
    }

    public virtual decimal CalculateLegalBodyAmount(decimal value, string municipalityName, EnmLegalBodyType legalBodyType)
    {
        // Associations, foundations and other legal bodies use the association rate only when it
        // is positive. Value 1,000,000 at rate 0.0005 gives 500.0 after rounding to one decimal
        // place.
        decimal rate = this.CantonParams.RealEstateRate;
        if (this.CantonParams.RealEstateRateAssociation > decimal.Zero
            && (legalBodyType == EnmLegalBodyType.Association
                || legalBodyType == EnmLegalBodyType.Foundation
                || legalBodyType == EnmLegalBodyType.OtherLegalBody))
        {
            rate = this.CantonParams.RealEstateRateAssociation;
        }

        return Math.Round(value * rate, 1, MidpointRounding.AwayFromZero);
    }

    public virtual decimal CalculateThreePartTotal(decimal wholesaleRevenue, decimal factoryRevenue, decimal otherRevenue, decimal unused)
    {
        // Rounding happens once, on the sum. Revenues of 100,000, 50,000 and 10,000 at rates
        // 0.001, 0.002 and 0.003 give 100 + 100 + 30 = 230.0.
        decimal rate = this.CantonParams.GrossRevenueWholesale;
        decimal total = wholesaleRevenue * rate;
        rate = this.CantonParams.GrossRevenueFactory;
        total = total + factoryRevenue * rate;
        rate = this.CantonParams.GrossRevenueOther;
        return Math.Round(total + otherRevenue * rate, 1, MidpointRounding.AwayFromZero);
    }

    public virtual decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams myParams, EnmLegalBodyType enmLegalBodyType, decimal profit, decimal capital, string municipalityName, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m)
    {
        // Profit tax times the church profit rate. CalculateLegalTaxByKind returns church rates,
        // whereas C uses the canton rate and E the municipal rate.
        return this.CalculateLegalBodyTaxG(myParams, enmLegalBodyType, profit, capital, amount1, amount2, amount3, amount4, false) * this.CalculateLegalTaxByKind(municipalityName, EnmTaxKindLegal.Profits);
    }

    public virtual decimal CalculatePeriodAmount(string municipalityName, decimal grundsteuer, int councilLawYear, int stichtag = 0, bool calc = false, int steuerPflichtent = 0, decimal tempFactorNR = 1m, decimal tempFaktorNatJur = 1m)
    {
        // The rate is fetched first. Without flat coefficients, or for an unknown municipality,
        // the abstract scaled amount is not computed and 0 is returned.
        decimal rate = this.ShouldUseFlatCoefficients() ? this.CalculateTaxByKind(municipalityName, EnmTaxKind.Income) : 0.0M;
        if (rate == decimal.Zero)
        {
            return rate;
        }

        return rate * this.CalculateScaledAmountWithFlag(grundsteuer, councilLawYear, stichtag, calc, steuerPflichtent, tempFactorNR, tempFaktorNatJur, false);
    }

    public virtual decimal CalculateScaledAmount(decimal grundsteuer, int councilLawYear, int stichtag = 0, bool calc = false, int steuerPflichtent = 0, decimal tempFactorNR = 1m, decimal tempFaktorNatJur = 1m)
    {
        // Without flat coefficients the factor is 1, so the scaled amount is returned as computed.
        return (this.ShouldUseFlatCoefficients() ? this.CantonParams.NaturalPersonRate : 1.0M)
            * this.CalculateScaledAmountWithFlag(grundsteuer, councilLawYear, stichtag, calc, steuerPflichtent, tempFactorNR, tempFaktorNatJur, false);
    }

    /// <summary>
    /// Exemption is checked before any lookup. Without flat coefficients the church rate is not
    /// read, so an unknown municipality does not throw.
    /// </summary>
    public virtual decimal CalculateFullDenominatedAmount(string municipalityName, EnmDenomination denomination, decimal grundsteuer, int councilLawYear, int stichtag = 0, bool calc = false, int steuerPflichtent = 0, decimal tempFactorNR = 1m, decimal tempFaktorNatJur = 1m, string key = null, bool exempt = false)
    {
        if (exempt)
        {
            return 0.0M;
        }

        decimal rate = this.ShouldUseFlatCoefficients() ? this.CalculateKindedAmount(municipalityName, denomination, key, EnmTaxKind.Income) : 0.0M;
        if (rate == decimal.Zero)
        {
            return rate;
        }

        return this.CalculateScaledAmountWithFlag(grundsteuer, councilLawYear, stichtag, calc, steuerPflichtent, tempFactorNR, tempFaktorNatJur, false) * rate;
    }

    public virtual decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams myParams, EnmLegalBodyType enmLegalBodyType, decimal profit, decimal capital, string municipalityName, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m, decimal amount5 = 0m, int steuerPflichtdauer = -1)
    {
        decimal tax = this.CalculateLegalBodyTaxH(myParams, enmLegalBodyType, profit, capital, amount1, amount2, amount3, amount4, amount5, steuerPflichtdauer, false);
        decimal rate = this.CalculateLegalTaxByKind(municipalityName, EnmTaxKindLegal.Capital);
        return tax * rate;
    }

    /// <summary>
    /// Gets the church tax rate of a municipality for a denomination.
    /// </summary>
    public virtual decimal CalculateKindedAmount(string municipalityName, EnmDenomination denomination, string key, EnmTaxKind taxKind = EnmTaxKind.Income)
    {
        // Throws for an unknown municipality rather than returning 0, while a missing church
        // period or entry gives 0. The entry's Income value is returned for every taxKind.
        var municipality = this.CantonData.FindByName(municipalityName);
        if (municipality == null)
        {
            Log.ErrorFormat("Municipality '{0}' is not valid in canton '{1}' in year '{2}'", municipalityName, this.CantonName, this.TaxYear);
            throw new InvalidMunicipalityException(municipalityName, this.CantonName);
        }

        var period = municipality.ChurchFor(denomination).FindPeriod(this.TaxYear, this.IsLegalBody);
        if (period != null)
        {
            var entry = this.FindChurchEntry(key, period);
            if (entry == null)
            {
                return 0.0M;
            }

            return entry.Income;
        }

        return 0.0M;
    }

    public virtual string FormatDenominatedLabel(string municipalityName, EnmDenomination denomination, string key = null, bool forLegalBodies = false)
    {
        // Legal bodies get the church profit rate without any municipality check or validity mark.
        decimal factor = this.CantonParams.ChurchRateInPercent ? 100.0M : 1.0M;
        if (forLegalBodies)
        {
            return NumberStringExtensions.TrimTrailingZeros((this.CalculateLegalTaxByKind(municipalityName, EnmTaxKindLegal.Profits) * factor).ToString(CultureInfo.InvariantCulture));
        }

        var municipality = this.CantonData.FindByName(municipalityName);
        if (municipality == null)
        {
            return null;
        }

        var period = municipality.ChurchFor(denomination).FindPeriod(this.TaxYear, this.IsLegalBody);
        if (period != null)
        {
            decimal rate = this.CalculateKindedAmount(municipalityName, denomination, key, EnmTaxKind.Income) * factor;
            string text = NumberStringExtensions.TrimTrailingZeros(rate.ToString(CultureInfo.InvariantCulture));
            // Marks come from FindEntry with the municipality name, not from the designation
            // fallback of CalculateKindedAmount. A provisional entry shows two asterisks even when
            // its period ended before TaxYear.
            var entry = period.Entries.FindEntry(key, municipalityName);
            if (entry != null)
            {
                if (entry.IsProvisional)
                {
                    text += DoubleWildcardMark;
                }
                else if (period.ToYear < this.TaxYear)
                {
                    text += WildcardMark;
                }
            }

            return text;
        }

        return null;
    }

    public virtual decimal CalculateTariffByText(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, string code)
    {
        // An unknown municipality gives rate 0, so the result is 0 rather than an exception.
        return this.CalculateTariffByCode(enmTarif, waehrung, mySteuerbares, code, false) * this.CalculateTaxByKind(municipalityName, EnmTaxKind.Income);
    }

    public virtual decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, string code)
    {
        // A positive PensionTaxRate replaces the natural-person rate.
        decimal rate = this.CantonParams.PensionTaxRate > decimal.Zero ? this.CantonParams.PensionTaxRate : this.CantonParams.NaturalPersonRate;
        return this.CalculateTariffByCode(enmTarif, waehrung, mySteuerbares, code, false) * rate;
    }

    public virtual decimal GetLegalBodyTaxRate(EnmTaxKindLegal kindOfTax, EnmLegalBodyType legalBodyType)
    {
        // Example: NaturalPersonRate 1.0, LegalPersonRate 0.9 and LegalPersonCapitalRate 0 give
        // 0.9 for both kinds. A capital rate of 0.5 would change only the Capital result.
        decimal rate = this.GetDefaultLegalRate(legalBodyType);
        if (kindOfTax == EnmTaxKindLegal.Capital)
        {
            rate = this.ApplyCapitalRate(rate, legalBodyType);
        }

        return rate;
    }

    public virtual decimal GetDefaultLegalRate(EnmLegalBodyType legalBodyType)
    {
        decimal rate = this.CantonParams.NaturalPersonRate;
        if (this.CantonParams.LegalPersonRate > decimal.Zero)
        {
            rate = this.CantonParams.LegalPersonRate;
        }

        return rate;
    }

    public virtual decimal ApplyCapitalRate(decimal rate, EnmLegalBodyType legalBodyType)
    {
        if (this.CantonParams.LegalPersonCapitalRate > decimal.Zero)
        {
            rate = this.CantonParams.LegalPersonCapitalRate;
        }

        return rate;
    }

    public virtual decimal CalculateLegalBodyTaxC(TaxesLegalBodiesParams myParams, EnmLegalBodyType enmLegalBodyType, decimal profit, decimal capital, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m)
    {
        return this.CalculateLegalBodyTaxG(myParams, enmLegalBodyType, profit, capital, amount1, amount2, amount3, amount4, false) * this.GetLegalBodyTaxRate(EnmTaxKindLegal.Profits, enmLegalBodyType);
    }

    public virtual decimal CalculateLegalBodyTaxD(TaxesLegalBodiesParams myParams, EnmLegalBodyType enmLegalBodyType, decimal profit, decimal capital, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m, decimal amount5 = 0m, int steuerPflichtdauer = -1)
    {
        return this.CalculateLegalBodyTaxH(myParams, enmLegalBodyType, profit, capital, amount1, amount2, amount3, amount4, amount5, steuerPflichtdauer, false) * this.GetLegalBodyTaxRate(EnmTaxKindLegal.Capital, enmLegalBodyType);
    }

    public virtual decimal CalculateIncomeTariffC(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, int person)
    {
        return this.CalculateTariffWithOption(enmTarif, waehrung, mySteuerbares, person, false) * this.CantonParams.NaturalPersonRate;
    }

    public virtual decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams myParams, EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, int person, int zuschlaege, bool withFixedTax)
    {
        decimal tax = this.CalculateAdditionalIncomeC(myParams, enmTarif, waehrung, mySteuerbares, person, zuschlaege, false);
        decimal rate = this.CantonParams.NaturalPersonRate;
        // waehrung is passed to GetFixedTax as the person count, and the fixed tax is added after
        // the rate is applied: tax 5,000 at rate 1.1 with fixed tax 24 gives 5,524.
        decimal fixedTax = this.GetFixedTax(waehrung);
        return tax * rate + (withFixedTax ? fixedTax : decimal.Zero);
    }

    public virtual string FormatText(string municipalityName, bool forLegalBodies = false)
    {
        var municipality = this.CantonData.FindByName(municipalityName);
        // Returns an empty string for an unknown municipality, whereas FormatDenomination and
        // FormatDenominatedLabel return null.
        if (municipality == null)
        {
            return string.Empty;
        }

        decimal rate;
        if (forLegalBodies)
        {
            rate = this.GetLegalBodyRate(municipalityName, EnmTaxKindLegal.Profits, EnmLegalBodyType.CorporateEntity) * (this.CantonParams.RateInPercent ? 100.0M : 1.0M);
        }
        else
        {
            rate = municipality.TaxRates.IncomeRate * (this.CantonParams.RateInPercent ? 100.0M : 1.0M);
        }

        string text = NumberStringExtensions.TrimTrailingZeros(rate.ToString(CultureInfo.InvariantCulture));
        if (municipality.TaxRates.IsProvisional)
        {
            text += DoubleWildcardMark;
        }
        else if (municipality.TaxRates.ToYear < this.TaxYear)
        {
            text += WildcardMark;
        }

        return text;
    }

    public virtual decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, EnmDenomination firstDenomination, EnmDenomination secondDenomination, string code, string firstKey = null, string secondKey = null)
    {
        decimal firstRate = this.CalculateKindedAmount(municipalityName, firstDenomination, firstKey, EnmTaxKind.Income);
        // Here only waehrung 1 uses the first rate alone. Every other value, including 0, averages
        // both rates, whereas CalculateIncomeTariffWithDenominations averages only for 2.
        if (waehrung == 1)
        {
            return this.CalculateTariffByCode(enmTarif, waehrung, mySteuerbares, code, false) * firstRate;
        }

        decimal secondRate = this.CalculateKindedAmount(municipalityName, secondDenomination, secondKey, EnmTaxKind.Income);
        return this.CalculateTariffByCode(enmTarif, waehrung, mySteuerbares, code, false) * (firstRate + secondRate) / 2.0M;
    }

    public virtual decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams myParams, EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, int person, int zuschlaege, bool withFixedTax)
    {
        decimal tax = this.CalculateAdditionalIncomeC(myParams, enmTarif, waehrung, mySteuerbares, person, zuschlaege, false);
        decimal rate = this.CalculateTaxByKind(municipalityName, EnmTaxKind.Income);
        return tax * rate;
    }

    public virtual decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams myParams, EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, EnmDenomination firstDenomination, EnmDenomination secondDenomination, int person, int zuschlaege, bool flag1, bool flag2, string firstKey = null, string secondKey = null)
    {
        // waehrung doubles as the person count for CalculateCoefficientSum.
        decimal rate = this.CalculateCoefficientSum(municipalityName, waehrung, firstDenomination, secondDenomination, firstKey, secondKey);
        return this.CalculateAdditionalIncomeC(myParams, enmTarif, waehrung, mySteuerbares, person, zuschlaege, false) * rate;
    }

    public virtual decimal CalculateCoefficientSum(string municipalityName, int persons, EnmDenomination firstDenomination, EnmDenomination secondDenomination, string firstKey = null, string secondKey = null)
    {
        decimal rate = this.CalculateKindedAmount(municipalityName, firstDenomination, firstKey, EnmTaxKind.Income);
        // Two persons average both church rates (0.10 and 0.14 give 0.12); any other count returns
        // the first rate. Both lookups throw for an unknown municipality.
        if (persons != 2)
        {
            return rate;
        }

        rate += this.CalculateKindedAmount(municipalityName, secondDenomination, secondKey, EnmTaxKind.Income);
        return rate / 2.0M;
    }

    public virtual decimal CalculateIncomeTariffD(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, int person)
    {
        decimal tax = this.CalculateTariffWithOption(enmTarif, waehrung, mySteuerbares, person, false);
        decimal rate = this.CalculateTaxByKind(municipalityName, EnmTaxKind.Income);
        return tax * rate;
    }

    public virtual decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets enmTarif, int waehrung, decimal mySteuerbares, string municipalityName, EnmDenomination firstDenomination, EnmDenomination secondDenomination, int person, string firstKey = null, string secondKey = null)
    {
        decimal firstRate = this.CalculateKindedAmount(municipalityName, firstDenomination, firstKey, EnmTaxKind.Income);
        if (waehrung != 2)
        {
            return this.CalculateTariffWithOption(enmTarif, waehrung, mySteuerbares, person, false) * firstRate;
        }

        decimal secondRate = this.CalculateKindedAmount(municipalityName, secondDenomination, secondKey, EnmTaxKind.Income);
        return this.CalculateTariffWithOption(enmTarif, waehrung, mySteuerbares, person, false) * ((firstRate + secondRate) / 2m);
    }

    public virtual TextSelector CreateTextSelector(EnmTextType textType, List<object> filterValues)
    {
        // Selectors are tried in the order they were read. The first one of the type whose filters
        // accept the values wins; null means none did.
        foreach (var textSelector in this.TextSelectors.Where(xp => xp.TextType == textType))
        {
            if (textSelector.AreFiltersSatisfied(filterValues))
            {
                return textSelector;
            }
        }

        return null;
    }

    public virtual decimal CalculateLegalBodyTaxE(TaxesLegalBodiesParams myParams, EnmLegalBodyType enmLegalBodyType, decimal profit, decimal capital, string municipalityName, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m)
    {
        return this.CalculateLegalBodyTaxG(myParams, enmLegalBodyType, profit, capital, amount1, amount2, amount3, amount4, false) * this.GetLegalBodyRate(municipalityName, EnmTaxKindLegal.Profits, enmLegalBodyType);
    }

    public virtual decimal CalculateLegalBodyTaxF(TaxesLegalBodiesParams myParams, EnmLegalBodyType enmLegalBodyType, decimal profit, decimal capital, string municipalityName, decimal amount1 = 0m, decimal amount2 = 0m, decimal amount3 = 0m, decimal amount4 = 0m, decimal amount5 = 0m, int steuerPflichtdauer = -1)
    {
        return this.CalculateLegalBodyTaxH(myParams, enmLegalBodyType, profit, capital, amount1, amount2, amount3, amount4, amount5, steuerPflichtdauer, false) * this.GetLegalBodyRate(municipalityName, EnmTaxKindLegal.Capital, enmLegalBodyType);
    }

    public virtual decimal CalculateTariffDifference(EnmTariffIncomeAssets sourceTariff, EnmTariffIncomeAssets withholdingTariff, decimal capital, out bool fromWithholding)
    {
        // Tax years before 2025 use the canton's own pension-capital scale minus the federal part.
        // From 2025 on, the withholding amount for the withholding tariff is used. The out flag
        // tells the caller which path produced the value.
        if (this.TaxYear < 2025)
        {
            fromWithholding = false;
            return this.CalculatePensionCapitalSource(sourceTariff, capital);
        }

        fromWithholding = true;
        return this.CalculatePensionCapitalFromCantonCh(withholdingTariff, capital);
    }

    public virtual decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal capital)
    {
        BracketScale scale;
        if (tariff == EnmTariffIncomeAssets.Reduced)
        {
            // The Reduced tariff reads the married scale; every other tariff reads the unmarried
            // one.
            scale = this.ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, EnmScaleMaritalStatus.Married, this.TaxYear, this.IsLegalBody);
        }
        else
        {
            scale = this.ScaleData.FindBracketScale(EnmScaleType.PensionCapitalSource, string.Empty, EnmScaleMaritalStatus.Unmarried, this.TaxYear, this.IsLegalBody);
        }

        // Capital is counted in whole thousands after subtracting 1: 150,000 gives 149 units, and
        // 1,000 gives 0. Brackets are scanned from the last one down, and the first whose X does
        // not exceed the units applies its rate Y to the whole capital. No scale, or no matching
        // bracket, leaves the tax at 0.
        decimal units = Math.Floor((capital - 1.0M) / 1000.0M);
        decimal tax = 0.0M;
        for (int i = scale == null ? -1 : scale.Brackets.Count - 1; i >= 0; i--)
        {
            var point = scale.Brackets[i];
            if (units >= point.X)
            {
                tax = capital * point.Y;
                break;
            }
        }

        // The federal calculator of the same year computes its own amount for the same tariff and
        // capital. The difference is returned, and it can be negative.
        var federal = this.TaxCalculator.GetCantonData(this.TaxYear, "CH");
        return tax - federal.CalculatePensionCapitalSource(tariff, capital);
    }

    protected virtual decimal CalculatePensionCapitalFromCantonCh(EnmTariffIncomeAssets tariff, decimal capital)
    {
        // Capital is cut to whole thousands before the lookup, so 150,999 becomes 150,000. A null
        // withholding counts as 0, and a negative result is raised to 0.
        decimal roundedCapital = Math.Floor(capital / 1000m) * 1000m;
        decimal? withholding = WithholdingCalculator.Instance.CalculateWithholding(this.TaxYear, this.CantonName, tariff, roundedCapital);
        return Math.Max(decimal.Zero, withholding.GetValueOrDefault());
    }

    public virtual decimal CalculateDeductionAmount(EnmDeductionKind deductionKind, EnmPartnership partnership, int secondPillar, decimal children, decimal firstAmount, decimal secondAmount, decimal income = 0m, decimal assets = 0m)
    {
        decimal result = default(decimal);
        switch (deductionKind)
        {
            case EnmDeductionKind.InsurancePrimes:
                // Insurance premiums are taken from the schedule without the premium cap:
                // unlimited is true, all contributions are zero, and children is passed as the
                // dependent count.
                result = this.CalculateInsuranceDeduction(partnership, (EnmWithSecondPillar)secondPillar, true, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, 2m, children, decimal.Zero, decimal.Zero).CombinedDeduction;
                break;
            case EnmDeductionKind.OccupationsExpenses:
            {
                var occupation = this.DeductionData.Occupation;
                decimal firstIncome = firstAmount;
                decimal secondIncome = secondAmount;
                decimal firstDeduction;
                // Each earner's deduction is the base amount plus factor times income, clamped to
                // the range. With base 0, factor 0.03, minimum 2,000 and maximum 4,000: income
                // 50,000 gives 1,500, raised to 2,000; income 200,000 gives 6,000, cut to 4,000.
                // Non-positive income gives 0.
                if (firstIncome > decimal.Zero)
                {
                    firstDeduction = occupation.BaseAmount + occupation.Factor * firstIncome;
                    if (firstDeduction < occupation.MinAmount)
                    {
                        firstDeduction = occupation.MinAmount;
                    }

                    if (firstDeduction > occupation.MaxAmount)
                    {
                        firstDeduction = occupation.MaxAmount;
                    }
                }
                else
                {
                    firstDeduction = 0.0M;
                }

                decimal secondDeduction;
                // The second earner counts only for married or registered partners.
                if ((partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership) && secondIncome > decimal.Zero)
                {
                    secondDeduction = occupation.BaseAmount + occupation.Factor * secondIncome;
                    if (secondDeduction < occupation.MinAmount)
                    {
                        secondDeduction = occupation.MinAmount;
                    }

                    if (secondDeduction > occupation.MaxAmount)
                    {
                        secondDeduction = occupation.MaxAmount;
                    }
                }
                else
                {
                    secondDeduction = 0.0M;
                }

                result = firstDeduction + secondDeduction;
                break;
            }

            case EnmDeductionKind.SecondEarner:
                return this.CalculateSecondEarnerDeduction(partnership, firstAmount, secondAmount, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero, decimal.Zero);
            case EnmDeductionKind.Children:
                // Uses 31 December of the tax year as the reference date and no child list. Each
                // of the (int)children children, with any fraction truncated, therefore counts
                // with part 1 and age 0.
                result = this.CalculateChildrenDeduction(new DateTime(this.TaxYear, 12, 31), (int)children, decimal.One, null, income).Total;
                break;
            case EnmDeductionKind.Personal:
            {
                var personal = this.DeductionData.Personal;
                decimal incomePart;
                // Couples get the income-based part unless it is limited to single parents. That
                // part is clamped between VariableMin and VariableMax, and the married amount plus
                // a per-child amount is added.
                if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
                {
                    if (personal.VariableRate > decimal.Zero && !personal.VariableSingleParentOnly)
                    {
                        incomePart = income * personal.VariableRate;
                        if (incomePart < personal.VariableMin)
                        {
                            incomePart = personal.VariableMin;
                        }

                        if (incomePart > personal.VariableMax)
                        {
                            incomePart = personal.VariableMax;
                        }
                    }
                    else
                    {
                        incomePart = 0.0M;
                    }

                    result = incomePart + personal.Married + personal.MarriedPerChild * children;
                }
                else if (partnership == EnmPartnership.SingleParent || partnership == EnmPartnership.Cohabiting)
                {
                    // Single parents and cohabiting persons get the income part only when they
                    // have children. A cohabiting person without SingleParentIncludesCohabiting,
                    // or without children, keeps result 0 and ends up with the general amount
                    // only.
                    if (personal.VariableRate > decimal.Zero && children > decimal.Zero)
                    {
                        incomePart = income * personal.VariableRate;
                        if (incomePart < personal.VariableMin)
                        {
                            incomePart = personal.VariableMin;
                        }

                        if (incomePart > personal.VariableMax)
                        {
                            incomePart = personal.VariableMax;
                        }
                    }
                    else
                    {
                        incomePart = 0.0M;
                    }

                    if (partnership == EnmPartnership.SingleParent || (personal.SingleParentIncludesCohabiting && children > decimal.Zero))
                    {
                        result = incomePart + personal.SingleParent + personal.SingleParentPerChild * children;
                    }
                }
                else
                {
                    result = personal.SingleAdult;
                }

                // The general amount is added for every partnership type.
                result += personal.General;
                break;
            }

            case EnmDeductionKind.Assets:
                // The asset deduction reuses the children routine with the same defaults: a
                // couple, single-parent or single base amount plus per-child amounts.
                result = this.CalculateChildrenDeductionTotal(new DateTime(this.TaxYear, 12, 31), partnership, (int)children, decimal.One, null, income, assets);
                break;
            case EnmDeductionKind.ThirdPillar3a:
                // secondPillar counts the partners who have a second pillar. For couples, 1 means
                // the first partner has one and the second does not; singles treat 1 and 2 alike.
                // Any other value leaves the result at 0.
                if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
                {
                    switch (secondPillar)
                    {
                        case 0:
                            result = this.CalculateThirdPillarLimit(firstAmount, this.TaxYear, false) + this.CalculateThirdPillarLimit(secondAmount, this.TaxYear, false);
                            break;
                        case 1:
                            result = this.CalculateThirdPillarLimit(firstAmount, this.TaxYear, true) + this.CalculateThirdPillarLimit(secondAmount, this.TaxYear, false);
                            break;
                        case 2:
                            result = this.CalculateThirdPillarLimit(firstAmount, this.TaxYear, true) + this.CalculateThirdPillarLimit(secondAmount, this.TaxYear, true);
                            break;
                    }
                }
                else
                {
                    switch (secondPillar)
                    {
                        case 0:
                            result = this.CalculateThirdPillarLimit(firstAmount, this.TaxYear, false);
                            break;
                        case 1:
                        case 2:
                            result = this.CalculateThirdPillarLimit(firstAmount, this.TaxYear, true);
                            break;
                    }
                }

                break;
            default:
                result = 0.0M;
                break;
        }

        return result;
    }

    public virtual decimal CalculateSecondEarnerDeduction(EnmPartnership partnership, decimal firstIncome, decimal secondIncome, decimal firstDeduction1, decimal secondDeduction1, decimal firstDeduction2, decimal secondDeduction2, decimal firstDeduction3, decimal secondDeduction3)
    {
        decimal result = default(decimal);
        // Both partners need positive gross income. Each net income subtracts its three deductions
        // before the lower net income is compared with zero.
        if ((partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
            && firstIncome > 0.0M
            && secondIncome > 0.0M)
        {
            decimal firstNet = firstIncome;
            decimal secondNet = secondIncome;
            firstNet -= firstDeduction1;
            secondNet -= secondDeduction1;
            firstNet -= firstDeduction2;
            secondNet -= secondDeduction2;
            firstNet -= firstDeduction3;
            secondNet -= secondDeduction3;
            // Example: net incomes of 60,000 and 10,000 pass 10,000 to ClampDeduction.
            decimal lowerIncome = firstNet;
            if (secondNet < firstNet)
            {
                lowerIncome = secondNet;
            }

            if (lowerIncome > decimal.Zero)
            {
                result = this.ClampDeduction(lowerIncome);
            }
        }

        return result;
    }

    protected decimal ClampDeduction(decimal income)
    {
        var secondEarner = this.DeductionData.SecondEarner;
        // The factor times income is capped at Maximum, raised to Minimum, then cut to the income
        // itself. With factor 0.5, minimum 8,000 and maximum 13,000: income 10,000 gives 8,000,
        // income 6,000 gives 6,000, and income 40,000 gives 13,000.
        return Math.Min(Math.Max(Math.Min(income * secondEarner.Factor, secondEarner.Maximum), secondEarner.Minimum), income);
    }

    public virtual DeductionInsurance CalculateInsuranceDeduction(EnmPartnership partnership, EnmWithSecondPillar secondPillar, bool unlimited, decimal firstContribution, decimal secondContribution, decimal premiums, decimal premiumReduction, decimal otherContribution, decimal unusedAmount, decimal factor, decimal childrenCount, decimal supportedPersonsCount, decimal otherDependentsCount)
    {
        var result = new DeductionInsurance();
        var insurance = this.DeductionData.Insurance;
        decimal dependents = childrenCount + supportedPersonsCount + otherDependentsCount;
        decimal deduction;

        // Couples choose the base by how many partners have a second pillar. Singles get the
        // without amount for None and the with amount otherwise. An undefined enum value gives 0.
        if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
        {
            switch (secondPillar)
            {
                case EnmWithSecondPillar.None:
                    deduction = insurance.MarriedWithoutS3;
                    break;
                case EnmWithSecondPillar.OnePartnerOrSingle:
                    deduction = insurance.MarriedHalfS3;
                    break;
                case EnmWithSecondPillar.TwoPartners:
                    deduction = insurance.MarriedWithS3;
                    break;
                default:
                    deduction = 0.0M;
                    break;
            }
        }
        else if (secondPillar == EnmWithSecondPillar.None)
        {
            deduction = insurance.SingleWithoutS3;
        }
        else if (secondPillar == EnmWithSecondPillar.OnePartnerOrSingle || secondPillar == EnmWithSecondPillar.TwoPartners)
        {
            deduction = insurance.SingleWithS3;
        }
        else
        {
            deduction = 0.0M;
        }

        // Each dependent adds a per-child amount. The None and half variants fall back to PerChild
        // when they are zero, and a single person with one pillar uses PerChild directly.
        if (secondPillar == EnmWithSecondPillar.None)
        {
            deduction += dependents * (insurance.PerChildWithoutS3 == decimal.Zero ? insurance.PerChild : insurance.PerChildWithoutS3);
        }
        else if (secondPillar == EnmWithSecondPillar.OnePartnerOrSingle)
        {
            if (partnership == EnmPartnership.Single)
            {
                deduction += dependents * insurance.PerChild;
            }
            else
            {
                deduction += dependents * (insurance.PerChildHalfS3 == decimal.Zero ? insurance.PerChild : insurance.PerChildHalfS3);
            }
        }
        else
        {
            deduction += dependents * insurance.PerChild;
        }

        // Only a limited, non-flat deduction is capped by the actual costs. A schedule amount of
        // 5,000 with premiums 4,000, reduction 1,000 and contributions 500 gives 3,500. Negative
        // net premiums count as 0.
        if (!unlimited && !insurance.IsFlatRate)
        {
            deduction = Math.Min(deduction, Math.Max(decimal.Zero, premiums - premiumReduction) + firstContribution + secondContribution + otherContribution);
        }

        result.CombinedDeduction = deduction;
        return result;
    }

    public virtual decimal CalculateChildrenDeductionTotal(DateTime referenceDate, EnmPartnership partnership, int childrenCount, decimal defaultPart, IList<Child> children, decimal income, decimal assets)
    {
        int educationUntilAge;
        decimal part;
        var assetsDeduction = this.DeductionData.Assets;
        var childrenDeduction = this.DeductionData.Children;
        ChildrenCountAndResponsibility childrenInfo = null;
        // With a child list, the counter supplies the count used to choose the base amount. The
        // loop below then runs over the whole list.
        if (children != null)
        {
            childrenInfo = ChildrenCountCalculator.Instance.GetChildrenCountAndResponsibility(children, referenceDate);
            childrenCount = childrenInfo.ChildrenCount;
        }

        decimal total;
        // The single-parent amount requires a positive amount and children. When a list is given
        // and the under-18 rule applies, it also requires at least one child under 18. A
        // cohabiting person gets the single amount unless CohabitingLikeSingleParent is set.
        if (partnership == EnmPartnership.Married || partnership == EnmPartnership.RegisteredPartnership)
        {
            total = assetsDeduction.MarriedAmount;
        }
        else if (assetsDeduction.SingleParentAmount > decimal.Zero
            && childrenCount > 0
            && (childrenInfo == null || !assetsDeduction.SingleParentUnder18 || childrenInfo.ChildrenUntil18Count > 0))
        {
            total = assetsDeduction.SingleParentAmount;
            if (partnership == EnmPartnership.Cohabiting && !assetsDeduction.CohabitingLikeSingleParent)
            {
                total = assetsDeduction.SingleAmount;
            }
        }
        else
        {
            total = assetsDeduction.SingleAmount;
        }

        if (children != null)
        {
            childrenCount = children.Count;
        }

        for (int i = 0; i < childrenCount; i++)
        {
            Child child = null;
            if (children != null)
            {
                child = children[i];
            }

            int age = 0;
            educationUntilAge = 18;
            part = 1.0M;
            if (child == null)
            {
                part = defaultPart;
            }
            else if (child.ParentPart == ChildrenResponsibilityType.Half)
            {
                part = 0.5M;
            }
            else if (child.ParentPart == ChildrenResponsibilityType.None)
            {
                part = default(decimal);
            }

            if (child != null && child.DateOfBirth.HasValue)
            {
                // Age is the difference in years, minus one when the birthday has not yet been
                // reached by the reference date. A child born 15 June 2010 is 14 on 31 December
                // 2024; one born 31 December 2011 is 13 on that date. A child without a birth date
                // keeps age 0.
                age = referenceDate.Year - child.DateOfBirth.Value.Year;
                if (child.DateOfBirth > referenceDate.AddYears(-age))
                {
                    age--;
                }

                educationUntilAge = child.EducationUntilAge;
            }

            // A child counts when all of these hold: its age is not negative; it is under the
            // adult age or, with ChildUnder18 off, still in education; its part is positive; and
            // it passes at least one configured age limit, where StandardAge 0 switches the limits
            // off. Each such child adds PerChildAmount times its part.
            if (age >= 0
                && (age < TaxConstants.AdultAge || (age < educationUntilAge && !assetsDeduction.ChildUnder18))
                && part > decimal.Zero
                && (childrenDeduction.StandardAge == decimal.Zero
                    || age < childrenDeduction.StandardAge
                    || age < childrenDeduction.Age1
                    || age < childrenDeduction.Age2
                    || age < childrenDeduction.Age3
                    || age < childrenDeduction.Age4))
            {
                total += assetsDeduction.PerChildAmount * part;
            }
        }

        return total;
    }

    public virtual ChildrenDeduction CalculateChildrenDeduction(DateTime referenceDate, int childrenCount, decimal defaultPart, IList<Child> children, decimal income)
    {
        var childrenDeduction = this.DeductionData.Children;
        // Children come from the list when one is given. Otherwise there are childrenCount
        // anonymous children, each with part defaultPart and age 0.
        var result = new ChildrenDeduction { DeductionChildList = new List<DeductionChild>() };
        if (children != null)
        {
            childrenCount = children.Count;
        }

        for (int i = 0; i < childrenCount; i++)
        {
            Child child = null;
            if (children != null)
            {
                child = children[i];
            }

            DeductionChild deductionChild = null;
            int age = 0;
            int educationUntilAge = 18;
            var habitation = ChildrenHabitationType.Home;
            decimal part = 1.0M;

            if (child == null)
            {
                part = defaultPart;
            }
            else if (child.ParentPart == ChildrenResponsibilityType.Half)
            {
                part = 0.5M;
            }
            else if (child.ParentPart == ChildrenResponsibilityType.None)
            {
                part = default(decimal);
            }

            if (child != null && child.DateOfBirth.HasValue)
            {
                age = referenceDate.Year - child.DateOfBirth.Value.Year;
                if (child.DateOfBirth > referenceDate.AddYears(-age))
                {
                    age--;
                }

                educationUntilAge = child.EducationUntilAge;
                habitation = child.HabitationType;
            }

            // Skipped children get no entry, so they do not count toward the second- and
            // third-child supplements.
            if (age < 0 || !(age < TaxConstants.AdultAge || age < educationUntilAge) || part <= decimal.Zero)
            {
                continue;
            }

            // Without a list or staged ages, the standard amount applies below StandardAge, or at
            // every age when StandardAge is 0. Otherwise the first stage whose age limit exceeds
            // the child's age applies, and an older child gets no entry.
            if (child == null || childrenDeduction.Age1 == decimal.Zero)
            {
                if (age < childrenDeduction.StandardAge || childrenDeduction.StandardAge == decimal.Zero)
                {
                    deductionChild = new DeductionChild { SocialDeduction = childrenDeduction.Standard * part };
                }
            }
            else if (age < childrenDeduction.Age1)
            {
                deductionChild = new DeductionChild { SocialDeduction = childrenDeduction.Amount1 * part };
            }
            else if (age < childrenDeduction.Age2)
            {
                deductionChild = new DeductionChild { SocialDeduction = childrenDeduction.Amount2 * part };
            }
            else if (age < childrenDeduction.Age3)
            {
                deductionChild = new DeductionChild { SocialDeduction = childrenDeduction.Amount3 * part };
            }
            else if (age < childrenDeduction.Age4)
            {
                deductionChild = new DeductionChild { SocialDeduction = childrenDeduction.Amount4 * part };
            }

            if (deductionChild == null)
            {
                continue;
            }

            deductionChild.Id = child == null ? 0 : child.Id;
            deductionChild.DeductionPart = part;
            // Supplements count accepted children, not input positions. With Standard 6,000,
            // Kind2Deduction 1,000, no third-child supplement and parts 1, 1 and 0.5, the children
            // get 6,000, 7,000 and 3,500.
            if (result.DeductionChildList.Count >= 1 && childrenDeduction.Kind2Deduction > decimal.Zero)
            {
                deductionChild.SocialDeduction += childrenDeduction.Kind2Deduction * part;
            }

            if (result.DeductionChildList.Count >= 2 && childrenDeduction.Kind3Deduction > decimal.Zero)
            {
                deductionChild.SocialDeduction += childrenDeduction.Kind3Deduction * part;
                // With ThirdChildAppliesToAll, the first two accepted children receive the
                // third-child supplement once, when the third is accepted. Each of them is
                // weighted by its own part.
                if (childrenDeduction.Kind3ForAll && result.DeductionChildList.Count == 2)
                {
                    result.DeductionChildList[0].SocialDeduction += childrenDeduction.Kind3Deduction * result.DeductionChildList[0].DeductionPart;
                    result.DeductionChildList[1].SocialDeduction += childrenDeduction.Kind3Deduction * result.DeductionChildList[1].DeductionPart;
                }
            }

            // Childcare applies below ChildcareMaxAge when income is under the limit or no limit
            // is set. Externally housed children add ForeignDays weighted by their part.
            if (age < childrenDeduction.ChildcareMaxAge
                && (income < childrenDeduction.IncomeLimit || childrenDeduction.IncomeLimit == decimal.Zero))
            {
                deductionChild.CareDeduction = childrenDeduction.Childcare * part;
            }

            if (habitation == ChildrenHabitationType.External)
            {
                deductionChild.SocialDeduction += childrenDeduction.ForeignDays * part;
            }

            result.DeductionChildList.Add(deductionChild);
        }

        // The total sums the social and care parts of every entry.
        result.Total = result.DeductionChildList.Sum(xp => xp.SocialDeduction + xp.CareDeduction);
        return result;
    }

    public virtual decimal CalculateFlaggedAmount(decimal amount, int persons, int year, bool flag = false, bool asShare = false, bool withoutDeduction = false)
    {
        // An amount under the allowance gives 0 before any deduction; otherwise the deduction is
        // subtracted unless withoutDeduction is set. Example: 125,678 minus 5,000, with rounding
        // 100, truncates 120,678 to 120,600. With asShare the result is 120,600 / 125,678, about
        // 0.96.
        if (amount < this.CantonParams.MunicipalAllowance)
        {
            return 0.0M;
        }

        decimal taxable = amount - (withoutDeduction ? decimal.Zero : this.CantonParams.MunicipalDeduction);
        if (taxable <= 0.0M)
        {
            return 0.0M;
        }

        if (this.CantonParams.MunicipalRounding > 0.0M)
        {
            taxable = decimal.Truncate(taxable / this.CantonParams.MunicipalRounding) * this.CantonParams.MunicipalRounding;
        }

        // Guards the division for asShare.
        if (amount <= 0.0M)
        {
            return 0.0M;
        }

        if (asShare)
        {
            return taxable / amount;
        }

        return taxable;
    }

    public virtual decimal CalculateLegalTaxByKind(string municipalityName, EnmTaxKindLegal kindOfTax = EnmTaxKindLegal.Profits)
    {
        // Church rates for legal bodies: Profits and Capital pick their respective getters, and
        // any other kind gives 0.
        decimal rate = 0.0M;
        if (kindOfTax == EnmTaxKindLegal.Profits)
        {
            rate = this.GetProfitBaseRate(municipalityName);
        }
        else if (kindOfTax == EnmTaxKindLegal.Capital)
        {
            rate = this.GetCapitalBaseRate(municipalityName);
        }

        return rate;
    }

    public virtual decimal GetProfitBaseRate(string municipalityName)
    {
        decimal rate;
        // With per-municipality church rates, the municipality's ChurchProfitRate is used, and an
        // unknown name gives 0. Otherwise one canton-wide church rate is returned.
        if (this.CantonParams.ChurchRatePerMunicipality)
        {
            var municipality = this.CantonData.FindByName(municipalityName);
            if (municipality == null)
            {
                return 0.0M;
            }

            rate = municipality.TaxRates.ChurchProfitRate;
        }
        else
        {
            rate = this.CantonParams.LegalPersonChurchRate;
        }

        return rate;
    }

    public virtual decimal GetCapitalBaseRate(string municipalityName)
    {
        decimal rate;
        if (this.CantonParams.ChurchRatePerMunicipality)
        {
            var municipality = this.CantonData.FindByName(municipalityName);
            if (municipality == null)
            {
                return 0.0M;
            }

            // The capital rate falls back to the profit rate when it is not positive.
            rate = municipality.TaxRates.ChurchCapitalRate > decimal.Zero
                ? municipality.TaxRates.ChurchCapitalRate
                : municipality.TaxRates.ChurchProfitRate;
        }
        else
        {
            rate = this.CantonParams.LegalPersonChurchRate;
        }

        return rate;
    }

    public virtual decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal amount1, decimal amount2, decimal amount3, decimal amount4, decimal amount5 = 0m, int count = 0)
    {
        return decimal.Zero;
    }

    public virtual decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship degreeOfRelationship, bool flag = false)
    {
        // Returns the same allowance for every degree of relationship in this class.
        return this.CantonParams.InheritanceAllowance;
    }

    /// <summary>
    /// Gets the factor for the tax years 2020 to 2025 from the special profit tax rate, otherwise from the given function.
    /// </summary>
    /// <param name="participationDeemedStandard">The value multiplied with the special rate.</param>
    /// <param name="retrieveParameterBy">Calculation function used outside those years.</param>
    protected decimal CalculateWithPeriodFactor(decimal participationDeemedStandard, Func<decimal> retrieveParameterBy)
    {
        // The delegate is invoked only outside 2020–2025. For 2023, a standard value of 100 with
        // special rate 0.5 gives 50 without calling it.
        decimal au;
        if (this.TaxYear >= 2020 && this.TaxYear <= 2025)
        {
            au = participationDeemedStandard * this.CantonParams.ProfitTaxSpecialRate;
        }
        else
        {
            au = retrieveParameterBy();
        }

        return au;
    }

    protected bool IsWithinLimit(bool considered, decimal amount)
    {
        if (!considered)
        {
            return false;
        }

        // Uses the IdealProfitLimit value copied into BaseRate. A non-positive limit means no
        // amount is within it, and an amount equal to the limit counts as within.
        decimal limit = this.BaseRate;
        return limit > decimal.Zero && amount <= limit;
    }

    protected bool IsWithinSecondLimit(bool considered, decimal amount)
    {
        if (!considered)
        {
            return false;
        }

        // Same rule, using the IdealCapitalLimit value held in MinimumAmount.
        decimal limit = this.MinimumAmount;
        return limit > decimal.Zero && amount <= limit;
    }

    protected decimal GetClampedAmount(bool considered)
    {
        if (!considered)
        {
            return decimal.Zero;
        }

        // Returns the IdealCapitalAllowance value held in MaximumAmount, with negative values
        // raised to 0.
        decimal amount = this.MaximumAmount;
        return Math.Max(decimal.Zero, amount);
    }

    public static List<string> GetCantonCodes()
    {
        // Returns a new list of 27 codes on each call. FL and BUND are accepted by CreateForCanton
        // but are not in this list.
        return new List<string> { "AG", "AI", "AR", "BE", "BL", "BS", "FR", "GE", "GL", "GR", "JU", "LU", "NE", "NW", "OW", "SG", "SH", "SO", "SZ", "TG", "TI", "UR", "VD", "VS", "ZG", "ZH", "CH" };
    }

    public virtual decimal CalculateAssetsDeduction(TaxesAssetsParams myParams, TaxesAssetsResults results, decimal amount)
    {
        return 0.0M;
    }

    public virtual decimal CalculateIncomeDeduction(TaxesIncomeParams myParams, TaxesIncomeResults results, decimal amount)
    {
        return 0.0M;
    }

    public virtual decimal ApplyScaleRounding(decimal amount, EnmScaleType scaleType)
    {
        // Negative amounts become 0 first. Income and profit go to FloorToMultiple with 100,
        // assets and capital with 1000, and other scale types are returned unchanged.
        if (amount < decimal.Zero)
        {
            return decimal.Zero;
        }

        if (this.IsFlatRate)
        {
            return amount;
        }

        switch (scaleType)
        {
            case EnmScaleType.Income:
            case EnmScaleType.Profit:
                return DateMath.FloorToMultiple(amount, 100);
            case EnmScaleType.Assets:
            case EnmScaleType.Capital:
                return DateMath.FloorToMultiple(amount, 1000);
            default:
                return amount;
        }
    }

    public virtual decimal? GetCareDeduction()
    {
        // Negative ExternalChildcare values give null; -1 is the value the overload below treats
        // as uncapped.
        if (this.DeductionData.Children.ExternalChildcare >= decimal.Zero)
        {
            return this.DeductionData.Children.ExternalChildcare;
        }

        return null;
    }

    public virtual decimal GetCareDeduction(int year, IList<ThirdPartyCareChild> children)
    {
        // Children over 14 on 31 December of the year are dropped, while a child whose age cannot
        // be determined is kept. With ExternalChildcare -1, costs count in full, weighted by
        // responsibility; otherwise each child is capped.
        var careChildren = this.GetChildrenUpTo14(year, children);
        if (this.DeductionData.Children.ExternalChildcare == decimal.MinusOne)
        {
            return careChildren.Sum(xp => xp.ThirdPartyCareCosts * xp.ResponsibilityPart);
        }

        return careChildren.Sum(xp => this.CapCareCosts(xp));
    }

    private decimal CapCareCosts(ThirdPartyCareChild child)
    {
        // The cap scales with responsibility: a limit of 10,000 at part 0.5 caps care costs of
        // 7,000 at 5,000.
        decimal maximum = this.DeductionData.Children.ExternalChildcare * child.ResponsibilityPart;
        if (child.ThirdPartyCareCosts > maximum)
        {
            return maximum;
        }

        return child.ThirdPartyCareCosts;
    }

    public virtual decimal CalculateCareDeductionWithLimit(decimal income, decimal? costs)
    {
        if (!costs.HasValue)
        {
            return decimal.Zero;
        }

        // HealthCosts -1 means costs count in full. Otherwise only the part above income times
        // HealthCosts counts: income 80,000 at 0.05 gives a threshold of 4,000, so costs of 6,500
        // yield 2,500.
        if (this.DeductionData.Miscellaneous.HealthCosts == decimal.MinusOne)
        {
            return costs.Value;
        }

        decimal threshold = income * this.DeductionData.Miscellaneous.HealthCosts;
        if (costs.Value <= threshold)
        {
            return decimal.Zero;
        }

        return costs.Value - threshold;
    }

    public decimal GetPatentBoxDeduction()
    {
        // PatentBoxData is dereferenced directly, so these getters need a SpecialMeasures block
        // for TaxYear. Negative engine values are reported as 0.
        return NonNegative(this.PatentBoxData.Engine.PatentBoxDeduction);
    }

    public decimal GetResearchDevelopmentDeduction()
    {
        return NonNegative(this.PatentBoxData.Engine.ResearchDevelopmentDeduction);
    }

    public decimal GetLimitationDeductionRate()
    {
        return NonNegative(this.PatentBoxData.Engine.LimitationDeductionRate);
    }

    public decimal? CalculatePatentBoxTax(decimal amount)
    {
        // A zero amount, or a zero factor, gives null rather than 0. The factor is the special
        // base, multiplied by the special rate when both are positive, or else whichever one is
        // positive. Base 0.9 and rate 0.1 give 0.09, so an amount of 50,000 yields 4,500.
        if (amount == decimal.Zero)
        {
            return null;
        }

        var patentbox = this.PatentBoxData.Engine;
        decimal specialRate = NonNegative(patentbox.BoxEntrySpecialTaxRate);
        decimal specialBase = NonNegative(patentbox.BoxEntrySpecialTaxBase);
        decimal factor = default(decimal);
        if (specialBase > decimal.Zero)
        {
            factor = specialBase;
        }

        if (specialRate > decimal.Zero)
        {
            factor = factor > decimal.Zero ? factor * specialRate : specialRate;
        }

        if (factor == decimal.Zero)
        {
            return null;
        }

        return amount * factor;
    }

    private static decimal NonNegative(decimal value)
    {
        if (value < decimal.Zero)
        {
            return decimal.Zero;
        }

        return value;
    }

    private decimal GetChurchFixedAmount(string municipalityName, EnmDenomination denomination, string key)
    {
        // Mirrors CalculateKindedAmount but returns the entry's fixed amount. It throws for an
        // unknown municipality and gives 0 when no period or entry exists.
        var municipality = this.CantonData.FindByName(municipalityName);
        if (municipality == null)
        {
            Log.ErrorFormat("Municipality '{0}' is not valid in canton '{1}' in year '{2}'", municipalityName, this.CantonName, this.TaxYear);
            throw new InvalidMunicipalityException(municipalityName, this.CantonName);
        }

        var period = municipality.ChurchFor(denomination).FindPeriod(this.TaxYear, this.IsLegalBody);
        if (period != null)
        {
            var entry = this.FindChurchEntry(key, period);
            if (entry == null)
            {
                return 0.0M;
            }

            return entry.FixedAmount;
        }

        return 0.0M;
    }

    private decimal GetChurchFixedTax(string municipalityName, EnmDenomination denomination)
    {
        if (!(this.CalculateKindedAmount(municipalityName, denomination, string.Empty, EnmTaxKind.Income) > decimal.Zero))
        {
            return decimal.Zero;
        }

        return this.CantonParams.FixedChurchTax;
    }

    private ChurchEntry FindChurchEntry(string key, ReligiousPeriod period)
    {
        // Three-step fallback: the entry whose designation equals key, else one with a null or
        // empty designation, else the first non-null entry. The result is null only when the
        // period has no non-null entries.
        var entry = period.Entries.FirstOrDefault(xp => xp.Designation == key);
        if (entry == null)
        {
            entry = period.Entries.FirstOrDefault(xp => string.IsNullOrEmpty(xp.Designation));
        }

        if (entry == null)
        {
            entry = period.Entries.FirstOrDefault(xp => xp != null);
        }

        return entry;
    }

    private string GetUrl(string key)
    {
        if (!this.urlMap.ContainsKey(key))
        {
            return string.Empty;
        }

        return this.urlMap[key];
    }

    internal static decimal ParseAuszahlungsParam(string auszahlungsparam, Level whatParam, int indexPerson)
    {
        // Only the empty string returns early. A null string reaches Split inside the try and ends
        // up as 0 through the catch.
        if (auszahlungsparam == "")
        {
            return decimal.Zero;
        }

        decimal result;
        try
        {
            // Persons are separated by semicolons, and each person holds comma-separated values
            // picked by level. With "10,20,30;40,50", person 2 at Level.Two reads 50, while any
            // level other than One or Two finds no third value and gives 0.
            string[] values = auszahlungsparam.Split(';');
            int index = indexPerson - 1;
            if (values.Length <= index)
            {
                Log.WarnFormat("Special value '{0}' does not contain {1} special values", auszahlungsparam, index + 1);
                throw new ArgumentException(
                    string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextArgumentInvalidSpecialValue, auszahlungsparam, index + 1),
                    "auszahlungsparam");
            }

            string personValues = values[indexPerson - 1];
            if (whatParam == Level.One)
            {
                index = 0;
            }
            else if (whatParam == Level.Two)
            {
                index = 1;
            }
            else
            {
                index = 2;
            }

            values = personValues.Split(',');
            if (values.Length > index)
            {
                decimal parsed;
                // Parsing uses invariant culture, so the point is the decimal separator; commas
                // cannot appear inside a value because they separate the values.
                if (decimal.TryParse(values[index], NumberStyles.Number, CultureInfo.InvariantCulture, out parsed))
                {
                    result = parsed;
                }
                else
                {
                    Log.WarnFormat("The special value '{0}' cannot be converted to an integer", values[index]);
                    throw new ArgumentException(
                        string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextArgumentInvalidNoInteger, values[index]),
                        "auszahlungsparam");
                }
            }
            else
            {
                result = decimal.Zero;
            }
        }
        catch (Exception ex)
        {
            // Every exception from the try is logged here and turned into 0, so callers do not see
            // it. That includes the ArgumentExceptions thrown above and the index error raised for
            // a person number below 1.
            Log.ErrorFormat(
                "Kanton.ParseAuszahlungsParam: Error='{0}'  Parameter: auszahlungsparam='{1}', whatParam='{2}', indexPerson='{3}'",
                ex.Message,
                auszahlungsparam,
                whatParam,
                indexPerson);
            result = 0.0M;
        }

        return result;
    }

    protected static string GetListItem(string myList, int itemNumber, char delimiter = ';')
    {
        // Indexes are zero-based and empty items are kept. For "a;;c", index 1 returns an empty
        // string, and index 3 throws ArgumentException after logging.
        string[] items = myList.Split(new[] { delimiter }, StringSplitOptions.None);
        if (itemNumber >= 0 && itemNumber < items.Length)
        {
            return items[itemNumber];
        }

        Log.ErrorFormat("GetListItem: parameter ItemNumber={0} is out of range.  Item list='{1}', delimiter={2}", itemNumber, myList, delimiter);
        throw new ArgumentException(
            string.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextArgumentInvalidGetListItemParam, itemNumber, myList, delimiter),
            "myList");
    }

    protected string FormatCoefficientLabel(MunicipalityData municipality, int year)
    {
        // Same marks as FormatText, but for a municipality object and an explicit year; a null
        // municipality gives an empty string.
        if (municipality == null)
        {
            return string.Empty;
        }

        decimal rate = municipality.TaxRates.IncomeRate * (this.CantonParams.RateInPercent ? 100.0M : 1.0M);
        string text = NumberStringExtensions.TrimTrailingZeros(rate.ToString(CultureInfo.InvariantCulture));
        if (municipality.TaxRates.IsProvisional)
        {
            text += DoubleWildcardMark;
        }
        else if (municipality.TaxRates.ToYear < year)
        {
            text += WildcardMark;
        }

        return text;
    }

    private decimal CalculateThirdPillarLimit(decimal income, int year, bool withSecondPillar)
    {
        // Without a second pillar, the limit is the smaller of a percentage of income and the
        // fixed maximum. With one, it is the smaller of the income and the with-pillar maximum.
        if (!withSecondPillar)
        {
            return Math.Min(
                ProvidenceDataProvider.Instance.GetThirdPillarContributionWithoutLobMaxPercentageOfNetIncome(year) * income,
                ProvidenceDataProvider.Instance.GetThirdPillarContributionWithoutLob(year));
        }

        return Math.Min(income, ProvidenceDataProvider.Instance.GetThirdPillarContributionWithLob(year));
    }

    private List<ThirdPartyCareChild> GetChildrenUpTo14(int year, IList<ThirdPartyCareChild> children)
    {
        var result = new List<ThirdPartyCareChild>();
        var referenceDate = new DateTime(year, 12, 31);
        foreach (var child in children)
        {
            int? age = DateMath.AgeInYears(child.DateOfBirth, referenceDate);
            if (age.GetValueOrDefault(14) > 14)
            {
                continue;
            }

            result.Add(child);
        }

        return result;
    }

    internal List<FilterCriterion> GetFilterCriteria(EnmTextType textType)
    {
        // Takes the first selector of the type without checking its filters, unlike
        // CreateTextSelector.
        var textSelector = this.TextSelectors.FirstOrDefault(xp => xp.TextType == textType);
        if (textSelector == null)
        {
            return null;
        }

        return textSelector.FilterCriteria;
    }

    internal virtual ContributionAmounts CalculateFakContribution(
        decimal taxableIncomeRatio,
        decimal maxAssetsLLAssetsLimit,
        decimal? maxAssetsLL,
        decimal technicalLogicSectionRealestateDemanded,
        decimal technicalLogicSectionRealestateCreditBalanceTech,
        decimal technicalLogicSectionRealestateTarget)
    {
        // Returns null when maxAssetsLL is missing or when maxAssetsLLAssetsLimit exceeds
        // taxableIncomeRatio by less than 1. The share is the total divided by the sum of the
        // three parts, times the first part, and AmountWidowed multiplies it by maxAssetsLL.
        if (!maxAssetsLL.HasValue)
        {
            return null;
        }

        if (maxAssetsLLAssetsLimit - taxableIncomeRatio < 1.0M)
        {
            return null;
        }

        var share = this.CalculateFakShare(maxAssetsLLAssetsLimit, technicalLogicSectionRealestateDemanded, technicalLogicSectionRealestateCreditBalanceTech, technicalLogicSectionRealestateTarget);

        var ret = new ContributionAmounts { Amount = share };
        ret.AmountWidowed = share * maxAssetsLL;

        return ret;
    }

    internal decimal CalculateFakShare(decimal total, decimal firstPart, decimal secondPart, decimal thirdPart)
    {
        // Example: total 900 with parts 2, 1 and 0 gives 900 / 3 × 2 = 600. A zero sum makes the
        // decimal division throw DivideByZeroException.
        return total / (firstPart + secondPart + thirdPart) * firstPart;
    }

    /// <summary>
    /// Returns the tooltip key of the contribution solution.
    /// </summary>
    /// <returns>identifier</returns>
    internal virtual string GetTooltipKey()
    {
        return "TooltipFakContributionSolution";
    }

    internal virtual Dictionary<int, decimal> GetInvestmentIncomeMap(InvestmentIncomeParams param)
    {
        return null;
    }

    public virtual decimal CalculateRangeAmount(int year, bool isProportional, decimal proportionableFactor, decimal ermessen, decimal unused)
    {
        return proportionableFactor * ermessen;
    }
}

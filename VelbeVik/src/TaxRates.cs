/*
 * Holds one period's municipal tax rates, read from a single 'polit' XML element. Every value is
 * fixed at construction in readonly fields and exposed through get-only properties. The
 * constructor reads each attribute and then rescales. The two payroll values are always divided by
 * 1000, and when ratesInPercent is set, most other decimal rates are divided by 100.
 * GetPropertyValueText returns any public property's value as text, looked up by name.
 */
using System.Globalization;
using System.Reflection;
using System.Xml.Linq;

internal class TaxRates
{
    /// <summary>
    /// Attribute names in the 'polit' element; the attributes from 'esE' onward are named inline in
    /// the constructor instead.
    /// </summary>
    private const string FromAttribute = "von";
    private const string ToAttribute = "bis";
    private const string NetPriceAttribute = "np";
    private const string ProvincialAttribute = "prov";
    private const string WealthAttribute = "verm";
    private const string MunicipalIncomeAttribute = "ggs";
    private const string ProfitTaxAttribute = "jp";
    private const string ProfitCapitalTaxAttribute = "jpkap";
    private const string ProfitIncomeTaxAttribute = "jpki";
    private const string ProfitIncomeCapitalTaxAttribute = "jpkikap";
    private const string HoldingTaxAttribute = "hldg";
    private const string CreditEligibleAttribute = "anrgsanks";
    private const string FixedAmountAttribute = "fix";
    private const string IndustryAttribute = "ind";
    private const string PayrollTaxAttribute = "lgs";
    private const string PayrollProfitTaxAttribute = "lgsjp";
    private const string MainShareAttribute = "ha";
    private const string EstateTaxAttribute = "es";
    private const string SurchargeTaxAttribute = "lasc";
    private const string LandesTaxAttribute = "ldes";
    private const string CollectiveTaxAttribute = "lcoll";
    private const string NetIncomeTaxAttribute = "lnnp";
    private const string PersonalPropertyTaxAttribute = "pp";

    /// <summary>
    /// All readonly, so the scaling below has to happen inside the constructor. Property names do
    /// not always follow field names: netPrice is exposed as IncomeRate, isProvincial as
    /// IsProvisional, and payrollTax as RealEstateRate.
    /// </summary>
    private readonly int fromYear;
    private readonly int toYear;
    private readonly decimal netPrice;
    private readonly bool isProvincial;
    private readonly decimal wealth;
    private readonly decimal municipalIncome;
    private readonly decimal profitTax;
    private readonly decimal profitCapitalTax;
    private readonly decimal profitIncomeTax;
    private readonly decimal profitIncomeCapitalTax;
    private readonly decimal holdingTax;
    private readonly bool isCreditEligible;
    private readonly decimal fixedAmount;
    private readonly decimal industry;
    private readonly decimal payrollTax;
    private readonly decimal payrollProfitTax;
    private readonly decimal mainShare;
    private readonly decimal estateTax;
    private readonly decimal surchargeTax;
    private readonly decimal landesTax;
    private readonly decimal collectiveTax;
    private readonly decimal netIncomeTax;
    private readonly decimal personalPropertyTax;
    private readonly decimal estateIncomeTax;
    private readonly decimal estateIncomeSurcharge;
    private readonly decimal estateGiftTax;
    private readonly decimal estateGiftSurcharge;
    private readonly decimal estateUnityTax;
    private readonly decimal estateUnitySurcharge;
    private readonly decimal estateConsumptionTax;
    private readonly decimal estateOtherTax;
    private readonly decimal foreignBusinessTax;
    private readonly decimal foreignEarningsTax;
    private readonly decimal foreignOtherTax;
    private readonly bool isForeignIncluded;
    private readonly decimal payrollSurcharge;

    public TaxRates(XElement element, bool ratesInPercent)
    {
        // Only the two years and 'np' are required; every other attribute falls back to the
        // default passed beside it, 0 for decimals and false for flags.
        fromYear = AttributeReader.GetRequiredInt(element, FromAttribute);
        toYear = AttributeReader.GetRequiredInt(element, ToAttribute);
        netPrice = AttributeReader.GetRequiredDecimal(element, NetPriceAttribute);
        isProvincial = AttributeReader.GetBoolOrDefault(element, ProvincialAttribute, false);
        wealth = AttributeReader.GetDecimalOrDefault(element, WealthAttribute, 0m);
        municipalIncome = AttributeReader.GetDecimalOrDefault(element, MunicipalIncomeAttribute, 0m);
        profitTax = AttributeReader.GetDecimalOrDefault(element, ProfitTaxAttribute, 0m);
        profitCapitalTax = AttributeReader.GetDecimalOrDefault(element, ProfitCapitalTaxAttribute, 0m);
        profitIncomeTax = AttributeReader.GetDecimalOrDefault(element, ProfitIncomeTaxAttribute, 0m);
        profitIncomeCapitalTax = AttributeReader.GetDecimalOrDefault(element, ProfitIncomeCapitalTaxAttribute, 0m);
        holdingTax = AttributeReader.GetDecimalOrDefault(element, HoldingTaxAttribute, 0m);
        isCreditEligible = AttributeReader.GetBoolOrDefault(element, CreditEligibleAttribute, false);
        fixedAmount = AttributeReader.GetDecimalOrDefault(element, FixedAmountAttribute, 0m);
        industry = AttributeReader.GetDecimalOrDefault(element, IndustryAttribute, 0m);
        payrollTax = AttributeReader.GetDecimalOrDefault(element, PayrollTaxAttribute, 0m);
        payrollProfitTax = AttributeReader.GetDecimalOrDefault(element, PayrollProfitTaxAttribute, 0m);
        mainShare = AttributeReader.GetDecimalOrDefault(element, MainShareAttribute, 0m);
        estateTax = AttributeReader.GetDecimalOrDefault(element, EstateTaxAttribute, 0m);
        surchargeTax = AttributeReader.GetDecimalOrDefault(element, SurchargeTaxAttribute, 0m);
        landesTax = AttributeReader.GetDecimalOrDefault(element, LandesTaxAttribute, 0m);
        collectiveTax = AttributeReader.GetDecimalOrDefault(element, CollectiveTaxAttribute, 0m);
        netIncomeTax = AttributeReader.GetDecimalOrDefault(element, NetIncomeTaxAttribute, 0m);
        personalPropertyTax = AttributeReader.GetDecimalOrDefault(element, PersonalPropertyTaxAttribute, 0m);
        estateIncomeTax = AttributeReader.GetDecimalOrDefault(element, "esE", 0m);
        estateIncomeSurcharge = AttributeReader.GetDecimalOrDefault(element, "esES", 0m);
        estateGiftTax = AttributeReader.GetDecimalOrDefault(element, "esG", 0m);
        estateGiftSurcharge = AttributeReader.GetDecimalOrDefault(element, "esGS", 0m);
        estateUnityTax = AttributeReader.GetDecimalOrDefault(element, "esU", 0m);
        estateUnitySurcharge = AttributeReader.GetDecimalOrDefault(element, "esUS", 0m);
        estateConsumptionTax = AttributeReader.GetDecimalOrDefault(element, "esKon", 0m);
        estateOtherTax = AttributeReader.GetDecimalOrDefault(element, "esX", 0m);
        foreignBusinessTax = AttributeReader.GetDecimalOrDefault(element, "fbB", 0m);
        foreignEarningsTax = AttributeReader.GetDecimalOrDefault(element, "fbE", 0m);
        foreignOtherTax = AttributeReader.GetDecimalOrDefault(element, "fbX", 0m);
        // Unlike the other flags, a missing 'fbI' counts as true.
        isForeignIncluded = AttributeReader.GetBoolOrDefault(element, "fbI", true);
        payrollSurcharge = AttributeReader.GetDecimalOrDefault(element, "lgszus", 0m);

        // Applied whatever ratesInPercent says, and these two are left out of the percent step, so
        // 'lgs'=2.5 always becomes 0.0025.
        payrollTax *= 0.001m;
        payrollProfitTax *= 0.001m;

        // Example: 'np'=115 becomes 1.15. Left unscaled in every case: fixedAmount, estateTax and
        // the three foreign values, along with the two payroll values beyond the step above.
        if (ratesInPercent)
        {
            netPrice *= 0.01m;
            wealth *= 0.01m;
            municipalIncome *= 0.01m;
            profitTax *= 0.01m;
            profitCapitalTax *= 0.01m;
            profitIncomeTax *= 0.01m;
            profitIncomeCapitalTax *= 0.01m;
            holdingTax *= 0.01m;
            industry *= 0.01m;
            mainShare *= 0.01m;
            payrollSurcharge *= 0.01m;
            surchargeTax *= 0.01m;
            landesTax *= 0.01m;
            collectiveTax *= 0.01m;
            netIncomeTax *= 0.01m;
            personalPropertyTax *= 0.01m;
            estateIncomeTax *= 0.01m;
            estateIncomeSurcharge *= 0.01m;
            estateGiftTax *= 0.01m;
            estateGiftSurcharge *= 0.01m;
            estateUnityTax *= 0.01m;
            estateUnitySurcharge *= 0.01m;
            estateConsumptionTax *= 0.01m;
            estateOtherTax *= 0.01m;
        }
    }

    /// <summary>
    /// Years exactly as given in 'von' and 'bis'; unlike the rates, they are never scaled.
    /// </summary>
    public int FromYear { get { return fromYear; } }

    public int ToYear { get { return toYear; } }

    public decimal IncomeRate { get { return netPrice; } }

    public bool IsProvisional { get { return isProvincial; } }

    public decimal Wealth { get { return wealth; } }

    /// <summary>
    /// Backed by the value read from 'ggs', divided by 100 only under ratesInPercent.
    /// </summary>
    public decimal RealEstateGainRate { get { return municipalIncome; } }

    /// <summary>
    /// ProfitRate, CapitalRate, ChurchProfitRate and ChurchCapitalRate return the 'jp', 'jpkap',
    /// 'jpki' and 'jpkikap' values, each divided by 100 when ratesInPercent was set.
    /// </summary>
    public decimal ProfitRate { get { return profitTax; } }

    public decimal CapitalRate { get { return profitCapitalTax; } }

    public decimal ChurchProfitRate { get { return profitIncomeTax; } }

    public decimal ChurchCapitalRate { get { return profitIncomeCapitalTax; } }

    public decimal HoldingTax { get { return holdingTax; } }

    public bool IsCreditEligible { get { return isCreditEligible; } }

    /// <summary>
    /// Returned exactly as read, since the percent step skips it.
    /// </summary>
    public decimal FixedAmount { get { return fixedAmount; } }

    public decimal Industry { get { return industry; } }

    /// <summary>
    /// This value and RealEstateRateLegal were already divided by 1000 in the constructor.
    /// </summary>
    public decimal RealEstateRate { get { return payrollTax; } }

    public decimal RealEstateRateLegal { get { return payrollProfitTax; } }

    public decimal MainShare { get { return mainShare; } }

    /// <summary>
    /// Read from 'es' and, unlike the 'es*' values below, never percent-scaled.
    /// </summary>
    public decimal EstateTax { get { return estateTax; } }

    public decimal SurchargeTax { get { return surchargeTax; } }

    public decimal LandesTax { get { return landesTax; } }

    public decimal CollectiveTax { get { return collectiveTax; } }

    public decimal NetIncomeTax { get { return netIncomeTax; } }

    public decimal PersonalPropertyTax { get { return personalPropertyTax; } }

    public decimal EstateIncomeTax { get { return estateIncomeTax; } }

    public decimal EstateIncomeSurcharge { get { return estateIncomeSurcharge; } }

    public decimal EstateGiftTax { get { return estateGiftTax; } }

    public decimal EstateGiftSurcharge { get { return estateGiftSurcharge; } }

    public decimal EstateUnityTax { get { return estateUnityTax; } }

    public decimal EstateUnitySurcharge { get { return estateUnitySurcharge; } }

    public decimal EstateConsumptionTax { get { return estateConsumptionTax; } }

    public decimal EstateOtherTax { get { return estateOtherTax; } }

    /// <summary>
    /// The three foreign values are never scaled, even with ratesInPercent.
    /// </summary>
    public decimal ForeignBusinessTax { get { return foreignBusinessTax; } }

    public decimal ForeignEarningsTax { get { return foreignEarningsTax; } }

    public decimal ForeignOtherTax { get { return foreignOtherTax; } }

    public bool IsForeignIncluded { get { return isForeignIncluded; } }

    /// <summary>
    /// Read from 'lgszus'; it is divided by 100 under ratesInPercent, not by the 1000 applied to
    /// the other payroll values.
    /// </summary>
    public decimal PayrollSurcharge { get { return payrollSurcharge; } }

    /// <summary>
    /// Looks up a public instance property by name, ignoring case, so 'incomerate' finds
    /// IncomeRate; an unknown name returns an empty string instead of throwing.
    /// </summary>
    public string GetPropertyValueText(string propertyName)
    {
        PropertyInfo property = typeof(TaxRates).GetProperty(propertyName, BindingFlags.GetProperty | BindingFlags.IgnoreCase | BindingFlags.Instance | BindingFlags.Public);
        if (property == null)
        {
            return string.Empty;
        }

        // The invariant culture passed here does not reach value.ToString() below, which formats
        // decimals with the current culture. Every property here is a value type, so value is not
        // null once the property exists.
        object value = property.GetValue(this, BindingFlags.GetProperty | BindingFlags.Instance, null, null, CultureInfo.InvariantCulture);
        if (value == null)
        {
            return string.Empty;
        }
        return value.ToString();
    }
}

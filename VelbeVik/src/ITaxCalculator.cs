/*
 * Declares a contract of get-only properties plus many methods that mostly return decimal amounts,
 * with a few returning strings, a text selector or a tariff value. Nothing here has a body, so
 * every result comes from the implementing class. Callers choose a method by the inputs they hold,
 * such as a tariff with income, legal-body parameters with profit and capital, or a lookup key
 * with a tax kind. Many methods end in optional parameters, so callers may leave trailing
 * arguments out.
 */
using System.Collections.Generic;
using VelbeVik;
using VelbeVik.Calculations;
using VelbeVik.Models;
using VelbeVik.TextLookup;

/// <summary>
/// The properties have getters only, so code holding an ITaxCalculator can read these values but
/// never assign them.
/// </summary>
internal interface ITaxCalculator
{
    decimal BaseRateValue { get; }

    string MainLocation { get; }

    int CantonOrderNumber { get; }

    bool HasSpecialRule { get; }

    bool HasReducedRate { get; }

    bool HasReducedCapitalRate { get; }

    /// <summary>
    /// The upper and lower limits are separate decimals, and nothing in the contract requires
    /// LowerRateLimit to be at or below UpperRateLimit.
    /// </summary>
    decimal UpperRateLimit { get; }

    decimal LowerRateLimit { get; }

    string ListedCodes { get; }

    bool IsPartialTaxation { get; }

    bool HasCapitalTax { get; }

    bool HasProfitTax { get; }

    bool HasWealthTax { get; }

    bool HasSocialTax { get; }

    int RoundingDigits { get; }

    string FormatDenomination(string text, EnmDenomination denomination);

    decimal CalculateBaseDeduction(bool flag);

    decimal CalculateExtendedDeduction(bool flag);

    /// <summary>
    /// CalculateIncomeTariffA, B, C and D take exactly the same five parameters, so overloading
    /// cannot tell them apart and callers must choose the variant by its name.
    /// </summary>
    decimal CalculateIncomeTariffA(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, int cantonId);

    decimal CalculateIncomeTariffB(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, int cantonId);

    /// <summary>
    /// The variant by option has this same parameter list, while the variant by code takes extra as
    /// a string. Both trailing texts default to null, so implementations receive null when callers
    /// omit them.
    /// </summary>
    decimal CalculateIncomeTariffWithDenominations(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, EnmDenomination canton, EnmDenomination commune, int extra, string text1 = null, string text2 = null);

    /// <summary>
    /// Looks up by a string key and an EnmTaxKind, while CalculateLegalTaxByKind takes the same key
    /// with an EnmTaxKindLegal instead.
    /// </summary>
    decimal CalculateTaxByKind(string key, EnmTaxKind taxKind);

    /// <summary>
    /// Returns a string rather than an amount. When omitted, option arrives as 0 and person as an
    /// empty string rather than null.
    /// </summary>
    string technicalLogicSection(EnmTaxKind taxKind, EnmPartnership partnership, int option = 0, string person = "");

    /// <summary>
    /// Has the same parameters and default as CalculateTariffWithOption, so only the method name
    /// separates the two.
    /// </summary>
    decimal CalculateTariffWithFlag(EnmTariffIncomeAssets tariff, int id, decimal income, int cantonId, bool flag = false);

    decimal GetFixedTax(int id);

    decimal CalculateLookupAmount(string key, int id);

    decimal CalculateDenominatedAmountA(string key, int id, EnmDenomination denomination, string field);

    decimal CalculateDenominatedAmountB(string key, int id, EnmDenomination denomination, string field);

    decimal CalculateAdjustedAmount(decimal amount, bool flag1, bool flag2);

    decimal CalculateNamedAmount(string name, decimal amount, bool flag1, bool flag2);

    decimal CalculateAgeBasedAmount(int age, bool flag);

    decimal CalculateLegalBodyAmount(decimal amount, string field, EnmLegalBodyType legalBodyType);

    decimal CalculateRangeAmount(int id, bool flag, decimal amount1, decimal amount2, decimal amount3);

    /// <summary>
    /// Legal-body variants A to H all begin with the params object, the legal body type, profit and
    /// capital. B, D, F and H add value5 and a seat that defaults to -1, and H also adds an
    /// optional flag. C, D, G and H drop the string field. G has no optional parameters and ends in
    /// a required bool.
    /// </summary>
    decimal CalculateLegalBodyTaxA(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, string field, decimal value1 = 0m, decimal value2 = 0m, decimal value3 = 0m, decimal value4 = 0m);

    /// <summary>
    /// The two factors default to 1m rather than 0m, here and in the scaled and fully denominated
    /// variants, so an omitted factor arrives as one.
    /// </summary>
    decimal CalculatePeriodAmount(string key, decimal amount, int period, int option = 0, bool flag = false, int extra = 0, decimal factor1 = 1m, decimal factor2 = 1m);

    decimal CalculateScaledAmount(decimal amount, int id, int option = 0, bool flag = false, int extra = 0, decimal factor1 = 1m, decimal factor2 = 1m);

    decimal CalculateFullDenominatedAmount(string key, EnmDenomination denomination, decimal amount, int id, int option = 0, bool flag = false, int extra = 0, decimal factor1 = 1m, decimal factor2 = 1m, string text = null, bool flag2 = false);

    decimal CalculateLegalBodyTaxB(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, string field, decimal value1 = 0m, decimal value2 = 0m, decimal value3 = 0m, decimal value4 = 0m, decimal value5 = 0m, int seat = -1);

    decimal CalculateKindedAmount(string key, EnmDenomination denomination, string field, EnmTaxKind taxKind = EnmTaxKind.Income);

    string FormatDenominatedLabel(string text, EnmDenomination denomination, string field = null, bool flag = false);

    decimal CalculateTariffByText(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, string text);

    decimal CalculateTariffByTextAlt(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, string text);

    decimal CalculateLegalBodyTaxC(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal value1 = 0m, decimal value2 = 0m, decimal value3 = 0m, decimal value4 = 0m);

    decimal CalculateLegalBodyTaxD(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal value1 = 0m, decimal value2 = 0m, decimal value3 = 0m, decimal value4 = 0m, decimal value5 = 0m, int seat = -1);

    decimal CalculateIncomeTariffC(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, int cantonId);

    /// <summary>
    /// Additional-income variants A and B take the params object with tariff, id, income, deduction
    /// index, canton id, seat and flag, and C has the same list without the deduction index. The
    /// full variant replaces the canton id with canton and commune denominations and adds an extra
    /// int, a second flag and two optional texts.
    /// </summary>
    decimal CalculateAdditionalIncomeA(TaxesIncomeAdditionalParams parameters, EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, int cantonId, int seat, bool flag);

    string FormatText(string text, bool flag = false);

    string FormatDefaultText(bool flag = false);

    decimal CalculateTariffWithDenominationsByCode(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, EnmDenomination canton, EnmDenomination commune, string extra, string text1 = null, string text2 = null);

    decimal CalculateAdditionalIncomeB(TaxesIncomeAdditionalParams parameters, EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, int cantonId, int seat, bool flag);

    decimal CalculateAdditionalIncomeFull(TaxesIncomeAdditionalParams parameters, EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, EnmDenomination canton, EnmDenomination commune, int seat, int extra, bool flag1, bool flag2, string text1 = null, string text2 = null);

    decimal CalculateIncomeTariffD(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, int cantonId);

    decimal CalculateIncomeTariffWithDenominationsByOption(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, EnmDenomination canton, EnmDenomination commune, int extra, string text1 = null, string text2 = null);

    /// <summary>
    /// Parameters travel as a List&lt;object&gt;, so their count and types are not checked at
    /// compile time and must match what the implementation reads for the given text type.
    /// </summary>
    TextSelector CreateTextSelector(EnmTextType textType, List<object> parameters);

    decimal CalculateLegalBodyTaxE(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, string field, decimal value1 = 0m, decimal value2 = 0m, decimal value3 = 0m, decimal value4 = 0m);

    decimal CalculateLegalBodyTaxF(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, string field, decimal value1 = 0m, decimal value2 = 0m, decimal value3 = 0m, decimal value4 = 0m, decimal value5 = 0m, int seat = -1);

    /// <summary>
    /// Because the bool is an out parameter, every implementation must assign it before returning,
    /// and callers receive it alongside the decimal.
    /// </summary>
    decimal CalculateTariffDifference(EnmTariffIncomeAssets tariff1, EnmTariffIncomeAssets tariff2, decimal income, out bool flag);

    decimal CalculatePensionCapitalSource(EnmTariffIncomeAssets tariff, decimal income);

    /// <summary>
    /// Of the five amounts, only the fifth may be omitted, and it then arrives as 0m.
    /// </summary>
    decimal CalculateDeductionAmount(EnmDeductionKind deductionKind, EnmPartnership partnership, int id, decimal amount1, decimal amount2, decimal amount3, decimal amount4, decimal amount5 = 0m);

    decimal CalculateFlaggedAmount(decimal amount, int id, int option, bool flag1 = false, bool flag2 = false, bool flag3 = false);

    decimal CalculateLegalTaxByKind(string key, EnmTaxKindLegal taxKind);

    decimal CalculatePartnershipAmount(EnmPartnership partnership, decimal profit, decimal reserves, decimal assets, decimal realEstate, decimal value = 0m, int id = 0);

    decimal CalculateRelationshipDeduction(EnmDegreeOfRelationship relationship, bool flag = false);

    decimal CalculateAdditionalIncomeC(TaxesIncomeAdditionalParams parameters, EnmTariffIncomeAssets tariff, int id, decimal income, int cantonId, int seat, bool flag);

    decimal CalculateLegalBodyTaxG(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal value1, decimal value2, decimal value3, decimal value4, bool flag);

    decimal CalculateScaledAmountWithFlag(decimal amount, int id, int option = 0, bool flag = false, int extra = 0, decimal factor1 = 1m, decimal factor2 = 1m, bool flag2 = false);

    decimal CalculateLegalBodyTaxH(TaxesLegalBodiesParams parameters, EnmLegalBodyType legalBodyType, decimal profit, decimal capital, decimal value1 = 0m, decimal value2 = 0m, decimal value3 = 0m, decimal value4 = 0m, decimal value5 = 0m, int seat = -1, bool flag = false);

    decimal CalculateTariffWithOption(EnmTariffIncomeAssets tariff, int id, decimal income, int cantonId, bool flag = false);

    decimal CalculateTariffByCode(EnmTariffIncomeAssets tariff, int id, decimal income, string deductionIndex, bool flag = false);

    decimal CalculatePayeeTax(EnmTaxKind taxKind, EnmTaxPayee taxPayee, string taxKey, decimal taxValue, EnmDegreeOfRelationship relationship, decimal amount = 0m);

    /// <summary>
    /// Returns a tariff enum value rather than an amount, taking the partnership and two flags as
    /// its only inputs.
    /// </summary>
    EnmTariffIncomeAssets ResolveTariffIncomeAssets(EnmPartnership partnership, bool flag1, bool flag2);
}

/*
 * Converts between a semicolon-separated string of optional decimals and the canton-specific extra
 * inputs of an assets tax calculation. The constructor splits the string, and a switch on the
 * canton shortname decides which positions fill which nullable properties; some cantons are read
 * only after a given year. GetAdditionalParamString goes the other way, writing values in a fixed
 * field order per canton. Both sides use the invariant culture, so the number format does not
 * depend on the current culture. Properties a canton does not use stay null, and so does every
 * property for an unknown shortname.
 */
using System;
using System.Globalization;

namespace VelbeVik
{
    [Serializable]
    public class TaxesAssetsAdditionalParams
    {
        /// <summary>
        /// Leaves every property null, the same result as the other constructor with an unknown
        /// canton or an empty string.
        /// </summary>
        public TaxesAssetsAdditionalParams()
        {
        }

        /// <summary>
        /// Rules for every canton: an empty field becomes null, though in several cantons an empty
        /// RatedefIncome falls back to TaxableIncome. Non-numeric text makes decimal.Parse throw
        /// FormatException, so no object is built. Fields past those a canton reads are ignored,
        /// and too few fields skip the whole canton block. Trailing separators count, so "5;" has
        /// two fields.
        /// </summary>
        public TaxesAssetsAdditionalParams(int year, string shortnameCanton, string specialValue)
        {
            CultureInfo ki = CultureInfo.InvariantCulture;
            // Starts empty so that a null or empty specialValue fails every length check below and
            // sets nothing, rather than being split into one empty field.
            var strAdditionalParams = new string[] { };
            if (!string.IsNullOrEmpty(specialValue))
            {
                strAdditionalParams = specialValue.Split(';');
            }
            // The match is exact and case-sensitive, so "ag" goes to the default branch and sets
            // nothing.
            switch (shortnameCanton)
            {
                case "AG":
                    // Years up to 2013 set nothing. Example "1000;200;800": NetIncome 1000,
                    // IncomeTaxes 200, TaxableIncome 800, and RatedefIncome copies 800 because
                    // there is no fourth field.
                    if (year > 2013 && strAdditionalParams.Length >= 2)
                    {
                        // NumberStyles.Number with the invariant culture accepts a sign, a point
                        // as decimal separator and commas as group separators, so "1,250.5" reads
                        // as 1250.5.
                        NetIncome = strAdditionalParams[0] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[0], NumberStyles.Number, ki);
                        IncomeTaxes = strAdditionalParams[1] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[1], NumberStyles.Number, ki);
                        if (strAdditionalParams.Length >= 3)
                        {
                            TaxableIncome = strAdditionalParams[2] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[2], NumberStyles.Number, ki); ;
                        }
                        // Assigned after the optional third field, so with only two fields both
                        // stay null; a non-empty fourth field overrides it.
                        RatedefIncome = TaxableIncome;
                        if (strAdditionalParams.Length >= 4)
                        {
                            RatedefIncome = strAdditionalParams[3] == string.Empty ? TaxableIncome : decimal.Parse(strAdditionalParams[3], NumberStyles.Number, ki);
                        }
                    }
                    break;
                case "AI":
                    if (year > 2010 && strAdditionalParams.Length >= 2)
                    {
                        PrivilegedDividend = strAdditionalParams[0] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[0], NumberStyles.Number, ki);
                        RatedefIncome = strAdditionalParams[1] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[1], NumberStyles.Number, ki);
                        // Zero, not null, marks a missing third field, while an empty third field
                        // gives null: "10;20" yields TotalAssets 0 but "10;20;" yields null.
                        TotalAssets = decimal.Zero;
                        if (strAdditionalParams.Length >= 3)
                        {
                            TotalAssets = strAdditionalParams[2] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[2], NumberStyles.Number, ki);
                        }
                    }
                    break;
                case "BE":
                    // No year gate here; one field is enough.
                    if (strAdditionalParams.Length >= 1)
                    {
                        InvestmentIncome = strAdditionalParams[0] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[0], NumberStyles.Number, ki);
                    }
                    break;
                case "BS":
                    // BS needs all three fields; "100;;" sets InvestmentIncome 100 and the other
                    // two null. A fourth field, which GetAdditionalParamString writes, is read
                    // into PrivilegedDividend.
                    if (strAdditionalParams.Length >= 3)
                    {
                        InvestmentIncome = strAdditionalParams[0] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[0], NumberStyles.Number, ki);
                        SocialDeductionsIncome = strAdditionalParams[1] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[1], NumberStyles.Number, ki);
                        RatedefIncome = strAdditionalParams[2] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[2], NumberStyles.Number, ki);
                        if (strAdditionalParams.Length >= 4)
                        {
                            PrivilegedDividend = strAdditionalParams[3] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[3], NumberStyles.Number, ki);
                        }
                    }
                    break;
                case "VS":
                    // Only the first field is required: "50" sets InvestmentIncome to 50 and
                    // leaves TaxableIncome and RatedefIncome null, while "50;300" gives both of
                    // them 300.
                    if (strAdditionalParams.Length >= 1)
                    {
                        InvestmentIncome = strAdditionalParams[0] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[0], NumberStyles.Number, ki);
                        if (strAdditionalParams.Length >= 2)
                        {
                            TaxableIncome = strAdditionalParams[1] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[1], NumberStyles.Number, ki);
                        }
                        if (strAdditionalParams.Length >= 3)
                        {
                            RatedefIncome = strAdditionalParams[2] == string.Empty ? TaxableIncome : decimal.Parse(strAdditionalParams[2], NumberStyles.Number, ki);
                        }
                        else
                        {
                            RatedefIncome = TaxableIncome;
                        }
                    }
                    break;
                case "VD":
                case "GE":
                    // VD and GE share one layout of three to five fields. The first field goes to
                    // NetIncomeDeducted, which no other canton sets, while
                    // GetAdditionalParamString fills that position from netIncome.
                    if (strAdditionalParams.Length >= 3)
                    {
                        NetIncomeDeducted = strAdditionalParams[0] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[0], NumberStyles.Number, ki);
                        InvestmentIncome = strAdditionalParams[1] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[1], NumberStyles.Number, ki);
                        TaxableIncome = strAdditionalParams[2] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[2], NumberStyles.Number, ki);
                        RatedefIncome = TaxableIncome;
                        if (strAdditionalParams.Length >= 4)
                        {
                            RatedefIncome = strAdditionalParams[3] == string.Empty ? TaxableIncome : decimal.Parse(strAdditionalParams[3], NumberStyles.Number, ki);
                        }
                        if (strAdditionalParams.Length >= 5)
                        {
                            IncomeTaxes = strAdditionalParams[4] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[4], NumberStyles.Number, ki);
                        }
                    }
                    break;
                case "TI":
                    // Years up to 2018 set nothing. The layout is InvestmentIncome and
                    // TaxableIncome, then an optional RatedefIncome, where empty means
                    // TaxableIncome, and an optional IncomeTaxes.
                    if (year > 2018 && strAdditionalParams.Length >= 2)
                    {
                        InvestmentIncome = strAdditionalParams[0] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[0], NumberStyles.Number, ki);
                        TaxableIncome = strAdditionalParams[1] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[1], NumberStyles.Number, ki);
                        RatedefIncome = TaxableIncome;
                        if (strAdditionalParams.Length >= 3)
                        {
                            RatedefIncome = strAdditionalParams[2] == string.Empty ? TaxableIncome : decimal.Parse(strAdditionalParams[2], NumberStyles.Number, ki);
                        }
                        if (strAdditionalParams.Length >= 4)
                        {
                            IncomeTaxes = strAdditionalParams[3] == string.Empty ? (decimal?)null : decimal.Parse(strAdditionalParams[3], NumberStyles.Number, ki);
                        }
                    }
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the string the constructor reads. Each value is written with the invariant
        /// culture in the canton's field order, and a null becomes an empty field while its
        /// separator stays, so all-null AG input gives ";;;". An unknown canton returns an empty
        /// string. TotalAssets and NetIncomeDeducted have no parameter, and only AI checks the year
        /// here. AG and TI are written for any year, while the constructor reads them only after
        /// 2013 and 2018.
        /// </summary>
        public static string GetAdditionalParamString(int year, string shortnameCanton, decimal? investmentIncome, decimal? privilegedDividend,
            decimal? taxableIncome, decimal? ratedefIncome, decimal? netIncome, decimal? socialDeductionsIncome, decimal? incomeTaxes)
        {
            string strAdditionalParams = string.Empty;
            switch (shortnameCanton)
            {
                case "AG":
                    // decimal.ToString keeps the scale, so 1500.50m is written as "1500.50" and
                    // parses back to the same value.
                    strAdditionalParams = $"{netIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                                          $"{incomeTaxes?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{taxableIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{ratedefIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty}";
                    break;
                case "BE":
                    strAdditionalParams = $"{investmentIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty}";
                    break;
                case "BS":
                    strAdditionalParams = $"{investmentIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{socialDeductionsIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{ratedefIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{privilegedDividend?.ToString(CultureInfo.InvariantCulture) ?? string.Empty}";
                    break;
                case "AI":
                    // Years up to 2010 return an empty string. Only two fields are written, so
                    // reading the result back sets TotalAssets to zero.
                    if (year > 2010)
                    {
                        strAdditionalParams = $"{privilegedDividend?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                                              $"{ratedefIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty}";
                    }
                    break;
                case "VS":
                    strAdditionalParams = $"{investmentIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{taxableIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{ratedefIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty}";
                    break;
                case "VD":
                case "GE":
                    strAdditionalParams = $"{netIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{investmentIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{taxableIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{ratedefIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{incomeTaxes?.ToString(CultureInfo.InvariantCulture) ?? string.Empty}";
                    break;
                case "TI":
                    strAdditionalParams = $"{investmentIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{taxableIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{ratedefIncome?.ToString(CultureInfo.InvariantCulture) ?? string.Empty};" +
                        $"{incomeTaxes?.ToString(CultureInfo.InvariantCulture) ?? string.Empty}";
                    break;
                default:
                    break;
            }
            return strAdditionalParams;
        }

        public decimal? InvestmentIncome { get; set; }

        public decimal? PrivilegedDividend { get; set; }

        public decimal? TaxableIncome { get; set; }

        /// <summary>
        /// AG, VS, VD, GE and TI fall back to TaxableIncome when this field is empty or absent; AI
        /// and BS leave it null when empty.
        /// </summary>
        public decimal? RatedefIncome { get; set; }

        /// <summary>
        /// Set only by the AI branch and never written by GetAdditionalParamString.
        /// </summary>
        public decimal? TotalAssets { get; set; }

        public decimal? NetIncome { get; set; }

        public decimal? SocialDeductionsIncome { get; set; }

        public decimal? IncomeTaxes { get; set; }

        public decimal? NetIncomeDeducted { get; set; }
    }
}

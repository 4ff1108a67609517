/*
 * Supplies the small selector, predicate and cell-factory methods that the repartition protocol
 * document uses to read per-domicile income, tax and asset figures. One shared instance, Instance,
 * holds them so they can be passed around as delegates. Three of the methods also lazily cache
 * their filter delegates in fields, so Any does not receive a newly allocated delegate on each
 * call. Getters that read the optional taxable-value and tax sub-results return null, or zero for
 * some totals, when that sub-result is absent. Getters that read DetailResult.RepartitionAssets or
 * IncomeDetails dereference without checks, while the per-item real estate and business getters
 * accept null items and yield empty text or null.
 */
namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    using System;
    using System.Linq;
    using LorroTia.EvriVia.Utilities;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
    using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
    using LorroTia.SelneRel.ReportingInterfaces.Parameter;
    using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
    using TaxableValueResult = SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeTaxableValueResult;
    using TaxesResult = SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.IncomeTaxesResult;

    public partial class IARepartitionProtocolDocument : ProtocolDocument
    {
        private sealed partial class DelegateCache
        {
            /// <summary>
            /// Shared instance whose methods are handed out as delegates. The lazy filters below
            /// bind to this instance rather than to this, so the cached delegate always targets the
            /// same object whichever instance first filled the cache.
            /// </summary>
            public static readonly DelegateCache Instance = new DelegateCache();

            /// <summary>
            /// Ordinal comparison is case-sensitive, so a key of "taxpayer" does not match. The
            /// static string.Equals returns false for a null key rather than throwing.
            /// </summary>
            internal bool IsTaxpayerParameter(CustomReportParameterValue parameter)
            {
                return string.Equals(parameter.ParameterKey, "Taxpayer", StringComparison.Ordinal);
            }

            /// <summary>
            /// Same test for the canton key, but Equals is called on ParameterKey itself, so a null
            /// key throws NullReferenceException instead of returning false.
            /// </summary>
            internal bool IsCantonParameter(CustomReportParameterValue parameter)
            {
                return parameter.ParameterKey.Equals("Canton", StringComparison.Ordinal);
            }

            /// <summary>
            /// Selector for the domicile's Sequence number, usable as an ordering key.
            /// </summary>
            internal int GetDomicileSequence(IncomeDomicile domicile)
            {
                return domicile.Sequence;
            }

            /// <summary>
            /// Predicate for the domicile flagged as the main tax domicile.
            /// </summary>
            internal bool IsMainDomicile(IncomeDomicile domicile)
            {
                return domicile.IsMainTaxDomicile;
            }

            /// <summary>
            /// The taxable-value getters return null when the domicile result has no
            /// TaxableValueResult, so a missing calculation is not shown as zero. The result object
            /// itself must be non-null.
            /// </summary>
            internal decimal? GetTaxableIncomeCanton(IncomeDomicileResult result)
            {
                if (result.TaxableValueResult == null)
                {
                    return null;
                }

                return result.TaxableValueResult.TaxableIncomeCanton;
            }

            /// <summary>
            /// Same null fallback, reading the privileged income total for the canton.
            /// </summary>
            internal decimal? GetPrivilegedIncomeCanton(IncomeDomicileResult result)
            {
                if (result.TaxableValueResult == null)
                {
                    return null;
                }

                return result.TaxableValueResult.PrivilegedIncomeTotalCanton;
            }

            /// <summary>
            /// Same null fallback, reading the rate-determining income for the canton.
            /// </summary>
            internal decimal? GetRatedefIncomeCanton(IncomeDomicileResult result)
            {
                if (result.TaxableValueResult == null)
                {
                    return null;
                }

                return result.TaxableValueResult.RatedefIncomeCanton;
            }

            /// <summary>
            /// Same null rule, written with a local so TaxableValueResult is read only once.
            /// </summary>
            internal decimal? GetMovablePropertyIncome(IncomeDomicileResult result)
            {
                TaxableValueResult taxableValue = result.TaxableValueResult;
                if (taxableValue == null)
                {
                    return null;
                }

                return taxableValue.MovablePropertyIncome;
            }

            /// <summary>
            /// The asset figures from the taxable-value result follow the same null fallback as the
            /// income figures.
            /// </summary>
            internal decimal? GetTaxableAssets(IncomeDomicileResult result)
            {
                if (result.TaxableValueResult == null)
                {
                    return null;
                }

                return result.TaxableValueResult.TaxableAssets;
            }

            internal decimal? GetRatedefAssets(IncomeDomicileResult result)
            {
                if (result.TaxableValueResult == null)
                {
                    return null;
                }

                return result.TaxableValueResult.RatedefAssets;
            }

            /// <summary>
            /// The remaining taxable-value getters share the local-variable form and the null
            /// fallback.
            /// </summary>
            internal decimal? GetInvestmentIncome(IncomeDomicileResult result)
            {
                TaxableValueResult taxableValue = result.TaxableValueResult;
                if (taxableValue == null)
                {
                    return null;
                }

                return taxableValue.InvestmentIncome;
            }

            internal decimal? GetNetIncome(IncomeDomicileResult result)
            {
                TaxableValueResult taxableValue = result.TaxableValueResult;
                if (taxableValue == null)
                {
                    return null;
                }

                return taxableValue.NetIncome;
            }

            internal decimal? GetRebateGe(IncomeDomicileResult result)
            {
                TaxableValueResult taxableValue = result.TaxableValueResult;
                if (taxableValue == null)
                {
                    return null;
                }

                return taxableValue.RebateGe;
            }

            internal decimal? GetSecondIncome(IncomeDomicileResult result)
            {
                TaxableValueResult taxableValue = result.TaxableValueResult;
                if (taxableValue == null)
                {
                    return null;
                }

                return taxableValue.SecondIncome;
            }

            internal decimal? GetTotalSocialDeductions(IncomeDomicileResult result)
            {
                TaxableValueResult taxableValue = result.TaxableValueResult;
                if (taxableValue == null)
                {
                    return null;
                }

                return taxableValue.TotalSocialDeductions;
            }

            /// <summary>
            /// Builds a fresh cell that is right-aligned, has no font style, empty text, no
            /// converter and no border. It differs from CreateValueCell only in the third
            /// constructor argument, which is false here and true there. The domicile passed in
            /// does not affect the cell.
            /// </summary>
            internal ProtocolCell CreateHeaderCell(IncomeDomicile domicile)
            {
                return new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, false, string.Empty, (IConverter)null, BorderStyleType.None);
            }

            /// <summary>
            /// Income-tax getters return null when IncomeTaxesResult is absent, mirroring the
            /// taxable-value getters above.
            /// </summary>
            internal decimal? GetCantonTax(IncomeDomicileResult result)
            {
                if (result.IncomeTaxesResult == null)
                {
                    return null;
                }

                return result.IncomeTaxesResult.CantonTax;
            }

            internal decimal? GetMunicipalityTax(IncomeDomicileResult result)
            {
                if (result.IncomeTaxesResult == null)
                {
                    return null;
                }

                return result.IncomeTaxesResult.MunicipalityTax;
            }

            internal decimal? GetParishTaxTotal(IncomeDomicileResult result)
            {
                if (result.IncomeTaxesResult == null)
                {
                    return null;
                }

                return result.IncomeTaxesResult.ParishTaxTotal;
            }

            /// <summary>
            /// Unlike the neighbouring getters, this total falls back to zero rather than null when
            /// IncomeTaxesResult is missing, so the result is a plain decimal. For example, a
            /// domicile without income tax results yields 0 instead of null.
            /// </summary>
            internal decimal GetIncomeTaxTotal(IncomeDomicileResult result)
            {
                TaxesResult taxes = result.IncomeTaxesResult;
                if (taxes == null)
                {
                    return decimal.Zero;
                }

                return taxes.TaxTotal;
            }

            /// <summary>
            /// Nullable combined canton, municipality and parish income tax, with the usual null
            /// fallback.
            /// </summary>
            internal decimal? GetCantonMunicipalityParishTotal(IncomeDomicileResult result)
            {
                if (result.IncomeTaxesResult == null)
                {
                    return null;
                }

                return result.IncomeTaxesResult.CantonMunicipalityParishTaxTotal;
            }

            /// <summary>
            /// Asset-tax getters mirror the income-tax ones and return null when AssetTaxesResult
            /// is absent.
            /// </summary>
            internal decimal? GetAssetCantonTax(IncomeDomicileResult result)
            {
                if (result.AssetTaxesResult == null)
                {
                    return null;
                }

                return result.AssetTaxesResult.CantonTax;
            }

            internal decimal? GetAssetMunicipalityTax(IncomeDomicileResult result)
            {
                if (result.AssetTaxesResult == null)
                {
                    return null;
                }

                return result.AssetTaxesResult.MunicipalityTax;
            }

            internal decimal? GetAssetParishTaxTotal(IncomeDomicileResult result)
            {
                if (result.AssetTaxesResult == null)
                {
                    return null;
                }

                return result.AssetTaxesResult.ParishTaxTotal;
            }

            /// <summary>
            /// Zero-on-missing variant of the asset tax total. GetAssetTaxTotal below reads the
            /// same TaxTotal but yields null instead, so choose by whether a nullable or a plain
            /// decimal is needed.
            /// </summary>
            internal decimal GetAssetTaxTotalValue(IncomeDomicileResult result)
            {
                AssetTaxesResult taxes = result.AssetTaxesResult;
                if (taxes == null)
                {
                    return decimal.Zero;
                }

                return taxes.TaxTotal;
            }

            internal decimal? GetAssetTaxTotal(IncomeDomicileResult result)
            {
                if (result.AssetTaxesResult == null)
                {
                    return null;
                }

                return result.AssetTaxesResult.TaxTotal;
            }

            /// <summary>
            /// Federal tax also falls back to zero when IncomeTaxesResult is missing, so a domicile
            /// without tax results reports 0.
            /// </summary>
            internal decimal GetFederalTax(IncomeDomicileResult result)
            {
                TaxesResult taxes = result.IncomeTaxesResult;
                if (taxes == null)
                {
                    return decimal.Zero;
                }

                return taxes.FederalTax;
            }

            /// <summary>
            /// Passes the result's own nullable total through with no sub-result check.
            /// </summary>
            internal decimal? GetTaxesTotalWithoutFederal(IncomeDomicileResult result)
            {
                return result.TaxesTotalWithoutFederal;
            }

            /// <summary>
            /// True when the domicile data carries a Country value. DomicileData itself is read
            /// without a null check.
            /// </summary>
            internal bool HasDomicileCountry(IncomeDomicile domicile)
            {
                return domicile.DomicileData.Country.HasValue;
            }

            internal string GetDomicileMunicipality(IncomeDomicile domicile)
            {
                return domicile.DomicileData.Municipality;
            }

            /// <summary>
            /// From here on, most getters read DetailResult.RepartitionAssets directly. Both
            /// DetailResult and RepartitionAssets must be non-null, or a NullReferenceException
            /// follows.
            /// </summary>
            internal bool AreRecoveryLossesAbroad(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad;
            }

            /// <summary>
            /// Returns exactly the same flag as AreRecoveryLossesAbroad.
            /// </summary>
            internal bool GetRecoveryLossesAbroadFlag(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad;
            }

            /// <summary>
            /// Same fresh right-aligned, unstyled, borderless cell as CreateHeaderCell, except that
            /// the third constructor flag is true.
            /// </summary>
            internal ProtocolCell CreateValueCell(IncomeDomicile domicile)
            {
                return new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty, (IConverter)null, BorderStyleType.None);
            }

            /// <summary>
            /// Number of real estate results for the domicile; 0 when the list is empty.
            /// </summary>
            internal int GetRealEstateResultCount(IncomeDomicileResult result)
            {
                return result.DetailResult.RealEstateResults.Count;
            }

            /// <summary>
            /// Null-check predicate that goes with the null-tolerant real estate getters below.
            /// </summary>
            internal bool IsRealEstateNotNull(IncomeDetailRealEstate realEstate)
            {
                return realEstate != null;
            }

            /// <summary>
            /// Reads Id without a null check, so it expects an item that has passed
            /// IsRealEstateNotNull.
            /// </summary>
            internal int GetRealEstateId(IncomeDetailRealEstate realEstate)
            {
                return realEstate.Id;
            }

            /// <summary>
            /// A null item yields empty text rather than null.
            /// </summary>
            internal string GetRealEstateDescription(IncomeDetailRealEstate realEstate)
            {
                return realEstate != null ? realEstate.Description : string.Empty;
            }

            /// <summary>
            /// A null result yields null. The explicit cast gives both branches of the conditional
            /// the type decimal?.
            /// </summary>
            internal decimal? GetRealEstateTaxableValue(DetailRealEstateResult realEstateResult)
            {
                return realEstateResult != null ? realEstateResult.RepartitionAssets.TaxablePropertyValue : (decimal?)null;
            }

            /// <summary>
            /// The date getters yield null both for a null item and for an item that has no such
            /// date.
            /// </summary>
            internal DateTime? GetRealEstateBuyDate(IncomeDetailRealEstate realEstate)
            {
                return realEstate != null ? realEstate.BuyDate : null;
            }

            /// <summary>
            /// Purchase and sale values come from the per-object computed result, not from the
            /// input item, and are null for a null result.
            /// </summary>
            internal decimal? GetRealEstatePurchaseValue(DetailRealEstateResult realEstateResult)
            {
                return realEstateResult != null ? realEstateResult.RepartitionAssets.PurchaseValue : null;
            }

            internal DateTime? GetRealEstateSellDate(IncomeDetailRealEstate realEstate)
            {
                return realEstate != null ? realEstate.SellDate : null;
            }

            internal decimal? GetRealEstateSellValue(DetailRealEstateResult realEstateResult)
            {
                return realEstateResult != null ? realEstateResult.RepartitionAssets.SellValue : null;
            }

            /// <summary>
            /// Repartition factor and the first repartition value, read straight from the computed
            /// detail result with no fallback.
            /// </summary>
            internal decimal GetRepartitionFactor(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.RepartitionFactor;
            }

            internal decimal GetRepartitionValueOne(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.RepartitionValueOne;
            }

            /// <summary>
            /// On the first call the filter field is empty, so a delegate for HasBuyDate is created
            /// and stored, and later calls reuse it. Any returns false for an empty RealEstates
            /// list and stops at the first item that has a buy date.
            /// </summary>
            internal bool AnyRealEstateBought(IncomeDomicile domicile)
            {
                Func<IncomeDetailRealEstate, bool> filter = BuyDateFilter;
                if (filter == null)
                {
                    filter = Instance.HasBuyDate;
                    BuyDateFilter = filter;
                }

                return domicile.IncomeDetails.RealEstates.Any(filter);
            }

            /// <summary>
            /// Null items count as not bought.
            /// </summary>
            internal bool HasBuyDate(IncomeDetailRealEstate realEstate)
            {
                return realEstate != null && realEstate.BuyDate.HasValue;
            }

            /// <summary>
            /// Purchase allocation before and after repartition, read without fallback.
            /// </summary>
            internal decimal GetAllocationPurchaseWithoutRepartition(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AllocationPurchaseWithoutRepartition;
            }

            internal decimal GetAllocationPurchase(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AllocationPurchase;
            }

            /// <summary>
            /// Same lazy caching as AnyRealEstateBought, using the sell-date filter and its own
            /// field.
            /// </summary>
            internal bool AnyRealEstateSold(IncomeDomicile domicile)
            {
                Func<IncomeDetailRealEstate, bool> filter = SellDateFilter;
                if (filter == null)
                {
                    filter = Instance.HasSellDate;
                    SellDateFilter = filter;
                }

                return domicile.IncomeDetails.RealEstates.Any(filter);
            }

            internal bool HasSellDate(IncomeDetailRealEstate realEstate)
            {
                return realEstate != null && realEstate.SellDate.HasValue;
            }

            /// <summary>
            /// Sale allocation before and after repartition, read without fallback.
            /// </summary>
            internal decimal GetAllocationSaleWithoutRepartition(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AllocationSaleWithoutRepartition;
            }

            internal decimal GetAllocationSale(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AllocationSale;
            }

            /// <summary>
            /// Same lazy caching pattern with a third field; true if any item has either a buy or a
            /// sell date.
            /// </summary>
            internal bool AnyRealEstateBoughtOrSold(IncomeDomicile domicile)
            {
                Func<IncomeDetailRealEstate, bool> filter = BuyOrSellDateFilter;
                if (filter == null)
                {
                    filter = Instance.HasBuyOrSellDate;
                    BuyOrSellDateFilter = filter;
                }

                return domicile.IncomeDetails.RealEstates.Any(filter);
            }

            /// <summary>
            /// An item with no buy date but with a sell date fails the first test and passes the
            /// second. A null item fails both tests and yields false.
            /// </summary>
            internal bool HasBuyOrSellDate(IncomeDetailRealEstate realEstate)
            {
                if (realEstate != null && realEstate.BuyDate.HasValue)
                {
                    return true;
                }

                return realEstate != null && realEstate.SellDate.HasValue;
            }

            /// <summary>
            /// Sale allocation from the perspective of the main tax domicile, read next to the
            /// plain sale allocation above.
            /// </summary>
            internal decimal GetAllocationSaleMainDomicile(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AllocationSaleFromThePerspectiveOfTheMainTaxDomicile;
            }

            internal decimal GetAssetAdjustment(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AssetAdjustment;
            }

            internal decimal GetRepartitionValueTwo(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.RepartitionValueTwo;
            }

            /// <summary>
            /// Taxable value from the canton's perspective, read without fallback.
            /// </summary>
            internal decimal GetTaxableValueCanton(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.TaxableValuePerspectiveOfCanton;
            }

            /// <summary>
            /// The movable-property getters pass the nullable values through as they are, but they
            /// still need a non-null DetailResult and RepartitionAssets.
            /// </summary>
            internal decimal? GetMovablePropertyLifeInsurance(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.MovablePropertyLifeInsurance;
            }

            internal decimal? GetMovablePropertySecurities(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.MovablePropertySecuritiesWithoutQualifiedParticipations;
            }

            internal decimal? GetMovablePropertyQualifiedParticipations(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.MovablePropertyQualifiedParticipations;
            }

            internal decimal? GetMovablePropertyUndistributedInheritances(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.MovablePropertyUndistributedInheritances;
            }

            internal decimal? GetMovablePropertyAccounts(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.MovablePropertyAccounts;
            }

            internal decimal? GetMovablePropertyVehicles(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.MovablePropertyVehicles;
            }

            internal decimal? GetMovablePropertyOtherAssets(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.MovablePropertyOtherAssets;
            }

            /// <summary>
            /// The business getters follow the real estate pattern: a result count, a null
            /// predicate, an unchecked Id, and null-tolerant description, amount and date getters.
            /// </summary>
            internal int GetBusinessResultCount(IncomeDomicileResult result)
            {
                return result.DetailResult.BusinessResults.Count;
            }

            internal bool IsBusinessNotNull(IncomeDetailBusiness business)
            {
                return business != null;
            }

            /// <summary>
            /// Expects a non-null business, as GetRealEstateId expects a non-null real estate item.
            /// </summary>
            internal int GetBusinessId(IncomeDetailBusiness business)
            {
                return business.Id;
            }

            internal string GetBusinessDescription(IncomeDetailBusiness business)
            {
                return business != null ? business.Description : string.Empty;
            }

            /// <summary>
            /// A null result yields null. The cast to decimal? makes both branches share one type,
            /// as in the getters below.
            /// </summary>
            internal decimal? GetBusinessAssets(DetailBusinessResult businessResult)
            {
                return businessResult != null ? businessResult.RepartitionAssets.BusinessAssets : (decimal?)null;
            }

            internal DateTime? GetBusinessStartDate(IncomeDetailBusiness business)
            {
                return business != null ? business.StartDate : null;
            }

            internal decimal? GetBusinessOpeningBalance(DetailBusinessResult businessResult)
            {
                return businessResult != null ? businessResult.RepartitionAssets.OpeningBalance : (decimal?)null;
            }

            internal DateTime? GetBusinessEndDate(IncomeDetailBusiness business)
            {
                return business != null ? business.EndDate : null;
            }

            internal decimal? GetBusinessLiquidationBalance(DetailBusinessResult businessResult)
            {
                return businessResult != null ? businessResult.RepartitionAssets.LiquidationBalance : (decimal?)null;
            }

            /// <summary>
            /// Tests against exact zero: 0 gives false, and any other amount, negative values
            /// included, gives true. It pairs with the getter that follows.
            /// </summary>
            internal bool HasBusinessAllocationCommencement(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.BusinessAllocationCommencement != decimal.Zero;
            }

            internal decimal GetBusinessAllocationCommencement(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.BusinessAllocationCommencement;
            }

            /// <summary>
            /// Same nonzero test for the closure allocation.
            /// </summary>
            internal bool HasBusinessAllocationClosure(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.BusinessAllocationClosure != decimal.Zero;
            }

            internal decimal GetBusinessAllocationClosure(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.BusinessAllocationClosure;
            }

            internal decimal GetBusinessTotal(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.BusinessTotal;
            }

            /// <summary>
            /// Manual allocation values come from the domicile's input details,
            /// IncomeDetails.RepartitionAssets, not from the computed DetailResult. The same
            /// nonzero test as the business Has methods applies.
            /// </summary>
            internal bool HasManualAllocationAssets(IncomeDomicile domicile)
            {
                return domicile.IncomeDetails.RepartitionAssets.ManualAllocationAssetsTotal != decimal.Zero;
            }

            internal decimal GetManualAllocationAssetsTotal(IncomeDomicile domicile)
            {
                return domicile.IncomeDetails.RepartitionAssets.ManualAllocationAssetsTotal;
            }

            /// <summary>
            /// The remaining totals, debts, quotas and net asset figures are read straight from the
            /// computed repartition assets, with no fallback.
            /// </summary>
            internal decimal GetAssetsTotal(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AssetsTotal;
            }

            internal decimal GetDebtsForDomicile(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.DebtsForDomicile;
            }

            internal decimal GetOutsideCapitalTotal(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.OutsideCapitalTotal;
            }

            internal decimal GetAssetsWithoutRepartitionTotal(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AssetsWithoutRepartitionTotal;
            }

            internal decimal GetAssetsQuotaInterCantonal(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AssetsQuotaInterCantonal;
            }

            internal decimal GetAssetsQuotaIntraCantonal(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.AssetsQuotaIntraCantonal;
            }

            internal decimal GetDebtsTotal(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.DebtsTotal;
            }

            internal decimal GetNetAssetsOne(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.NetAssetsOne;
            }

            internal decimal GetRepartitionDifference(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.RepartitionDifference;
            }

            /// <summary>
            /// Same nonzero test as the other Has methods, applied to the separately held
            /// collective assets.
            /// </summary>
            internal bool HasSeparateAssetsCollective(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.SeparateAssetsCollective != decimal.Zero;
            }

            internal decimal GetSeparateAssetsCollective(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.SeparateAssetsCollective;
            }

            /// <summary>
            /// Also read from the domicile input rather than the computed result, with the nonzero
            /// test.
            /// </summary>
            internal bool HasManualAllocationNetAssets(IncomeDomicile domicile)
            {
                return domicile.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets != decimal.Zero;
            }

            internal decimal GetManualAllocationNetAssets(IncomeDomicile domicile)
            {
                return domicile.IncomeDetails.RepartitionAssets.ManualAllocationNetAssets;
            }

            /// <summary>
            /// Second net-asset figures, the positive part and its quota, read without fallback.
            /// </summary>
            internal decimal GetNetAssetsTwoPositive(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.NetAssetsTwoPositive;
            }

            internal decimal GetNetAssetsTwoQuota(IncomeDomicileResult result)
            {
                return result.DetailResult.RepartitionAssets.NetAssetsTwoQuota;
            }
        }
    }
}

/*
 * Small helper classes that each carry one piece of state (a domicile, a list index, a set of
 * result ids, a sequence number or a page size). LINQ queries over IncomeDomicile and
 * IncomeDomicileResult data use their instance methods as predicates, selectors and cell builders
 * for the repartition protocol. Callers fill the public fields first and then pass the methods on
 * as delegates, so a field changed afterwards changes every later match. The result selectors
 * create their default predicate on the first lookup and keep it, and the credit payment sum
 * stores its selector in DelegateCache for reuse.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Localization;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument : ProtocolDocument
    {
        private sealed partial class DomicileResultFinder
        {
            /// <summary>
            /// Wraps the domicile in a DomicileIdFilter and returns the first entry of
            /// TaxPayerResult.DomicileResults whose DomicileId equals domicile.Id; First throws
            /// InvalidOperationException when none matches, so each domicile passed in must have a
            /// result.
            /// </summary>
            internal IncomeDomicileResult FindDomicileResult(IncomeDomicile domicile)
            {
                DomicileIdFilter filter = new DomicileIdFilter();
                filter.Domicile = domicile;
                return TaxPayerResult.DomicileResults.First(filter.MatchesDomicile);
            }

            /// <summary>
            /// Predicate form of the lookup, keyed by this finder's own DomicileId rather than by a
            /// domicile object.
            /// </summary>
            internal bool MatchesDomicileId(IncomeDomicileResult result)
            {
                return result.DomicileId == DomicileId;
            }
        }

        private sealed class DomicileIdFilter
        {
            /// <summary>
            /// Must be set before MatchesDomicile runs, since each call reads Domicile.Id.
            /// </summary>
            public IncomeDomicile Domicile;

            internal bool MatchesDomicile(IncomeDomicileResult result)
            {
                return result.DomicileId == Domicile.Id;
            }
        }

        private sealed class RepartitionContext
        {
            public RepartitionDomicileTypeLocalizer RepartitionTypeLocalizer;
            public IARepartitionProtocolDocument Document;
            public TariffTypeLocalizer TariffLocalizer;

            /// <summary>
            /// Builds a centered cell without border or font style, whose text is the localized
            /// repartition domicile type; result.DetailResult.RepartitionAssets must be present.
            /// </summary>
            internal ProtocolCell CreateCell(IncomeDomicileResult result)
            {
                return new ProtocolCell(ContentAlignmentType.Center,
                                        FontStyleType.None,
                                        true,
                                        RepartitionTypeLocalizer.GetLocalizedString(result.DetailResult.RepartitionAssets.DomicileType),
                                        null,
                                        BorderStyleType.None);
            }

            /// <summary>
            /// Foreign domiciles show the country name localized through the owning document's
            /// countryTypeLocalizer; without a country the canton's enum name is returned as is, so
            /// Document is read only for foreign domiciles.
            /// </summary>
            internal string DomicileLocationText(IncomeDomicile domicile)
            {
                if (!domicile.DomicileData.Country.HasValue)
                {
                    return domicile.DomicileData.Canton.ToString();
                }
                return Document.countryTypeLocalizer.GetLocalizedString(domicile.DomicileData.Country.Value);
            }

            /// <summary>
            /// Returns null instead of text when no tariff canton is set, which leaves the cell
            /// text empty.
            /// </summary>
            internal string TariffCantonText(IncomeDomicileResult result)
            {
                if (!result.TariffCanton.HasValue)
                {
                    return null;
                }
                return TariffLocalizer.GetLocalizedString(result.TariffCanton.Value);
            }
        }

        private sealed class RealEstateDetailSelector
        {
            /// <summary>
            /// Zero-based position in domicile.IncomeDetails.RealEstates; an index outside the list
            /// makes ElementAtOrDefault return null, and the Has methods then return false rather
            /// than throwing.
            /// </summary>
            public int Index;

            internal IncomeDetailRealEstate GetRealEstateAt(IncomeDomicile domicile)
            {
                return domicile.IncomeDetails.RealEstates.ElementAtOrDefault(Index);
            }

            /// <summary>
            /// True only when a real estate exists at Index and its BuyDate is set; with two
            /// entries and Index 2 the result is false.
            /// </summary>
            internal bool HasBuyDate(IncomeDomicile domicile)
            {
                IncomeDetailRealEstate realEstate = domicile.IncomeDetails.RealEstates.ElementAtOrDefault(Index);
                if (realEstate == null)
                {
                    return false;
                }
                return realEstate.BuyDate.HasValue;
            }

            internal bool HasSellDate(IncomeDomicile domicile)
            {
                IncomeDetailRealEstate realEstate = domicile.IncomeDetails.RealEstates.ElementAtOrDefault(Index);
                if (realEstate == null)
                {
                    return false;
                }
                return realEstate.SellDate.HasValue;
            }
        }

        private sealed class RealEstateResultSelector
        {
            /// <summary>
            /// Must be set before the first lookup; Contains scans it once for each candidate
            /// result.
            /// </summary>
            public IEnumerable<int> ResultIds;
            public Func<DetailRealEstateResult, bool> ResultPredicate;

            /// <summary>
            /// The default predicate is assigned on the first call and then kept, so a predicate
            /// placed in ResultPredicate beforehand replaces the id test. SingleOrDefault returns
            /// null when nothing matches and throws when two or more results match.
            /// </summary>
            internal DetailRealEstateResult FindSingleRealEstateResult(IncomeDomicileResult result)
            {
                if (ResultPredicate == null)
                {
                    ResultPredicate = ContainsResultId;
                }
                return result.DetailResult.RealEstateResults.SingleOrDefault(ResultPredicate);
            }

            internal bool ContainsResultId(DetailRealEstateResult result)
            {
                return ResultIds.Contains(result.Id);
            }
        }

        private sealed class BusinessDetailSelector
        {
            public int Index;

            internal IncomeDetailBusiness GetBusinessAt(IncomeDomicile domicile)
            {
                return domicile.IncomeDetails.Business.ElementAtOrDefault(Index);
            }

            internal bool HasStartDate(IncomeDomicile domicile)
            {
                IncomeDetailBusiness business = domicile.IncomeDetails.Business.ElementAtOrDefault(Index);
                if (business == null)
                {
                    return false;
                }
                return business.StartDate.HasValue;
            }

            internal bool HasEndDate(IncomeDomicile domicile)
            {
                IncomeDetailBusiness business = domicile.IncomeDetails.Business.ElementAtOrDefault(Index);
                if (business == null)
                {
                    return false;
                }
                return business.EndDate.HasValue;
            }
        }

        private sealed class BusinessResultSelector
        {
            public IEnumerable<int> ResultIds;
            public Func<DetailBusinessResult, bool> ResultPredicate;

            /// <summary>
            /// Same pattern as the real estate lookup: default predicate on the first call, null on
            /// no match, exception on more than one match.
            /// </summary>
            internal DetailBusinessResult FindSingleBusinessResult(IncomeDomicileResult result)
            {
                if (ResultPredicate == null)
                {
                    ResultPredicate = ContainsResultId;
                }
                return result.DetailResult.BusinessResults.SingleOrDefault(ResultPredicate);
            }

            internal bool ContainsResultId(DetailBusinessResult result)
            {
                return ResultIds.Contains(result.Id);
            }
        }

        private sealed class DebtSurplusSelector
        {
            public int Sequence;
            public Func<DebtInterestsSurplusRepartition, bool> SequencePredicate;

            /// <summary>
            /// Returns the single surplus repartition whose Sequence equals this one, or null; at
            /// most one repartition per result may carry that number.
            /// </summary>
            internal DebtInterestsSurplusRepartition FindSingleRepartition(IncomeDomicileResult result)
            {
                if (SequencePredicate == null)
                {
                    SequencePredicate = MatchesSequence;
                }
                return result.DetailResult.RepartitionIncome.DebtInterestsSurplusRepartitions.SingleOrDefault(SequencePredicate);
            }

            internal bool MatchesSequence(DebtInterestsSurplusRepartition repartition)
            {
                return repartition.Sequence == Sequence;
            }

            internal bool MatchesSequenceAlt(DebtInterestsSurplusRepartition repartition)
            {
                return repartition.Sequence == Sequence;
            }
        }

        private sealed class CreditPaymentRowContext
        {
            public CreditPaymentResult CreditPayment;
            public Func<CreditPaymentResult, bool> CreditTypePredicate;

            /// <summary>
            /// Sums the total without federal share of each credit payment whose CreditType equals
            /// that of CreditPayment. Sum over decimal? skips nulls and returns 0 when nothing
            /// matches, so payments of 100, null and 50 give 150, and no payments give 0, never
            /// null.
            /// </summary>
            internal decimal? SumCreditPayments(IncomeDomicileResult result)
            {
                if (CreditTypePredicate == null)
                {
                    CreditTypePredicate = MatchesCreditType;
                }
                IEnumerable<CreditPaymentResult> matchingPayments = result.CreditPaymentResults.Where(CreditTypePredicate);

                // Reuses the selector stored in DelegateCache and creates and stores it only while
                // that slot is still null.
                Func<CreditPaymentResult, decimal?> selector = DelegateCache.TotalPaymentsWithoutFederalSelector;
                if (selector == null)
                {
                    selector = DelegateCache.Instance.GetTotalPaymentsWithoutFederal;
                    DelegateCache.TotalPaymentsWithoutFederalSelector = selector;
                }
                return matchingPayments.Sum(selector);
            }

            internal bool MatchesCreditType(CreditPaymentResult payment)
            {
                return payment.CreditType == CreditPayment.CreditType;
            }
        }

        private sealed class LandscapePageSizeMatcher
        {
            /// <summary>
            /// Matches the column count entry with this page size and the given orientation,
            /// whereas MatchesPortrait below fixes the orientation to portrait.
            /// </summary>
            public PageSizeType PageSize;
            public bool IsLandscape;

            internal bool MatchesLandscape(ColumnCountByPageSize columnCount)
            {
                return columnCount.PageSize == PageSize && columnCount.IsLandscape == IsLandscape;
            }
        }

        private sealed class ColumnCountFilterContext
        {
            public PageSizeType PageSize;

            internal bool MatchesPortrait(ColumnCountByPageSize columnCount)
            {
                return columnCount.PageSize == PageSize && !columnCount.IsLandscape;
            }
        }
    }
}

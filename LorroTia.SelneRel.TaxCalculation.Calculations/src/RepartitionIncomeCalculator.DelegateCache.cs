/*
 * Holds one shared DelegateCache object and a long set of static delegate slots typed over the
 * domicile, detail-asset, business, real-estate, correction and debt-surplus data used by the
 * enclosing RepartitionIncomeCalculator. Every slot is a public static field with no initializer,
 * so each is null until code stores a delegate in it, and once stored it is shared by all
 * calculator instances for the life of the process. The five instance methods at the end each read
 * one value from their argument, and their signatures fit some of the slots, so delegates bound to
 * Instance can be built from them. Because the class is private and nested, only the enclosing
 * class can reach these members despite their public modifiers.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using System;
using System.Collections.Generic;

internal partial class RepartitionIncomeCalculator
{
    [Serializable]
    private sealed partial class DelegateCache
    {
        /// <summary>
        /// Created once during type initialization and never replaced, since the field is readonly.
        /// The class has no instance fields, so this object carries no state and serves only as a
        /// target for the instance methods below. Static fields are never part of a serialized
        /// instance, so serializing Instance carries none of the cached delegates.
        /// </summary>
        public static readonly RepartitionIncomeCalculator.DelegateCache Instance = new RepartitionIncomeCalculator.DelegateCache();

        /// <summary>
        /// Its type matches IsMainTaxDomicile below. Unlike Instance, this slot and every later one
        /// is writable and starts null, so a delegate must be stored before it is invoked, or the
        /// call throws NullReferenceException.
        /// </summary>
        public static Func<IncomeDomicile, bool> MainDomicilePredicate;

        /// <summary>
        /// Fits GetDomicileId or GetDomicileKeyId below, each of which maps a domicile/result pair
        /// to its key's Id.
        /// </summary>
        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, int> DomicileResultKeyIdSelector;

        /// <summary>
        /// Fits AlwaysFalse, which rejects every pair regardless of content.
        /// </summary>
        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFalsePredicate;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, int> DomicileResultKeyIdSelector2;

        /// <summary>
        /// The only slot that projects a pair to an IncomeDomicileRepartitionIncomeResult, and
        /// GetRepartitionIncome has exactly this shape.
        /// </summary>
        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, IncomeDomicileRepartitionIncomeResult> DomicileResultRepartitionSelector;

        /// <summary>
        /// An Action over a pair returns nothing, so any effect must come through members reachable
        /// from Key or Value. KeyValuePair is a struct passed by copy, so the action cannot replace
        /// the pair's entries in the source dictionary.
        /// </summary>
        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction2;

        /// <summary>
        /// The numbered decimal selectors all share the shape pair-to-decimal, so their types do
        /// not tell them apart. Which member each one reads is settled only by the delegate stored
        /// in it.
        /// </summary>
        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector2;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction3;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector3;

        /// <summary>
        /// First of the slots over a single DetailCorrectionResult rather than a pair.
        /// CantonIncomeSelector and the DetailCorrection selectors each turn one correction result
        /// into a decimal.
        /// </summary>
        public static Func<DetailCorrectionResult, decimal> CantonIncomeSelector;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction4;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector4;

        public static Func<DetailCorrectionResult, decimal> DetailCorrectionDecimalSelector2;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector5;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector6;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction5;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector7;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector8;

        public static Func<DetailCorrectionResult, decimal> DetailCorrectionDecimalSelector3;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector9;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector10;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector11;

        /// <summary>
        /// Shares the Func&lt;IncomeDomicile, bool&gt; shape of MainDomicilePredicate, so the type
        /// system lets either slot hold IsMainTaxDomicile. Only the stored delegate decides which
        /// test each slot performs.
        /// </summary>
        public static Func<IncomeDomicile, bool> DomicileNotMainPredicate;

        /// <summary>
        /// Pair filters share the shape of DomicileResultFalsePredicate, so AlwaysFalse would fit
        /// any of them.
        /// </summary>
        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFilter;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFilter2;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFilter3;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector12;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector13;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector14;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction6;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector15;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction7;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector16;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFilter4;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector17;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector18;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector19;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector20;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector21;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction8;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector22;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFilter5;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction9;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector23;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFilter6;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector24;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction10;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector25;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector26;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector27;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction11;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector28;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction12;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector29;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction13;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector30;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector31;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFilter7;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector32;

        /// <summary>
        /// Takes an IncomeDetailBusiness directly rather than a pair, unlike the
        /// DetailBusinessResult selectors further down, which read from the result side.
        /// </summary>
        public static Func<IncomeDetailBusiness, decimal> DetailBusinessDecimalSelector;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector33;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, bool> DomicileResultFilter8;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector34;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction14;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector35;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction15;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector36;

        /// <summary>
        /// A further int selector over pairs; like DomicileResultKeyIdSelector, it has the shape
        /// that GetDomicileId and GetDomicileKeyId fit.
        /// </summary>
        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, int> DomicileResultKeyIdSelector3;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector37;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, int> DomicileResultKeyIdSelector4;

        /// <summary>
        /// The debt-surplus slots work on KeyValuePair&lt;int, DebtInterestsSurplusRepartition&gt;
        /// entries, keyed by int rather than by a domicile object. None of the methods below takes
        /// this parameter type.
        /// </summary>
        public static Func<KeyValuePair<int, DebtInterestsSurplusRepartition>, decimal> DebtSurplusDecimalSelector;

        public static Func<KeyValuePair<int, DebtInterestsSurplusRepartition>, decimal> DebtSurplusDecimalSelector2;

        public static Func<KeyValuePair<int, DebtInterestsSurplusRepartition>, decimal> DebtSurplusDecimalSelector3;

        public static Func<KeyValuePair<int, DebtInterestsSurplusRepartition>, decimal> DebtSurplusDecimalSelector4;

        public static Func<KeyValuePair<int, DebtInterestsSurplusRepartition>, decimal> DebtSurplusDecimalSelector5;

        /// <summary>
        /// The one debt-surplus slot that returns the int key instead of a decimal.
        /// </summary>
        public static Func<KeyValuePair<int, DebtInterestsSurplusRepartition>, int> DebtSurplusKeySelector;

        public static Func<KeyValuePair<int, DebtInterestsSurplusRepartition>, decimal> DebtSurplusDecimalSelector6;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction16;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector38;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction17;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector39;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector40;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector41;

        /// <summary>
        /// These filters and decimal selectors take IncomeDetailAsset/DetailAssetsResult pairs.
        /// They are separate from the later slots starting at DetailAssetFilter6, which take a bare
        /// IncomeDetailAsset.
        /// </summary>
        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, bool> DetailAssetFilter;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, bool> DetailAssetFilter2;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector2;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector3;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector4;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector5;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, bool> DetailAssetFilter3;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector6;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, bool> DetailAssetFilter4;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector7;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, bool> DetailAssetFilter5;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector8;

        public static Func<KeyValuePair<IncomeDetailAsset, DetailAssetsResult>, decimal> DetailAssetDecimalSelector9;

        /// <summary>
        /// Predicate over a single correction result. CantonCorrectionSelector, which follows, also
        /// takes a DetailCorrectionResult.
        /// </summary>
        public static Func<DetailCorrectionResult, bool> DetailCorrectionFilter;

        public static Func<DetailCorrectionResult, decimal> CantonCorrectionSelector;

        public static Action<KeyValuePair<IncomeDomicile, IncomeDomicileResult>> DomicileResultAction18;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector42;

        /// <summary>
        /// A second correction filter; like DetailCorrectionFilter, it accepts any
        /// Func&lt;DetailCorrectionResult, bool&gt;.
        /// </summary>
        public static Func<DetailCorrectionResult, bool> DetailCorrectionFilter2;

        public static Func<DetailCorrectionResult, decimal> DetailCorrectionDecimalSelector5;

        public static Func<KeyValuePair<IncomeDomicile, IncomeDomicileResult>, decimal> DomicileResultDecimalSelector43;

        /// <summary>
        /// The business slots come in three shapes over IncomeDetailBusiness: filter, int key and
        /// decimal selector. There are also decimal selectors over DetailBusinessResult. The int
        /// key shape is what a grouping or dictionary key selector requires.
        /// </summary>
        public static Func<IncomeDetailBusiness, bool> DetailBusinessFilter;

        public static Func<IncomeDetailBusiness, int> DetailBusinessKeySelector;

        /// <summary>
        /// Reads from DetailBusinessResult, not from the IncomeDetailBusiness input that the
        /// neighbouring slots take.
        /// </summary>
        public static Func<DetailBusinessResult, decimal> DetailBusinessResultDecimalSelector;

        public static Func<IncomeDetailBusiness, decimal> DetailBusinessDecimalSelector2;

        public static Func<DetailBusinessResult, decimal> DetailBusinessResultDecimalSelector2;

        public static Func<IncomeDetailBusiness, decimal> DetailBusinessDecimalSelector3;

        public static Func<IncomeDetailBusiness, bool> DetailBusinessFilter2;

        public static Func<IncomeDetailBusiness, int> DetailBusinessKeySelector2;

        public static Func<DetailBusinessResult, decimal> DetailBusinessResultDecimalSelector3;

        public static Func<IncomeDetailBusiness, decimal> DetailBusinessDecimalSelector4;

        public static Func<DetailBusinessResult, decimal> DetailBusinessResultDecimalSelector4;

        public static Func<IncomeDetailBusiness, decimal> DetailBusinessDecimalSelector5;

        /// <summary>
        /// First of seven slots that each read a decimal from a DetailRealEstateResult; its
        /// siblings are RealEstateDecimalSelector2 through 7.
        /// </summary>
        public static Func<DetailRealEstateResult, decimal> RealEstateDecimalSelector;

        /// <summary>
        /// Unlike DetailAssetFilter through DetailAssetFilter5, this filter and the four selectors
        /// after it take a bare IncomeDetailAsset rather than a pair with its DetailAssetsResult.
        /// </summary>
        public static Func<IncomeDetailAsset, bool> DetailAssetFilter6;

        public static Func<IncomeDetailAsset, decimal> DetailAssetDecimalSelector10;

        public static Func<IncomeDetailAsset, decimal> DetailAssetDecimalSelector11;

        public static Func<IncomeDetailAsset, decimal> DetailAssetDecimalSelector12;

        public static Func<IncomeDetailAsset, decimal> DetailAssetDecimalSelector13;

        public static Func<DetailRealEstateResult, decimal> RealEstateDecimalSelector2;

        public static Func<DetailRealEstateResult, decimal> RealEstateDecimalSelector3;

        public static Func<DetailRealEstateResult, decimal> RealEstateDecimalSelector4;

        public static Func<DetailRealEstateResult, decimal> RealEstateDecimalSelector5;

        public static Func<DetailRealEstateResult, decimal> RealEstateDecimalSelector6;

        public static Func<DetailRealEstateResult, decimal> RealEstateDecimalSelector7;

        /// <summary>
        /// Returns the domicile's own flag with no other condition. It fits the
        /// Func&lt;IncomeDomicile, bool&gt; slots, such as MainDomicilePredicate.
        /// </summary>
        internal bool IsMainTaxDomicile(IncomeDomicile domicile)
        {
            // A null domicile is not handled here, so the member access throws rather than
            // returning false.
            return domicile.IsMainTaxDomicile;
        }

        /// <summary>
        /// Ignores Value entirely and returns the key's Id. For a pair whose Key.Id is 42 it
        /// returns 42 whatever the result holds, so two pairs whose domiciles share an Id map to
        /// the same int.
        /// </summary>
        internal int GetDomicileId(KeyValuePair<IncomeDomicile, IncomeDomicileResult> pair)
        {
            return pair.Key.Id;
        }

        /// <summary>
        /// Ignores its argument and returns false for every pair. As a Where filter it would let no
        /// entry through and yield an empty sequence; as an Any test it would give false even for a
        /// non-empty source.
        /// </summary>
        internal bool AlwaysFalse(KeyValuePair<IncomeDomicile, IncomeDomicileResult> pair)
        {
            return false;
        }

        /// <summary>
        /// Has the same body as GetDomicileId, reading pair.Key.Id, so the two return equal results
        /// for any pair and either fits the int key selector slots.
        /// </summary>
        internal int GetDomicileKeyId(KeyValuePair<IncomeDomicile, IncomeDomicileResult> pair)
        {
            return pair.Key.Id;
        }

        /// <summary>
        /// Reads two levels into the result side, first Value and then DetailResult, and returns
        /// its RepartitionIncome; the key is never consulted.
        /// </summary>
        internal IncomeDomicileRepartitionIncomeResult GetRepartitionIncome(KeyValuePair<IncomeDomicile, IncomeDomicileResult> pair)
        {
            // If Value or its DetailResult is null, this chain throws NullReferenceException
            // instead of returning null.
            return pair.Value.DetailResult.RepartitionIncome;
        }
    }
}

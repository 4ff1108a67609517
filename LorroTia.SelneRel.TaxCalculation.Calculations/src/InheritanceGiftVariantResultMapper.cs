using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;

/// <summary>
/// Calculation of InheritanceGift Variant
/// </summary>
internal class InheritanceGiftVariantResultMapper
{

    /// <summary>
    /// Calculate a Variant Result
    /// </summary>
    /// <param name="variant">Variant</param>
    /// <returns>Variant Result</returns>
    public InheritanceGiftVariantResult CreateVariantResult(InheritanceGiftVariant variant)
    {
        // Null input is rejected before a result is built.
        if (variant == null)
            throw new ArgumentNullException("variant");

        InheritanceGiftVariantResult variantResult = new InheritanceGiftVariantResult
        {
            Id = variant.Id
        };
        return variantResult;
    }

    /// <summary>
    /// Calculate all Variant Result
    /// </summary>
    /// <param name="variant">Variant</param>
    /// <param name="variantResult">Variant Result</param>
    public void SumTaxPayerAmounts(InheritanceGiftVariantResult variantResult, InheritanceGiftVariant variant)
    {
        // Requires every domicile result of every tax payer to hold a TaxableValueResult; the
        // total is the sum of all inherited amounts.
        decimal totalSuccession = variantResult.TaxPayerResults.Sum(x => x.DomicileResults.Sum(f => f.TaxableValueResult.InheritedAmount));
        SetTotalSuccession(variant, variantResult, totalSuccession);
    }

    /// <summary>
    /// 純粹為了降低圈複雜度
    /// 設定TotalSuccession 該筆檔案若有手動輸入的優先使用手動輸入的
    /// 若無手動輸入才使用計算之值
    /// </summary>
    /// <param name="variant">設定輸入</param>
    /// <param name="variantResult">金額結果</param>
    /// <param name="totalSuccession">合計金額</param>
    public void SetTotalSuccession(InheritanceGiftVariant variant, InheritanceGiftVariantResult variantResult, decimal totalSuccession)
    {
        // A manually entered total succession takes precedence over the computed sum, even when
        // that entry is zero.
        if(variant.TotalSuccession != null)
        {
            variantResult.TotalSuccession = variant.TotalSuccession.Value;
        }
        else
        {
            variantResult.TotalSuccession = totalSuccession;
        }
    }
}

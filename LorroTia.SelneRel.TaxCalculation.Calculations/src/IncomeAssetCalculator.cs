using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Wrapper;

/// <summary>
/// Per-item figures for an investment holding. Participations go through the
/// qualifying-participation rules, canton and federal each with their own thresholds; every other
/// asset type passes income and value through unchanged.
/// </summary>
internal class IncomeAssetCalculator
{
    /// <summary>
    ///  Calculates canton and optional federal profit given income detail asset.
    /// </summary>
    /// <param name="assetInput">Income detail asset to calculate.</param>
    /// <param name="isCantonOnly">If true only canton values are calculated. Otherwise federal values are calculated as well.</param>
    /// <returns><see cref="DetailAssetsResult"/>.</returns>
    public DetailAssetsResult CalculateAssetResult(TaxInputBase<IncomeDetailAsset> assetInput, bool isCantonOnly)
    {
        // Costs are negated so that adding them to income gives the net total. For example, costs
        // of 200 and income of 1000 give a total of 800.
        var result = new DetailAssetsResult
        {
            Id = assetInput.Detail.Id,

            // always set initial values for cost here...
            CostsCanton = assetInput.Detail.Costs * -1,
            CostsFederal = isCantonOnly ? (decimal?)null : assetInput.Detail.Costs * -1,
        };

        // The order matters because federal income is set after canton income. The privileged
        // dividend re-checks validity against the canton thresholds only.
        if (assetInput.Detail.AssetType == AssetType.Participation)
        {
            CalculateIncomeCantonLogic(assetInput, result);
            CalculateIncomeFederal(assetInput, result, isCantonOnly);
            CalculatePrivilegedDividendsAssetLogic(assetInput, result);
            CalculatePrivilegedDividend(assetInput, result);
        }
        else
        {
            result.IncomeCanton = assetInput.Detail.Income;
            if (!isCantonOnly)
            {
                result.IncomeFederal = assetInput.Detail.Income;
            }

            result.Asset = assetInput.Detail.Value;
        }

        // Both lookups use the item's canton and tax year, and no federal variant is used for
        // reduced taxation.
        var isReducedTaxationPossible = TaxWrapper.Instance.HasAssetIncomeReducedTaxation(assetInput.Canton, assetInput.Year);
        var qualParticipationMinPart = TaxWrapper.Instance.QualParticipationMinPart(assetInput.Year, assetInput.Canton);

        // For a participation, this flag is true only below the canton minimum part, so a
        // qualifying participation never also gets this reduction. Life insurance assets never
        // get it.
        result.AssetIncomeReducedTaxation =
            isReducedTaxationPossible &&
            assetInput.Detail.AssetType != AssetType.LifeInsurance &&
            (assetInput.Detail.AssetType != AssetType.Participation ||
                assetInput.Detail.ParticipationPart < qualParticipationMinPart);

        result.SavingInterests = CalculateSavingInterestsLogic(assetInput);

        // IncomeCanton is always set by this point, by one branch or the other, so the sum never
        // depends on an unset value.
        result.TotalIncomeCanton = result.CostsCanton + result.IncomeCanton;
        if (!isCantonOnly)
        {
            // Missing federal costs count as zero. The total is built only when federal values
            // were requested.
            result.TotalIncomeFederal = (result.CostsFederal ?? decimal.Zero) + result.IncomeFederal;
        }

        // For a participation, Asset is the value returned by GetParticipationAsset, not the raw
        // item value.
        result.TotalAsset = result.Asset;

        return result;
    }

    /// <summary>
    /// Calculate savings interest logic.
    /// </summary>
    /// <param name="assetInput">Income detail asset.</param>
    /// <returns>Income for given AssetType.</returns>
    private decimal CalculateSavingInterestsLogic(TaxInputBase<IncomeDetailAsset> assetInput)
    {
        // Only savings accounts and other foreign money count as savings interest. All other types
        // give zero.
        switch (assetInput.Detail.AssetType)
        {
            case AssetType.Savings:
            case AssetType.Account:
                return assetInput.Detail.Income;
            default:
                return decimal.Zero;
        }
    }

    /// <summary>
    /// Calculates canton income logic.
    /// </summary>
    /// <param name="assetInput">Income detail asset parameter.</param>
    /// <param name="result">Detail asset result which is updated.</param>
    private void CalculateIncomeCantonLogic(TaxInputBase<IncomeDetailAsset> assetInput, DetailAssetsResult result)
    {
        // Reset first so a non-qualifying item leaves the reduced figure at zero.
        result.IncomeCanton = decimal.Zero;
        result.IncomeReducedCanton = decimal.Zero;

        // A participation qualifies if either the part reaches the canton minimum part, or a
        // positive minimum value is configured and the item value reaches it. A minimum value of
        // zero disables the value test.
        if (!IsValidParticipationAsset(assetInput, assetInput.Canton))
        {
            result.IncomeCanton = assetInput.Detail.Income;

            return;
        }

        var hasReductionIncome = HasParticipationReductionIncome(assetInput.Year, assetInput.Canton);
        decimal participationTaxationIncome = GetParticipationTaxationIncome(assetInput.Year, assetInput.Canton, assetInput.Detail.IsBusinessAsset);

        // When the canton has a reduction on income and the taxation factor is below 1, the full
        // income is kept and flagged for partial taxation instead of being scaled down.
        if (hasReductionIncome && participationTaxationIncome < 1M)
        {
            result.IncomeReducedCanton = assetInput.Detail.Income;
            result.IncomeCanton = assetInput.Detail.Income;
            result.PartialTaxationIncome = true;
        }
        else
        {
            // Otherwise income is scaled by the factor. For example, income of 1000 with a factor
            // of 0.6 gives 600.
            result.IncomeCanton = assetInput.Detail.Income * participationTaxationIncome;
        }
    }

    /// <summary>
    /// Calculates participation asset logic.
    /// </summary>
    /// <param name="assetInput">Income detail asset parameter.</param>
    /// <param name="result">Result detail asset which is updated based on logic.</param>
    private void CalculatePrivilegedDividendsAssetLogic(
        TaxInputBase<IncomeDetailAsset> assetInput,
        DetailAssetsResult result)
    {
        // The asset figures and the partial-taxation flag for assets come wholly from the wrapper
        // and replace any earlier Asset value.
        ParticipationAssetResult participationAssetResult = default;
        Participation participationFactory = new Participation
        {
            TaxYear = assetInput.Year,
            Canton = assetInput.Canton,
            IsAssetTypeParticipation = assetInput.Detail.AssetType == AssetType.Participation,
            AmountAsset = assetInput.Detail.Value,
            AmountIncome = assetInput.Detail.Income,
            IsBusiness = assetInput.Detail.IsBusinessAsset,
            ParticipationPart = assetInput.Detail.ParticipationPart,
            IsCH = assetInput.Detail.IsCH,
        };

        participationAssetResult = TaxWrapper.Instance.GetParticipationAsset(participationFactory);
        result.AssetReduced = participationAssetResult.AssetReduced;
        result.Asset = participationAssetResult.Asset;
        result.PartialTaxationAssets = participationAssetResult.PartialTaxation;
    }

    /// <summary>
    /// Sets the privileged dividend for a valid participation asset.
    /// </summary>
    /// <param name="assetInput">Income detail asset parameter.</param>
    /// <param name="result">Detail asset result which should be updated.</param>
    private void CalculatePrivilegedDividend(TaxInputBase<IncomeDetailAsset> assetInput, DetailAssetsResult result)
    {
        // The same canton thresholds as in the canton income calculation apply, so the privileged
        // dividend is set exactly when the canton treats the item as qualifying.
        if (assetInput.Detail.AssetType == AssetType.Participation &&
            IsValidParticipationAsset(assetInput, assetInput.Canton))
        {
            result.PrivilegedDividend = assetInput.Detail.Income;
        }
    }

    /// <summary>
    /// Calculates federal income logic. Should be called after <see cref="CalculateIncomeCantonLogic"/>.
    /// </summary>
    /// <param name="assetInput">Income detail asset parameter.</param>
    /// <param name="result">Detail asset result which should be updated.</param>
    /// <param name="isCantonOnly">If true federal income is not calculated.</param>
    private void CalculateIncomeFederal(TaxInputBase<IncomeDetailAsset> assetInput, DetailAssetsResult result, bool isCantonOnly)
    {
        // Federal fields stay null when only canton values are requested.
        if (isCantonOnly)
        {
            return;
        }

        result.IncomeFederal = decimal.Zero;
        result.IncomeReducedFederal = decimal.Zero;

        // A null canton selects the federal thresholds, which can differ from the canton ones.
        if (!IsValidParticipationAsset(assetInput, null))
        {
            result.IncomeFederal = assetInput.Detail.Income;

            return;
        }

        decimal participationTaxationIncome = GetParticipationTaxationIncome(assetInput.Year, null, assetInput.Detail.IsBusinessAsset);

        // Federal income has no reduced-income branch and is always scaled by the factor.
        result.IncomeFederal = assetInput.Detail.Income * participationTaxationIncome;
    }

    /// <summary>
    /// Checks whether asset is valid participation asset.
    /// </summary>
    /// <param name="assetInput">Income detail asset to filter.</param>
    /// <param name="canton">Canton, or null for federal.</param>
    /// <returns>True if there is valid participation asset.</returns>
    private bool IsValidParticipationAsset(TaxInputBase<IncomeDetailAsset> assetInput, CantonType? canton)
    {
        var qualParticipationMinPart = TaxWrapper.Instance.QualParticipationMinPart(assetInput.Year, canton);
        var qualParticipationMinValue = TaxWrapper.Instance.QualParticipationMinValue(assetInput.Year, canton);

        // Reaching either threshold is enough. The minimum part is compared inclusively.
        return assetInput.Detail.ParticipationPart >= qualParticipationMinPart ||
            (qualParticipationMinValue > decimal.Zero && assetInput.Detail.Value >= qualParticipationMinValue);
    }

    /// <summary>
    /// Gets participation taxation income <see cref="TaxWrapper.QualParticipationTaxationIncome(int, CantonType?, bool)"/>.
    /// </summary>
    /// <param name="taxYear">Tax year.</param>
    /// <param name="canton">CantonType.</param>
    /// <param name="isBusinessAsset">Whether this is business asset or not.</param>
    /// <returns><see cref=" decimal"/>.</returns>
    private decimal GetParticipationTaxationIncome(int taxYear, CantonType? canton, bool isBusinessAsset)
    {
        return TaxWrapper.Instance.QualParticipationTaxationIncome(taxYear, canton, isBusinessAsset);
    }

    /// <summary>
    /// Gets taxation assets <see cref="TaxWrapper.QualParticipationTaxationAssets(int, CantonType, bool)"/>.
    /// </summary>
    /// <param name="assetInput">Income detail asset parameter.</param>
    /// <returns><see cref="decimal"/> for taxation assets.</returns>
    private decimal GetTaxationAssets(TaxInputBase<IncomeDetailAsset> assetInput)
    {
        return TaxWrapper.Instance.QualParticipationTaxationAssets(assetInput.Year, assetInput.Canton, assetInput.Detail.IsBusinessAsset);
    }

    /// <summary>
    /// Whether is there participation reduction <see cref="TaxWrapper.QualParticipationReductionIncome(int, CantonType?)"/>.
    /// The logic is opposite, in that way we avoid additional negation.
    /// </summary>
    /// <param name="taxYear">Tax year.</param>
    /// <param name="canton">Canton.</param>
    /// <returns>Reduction for given tax year and domicile.</returns>
    private bool HasParticipationReductionIncome(int taxYear, CantonType canton)
    {
        // The wrapper's flag is inverted here, so true means the wrapper returned false.
        return !TaxWrapper.Instance.QualParticipationReductionIncome(taxYear, canton);
    }

    /// <summary>
    /// Whether reduction on asset is possible <see cref="TaxWrapper.QualParticipationReductionAssets(int, CantonType)"/>.
    /// The logic is opposite, in that way we avoid additional negation.
    /// </summary>
    /// <param name="assetInput">Income detail asset parameter.</param>
    /// <returns>True if reduction on given year and domicile is possible.</returns>
    private bool HasParticipationReductionAsset(TaxInputBase<IncomeDetailAsset> assetInput)
    {
        // The wrapper's flag is inverted here in the same way.
        return !TaxWrapper.Instance.QualParticipationReductionAssets(assetInput.Year, assetInput.Canton);
    }
}

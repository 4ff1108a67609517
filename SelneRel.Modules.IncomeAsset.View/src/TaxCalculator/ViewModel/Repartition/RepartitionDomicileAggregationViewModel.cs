/*
 * Shows a taxpayer's domicile-aggregation repartition result to a WPF view as flat, read-only
 * nullable values, together with a validation indexer and a list of rows for debt-interest surplus
 * splits. Each value property reads through TaxPayerResult into its RepartitionAssets part or its
 * RepartitionIncome part. The view model keeps no copy of these values, so every read reflects the
 * result object the base currently holds. When the result changes, OnResultChanged first lets the
 * base react and then syncs the DebtInterestsSurplusRepartitions collection with the result's
 * cantonal splits, reusing existing rows and removing leftovers. The indexer flags any
 * manual-allocation value that is not exactly zero and passes every other column to the base.
 */
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using System.Linq;
using System.Linq.Expressions;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.Modules.IncomeAsset.View.Properties;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    /// <summary>
    /// The class declares no fields and no setters, so every displayed value is read from the
    /// base's result each time it is requested. To change what the view shows, change the result
    /// object, not this class. Every value property carries the same "DomicileResult" group tag.
    /// </summary>
    public class RepartitionDomicileAggregationViewModel : RepartitionBaseViewModel
    {
        /// <summary>
        /// The constructor is internal, so instances can only be created inside this assembly. Both
        /// arguments go to the base unchanged, and this class initializes nothing of its own.
        /// </summary>
        internal RepartitionDomicileAggregationViewModel(TaxPayerViewModel taxPayerVm,
            IncomeAssetCalculationLogic calculationLogic)
            : base(taxPayerVm, calculationLogic)
        {
        }

        #region Essential Components for RepartitionDomicileAggregationView

        #region RepartitionBusiness

        #region Business Overview

        /// <summary>
        /// The null-conditional access returns null instead of throwing when the result has no
        /// assets part. TaxPayerResult itself is not checked for null, so it must be set before any
        /// getter in this class is read. This value is one of the eleven manual-allocation values
        /// that the indexer below rejects unless they are exactly zero.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationNetAssets
        {
            get => TaxPayerResult.RepartitionAssets?.ManualAllocationNetAssets;
        }

        /// <summary>
        /// The indexer also checks this value, so any nonzero amount, positive or negative, puts
        /// the domicile-aggregation error tooltip on this column.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationTaxableAssets
        {
            get => TaxPayerResult.RepartitionAssets?.ManualAllocationTaxableAssets;
        }

        [PropertyChangedGroup("DomicileResult")]
        public string AreRecoveryLossesIncurredAbroad
        {
            // Turns the flag into display text instead of exposing the bool. With no assets part,
            // the && short-circuits before the flag is read and the "No" text is returned. With an
            // assets part whose flag is true, the "Yes" text is returned. A missing assets part
            // therefore gives the "No" text, not null as the decimal properties give.
            get =>
                TaxPayerResult.RepartitionAssets != null && TaxPayerResult.RepartitionAssets.AreRecoveryLossesIncurredAbroad
                    ? Resources.AreRecoveryLossesIncurredAbroadYes
                    : Resources.AreRecoveryLossesIncurredAbroadNo;
        }

        #endregion

        #region Assets

        /// <summary>
        /// The asset figures start here. Each getter forwards the same-named member of
        /// RepartitionAssets and gives null when that part is absent. Callers should treat null as
        /// "no assets part", which is different from a computed value of 0.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? RepartitionValueTwo
        {
            get => TaxPayerResult.RepartitionAssets?.RepartitionValueTwo;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RepartitionValueOne
        {
            get => TaxPayerResult.RepartitionAssets?.RepartitionValueOne;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableValuePerspectiveOfCanton
        {
            // The value is passed through unchanged. This class does not recompute it from the
            // movable-property and business figures below.
            get => TaxPayerResult.RepartitionAssets?.TaxableValuePerspectiveOfCanton;
        }

        /// <summary>
        /// This class does no arithmetic. The canton total and the items below it (life insurance
        /// through accounts) are read separately, so they agree only as far as the result object
        /// makes them agree.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyTotalCanton
        {
            get => TaxPayerResult.RepartitionAssets?.MovablePropertyTotalCanton;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyLifeInsurance
        {
            get => TaxPayerResult.RepartitionAssets?.MovablePropertyLifeInsurance;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertySecuritiesWithoutQualifiedParticipations
        {
            get => TaxPayerResult.RepartitionAssets?.MovablePropertySecuritiesWithoutQualifiedParticipations;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyQualifiedParticipations
        {
            // Qualified participations held privately are read here. The business-asset variant is
            // a separate member read further down, and the two are never combined in this class.
            get => TaxPayerResult.RepartitionAssets?.MovablePropertyQualifiedParticipations;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyVehicles
        {
            get => TaxPayerResult.RepartitionAssets?.MovablePropertyVehicles;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyUndistributedInheritances
        {
            get => TaxPayerResult.RepartitionAssets?.MovablePropertyUndistributedInheritances;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyOtherAssets
        {
            get => TaxPayerResult.RepartitionAssets?.MovablePropertyOtherAssets;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyAccounts
        {
            get => TaxPayerResult.RepartitionAssets?.MovablePropertyAccounts;
        }

        /// <summary>
        /// As with the movable-property total, the business total is not the sum of the business
        /// items that follow. Each figure is read on its own from the assets part.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? BusinessTotal
        {
            get => TaxPayerResult.RepartitionAssets?.BusinessTotal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets
        {
            // This is the business-asset counterpart of
            // MovablePropertySecuritiesWithoutQualifiedParticipations. It has its own source
            // member, so the two can differ.
            get => TaxPayerResult.RepartitionAssets?.MovablePropertySecuritiesWithoutQualifiedParticipationsBusinessAssets;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MovablePropertyQualifiedParticipationsBusinessAssets
        {
            get => TaxPayerResult.RepartitionAssets?.MovablePropertyQualifiedParticipationsBusinessAssets;
        }

        /// <summary>
        /// The commencement and closure allocations are read as stored. No date or period logic is
        /// applied here.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? BusinessAllocationCommencement
        {
            get => TaxPayerResult.RepartitionAssets?.BusinessAllocationCommencement;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? BusinessAllocationClosure
        {
            get => TaxPayerResult.RepartitionAssets?.BusinessAllocationClosure;
        }

        #endregion

        #region Overview Assets

        /// <summary>
        /// The overview totals follow. This total is also checked by the indexer, so a nonzero
        /// manual allocation is shown as an error.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationAssetsTotal
        {
            get => TaxPayerResult.RepartitionAssets?.ManualAllocationAssetsTotal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetsTotal
        {
            get => TaxPayerResult.RepartitionAssets?.AssetsTotal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetsWithoutRepartitionTotal
        {
            get => TaxPayerResult.RepartitionAssets?.AssetsWithoutRepartitionTotal;
        }

        /// <summary>
        /// The quota is forwarded at whatever scale the result uses. No percentage conversion or
        /// rounding happens here.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetsQuotaIntraCantonal
        {
            get => TaxPayerResult.RepartitionAssets?.AssetsQuotaIntraCantonal;
        }

        #endregion

        #region Overview Debts

        /// <summary>
        /// The debt overview figures are read on their own. NetAssetsOne is not derived here from
        /// the asset and debt totals.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? DebtsTotal
        {
            get => TaxPayerResult.RepartitionAssets?.DebtsTotal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OutsideCapitalTotal
        {
            get => TaxPayerResult.RepartitionAssets?.OutsideCapitalTotal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetAssetsOne
        {
            get => TaxPayerResult.RepartitionAssets?.NetAssetsOne;
        }

        #endregion

        #region Repartition Overview

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RepartitionDifference
        {
            // The difference is read as stored, not computed here by subtracting other properties.
            get => TaxPayerResult.RepartitionAssets?.RepartitionDifference;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SeparateAssetsCollective
        {
            get => TaxPayerResult.RepartitionAssets?.SeparateAssetsCollective;
        }

        #endregion

        #region Overview OverviewTaxation

        /// <summary>
        /// NetAssetsTwo and NetAssetsTwoPositive are both read as stored. This class applies no
        /// sign handling or clamping to either of them.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetAssetsTwo
        {
            get => TaxPayerResult.RepartitionAssets?.NetAssetsTwo;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetAssetsTwoPositive
        {
            get => TaxPayerResult.RepartitionAssets?.NetAssetsTwoPositive;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetAssetsTwoQuota
        {
            get => TaxPayerResult.RepartitionAssets?.NetAssetsTwoQuota;
        }

        /// <summary>
        /// The quota-based social deductions are exposed on the assets side. They are a different
        /// source member from the income-side SocialDeductionsCantonal further down.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsByQuota
        {
            get => TaxPayerResult.RepartitionAssets?.SocialDeductionsByQuota;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ReductionsForQualifiedParticipations
        {
            get => TaxPayerResult.RepartitionAssets?.ReductionsForQualifiedParticipations;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableAssetsBeforeReductionsForQualifiedParticipations
        {
            get => TaxPayerResult.RepartitionAssets?.TaxableAssetsBeforeReductionsForQualifiedParticipations;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableAssets
        {
            // This is the last asset figure. From here on, getters read RepartitionIncome, which
            // can be null on its own, so a result may show asset values next to null income
            // values.
            get => TaxPayerResult.RepartitionAssets?.TaxableAssets;
        }

        #endregion

        #endregion

        #region RepartitionBusiness

        #region Overview YieldAssets

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateIncomeNetCantonal
        {
            // The income figures start here. Each one gives null when the result has no income
            // part, whether or not the assets part exists.
            get => TaxPayerResult.RepartitionIncome?.RealEstateIncomeNetCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateNotionalRentalValueCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.RealEstateNotionalRentalValueCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateRentalIncomeCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.RealEstateRentalIncomeCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealestateMaintenanceCantonal
        {
            // The property name is spelled "Realestate", but the source member is
            // RealEstateMaintenanceCantonal. Code that refers to this property must use the
            // spelling declared here.
            get => TaxPayerResult.RepartitionIncome?.RealEstateMaintenanceCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldMovableAssetsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.NetYieldMovableAssetsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldOnSecuritiesWithoutPrivateQualifiedDividendsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.YieldOnSecuritiesWithoutPrivateQualifiedDividendsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PriviledgedDividendsCantonal
        {
            // The spelling "Priviledged" comes from the source member, which this getter forwards
            // one-to-one.
            get => TaxPayerResult.RepartitionIncome?.PriviledgedDividendsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetManagementCostsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.AssetManagementCostsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? UndistributedInheritancesCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.UndistributedInheritancesCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherYieldAssetsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OtherYieldAssetsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? FurtherObjectRelatedDeductionsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.FurtherObjectRelatedDeductionsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldEquityCapital
        {
            // The property name drops the "Cantonal" suffix, but it reads the cantonal member
            // YieldEquityCapitalCantonal.
            get => TaxPayerResult.RepartitionIncome?.YieldEquityCapitalCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldAssetsOneCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.NetYieldAssetsOneCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? EliminationOfProductionsCostsSurplus
        {
            // Like YieldEquityCapital, this property reads the Cantonal-suffixed source member
            // although its own name has no suffix.
            get => TaxPayerResult.RepartitionIncome?.EliminationOfProductionsCostsSurplusCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationNetYieldAssetsOneCantonal
        {
            // This manual allocation is checked by the indexer. Any value other than exactly zero
            // is reported on this column.
            get => TaxPayerResult.RepartitionIncome?.ManualAllocationNetYieldAssetsOneCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldAssetsTotal
        {
            // The property name drops "Cantonal". It reads YieldAssetsTotalCantonal and is not a
            // sum of the yield properties above.
            get => TaxPayerResult.RepartitionIncome?.YieldAssetsTotalCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldAssetsAfterRepartition
        {
            // This is the after-repartition yield. It reads the Cantonal source member and is not
            // derived from YieldAssetsTotal here.
            get => TaxPayerResult.RepartitionIncome?.YieldAssetsAfterRepartitionCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldAssetsTwoCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.NetYieldAssetsTwoCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? FirstRepartitionInterestsOnDebtQuotaCantonal
        {
            // The debt-interest quota and the interest amounts that follow are separate members of
            // the income part. None of them is calculated from another in this class.
            get => TaxPayerResult.RepartitionIncome?.FirstRepartitionInterestsOnDebtQuotaCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? InterestsOnDebtCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.InterestsOnDebtCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SurchargeOnDebtsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.SurchargeOnDebtsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? InterestsBusinessesCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.InterestsBusinessesCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? FirstRepartitionInterestsOnDebtCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.FirstRepartitionInterestsOnDebtCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationFirstRepartitionInterestsOnDebtCantonal
        {
            // This value is checked in the indexer like the other manual allocations, so a nonzero
            // amount makes this column show the error tooltip.
            get => TaxPayerResult.RepartitionIncome?.ManualAllocationFirstRepartitionInterestsOnDebtCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldAssetsTwoAfterManualAllocationCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.NetYieldAssetsTwoAfterManualAllocationCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AdjustmentEquityCapitalInterestCantonalCapitalInterest
        {
            // The property name has a longer form than its source member,
            // AdjustmentEquityCapitalInterestCantonal. Callers must bind to the name declared
            // here.
            get => TaxPayerResult.RepartitionIncome?.AdjustmentEquityCapitalInterestCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProductionCostsSurplusOffsetCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.ProductionCostsSurplusOffsetCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationNetYieldAsstesTwoCantonal
        {
            // The indexer refers to this property through a lambda, so it uses the same "Asstes"
            // spelling. A rename here must be matched there, or the code will not compile.
            get => TaxPayerResult.RepartitionIncome?.ManualAllocationNetYieldAsstesTwoCantonal;
        }

        #endregion

        #region Overview IncomeEarned

        [PropertyChangedGroup("DomicileResult")]
        public decimal? EarnedIncomeTotalCantonal
        {
            // The earned-income overview starts here. The leading and second net incomes are read
            // separately from the total.
            get => TaxPayerResult.RepartitionIncome?.EarnedIncomeTotalCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetIncomeLeadingCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.NetIncomeLeadingCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetIncomeSecondCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.NetIncomeSecondCantonal;
        }

        //Occupational Expenses First Person

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotalCantonal
        {
            // This is the overall occupational-expenses total. It reads the "Canton"-suffixed
            // member, not a "Cantonal" one, and is not added up from the leading and second totals
            // below.
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesTotalCanton;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotalLeadingCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesTotalCantonLeading;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTravelCostsLeadingCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesTravelCostsCantonLeading;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesLunchOutCostsLeadingCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesLunchOutCostsCantonLeading;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesWeeklyStayCostsLeadingCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesWeeklyStayCostsCantonLeading;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherOccupationalExpensesCantonal
        {
            // Although its name has no "Leading", this property reads
            // OtherOccupationalExpensesCantonalLeading, so it belongs to the first-person set. The
            // second-person counterpart is OtherOccupationalExpensesSecondCantonal.
            get => TaxPayerResult.RepartitionIncome?.OtherOccupationalExpensesCantonalLeading;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesSecondIncomeLeadingCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesSecondIncomeCantonLeading;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesCorrectionCantonLeading
        {
            // The correction keeps the source member's name unchanged, unlike its neighbours,
            // which rename "CantonLeading" to "LeadingCantonal".
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesCorrectionCantonLeading;
        }

        //Occupational Expenses Second Person

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotalSecondCantonal
        {
            // The second-person figures mirror the leading-person block. Each one reads a
            // "CantonSecond" member and renames it to "SecondCantonal".
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesTotalCantonSecond;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTravelCostsSecondCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesTravelCostsCantonSecond;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesLunchOutCostsSecondCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesLunchOutCostsCantonSecond;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesWeeklyStayCostsSecondCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesWeeklyStayCostsCantonSecond;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherOccupationalExpensesSecondCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OtherOccupationalExpensesCantonSecond;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesSecondIncomeSecondCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesSecondIncomeCantonSecond;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesCorrectionCantonSecond
        {
            // The second person's correction keeps its source name, matching
            // OccupationalExpensesCorrectionCantonLeading.
            get => TaxPayerResult.RepartitionIncome?.OccupationalExpensesCorrectionCantonSecond;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PensionsTotalCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PensionsTotalCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AlimonyCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.AlimonyCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherIncomeCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OtherIncomeCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedWithParticipationsCantonal
        {
            // The three business-profit figures (with participations, leading, second) are read
            // separately. None is the sum of the others here.
            get => TaxPayerResult.RepartitionIncome?.ProfitBusinessDebtInterestsExcludedWithParticipationsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedLeadingCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.ProfitBusinessDebtInterestsExcludedLeadingCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedSecondCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.ProfitBusinessDebtInterestsExcludedSecondCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PropertyValueGainIncreaseCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PropertyValueGainIncreaseCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DividendsOnBusinessAssetPriviledgedCantonal
        {
            // Privileged and non-privileged business-asset dividends come from two different
            // source members and are shown side by side.
            get => TaxPayerResult.RepartitionIncome?.DividendsOnBusinessAssetPriviledgedCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DividendsOnBusinessAssetNonPriviledgedCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.DividendsOnBusinessAssetNonPriviledgedCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SecondPillarBuyInCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.SecondPillarBuyInCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ThirdPillarContributionCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.ThirdPillarContributionCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AdditionalIncomeCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.AdditionalIncomeCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationEarnedIncomeCantonal
        {
            // This is a manual allocation on the earned-income side, and the indexer checks it. An
            // exact 0 passes, and anything else shows the tooltip.
            get => TaxPayerResult.RepartitionIncome?.ManualAllocationEarnedIncomeCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeCantonal
        {
            // The pure-income stages (plain, after equalization, after manual allocation) are each
            // exposed from their own source member. No stage is computed from another in this
            // class.
            get => TaxPayerResult.RepartitionIncome?.PureIncomeCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeAfterEqualizationCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PureIncomeAfterEqualizationCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? LossAdjustmentMainDomicileCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.LossAdjustmentMainDomicileCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationPureIncomeCantonal
        {
            // The indexer checks this manual allocation. PureIncomeAfterManualAllocationCantonal
            // is read separately and is not recalculated when this value changes.
            get => TaxPayerResult.RepartitionIncome?.ManualAllocationPureIncomeCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeAfterManualAllocationCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PureIncomeAfterManualAllocationCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeEqualizationBusinessPositiveDomicilesCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PureIncomeEqualizationBusinessPositiveDomicilesCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeQuotaBusinessCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PureIncomeQuotaBusinessCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationPureIncomeBusinessCantonal
        {
            // This is the business-related manual allocation. It is checked in the indexer like
            // the other ten.
            get => TaxPayerResult.RepartitionIncome?.ManualAllocationPureIncomeBusinessCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeAfterEqualizationBusinessCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PureIncomeAfterEqualizationBusinessCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeEqualizationRealEstatePositiveDomicilesCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PureIncomeEqualizationRealEstatePositiveDomicilesCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeQuotaRealEstateCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.PureIncomeQuotaRealEstateCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationPureIncomeRealEstateCantonal
        {
            // This is the real-estate manual allocation, and it is also rejected by the indexer
            // unless it is zero.
            get => TaxPayerResult.RepartitionIncome?.ManualAllocationPureIncomeRealEstateCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsTotalCantonal
        {
            // The other-deductions total is read as stored, and the individual deductions listed
            // after it are not added up here.
            get => TaxPayerResult.RepartitionIncome?.OtherDeductionsTotalCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OasiContributionsNonGainfulCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OasiContributionsNonGainfulCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AlimoniesPaymentsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.AlimoniesPaymentsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssistancePaymentsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.AssistancePaymentsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TrainingCostsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.TrainingCostsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsCareOfInfantsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OtherDeductionsCareOfInfantsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsHandicapCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OtherDeductionsHandicapCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MedicalCareCostsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.MedicalCareCostsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DonationsCharityCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.DonationsCharityCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DonationPoliticalPartiesCantonal
        {
            // The property name is singular ("Donation"), while the source member is
            // DonationsPoliticalPartiesCantonal.
            get => TaxPayerResult.RepartitionIncome?.DonationsPoliticalPartiesCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.OtherDeductionsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsCantonal
        {
            // The social deductions and their quota are separate members. Any applying of the
            // quota happens in the result, not in this class.
            get => TaxPayerResult.RepartitionIncome?.SocialDeductionsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? QuotaForSocialDeductionsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.QuotaForSocialDeductionsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionsAccordingToQuotaTotalCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.DeductionsAccordingToQuotaTotalCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionsDualIncomCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.DeductionsDualIncomCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ChildrenDeductionCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.ChildrenDeductionCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionInsurancePrimesCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.DeductionInsurancePrimesCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionIndividualCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.DeductionIndividualCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionLowIncomesCantonal
        {
            // The property ends in "Cantonal" but reads DeductionLowIncomesCanton.
            get => TaxPayerResult.RepartitionIncome?.DeductionLowIncomesCanton;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsCorrectionsCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.SocialDeductionsCorrectionsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ManualAllocationSocialDeductionsCantonal
        {
            // This is the last of the eleven manual allocations that the indexer checks.
            get => TaxPayerResult.RepartitionIncome?.ManualAllocationSocialDeductionsCantonal;
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ReductionPrivilegedTaxationCantonal
        {
            get => TaxPayerResult.RepartitionIncome?.ReductionPrivilegedTaxationCantonal;
        }

        #endregion

        #region Validatior

        /// <summary>
        /// Provides a per-column error text. Each of the eleven manual-allocation properties is
        /// checked against exactly zero, and every other column, or a manual-allocation column that
        /// passes its check, falls through to base[columnName].
        /// </summary>
        public override string this[string columnName]
        {
            get
            {
                // The compared name is taken from a lambda over the property instead of a string
                // literal. Because the values are nullable, a null (no assets or income part) also
                // compares unequal to 0M and returns the tooltip, so only an exact zero passes.
                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationAssetsTotal))
                    if (ManualAllocationAssetsTotal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationNetAssets))
                    if (ManualAllocationNetAssets != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationTaxableAssets))
                    if (ManualAllocationTaxableAssets != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                // Worked cases: a value of 0 passes, since decimal 0.00 equals 0M regardless of
                // scale. A value of 150.00 or -20 returns the tooltip. A missing income part gives
                // null, and the lifted != returns true, so the tooltip appears as well.
                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationEarnedIncomeCantonal))
                    if (ManualAllocationEarnedIncomeCantonal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationFirstRepartitionInterestsOnDebtCantonal))
                    if (ManualAllocationFirstRepartitionInterestsOnDebtCantonal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationNetYieldAssetsOneCantonal))
                    if (ManualAllocationNetYieldAssetsOneCantonal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                // Each check compares against a different property name, so at most one branch can
                // match a given column. The order of the checks does not change the outcome.
                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationNetYieldAsstesTwoCantonal))
                    if (ManualAllocationNetYieldAsstesTwoCantonal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationPureIncomeBusinessCantonal))
                    if (ManualAllocationPureIncomeBusinessCantonal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationPureIncomeCantonal))
                    if (ManualAllocationPureIncomeCantonal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationPureIncomeRealEstateCantonal))
                    if (ManualAllocationPureIncomeRealEstateCantonal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                // All eleven checks return the same resource text. The error itself does not say
                // which manual allocation failed, only which column it is shown on.
                if (columnName == PropertyHelper<RepartitionDomicileAggregationViewModel>.GetPropertyName(x => x.ManualAllocationSocialDeductionsCantonal))
                    if (ManualAllocationSocialDeductionsCantonal != 0M)
                        return Resources.RepartitionManualAllocationDomicileAggregationValidationErrorTooltip;

                // This line is reached for any column not listed above and for a listed column
                // whose value is exactly zero. The base then decides whether an error exists.
                return base[columnName];
            }
        }

        #endregion

        #endregion

        /// <summary>
        /// The override is empty and does not call the base, so a reset request leaves this view
        /// model, and whatever the base would otherwise reset, unchanged.
        /// </summary>
        public override void ResetRepartitionValues() { }

        /// <summary>
        /// Keeps the split rows in DebtInterestsSurplusRepartitions aligned with the new result.
        /// Existing rows are reused in place, missing rows are appended, and surplus rows are
        /// removed. Example: three existing rows and one split means the first row is reused and
        /// the other two are removed. No rows and two splits means two new rows are appended.
        /// </summary>
        protected override void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            // The base handling runs before any row is matched, and TaxPayerResult is read only
            // after it returns.
            base.OnResultChanged(incomeVariantResult);
            // This snapshot lists the rows not yet claimed by a split. Claimed rows are removed
            // from it, and whatever remains at the end is deleted from the live collection.
            var debtInterestsSurplusRepartitionVms = DebtInterestsSurplusRepartitions.ToList();
            // Splits are applied in ascending Sequence order, so row positions follow Sequence and
            // not the order the result happens to store them in. An empty split list leaves every
            // existing row in the snapshot, so all of them are removed below. A result without a
            // RepartitionIncome part is handled the same way.
            if (TaxPayerResult.RepartitionIncome != null)
            foreach (var debtInterestsSurplusRepartitionCantonal in TaxPayerResult.RepartitionIncome.DebtInterestsSurplusRepartitionsCantonal.OrderBy(r => r.Sequence))
            {
                // The first remaining snapshot entry is the oldest unclaimed row. If it is not an
                // aggregation row, the cast gives null and a new row is made, but that entry stays
                // first in the snapshot. Every later split then also gets a new row, and that
                // entry is removed at the end.
                var debtInterestsSurplusRepartitionVm = debtInterestsSurplusRepartitionVms.FirstOrDefault() as DebtInterestsSurplusRepartitionAggregationViewModel;

                if (debtInterestsSurplusRepartitionVm == null)
                {
                    debtInterestsSurplusRepartitionVm = new DebtInterestsSurplusRepartitionAggregationViewModel();
                    // New rows go at the end of the live collection, after every reused row.
                    DebtInterestsSurplusRepartitions.Add(debtInterestsSurplusRepartitionVm);
                }
                else
                {
                    // Removing the reused row from the snapshot marks it as claimed, so the next
                    // split takes the next row and this one survives the cleanup loop.
                    debtInterestsSurplusRepartitionVms.Remove(debtInterestsSurplusRepartitionVm);
                }

                // Both a reused row and a new row are filled from the split here, so a reused
                // row's old content is overwritten by the current split.
                debtInterestsSurplusRepartitionVm.SetRepartition(debtInterestsSurplusRepartitionCantonal);
            }
            // The loop iterates the snapshot copy, not the live collection, so removing rows from
            // DebtInterestsSurplusRepartitions does not interfere with the enumeration. Example:
            // with two splits and three existing rows, only the third row is left here and is
            // removed.
            foreach (DebtInterestsSurplusRepartitionBaseViewModel debtInterestsSurplusRepartitionVm in debtInterestsSurplusRepartitionVms)
                DebtInterestsSurplusRepartitions.Remove(debtInterestsSurplusRepartitionVm);
        }
        #endregion
    }
}

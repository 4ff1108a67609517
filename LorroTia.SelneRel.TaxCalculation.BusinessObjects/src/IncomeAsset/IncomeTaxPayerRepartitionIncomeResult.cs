using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// Partitions of income.
    /// </summary>
    [Serializable]
    public class IncomeTaxPayerRepartitionIncomeResult
    {
        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="IncomeTaxPayerRepartitionIncomeResult"/> class.
        /// </summary>
        public IncomeTaxPayerRepartitionIncomeResult()
        {
            DebtInterestsSurplusRepartitionsCantonal = new Collection<DebtInterestsSurplusRepartition>();
        }

        #region net income one - real estate

        /// <summary>
        /// Gets or sets the real estate income net cantonal.
        /// </summary>
        /// <value>
        /// The real estate income net cantonal.
        /// </value>
        public decimal RealEstateIncomeNetCantonal { get; set; }

        /// <summary>
        /// Gets or sets the real estate income net federal.
        /// </summary>
        /// <value>
        /// The real estate income net federal.
        /// </value>
        public decimal RealEstateIncomeNetFederal { get; set; }

        /// <summary>
        /// Gets or sets the real estate notional rental value cantonal.
        /// </summary>
        /// <value>
        /// The real estate notional rental value cantonal.
        /// </value>
        public decimal RealEstateNotionalRentalValueCantonal { get; set; }

        /// <summary>
        /// Gets or sets the real estate notional rental value federal.
        /// </summary>
        /// <value>
        /// The real estate notional rental value federal.
        /// </value>
        public decimal RealEstateNotionalRentalValueFederal { get; set; }

        /// <summary>
        /// Gets or sets the real estate rental income cantonal.
        /// </summary>
        /// <value>
        /// The real estate rental income cantonal.
        /// </value>
        public decimal RealEstateRentalIncomeCantonal { get; set; }

        /// <summary>
        /// Gets or sets the real estate rental income federal.
        /// </summary>
        /// <value>
        /// The real estate rental income federal.
        /// </value>
        public decimal RealEstateRentalIncomeFederal { get; set; }

        /// <summary>
        /// Gets or sets the real estate maintenance cantonal.
        /// </summary>
        /// <value>
        /// The real estate maintenance cantonal.
        /// </value>
        public decimal RealEstateMaintenanceCantonal { get; set; }

        /// <summary>
        /// Gets or sets the real estate maintenance federal.
        /// </summary>
        /// <value>
        /// The real estate maintenance federal.
        /// </value>
        public decimal RealEstateMaintenanceFederal { get; set; }

        #endregion

        #region net income one - movable assets

        /// <summary>
        /// Gets or sets the net yield movable assets cantonal.
        /// </summary>
        /// <value>
        /// The net yield movable assets cantonal.
        /// </value>
        public decimal NetYieldMovableAssetsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the net yield movable assets federal.
        /// </summary>
        /// <value>
        /// The net yield movable assets federal.
        /// </value>
        public decimal NetYieldMovableAssetsFederal { get; set; }

        /// <summary>
        /// Gets or sets the yield on securities without private qualified dividends cantonal.
        /// </summary>
        /// <value>
        /// The yield on securities without private qualified dividends cantonal.
        /// </value>
        public decimal YieldOnSecuritiesWithoutPrivateQualifiedDividendsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the yield on securities without private qualified dividends federal.
        /// </summary>
        /// <value>
        /// The yield on securities without private qualified dividends federal.
        /// </value>
        public decimal YieldOnSecuritiesWithoutPrivateQualifiedDividendsFederal { get; set; }

        /// <summary>
        /// Gets or sets the priviledged dividends cantonal.
        /// </summary>
        /// <value>
        /// The priviledged dividends cantonal.
        /// </value>
        public decimal PriviledgedDividendsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the priviledged dividends federal.
        /// </summary>
        /// <value>
        /// The priviledged dividends federal.
        /// </value>
        public decimal PriviledgedDividendsFederal { get; set; }

        /// <summary>
        /// Gets or sets the asset management costs cantonal.
        /// </summary>
        /// <value>
        /// The asset management costs cantonal.
        /// </value>
        public decimal AssetManagementCostsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the asset management costs federal.
        /// </summary>
        /// <value>
        /// The asset management costs federal.
        /// </value>
        public decimal AssetManagementCostsFederal { get; set; }

        /// <summary>
        /// Gets or sets the undistributed inheritances cantonal.
        /// </summary>
        /// <value>
        /// The undistributed inheritances cantonal.
        /// </value>
        public decimal UndistributedInheritancesCantonal { get; set; }

        /// <summary>
        /// Gets or sets the undistributed inheritances federal.
        /// </summary>
        /// <value>
        /// The undistributed inheritances federal.
        /// </value>
        public decimal UndistributedInheritancesFederal { get; set; }

        /// <summary>
        /// Gets or sets the other yield assets cantonal.
        /// </summary>
        /// <value>
        /// The other yield assets cantonal.
        /// </value>
        public decimal OtherYieldAssetsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the other yield assets federal.
        /// </summary>
        /// <value>
        /// The other yield assets federal.
        /// </value>
        public decimal OtherYieldAssetsFederal { get; set; }

        /// <summary>
        /// Gets or sets the further object related deductions cantonal.
        /// </summary>
        /// <value>
        /// The further object related deductions cantonal.
        /// </value>
        public decimal FurtherObjectRelatedDeductionsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the further object related deductions federal.
        /// </summary>
        /// <value>
        /// The further object related deductions federal.
        /// </value>
        public decimal FurtherObjectRelatedDeductionsFederal { get; set; }

        /// <summary>
        /// Gets or sets the yield equity capital cantonal.
        /// </summary>
        /// <value>
        /// The yield equity capital cantonal.
        /// </value>
        public decimal YieldEquityCapitalCantonal { get; set; }

        /// <summary>
        /// Gets or sets the net yield assets one cantonal.
        /// </summary>
        /// <value>
        /// The net yield assets one cantonal.
        /// </value>
        public decimal NetYieldAssetsOneCantonal { get; set; }

        /// <summary>
        /// Gets or sets the net yield assets one federal.
        /// </summary>
        /// <value>
        /// The net yield assets one federal.
        /// </value>
        public decimal NetYieldAssetsOneFederal { get; set; }

        #endregion

        #region net income one - overall properties

        /// <summary>
        /// Gets or sets the elimination of productions costs surplus cantonal.
        /// </summary>
        /// <value>
        /// The elimination of productions costs surplus cantonal.
        /// </value>
        public decimal EliminationOfProductionsCostsSurplusCantonal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation net yield assets one cantonal.
        /// </summary>
        /// <value>
        /// The manual allocation net yield assets one cantonal.
        /// </value>
        public decimal ManualAllocationNetYieldAssetsOneCantonal { get; set; }

        /// <summary>
        /// Gets or sets the yield assets total cantonal.
        /// </summary>
        /// <value>
        /// The yield assets total cantonal.
        /// </value>
        public decimal YieldAssetsTotalCantonal { get; set; }

        /// <summary>
        /// Gets or sets the yield assets total federal.
        /// </summary>
        /// <value>
        /// The yield assets total federal.
        /// </value>
        public decimal YieldAssetsTotalFederal { get; set; }

        /// <summary>
        /// Gets or sets the yield assets after repartition cantonal.
        /// </summary>
        /// <value>
        /// The yield assets after repartition cantonal.
        /// </value>
        public decimal YieldAssetsAfterRepartitionCantonal { get; set; }

        /// <summary>
        /// Gets or sets the yield assets after repartition federal.
        /// </summary>
        /// <value>
        /// The yield assets after repartition federal.
        /// </value>
        public decimal YieldAssetsAfterRepartitionFederal { get; set; }

        /// <summary>
        /// Gets or sets the net yield assets two cantonal.
        /// </summary>
        /// <value>
        /// The net yield assets two cantonal.
        /// </value>
        public decimal NetYieldAssetsTwoCantonal { get; set; }

        /// <summary>
        /// Gets or sets the net yield assets two federal.
        /// </summary>
        /// <value>
        /// The net yield assets two federal.
        /// </value>
        public decimal NetYieldAssetsTwoFederal { get; set; }

        /// <summary>
        /// Gets or sets the first repartition interests on debt quota cantonal.
        /// </summary>
        /// <value>
        /// The first repartition interests on debt quota cantonal.
        /// </value>
        public decimal FirstRepartitionInterestsOnDebtQuotaCantonal { get; set; }

        /// <summary>
        /// Gets or sets the first repartition interests on debt cantonal.
        /// </summary>
        /// <value>
        /// The first repartition interests on debt cantonal.
        /// </value>
        public decimal FirstRepartitionInterestsOnDebtCantonal { get; set; }

        /// <summary>
        /// Gets or sets the first repartition interests on debt federal.
        /// </summary>
        /// <value>
        /// The first repartition interests on debt federal.
        /// </value>
        public decimal FirstRepartitionInterestsOnDebtFederal { get; set; }

        #endregion

        #region net income one - repartition results

        /// <summary>
        /// Gets or sets the interests on debt cantonal.
        /// </summary>
        /// <value>
        /// The interests on debt cantonal.
        /// </value>
        public decimal InterestsOnDebtCantonal { get; set; }

        /// <summary>
        /// Gets or sets the surcharge on debts cantonal.
        /// </summary>
        /// <value>
        /// The surcharge on debts cantonal.
        /// </value>
        public decimal SurchargeOnDebtsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the interests businesses cantonal.
        /// </summary>
        /// <value>
        /// The interests businesses cantonal.
        /// </value>
        public decimal InterestsBusinessesCantonal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation first repartition interests on debt cantonal.
        /// </summary>
        /// <value>
        /// The manual allocation first repartition interests on debt cantonal.
        /// </value>
        public decimal ManualAllocationFirstRepartitionInterestsOnDebtCantonal { get; set; }

        /// <summary>
        /// Gets or sets the net yield assets two after manual allocation cantonal.
        /// </summary>
        /// <value>
        /// The net yield assets two after manual allocation cantonal.
        /// </value>
        public decimal NetYieldAssetsTwoAfterManualAllocationCantonal { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the debt interests surplus repartitions cantonal.
        /// </summary>
        /// <value>
        /// The debt interests surplus repartitions cantonal.
        /// </value>
        public Collection<DebtInterestsSurplusRepartition> DebtInterestsSurplusRepartitionsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the adjustment equity capital interest cantonal.
        /// </summary>
        /// <value>
        /// The adjustment equity capital interest cantonal.
        /// </value>
        public decimal AdjustmentEquityCapitalInterestCantonal { get; set; }

        /// <summary>
        /// Gets or sets the production costs surplus offset cantonal.
        /// </summary>
        /// <value>
        /// The production costs surplus offset cantonal.
        /// </value>
        public decimal ProductionCostsSurplusOffsetCantonal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation net yield asstes two cantonal.
        /// </summary>
        /// <value>
        /// The manual allocation net yield asstes two cantonal.
        /// </value>
        public decimal ManualAllocationNetYieldAsstesTwoCantonal { get; set; }

        /// <summary>
        /// Gets or sets the gainful employment total cantonal.
        /// </summary>
        /// <value>
        /// The gainful employment total cantonal.
        /// </value>
        public decimal GainfulEmploymentTotalCantonal { get; set; }

        /// <summary>
        /// Gets or sets the earned income total cantonal.
        /// </summary>
        /// <value>
        /// The earned income total cantonal.
        /// </value>
        public decimal EarnedIncomeTotalCantonal { get; set; }

        /// <summary>
        /// Gets or sets the gainful employment total federal.
        /// </summary>
        /// <value>
        /// The gainful employment total federal.
        /// </value>
        public decimal GainfulEmploymentTotalFederal { get; set; }

        /// <summary>
        /// Gets or sets the earned income total federal.
        /// </summary>
        /// <value>
        /// The earned income total federal.
        /// </value>
        public decimal EarnedIncomeTotalFederal { get; set; }

        /// <summary>
        /// Gets or sets the net income leading cantonal.
        /// </summary>
        /// <value>
        /// The net income leading cantonal.
        /// </value>
        public decimal NetIncomeLeadingCantonal { get; set; }

        /// <summary>
        /// Gets or sets the net income leading federal.
        /// </summary>
        /// <value>
        /// The net income leading federal.
        /// </value>
        public decimal NetIncomeLeadingFederal { get; set; }

        /// <summary>
        /// Gets or sets the net income second cantonal.
        /// </summary>
        /// <value>
        /// The net income second cantonal.
        /// </value>
        public decimal NetIncomeSecondCantonal { get; set; }

        /// <summary>
        /// Gets or sets the net income second federal.
        /// </summary>
        /// <value>
        /// The net income second federal.
        /// </value>
        public decimal NetIncomeSecondFederal { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total canton.
        /// </summary>
        /// <value>
        /// The occupational expenses total canton.
        /// </value>
        public decimal OccupationalExpensesTotalCanton { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total canton leading.
        /// </summary>
        /// <value>
        /// The occupational expenses total canton leading.
        /// </value>
        public decimal OccupationalExpensesTotalCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses travel costs canton leading.
        /// </summary>
        /// <value>
        /// The occupational expenses travel costs canton leading.
        /// </value>
        public decimal OccupationalExpensesTravelCostsCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses lunch out costs canton leading.
        /// </summary>
        /// <value>
        /// The occupational expenses lunch out costs canton leading.
        /// </value>
        public decimal OccupationalExpensesLunchOutCostsCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses weekly stay costs canton leading.
        /// </summary>
        /// <value>
        /// The occupational expenses weekly stay costs canton leading.
        /// </value>
        public decimal OccupationalExpensesWeeklyStayCostsCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the other occupational expenses cantonal leading.
        /// </summary>
        /// <value>
        /// The other occupational expenses cantonal leading.
        /// </value>
        public decimal OtherOccupationalExpensesCantonalLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses second income canton leading.
        /// </summary>
        /// <value>
        /// The occupational expenses second income canton leading.
        /// </value>
        public decimal OccupationalExpensesSecondIncomeCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses correction canton leading.
        /// </summary>
        /// <value>
        /// The occupational expenses correction canton leading.
        /// </value>
        public decimal OccupationalExpensesCorrectionCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total federal.
        /// </summary>
        /// <value>
        /// The occupational expenses total federal.
        /// </value>
        public decimal OccupationalExpensesTotalFederal { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total federal leading.
        /// </summary>
        /// <value>
        /// The occupational expenses total federal leading.
        /// </value>
        public decimal OccupationalExpensesTotalFederalLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses travel costs federal leading.
        /// </summary>
        /// <value>
        /// The occupational expenses travel costs federal leading.
        /// </value>
        public decimal OccupationalExpensesTravelCostsFederalLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses lunch out costs federal leading.
        /// </summary>
        /// <value>
        /// The occupational expenses lunch out costs federal leading.
        /// </value>
        public decimal OccupationalExpensesLunchOutCostsFederalLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses weekly stay costs federal leading.
        /// </summary>
        /// <value>
        /// The occupational expenses weekly stay costs federal leading.
        /// </value>
        public decimal OccupationalExpensesWeeklyStayCostsFederalLeading { get; set; }

        /// <summary>
        /// Gets or sets the other occupational expenses federal leading.
        /// </summary>
        /// <value>
        /// The other occupational expenses federal leading.
        /// </value>
        public decimal OtherOccupationalExpensesFederalLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses second income federal leading.
        /// </summary>
        /// <value>
        /// The occupational expenses second income federal leading.
        /// </value>
        public decimal OccupationalExpensesSecondIncomeFederalLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses correction federal leading.
        /// </summary>
        /// <value>
        /// The occupational expenses correction federal leading.
        /// </value>
        public decimal OccupationalExpensesCorrectionFederalLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total canton second.
        /// </summary>
        /// <value>
        /// The occupational expenses total canton second.
        /// </value>
        public decimal OccupationalExpensesTotalCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses travel costs canton second.
        /// </summary>
        /// <value>
        /// The occupational expenses travel costs canton second.
        /// </value>
        public decimal OccupationalExpensesTravelCostsCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses lunch out costs canton second.
        /// </summary>
        /// <value>
        /// The occupational expenses lunch out costs canton second.
        /// </value>
        public decimal OccupationalExpensesLunchOutCostsCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses weekly stay costs canton second.
        /// </summary>
        /// <value>
        /// The occupational expenses weekly stay costs canton second.
        /// </value>
        public decimal OccupationalExpensesWeeklyStayCostsCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the other occupational expenses canton second.
        /// </summary>
        /// <value>
        /// The other occupational expenses canton second.
        /// </value>
        public decimal OtherOccupationalExpensesCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses second income canton second.
        /// </summary>
        /// <value>
        /// The occupational expenses second income canton second.
        /// </value>
        public decimal OccupationalExpensesSecondIncomeCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses correction canton second.
        /// </summary>
        /// <value>
        /// The occupational expenses correction canton second.
        /// </value>
        public decimal OccupationalExpensesCorrectionCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total federal second.
        /// </summary>
        /// <value>
        /// The occupational expenses total federal second.
        /// </value>
        public decimal OccupationalExpensesTotalFederalSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses travel costs federal second.
        /// </summary>
        /// <value>
        /// The occupational expenses travel costs federal second.
        /// </value>
        public decimal OccupationalExpensesTravelCostsFederalSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses lunch out costs federal second.
        /// </summary>
        /// <value>
        /// The occupational expenses lunch out costs federal second.
        /// </value>
        public decimal OccupationalExpensesLunchOutCostsFederalSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses weekly stay costs federal second.
        /// </summary>
        /// <value>
        /// The occupational expenses weekly stay costs federal second.
        /// </value>
        public decimal OccupationalExpensesWeeklyStayCostsFederalSecond { get; set; }

        /// <summary>
        /// Gets or sets the other occupational expenses federal second.
        /// </summary>
        /// <value>
        /// The other occupational expenses federal second.
        /// </value>
        public decimal OtherOccupationalExpensesFederalSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses second income federal second.
        /// </summary>
        /// <value>
        /// The occupational expenses second income federal second.
        /// </value>
        public decimal OccupationalExpensesSecondIncomeFederalSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses correction federal second.
        /// </summary>
        /// <value>
        /// The occupational expenses correction federal second.
        /// </value>
        public decimal OccupationalExpensesCorrectionFederalSecond { get; set; }

        /// <summary>
        /// Gets or sets the pensions total cantonal.
        /// </summary>
        /// <value>
        /// The pensions total cantonal.
        /// </value>
        public decimal PensionsTotalCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pensions total federal.
        /// </summary>
        /// <value>
        /// The pensions total federal.
        /// </value>
        public decimal PensionsTotalFederal { get; set; }

        /// <summary>
        /// Gets or sets the alimony cantonal.
        /// </summary>
        /// <value>
        /// The alimony cantonal.
        /// </value>
        public decimal AlimonyCantonal { get; set; }

        /// <summary>
        /// Gets or sets the alimony federal.
        /// </summary>
        /// <value>
        /// The alimony federal.
        /// </value>
        public decimal AlimonyFederal { get; set; }

        /// <summary>
        /// Gets or sets the other income cantonal.
        /// </summary>
        /// <value>
        /// The other income cantonal.
        /// </value>
        public decimal OtherIncomeCantonal { get; set; }

        /// <summary>
        /// Gets or sets the other income federal.
        /// </summary>
        /// <value>
        /// The other income federal.
        /// </value>
        public decimal OtherIncomeFederal { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded with participations cantonal.
        /// </summary>
        /// <value>
        /// The profit business debt interests excluded with participations cantonal.
        /// </value>
        public decimal ProfitBusinessDebtInterestsExcludedWithParticipationsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded with participations federal.
        /// </summary>
        /// <value>
        /// The profit business debt interests excluded with participations federal.
        /// </value>
        public decimal ProfitBusinessDebtInterestsExcludedWithParticipationsFederal { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded leading cantonal.
        /// </summary>
        /// <value>
        /// The profit business debt interests excluded leading cantonal.
        /// </value>
        public decimal ProfitBusinessDebtInterestsExcludedLeadingCantonal { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded leading federal.
        /// </summary>
        /// <value>
        /// The profit business debt interests excluded leading federal.
        /// </value>
        public decimal ProfitBusinessDebtInterestsExcludedLeadingFederal { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded second cantonal.
        /// </summary>
        /// <value>
        /// The profit business debt interests excluded second cantonal.
        /// </value>
        public decimal ProfitBusinessDebtInterestsExcludedSecondCantonal { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded second federal.
        /// </summary>
        /// <value>
        /// The profit business debt interests excluded second federal.
        /// </value>
        public decimal ProfitBusinessDebtInterestsExcludedSecondFederal { get; set; }

        /// <summary>
        /// Gets or sets the property value gain increase cantonal.
        /// </summary>
        /// <value>
        /// The property value gain increase cantonal.
        /// </value>
        public decimal PropertyValueGainIncreaseCantonal { get; set; }

        /// <summary>
        /// Gets or sets the dividends on business asset priviledged cantonal.
        /// </summary>
        /// <value>
        /// The dividends on business asset priviledged cantonal.
        /// </value>
        public decimal DividendsOnBusinessAssetPriviledgedCantonal { get; set; }

        /// <summary>
        /// Gets or sets the dividends on business asset priviledged federal.
        /// </summary>
        /// <value>
        /// The dividends on business asset priviledged federal.
        /// </value>
        public decimal DividendsOnBusinessAssetPriviledgedFederal { get; set; }

        /// <summary>
        /// Gets or sets the dividends on business asset non priviledged cantonal.
        /// </summary>
        /// <value>
        /// The dividends on business asset non priviledged cantonal.
        /// </value>
        public decimal DividendsOnBusinessAssetNonPriviledgedCantonal { get; set; }

        /// <summary>
        /// Gets or sets the dividends on business asset non priviledged federal.
        /// </summary>
        /// <value>
        /// The dividends on business asset non priviledged federal.
        /// </value>
        public decimal DividendsOnBusinessAssetNonPriviledgedFederal { get; set; }

        /// <summary>
        /// Gets or sets the second pillar buy in cantonal.
        /// </summary>
        /// <value>
        /// The second pillar buy in cantonal.
        /// </value>
        public decimal SecondPillarBuyInCantonal { get; set; }

        /// <summary>
        /// Gets or sets the second pillar buy in federal.
        /// </summary>
        /// <value>
        /// The second pillar buy in federal.
        /// </value>
        public decimal SecondPillarBuyInFederal { get; set; }

        /// <summary>
        /// Gets or sets the third pillar contribution cantonal.
        /// </summary>
        /// <value>
        /// The third pillar contribution cantonal.
        /// </value>
        public decimal ThirdPillarContributionCantonal { get; set; }

        /// <summary>
        /// Gets or sets the third pillar contribution federal.
        /// </summary>
        /// <value>
        /// The third pillar contribution federal.
        /// </value>
        public decimal ThirdPillarContributionFederal { get; set; }

        /// <summary>
        /// Gets or sets the additional income cantonal.
        /// </summary>
        /// <value>
        /// The additional income cantonal.
        /// </value>
        public decimal AdditionalIncomeCantonal { get; set; }

        /// <summary>
        /// Gets or sets the additional income federal.
        /// </summary>
        /// <value>
        /// The additional income federal.
        /// </value>
        public decimal AdditionalIncomeFederal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation earned income cantonal.
        /// </summary>
        /// <value>
        /// The manual allocation earned income cantonal.
        /// </value>
        public decimal ManualAllocationEarnedIncomeCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income cantonal.
        /// </summary>
        /// <value>
        /// The pure income cantonal.
        /// </value>
        public decimal PureIncomeCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income federal.
        /// </summary>
        /// <value>
        /// The pure income federal.
        /// </value>
        public decimal PureIncomeFederal { get; set; }

        /// <summary>
        /// Gets or sets the pure income after equalization cantonal.
        /// </summary>
        /// <value>
        /// The pure income after equalization cantonal.
        /// </value>
        public decimal PureIncomeAfterEqualizationCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income after equalization federal.
        /// </summary>
        /// <value>
        /// The pure income after equalization federal.
        /// </value>
        public decimal PureIncomeAfterEqualizationFederal { get; set; }

        /// <summary>
        /// Gets or sets the loss adjustment main domicile cantonal.
        /// </summary>
        /// <value>
        /// The loss adjustment main domicile cantonal.
        /// </value>
        public decimal LossAdjustmentMainDomicileCantonal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation pure income cantonal.
        /// </summary>
        /// <value>
        /// The manual allocation pure income cantonal.
        /// </value>
        public decimal ManualAllocationPureIncomeCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income after manual allocation cantonal.
        /// </summary>
        /// <value>
        /// The pure income after manual allocation cantonal.
        /// </value>
        public decimal PureIncomeAfterManualAllocationCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization business cantonal.
        /// </summary>
        /// <value>
        /// The pure income equalization business cantonal.
        /// </value>
        public decimal PureIncomeEqualizationBusinessCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization business switzerland cantonal.
        /// </summary>
        /// <value>
        /// The pure income equalization business switzerland cantonal.
        /// </value>
        public decimal PureIncomeEqualizationBusinessSwitzerlandCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization business positive domiciles cantonal.
        /// </summary>
        /// <value>
        /// The pure income equalization business positive domiciles cantonal.
        /// </value>
        public decimal PureIncomeEqualizationBusinessPositiveDomicilesCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income quota business cantonal.
        /// </summary>
        /// <value>
        /// The pure income quota business cantonal.
        /// </value>
        public decimal PureIncomeQuotaBusinessCantonal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation pure income business cantonal.
        /// </summary>
        /// <value>
        /// The manual allocation pure income business cantonal.
        /// </value>
        public decimal ManualAllocationPureIncomeBusinessCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income after equalization business cantonal.
        /// </summary>
        /// <value>
        /// The pure income after equalization business cantonal.
        /// </value>
        public decimal PureIncomeAfterEqualizationBusinessCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income after equalization business federal.
        /// </summary>
        /// <value>
        /// The pure income after equalization business federal.
        /// </value>
        public decimal PureIncomeAfterEqualizationBusinessFederal { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization real estate positive domiciles cantonal.
        /// </summary>
        /// <value>
        /// The pure income equalization real estate positive domiciles cantonal.
        /// </value>
        public decimal PureIncomeEqualizationRealEstatePositiveDomicilesCantonal { get; set; }

        /// <summary>
        /// Gets or sets the pure income quota real estate cantonal.
        /// </summary>
        /// <value>
        /// The pure income quota real estate cantonal.
        /// </value>
        public decimal PureIncomeQuotaRealEstateCantonal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation pure income real estate cantonal.
        /// </summary>
        /// <value>
        /// The manual allocation pure income real estate cantonal.
        /// </value>
        public decimal ManualAllocationPureIncomeRealEstateCantonal { get; set; }

        /// <summary>
        /// Gets or sets the other deductions total cantonal.
        /// </summary>
        /// <value>
        /// The other deductions total cantonal.
        /// </value>
        public decimal OtherDeductionsTotalCantonal { get; set; }

        /// <summary>
        /// Gets or sets the other deductions total federal.
        /// </summary>
        /// <value>
        /// The other deductions total federal.
        /// </value>
        public decimal OtherDeductionsTotalFederal { get; set; }

        /// <summary>
        /// Gets or sets the oasi contributions non gainful cantonal.
        /// </summary>
        /// <value>
        /// The oasi contributions non gainful cantonal.
        /// </value>
        public decimal OasiContributionsNonGainfulCantonal { get; set; }

        /// <summary>
        /// Gets or sets the oasi contributions non gainful federal.
        /// </summary>
        /// <value>
        /// The oasi contributions non gainful federal.
        /// </value>
        public decimal OasiContributionsNonGainfulFederal { get; set; }

        /// <summary>
        /// Gets or sets the alimonies payments cantonal.
        /// </summary>
        /// <value>
        /// The alimonies payments cantonal.
        /// </value>
        public decimal AlimoniesPaymentsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the alimonies payments federal.
        /// </summary>
        /// <value>
        /// The alimonies payments federal.
        /// </value>
        public decimal AlimoniesPaymentsFederal { get; set; }

        /// <summary>
        /// Gets or sets the other deductions handicap cantonal.
        /// </summary>
        /// <value>
        /// The other deductions handicap cantonal.
        /// </value>
        public decimal? OtherDeductionsHandicapCantonal { get; set; }

        /// <summary>
        /// Gets or sets the other deductions handicap federal.
        /// </summary>
        /// <value>
        /// The other deductions handicap federal.
        /// </value>
        public decimal? OtherDeductionsHandicapFederal { get; set; }

        /// <summary>
        /// Gets or sets the other deductions care of infants cantonal.
        /// </summary>
        /// <value>
        /// The other deductions care of infants cantonal.
        /// </value>
        public decimal? OtherDeductionsCareOfInfantsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the other deductions care of infants federal.
        /// </summary>
        /// <value>
        /// The other deductions care of infants federal.
        /// </value>
        public decimal? OtherDeductionsCareOfInfantsFederal { get; set; }

        /// <summary>
        /// Gets or sets the assistance payments cantonal.
        /// </summary>
        /// <value>
        /// The assistance payments cantonal.
        /// </value>
        public decimal AssistancePaymentsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the assistance payments federal.
        /// </summary>
        /// <value>
        /// The assistance payments federal.
        /// </value>
        public decimal AssistancePaymentsFederal { get; set; }

        /// <summary>
        /// Gets or sets the medical care costs cantonal.
        /// </summary>
        /// <value>
        /// The medical care costs cantonal.
        /// </value>
        public decimal MedicalCareCostsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the medical care costs federal.
        /// </summary>
        /// <value>
        /// The medical care costs federal.
        /// </value>
        public decimal MedicalCareCostsFederal { get; set; }

        /// <summary>
        /// Gets or sets the donations charity cantonal.
        /// </summary>
        /// <value>
        /// The donations charity cantonal.
        /// </value>
        public decimal DonationsCharityCantonal { get; set; }

        /// <summary>
        /// Gets or sets the donations charity federal.
        /// </summary>
        /// <value>
        /// The donations charity federal.
        /// </value>
        public decimal DonationsCharityFederal { get; set; }

        /// <summary>
        /// Gets or sets the donations political parties cantonal.
        /// </summary>
        /// <value>
        /// The donations political parties cantonal.
        /// </value>
        public decimal DonationsPoliticalPartiesCantonal { get; set; }

        /// <summary>
        /// Gets or sets the donations political parties federal.
        /// </summary>
        /// <value>
        /// The donations political parties federal.
        /// </value>
        public decimal DonationsPoliticalPartiesFederal { get; set; }

        /// <summary>
        /// Gets or sets the other deductions cantonal.
        /// </summary>
        /// <value>
        /// The other deductions cantonal.
        /// </value>
        public decimal OtherDeductionsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the other deductions federal.
        /// </summary>
        /// <value>
        /// The other deductions federal.
        /// </value>
        public decimal OtherDeductionsFederal { get; set; }

        /// <summary>
        /// Gets or sets the social deductions cantonal.
        /// </summary>
        /// <value>
        /// The social deductions cantonal.
        /// </value>
        public decimal SocialDeductionsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the social deductions federal.
        /// </summary>
        /// <value>
        /// The social deductions federal.
        /// </value>
        public decimal SocialDeductionsFederal { get; set; }

        /// <summary>
        /// Gets or sets the deductions according to quota total cantonal.
        /// </summary>
        /// <value>
        /// The deductions according to quota total cantonal.
        /// </value>
        public decimal DeductionsAccordingToQuotaTotalCantonal { get; set; }

        /// <summary>
        /// Gets or sets the deductions according to quota total federal.
        /// </summary>
        /// <value>
        /// The deductions according to quota total federal.
        /// </value>
        public decimal DeductionsAccordingToQuotaTotalFederal { get; set; }

        /// <summary>
        /// Gets or sets the quota for social deductions cantonal.
        /// </summary>
        /// <value>
        /// The quota for social deductions cantonal.
        /// </value>
        public decimal QuotaForSocialDeductionsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the quota for social deductions federal.
        /// </summary>
        /// <value>
        /// The quota for social deductions federal.
        /// </value>
        public decimal QuotaForSocialDeductionsFederal { get; set; }

        /// <summary>
        /// Gets or sets the deductions dual incom cantonal.
        /// </summary>
        /// <value>
        /// The deductions dual incom cantonal.
        /// </value>
        public decimal DeductionsDualIncomCantonal { get; set; }

        /// <summary>
        /// Gets or sets the deductions dual incom federal.
        /// </summary>
        /// <value>
        /// The deductions dual incom federal.
        /// </value>
        public decimal DeductionsDualIncomFederal { get; set; }

        /// <summary>
        /// Gets or sets the children deduction cantonal.
        /// </summary>
        /// <value>
        /// The children deduction cantonal.
        /// </value>
        public decimal ChildrenDeductionCantonal { get; set; }

        /// <summary>
        /// Gets or sets the children deduction federal.
        /// </summary>
        /// <value>
        /// The children deduction federal.
        /// </value>
        public decimal ChildrenDeductionFederal { get; set; }

        /// <summary>
        /// Gets or sets the deduction insurance primes cantonal.
        /// </summary>
        /// <value>
        /// The deduction insurance primes cantonal.
        /// </value>
        public decimal DeductionInsurancePrimesCantonal { get; set; }

        /// <summary>
        /// Gets or sets the deduction insurance primes federal.
        /// </summary>
        /// <value>
        /// The deduction insurance primes federal.
        /// </value>
        public decimal DeductionInsurancePrimesFederal { get; set; }

        /// <summary>
        /// Gets or sets the deduction individual cantonal.
        /// </summary>
        /// <value>
        /// The deduction individual cantonal.
        /// </value>
        public decimal DeductionIndividualCantonal { get; set; }

        /// <summary>
        /// Gets or sets the deduction individual federal.
        /// </summary>
        /// <value>
        /// The deduction individual federal.
        /// </value>
        public decimal DeductionIndividualFederal { get; set; }

        /// <summary>
        /// Gets or sets the deduction low incomes canton.
        /// </summary>
        /// <value>
        /// The deduction low incomes canton.
        /// </value>
        public decimal DeductionLowIncomesCanton { get; set; }

        /// <summary>
        /// Gets or sets the deduction low incomes federal.
        /// </summary>
        /// <value>
        /// The deduction low incomes federal.
        /// </value>
        public decimal DeductionLowIncomesFederal { get; set; }

        /// <summary>
        /// Gets or sets the social deductions corrections cantonal.
        /// </summary>
        /// <value>
        /// The social deductions corrections cantonal.
        /// </value>
        public decimal SocialDeductionsCorrectionsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the social deductions corrections federal.
        /// </summary>
        /// <value>
        /// The social deductions corrections federal.
        /// </value>
        public decimal SocialDeductionsCorrectionsFederal { get; set; }

        /// <summary>
        /// Gets or sets the manual allocation social deductions cantonal.
        /// </summary>
        /// <value>
        /// The manual allocation social deductions cantonal.
        /// </value>
        public decimal ManualAllocationSocialDeductionsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the taxable income federal.
        /// </summary>
        /// <value>
        /// The taxable income federal.
        /// </value>
        public decimal TaxableIncomeFederal { get; set; }

        /// <summary>
        /// Gets or sets the correction foreign country federal.
        /// </summary>
        /// <value>
        /// The correction foreign country federal.
        /// </value>
        public decimal CorrectionForeignCountryFederal { get; set; }

        /// <summary>
        /// Gets or sets the reduction privileged taxation cantonal.
        /// </summary>
        /// <value>
        /// The reduction privileged taxation cantonal.
        /// </value>
        public decimal ReductionPrivilegedTaxationCantonal { get; set; }

        /// <summary>
        /// Gets or sets the reduction privileged taxation federal.
        /// </summary>
        /// <value>
        /// The reduction privileged taxation federal.
        /// </value>
        public decimal ReductionPrivilegedTaxationFederal { get; set; }

        /// <summary>
        /// Gets or sets the training costs cantonal.
        /// </summary>
        /// <value>
        /// The training costs cantonal.
        /// </value>
        public decimal TrainingCostsCantonal { get; set; }

        /// <summary>
        /// Gets or sets the training costs federal.
        /// </summary>
        /// <value>
        /// The training costs federal.
        /// </value>
        public decimal TrainingCostsFederal { get; set; }
    }
}

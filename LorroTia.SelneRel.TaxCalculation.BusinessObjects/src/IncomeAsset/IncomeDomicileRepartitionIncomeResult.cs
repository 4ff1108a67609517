using System;
using System.Collections.ObjectModel;

namespace LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset
{
    /// <summary>
    /// The income domicile repartition result.
    /// </summary>
    [Serializable]
    public class IncomeDomicileRepartitionIncomeResult
    {
        /// <summary>
        /// Creates a new instance.
        /// </summary>
        public IncomeDomicileRepartitionIncomeResult()
        {
            // Start with an empty collection so a new result can take debt interest surplus
            // entries with Add and be iterated without a null check. The setter is public, so a
            // caller can still replace the collection or set it to null, and code that reads it
            // after such a call has to allow for that. This is the only member the constructor
            // sets. Every decimal property starts at zero and every nullable one starts as null,
            // so a null value means no amount was set, while zero can be either an unset value or
            // a real zero result. A serializer that creates the object through this parameterless
            // constructor and then fills the collection in place depends on the collection
            // existing here.
            this.DebtInterestsSurplusRepartitions = new Collection<DebtInterestsSurplusRepartition>();
        }

        /// <summary>
        /// Gets or sets the real estate income net.
        /// </summary>
        public decimal RealEstateIncomeNet { get; set; }

        /// <summary>
        /// Gets or sets the real estate notional rental value.
        /// </summary>
        public decimal RealEstateNotionalRentalValue { get; set; }

        /// <summary>
        /// Gets or sets the real estate rental income.
        /// </summary>
        public decimal RealEstateRentalIncome { get; set; }

        /// <summary>
        /// Gets or sets the real estate maintenance.
        /// </summary>
        public decimal RealEstateMaintenance { get; set; }

        /// <summary>
        /// Gets or sets the net yield movable assets.
        /// </summary>
        public decimal NetYieldMovableAssets { get; set; }

        /// <summary>
        /// Gets or sets the yield on securities without private qualified dividends.
        /// </summary>
        public decimal? YieldOnSecuritiesWithoutPrivateQualifiedDividends { get; set; }

        /// <summary>
        /// Gets or sets the priviledged dividends.
        /// </summary>
        public decimal? PriviledgedDividends { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is part rate procedure.
        /// </summary>
        public bool IsPartRateProcedure { get; set; }

        /// <summary>
        /// Gets or sets the asset management costs.
        /// </summary>
        public decimal? AssetManagementCosts { get; set; }

        /// <summary>
        /// Gets or sets the undistributed inheritances.
        /// </summary>
        public decimal? UndistributedInheritances { get; set; }

        /// <summary>
        /// Gets or sets the other yield assets.
        /// </summary>
        public decimal? OtherYieldAssets { get; set; }

        /// <summary>
        /// Gets or sets the further object related deductions.
        /// </summary>
        public decimal FurtherObjectRelatedDeductions { get; set; }

        /// <summary>
        /// Gets or sets the yield equity capital.
        /// </summary>
        public decimal YieldEquityCapital { get; set; }

        /// <summary>
        /// Gets or sets the net yield assets one.
        /// </summary>
        public decimal NetYieldAssetsOne { get; set; }

        /// <summary>
        /// Gets or sets the elimination of productions costs surplus.
        /// </summary>
        public decimal EliminationOfProductionsCostsSurplus { get; set; }

        /// <summary>
        /// Gets or sets the yield assets total.
        /// </summary>
        public decimal YieldAssetsTotal { get; set; }

        /// <summary>
        /// Gets or sets the yield assets after repartition.
        /// </summary>
        public decimal YieldAssetsAfterRepartition { get; set; }

        /// <summary>
        /// Gets or sets the net yield assets two.
        /// </summary>
        public decimal NetYieldAssetsTwo { get; set; }

        /// <summary>
        /// Gets or sets the first repartition interests on debt quota.
        /// </summary>
        public decimal FirstRepartitionInterestsOnDebtQuota { get; set; }

        /// <summary>
        /// Gets or sets the interests on debt.
        /// </summary>
        public decimal InterestsOnDebt { get; set; }

        /// <summary>
        /// Gets or sets the interests businesses.
        /// </summary>
        public decimal InterestsBusinesses { get; set; }

        /// <summary>
        /// Gets or sets the surcharge on debts.
        /// </summary>
        public decimal SurchargeOnDebts { get; set; }

        /// <summary>
        /// Gets or sets the first repartition interests on debt.
        /// </summary>
        public decimal FirstRepartitionInterestsOnDebt { get; set; }

        /// <summary>
        /// Gets or sets the net yield assets two after manual allocation.
        /// </summary>
        public decimal NetYieldAssetsTwoAfterManualAllocation { get; set; }

        /// <summary>
        /// Gets or sets the debt interests surplus repartitions.
        /// </summary>
        public Collection<DebtInterestsSurplusRepartition> DebtInterestsSurplusRepartitions { get; set; }

        /// <summary>
        /// Gets or sets the adjustment equity capital interest.
        /// </summary>
        public decimal AdjustmentEquityCapitalInterest { get; set; }

        /// <summary>
        /// Gets or sets the production costs surplus offset.
        /// </summary>
        public decimal ProductionCostsSurplusOffset { get; set; }

        /// <summary>
        /// Gets or sets the gainful employment total.
        /// </summary>
        public decimal GainfulEmploymentTotal { get; set; }

        /// <summary>
        /// Gets or sets the earned income total.
        /// </summary>
        public decimal EarnedIncomeTotal { get; set; }

        /// <summary>
        /// Gets or sets the net income leading.
        /// </summary>
        public decimal? NetIncomeLeading { get; set; }

        /// <summary>
        /// Gets or sets the net income second.
        /// </summary>
        public decimal? NetIncomeSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total canton.
        /// </summary>
        public decimal? OccupationalExpensesTotalCanton { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total canton leading.
        /// </summary>
        public decimal? OccupationalExpensesTotalCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the other occupational expenses leading.
        /// </summary>
        public decimal? OtherOccupationalExpensesLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses travel costs canton leading.
        /// </summary>
        public decimal? OccupationalExpensesTravelCostsCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses lunch out costs canton leading.
        /// </summary>
        public decimal? OccupationalExpensesLunchOutCostsCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses weekly stay costs canton leading.
        /// </summary>
        public decimal? OccupationalExpensesWeeklyStayCostsCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses second income canton leading.
        /// </summary>
        public decimal? OccupationalExpensesSecondIncomeCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses correction canton leading.
        /// </summary>
        public decimal? OccupationalExpensesCorrectionCantonLeading { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses total canton second.
        /// </summary>
        public decimal? OccupationalExpensesTotalCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the other occupational expenses second.
        /// </summary>
        public decimal? OtherOccupationalExpensesSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses travel costs canton second.
        /// </summary>
        public decimal? OccupationalExpensesTravelCostsCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses lunch out costs canton second.
        /// </summary>
        public decimal? OccupationalExpensesLunchOutCostsCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses weekly stay costs canton second.
        /// </summary>
        public decimal? OccupationalExpensesWeeklyStayCostsCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses second income canton second.
        /// </summary>
        public decimal? OccupationalExpensesSecondIncomeCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the occupational expenses correction canton second.
        /// </summary>
        public decimal? OccupationalExpensesCorrectionCantonSecond { get; set; }

        /// <summary>
        /// Gets or sets the pensions total.
        /// </summary>
        public decimal? PensionsTotal { get; set; }

        /// <summary>
        /// Gets or sets the alimony.
        /// </summary>
        public decimal? Alimony { get; set; }

        /// <summary>
        /// Gets or sets the other income.
        /// </summary>
        public decimal? OtherIncome { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded with participations
        /// </summary>
        public decimal ProfitBusinessDebtInterestsExcludedWithParticipations { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded leading
        /// </summary>
        public decimal ProfitBusinessDebtInterestsExcludedLeading { get; set; }

        /// <summary>
        /// Gets or sets the profit business debt interests excluded second
        /// </summary>
        public decimal ProfitBusinessDebtInterestsExcludedSecond { get; set; }

        /// <summary>
        /// Gets or sets the property value gain/increase
        /// </summary>
        public decimal PropertyValueGainIncrease { get; set; }

        /// <summary>
        /// Gets ord sets the dividends on business asset priviledged
        /// </summary>
        public decimal DividendsOnBusinessAssetPriviledged { get; set; }

        /// <summary>
        /// Gets or sets the dividends on business asset non priviledged
        /// </summary>
        public decimal DividendsOnBusinessAssetNonPriviledged { get; set; }

        /// <summary>
        /// Gets or sets the second pillar buy in
        /// </summary>
        public decimal SecondPillarBuyIn { get; set; }

        /// <summary>
        /// Gets or sets the third pillar contribution
        /// </summary>
        public decimal ThirdPillarContribution { get; set; }

        /// <summary>
        /// Gets or sets the additional income
        /// </summary>
        public decimal AdditionalIncome { get; set; }

        /// <summary>
        /// Gets or sets the pure income
        /// </summary>
        public decimal PureIncome { get; set; }

        /// <summary>
        /// Gets or sets the pure income after equalization
        /// </summary>
        public decimal PureIncomeAfterEqualization { get; set; }

        /// <summary>
        /// Gets or sets the loss adjustment in canton
        /// </summary>
        public decimal LossAdjustmentInCanton { get; set; }

        /// <summary>
        /// Gets or sets the loss adjustment main domicile
        /// </summary>
        public decimal LossAdjustmentMainDomicile { get; set; }

        /// <summary>
        /// Gets or sets the pure income after manual allocation
        /// </summary>
        public decimal PureIncomeAfterManualAllocation { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization business
        /// </summary>
        public decimal PureIncomeEqualizationBusiness { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization business switzerland
        /// </summary>
        public decimal PureIncomeEqualizationBusinessSwitzerland { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization business on positive domiciles
        /// </summary>
        public decimal? PureIncomeEqualizationBusinessPositiveDomiciles { get; set; }

        /// <summary>
        /// Gets or sets the pure income quota business
        /// </summary>
        public decimal? PureIncomeQuotaBusiness { get; set; }

        /// <summary>
        /// Gets or sets the pure income after equalization business
        /// </summary>
        public decimal PureIncomeAfterEqualizationBusiness { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization real estate
        /// </summary>
        public decimal PureIncomeEqualizationRealEstate { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization real estate switzerland
        /// </summary>
        public decimal PureIncomeEqualizationRealEstateSwitzerland { get; set; }

        /// <summary>
        /// Gets or sets the pure income equalization real estate on positive domiciles
        /// </summary>
        public decimal? PureIncomeEqualizationRealEstatePositiveDomiciles { get; set; }

        /// <summary>
        /// Gets or sets the pure income quota real estate
        /// </summary>
        public decimal? PureIncomeQuotaRealEstate { get; set; }

        /// <summary>
        /// Gets or sets the other deductions total
        /// </summary>
        public decimal OtherDeductionsTotal { get; set; }

        /// <summary>
        /// Gets or sets the oasi contributions non gainful
        /// </summary>
        public decimal OasiContributionsNonGainful { get; set; }

        /// <summary>
        /// Gets or sets the alimonies payments
        /// </summary>
        public decimal AlimoniesPayments { get; set; }
        /// <summary>
        /// Gets or sets the other deductions handicap
        /// </summary>
        public decimal OtherDeductionsHandicap { get; set; }
        /// <summary>
        /// Gets or sets the other deductions care of infants
        /// </summary>
        public decimal OtherDeductionsCareOfInfants { get; set; }
        /// <summary>
        /// Gets or sets the assistance payments
        /// </summary>
        public decimal AssistancePayments { get; set; }
        /// <summary>
        /// Gets or sets the training costs
        /// </summary>
        public decimal TrainingCosts { get; set; }
        /// <summary>
        /// Gets or sets the medical care costs
        /// </summary>
        public decimal MedicalCareCosts { get; set; }
        /// <summary>
        /// Gets or sets the donations charity
        /// </summary>
        public decimal DonationsCharity { get; set; }
        /// <summary>
        /// Gets or sets the donations political parties
        /// </summary>
        public decimal DonationsPoliticalParties { get; set; }
        /// <summary>
        /// Gets or sets the other deductions
        /// </summary>
        public decimal OtherDeductions { get; set; }

        /// <summary>
        /// Gets or sets the deductions according to quota total
        /// </summary>
        public decimal DeductionsAccordingToQuotaTotal { get; set; }

        /// <summary>
        /// Gets or sets the social deductions total
        /// </summary>
        public decimal SocialDeductionsTotal { get; set; }

        /// <summary>
        /// Gets or sets the quota for social deductions
        /// </summary>
        public decimal QuotaForSocialDeductions { get; set; }

        /// <summary>
        /// Gets or sets the deductions dual income
        /// </summary>
        public decimal DeductionsDualIncome { get; set; }

        /// <summary>
        /// Gets or sets the children deduction
        /// </summary>
        public decimal ChildrenDeduction { get; set; }

        /// <summary>
        /// Gets or sets the deduction insurance primes
        /// </summary>
        public decimal DeductionInsurancePrimes { get; set; }

        /// <summary>
        /// Gets or sets the deduction individual
        /// </summary>
        public decimal DeductionIndividual { get; set; }

        /// <summary>
        /// Gets or sets the deduction low incomes
        /// </summary>
        public decimal DeductionLowIncomes { get; set; }

        /// <summary>
        /// Gets or sets the social deductions corrections
        /// </summary>
        public decimal SocialDeductionsCorrections { get; set; }

        /// <summary>
        /// Gets or sets the taxable income
        /// </summary>
        public decimal TaxableIncome { get; set; }

        /// <summary>
        /// Gets or sets the correction foreign country
        /// </summary>
        public decimal CorrectionForeignCountry { get; set; }

        /// <summary>
        /// Gets or sets the reduction privileged taxation
        /// </summary>
        public decimal ReductionPrivilegedTaxation { get; set; }
    }
}

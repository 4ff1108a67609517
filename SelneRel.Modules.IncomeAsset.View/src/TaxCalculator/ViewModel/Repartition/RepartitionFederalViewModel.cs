/*
 * Exposes the federal share of a taxpayer's repartitioned income, deductions and taxes as nullable
 * decimals for binding, plus three editable manual allocation amounts. Most read-only values are
 * pulled from TaxPayerResult.RepartitionIncome on every get, so they yield null whenever that
 * object is null, and all of them carry the "DomicileResult" change group tag. The three
 * main-domicile figures instead read a domicile result cached in a field, which OnResultChanged
 * looks up again each time a new variant result is handed to it. The manual allocation setters
 * write into the taxpayer's IncomeTaxPayerRepartitionIncome inside a RecalcDelayed scope of the
 * variant view model, and ResetRepartitionValues zeroes all three through those same setters.
 */
using System.Linq;
using LorroTia.EvriVia.WpfControls.ViewModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.Logic;
using LorroTia.SelneRel.Standard;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel.Repartition
{
    /// <summary>
    /// Federal variant of RepartitionBaseViewModel; TaxPayerVm, TaxPayerResult,
    /// RaisePropertyChanged and the overridden OnResultChanged and ResetRepartitionValues are
    /// inherited, not declared here.
    /// </summary>
    public class RepartitionFederalViewModel : RepartitionBaseViewModel
    {
        /// <summary>
        /// Result entry of the taxpayer's main tax domicile, set only by OnResultChanged. It stays
        /// null until that runs, and is null when no domicile is marked main or no result carries
        /// that domicile's Id.
        /// </summary>
        private IncomeDomicileResult mainDomicileResult;

        /// <summary>
        /// Both dependencies go unchanged to the base; this class adds no construction logic of its
        /// own.
        /// </summary>
        public RepartitionFederalViewModel(TaxPayerViewModel taxPayerVm, IncomeAssetCalculationLogic calculationLogic) :
            base(taxPayerVm, calculationLogic)
        {
        }

        #region Real Estate Income

        /// <summary>
        /// Each tagged property is computed on every read rather than stored. The ?. on
        /// RepartitionIncome means a missing repartition result gives null, not zero, so a binding
        /// sees no value instead of 0.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateIncomeNetFederal => TaxPayerResult.RepartitionIncome?.RealEstateIncomeNetFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateNotionalRentalValueFederal =>
            TaxPayerResult.RepartitionIncome?.RealEstateNotionalRentalValueFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateRentalIncomeFederal => TaxPayerResult.RepartitionIncome?.RealEstateRentalIncomeFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? RealEstateMaintenanceFederal => TaxPayerResult.RepartitionIncome?.RealEstateMaintenanceFederal;

        #endregion

        /// <summary>
        /// From here to the end of the file the properties follow the same read-through pattern as
        /// the real estate block above; only the source member differs.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldMovableAssetsFederal =>
            TaxPayerResult.RepartitionIncome?.NetYieldMovableAssetsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldOnSecuritiesWithoutPrivateQualifiedDividendsFederal => TaxPayerResult.RepartitionIncome
            ?.YieldOnSecuritiesWithoutPrivateQualifiedDividendsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PriviledgedDividendsFederal => TaxPayerResult.RepartitionIncome?.PriviledgedDividendsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssetManagementCostsFederal => TaxPayerResult.RepartitionIncome?.AssetManagementCostsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? UndistributedInheritancesFederal =>
            TaxPayerResult.RepartitionIncome?.UndistributedInheritancesFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherYieldAssetsFederal => TaxPayerResult.RepartitionIncome?.OtherYieldAssetsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? FurtherObjectRelatedDeductionsFederal =>
            TaxPayerResult.RepartitionIncome?.FurtherObjectRelatedDeductionsFederal;

        /// <summary>
        /// First net yield figure; ManualAllocationNetYieldAssetsOne below is the editable amount
        /// that sits next to it.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldAssetsOneFederal => TaxPayerResult.RepartitionIncome?.NetYieldAssetsOneFederal;

        /// <summary>
        /// Editable input, unlike the surrounding results: a non-nullable decimal kept on the
        /// taxpayer's IncomeTaxPayerRepartitionIncome rather than on the result, and without the
        /// "DomicileResult" tag, so it announces only its own change.
        /// </summary>
        public decimal ManualAllocationNetYieldAssetsOne
        {
            // Reads the taxpayer input directly, so the value does not depend on TaxPayerResult or
            // on RepartitionIncome being present.
            get => TaxPayerVm.TaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationNetYieldAssetsOne;
            set
            {
                // The assignment and the notification both run inside the scope returned by
                // RecalcDelayed; the using block disposes that scope after both, and also when the
                // assignment throws.
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    TaxPayerVm.TaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationNetYieldAssetsOne = value;
                    // The change is raised by hand because the value lives on another object; the
                    // name comes from nameof so a rename keeps binding and notification in step.
                    RaisePropertyChanged(nameof(ManualAllocationNetYieldAssetsOne));
                }
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldAssetsTotalFederal => TaxPayerResult.RepartitionIncome?.YieldAssetsTotalFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? YieldAssetsAfterRepartitionFederal => TaxPayerResult.RepartitionIncome
            ?.YieldAssetsAfterRepartitionFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetYieldAssetsTwoFederal => TaxPayerResult.RepartitionIncome?.NetYieldAssetsTwoFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? FirstRepartitionInterestsOnDebtFederal => TaxPayerResult.RepartitionIncome
            ?.FirstRepartitionInterestsOnDebtFederal;

        #region Earned Income

        /// <summary>
        /// Total of earned income; the two properties below split it into leading and second net
        /// income.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? EarnedIncomeTotalFederal => TaxPayerResult.RepartitionIncome?.EarnedIncomeTotalFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetIncomeLeadingFederal => TaxPayerResult.RepartitionIncome?.NetIncomeLeadingFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? NetIncomeSecondFederal => TaxPayerResult.RepartitionIncome?.NetIncomeSecondFederal;

        //leading

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotalFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesTotalFederal;

        /// <summary>
        /// The source members put Leading or Second after Federal
        /// (OccupationalExpensesTotalFederalLeading) while the view-model names put it before;
        /// search by the source name when tracing a value.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotalLeadingFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesTotalFederalLeading;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTravelCostsLeadingFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesTravelCostsFederalLeading;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesLunchOutCostsLeadingFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesLunchOutCostsFederalLeading;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesWeeklyStayCostsLeadingFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesWeeklyStayCostsFederalLeading;

        /// <summary>
        /// Although its name lacks Leading, this reads OtherOccupationalExpensesFederalLeading; its
        /// second-income twin is OtherOccupationalExpensesSecondFederal.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherOccupationalExpensesFederal => TaxPayerResult.RepartitionIncome
            ?.OtherOccupationalExpensesFederalLeading;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesSecondIncomeLeadingFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesSecondIncomeFederalLeading;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesCorrectionFederalLeading => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesCorrectionFederalLeading;

        //Second

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTotalSecondFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesTotalFederalSecond;

        /// <summary>
        /// Second-income block mirrors the leading block above member for member, each reading the
        /// matching FederalSecond source value.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesTravelCostsSecondFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesTravelCostsFederalSecond;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesLunchOutCostsSecondFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesLunchOutCostsFederalSecond;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesWeeklyStayCostsSecondFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesWeeklyStayCostsFederalSecond;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherOccupationalExpensesSecondFederal => TaxPayerResult.RepartitionIncome
            ?.OtherOccupationalExpensesFederalSecond;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesSecondIncomeSecondFederal => TaxPayerResult.RepartitionIncome
            ?.OccupationalExpensesSecondIncomeFederalSecond;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OccupationalExpensesCorrectionFederalSecond =>
            TaxPayerResult.RepartitionIncome?.OccupationalExpensesCorrectionFederalSecond;

        #endregion

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PensionsTotalFederal => TaxPayerResult.RepartitionIncome?.PensionsTotalFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AlimonyFederal => TaxPayerResult.RepartitionIncome?.AlimonyFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherIncomeFederal => TaxPayerResult.RepartitionIncome?.OtherIncomeFederal;

        #region Profit

        /// <summary>
        /// Figure with participations; the leading and second properties below read separate source
        /// members and are not summed here.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedWithParticipationsFederal => TaxPayerResult
            .RepartitionIncome?.ProfitBusinessDebtInterestsExcludedWithParticipationsFederal;

        //leading

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedLeadingFederal => TaxPayerResult.RepartitionIncome
            ?.ProfitBusinessDebtInterestsExcludedLeadingFederal;

        //second

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ProfitBusinessDebtInterestsExcludedSecondFederal => TaxPayerResult.RepartitionIncome
            ?.ProfitBusinessDebtInterestsExcludedSecondFederal;

        #endregion

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DividendsOnBusinessAssetPriviledgedFederal => TaxPayerResult.RepartitionIncome
            ?.DividendsOnBusinessAssetPriviledgedFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DividendsOnBusinessAssetNonPriviledgedFederal => TaxPayerResult.RepartitionIncome
            ?.DividendsOnBusinessAssetNonPriviledgedFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SecondPillarBuyInFederal => TaxPayerResult.RepartitionIncome?.SecondPillarBuyInFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ThirdPillarContributionFederal => TaxPayerResult.RepartitionIncome
            ?.ThirdPillarContributionFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AdditionalIncomeFederal => TaxPayerResult.RepartitionIncome?.AdditionalIncomeFederal;

        /// <summary>
        /// Same pattern as ManualAllocationNetYieldAssetsOne: a taxpayer input written inside
        /// RecalcDelayed that raises only its own name.
        /// </summary>
        public decimal ManualAllocationEarnedIncome
        {
            get => TaxPayerVm.TaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationEarnedIncome;
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    TaxPayerVm.TaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationEarnedIncome = value;
                    RaisePropertyChanged(nameof(ManualAllocationEarnedIncome));
                }
            }
        }

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeFederal => TaxPayerResult.RepartitionIncome?.PureIncomeFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeAfterEqualizationBusinessFederal => TaxPayerResult.RepartitionIncome
            ?.PureIncomeAfterEqualizationBusinessFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? PureIncomeAfterEqualizationFederal => TaxPayerResult.RepartitionIncome
            ?.PureIncomeAfterEqualizationFederal;

        #region Deductions

        /// <summary>
        /// Quota-based deductions total; the other-deductions total and the social deduction quota
        /// follow as separate source values.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionsAccordingToQuotaTotalFederal => TaxPayerResult.RepartitionIncome
            ?.DeductionsAccordingToQuotaTotalFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsTotalFederal => TaxPayerResult.RepartitionIncome?.OtherDeductionsTotalFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? QuotaForSocialDeductionsFederal => TaxPayerResult.RepartitionIncome
            ?.QuotaForSocialDeductionsFederal;

        //Quota

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OasiContributionsNonGainfulFederal => TaxPayerResult.RepartitionIncome
            ?.OasiContributionsNonGainfulFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AlimoniesPaymentsFederal => TaxPayerResult.RepartitionIncome?.AlimoniesPaymentsFederal;

        //Other

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsCareOfInfantsFederal => TaxPayerResult.RepartitionIncome
            ?.OtherDeductionsCareOfInfantsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsHandicapFederal => TaxPayerResult.RepartitionIncome
            ?.OtherDeductionsHandicapFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? AssistancePaymentsFederal => TaxPayerResult.RepartitionIncome?.AssistancePaymentsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? TrainingCostsFederal => TaxPayerResult.RepartitionIncome?.TrainingCostsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? MedicalCareCostsFederal => TaxPayerResult.RepartitionIncome?.MedicalCareCostsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DonationsCharityFederal => TaxPayerResult.RepartitionIncome?.DonationsCharityFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DonationsPoliticalPartiesFederal => TaxPayerResult.RepartitionIncome
            ?.DonationsPoliticalPartiesFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? OtherDeductionsFederal => TaxPayerResult.RepartitionIncome?.OtherDeductionsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsFederal => TaxPayerResult.RepartitionIncome?.SocialDeductionsFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionsDualIncomFederal => TaxPayerResult.RepartitionIncome?.DeductionsDualIncomFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ChildrenDeductionFederal => TaxPayerResult.RepartitionIncome?.ChildrenDeductionFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionInsurancePrimesFederal => TaxPayerResult.RepartitionIncome
            ?.DeductionInsurancePrimesFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionIndividualFederal => TaxPayerResult.RepartitionIncome?.DeductionIndividualFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? DeductionLowIncomesFederal => TaxPayerResult.RepartitionIncome?.DeductionLowIncomesFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? SocialDeductionsCorrectionsFederal => TaxPayerResult.RepartitionIncome
            ?.SocialDeductionsCorrectionsFederal;

        /// <summary>
        /// Third manual allocation, for social deductions, with the same write-inside-RecalcDelayed
        /// pattern as the two other allocations.
        /// </summary>
        public decimal ManualAllocationSocialDeductions
        {
            get => TaxPayerVm.TaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationSocialDeductions;
            set
            {
                using (TaxPayerVm.VariantViewModel.RecalcDelayed())
                {
                    TaxPayerVm.TaxPayer.IncomeTaxPayerRepartitionIncome.ManualAllocationSocialDeductions = value;
                    RaisePropertyChanged(nameof(ManualAllocationSocialDeductions));
                }
            }
        }

        #endregion

        /// <summary>
        /// Taxable income on the federal repartition side; the main-domicile taxable income below
        /// comes from a different result object.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableIncomeFederal => TaxPayerResult.RepartitionIncome?.TaxableIncomeFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? CorrectionForeignCountryFederal => TaxPayerResult.RepartitionIncome
            ?.CorrectionForeignCountryFederal;

        [PropertyChangedGroup("DomicileResult")]
        public decimal? ReductionPrivilegedTaxationFederal => TaxPayerResult.RepartitionIncome
            ?.ReductionPrivilegedTaxationFederal;

        #region Main Domicile
        /// <summary>
        /// These figures come from the cached mainDomicileResult, not from RepartitionIncome. The
        /// ?. guards only that cached entry, so the value is null when no main domicile or no
        /// matching result was found.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? TaxableIncomeFederalFromMainDomicile =>
            mainDomicileResult?.TaxableValueResult.TaxableIncomeFederation;

        /// <summary>
        /// Rate-defining income of the main domicile, read from the same TaxableValueResult as the
        /// taxable income above.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? RatedefIncomeFederalFromMainDomicile =>
            mainDomicileResult?.TaxableValueResult.RatedefIncomeFederation;

        /// <summary>
        /// Federal tax taken from the main domicile's IncomeTaxesResult rather than from
        /// TaxableValueResult.
        /// </summary>
        [PropertyChangedGroup("DomicileResult")]
        public decimal? IncomeTaxesFederalFromMainDomicile =>
            mainDomicileResult?.IncomeTaxesResult.FederalTax;
        #endregion

        /// <summary>
        /// Runs whenever the base reports a new variant result; it refreshes mainDomicileResult so
        /// the main-domicile properties read values from the current result.
        /// </summary>
        protected override void OnResultChanged(IncomeVariantResult incomeVariantResult)
        {
            // Base handling runs first, and the lookup below reads TaxPayerResult only after it.
            base.OnResultChanged(incomeVariantResult);

            // SingleOrDefault gives null when no domicile is flagged IsMainTaxDomicile and throws
            // InvalidOperationException when two or more are flagged, so at most one main domicile
            // is expected.
            var mainDomicile = TaxPayerVm.TaxPayer.Domiciles.SingleOrDefault(d => d.IsMainTaxDomicile);
            // Matches DomicileId against the main domicile's Id. For example, a main domicile with
            // Id 7 selects the single result whose DomicileId is 7, gives null if none has 7, and
            // throws if two results share 7.
            mainDomicileResult = mainDomicile != null
                ? TaxPayerResult.DomicileResults.SingleOrDefault(dr => dr.DomicileId == mainDomicile.Id)
                : null;
        }

        /// <summary>
        /// Zeroes the three manual allocations through their public setters rather than the fields,
        /// so each assignment opens its own RecalcDelayed scope and raises its own change
        /// notification, three scopes in total.
        /// </summary>
        public override void ResetRepartitionValues()
        {
            // Order of the three resets: earned income first, then net yield assets, then social
            // deductions; each one completes its scope before the next starts.
            ManualAllocationEarnedIncome = 0;
            ManualAllocationNetYieldAssetsOne = 0;
            ManualAllocationSocialDeductions = 0;
        }
    }
}

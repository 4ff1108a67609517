/*
 * Computes a household's cantonal and federal income tax and its cantonal asset tax in one pass.
 * Calculate checks the input, then builds cantonal deductions per person and for the household
 * through TaxCalculator.Default, and derives net income, taxable income and taxable assets from
 * them. It then runs a near-copy of that deduction chain with the jurisdiction "CH" for federal
 * income. The two taxable incomes, the tariffs and the child counts go into TaxesIncome, and its
 * cantonal tax total is then fed into the asset parameters for TaxesAssets, so income tax must be
 * computed first. Every intermediate value is a local, and the class holds no field except its
 * lazy singleton.
 */
using System;
using System.Globalization;
using System.Linq;

namespace VelbeVik.Calculations
{
    /// <summary>
    /// Calculates the results of an income and asset tax calculation.
    /// </summary>
    /// <seealso cref="ICalculator{IncomeAssetCalculationParams, IncomeAssetCalculationResult}" />
    public class IncomeAssetCalculations : ICalculator<IncomeAsset.IncomeAssetCalculationParams, IncomeAsset.IncomeAssetCalculationResult>
    {
        /// <summary>
        /// ExecutionAndPublication runs the factory at most once, even when several threads read
        /// Instance for the first time together, and every caller gets the same object.
        /// </summary>
        private static readonly Lazy<IncomeAssetCalculations> _instance = new Lazy<IncomeAssetCalculations>(() => new IncomeAssetCalculations(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        /// <summary>
        /// The constructor is private, so Instance is the only way to get an object of this class.
        /// </summary>
        private IncomeAssetCalculations()
        {

        }

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>
        /// The instance.
        /// </value>
        public static IncomeAssetCalculations Instance => _instance.Value;

        /// <summary>
        /// Calculates the specified calculation parameter.
        /// </summary>
        /// <param name="parameter">The calculation parameter.</param>
        /// <returns>
        /// The result of the calculation.
        /// </returns>
        /// <exception cref="ArgumentNullException">parameter</exception>
        /// <exception cref="NullReferenceException">municipality is null</exception>
        public IncomeAsset.IncomeAssetCalculationResult Calculate(IncomeAsset.IncomeAssetCalculationParams parameter)
        {
            // The checks run before any result is built, so invalid input never yields a partial
            // result.
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            // CantonMunicipality is needed up front: its Canton drives every cantonal lookup and
            // its Municipality goes into both tax parameter objects.
            if (parameter.CantonMunicipality == null)
            {
                throw new NullReferenceException("municipality is null");
            }

            // PersonLeading is read without null checks throughout the method, so it is rejected
            // here.
            if (parameter.PersonLeading == null)
            {
                throw new NullReferenceException("person leading is null");
            }

            // PersonSecond on the result stays null unless the partnership makes the household a
            // couple.
            var result = new IncomeAsset.IncomeAssetCalculationResult() { PersonLeading = new IncomeAsset.IncomeAssetPersonDetailsResult() };

            var partnership = parameter.Partnership;
            // Only Married and RegisteredPartnership count as a couple. For any other partnership
            // value, PersonSecond is ignored even if it is set. For a couple, PersonSecond must be
            // non-null, because its members are read without null checks inside every hasPerson2
            // block.
            var hasPerson2 = (parameter.Partnership == Models.EnmPartnership.Married || partnership == Models.EnmPartnership.RegisteredPartnership);
            IncomeAsset.IncomeAssetPersonDetails person2 = null;
            if (hasPerson2)
            {
                person2 = parameter.PersonSecond;
                result.PersonSecond = new IncomeAsset.IncomeAssetPersonDetailsResult();
            }

            // The reference date is 31 December of the tax year, for example Year 2023 gives
            // 2023-12-31. Children, insurance, personal, asset and pensioner deductions are all
            // evaluated at this date.
            var reportDateYear = new DateTime(parameter.Year, 12, 31);

            var canton = parameter.CantonMunicipality.Canton;
            var year = parameter.Year;

            // A null Realestates list is treated as empty, so every sum over properties below
            // becomes 0 instead of throwing.
            var realestates = parameter.Realestates ?? new System.Collections.Generic.List<IncomeAsset.IncomeAssetRealestate>();

            // The local function captures year and canton. The lumpsum factor for the construction
            // year is multiplied by that property's rental income.
            decimal CalcRealestateMaintenance(int constructionYear, decimal rentalIncome)
            {
                return TaxCalculator.Default.RealEstateMaintenanceLumpsum(year, canton, constructionYear) * rentalIncome;
            }

            // Each property contributes the larger of its effective expenses and its lumpsum. For
            // example, rental income 20000 with a factor of 0.2 gives 4000, which replaces
            // effective expenses of 3000. The properties' results are then summed.
            var realestateMaintenanceCanton = realestates.Sum(n => Math.Max(n.EffectiveExpenses, CalcRealestateMaintenance(n.ConstructionYear, n.RentalIncome)));
            result.DeductionRealestateMaintenanceCanton = realestateMaintenanceCanton;

            // Deductions Canton
            var deductionThirdPartyCareChildrenCanton = TaxCalculator.Default.DeductionThirdPartyCareChildren(year, canton, parameter.ThirdPartyCareChildren);
            // The childcare amount is computed once for the whole household and is later
            // subtracted from cantonal net income.
            result.DeductionsThirdPartyCareCostsCanton = deductionThirdPartyCareChildrenCanton;

            var personLeading = parameter.PersonLeading;
            // The lumpsum occupational deduction is derived from net wages and then raised to the
            // declared OtherOccupationalExpenses if those are higher.
            var deductionOccupationsCargoPersonLeadingCanton = TaxCalculator.Default.DeductionOccupationsExpenses(year, canton, partnership, personLeading.NetWages, 0, EnmTargetPerson.Person1);
            deductionOccupationsCargoPersonLeadingCanton = Math.Max(deductionOccupationsCargoPersonLeadingCanton, personLeading.OtherOccupationalExpenses);
            result.PersonLeading.DeductionOccupationsCanton = deductionOccupationsCargoPersonLeadingCanton;

            var deductionSecondaryIncomePersonLeadingCanton = TaxCalculator.Default.DeductionSecondaryIncome(year, canton, personLeading.OtherIncome);
            result.PersonLeading.DeductionsSecondaryIncomeCanton = deductionSecondaryIncomePersonLeadingCanton;

            var deductionsTravelCostsPersonLeadingCanton = TaxCalculator.Default.DeductionTravelCosts(year, canton, personLeading.TravelCosts);
            result.PersonLeading.DeductionsTravelCostsCanton = deductionsTravelCostsPersonLeadingCanton;

            // Secondary income, travel, lunch and weekly stay amounts are added on top of the
            // occupational deduction. Lunch and weekly stay are taken as declared, with no limit
            // applied here.
            var deductionsOccupationalExpensesTotalPersonLeadingCanton = deductionOccupationsCargoPersonLeadingCanton + deductionSecondaryIncomePersonLeadingCanton + deductionsTravelCostsPersonLeadingCanton + personLeading.LunchOutExpenses + personLeading.WeeklyStayExpenses;
            result.PersonLeading.DeductionsOccupationalExpensesTotalCanton = deductionsOccupationalExpensesTotalPersonLeadingCanton;

            // cargoLPP starts as OnePartnerOrSingle if the leading person has the LOB flag set, a
            // positive third pillar contribution or positive LOB contributions; otherwise it is
            // None. It may be raised at the second-person step and is passed to the cantonal and
            // federal insurance premium deductions.
            EnmWithSecondPillar cargoLPP =
                personLeading.HasLobContributions ||
                personLeading.ThirdPillarContribution > 0 ||
                personLeading.LobContributions > 0 ? EnmWithSecondPillar.OnePartnerOrSingle : EnmWithSecondPillar.None;

            var deductionsInstructionMinimalPersonLeadingCanton = TaxCalculator.Default.MinimalDeductionInstruction(year, canton);
            var deductionsInstructionMaximalPersonLeadingCanton = TaxCalculator.Default.DeductionInstruction(year, canton);
            // Instruction costs are capped at the maximal deduction and then floored at the
            // minimal one, so even zero costs yield the minimum. For example, costs of 15000
            // against a maximum of 12000 give 12000.
            var deductionsInstructionPersonLeadingCanton = Math.Max(deductionsInstructionMinimalPersonLeadingCanton, Math.Min(personLeading.InstructionCosts, deductionsInstructionMaximalPersonLeadingCanton));
            result.PersonLeading.DeductionsInstructionCanton = deductionsInstructionPersonLeadingCanton;

            // The household instruction total starts with the leading person's amount, and the
            // second person's amount is added inside the couple branch.
            var deductionsInstructionCanton = deductionsInstructionPersonLeadingCanton;
            // For single households these stay at zero, so the later sums and subtractions need no
            // branch.
            decimal deductionsOccupationalExpensesTotalPerson2Canton = 0;
            decimal deductionsSecondEarnerCanton = 0;
            if (hasPerson2)
            {
                // This repeats the leading person's occupational expense chain for the second
                // person and fills the same result fields on PersonSecond.
                var deductionOccupationsCargoPerson2Canton = TaxCalculator.Default.DeductionOccupationsExpenses(year, canton, partnership, person2.NetWages, 0, EnmTargetPerson.Person1);
                deductionOccupationsCargoPerson2Canton = Math.Max(deductionOccupationsCargoPerson2Canton, person2.OtherOccupationalExpenses);
                result.PersonSecond.DeductionOccupationsCanton = deductionOccupationsCargoPerson2Canton;

                var deductionSecondaryIncomePerson2Canton = TaxCalculator.Default.DeductionSecondaryIncome(year, canton, person2.OtherIncome);
                result.PersonSecond.DeductionsSecondaryIncomeCanton = deductionSecondaryIncomePerson2Canton;

                var deductionsTravelCostsPerson2Canton = TaxCalculator.Default.DeductionTravelCosts(year, canton, person2.TravelCosts);
                result.PersonSecond.DeductionsTravelCostsCanton = deductionsTravelCostsPerson2Canton;

                deductionsOccupationalExpensesTotalPerson2Canton = deductionOccupationsCargoPerson2Canton + deductionSecondaryIncomePerson2Canton + deductionsTravelCostsPerson2Canton + person2.LunchOutExpenses + person2.WeeklyStayExpenses;
                result.PersonSecond.DeductionsOccupationalExpensesTotalCanton = deductionsOccupationalExpensesTotalPerson2Canton;

                // The gross amounts compared for the second-earner deduction include wages,
                // business and other income but not pension income.
                var leadingGross = personLeading.NetWages + personLeading.BusinessIncome + personLeading.OtherIncome;
                var person2Gross = person2.NetWages + person2.BusinessIncome + person2.OtherIncome;
                // The second-earner deduction receives both occupational totals as well as both
                // third pillar and LOB contributions. It is only computed for couples and stays 0
                // otherwise.
                deductionsSecondEarnerCanton = TaxCalculator.Default.DeductionSecondEarner(year, canton, partnership, leadingGross, person2Gross, deductionsOccupationalExpensesTotalPersonLeadingCanton, deductionsOccupationalExpensesTotalPerson2Canton, personLeading.ThirdPillarContribution, person2.ThirdPillarContribution, personLeading.LobContributions, person2.LobContributions);
                result.DeductionsSecondEarnerCanton = deductionsSecondEarnerCanton;

                // Only the second person's HasLobContributions flag is checked here. It moves None
                // to OnePartnerOrSingle and OnePartnerOrSingle to TwoPartners.
                if (person2.HasLobContributions)
                {
                    cargoLPP = cargoLPP == EnmWithSecondPillar.None ? EnmWithSecondPillar.OnePartnerOrSingle : EnmWithSecondPillar.TwoPartners;
                }

                // The second person is clamped to the same minimal and maximal bounds that were
                // fetched for the leading person.
                var deductionsInstructionPersonSecondCanton = Math.Max(deductionsInstructionMinimalPersonLeadingCanton, Math.Min(person2.InstructionCosts, deductionsInstructionMaximalPersonLeadingCanton));
                result.PersonSecond.DeductionsInstructionCanton = deductionsInstructionPersonSecondCanton;

                deductionsInstructionCanton += deductionsInstructionPersonSecondCanton;
            }

            // Null children become an empty list, so every child deduction and count below sees
            // zero children.
            var children = parameter.Children ?? new System.Collections.Generic.List<VelbeVik.Interface.BusinessObjects.Child>();
            // The returned object carries a combined deduction plus nullable 3B and health
            // insurance parts. Those parts are added separately on the next lines.
            var deductionsInsurancePrimesCanton = TaxCalculator.Default.DeductionInsurancePrimes(year, canton, partnership, cargoLPP, true, 0, 0, 100000, 0, parameter.AssetIncome, null, null, children, reportDateYear);
            // A missing health insurance part counts as 0.
            var deductionsInsurancePrimesHalfCanton = deductionsInsurancePrimesCanton.PrimesHealthInsurance ?? 0;
            // The canton code is uppercased and compared ordinally with "GE". In that canton the
            // health insurance part is halved, for example 6000 becomes 3000; elsewhere it is
            // added in full, and a missing 3B part counts as 0.
            var deductionsInsuranceCanton = deductionsInsurancePrimesCanton.CombinedDeduction + (deductionsInsurancePrimesCanton.Primes3B ?? 0) + (string.Equals(canton.ToUpper(CultureInfo.CurrentCulture), "GE", StringComparison.Ordinal)
                                                                                                 ? deductionsInsurancePrimesHalfCanton / 2
                                                                                                 : deductionsInsurancePrimesHalfCanton);

            result.DeductionsInsurancePrimesCanton = deductionsInsuranceCanton;

            // Total rental income is reused both in cantonal gross income and in the investment
            // income passed to the asset tax.
            var realestatesSum = realestates.Sum(n => n.RentalIncome);

            // Gross incomes canton
            var cantonGrossIncome = personLeading.NetWages + personLeading.OtherIncome + personLeading.BusinessIncome + personLeading.PensionIncome + parameter.AssetIncome + parameter.PrivilegedDividends + parameter.MiscIncome + realestatesSum;
            // Household-level incomes such as asset, dividend and misc income are counted once
            // above, and only the second person's own incomes are added for a couple.
            if (hasPerson2)
            {
                cantonGrossIncome += person2.NetWages + person2.OtherIncome + person2.BusinessIncome + person2.PensionIncome;
            }

            var deductionOccupationsExpenses = deductionsOccupationalExpensesTotalPersonLeadingCanton + deductionsOccupationalExpensesTotalPerson2Canton;
            decimal canondNetIncomeBeforeDeduction = cantonGrossIncome - deductionOccupationsExpenses; // Without deduction of owner maintenance cost (Liegenschaftsunterhalt)
            // All the remaining flat deductions are subtracted from income after occupational
            // expenses, and the result is clamped at 0. This clamped value is the income measure
            // passed to the health care, children, personal, asset and pensioner deductions. For
            // example, 120000 minus 40000 of deductions gives 80000.
            var cantonNetIncome = Math.Max(0, canondNetIncomeBeforeDeduction - deductionsInsuranceCanton - deductionsInstructionCanton - deductionsSecondEarnerCanton - personLeading.ThirdPillarContribution - (person2?.ThirdPillarContribution ?? 0) - personLeading.LobContributions - (person2?.LobContributions ?? 0) - parameter.DebtInterests - parameter.MiscExpenses - parameter.ExistingMaintenanceContributions - parameter.OtherDeductions - realestateMaintenanceCanton - deductionThirdPartyCareChildrenCanton);

            var deductionsHealthCareCostsCanton = TaxCalculator.Default.DeductionHealthCareCosts(year, canton, cantonNetIncome, parameter.HealthCareCosts);
            result.DeductionsHealthCareCostsCanton = deductionsHealthCareCostsCanton;

            var deductionsChildrenCanton = TaxCalculator.Default.DeductionIncomeChildren(reportDateYear, canton, children, cantonNetIncome);
            result.DeductionChildCantonList = deductionsChildrenCanton.DeductionChildList;
            result.DeductionsChildrenCanton = deductionsChildrenCanton.Total;

            // Personal deduction for the partnership status and children at the reference date.
            var deductionPersonal2Canton = TaxCalculator.Default.DeductionPersonal(year, canton, partnership, children, cantonNetIncome, reportDateYear);
            result.DeductionPersonalCanton = deductionPersonal2Canton;

            var deductionModestIncomePensionersCanton = cantonNetIncome - deductionsChildrenCanton.Total - deductionPersonal2Canton - deductionsHealthCareCostsCanton - parameter.DeductionCorrectionCanton;

            // Each person's business assets count toward the asset tax and also toward the imputed
            // interest in the investment income further down.
            var assetsCantonPersonLeading = personLeading.BusinessAssets;
            var assetsCantonPerson2 = person2?.BusinessAssets ?? 0;
            decimal assetsRagular = assetsCantonPersonLeading + assetsCantonPerson2 + parameter.Assets + parameter.PrivilegedParticipations;
            // This is null only when Realestates itself is null; in that case no real estate is
            // added, and an empty list adds 0.
            decimal? realestatesTaxableValue = parameter.Realestates?.Sum(n => n.TaxableValue);
            decimal totalAssets = realestatesTaxableValue.HasValue ? assetsRagular + realestatesTaxableValue.GetValueOrDefault() : assetsRagular;
            var totalGrossAssetsCanton = totalAssets;
            // Net assets after debts can be negative here. Only the stored TaxableAssets is
            // clamped at 0, while the unclamped value flows on.
            var cantonAssets = totalGrossAssetsCanton - parameter.Debts;
            var deductionsAssetsCanton = TaxCalculator.Default.DeductionAssets(year, canton, partnership, children, cantonNetIncome, cantonAssets, reportDateYear);
            result.DeductionAssets = deductionsAssetsCanton;

            // When the rate reduction applies, the full participations stay in the asset base and
            // are passed separately to TaxesAssets. Otherwise they are replaced by the taxed
            // fraction, for example 100000 at a factor of 0.6 lowers the base by 40000.
            var participationRateReductionCanton = TaxCalculator.Default.QualParticipationRateReduction(year, canton, true, 1, parameter.PrivilegedParticipations, false);
            var cantonAssetsPrivilegedParticipationUncorrected = participationRateReductionCanton ? parameter.PrivilegedParticipations : parameter.PrivilegedParticipations * TaxCalculator.Default.QualParticipationTaxationAssets(year, canton, false);
            // cantonTaxAmount is unclamped and is used as the asset base for the pensioner
            // deduction, for the rate-determining assets and for TaxesAssets.
            decimal cantonTaxAmount = cantonAssets - deductionsAssetsCanton - parameter.PrivilegedParticipations + cantonAssetsPrivilegedParticipationUncorrected;
            result.TaxableAssets = Math.Max(0, cantonTaxAmount);

            // Counts the OASI pensioners in the household as 0, 1 or 2, and the second person is
            // considered only for a couple.
            var isPensionerCanton = personLeading.HasOasiPensions ? 1 : 0;
            if (hasPerson2 && person2.HasOasiPensions)
            {
                isPensionerCanton++;
            }

            // Both the net income before and after deductions and the asset base are passed, so
            // this step must follow the asset computation.
            var modestIncomePensioners = TaxCalculator.Default.DeductionModestIncomesPensioners(year, canton, partnership, children, canondNetIncomeBeforeDeduction, cantonNetIncome, deductionModestIncomePensionersCanton, reportDateYear, cantonTaxAmount, isPensionerCanton);
            result.DeductionModestIncomePensionersCanton = modestIncomePensioners;

            var deductionsCanton = deductionPersonal2Canton + deductionsChildrenCanton.Total + personLeading.ThirdPillarContribution + (person2?.ThirdPillarContribution ?? 0) + personLeading.LobContributions + (person2?.LobContributions ?? 0) + parameter.DebtInterests + parameter.MiscExpenses + parameter.ExistingMaintenanceContributions + parameter.OtherDeductions + realestateMaintenanceCanton + deductionsInstructionCanton + deductionsInsuranceCanton + deductionsSecondEarnerCanton + deductionsOccupationalExpensesTotalPersonLeadingCanton + deductionsOccupationalExpensesTotalPerson2Canton + modestIncomePensioners + deductionThirdPartyCareChildrenCanton + deductionsHealthCareCostsCanton + parameter.DeductionCorrectionCanton;

            // Same rate-reduction switch as for assets, but on income and dividends. The full
            // dividends are removed and, without the reduction, replaced by the taxed fraction.
            var participationRateReductionIncomeCanton = TaxCalculator.Default.QualParticipationRateReduction(year, canton, false, 1, parameter.PrivilegedDividends, false);
            var cantonIncomePrivilegedDividendsUncorrected = participationRateReductionIncomeCanton ? parameter.PrivilegedDividends : parameter.PrivilegedDividends * TaxCalculator.Default.QualParticipationTaxationIncome(year, canton, false);
            var cantonTaxableIncome = deductionModestIncomePensionersCanton - modestIncomePensioners - parameter.PrivilegedDividends + cantonIncomePrivilegedDividendsUncorrected;
            // Only the stored value is clamped at 0. The unclamped value feeds the
            // rate-determining income and TaxesIncome.
            result.TaxableIncomeCanton = Math.Max(0, cantonTaxableIncome);
            // End Deductions Canton

            // Federal

            //deductions
            var jurisdiction = "CH";

            // The federal section repeats the cantonal chain with the jurisdiction "CH". The
            // differences are that it has no minimal instruction floor, a different insurance
            // overload with no "GE" halving, and no asset-dependent pensioner inputs.
            var deductionThirdPartyCareChildrenFederal = TaxCalculator.Default.DeductionThirdPartyCareChildren(year, jurisdiction, parameter.ThirdPartyCareChildren);
            result.DeductionsThirdPartyCareCostsFederal = deductionThirdPartyCareChildrenFederal;

            var deductionOccupationsCargoPersonLeadingFederal = TaxCalculator.Default.DeductionOccupationsExpenses(year, jurisdiction, partnership, personLeading.NetWages, 0, EnmTargetPerson.Person1);
            deductionOccupationsCargoPersonLeadingFederal = Math.Max(deductionOccupationsCargoPersonLeadingFederal, personLeading.OtherOccupationalExpenses);
            result.PersonLeading.DeductionOccupationsFederal = deductionOccupationsCargoPersonLeadingFederal;

            // The second person's federal amounts are nullable and stay null for single
            // households. Every later use falls back to 0.
            decimal? deductionOccupationsCargoPerson2Federal = null;
            if (hasPerson2)
            {
                deductionOccupationsCargoPerson2Federal = TaxCalculator.Default.DeductionOccupationsExpenses(year, jurisdiction, partnership, person2.NetWages, 0, EnmTargetPerson.Person1);
                deductionOccupationsCargoPerson2Federal = Math.Max(deductionOccupationsCargoPerson2Federal ?? 0, person2.OtherOccupationalExpenses);
                result.PersonSecond.DeductionOccupationsFederal = deductionOccupationsCargoPerson2Federal ?? 0;
            }

            var deductionSecondaryIncomePersonLeadingFederal = TaxCalculator.Default.DeductionSecondaryIncome(year, jurisdiction, personLeading.OtherIncome);
            result.PersonLeading.DeductionsSecondaryIncomeFederal = deductionSecondaryIncomePersonLeadingFederal;

            decimal? deductionSecondaryIncomePerson2Federal = null;
            if (hasPerson2)
            {
                deductionSecondaryIncomePerson2Federal = TaxCalculator.Default.DeductionSecondaryIncome(year, jurisdiction, person2.OtherIncome);
                result.PersonSecond.DeductionsSecondaryIncomeFederal = deductionSecondaryIncomePerson2Federal ?? 0;
            }

            var deductionsTravelCostsPersonLeadingFederal = TaxCalculator.Default.DeductionTravelCosts(year, jurisdiction, personLeading.TravelCosts);
            result.PersonLeading.DeductionsTravelCostsFederal = deductionsTravelCostsPersonLeadingFederal;

            decimal? deductionsTravelCostsPerson2Federal = null;
            if (hasPerson2)
            {
                deductionsTravelCostsPerson2Federal = TaxCalculator.Default.DeductionTravelCosts(year, jurisdiction, person2.TravelCosts);
                result.PersonSecond.DeductionsTravelCostsFederal = deductionsTravelCostsPerson2Federal ?? 0;
            }

            var deductionsOccupationalExpensesTotalPersonLeadingFederal = deductionOccupationsCargoPersonLeadingFederal + deductionSecondaryIncomePersonLeadingFederal + deductionsTravelCostsPersonLeadingFederal + personLeading.LunchOutExpenses + personLeading.WeeklyStayExpenses;
            result.PersonLeading.DeductionsOccupationalExpensesTotalFederal = deductionsOccupationalExpensesTotalPersonLeadingFederal;

            decimal? deductionsOccupationalExpensesTotalPerson2Federal = null;
            if (hasPerson2)
            {
                // For a couple, every part was set in the preceding blocks, so the nullable sum is
                // not null.
                deductionsOccupationalExpensesTotalPerson2Federal = deductionOccupationsCargoPerson2Federal + deductionSecondaryIncomePerson2Federal + deductionsTravelCostsPerson2Federal + person2.LunchOutExpenses + person2.WeeklyStayExpenses;
                result.PersonSecond.DeductionsOccupationalExpensesTotalFederal = deductionsOccupationalExpensesTotalPerson2Federal ?? 0;
            }

            decimal? deductionsSecondEarnerFederal = null;
            if (hasPerson2)
            {
                var leadingGross = personLeading.NetWages + personLeading.BusinessIncome + personLeading.OtherIncome;
                var person2Gross = person2.NetWages + person2.BusinessIncome + person2.OtherIncome;
                // The gross amounts are recomputed the same way as for the canton, while the
                // occupational totals are the federal ones.
                deductionsSecondEarnerFederal = TaxCalculator.Default.DeductionSecondEarner(year, jurisdiction, partnership, leadingGross, person2Gross, deductionsOccupationalExpensesTotalPersonLeadingFederal, deductionsOccupationalExpensesTotalPerson2Federal ?? 0, personLeading.ThirdPillarContribution, person2.ThirdPillarContribution, personLeading.LobContributions, person2.LobContributions);
            }
            result.DeductionsSecondEarnerFederal = deductionsSecondEarnerFederal ?? 0;

            // The federal insurance deduction comes back as a single amount, with no separate 3B
            // or health insurance parts to add.
            var deductionsInsurancePrimesFederal = TaxCalculator.Default.DeductionInsurancePrimes(year, jurisdiction, partnership, cargoLPP, children, reportDateYear);
            result.DeductionsInsurancePrimesFederal = deductionsInsurancePrimesFederal;

            // Federal instruction costs are only capped at the maximum, with no minimal floor, so
            // zero costs give zero.
            var deductionsInstructionPersonLeadingFederal = Math.Min(personLeading.InstructionCosts, TaxCalculator.Default.DeductionInstruction(year, jurisdiction));
            result.PersonLeading.DeductionsInstructionFederal = deductionsInstructionPersonLeadingFederal;

            decimal deductionsInstructionPersonSecondFederal = 0;
            if (hasPerson2)
            {
                deductionsInstructionPersonSecondFederal = Math.Min(person2.InstructionCosts, TaxCalculator.Default.DeductionInstruction(year, jurisdiction));
                result.PersonSecond.DeductionsInstructionFederal = deductionsInstructionPersonSecondFederal;
            }
            var deductionsInstructionFederal = deductionsInstructionPersonLeadingFederal + deductionsInstructionPersonSecondFederal;
            var deductionsRealestateMaintenanceFederal = realestates.Sum(n => Math.Max(n.EffectiveExpenses, TaxCalculator.Default.RealEstateMaintenanceLumpsum(year, jurisdiction, n.ConstructionYear) * n.RentalIncome));
            result.DeductionRealestateMaintenanceFederal = deductionsRealestateMaintenanceFederal;

            // It has the same components as cantonal gross income, and rental income is summed
            // again over the same list.
            var federalGrossIncome = personLeading.NetWages + (person2?.NetWages ?? 0) + personLeading.OtherIncome + (person2?.OtherIncome ?? 0) + parameter.AssetIncome + parameter.PrivilegedDividends + personLeading.BusinessIncome + (person2?.BusinessIncome ?? 0) + personLeading.PensionIncome + (person2?.PensionIncome ?? 0) + parameter.MiscIncome + realestates.Sum(n => n.RentalIncome);
            decimal federalNetIncome = federalGrossIncome - deductionsOccupationalExpensesTotalPersonLeadingFederal - (deductionsOccupationalExpensesTotalPerson2Federal ?? 0); // Without deduction of owner maintenance cost (Liegenschaftsunterhalt)
            // The flat federal deductions are subtracted and the result is clamped at 0. This
            // clamped value drives the federal health care, children and personal deductions.
            var federalTaxableIncomeBeforeDeduction = Math.Max(0, federalNetIncome - deductionsInsurancePrimesFederal - deductionsInstructionFederal - (deductionsSecondEarnerFederal ?? 0) - personLeading.ThirdPillarContribution - (person2?.ThirdPillarContribution ?? 0) - personLeading.LobContributions - (person2?.LobContributions ?? 0) - parameter.DebtInterests - parameter.MiscExpenses - parameter.ExistingMaintenanceContributions - parameter.OtherDeductions - deductionsRealestateMaintenanceFederal - deductionThirdPartyCareChildrenFederal);

            var deductionsHealthCareCostsFederal = TaxCalculator.Default.DeductionHealthCareCosts(year, jurisdiction, federalTaxableIncomeBeforeDeduction, parameter.HealthCareCosts);
            result.DeductionsHealthCareCostsFederal = deductionsHealthCareCostsFederal;

            var deductionsChildrenFederal = TaxCalculator.Default.DeductionIncomeChildren(reportDateYear, jurisdiction, children, federalTaxableIncomeBeforeDeduction);
            result.DeductionChildFederalList = deductionsChildrenFederal.DeductionChildList;
            result.DeductionsChildrenFederal = deductionsChildrenFederal.Total;

            var deductionPersonal2Federal = TaxCalculator.Default.DeductionPersonal(year, jurisdiction, partnership, children, federalTaxableIncomeBeforeDeduction, reportDateYear);
            result.DeductionPersonalFederal = deductionPersonal2Federal;

            var deductionModestIncomePensionersFederal = federalTaxableIncomeBeforeDeduction - deductionsChildrenFederal.Total - deductionPersonal2Federal - deductionsHealthCareCostsFederal - parameter.DeductionCorrectionFederal;

            // Unlike the cantonal call, the asset base and pensioner count are passed as 0.
            var modestIncomePensionersFederal = TaxCalculator.Default.DeductionModestIncomesPensioners(year, jurisdiction, partnership, children, federalNetIncome, federalTaxableIncomeBeforeDeduction, deductionModestIncomePensionersFederal, reportDateYear, 0, 0);
            result.DeductionModestIncomePensionersFederal = modestIncomePensionersFederal;

            var deductionsFederal = deductionPersonal2Federal + deductionsChildrenFederal.Total + personLeading.ThirdPillarContribution + (person2?.ThirdPillarContribution ?? 0) + personLeading.LobContributions + (person2?.LobContributions ?? 0) + parameter.DebtInterests + parameter.MiscExpenses + parameter.ExistingMaintenanceContributions + parameter.OtherDeductions + deductionsRealestateMaintenanceFederal + deductionsInsurancePrimesFederal + deductionsInstructionFederal + (deductionsSecondEarnerFederal ?? 0) + deductionsOccupationalExpensesTotalPersonLeadingFederal + (deductionsOccupationalExpensesTotalPerson2Federal ?? 0) + modestIncomePensionersFederal + deductionThirdPartyCareChildrenFederal + deductionsHealthCareCostsFederal + parameter.DeductionCorrectionFederal;

            var participationRateReductionIncomeFederal = TaxCalculator.Default.QualParticipationRateReduction(year, jurisdiction, false, 1, parameter.PrivilegedDividends, false);
            var federalIncomePrivilegedDividendsUncorrected = participationRateReductionIncomeFederal ? parameter.PrivilegedDividends : parameter.PrivilegedDividends * TaxCalculator.Default.QualParticipationTaxationIncome(year, jurisdiction, false);
            var federalTaxableIncome = deductionModestIncomePensionersFederal - modestIncomePensionersFederal - parameter.PrivilegedDividends + federalIncomePrivilegedDividendsUncorrected;
            result.TaxableIncomeFederal = Math.Max(0, federalTaxableIncome);

            // Provides both the full child count and the half count used by the tariffs and the
            // tax parameters.
            var childrenCounted = ChildrenCountCalculator.Instance.GetChildrenCountAndResponsibility(children, reportDateYear);

            // The tariff depends on canton, year, partnership and the counted children.
            var tariffCanton = TaxCalculator.Default.GetTariffCanton(canton, year, partnership, childrenCounted.ChildrenCount, 0, 0, 0);
            var tariffFederal = TaxCalculator.Default.GetTariffFederal(year, partnership, childrenCounted.ChildrenCount, 0, 0, 0);

            // TaxesIncome
            var cantonalCode = (partnership == Models.EnmPartnership.Married || partnership == Models.EnmPartnership.RegisteredPartnership)
                ? 2
                : 1;

            // Rate-determining income adds income that affects only the rate to the unclamped
            // taxable income. For example, taxable income 80000 with 10000 rate-only income gives
            // 90000.
            var ratedefIncomeCanton = cantonTaxableIncome + parameter.IncomeCantonalOnlyRatedef;
            result.RatedefIncomeCanton = ratedefIncomeCanton;

            // Same construction for the federal rate-determining income.
            var ratedefIncomeFederal = federalTaxableIncome + parameter.IncomeFederalOnlyRatedef;
            result.RatedefIncomeFederal = ratedefIncomeFederal;

            // The couple code is 2 for Married or RegisteredPartnership and 1 otherwise.
            // Privileged dividends are passed separately only when the rate reduction applied,
            // which matches how they were kept in or corrected out of taxable income.
            var taxesIncomeParams = new TaxesIncomeParams(
                year,
                canton,
                parameter.CantonMunicipality.Municipality,
                cantonalCode,
                tariffCanton,
                tariffFederal,
                federalTaxableIncome,
                cantonTaxableIncome,
                childrenCounted.ChildrenHalfCount,
                personLeading.Denomination,
                person2?.Denomination ?? Models.EnmDenomination.None,
                parameter.Parish ?? string.Empty,
                string.Empty,
                childrenCounted.ChildrenCount,
                0,
                null,
                false,
                ratedefIncomeFederal,
                ratedefIncomeCanton,
                participationRateReductionIncomeFederal ? parameter.PrivilegedDividends : 0,
                participationRateReductionIncomeCanton ? parameter.PrivilegedDividends : 0,
                true);

            // The cantonal tax total of this result is needed by the asset parameters below, so
            // this call must come before TaxesAssets.
            var taxesIncome = TaxCalculator.Default.TaxesIncome(taxesIncomeParams);

            result.TaxesIncome = taxesIncome;

            // Assets
            var businessAssetsInterest = (assetsCantonPersonLeading + assetsCantonPerson2) * OasiFixValueProvider.GetOasiInterestRateEquityCapital(year);
            // Investment income is asset income minus debt interest plus dividends, rent after
            // cantonal maintenance, and imputed interest on business assets. For example, 200000
            // business assets at a 5% rate add 10000.
            var assetsIncome = parameter.AssetIncome - parameter.DebtInterests + parameter.PrivilegedDividends + realestatesSum - realestateMaintenanceCanton + businessAssetsInterest;

            // Rate-determining assets are the unclamped asset base plus assets that only affect
            // the rate.
            var ratedefAssets = cantonTaxAmount + parameter.AssetsOnlyRatedef;
            result.RatedefAssets = ratedefAssets;

            // Carries the income side into the asset calculation: the cantonal, municipal and
            // parish income tax, the net income and the social deductions of the canton.
            var taxesAssetsParams2 = new TaxesAssetsAdditionalParams(year, canton, string.Empty)
            {
                IncomeTaxes = result.TaxesIncome.CantonMunicipalityParishTaxTotal,
                InvestmentIncome = assetsIncome,
                NetIncome = cantonNetIncome,
                NetIncomeDeducted = cantonGrossIncome - deductionsCanton,
                RatedefIncome = ratedefIncomeCanton,
                PrivilegedDividend = parameter.PrivilegedDividends,
                SocialDeductionsIncome = deductionsChildrenCanton.Total + deductionPersonal2Canton + modestIncomePensioners + deductionsSecondEarnerCanton,
                TotalAssets = parameter.Assets,
            };

            var taxesAssetsParams = new TaxesAssetsParams(
                              year,
                              canton,
                              parameter.CantonMunicipality.Municipality,
                              cantonalCode,
                              tariffCanton,
                              cantonTaxAmount,
                              childrenCounted.ChildrenHalfCount,
                              taxesAssetsParams2,
                              personLeading.Denomination,
                              person2?.Denomination ?? Models.EnmDenomination.None,
                              parameter.Parish ?? string.Empty,
                              string.Empty,
                              childrenCounted.ChildrenCount,
                              0,
                              false,
                              ratedefAssets,
                              participationRateReductionCanton ? parameter.PrivilegedParticipations : 0,
                              true,
                              null);
            // The asset result is stored further down, and its total is combined with the income
            // tax at the end.
            var taxesAssetsResult = TaxCalculator.Default.TaxesAssets(taxesAssetsParams);

            // The third pillar and LOB totals are the declared contributions of both persons, and
            // the federal fields reuse the same values.
            result.DeductionsPrime3aCanton = personLeading.ThirdPillarContribution + (person2?.ThirdPillarContribution ?? 0);
            result.DeductionsLobContributionsCanton = personLeading.LobContributions + (person2?.LobContributions ?? 0);

            result.DeductionsPrime3aFederal = result.DeductionsPrime3aCanton;
            result.DeductionsLobContributionsFederal = result.DeductionsLobContributionsCanton;

            // Debt interest, maintenance contributions and other deductions are reported unchanged
            // for both canton and federal level.
            result.DeductionsInterestOnDebtsCanton = parameter.DebtInterests;
            result.DeductionsInterestOnDebtsFederal = parameter.DebtInterests;

            result.DeductionsExistingMaintenanceContributionsCanton = parameter.ExistingMaintenanceContributions;
            result.DeductionsExistingMaintenanceContributionsFederal = parameter.ExistingMaintenanceContributions;

            result.DeductionsOtherCanton = parameter.OtherDeductions;
            result.DeductionsOtherFederal = parameter.OtherDeductions;

            result.TaxesAssets = taxesAssetsResult;

            // Gross assets are reported before debts, and debts are reported separately.
            result.TotalGrossAssets = totalGrossAssetsCanton;
            result.TotalDebts = parameter.Debts;

            result.TotalGrossIncomeCanton = cantonGrossIncome;
            result.TotalGrossIncomeFederal = federalGrossIncome;

            result.TotalDeductionsCanton = deductionsCanton;
            result.TotalDeductionsFederal = deductionsFederal;

            // The overall total is the income tax total plus the asset tax total.
            result.TaxTotal = taxesIncome.TaxTotal + taxesAssetsResult.TaxTotal;

            return result;
        }
    }
}

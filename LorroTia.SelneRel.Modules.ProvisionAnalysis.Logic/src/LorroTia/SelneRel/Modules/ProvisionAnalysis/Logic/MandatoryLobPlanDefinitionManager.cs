/*
 * Provides one shared, lazily created manager that hands out the default mandatory LOB plan as a
 * settings DTO for the year of a given date. GetDefaultLobPlan looks the year up in a concurrent
 * cache; on a miss it builds the plan from year-specific values queried from
 * ProvidenceDataProvider and stores it. After that, the same DTO instance is returned for every
 * later request in that year, so changes a caller makes to it are seen by all later callers.
 * GetCoordinationDeduction is also used by the builder to fill the deduction amount.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.ObjectModel;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;
using Providence.Calculation.Data;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Settings;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic
{
	/// <summary>
	/// Use to manager the mandatory lob plan definitions.
	/// </summary>
	public class MandatoryLobPlanDefinitionManager
	{
		#region Fields

		/// <summary>
		/// The cache is keyed by calendar year and nothing removes entries, so each year's plan is
		/// built at most once per stored entry and lives for the process lifetime.
		/// </summary>
		private readonly ConcurrentDictionary<int, LobPlanDefinitionItem> _mandatoryLobPlanDefinitions = new ConcurrentDictionary<int, LobPlanDefinitionItem>();
		#endregion

		#region Konstructoren

		/// <summary>
		/// The constructor is private, so the only instance is the one created through Instance.
		/// </summary>
		private MandatoryLobPlanDefinitionManager()
		{
		}
		#endregion

		#region Private methods

		/// <summary>
		/// This builds a fresh, uncached default plan. Ids are Guid.Empty, and every year-dependent
		/// value is read from the data provider for the given year.
		/// </summary>
		private Settings.LobPlanDefinitionItem GetDefaultMandatoryLobPlanDefinition(int year)
		{
			// Supplementary rates are zero, all benefit bases are RetirementCapital, and the
			// premium waiver is on. IsCoordinationDeductionLaw is false, so
			// LobPlanDefinitionMapper keeps the computed deduction. Both salary types are
			// AccordingToLob, so the mapper nulls the two salary limits computed here.
			Settings.LobPlanDefinitionItem item = new LobPlanDefinitionItem
			                       {
				                       Id = Guid.Empty,
				                       Description = new LocalizableString
				                                     {
					                                     LocalizedStrings = new LocalizableStringList
					                                                        {
						                                                        new LocalizedString
						                                                        {
							                                                        // The description carries four language entries,
							                                                        // en-US, de-CH, fr-CH and it-CH, each text taken
							                                                        // from resources.
							                                                        LanguageCode = "en-US",
							                                                        Text = Properties.Resources.LobMandatoryMinimumEnDescription
						                                                        },
						                                                        new LocalizedString
						                                                        {
							                                                        LanguageCode = "de-CH",
							                                                        Text = Properties.Resources.LobMandatoryMinimumDeDescription
						                                                        },
						                                                        new LocalizedString
						                                                        {
							                                                        LanguageCode = "fr-CH",
							                                                        Text = Properties.Resources.LobMandatoryMinimumFrDescription
						                                                        },
						                                                        new LocalizedString
						                                                        {
							                                                        LanguageCode = "it-CH",
							                                                        Text = Properties.Resources.LobMandatoryMinimumItDescription
						                                                        }
					                                                        }
				                                     },
				                       ConversionRateMandatory = ProvidenceDataProvider.Instance.GetLobRetirementPensionConversionRateDefault(year),
				                       ConversionRateSupplementary = decimal.Zero,
				                       CoordinationDeduction = GetCoordinationDeduction(year),
				                       DeathCapitalRateAccident = decimal.Zero,
				                       DeathCapitalRateIllness = decimal.Zero,
				                       DisabilityChildrenPensionBenefitBase = RiskBenefitBaseType.RetirementCapital,
				                       DisabilityChildrenPensionRateIllness = ProvidenceDataProvider.Instance.GetLobDisabilityChildrenPensionRate(year),
				                       DisabilityChildrenPensionRateAccident = ProvidenceDataProvider.Instance.GetLobDisabilityChildrenPensionRate(year),
				                       DisabilityPensionBenefitBase = RiskBenefitBaseType.RetirementCapital,
				                       DisabilityPensionRateAccident = ProvidenceDataProvider.Instance.GetLobDisabilityPensionRate(year),
				                       DisabilityPensionRateIllness = ProvidenceDataProvider.Instance.GetLobDisabilityPensionRate(year),
				                       DisablityPensionWaitingPeriodInDays = ProvidenceDataProvider.Instance.GetLobDisablityPensionWaitingPeriodInDays(year),
				                       HasPremiumWaiver = true,
				                       InterestRateMandatory = ProvidenceDataProvider.Instance.GetLobInterestRate(year),
				                       InterestRateSupplementary = decimal.Zero,
				                       IsCoordinationDeductionLaw = false,
				                       OrphansPensionBenefitBase = RiskBenefitBaseType.RetirementCapital,
				                       OrphansPensionRateAccident = ProvidenceDataProvider.Instance.GetLobOrphansPensionRate(year),
				                       OrphansPensionRateIllness = ProvidenceDataProvider.Instance.GetLobOrphansPensionRate(year),
				                       PremiumWaiverWaitingPeriod = ProvidenceDataProvider.Instance.GetLobPremiumWaverWaitingPeriodInDays(year),
				                       SalaryDefinitionAge = ProvidenceDataProvider.Instance.GetLobMaximalInsuredSalaryMultiplier(year) * ProvidenceDataProvider.Instance.GetOasiMinimalPension(year),
				                       SalaryDefinitionRisk = ProvidenceDataProvider.Instance.GetLobMaximalInsuredSalaryMultiplier(year) * ProvidenceDataProvider.Instance.GetOasiMinimalPension(year),
				                       SalaryDefinitionTypeAge = SalaryDefinitionType.AccordingToLob,
				                       SalaryDefinitionTypeRisk = SalaryDefinitionType.AccordingToLob,
				                       SurvivorsPensionBenefitBase = RiskBenefitBaseType.RetirementCapital,
				                       SurvivorsPensionRateAccident = ProvidenceDataProvider.Instance.GetLobSurvivorsPensionRate(year),
				                       SurvivorsPensionRateIllness = ProvidenceDataProvider.Instance.GetLobSurvivorsPensionRate(year),
				                       NoLimitSurvivorsPension = false,
				                       SavingContributions = new Collection<SavingContributionItem>()
			                       };

			// One contribution row is added per provider rate. Both MandatoryPart and
			// SupplementaryPart receive the same ContributionRate, and both ids stay Guid.Empty.
			foreach (Providence.Calculation.Data.BusinessObjects.SavingContribution savingContributionRate in ProvidenceDataProvider.Instance.GetLobSavingContributionRates(year))
			{
				item.SavingContributions.Add(new SavingContributionItem
				                             {
					                             Id = Guid.Empty,
					                             LobPlanDefinitionId = Guid.Empty,
					                             From = savingContributionRate.FromAge,
					                             IsSpecialRateAfterRegularRetirement = savingContributionRate.IsSpecialRateAfterRetirement,
					                             MandatoryPart = savingContributionRate.ContributionRate,
					                             SupplementaryPart = savingContributionRate.ContributionRate
				                             });
			}

			return item;
		}
		#endregion

		#region Singleton

		private static readonly ILogger _logger = LogManager.GetLogger(typeof(MandatoryLobPlanDefinitionManager));
		/// <summary>
		/// ExecutionAndPublication ensures the constructor runs only once, even when the first
		/// accesses to Instance are concurrent.
		/// </summary>
		private static readonly Lazy<MandatoryLobPlanDefinitionManager> _instance = new Lazy<MandatoryLobPlanDefinitionManager>(() => new MandatoryLobPlanDefinitionManager(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

		/// <summary>
		/// Gets the singleton instance of MandatoryLobPlanDefinitionManager.
		/// </summary>
		/// <value>
		/// The singleton instance of MandatoryLobPlanDefinitionManager.
		/// </value>
		public static MandatoryLobPlanDefinitionManager Instance => _instance.Value;
		#endregion

		#region Public methods
		
		/// <summary>
		/// Gets the default mandatory LOB plan for the specified date.
		/// </summary>
		/// <param name="dateOfAnalysis">The date of analysis.</param>
		/// <returns>The default mandatory LOB plan.</returns>
		public LobPlanDefinitionItem GetDefaultLobPlan(DateTime dateOfAnalysis)
		{
			// Only the year is used, so 2023-01-01 and 2023-12-31 get the same cached plan.
			int year = dateOfAnalysis.Year;

			// If two threads miss at the same time, both build a plan. TryAdd stores only the
			// first, and each thread returns the item it built itself.
			if (_mandatoryLobPlanDefinitions.TryGetValue(year, out LobPlanDefinitionItem item) == false)
			{
				item = GetDefaultMandatoryLobPlanDefinition(year);
				_mandatoryLobPlanDefinitions.TryAdd(year, item);
			}

			return item;
		}

		/// <summary>
		/// Gets the coordination deduction for the specified year.
		/// </summary>
		/// <param name="year">The year.</param>
		/// <returns>The coordination deduction.</returns>
		public decimal GetCoordinationDeduction(int year)
		{
			// The deduction is the year's multiplier times the year's OASI minimal pension, for
			// example 2 × 1000 = 2000.
			return ProvidenceDataProvider.Instance.GetLobCoordinationDeductionMultiplier(year) * ProvidenceDataProvider.Instance.GetOasiMinimalPension(year);
		}
		#endregion
	}
}

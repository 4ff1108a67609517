/*
 * Converts plan definitions in both directions between the settings DTO (LobPlanDefinitionItem
 * with a localizable description and SavingContributionItem rows) and the LobPlanDefinition
 * business object. The DTO-to-object direction builds every object through caller-supplied
 * factories and blanks the salary-limit and coordination-deduction values that their selector
 * fields make irrelevant. The object-to-DTO direction allocates new DTOs, stamps the given plan id
 * on the plan and on each saving contribution, and wraps the description in one localized entry.
 * Both directions pass a null contribution collection through as null. The class is static and
 * keeps no state, so calls are independent and can happen in any order.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision.Lob;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic
{
	/// <summary>
	/// Mapper between different (custom) types of lob plan definitions.
	/// </summary>
	public static class LobPlanDefinitionMapper
	{
		/// <summary>
		/// Maps DTO of type <see cref="Settings.LobPlanDefinitionItem"/> to business object of type <see cref="LobPlanDefinition"/>.
		/// </summary>
		/// <param name="item">The DTO of type <see cref="Settings.LobPlanDefinitionItem"/>.</param>
		/// <param name="planDefintionFactory">The factory to create a instance business object of type <see cref="LobPlanDefinition"/>.</param>
		/// <param name="savingConributionFactory">The factory to create a instance business object of type <see cref="SavingContribution"/>.</param>
		/// <returns>The mapped business object of type <see cref="LobPlanDefinition"/>.</returns>
		public static LobPlanDefinition Map(Settings.LobPlanDefinitionItem item, Func<LobPlanDefinition> planDefintionFactory, Func<SavingContribution> savingConributionFactory)
		{
			// The plan object comes from the factory, so its concrete type is chosen by the
			// caller. Properties not assigned below keep whatever value the factory gave them;
			// item.Id, for example, is never copied.
			LobPlanDefinition businessObject = planDefintionFactory();

			businessObject.ConversionRateMandatory = item.ConversionRateMandatory;
			businessObject.ConversionRateSupplementary = item.ConversionRateSupplementary;
			businessObject.DeathCapitalRateAccident = item.DeathCapitalRateAccident;
			businessObject.DeathCapitalRateIllness = item.DeathCapitalRateIllness;
			// The business object holds a single string, the result of GetText on the localizable
			// description. The reverse Map rebuilds a description with only one language entry.
			businessObject.Description = item.Description.GetText();
			businessObject.DisabilityChildrenPensionBenefitBase = item.DisabilityChildrenPensionBenefitBase;
			businessObject.DisabilityChildrenPensionRateAccident = item.DisabilityChildrenPensionRateAccident;
			businessObject.DisabilityChildrenPensionRateIllness = item.DisabilityChildrenPensionRateIllness;
			businessObject.DisabilityPensionBenefitBase = item.DisabilityPensionBenefitBase;
			businessObject.DisabilityPensionRateAccident = item.DisabilityPensionRateAccident;
			businessObject.DisabilityPensionRateIllness = item.DisabilityPensionRateIllness;
			businessObject.DisabilityPensionWaitingPeriodInDays = item.DisablityPensionWaitingPeriodInDays;
			businessObject.HasPremiumWaiver = item.HasPremiumWaiver;
			businessObject.InterestRateMandatory = item.InterestRateMandatory;
			businessObject.InterestRateSupplementary = item.InterestRateSupplementary;
			businessObject.OrphansPensionBenefitBase = item.OrphansPensionBenefitBase;
			businessObject.OrphansPensionRateAccident = item.OrphansPensionRateAccident;
			businessObject.OrphansPensionRateIllness = item.OrphansPensionRateIllness;
			businessObject.PremiumWaiverWaitingPeriod = item.PremiumWaiverWaitingPeriod;
			businessObject.SurvivorsPensionBenefitBase = item.SurvivorsPensionBenefitBase;
			businessObject.SurvivorsPensionRateAccident = item.SurvivorsPensionRateAccident;
			businessObject.SurvivorsPensionRateIllness = item.SurvivorsPensionRateIllness;
			businessObject.NoLimitSurvivorsPension = item.NoLimitSurvivorsPension;

			// The type must be assigned before the age value, because the next statement tests the
			// business object's property rather than the item's.
			businessObject.SalaryDefinitionTypeAge = item.SalaryDefinitionTypeAge;
			// The age salary limit is kept only for IndividualSalaryLimit. With AccordingToLob,
			// any value in the DTO becomes null here, for example 80000 is dropped.
			businessObject.SalaryDefinitionAge = businessObject.SalaryDefinitionTypeAge == SalaryDefinitionType.IndividualSalaryLimit
													 ? item.SalaryDefinitionAge
													 : null;

			businessObject.SalaryDefinitionTypeRisk = item.SalaryDefinitionTypeRisk;
			// This follows the same rule as the age limit. A risk salary value survives only when
			// the risk type already set above is IndividualSalaryLimit.
			businessObject.SalaryDefinitionRisk = businessObject.SalaryDefinitionTypeRisk == SalaryDefinitionType.IndividualSalaryLimit
													  ? item.SalaryDefinitionRisk
													  : null;

			businessObject.IsCoordinationDeductionLaw = item.IsCoordinationDeductionLaw;
			// The deduction is inverted against the flag. When the statutory deduction applies
			// (true), the custom amount becomes null; when the flag is false, the DTO amount is
			// copied.
			businessObject.CoordinationDeduction = !businessObject.IsCoordinationDeductionLaw
													   ? item.CoordinationDeduction
													   : null;

			// Each DTO contribution becomes a new factory-made object. A null collection on the
			// item leaves SavingContributions null rather than empty.
			businessObject.SavingContributions = MapSavingContributions(item.SavingContributions, savingConributionFactory);

			return businessObject;
		}

		/// <summary>
		/// Maps <see cref="LobPlanDefinition"/> instance to DTO of type <see cref="Settings.LobPlanDefinitionItem"/>.
		/// </summary>
		/// <param name="businessObject">The business object of type <see cref="LobPlanDefinition"/>.</param>
		/// <param name="lobPlanId">The id of the lob plan.</param>
		/// <param name="activeLanguageCode">The active language code.</param>
		/// <returns>The mapped DTO instance.</returns>
		public static Settings.LobPlanDefinitionItem Map(LobPlanDefinition businessObject, Guid lobPlanId, string activeLanguageCode)
		{
			// This direction applies none of the nulling rules used above, so values are copied as
			// they stand. Id comes from the lobPlanId argument, not from the business object.
			return new Settings.LobPlanDefinitionItem
				   {
					   Id = lobPlanId,
					   ConversionRateMandatory = businessObject.ConversionRateMandatory,
					   ConversionRateSupplementary = businessObject.ConversionRateSupplementary,
					   CoordinationDeduction = businessObject.CoordinationDeduction,
					   DeathCapitalRateAccident = businessObject.DeathCapitalRateAccident,
					   DeathCapitalRateIllness = businessObject.DeathCapitalRateIllness,
					   Description = new LocalizableString
									 {
										 LocalizedStrings = new LocalizableStringList
															{
																new LocalizedString
																{
																	// Only the caller's active language is written. A
																	// round trip therefore collapses a multilingual
																	// description to this single entry.
																	LanguageCode = activeLanguageCode,
																	Text = businessObject.Description
																}
															}
									 },
					   DisabilityChildrenPensionBenefitBase = businessObject.DisabilityChildrenPensionBenefitBase,
					   DisabilityChildrenPensionRateAccident = businessObject.DisabilityChildrenPensionRateAccident,
					   DisabilityChildrenPensionRateIllness = businessObject.DisabilityChildrenPensionRateIllness,
					   DisabilityPensionBenefitBase = businessObject.DisabilityPensionBenefitBase,
					   DisabilityPensionRateAccident = businessObject.DisabilityPensionRateAccident,
					   DisabilityPensionRateIllness = businessObject.DisabilityPensionRateIllness,
					   DisablityPensionWaitingPeriodInDays = businessObject.DisabilityPensionWaitingPeriodInDays,
					   IsCoordinationDeductionLaw = businessObject.IsCoordinationDeductionLaw,
					   HasPremiumWaiver = businessObject.HasPremiumWaiver,
					   InterestRateMandatory = businessObject.InterestRateMandatory,
					   InterestRateSupplementary = businessObject.InterestRateSupplementary,
					   OrphansPensionBenefitBase = businessObject.OrphansPensionBenefitBase,
					   OrphansPensionRateAccident = businessObject.OrphansPensionRateAccident,
					   OrphansPensionRateIllness = businessObject.OrphansPensionRateIllness,
					   PremiumWaiverWaitingPeriod = businessObject.PremiumWaiverWaitingPeriod,
					   SalaryDefinitionAge = businessObject.SalaryDefinitionAge,
					   SalaryDefinitionRisk = businessObject.SalaryDefinitionRisk,
					   SalaryDefinitionTypeAge = businessObject.SalaryDefinitionTypeAge,
					   SalaryDefinitionTypeRisk = businessObject.SalaryDefinitionTypeRisk,
					   SurvivorsPensionBenefitBase = businessObject.SurvivorsPensionBenefitBase,
					   SurvivorsPensionRateAccident = businessObject.SurvivorsPensionRateAccident,
					   SurvivorsPensionRateIllness = businessObject.SurvivorsPensionRateIllness,
					   SavingContributions = MapSavingContributions(businessObject.SavingContributions, lobPlanId),
					   NoLimitSurvivorsPension = businessObject.NoLimitSurvivorsPension
				   };
		}

		/// <summary>
		/// Maps collection of type <see cref="Settings.SavingContributionItem"/> to collection of type <see cref="SavingContribution"/>
		/// </summary>
		/// <param name="source">The collection of type <see cref="Settings.SavingContributionItem"/>.</param>
		/// <param name="savingConributionFactory">The factory to create a instance business object of type <see cref="SavingContribution"/>.</param>
		/// <returns>The collection of type <see cref="SavingContribution"/>.</returns>
		public static Collection<SavingContribution> MapSavingContributions(Collection<Settings.SavingContributionItem> source, Func<SavingContribution> savingConributionFactory)
		{
			// Null input gives null output, while an empty source gives an empty collection.
			// Callers must tell these two cases apart.
			Collection<SavingContribution> savingContributions = null;
			if (source != null)
			{
				savingContributions = new Collection<SavingContribution>();
				// The factory is called once per source item, so each SavingContribution is a
				// separate instance.
				savingContributions.AddRange(source.Select(sourceItem => MapSavingContribution(sourceItem, savingConributionFactory)));
			}

			return savingContributions;
		}

		#region Internal methods

		/// <summary>
		/// Only From, the special-rate flag and the two parts are copied. Any id on the DTO row is
		/// not transferred.
		/// </summary>
		private static SavingContribution MapSavingContribution(Settings.SavingContributionItem item, Func<SavingContribution> factory)
		{
			var resulSavingContribution = factory();

			resulSavingContribution.From = item.From;
			resulSavingContribution.IsSpecialRateAfterRegularRetirement = item.IsSpecialRateAfterRegularRetirement;
			resulSavingContribution.MandatoryPart = item.MandatoryPart;
			resulSavingContribution.SupplementaryPart = item.SupplementaryPart;

			return resulSavingContribution;
		}

		/// <summary>
		/// LobPlanDefinitionId is taken from the parent plan id passed in, so every row of one plan
		/// points to that plan. The row's own Id is not assigned.
		/// </summary>
		private static Settings.SavingContributionItem MapSavingContribution(SavingContribution savingContribution, Guid lobPlanId)
		{
			return new Settings.SavingContributionItem
			       {
				       From = savingContribution.From,
				       IsSpecialRateAfterRegularRetirement = savingContribution.IsSpecialRateAfterRegularRetirement,
				       LobPlanDefinitionId = lobPlanId,
				       MandatoryPart = savingContribution.MandatoryPart,
				       SupplementaryPart = savingContribution.SupplementaryPart
			       };
		}

		/// <summary>
		/// This private overload is selected by parameter types and serves the object-to-DTO Map.
		/// It has the same null-in, null-out rule as the public overload.
		/// </summary>
		private static Collection<Settings.SavingContributionItem> MapSavingContributions(Collection<SavingContribution> source, Guid lobPlanId)
		{
			Collection<Settings.SavingContributionItem> savingContributions = null;
			if (source != null)
			{
				savingContributions = new Collection<Settings.SavingContributionItem>();
				savingContributions.AddRange(source.Select(savingContribution => MapSavingContribution(savingContribution, lobPlanId)));
			}

			return savingContributions;
		}

		#endregion
	}
}

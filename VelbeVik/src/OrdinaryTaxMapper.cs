/*
 * Translates a subsequent ordinary taxation request into the input of the income and asset
 * calculation, and translates that calculation's result back into the canton/federal result
 * returned to callers. BuildIncomeAssetParams looks up the canton and municipality from the tax
 * place. It maps each person's figures through CreateIncomeAssetPersonDetails and folds the typed
 * income and asset item lists into the calculation's aggregate fields. BuildOrdinaryTaxResult
 * takes the computed result, the same OrdinaryTaxDto and the canton/municipality. It copies
 * deductions and taxes, merges the second person's per-person deductions into the leading person's
 * through AddPerson, and recomputes display totals from the raw input. Both methods include the
 * second person only when a partnership applies; the second method gets that as a flag from its
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Providence.Calculation.Data;
using VelbeVik;
using VelbeVik.Calculations.IncomeAsset;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Model;
using VelbeVik.Models.Common;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Dto;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Result;
using VelbeVik.Models.SubsequentOrdinaryTaxation.V1.Enums;
using VelbeVik.Calculations.SubsequentOrdinaryTaxation.Logic;
using VelbeVik.Interface.BusinessObjects;
using VelbeVik.Models;

/// <summary>
/// Holds no state of its own; the methods build new objects from their arguments and read lookup
/// data only through TaxCalculator.Default and ProvidenceDataProvider.Instance.
/// </summary>
internal static class OrdinaryTaxMapper
{
	/// <summary>
	/// Expects source.FamilyData, its PersonLeading and source.OrdinaryTaxData to be non-null, and
	/// PersonSecond as well when the partnership status applies. The income, asset and children
	/// lists and the per-person tax entries may each be null and are then skipped.
	/// </summary>
	internal static IncomeAssetCalculationParams BuildIncomeAssetParams(OrdinaryTaxParameter source, TaxPlaceDto taxPlaceDto)
	{
		// Accumulators for the single combined real-estate entry built after the lists are read;
		// they stay zero when the lists are null or empty.
		decimal privateRentalIncome = 0m;
		decimal sublettedIncome = 0m;
		bool isPartnership = CommonLogic.IsPartnershipStatus(source.FamilyData.Partnership);
		// The zip code is narrowed to short for the lookup, and the resolved canton/municipality
		// goes onto the params for the calculation.
		CantonMunicipality cantonMunicipality = TaxCalculator.Default.GetCantonMunicipality(source.TaxYear, (short)taxPlaceDto.ZipCity.ZipCode, taxPlaceDto.ZipCity.City);
		// PersonLeading starts with only the denomination, so a leading person without tax figures
		// still carries it.
		IncomeAssetCalculationParams incomeAssetCalculationParams = new IncomeAssetCalculationParams
		{
			Year = source.TaxYear,
			CantonMunicipality = cantonMunicipality,
			Partnership = source.FamilyData.Partnership,
			PersonLeading = new IncomeAssetPersonDetails
			{
				Denomination = source.FamilyData.PersonLeading.Denomination
			}
		};
		if (isPartnership)
		{
			incomeAssetCalculationParams.PersonSecond = new IncomeAssetPersonDetails
			{
				Denomination = source.FamilyData.PersonSecond.Denomination
			};
		}
		OrdinaryTaxDto ordinaryTaxData = source.OrdinaryTaxData;
		// Replacing PersonLeading discards the denomination set in the initializer, which is why
		// it is copied again right after. Loss of earning has no per-person field here and is
		// added to the household's MiscIncome instead.
		if (ordinaryTaxData.OrdinaryTaxLeading != null)
		{
			incomeAssetCalculationParams.PersonLeading = CreateIncomeAssetPersonDetails(source.TaxYear, ordinaryTaxData.OrdinaryTaxLeading);
			incomeAssetCalculationParams.PersonLeading.Denomination = source.FamilyData.PersonLeading.Denomination;
			incomeAssetCalculationParams.MiscIncome += ordinaryTaxData.OrdinaryTaxLeading.LossOfEarning;
		}
		// The second person's figures are used only for a partnership; otherwise any
		// OrdinaryTaxSecond is ignored. With a partnership but no second entry, PersonSecond keeps
		// just the denomination set above.
		if (isPartnership && ordinaryTaxData.OrdinaryTaxSecond != null)
		{
			incomeAssetCalculationParams.PersonSecond = CreateIncomeAssetPersonDetails(source.TaxYear, ordinaryTaxData.OrdinaryTaxSecond);
			incomeAssetCalculationParams.PersonSecond.Denomination = source.FamilyData.PersonSecond.Denomination;
			incomeAssetCalculationParams.MiscIncome += ordinaryTaxData.OrdinaryTaxSecond.LossOfEarning;
		}
		incomeAssetCalculationParams.DeductionCorrectionCanton = ordinaryTaxData.DeductionCorrectionCanton;
		incomeAssetCalculationParams.DeductionCorrectionFederal = ordinaryTaxData.DeductionCorrectionFederal;
		// OtherDeductions is added to, while the neighbouring deductions are assigned outright.
		incomeAssetCalculationParams.OtherDeductions += ordinaryTaxData.DeductionOtherDeductions;
		incomeAssetCalculationParams.DebtInterests = ordinaryTaxData.DeductionDebtInterests;
		incomeAssetCalculationParams.HealthCareCosts = ordinaryTaxData.DeductionHealthCareCosts;
		incomeAssetCalculationParams.ExistingMaintenanceContributions = ordinaryTaxData.DeductionMaintenancePayments;
		// Each aggregate is a filtered sum over the income items by type. MiscIncome gets social
		// benefits and compensation on top of the loss of earning already added per person. For
		// example, a social benefit of 2000 and compensation of 1000 add 3000.
		if (ordinaryTaxData.Incomes != null && ordinaryTaxData.Incomes.Any())
		{
			incomeAssetCalculationParams.AssetIncome = ordinaryTaxData.Incomes.Where((IncomeItemDto x) => x.IncomeType.Equals(SubsequentOrdinaryTaxationIncomeType.Wealth)).Sum((IncomeItemDto x) => x.Amount);
			incomeAssetCalculationParams.MiscIncome = incomeAssetCalculationParams.MiscIncome + ordinaryTaxData.Incomes.Where((IncomeItemDto x) => x.IncomeType.Equals(SubsequentOrdinaryTaxationIncomeType.SocialBenefit)).Sum((IncomeItemDto x) => x.Amount);
			incomeAssetCalculationParams.MiscIncome = incomeAssetCalculationParams.MiscIncome + ordinaryTaxData.Incomes.Where((IncomeItemDto x) => x.IncomeType.Equals(SubsequentOrdinaryTaxationIncomeType.Compensation)).Sum((IncomeItemDto x) => x.Amount);
			incomeAssetCalculationParams.IncomeCantonalOnlyRatedef = incomeAssetCalculationParams.IncomeCantonalOnlyRatedef + ordinaryTaxData.Incomes.Where((IncomeItemDto x) => x.IncomeType.Equals(SubsequentOrdinaryTaxationIncomeType.RatedefCantonal)).Sum((IncomeItemDto x) => x.Amount);
			incomeAssetCalculationParams.IncomeFederalOnlyRatedef = incomeAssetCalculationParams.IncomeFederalOnlyRatedef + ordinaryTaxData.Incomes.Where((IncomeItemDto x) => x.IncomeType.Equals(SubsequentOrdinaryTaxationIncomeType.RatedefCantonal)).Sum((IncomeItemDto x) => x.Amount);
			// Sublet and private real-estate rents are kept in locals and later merged into one
			// real-estate entry, not passed as separate income fields.
			sublettedIncome = ordinaryTaxData.Incomes.Where((IncomeItemDto x) => x.IncomeType.Equals(SubsequentOrdinaryTaxationIncomeType.Subletted)).Sum((IncomeItemDto x) => x.Amount);
			privateRentalIncome = ordinaryTaxData.Incomes.Where((IncomeItemDto x) => x.IncomeType.Equals(SubsequentOrdinaryTaxationIncomeType.RealestatePrivate)).Sum((IncomeItemDto x) => x.Amount);
		}
		decimal realEstateValue = 0m;
		// The asset items fall into three groups. Ordinary assets are reduced by both Decrease and
		// DecreaseSamePeriod items, real estate feeds the real-estate entry, and bullion counts
		// only as rate-defining. Example: cash 10000, bullion 2000, decrease 3000 and real estate
		// 400000 give Assets 7000, realEstateValue 400000 and AssetsOnlyRatedef 2000.
		if (ordinaryTaxData.Assets != null && ordinaryTaxData.Assets.Any())
		{
			incomeAssetCalculationParams.Assets = ordinaryTaxData.Assets.Where((AssetItemDto x) => !x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.Realestate) && !x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.Decrease) && !x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.DecreaseSamePeriod) && !x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.Bullion)).Sum((AssetItemDto x) => x.Amount);
			incomeAssetCalculationParams.Assets = incomeAssetCalculationParams.Assets - ordinaryTaxData.Assets.Where((AssetItemDto x) => x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.Decrease) || x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.DecreaseSamePeriod)).Sum((AssetItemDto x) => x.Amount);
			realEstateValue = ordinaryTaxData.Assets.Where((AssetItemDto x) => x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.Realestate)).Sum((AssetItemDto x) => x.Amount);
			incomeAssetCalculationParams.AssetsOnlyRatedef = ordinaryTaxData.Assets.Where((AssetItemDto x) => x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.Bullion)).Sum((AssetItemDto x) => x.Amount);
		}
		// All real estate is represented by at most one IncomeAssetRealestate, and Realestates
		// stays unset when rent and value are all zero. Example: private rent 12000 and sublet
		// rent 3000 give RentalIncome 15000, together with the summed taxable value.
		if (privateRentalIncome != decimal.Zero || sublettedIncome != decimal.Zero || realEstateValue != decimal.Zero)
		{
			IncomeAssetRealestate item = new IncomeAssetRealestate
			{
				RentalIncome = privateRentalIncome + sublettedIncome,
				TaxableValue = realEstateValue
			};
			if (item.RentalIncome != decimal.Zero || item.TaxableValue != decimal.Zero)
			{
				incomeAssetCalculationParams.Realestates = new List<IncomeAssetRealestate> { item };
			}
		}
		// Each child yields two entries. One is a third-party care record carrying the full
		// external childcare deduction with a responsibility share of one. The other is a Child
		// record whose birth date is cut to the date part, while the care record keeps DateOfBirth
		// as given.
		if (ordinaryTaxData.Children != null && ordinaryTaxData.Children.Any())
		{
			incomeAssetCalculationParams.ThirdPartyCareChildren = ordinaryTaxData.Children.Select((ChildDto x) => new ThirdPartyCareChild
			{
				DateOfBirth = x.DateOfBirth,
				ThirdPartyCareCosts = x.DeductionExternalChildCare,
				ResponsibilityPart = decimal.One
			}).ToList();
			incomeAssetCalculationParams.Children = new List<Child>();
			foreach (ChildDto child in ordinaryTaxData.Children)
			{
				incomeAssetCalculationParams.Children.Add(new Child
				{
					DateOfBirth = child.DateOfBirth.Date,
					Id = child.Id,
					EducationUntilAge = child.EducationUntilAge
				});
			}
		}
		return incomeAssetCalculationParams;
	}

	/// <summary>
	/// Maps one person's input figures. HasLobContributions is true when gainful employment reaches
	/// the year's minimal salary from ProvidenceDataProvider, so wages exactly equal to it count.
	/// The denomination is not set here; callers assign it afterwards.
	/// </summary>
	private static IncomeAssetPersonDetails CreateIncomeAssetPersonDetails(int year, OrdinaryTaxPersonDto person)
	{
		decimal lobMinimalSalary = ProvidenceDataProvider.Instance.GetLobMinimalSalary(year);
		bool hasLobContributions = person.GainfulEmployment >= lobMinimalSalary;
		return new IncomeAssetPersonDetails
		{
			NetWages = person.GainfulEmployment,
			HasLobContributions = hasLobContributions,
			BusinessIncome = person.BusinessIncome,
			PensionIncome = person.Pensions,
			OtherOccupationalExpenses = person.DeductionOtherProfessionalExpenses,
			ThirdPillarContribution = person.DeductionPayments3a,
			LobContributions = person.DeductionPurchaseIntoPensionFund,
			TravelCosts = person.DeductionCommute,
			LunchOutExpenses = person.DeductionMealsAwayFromHome,
			InstructionCosts = person.DeductionTrainingCosts
		};
	}

	/// <summary>
	/// Requires incomeAssetResult with PersonLeading, TaxesIncome and TaxesAssets set, and a
	/// non-null ordinaryTaxDataStorage and cantonMunicipality. Commute, other professional expenses
	/// and training start from the leading person's result, and the second person's amounts are
	/// added later. The other deductions and taxable figures are household values copied unchanged.
	/// </summary>
	internal static OrdinaryTaxResult BuildOrdinaryTaxResult(IncomeAssetCalculationResult incomeAssetResult, OrdinaryTaxDto ordinaryTaxDataStorage, bool hasPartnership, CantonMunicipality cantonMunicipality)
	{
		// Each canton, municipality and parish group splits its tax into the asset part, the
		// income part and their sum. For example, a canton asset tax of 300 and a canton income
		// tax of 2700 give TaxesIncomeAssets 3000. Meals away from home starts as an empty pair
		// that is filled from the input below.
		OrdinaryTaxResult ordinaryTaxResult = new OrdinaryTaxResult
		{
			DeductionCommute = new CantonFederal
			{
				AmountCanton = incomeAssetResult.PersonLeading.DeductionsTravelCostsCanton,
				AmountFederal = incomeAssetResult.PersonLeading.DeductionsTravelCostsFederal
			},
			DeductionOtherProfessionalExpenses = new CantonFederal
			{
				AmountCanton = incomeAssetResult.PersonLeading.DeductionOccupationsCanton,
				AmountFederal = incomeAssetResult.PersonLeading.DeductionOccupationsFederal
			},
			DeductionDebtInterests = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsInterestOnDebtsCanton,
				AmountFederal = incomeAssetResult.DeductionsInterestOnDebtsFederal
			},
			DeductionMaintenancePayments = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsExistingMaintenanceContributionsCanton,
				AmountFederal = incomeAssetResult.DeductionsExistingMaintenanceContributionsFederal
			},
			Deduction3aPayments = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsPrime3aCanton,
				AmountFederal = incomeAssetResult.DeductionsPrime3aFederal
			},
			DeductionPurchaseIntoPensionFund = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsLobContributionsCanton,
				AmountFederal = incomeAssetResult.DeductionsLobContributionsFederal
			},
			DeductionTrainingCosts = new CantonFederal
			{
				AmountCanton = incomeAssetResult.PersonLeading.DeductionsInstructionCanton,
				AmountFederal = incomeAssetResult.PersonLeading.DeductionsInstructionFederal
			},
			DeductionHealthCareCosts = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsHealthCareCostsCanton,
				AmountFederal = incomeAssetResult.DeductionsHealthCareCostsFederal
			},
			DeductionOther = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsOtherCanton,
				AmountFederal = incomeAssetResult.DeductionsOtherFederal
			},
			DeductionRealestateMaintenance = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionRealestateMaintenanceCanton,
				AmountFederal = incomeAssetResult.DeductionRealestateMaintenanceFederal
			},
			DeductionPersonal = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionPersonalCanton,
				AmountFederal = incomeAssetResult.DeductionPersonalFederal
			},
			DeductionLowIncome = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionModestIncomePensionersCanton,
				AmountFederal = incomeAssetResult.DeductionModestIncomePensionersFederal
			},
			DeductionInsurancePrimes = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsInsurancePrimesCanton,
				AmountFederal = incomeAssetResult.DeductionsInsurancePrimesFederal
			},
			DeductionSecondEarnerIncome = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsSecondEarnerCanton,
				AmountFederal = incomeAssetResult.DeductionsSecondEarnerFederal
			},
			DeductionChildren = new CantonFederal
			{
				AmountCanton = incomeAssetResult.DeductionsChildrenCanton,
				AmountFederal = incomeAssetResult.DeductionsChildrenFederal
			},
			AssetDeduction = incomeAssetResult.DeductionAssets,
			TaxableIncome = new CantonFederal
			{
				AmountCanton = incomeAssetResult.TaxableIncomeCanton,
				AmountFederal = incomeAssetResult.TaxableIncomeFederal
			},
			TaxableAssets = incomeAssetResult.TaxableAssets,
			RatedefIncome = new CantonFederal
			{
				AmountCanton = incomeAssetResult.RatedefIncomeCanton,
				AmountFederal = incomeAssetResult.RatedefIncomeFederal
			},
			RatedefAssets = incomeAssetResult.RatedefAssets,
			TaxesIncomeFederal = incomeAssetResult.TaxesIncome.FederalTax,
			TaxesIncomeCantonMunicipalityParish = incomeAssetResult.TaxesIncome.CantonMunicipalityParishTaxTotal,
			TaxesAssetsCantonMunicipalityParish = incomeAssetResult.TaxesAssets.CantonMunicipalityParishTaxTotal,
			TaxesIncomeAssetsCanton = new TaxesIncomeAssetsResult
			{
				TaxesAssets = incomeAssetResult.TaxesAssets.CantonTax,
				TaxesIncome = incomeAssetResult.TaxesIncome.CantonTax,
				TaxesIncomeAssets = incomeAssetResult.TaxesAssets.CantonTax + incomeAssetResult.TaxesIncome.CantonTax
			},
			TaxesIncomeAssetsMunicipality = new TaxesIncomeAssetsResult
			{
				TaxesAssets = incomeAssetResult.TaxesAssets.MunicipalityTax,
				TaxesIncome = incomeAssetResult.TaxesIncome.MunicipalityTax,
				TaxesIncomeAssets = incomeAssetResult.TaxesAssets.MunicipalityTax + incomeAssetResult.TaxesIncome.MunicipalityTax
			},
			TaxesIncomeAssetsParish = new TaxesIncomeAssetsResult
			{
				TaxesAssets = incomeAssetResult.TaxesAssets.ParishTax,
				TaxesIncome = incomeAssetResult.TaxesIncome.ParishTax,
				TaxesIncomeAssets = incomeAssetResult.TaxesAssets.ParishTax + incomeAssetResult.TaxesIncome.ParishTax
			},
			TaxesTotal = incomeAssetResult.TaxTotal,
			DeductionMealsAwayFromHome = new CantonFederal()
		};
		// Meal deductions come from the input amounts, not from the calculation result, and the
		// same value goes to both canton and federal. Example: leading 1600 and second 800 give
		// 2400 at both levels.
		if (ordinaryTaxDataStorage.OrdinaryTaxLeading != null)
		{
			ordinaryTaxResult.DeductionMealsAwayFromHome.AmountCanton = ordinaryTaxDataStorage.OrdinaryTaxLeading.DeductionMealsAwayFromHome;
			ordinaryTaxResult.DeductionMealsAwayFromHome.AmountFederal = ordinaryTaxDataStorage.OrdinaryTaxLeading.DeductionMealsAwayFromHome;
		}
		if (hasPartnership && ordinaryTaxDataStorage.OrdinaryTaxSecond != null)
		{
			ordinaryTaxResult.DeductionMealsAwayFromHome.AmountCanton += ordinaryTaxDataStorage.OrdinaryTaxSecond.DeductionMealsAwayFromHome;
			ordinaryTaxResult.DeductionMealsAwayFromHome.AmountFederal += ordinaryTaxDataStorage.OrdinaryTaxSecond.DeductionMealsAwayFromHome;
		}
		ordinaryTaxResult.DeductionExternalChildCare = new CantonFederal
		{
			AmountCanton = incomeAssetResult.DeductionsThirdPartyCareCostsCanton,
			AmountFederal = incomeAssetResult.DeductionsThirdPartyCareCostsFederal
		};
		// AddPerson has to run before DeductionProfessionalExpenses is summed below, or the second
		// person's commute and other expenses would be missing from that total.
		if (hasPartnership && incomeAssetResult.PersonSecond != null)
		{
			AddPerson(incomeAssetResult.PersonSecond, ordinaryTaxResult);
		}
		// Professional expenses are commute plus meals plus other professional expenses at each
		// level; training costs are not part of this sum.
		ordinaryTaxResult.DeductionProfessionalExpenses = new CantonFederal
		{
			AmountCanton = ordinaryTaxResult.DeductionCommute.AmountCanton + ordinaryTaxResult.DeductionMealsAwayFromHome.AmountCanton + ordinaryTaxResult.DeductionOtherProfessionalExpenses.AmountCanton,
			AmountFederal = ordinaryTaxResult.DeductionCommute.AmountFederal + ordinaryTaxResult.DeductionMealsAwayFromHome.AmountFederal + ordinaryTaxResult.DeductionOtherProfessionalExpenses.AmountFederal
		};
		// Total deductions are taken from the calculation as they are, not recomputed from the
		// individual pairs above.
		ordinaryTaxResult.TotalDeductions = new CantonFederal
		{
			AmountCanton = incomeAssetResult.TotalDeductionsCanton,
			AmountFederal = incomeAssetResult.TotalDeductionsFederal
		};
		// This total differs from the calculation's Assets: it keeps real estate and bullion and
		// subtracts only the decreases. With the earlier example it is 10000 + 2000 + 400000 -
		// 3000 = 409000.
		if (ordinaryTaxDataStorage.Assets != null)
		{
			ordinaryTaxResult.TotalAssets = ordinaryTaxDataStorage.Assets.Where((AssetItemDto x) => !x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.Decrease) && !x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.DecreaseSamePeriod)).Sum((AssetItemDto x) => x.Amount);
			ordinaryTaxResult.TotalAssets -= ordinaryTaxDataStorage.Assets.Where((AssetItemDto x) => x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.Decrease) || x.AssetType.Equals(SubsequentOrdinaryTaxationAssetType.DecreaseSamePeriod)).Sum((AssetItemDto x) => x.Amount);
		}
		// TotalIncomes sums every income item whatever its type. It then adds each person's
		// employment, business, pension and loss-of-earning amounts through GetAmountSum, and the
		// second person counts only for a partnership.
		if (ordinaryTaxDataStorage.Incomes != null)
		{
			ordinaryTaxResult.TotalIncomes = ordinaryTaxDataStorage.Incomes.Sum((IncomeItemDto x) => x.Amount);
		}
		if (ordinaryTaxDataStorage.OrdinaryTaxLeading != null)
		{
			ordinaryTaxResult.TotalIncomes += GetAmountSum(ordinaryTaxDataStorage.OrdinaryTaxLeading);
		}
		if (hasPartnership && ordinaryTaxDataStorage.OrdinaryTaxSecond != null)
		{
			ordinaryTaxResult.TotalIncomes += GetAmountSum(ordinaryTaxDataStorage.OrdinaryTaxSecond);
		}
		// Canton and municipality are taken from the argument, so they match the calculation input
		// only when the caller passes the object used to build it.
		ordinaryTaxResult.Canton = cantonMunicipality.Canton;
		ordinaryTaxResult.Municipality = cantonMunicipality.Municipality;
		return ordinaryTaxResult;
	}

	/// <summary>
	/// Sum of the four income fields of one person's input; no deductions enter it.
	/// </summary>
	private static decimal GetAmountSum(OrdinaryTaxPersonDto person)
	{
		return person.GainfulEmployment + person.BusinessIncome + person.Pensions + person.LossOfEarning;
	}

	/// <summary>
	/// Adds the second person's other professional, commute and training deductions into the
	/// totals' pairs in place. These pairs must already exist, as they do after the initializer in
	/// BuildOrdinaryTaxResult.
	/// </summary>
	private static void AddPerson(IncomeAssetPersonDetailsResult source, OrdinaryTaxResult totals)
	{
		totals.DeductionOtherProfessionalExpenses.AmountCanton += source.DeductionOccupationsCanton;
		totals.DeductionOtherProfessionalExpenses.AmountFederal += source.DeductionOccupationsFederal;
		totals.DeductionCommute.AmountCanton += source.DeductionsTravelCostsCanton;
		totals.DeductionCommute.AmountFederal += source.DeductionsTravelCostsFederal;
		totals.DeductionTrainingCosts.AmountCanton += source.DeductionsInstructionCanton;
		totals.DeductionTrainingCosts.AmountFederal += source.DeductionsInstructionFederal;
	}
}

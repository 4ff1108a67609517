/*
 * Works out Swiss tax deductions for a given year and canton. Most methods load the canton's rules
 * with GetCantonData and hand the work to the returned CantonTaxBase. Many overloads first turn a
 * single or divorced taxpayer with children into a single parent. Overloads that take a child list
 * count the children at a period end with ChildrenCountCalculator and then pass the counts on,
 * often to the numeric overload. A few methods apply fixed canton-code rules and load no canton
 * data at all.
 */
using LorroTia.EvriVia.Logging;
using Google.Protobuf;
using Providence.Calculation.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using VelbeVik.Interface;
using VelbeVik.Interface.BusinessObjects;

namespace VelbeVik
{
	public partial class TaxCalculator
	{
		/// <summary>
		/// Builds the person's age, gender as an int and other capital, then ';' and the same three
		/// values for the spouse. Invariant culture keeps '.' as the decimal separator, so a value
		/// such as 1500.5 cannot bring an extra comma into the comma-delimited string.
		/// </summary>
		public string TaxesProvidenceSpecialValue(int age = 65, EnmGender gender = EnmGender.Male, decimal otherCapital = 0, int ageSpouse = 64, EnmGender genderSpouse = EnmGender.Female, decimal otherCapitalSpouse = 0)
		{
			return string.Format(CultureInfo.InvariantCulture, "{0},{1},{2};{3},{4},{5}", age, (int)gender, otherCapital, ageSpouse, (int)genderSpouse, otherCapitalSpouse);
		}


		/// <summary>
		/// Takes pure income and pure assets directly. After normalising civil status and pillar
		/// mode it makes one call to CalculateDeductionAmount, passing the pillar enum as an int.
		/// </summary>
		public decimal DeductionIncomeAssets(int year, string shortnameCanton, EnmDeductionKind deductionKind, Models.EnmPartnership civilStatus, EnmWithSecondPillar withSecondPillar, decimal numChildren, decimal pureIncome, decimal pureAssets, decimal netWages, decimal netWagesSpouse, bool childrenHalf = false, EnmTargetPerson targetPerson = EnmTargetPerson.BothPersons)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);

			// ein Partner mit Kindern hat den Steuertarif von verheirateten
			if (civilStatus == Models.EnmPartnership.Single || civilStatus == Models.EnmPartnership.Divorced)
			{
				if (numChildren > 0)
				{
					civilStatus = Models.EnmPartnership.SingleParent;
				}
			}

			// unverheiratet mit einer Pensionskasse, Vorsorge 3a nur halber Abzug
			if (withSecondPillar == EnmWithSecondPillar.TwoPartners)
			{
				// This step runs after the single-parent step, so a single parent with TwoPartners
				// is also reduced to OnePartnerOrSingle. Only Married and RegisteredPartnership
				// keep the two-partner mode.
				if (civilStatus != Models.EnmPartnership.Married && civilStatus != Models.EnmPartnership.RegisteredPartnership)
				{
					withSecondPillar = EnmWithSecondPillar.OnePartnerOrSingle;
				}
			}

			return taxpayer.CalculateDeductionAmount(deductionKind, civilStatus, (int)withSecondPillar, numChildren, netWages, netWagesSpouse, pureIncome, pureAssets);
		}

		/// <summary>
		/// Does the same as the overload above, but reads pure income and assets from specialValue.
		/// How the string is read depends on the deduction kind and, for assets, on the canton.
		/// </summary>
		public decimal DeductionIncomeAssets(int year, string shortnameCanton, EnmDeductionKind deductionKind, Models.EnmPartnership civilStatus, EnmWithSecondPillar withSecondPillar, decimal numChildren, decimal netWages, decimal netWagesSpouse, string specialValue = "", bool childrenHalf = false, EnmTargetPerson targetPerson = EnmTargetPerson.BothPersons)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);

			// ein Partner mit Kindern hat den Steuertarif von verheirateten
			if (civilStatus == Models.EnmPartnership.Single || civilStatus == Models.EnmPartnership.Divorced)
			{
				if (numChildren > 0)
				{
					civilStatus = Models.EnmPartnership.SingleParent;
				}
			}

			// unverheiratet mit einer Pensionskasse, Vorsorge 3a nur halber Abzug
			if (withSecondPillar == EnmWithSecondPillar.TwoPartners)
			{
				if (civilStatus != Models.EnmPartnership.Married && civilStatus != Models.EnmPartnership.RegisteredPartnership)
				{
					withSecondPillar = EnmWithSecondPillar.OnePartnerOrSingle;
				}
			}

			// Personal and Children deductions read specialValue as pure income.
			// NumberStyles.Number with invariant culture turns "12,500.50" into 12500.50. An empty
			// or unparseable value gives 0.
			decimal pureIncome = 0;
			if (deductionKind == EnmDeductionKind.Personal)
			{
				if (!decimal.TryParse(specialValue, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out pureIncome))
				{
					pureIncome = 0;
				}
			}
			if (deductionKind == EnmDeductionKind.Children)
			{
				if (!decimal.TryParse(specialValue, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out pureIncome))
				{
					pureIncome = 0;
				}
			}
			decimal pureAssets = 0;
			// For Assets, SO expects "income;assets", so "80000;250000" gives pureIncome 80000 and
			// pureAssets 250000. FR expects only an assets figure. Other cantons and kinds not
			// handled here leave both values at zero.
			if (deductionKind == EnmDeductionKind.Assets)
			{
				if (shortnameCanton == "SO")
				{
					decimal[] values;
					if (!TrySplitAndParseValues(specialValue, out values))
					{
						values = new decimal[2];
					}
					pureIncome = values[0];
					pureAssets = values[1];
				}
				if (shortnameCanton == "FR")
				{
					if (!decimal.TryParse(specialValue, System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out pureAssets))
					{
						pureAssets = 0;
					}
				}
			}

			return taxpayer.CalculateDeductionAmount(deductionKind, civilStatus, (int)withSecondPillar, numChildren, netWages, netWagesSpouse, pureIncome, pureAssets);
		}

		/// <summary>
		/// Splits on ';' and parses each part with invariant culture; a part that does not parse
		/// becomes 0. It always returns true, so the caller's fallback is never taken. A string
		/// with more than two parts keeps only the first two.
		/// </summary>
		private bool TrySplitAndParseValues(string line, out decimal[] values)
		{
			// The array always has exactly two slots, so values[0] and values[1] in the caller are
			// always in range. A string with no ';' fills only the first slot: "80000" gives
			// [80000, 0].
			values = new decimal[2];

			string[] data = line.Split(';');
			int i = 0;
			for (i = 0; i < data.Length && i < values.Length; i++)
			{
				if (!Decimal.TryParse(data[i], System.Globalization.NumberStyles.Number, CultureInfo.InvariantCulture, out decimal result))
				{
					result = 0;
				}
				values[i] = result;
			}
			return true;
		}

		/// <summary>
		/// Passes pureIncome in the pure-income slot with no pillar mode, zero assets and zero
		/// wages. The int child count widens to decimal. DeductionIncomeAssets repeats the
		/// single-parent check, so running it here as well changes nothing.
		/// </summary>
		public decimal DeductionPersonal(int year, string shortnameCanton, Models.EnmPartnership partnership, int numChildren, decimal pureIncome)
		{
			if (partnership == Models.EnmPartnership.Single || partnership == Models.EnmPartnership.Divorced)
			{
				if (numChildren > 0)
				{
					partnership = Models.EnmPartnership.SingleParent;
				}
			}

			return DeductionIncomeAssets(year, shortnameCanton, EnmDeductionKind.Personal, partnership, EnmWithSecondPillar.None, numChildren, pureIncome, 0, 0, 0, false, EnmTargetPerson.BothPersons);
		}

		public decimal DeductionPersonal(int year, string shortnameCanton, Models.EnmPartnership partnership, IList<Child> childrenList, decimal pureIncome, DateTime periodEnd)
		{
			// Counts the children as of periodEnd, and that count drives both the civil-status
			// change and the forwarded call.
			ChildrenCountAndResponsibility childrenCountAndResponsibility = ChildrenCountCalculator.Instance.GetChildrenCountAndResponsibility(childrenList, periodEnd);

			if (partnership == Models.EnmPartnership.Single || partnership == Models.EnmPartnership.Divorced)
			{
				if (childrenCountAndResponsibility.ChildrenCount > 0)
				{
					partnership = Models.EnmPartnership.SingleParent;
				}
			}

			return DeductionPersonal(year, shortnameCanton, partnership, childrenCountAndResponsibility.ChildrenCount, pureIncome);
		}

		/// <summary>
		/// Hands every wage, expense, 3a and LOB figure for both earners unchanged to the canton's
		/// second-earner rule.
		/// </summary>
		public decimal DeductionSecondEarner(int year, string shortnameCanton, Models.EnmPartnership partnership, decimal netWagesLeading, decimal netWagesSecond, decimal occupationalExpensesLeading, decimal occupationalExpensesSecond, decimal payment3ALeading, decimal payment3ASecond, decimal paymentLobLeading, decimal paymentLobSecond)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			return taxpayer.CalculateSecondEarnerDeduction(partnership, netWagesLeading, netWagesSecond,
				occupationalExpensesLeading, occupationalExpensesSecond, payment3ALeading, payment3ASecond, paymentLobLeading, paymentLobSecond);
		}
		public decimal DeductionOccupationsExpenses(int year, string shortnameCanton, Models.EnmPartnership partnership, decimal netWages,
				decimal netWagesSpouse, EnmTargetPerson targetPerson)
		{
			// Zeroes the other person's wages, so the canton rule and the cap below see only the
			// target person's income. BothPersons keeps both wage figures.
			if (targetPerson == EnmTargetPerson.Person1)
			{
				netWagesSpouse = 0;
			}
			else if (targetPerson == EnmTargetPerson.Person2)
			{
				netWages = 0;
			}
			// The result never exceeds the wages it is based on. For example, a canton amount of
			// 4000 against wages of 3000 gives 3000. Child count, pure income and assets go in as
			// zero.
			return Math.Min(DeductionIncomeAssets(year, shortnameCanton, EnmDeductionKind.OccupationsExpenses, partnership, EnmWithSecondPillar.None, 0, 0, 0, netWages, netWagesSpouse, false, targetPerson), netWages + netWagesSpouse);
		}

		public decimal DeductionTravelCosts(int year, string shortnameCanton, decimal travelCosts)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			// A negative configured limit means no cap, and the claimed travel costs are returned
			// in full. Otherwise the lower value is used: costs of 5000 against a limit of 3000
			// give 3000.
			if (taxpayer.DeductionData.Occupation.TravelCosts < 0)
			{
				return travelCosts;
			}

			return Math.Min(travelCosts, taxpayer.DeductionData.Occupation.TravelCosts);
		}

		public decimal DeductionSecondaryIncome(int year, string shortnameCanton, decimal secondaryIncome)
		{
			// The canton codes here are compared case-sensitively, unlike the gift and inheritance
			// methods below, which upper-case the code first. TI allows up to 800, never more than
			// the secondary income itself.
			switch (shortnameCanton)
			{
				case "SZ":
				case "TG":
				case "BS":
				case "GE":
					return 0;
				case "TI":
					return Math.Min(secondaryIncome, 800m);
			}
			// Takes 20% of the income, raises it to at least 800, caps it at 2400, and finally
			// caps it at the income. For example, 10000 gives 2000, 20000 gives 2400, 2000 gives
			// 800 and 500 gives 500.
			decimal ded = secondaryIncome * 0.2m;
			ded = Math.Max(800m, ded);
			ded = Math.Min(2400m, ded);
			ded = Math.Min(secondaryIncome, ded);
			return ded;
		}

		public decimal DeductionInsurancePrimes(int year, string shortnameCanton, Models.EnmPartnership partnership, EnmWithSecondPillar withSecondPillar, int numChildren, int childrenHalfCount)
		{
			// Each child under half responsibility counts as half. With 3 children of whom 2 are
			// half, the count is 3 - 2/2 = 2. The decimal cast keeps the division from being
			// truncated.
			return DeductionIncomeAssets(year, shortnameCanton, EnmDeductionKind.InsurancePrimes, partnership, withSecondPillar, (decimal)numChildren - (decimal)childrenHalfCount / 2, 0, 0, 0, 0);
		}

		public decimal DeductionInsurancePrimes(int year, string shortnameCanton, Models.EnmPartnership partnership, EnmWithSecondPillar withSecondPillar, int numChildren, bool childrenHalf)
		{
			// With childrenHalf set, every child counts as half, so 4 children count as 2.
			return DeductionInsurancePrimes(year, shortnameCanton, partnership, withSecondPillar, numChildren, childrenHalf ? numChildren : 0);
		}

		public decimal DeductionInsurancePrimes(int year, string shortnameCanton, Models.EnmPartnership partnership, EnmWithSecondPillar withSecondPillar, IList<Child> childrenList, DateTime periodEnd)
		{
			ChildrenCountAndResponsibility childrenCountAndResponsibility = ChildrenCountCalculator.Instance.GetChildrenCountAndResponsibility(childrenList, periodEnd);

			return DeductionInsurancePrimes(year, shortnameCanton, partnership, withSecondPillar, childrenCountAndResponsibility.ChildrenCount, childrenCountAndResponsibility.ChildrenHalfCount);
		}
		/// <summary>
		/// Works out two ints from the partnership and the two birth dates at periodEnd and passes
		/// them to the insurance rule as the leading and second person's values. The fractional
		/// child count goes in the first child slot and the other two child slots are zero.
		/// </summary>
		public DeductionInsurance DeductionInsurancePrimes(int year, string shortnameCanton, Models.EnmPartnership partnership, EnmWithSecondPillar withSecondPillar, bool maxDeduction,
				decimal insurancePrimes3B, decimal insurancePrimesOther, decimal healthInsurancePrimes, decimal healthInsurancePrimesReduction, decimal savingsInterests,
				DateTime? dateOfBirthLeading, DateTime? dateOfBirthSecond, int numChildren, int childrenHalfCount, DateTime periodEnd)
		{
			CalculateChildAgeCounts(partnership, dateOfBirthLeading, dateOfBirthSecond, periodEnd, out int ageLeading, out int ageSecond);
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);

			return taxpayer.CalculateInsuranceDeduction(partnership, withSecondPillar, maxDeduction,
				insurancePrimes3B, insurancePrimesOther, healthInsurancePrimes, healthInsurancePrimesReduction, savingsInterests,
				ageLeading, ageSecond, (decimal)numChildren - (decimal)childrenHalfCount / 2, 0, 0);
		}

		public DeductionInsurance DeductionInsurancePrimes(int year, string shortnameCanton, Models.EnmPartnership partnership, EnmWithSecondPillar withSecondPillar, bool maxDeduction,
				decimal insurancePrimes3B, decimal insurancePrimesOther, decimal healthInsurancePrimes, decimal healthInsurancePrimesReduction, decimal savingsInterests,
				DateTime? dateOfBirthLeading, DateTime? dateOfBirthSecond, IList<Child> childrenList, DateTime periodEnd)
		{
			// Unlike the numeric overload, this one passes the counts of children up to 18, up to
			// 25 and up to 99 as three separate figures.
			ChildrenCountAndResponsibility childrenCountAndResponsibility = ChildrenCountCalculator.Instance.GetChildrenCountAndResponsibility(childrenList, periodEnd);

			CalculateChildAgeCounts(partnership, dateOfBirthLeading, dateOfBirthSecond, periodEnd, out int ageLeading, out int ageSecond);
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			return taxpayer.CalculateInsuranceDeduction(partnership, withSecondPillar, maxDeduction,
				insurancePrimes3B, insurancePrimesOther, healthInsurancePrimes, healthInsurancePrimesReduction, savingsInterests,
				ageLeading, ageSecond, childrenCountAndResponsibility.ChildrenUntil18Count, childrenCountAndResponsibility.ChildrenUntil25Count, childrenCountAndResponsibility.ChildrenUntil99Count);
		}

		/// <summary>
		/// Despite its name, this computes the canton's total children deduction as of 31 December
		/// of the year, with a full share (1) and no child list, so the canton rule works only from
		/// numChildren.
		/// </summary>
		public decimal DeductionAssets(int year, string shortnameCanton, Models.EnmPartnership partnership, int numChildren, bool childrenHalf, decimal pureIncome, decimal pureAssets)
		{
			if (partnership == Models.EnmPartnership.Single || partnership == Models.EnmPartnership.Divorced)
			{
				if (numChildren > 0)
				{
					partnership = Models.EnmPartnership.SingleParent;
				}
			}

			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			return taxpayer.CalculateChildrenDeductionTotal(new DateTime(year, 12, 31), partnership, numChildren, 1M, null, pureIncome, pureAssets);
		}

		public decimal DeductionAssets(int year, string shortnameCanton, Models.EnmPartnership partnership, IList<Child> childrenList, decimal pureIncome, decimal pureAssets, DateTime periodEnd)
		{
			// Passes both the child count and the child list, so the canton rule can use either
			// one. The reference date is still 31 December of the year, not periodEnd.
			ChildrenCountAndResponsibility childrenCountAndResponsibility = ChildrenCountCalculator.Instance.GetChildrenCountAndResponsibility(childrenList, periodEnd);

			if (partnership == Models.EnmPartnership.Single || partnership == Models.EnmPartnership.Divorced)
			{
				if (childrenCountAndResponsibility.ChildrenCount > 0)
				{
					partnership = Models.EnmPartnership.SingleParent;
				}
			}

			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			return taxpayer.CalculateChildrenDeductionTotal(new DateTime(year, 12, 31), partnership, childrenCountAndResponsibility.ChildrenCount, 1M, childrenList, pureIncome, pureAssets);
		}

		public decimal DeductionInstruction(int year, string shortnameCanton)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			// Reads the configured education deduction straight from the canton data, with no
			// calculation.
			return taxpayer.DeductionData.Miscellaneous.Education;
		}

		public decimal MinimalDeductionInstruction(int year, string shortnameCanton)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			// Reads the configured minimum education deduction in the same way.
			return taxpayer.DeductionData.Miscellaneous.EducationMin;
		}

		public ChildrenCountAndResponsibility DetermineChildrenCountAndResponsibility(IEnumerable<Child> childrenList, DateTime periodEnd)
		{
			return ChildrenCountCalculator.Instance.GetChildrenCountAndResponsibility(childrenList, periodEnd);
		}

		/// <summary>
		/// Passes deductionPart through unchanged as the share of the children deduction, with 31
		/// December of the year as the reference date and no child list.
		/// </summary>
		public ChildrenDeduction DeductionIncomeChildren(int year, string shortnameCanton, int numChildren, decimal deductionPart, decimal pureIncome)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			return taxpayer.CalculateChildrenDeduction(new DateTime(year, 12, 31), numChildren, deductionPart, null, pureIncome);
		}

		/// <summary>
		/// The reporting date's year selects the canton data. The child count goes in as 0 with a
		/// full share, so the result comes from the child list alone.
		/// </summary>
		public ChildrenDeduction DeductionIncomeChildren(DateTime reportingDate, string shortnameCanton, IList<Child> childrenList, decimal pureIncome)
		{
			int year = reportingDate.Year;
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			return taxpayer.CalculateChildrenDeduction(reportingDate, 0, 1M, childrenList, pureIncome);
		}

		/// <summary>
		/// The child count is a decimal here, so a fractional count above zero also turns a single
		/// or divorced taxpayer into a single parent.
		/// </summary>
		public decimal DeductionModestIncomesPensioners(int year, string shortnameCanton, Models.EnmPartnership partnership, decimal numChildren, decimal totalIncome, decimal pureIncome, decimal taxableIncome, decimal taxableAssets = 0.0m,
				int numOasiPensioners = 0)
		{
			if (partnership == Models.EnmPartnership.Single || partnership == Models.EnmPartnership.Divorced)
			{
				if (numChildren > 0)
				{
					partnership = Models.EnmPartnership.SingleParent;
				}
			}

			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);

			return taxpayer.CalculatePartnershipAmount(partnership, numChildren, totalIncome, pureIncome, taxableIncome, taxableAssets, numOasiPensioners);
		}

		public decimal DeductionModestIncomesPensioners(int year, string shortnameCanton, Models.EnmPartnership partnership, IList<Child> childrenList, decimal totalIncome, decimal pureIncome, decimal taxableIncome, DateTime periodEnd, decimal taxableAssets = 0.0m,
				int numOasiPensioners = 0)
		{
			// Counts the children at periodEnd and forwards the count to the numeric overload,
			// which repeats the single-parent check.
			ChildrenCountAndResponsibility childrenCountAndResponsibility = ChildrenCountCalculator.Instance.GetChildrenCountAndResponsibility(childrenList, periodEnd);

			if (partnership == Models.EnmPartnership.Single || partnership == Models.EnmPartnership.Divorced)
			{
				if (childrenCountAndResponsibility.ChildrenCount > 0)
				{
					partnership = Models.EnmPartnership.SingleParent;
				}
			}

			return DeductionModestIncomesPensioners(year, shortnameCanton, partnership, childrenCountAndResponsibility.ChildrenCount, totalIncome, pureIncome, taxableIncome, taxableAssets, numOasiPensioners);
		}

		/// <summary>
		/// Passes pureIncome in the first wage slot and the other taxpayer's income in the spouse
		/// wage slot. Unlike DeductionIncomeAssets, it does not normalise the partnership or the
		/// pillar mode first.
		/// </summary>
		public decimal DeductionThirdPillar3a(int year, string cantonShortname, Models.EnmPartnership partnership, decimal pureIncome, decimal pureIncomeOtherTaxPayer, EnmWithSecondPillar withSecondPillar)
		{
			CantonTaxBase taxpayer = GetCantonData(year, cantonShortname);

			return taxpayer.CalculateDeductionAmount(EnmDeductionKind.ThirdPillar3a, partnership, (int)withSecondPillar, 0, pureIncome, pureIncomeOtherTaxPayer, 0, 0);
		}

		/// <summary>
		/// This overload returns the canton's care deduction without per-child data, and the canton
		/// may return null. The overload below works it out from the listed children and the year.
		/// </summary>
		public decimal? DeductionThirdPartyCareChildren(int year, string shortnameCanton)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			return taxpayer.GetCareDeduction();
		}

		public decimal DeductionThirdPartyCareChildren(int year, string shortnameCanton, IList<ThirdPartyCareChild> children)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			return taxpayer.GetCareDeduction(year, children);
		}

		public decimal DeductionHealthCareCosts(int year, string shortnameCanton, decimal pureIncome, decimal? effectiveHealthCosts)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);

			// A negative pure income is raised to 0 before the limit is worked out, so an income
			// of -5000 is treated as 0.
			pureIncome = Math.Max(0, pureIncome);

			return taxpayer.CalculateCareDeductionWithLimit(pureIncome, effectiveHealthCosts);
		}

		public bool PrivParticipationOnlyCh(int year, string shortnameCanton)
		{
			CantonTaxBase taxpayer = GetCantonData(year, shortnameCanton);
			// Returns the canton's partial-taxation flag as the answer.
			return taxpayer.IsPartialTaxation;
		}

		public List<string> CantonMunicipalityListTaxesGiftHeritage(int year, string shortnameCanton)
		{
			// Only cantons whose gift and inheritance tax depends on the municipality get a
			// municipality list. All others get an empty list, never null.
			if (TaxesGiftHeritageWithMunicipality(year, shortnameCanton))
			{
				return CantonMunicipalityList(year, shortnameCanton);
			}
			else
			{
				return new List<string>();
			}
		}

		public bool IsYearOfSelfHabbitationActivated(int year, string shortnameCanton)
		{
			// The result depends only on the canton code, compared case-insensitively. "vd" and
			// "VD" both return true.
			if (shortnameCanton.ToUpper(CultureInfo.InvariantCulture).Equals("VD"))
			{
				return true;
			}
			return false;
		}

		public string MunicipalityListTaxesGiftHeritage(int year, string shortnameCanton)
		{
			// Returns the municipality list for the four cantons named in
			// TaxesGiftHeritageWithMunicipality and an empty string for all others.
			if (TaxesGiftHeritageWithMunicipality(year, shortnameCanton))
			{
				return this.MunicipalityList(year, shortnameCanton);
			}

			return string.Empty;
		}
		public bool TaxesGiftHeritageWithMunicipality(int year, string shortnameCanton)
		{
			// The code is upper-cased with invariant culture, so lower-case input matches. The
			// year plays no part in the result.
			switch (shortnameCanton.ToUpper(CultureInfo.InvariantCulture))
			{
				case "FR":
				case "GR":
				case "LU":
				case "VD":
					return true;
				default:
					return false;
			}
		}

		public bool WithInheritanceTax(int year, string shortnameCanton)
		{
			// Only SO and GR return true, matched case-insensitively. Every other code falls
			// through to false.
			switch (shortnameCanton.ToUpper(CultureInfo.InvariantCulture))
			{
				case "SO":
				case "GR":
					return true;
				default:
					break;
			}

			return false;
		}
	}
}

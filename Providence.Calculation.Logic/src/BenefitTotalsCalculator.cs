/*
 * Builds, for one event, a schedule of payments on each benefit record and a set of yearly totals
 * keyed by period number. One method makes three passes over the same records in a fixed order.
 * The first pass adds monthly entries for short-term disability. The second adds indexed yearly
 * pensions. The third draws capital benefits down against a yearly need ceiling. The pension pass
 * must run before the capital pass, because each capital draw is capped by what the pensions have
 * already added to the first amounts of that period.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Common;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result;
using Providence.Calculation.Logic;
using Providence.Calculation.Data;
using Providence.Calculation.Logic.Logic;

internal static class BenefitTotalsCalculator
{
	#region Methodes

	#region Rentes

	/// <summary>
	/// Affecte les rentes en fonction des mensualités
	/// </summary>
	public static Dictionary<Int32, PensionAmountPair> CalculateBenefitTotals(DateTime dateOfAccident, DateTime dateAnalyse, decimal rate, ProvidenceSettings settings, EventCategoryType benefitType, Person promoter, Person benef, Family family, ICollection<PensionBenefitRecord> details, Dictionary<int, YearlyNeed> yearlyamounts)
	{
		#region Préparations

		// These variables are shared by the monthly and yearly passes; the yearly pass overwrites
		// them for each period before reading them.
		decimal pension_retirement;
		decimal pension_accident;
		decimal pension_illness;
		PeriodicBenefit periodicBenefit;

		// si il s'agit d'un accident, appliquer ceci
		DateTime periodDateStart = CommonHelper.GetEventBenefitStartDate(benefitType, dateOfAccident, settings);

		// For disability without short-term disability, benefits count from the accident date
		// instead of the helper's start date, and the monthly pass below does not run.
		if (benefitType == EventCategoryType.Disability)
		{
			if (!settings.AnalyseIncludingShortTermDisability)
			{
				periodDateStart = dateOfAccident;
			}
		}

		// Every record, capital or not, gets a new collection, so entries left from an earlier
		// call on the same records are dropped rather than appended to.
		details.ForEach(d =>
		{
			d.Benefit.PeriodicBenefits = new Collection<PeriodicBenefit>();
		});

		// Keyed by the period number relative to the analysis date; a key is created the first
		// time any record reaches that period.
		Dictionary<Int32, PensionAmountPair> dicBenefAmounts = new Dictionary<int, PensionAmountPair>();
		#endregion Préparations

		#region Mensualités

		// Only pensions that start before periodDateStart are split into months, covering the
		// short-term stretch before the regular start.
		if (benefitType == EventCategoryType.Disability && settings.AnalyseIncludingShortTermDisability)
		{
			foreach (PensionBenefitRecord detail in details)
			{
				if (!detail.Benefit.IsCapital)
				{
					if (detail.Benefit.StartDate < periodDateStart)
					{
						// on affecte la rente pour les rentes partielles !!!
						foreach (Period period in Periodicity.Monthly(dateOfAccident, dateOfAccident, periodDateStart, detail.Benefit.StartDate, detail.Benefit.EndDate))
						{
							pension_retirement = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, period.PeriodEnd, detail.Benefit.Pension);
							pension_accident = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, period.PeriodEnd, detail.Benefit.PensionAccident);
							pension_illness = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, period.PeriodEnd, detail.Benefit.PensionIllness);

							// The prorated amounts are annual, so dividing by 12 gives the monthly
							// payment; a prorated 12000 gives 1000. These entries are stored on
							// the record only and never added to dicBenefAmounts.
							periodicBenefit = new PeriodicBenefit()
							{
								Periodicity = PeriodicityType.Monthly,
								DueDate = period.PeriodDateOfAnalysisStart,
								PeriodStart = period.PeriodStart,
								PeriodEnd = period.PeriodEnd,
								Period = period.PeriodNumberAccordingToDateOfAnalysis,
								AmountPensionRetirement = pension_retirement / 12,
								AmountPensionAccident = pension_accident / 12,
								AmountPensionIllness = pension_illness / 12
							};

							detail.Benefit.PeriodicBenefits.Add(periodicBenefit);
						}
					}
				}
			}
		}

		#endregion Mensualités


		#region Annuitées

		foreach (PensionBenefitRecord detail in details)
		{
			// Pensions that end on or before periodDateStart are skipped; a pension with no
			// EndDate is always included.
			if (!detail.Benefit.IsCapital && (!detail.Benefit.EndDate.HasValue || detail.Benefit.EndDate.Value > periodDateStart))
			{
				foreach (Period period in Periodicity.Yearly(dateOfAccident, periodDateStart, dateAnalyse, detail.Benefit.StartDate, detail.Benefit.EndDate))
				{

					if (!dicBenefAmounts.ContainsKey(period.PeriodNumberAccordingToDateOfAnalysis))
					{
						PensionAmountPair benefAmounts = new PensionAmountPair();
						dicBenefAmounts.Add(period.PeriodNumberAccordingToDateOfAnalysis, benefAmounts);
					}

					PensionAmountPair benef_Amounts = dicBenefAmounts[period.PeriodNumberAccordingToDateOfAnalysis];

					// affection du prorata pendant la période en cours

					decimal d_pension_retirement = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, period.PeriodEnd, detail.Benefit.Pension);
					decimal d_pension_accident = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, period.PeriodEnd, detail.Benefit.PensionAccident);
					decimal d_pension_illness = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, period.PeriodEnd, detail.Benefit.PensionIllness);

					#region Calcul de l'indice des prix

					// on applique l'indice des prix aux rentes annuelles pour les années n+1 qui suivent le periode concernée.
					pension_retirement = d_pension_retirement * (decimal)Math.Pow(1d + (double)detail.Benefit.IndexRate, period.PeriodStart.Year - dateOfAccident.Year);
					// Indexation compounds once per calendar year since the accident. With
					// IndexRate 0.02 and a period starting three years later, 10000 becomes 10000
					// × 1.02³ ≈ 10612.08. Math.Pow works in double, so the factor has double
					// precision before it is converted to decimal.
					pension_accident = d_pension_accident * (decimal)Math.Pow(1d + (double)detail.Benefit.IndexRate, period.PeriodStart.Year - dateOfAccident.Year);
					pension_illness = d_pension_illness * (decimal)Math.Pow(1d + (double)detail.Benefit.IndexRate, period.PeriodStart.Year - dateOfAccident.Year);

					#endregion

					#region Calcul des annuitées traditionelles

					// Pensions are added to both totals. Because they go into FirstPensionAmounts,
					// they use up the yearly ceiling before the capital pass draws anything.
					benef_Amounts.SecondPensionAmounts.AmountPensionRetirement += pension_retirement;
					benef_Amounts.SecondPensionAmounts.AmountPensionAccident += pension_accident;
					benef_Amounts.SecondPensionAmounts.AmountPensionIllness += pension_illness;

					benef_Amounts.FirstPensionAmounts.AmountPensionRetirement += pension_retirement;
					benef_Amounts.FirstPensionAmounts.AmountPensionAccident += pension_accident;
					benef_Amounts.FirstPensionAmounts.AmountPensionIllness += pension_illness;

					#endregion Calcul des annuitées traditionnelles

					PeriodicBenefit periodicBenefitFinal = new PeriodicBenefit() { Periodicity = PeriodicityType.Yearly };
					// The due date is six months after the period's analysis start.
					periodicBenefitFinal.DueDate = period.PeriodDateOfAnalysisStart.AddMonths(6);
					periodicBenefitFinal.PeriodStart = period.PeriodStart;
					periodicBenefitFinal.PeriodEnd = period.PeriodEnd;
					periodicBenefitFinal.Period = period.PeriodNumberAccordingToDateOfAnalysis;
					periodicBenefitFinal.AmountPensionRetirement = pension_retirement;
					periodicBenefitFinal.AmountPensionAccident = pension_accident;
					periodicBenefitFinal.AmountPensionIllness = pension_illness;

					detail.Benefit.PeriodicBenefits.Add(periodicBenefitFinal);
				}
			}
		}

		#endregion Annuitées

		#region Capital

		// Capital is spread year by year. Each period takes at most the room left under the yearly
		// need, and the undrawn rest earns interest until the next period.
		foreach (PensionBenefitRecord detail in details)
		{
			if (detail.Benefit.IsCapital)
			{
				// The remaining capital for each component carries over from one period to the
				// next within this record.
				decimal d_pension_retirement = detail.Benefit.Amount;
				decimal d_pension_accident = detail.Benefit.AmountAccident;
				decimal d_pension_illness = detail.Benefit.AmountIllness;

				foreach (Period period in Periodicity.Yearly(dateOfAccident, periodDateStart, dateAnalyse, detail.Benefit.StartDate, detail.Benefit.EndDate))
				{
					PeriodicBenefit periodicBenefitFinal = new PeriodicBenefit() { Periodicity = PeriodicityType.Yearly };
					periodicBenefitFinal.DueDate = period.PeriodDateOfAnalysisStart.AddMonths(6);
					periodicBenefitFinal.PeriodStart = period.PeriodStart;
					periodicBenefitFinal.PeriodEnd = period.PeriodEnd;
					periodicBenefitFinal.Period = period.PeriodNumberAccordingToDateOfAnalysis;

					detail.Benefit.PeriodicBenefits.Add(periodicBenefitFinal);

					if (!dicBenefAmounts.ContainsKey(period.PeriodNumberAccordingToDateOfAnalysis))
					{
						PensionAmountPair benefAmounts = new PensionAmountPair();
						dicBenefAmounts.Add(period.PeriodNumberAccordingToDateOfAnalysis, benefAmounts);
					}

					PensionAmountPair benef_Amounts = dicBenefAmounts[period.PeriodNumberAccordingToDateOfAnalysis];

					// The same ceiling applies to all three components. A period with no entry in
					// yearlyamounts makes this lookup throw KeyNotFoundException.
					decimal max = yearlyamounts[period.PeriodNumberAccordingToDateOfAnalysis].Amount;

					decimal part_retraite = 0;
					decimal part_accident = 0;
					decimal part_maladie = 0;

					if (d_pension_retirement > 0)
					{
						// Take max 30000, with FirstPensionAmounts already at 20000 from pensions,
						// and 50000 of capital. The draw is 10000, leaving 40000 in capital and
						// the total at 30000. A later capital record in the same period then draws
						// nothing for this component.
						if (benef_Amounts.FirstPensionAmounts.AmountPensionRetirement < max)
						{
							part_retraite = Math.Min(max - benef_Amounts.FirstPensionAmounts.AmountPensionRetirement, d_pension_retirement);
							periodicBenefitFinal.AmountCapitalRetirement = part_retraite;

							d_pension_retirement -= part_retraite;
							benef_Amounts.FirstPensionAmounts.AmountPensionRetirement += part_retraite;
						}
					}

					if (d_pension_accident > 0)
					{
						if (benef_Amounts.FirstPensionAmounts.AmountPensionAccident < max)
						{
							part_accident = Math.Min(max - benef_Amounts.FirstPensionAmounts.AmountPensionAccident, d_pension_accident);
							periodicBenefitFinal.AmountCapitalAccident = part_accident;

							d_pension_accident -= part_accident;
							benef_Amounts.FirstPensionAmounts.AmountPensionAccident += part_accident;
						}
					}

					if (d_pension_illness > 0)
					{
						if (benef_Amounts.FirstPensionAmounts.AmountPensionIllness < max)
						{
							part_maladie = Math.Min(max - benef_Amounts.FirstPensionAmounts.AmountPensionIllness, d_pension_illness);
							periodicBenefitFinal.AmountCapitalIllness = part_maladie;

							d_pension_illness -= part_maladie;
							benef_Amounts.FirstPensionAmounts.AmountPensionIllness += part_maladie;
						}
					}

					// Only the undrawn remainder earns CapitalInterestRate. With 0.01, the 40000
					// left becomes 40400 for the next period.
					d_pension_retirement = d_pension_retirement * (decimal.One + settings.CapitalInterestRate);
					d_pension_accident = d_pension_accident * (decimal.One + settings.CapitalInterestRate);
					d_pension_illness = d_pension_illness * (decimal.One + settings.CapitalInterestRate);

					DateTime endDate = period.PeriodEnd;

					// A ChildrenEndDate before the period end shortens the span used for the
					// pension prorata below.
					if (detail.ChildrenEndDate.HasValue)
					{
						endDate = DateTimeHelper.Min(detail.ChildrenEndDate.Value, endDate);
					}

					// When that span is empty, the entry keeps only its capital amounts and
					// nothing is added to SecondPensionAmounts.
					if (endDate > period.PeriodStart)
					{
						decimal final_pension_retirement = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, endDate, detail.Benefit.Pension);

						decimal final_pension_accident = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, endDate, detail.Benefit.PensionAccident);
						decimal final_pension_illness = ProrataCalculator.CalculateProrata(period.PeriodDateOfAnalysisStart, period.PeriodDateOfAnalysisEnd, period.PeriodStart, endDate, detail.Benefit.PensionIllness);

						// For the leading person, the capital drawn this period replaces the
						// prorated pension amounts.
						if (detail.IsLeadingPerson)
						{
							final_pension_retirement = part_retraite;
							final_pension_accident = part_accident;
							final_pension_illness = part_maladie;
						}

						periodicBenefitFinal.AmountPensionRetirement = final_pension_retirement;
						periodicBenefitFinal.AmountPensionAccident = final_pension_accident;
						periodicBenefitFinal.AmountPensionIllness = final_pension_illness;

						// Capital reaches SecondPensionAmounts only here, while
						// FirstPensionAmounts was already raised by the drawn parts above.
						benef_Amounts.SecondPensionAmounts.AmountPensionRetirement += final_pension_retirement;
						benef_Amounts.SecondPensionAmounts.AmountPensionAccident += final_pension_accident;
						benef_Amounts.SecondPensionAmounts.AmountPensionIllness += final_pension_illness;
					}
				}
			}
		}



		#endregion Capital

		// A period that no yearly or capital entry reached has no key.
		return dicBenefAmounts;
	}

	#endregion

	#endregion Methodes
}

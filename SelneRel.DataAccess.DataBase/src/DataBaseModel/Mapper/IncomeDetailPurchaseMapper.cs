/*
 * Copies employment-related income and deduction figures between the entity and the business
 * object in both directions. Apart from Id and IncomeDetailId, every property is one of a
 * Leading/Second pair. Both overloads copy the same thirty-four properties in the same order, with
 * no conversion or calculation. The occupational-expense breakdowns (travel, lunch-out, weekly
 * stay, second income, lump sum) and the canton and federal corrections are copied as stored next
 * to the OccupationalExpenses values, so nothing here keeps a total in line with its parts.
 */
using System;
using LorroTia.EvriVia.UtilitiesStandard.Mapping;
using LorroTia.SelneRel.BusinessObjects;

namespace SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

internal class IncomeDetailPurchaseMapper : Mapper<IncomeDetailPurchase, IncomeDetailPurchaseEntity>
{
    protected override void Perform(IncomeDetailPurchaseEntity source, IncomeDetailPurchase target)
    {
        // Both arguments are checked before writing, so a null on either side throws
        // ArgumentNullException and leaves the target untouched.
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        // Gross and net employment amounts are separate stored properties; net is copied as stored
        // and is not derived from gross here.
        target.EmploymentGrossLeading = source.EmploymentGrossLeading;
        target.EmploymentGrossSecond = source.EmploymentGrossSecond;
        target.EmploymentNetLeading = source.EmploymentNetLeading;
        target.EmploymentNetSecond = source.EmploymentNetSecond;
        target.FamilyAllowancesLeading = source.FamilyAllowancesLeading;
        target.FamilyAllowancesSecond = source.FamilyAllowancesSecond;
        // The HasLob flags are copied independently of the LobContributions amounts that follow,
        // so a false flag paired with a nonzero amount is carried over as it is.
        target.HasLobLeading = source.HasLobLeading;
        target.HasLobSecond = source.HasLobSecond;
        target.LobContributionsLeading = source.LobContributionsLeading;
        target.LobContributionsSecond = source.LobContributionsSecond;
        target.OccupationalExpensesLeading = source.OccupationalExpensesLeading;
        target.OccupationalExpensesSecond = source.OccupationalExpensesSecond;
        // Each breakdown pair is copied on its own; for example, a travel cost of 1200 and a
        // lunch-out cost of 800 arrive unchanged, while OccupationalExpensesLeading keeps whatever
        // value the source held.
        target.OccupationalExpensesTravelCostsLeading = source.OccupationalExpensesTravelCostsLeading;
        target.OccupationalExpensesTravelCostsSecond = source.OccupationalExpensesTravelCostsSecond;
        target.OccupationalExpensesLunchOutCostsLeading = source.OccupationalExpensesLunchOutCostsLeading;
        target.OccupationalExpensesLunchOutCostsSecond = source.OccupationalExpensesLunchOutCostsSecond;
        target.OccupationalExpensesWeeklyStayCostsLeading = source.OccupationalExpensesWeeklyStayCostsLeading;
        target.OccupationalExpensesWeeklyStayCostsSecond = source.OccupationalExpensesWeeklyStayCostsSecond;
        target.OccupationalExpensesSecondIncomeLeading = source.OccupationalExpensesSecondIncomeLeading;
        target.OccupationalExpensesSecondIncomeSecond = source.OccupationalExpensesSecondIncomeSecond;
        target.OccupationalExpensesLumpsumLeading = source.OccupationalExpensesLumpsumLeading;
        target.OccupationalExpensesLumpsumSecond = source.OccupationalExpensesLumpsumSecond;
        target.OtherIncomeLeading = source.OtherIncomeLeading;
        target.OtherIncomeSecond = source.OtherIncomeSecond;
        target.SocialDeductionsLeading = source.SocialDeductionsLeading;
        target.SocialDeductionsSecond = source.SocialDeductionsSecond;
        // These corrections are grouped by person (canton then federal for Leading, then the same
        // for Second) rather than by level like the pairs above; the order has no effect because
        // each assignment is independent.
        target.OccupationalExpensesCorrectionCantonLeading = source.OccupationalExpensesCorrectionCantonLeading;
        target.OccupationalExpensesCorrectionFederalLeading = source.OccupationalExpensesCorrectionFederalLeading;
        target.OccupationalExpensesCorrectionCantonSecond = source.OccupationalExpensesCorrectionCantonSecond;
        target.OccupationalExpensesCorrectionFederalSecond = source.OccupationalExpensesCorrectionFederalSecond;
        // This pair closes the list, and both overloads must end with the same set, because a
        // property present in only one would be dropped in that direction.
        target.OasiContributionsNonGainfulLeading = source.OasiContributionsNonGainfulLeading;
        target.OasiContributionsNonGainfulSecond = source.OasiContributionsNonGainfulSecond;
    }

    protected override void Perform(IncomeDetailPurchase source, IncomeDetailPurchaseEntity target)
    {
        if (source == null) throw new ArgumentNullException(nameof(source));
        if (target == null) throw new ArgumentNullException(nameof(target));

        target.Id = source.Id;
        target.IncomeDetailId = source.IncomeDetailId;
        // This direction mirrors the one above line for line; when a pair is added to both types,
        // add it to both overloads in the same place so the two lists can still be compared side
        // by side.
        target.EmploymentGrossLeading = source.EmploymentGrossLeading;
        target.EmploymentGrossSecond = source.EmploymentGrossSecond;
        target.EmploymentNetLeading = source.EmploymentNetLeading;
        target.EmploymentNetSecond = source.EmploymentNetSecond;
        target.FamilyAllowancesLeading = source.FamilyAllowancesLeading;
        target.FamilyAllowancesSecond = source.FamilyAllowancesSecond;
        target.HasLobLeading = source.HasLobLeading;
        target.HasLobSecond = source.HasLobSecond;
        target.LobContributionsLeading = source.LobContributionsLeading;
        target.LobContributionsSecond = source.LobContributionsSecond;
        target.OccupationalExpensesLeading = source.OccupationalExpensesLeading;
        target.OccupationalExpensesSecond = source.OccupationalExpensesSecond;
        target.OccupationalExpensesTravelCostsLeading = source.OccupationalExpensesTravelCostsLeading;
        target.OccupationalExpensesTravelCostsSecond = source.OccupationalExpensesTravelCostsSecond;
        target.OccupationalExpensesLunchOutCostsLeading = source.OccupationalExpensesLunchOutCostsLeading;
        target.OccupationalExpensesLunchOutCostsSecond = source.OccupationalExpensesLunchOutCostsSecond;
        target.OccupationalExpensesWeeklyStayCostsLeading = source.OccupationalExpensesWeeklyStayCostsLeading;
        target.OccupationalExpensesWeeklyStayCostsSecond = source.OccupationalExpensesWeeklyStayCostsSecond;
        target.OccupationalExpensesSecondIncomeLeading = source.OccupationalExpensesSecondIncomeLeading;
        target.OccupationalExpensesSecondIncomeSecond = source.OccupationalExpensesSecondIncomeSecond;
        target.OccupationalExpensesLumpsumLeading = source.OccupationalExpensesLumpsumLeading;
        target.OccupationalExpensesLumpsumSecond = source.OccupationalExpensesLumpsumSecond;
        target.OtherIncomeLeading = source.OtherIncomeLeading;
        target.OtherIncomeSecond = source.OtherIncomeSecond;
        // SocialDeductions is copied as a raw pair with no sign or range enforced, so a negative
        // value is written exactly as given.
        target.SocialDeductionsLeading = source.SocialDeductionsLeading;
        target.SocialDeductionsSecond = source.SocialDeductionsSecond;
        target.OccupationalExpensesCorrectionCantonLeading = source.OccupationalExpensesCorrectionCantonLeading;
        target.OccupationalExpensesCorrectionFederalLeading = source.OccupationalExpensesCorrectionFederalLeading;
        target.OccupationalExpensesCorrectionCantonSecond = source.OccupationalExpensesCorrectionCantonSecond;
        target.OccupationalExpensesCorrectionFederalSecond = source.OccupationalExpensesCorrectionFederalSecond;
        target.OasiContributionsNonGainfulLeading = source.OasiContributionsNonGainfulLeading;
        target.OasiContributionsNonGainfulSecond = source.OasiContributionsNonGainfulSecond;
    }
}

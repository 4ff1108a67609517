/*
 * Moves employment income, deductions and occupational expenses for a leading and a second person
 * between the import data model and the business-object model. In the data model the cost
 * breakdown sits in a nested OccupationalExpenses object, while the business object holds it as
 * flat properties with Leading and Second suffixes. The import overload copies sixteen plain
 * fields and then hands off to MapOccupationalExpenses. The export overload writes the flat values
 * back into the nested object, creating that object when it is missing. Both overloads throw
 * ArgumentNullException on a null source or target.
 */
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using System;
using System.Threading;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Mapping
{
    /// <summary>
    /// Maps employment income and occupational expenses. Unlike the other mappers, the import
    /// direction is not a plain copy, because it deducts training costs from the imported
    /// expense corrections.
    /// </summary>
    internal class IncomeDetailPurchaseMapper
    {
        /// <summary>
        /// Under a first-use race several instances may be built, but Instance returns only the
        /// single published one, and the class keeps no per-call state.
        /// </summary>
        private static readonly Lazy<IncomeDetailPurchaseMapper> LazyInstance =
          new(() => new IncomeDetailPurchaseMapper(), LazyThreadSafetyMode.PublicationOnly);

        public static IncomeDetailPurchaseMapper Instance => LazyInstance.Value;

        private IncomeDetailPurchaseMapper()
        {
        }

        /// <summary>
        /// Import direction. The null checks come first, so a rejected call leaves target
        /// untouched. After them the method writes all sixteen plain fields, then the expense
        /// fields as MapOccupationalExpenses decides.
        /// </summary>
        public void Map(IncomeDetailPurchase source, LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target is null)
            {
                throw new ArgumentNullException(nameof(target));
            }

            // Plain copies in Leading and Second pairs, the same sixteen that the export overload
            // writes back.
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
            target.OtherIncomeLeading = source.OtherIncomeLeading;
            target.OtherIncomeSecond = source.OtherIncomeSecond;
            target.SocialDeductionsLeading = source.SocialDeductionsLeading;
            target.SocialDeductionsSecond = source.SocialDeductionsSecond;
            target.OasiContributionsNonGainfulLeading = source.OasiContributionsNonGainfulLeading;
            target.OasiContributionsNonGainfulSecond = source.OasiContributionsNonGainfulSecond;

            // Runs last because it sets the correction totals from the imported corrections less
            // training costs.
            MapOccupationalExpenses(source, target);
        }

        /// <summary>
        /// When OccupationalExpensesLeading or OccupationalExpensesSecond is null, target keeps its
        /// existing value. When OccupationalExpenses is null, the cost breakdowns are skipped and
        /// no training costs are deducted, but the correction totals are still set.
        /// </summary>
        private void MapOccupationalExpenses(IncomeDetailPurchase source, LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase target)
        {
            if (source.OccupationalExpensesLeading != null)
            {
                target.OccupationalExpensesLeading = source.OccupationalExpensesLeading.Value;
            }

            // Travel, lunch, weekly-stay and second-income costs are copied, but
            // TrainingCostsLeading is not. It only reduces the correction totals below.
            if (source.OccupationalExpenses != null)
            {
                target.OccupationalExpensesTravelCostsLeading = source.OccupationalExpenses.TravelCostsLeading;
                target.OccupationalExpensesLunchOutCostsLeading = source.OccupationalExpenses.LunchOutCostsLeading;
                target.OccupationalExpensesWeeklyStayCostsLeading = source.OccupationalExpenses.WeeklyStayCostsLeading;
                target.OccupationalExpensesSecondIncomeLeading = source.OccupationalExpenses.SecondIncomeLeading;
            }

            // The imported correction replaces the total, less training costs. For example, a
            // correction of 200 with training costs of 500 gives -300 for both canton and
            // federal.
            target.OccupationalExpensesCorrectionCantonLeading = source.OccupationalExpensesCorrectionCantonLeading - (source.OccupationalExpenses?.TrainingCostsLeading ?? 0);
            // Federal subtracts the same TrainingCostsLeading as canton. The source corrections
            // are read and never changed, and the target totals are overwritten rather than
            // decremented, so mapping the same source twice gives the same totals and does not
            // deduct twice.
            target.OccupationalExpensesCorrectionFederalLeading = source.OccupationalExpensesCorrectionFederalLeading - (source.OccupationalExpenses?.TrainingCostsLeading ?? 0);

            // The second person repeats the leading steps with Second fields. For example, with
            // OccupationalExpenses null and a canton correction of 150, the target gets 150,
            // because the training term falls back to 0.
            if (source.OccupationalExpensesSecond != null)
            {
                target.OccupationalExpensesSecond = source.OccupationalExpensesSecond.Value;
            }

            if (source.OccupationalExpenses != null)
            {
                target.OccupationalExpensesTravelCostsSecond = source.OccupationalExpenses.TravelCostsSecond;
                target.OccupationalExpensesLunchOutCostsSecond = source.OccupationalExpenses.LunchOutCostsSecond;
                target.OccupationalExpensesWeeklyStayCostsSecond = source.OccupationalExpenses.WeeklyStayCostsSecond;
                target.OccupationalExpensesSecondIncomeSecond = source.OccupationalExpenses.SecondIncomeSecond;
            }

            // Training costs can push the total below zero. A correction of 0 with
            // TrainingCostsSecond of 80 gives -80 for canton and for federal.
            target.OccupationalExpensesCorrectionCantonSecond = source.OccupationalExpensesCorrectionCantonSecond - (source.OccupationalExpenses?.TrainingCostsSecond ?? 0);
            target.OccupationalExpensesCorrectionFederalSecond = source.OccupationalExpensesCorrectionFederalSecond - (source.OccupationalExpenses?.TrainingCostsSecond ?? 0);
        }

        /// <summary>
        /// Export direction. Corrections go out as they are stored in the business object, with no
        /// training costs added back, so an imported -300 is written as -300.
        /// </summary>
        public void Map(LorroTia.SelneRel.BusinessObjects.IncomeDetailPurchase source, IncomeDetailPurchase target)
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }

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
            // Assigned unconditionally here, whereas the import direction leaves target unchanged
            // when the data-model value is null.
            target.OccupationalExpensesLeading = source.OccupationalExpensesLeading;
            
            // The nested breakdown must exist before the assignments below, which would otherwise
            // throw NullReferenceException. An existing object is reused, so fields not written
            // here, such as TrainingCostsLeading and TrainingCostsSecond, keep their previous
            // values.
            if (target.OccupationalExpenses == null)
            {
                target.OccupationalExpenses = new DataModel.IncomeDetailOccupationalExpenses();
            }
            
            target.OccupationalExpenses.TravelCostsLeading =
                source.OccupationalExpensesTravelCostsLeading;
            target.OccupationalExpenses.LunchOutCostsLeading =
                source.OccupationalExpensesLunchOutCostsLeading;
            target.OccupationalExpenses.WeeklyStayCostsLeading =
                source.OccupationalExpensesWeeklyStayCostsLeading;
            target.OccupationalExpenses.SecondIncomeLeading =
                source.OccupationalExpensesSecondIncomeLeading;
            
            target.OccupationalExpensesCorrectionCantonLeading = source.OccupationalExpensesCorrectionCantonLeading;
            target.OccupationalExpensesCorrectionFederalLeading = source.OccupationalExpensesCorrectionFederalLeading;
            target.OccupationalExpensesSecond = source.OccupationalExpensesSecond;
            target.OccupationalExpenses.TravelCostsSecond =
                source.OccupationalExpensesTravelCostsSecond;
            target.OccupationalExpenses.LunchOutCostsSecond =
                source.OccupationalExpensesLunchOutCostsSecond;
            target.OccupationalExpenses.WeeklyStayCostsSecond =
                source.OccupationalExpensesWeeklyStayCostsSecond;
            target.OccupationalExpenses.SecondIncomeSecond =
                source.OccupationalExpensesSecondIncomeSecond;

            target.OccupationalExpensesCorrectionCantonSecond = source.OccupationalExpensesCorrectionCantonSecond;
            target.OccupationalExpensesCorrectionFederalSecond = source.OccupationalExpensesCorrectionFederalSecond;
            // These remaining plain fields mirror the first block of the import overload.
            target.OtherIncomeLeading = source.OtherIncomeLeading;
            target.OtherIncomeSecond = source.OtherIncomeSecond;
            target.SocialDeductionsLeading = source.SocialDeductionsLeading;
            target.SocialDeductionsSecond = source.SocialDeductionsSecond;
            target.OasiContributionsNonGainfulLeading = source.OasiContributionsNonGainfulLeading;
            target.OasiContributionsNonGainfulSecond = source.OasiContributionsNonGainfulSecond;
        }
    }
}

/*
 * Loads and saves a dossier's life annuity withdrawal plan calculator, with its optional family
 * and up to two plans, one flagged leading and one not. The dossier holds a single calculator,
 * while the store may hold several rows for one dossier id. Saving keeps the calculator held in
 * memory and deletes every other stored calculator along with its plans. Plans are written after
 * their calculator and take its Id. Their IsLeading flag is set from the slot each one occupies,
 * and loading uses that flag to put each plan back into the same slot.
 */
namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LorroTia.SelneRel.BusinessObjects;
    using LorroTia.SelneRel.DataAccess;

    internal class LifeAnnuityWithdrawalPlanCalculatorManager : ManagerBase
    {
        public LifeAnnuityWithdrawalPlanCalculatorManager(IUnitOfWork unitOfWork) : base(unitOfWork)
        {
        }

        /// <summary>
        /// Returns every stored calculator of the dossier, each with its family and plans loaded.
        /// </summary>
        public IList<LifeAnnuityWithdrawalPlanCalculator> GeLifeAnnuityWithdrawalPlanCalculatorByDossier(int dossierId)
        {
            var accountingPeriodApplications =
                UnitOfWork.GetLifeAnnuityWithdrawalPlanCalculatorDao().GetItemsByDossierId(dossierId).ToList();

            foreach (var accountingPeriodApplication in accountingPeriodApplications)
            {
                LoadCalculator(accountingPeriodApplication);
            }

            return accountingPeriodApplications;
        }

        /// <summary>
        /// Example: stored calculators 7 and 8 with the dossier's calculator at id 8 save 8 and
        /// delete 7; a null calculator deletes both.
        /// </summary>
        public void SaveCalculatorByDossier(Dossier dossier)
        {
            var lifeAnnuityWithdrawalPlanCalculatorToBeDeleted = UnitOfWork.GetLifeAnnuityWithdrawalPlanCalculatorDao()
               .GetItemsByDossierId(dossier.Id).ToDictionary(a => a.Id);

            if (dossier.LifeAnnuityWithdrawalPlanCalculator != null)
            {
                var calculator = dossier.LifeAnnuityWithdrawalPlanCalculator;
                lifeAnnuityWithdrawalPlanCalculatorToBeDeleted.Remove(calculator.Id);
                calculator.DossierId = dossier.Id;
                SaveCalculator(calculator);
            }

            foreach (var itemToBeDeleted in lifeAnnuityWithdrawalPlanCalculatorToBeDeleted.Values)
            {
                DeleteCalculator(itemToBeDeleted);
            }
        }

        public LifeAnnuityWithdrawalPlanCalculator SaveCalculator(LifeAnnuityWithdrawalPlanCalculator calculator)
        {
            if (calculator == null)
            {
                throw new ArgumentNullException(nameof(calculator));
            }

            // UpdateFamily returns a tuple, and only its first item becomes FamilyId before the
            // calculator row is written.
            calculator.FamilyId =
                new FamilyManager(UnitOfWork).UpdateFamily(calculator.Family, calculator.FamilyId).Item1;

            UnitOfWork.GetLifeAnnuityWithdrawalPlanCalculatorDao().SaveItem(calculator);
            SaveCalculatorDetails(calculator);
            return calculator;
        }

        private void LoadCalculator(LifeAnnuityWithdrawalPlanCalculator calculator)
        {
            if (calculator.FamilyId != null)
            {
                calculator.Family = new FamilyManager(UnitOfWork).GetFamily(calculator.FamilyId.Value);
            }

            var plan =
                new List<LifeAnnuityWithdrawalPlanCalculatorPlan>(UnitOfWork.GetLifeAnnuityWithdrawalPlanCalculatorPlanDao()
                    .GetItemsByCalculatorId(calculator.Id));
            // With no stored plans, both slots keep whatever values they already held.
            if (plan.Count <= 0)
            {
                return;
            }

            // If two stored plans share the same flag, only the first of them is used, and a slot
            // with no matching plan becomes null.
            calculator.LifeAnnuityWithdrawalPlanCalculatorPlanLeading =
                plan.FirstOrDefault(p => p.IsLeading);
            calculator.LifeAnnuityWithdrawalPlanCalculatorPlanSecond =
                plan.FirstOrDefault(p => !p.IsLeading);
        }

        /// <summary>
        /// The family is deleted only when it is loaded on the object; a calculator read by dossier
        /// id alone is not loaded, so only its row and its plans go.
        /// </summary>
        private void DeleteCalculator(LifeAnnuityWithdrawalPlanCalculator calculator)
        {
            if (calculator == null)
            {
                throw new ArgumentNullException(nameof(calculator));
            }

            // Plans are deleted before the calculator row; ToList reads them all before the first
            // delete.
            var planDao = UnitOfWork.GetLifeAnnuityWithdrawalPlanCalculatorPlanDao();
            foreach (var plan in planDao.GetItemsByCalculatorId(calculator.Id).ToList())
            {
                planDao.DeleteItem(plan);
            }

            UnitOfWork.GetLifeAnnuityWithdrawalPlanCalculatorDao().DeleteItem(calculator);
            if (calculator.Family != null)
            {
                new FamilyManager(UnitOfWork).DeleteFamily(calculator.Family);
            }
        }

        private void SaveCalculatorDetails(LifeAnnuityWithdrawalPlanCalculator calculator)
        {
            var planDao = UnitOfWork.GetLifeAnnuityWithdrawalPlanCalculatorPlanDao();
            var plansToBeDeleted = planDao.GetItemsByCalculatorId(calculator.Id)
               .ToDictionary(p => p.Id);

            if (calculator.LifeAnnuityWithdrawalPlanCalculatorPlanLeading != null)
            {
                // The flag follows the slot, so a plan placed in the leading slot is stored as
                // leading whatever it held before.
                calculator.LifeAnnuityWithdrawalPlanCalculatorPlanLeading.IsLeading = true;
                plansToBeDeleted.Remove(calculator.LifeAnnuityWithdrawalPlanCalculatorPlanLeading.Id);
                SavePlan(calculator, calculator.LifeAnnuityWithdrawalPlanCalculatorPlanLeading, planDao);
            }

            if (calculator.LifeAnnuityWithdrawalPlanCalculatorPlanSecond != null)
            {
                calculator.LifeAnnuityWithdrawalPlanCalculatorPlanSecond.IsLeading = false;
                plansToBeDeleted.Remove(calculator.LifeAnnuityWithdrawalPlanCalculatorPlanSecond.Id);
                SavePlan(calculator, calculator.LifeAnnuityWithdrawalPlanCalculatorPlanSecond, planDao);
            }

            // Stored plans that sit in neither slot are deleted.
            foreach (var planToBeDeleted in plansToBeDeleted.Values)
            {
                planDao.DeleteItem(planToBeDeleted);
            }
        }

        private static void SavePlan(LifeAnnuityWithdrawalPlanCalculator calculator,
            LifeAnnuityWithdrawalPlanCalculatorPlan planCalculatorPlan, ILifeAnnuityWithdrawalPlanCalculatorPlanDao planDao)
        {
            planCalculatorPlan.LifeAnnuityWithdrawalPlanCalculatorId = calculator.Id;
            planDao.SaveItem(planCalculatorPlan);
        }
    }
}

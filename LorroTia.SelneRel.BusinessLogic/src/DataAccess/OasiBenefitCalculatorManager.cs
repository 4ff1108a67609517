/*
 * Loads and saves an OASI benefit calculator with its family, its leading and second definitions,
 * and each definition's individual accounts. A dossier holds at most one such calculator. Saves
 * sync the stored rows against the incoming objects: the stored rows are keyed by Id, each saved
 * item is removed from that map, and whatever remains is deleted. Parents are saved before
 * children so that children can copy parent Ids. The caller's unit of work carries every DAO call,
 * and none is committed here.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess {
    internal class OasiBenefitCalculatorManager : ManagerBase {

        public OasiBenefitCalculatorManager(IUnitOfWork unitOfWork)
            : base(unitOfWork) {
        }

        /// <summary>
        /// Each calculator is returned with its family, definitions and accounts attached by
        /// LoadCalculator.
        /// </summary>
        public IList<OasiBenefitCalculator> GetCalculatorByDossier(int dossierId) {
            var calculators = UnitOfWork.GetOasiBenefitCalculatorDao().GetItemsByDossierId(dossierId).ToList();
            foreach (var calculator in calculators) {
                LoadCalculator(calculator);
            }

            return calculators;
        }

        /// <summary>
        /// Keeps only dossier.OasiBenefitCalculator among the dossier's stored calculators, and a
        /// null one deletes them all. Example: stored Ids 4 and 5 with incoming 5 saves 5 and
        /// deletes 4.
        /// </summary>
        public void SaveCalculatorByDossier(Dossier dossier) {
            var existingCalculators = UnitOfWork.GetOasiBenefitCalculatorDao().GetItemsByDossierId(dossier.Id).ToDictionary(p => p.Id);

            if (dossier.OasiBenefitCalculator != null) {
                var calculator = dossier.OasiBenefitCalculator;
                existingCalculators.Remove(calculator.Id);
                calculator.DossierId = dossier.Id;
                this.SaveCalculator(calculator);
            }
            foreach (var calculator in existingCalculators.Values) {
                DeleteCalculator(calculator);
            }
        }

        /// <summary>
        /// The family comes first, so that its Id from UpdateFamily is on the calculator row.
        /// Definitions come after SaveItem because SaveDefinition copies calculator.Id into each
        /// one.
        /// </summary>
        public OasiBenefitCalculator SaveCalculator(OasiBenefitCalculator calculator) {
            if (calculator == null) {
                throw new ArgumentNullException("calculator");
            }

            calculator.FamilyId = new FamilyManager(UnitOfWork).UpdateFamily(calculator.Family, calculator.FamilyId).Item1;

            UnitOfWork.GetOasiBenefitCalculatorDao().SaveItem(calculator);
            SaveCalculatorDetails(calculator);

            return calculator;
        }

        /// <summary>
        /// When no definitions are stored, both definition properties are left as they were rather
        /// than set to null.
        /// </summary>
        private void LoadCalculator(OasiBenefitCalculator calculator) {
            if (calculator.FamilyId.HasValue) {
                calculator.Family = new FamilyManager(UnitOfWork).GetFamily(calculator.FamilyId.Value);
            }

            var definitionList = new List<OasiBenefitCalculatorDefinition>(UnitOfWork.GetOasiBenefitCalculatorDefinitionsDao().GetItemsByOasiBenefitsId(calculator.Id));
            if (definitionList.Count > 0) {
                // Only the first leading and the first non-leading definition are used; any others
                // are deleted by SaveCalculatorDetails on the next save.
                calculator.OasiBenefitCalculatorDefinitionLeading = definitionList.FirstOrDefault(p => p.IsLeading);
                calculator.OasiBenefitCalculatorDefinitionSecond = definitionList.FirstOrDefault(p => !p.IsLeading);

                var accountDao = UnitOfWork.GetOasiBenefitCalculatorIndividualAccountDao();
                if (calculator.OasiBenefitCalculatorDefinitionLeading != null) {
                    var accounts = accountDao.GetItemsByOasiBenefitCalculatorDefinitionId(calculator.OasiBenefitCalculatorDefinitionLeading.Id).ToList();
                    calculator.OasiBenefitCalculatorDefinitionLeading.IndividualAccounts = new Collection<OasiBenefitCalculatorIndividualAccount>(accounts);
                }
                if (calculator.OasiBenefitCalculatorDefinitionSecond != null) {
                    var accounts = accountDao.GetItemsByOasiBenefitCalculatorDefinitionId(calculator.OasiBenefitCalculatorDefinitionSecond.Id).ToList();
                    calculator.OasiBenefitCalculatorDefinitionSecond.IndividualAccounts = new Collection<OasiBenefitCalculatorIndividualAccount>(accounts);
                }
            }
        }

        /// <summary>
        /// Deletes the calculator row and, only when the Family property is set, its family. This
        /// method does not touch definitions or accounts.
        /// </summary>
        private void DeleteCalculator(OasiBenefitCalculator calculator) {
            if (calculator == null) {
                throw new ArgumentNullException("calculator");
            }

            UnitOfWork.GetOasiBenefitCalculatorDao().DeleteItem(calculator);

            if (calculator.Family != null) {
                new FamilyManager(UnitOfWork).DeleteFamily(calculator.Family);
            }
        }

        /// <summary>
        /// IsLeading is set from the slot, so a definition swapped between slots is stored with the
        /// matching flag. Stored definitions in neither slot are deleted with one DeleteItem each.
        /// </summary>
        private void SaveCalculatorDetails(OasiBenefitCalculator calculator) {
            var oasiDefinitionsDao = UnitOfWork.GetOasiBenefitCalculatorDefinitionsDao();
            var existingDefinitions = oasiDefinitionsDao.GetItemsByOasiBenefitsId(calculator.Id).ToDictionary(p => p.Id);

            if (calculator.OasiBenefitCalculatorDefinitionLeading != null) {
                calculator.OasiBenefitCalculatorDefinitionLeading.IsLeading = true;
                existingDefinitions.Remove(calculator.OasiBenefitCalculatorDefinitionLeading.Id);
                SaveDefinition(calculator, calculator.OasiBenefitCalculatorDefinitionLeading, oasiDefinitionsDao);
            }

            if (calculator.OasiBenefitCalculatorDefinitionSecond != null) {
                calculator.OasiBenefitCalculatorDefinitionSecond.IsLeading = false;
                existingDefinitions.Remove(calculator.OasiBenefitCalculatorDefinitionSecond.Id);
                SaveDefinition(calculator, calculator.OasiBenefitCalculatorDefinitionSecond, oasiDefinitionsDao);
            }

            foreach (var definition in existingDefinitions.Values) {
                oasiDefinitionsDao.DeleteItem(definition);
            }
        }

        /// <summary>
        /// The definition is saved before its accounts, because SaveAccounts reads and links
        /// accounts by definition.Id.
        /// </summary>
        private void SaveDefinition(OasiBenefitCalculator calculator, OasiBenefitCalculatorDefinition definition, IOasiBenefitCalculatorDefinitionsDao definitionDao) {
            definition.OasiBenefitCalculatorId = calculator.Id;
            definitionDao.SaveItem(definition);
            SaveAccounts(definition);
        }

        /// <summary>
        /// A null IndividualAccounts leaves the stored accounts as they are, while an empty
        /// collection deletes all of them. Example: stored 20 and 21 with incoming 21 saves 21 and
        /// deletes 20.
        /// </summary>
        private void SaveAccounts(OasiBenefitCalculatorDefinition definition) {
            if (definition.IndividualAccounts == null) {
                return;
            }
            var indAccDao = UnitOfWork.GetOasiBenefitCalculatorIndividualAccountDao();
            var existingAccounts = indAccDao.GetItemsByOasiBenefitCalculatorDefinitionId(definition.Id).ToDictionary(p => p.Id);

            foreach (var account in definition.IndividualAccounts) {
                existingAccounts.Remove(account.Id);
                account.OasiBenefitCalculatorDefinitionId = definition.Id;
                indAccDao.SaveItem(account);
            }
            foreach (var account in existingAccounts.Values) {
                indAccDao.DeleteItem(account);
            }
        }
    }

}

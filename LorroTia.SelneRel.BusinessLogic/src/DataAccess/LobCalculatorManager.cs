/*
 * Loads and saves a LOB calculator together with its family, its leading and second data records,
 * each record's plan definition and that definition's age groups. Saving works as a sync at every
 * level: stored children are keyed by Id, each incoming child is removed from that map as it is
 * saved, and whatever is left is deleted. Parents are saved before children so that each child can
 * copy its parent's Id. All DAO calls go through the caller's unit of work, and none of them
 * commits.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess {
    internal class LobCalculatorManager : ManagerBase {

        public LobCalculatorManager(IUnitOfWork unitOfWork)
            : base(unitOfWork) {
        }

        /// <summary>
        /// Runs LoadCalculator on each calculator stored for the dossier, so every calculator
        /// returned has its family, data records, definitions and age groups attached.
        /// </summary>
        public IList<LobCalculator> GetCalculatorByDossier(int dossierId) {
            List<LobCalculator> calculators = UnitOfWork.GetLobCalculatorDao().GetItemsByDossierId(dossierId).ToList();
            foreach (LobCalculator calculator in calculators) {
                LoadCalculator(calculator);
            }

            return calculators;
        }

        /// <summary>
        /// Makes the stored calculators match dossier.LobCalculators, and a null list deletes all
        /// of them. Example: stored Ids 1, 2, 3 and incoming Id 2 plus a new one with Id 0 gives
        /// Remove(2), Remove(0) as a no-op, two saves, then deletes of 1 and 3.
        /// </summary>
        public void SaveCalculatorByDossier(Dossier dossier) {
            Dictionary<int, LobCalculator> calculators = UnitOfWork.GetLobCalculatorDao().GetItemsByDossierId(dossier.Id).ToDictionary(p => p.Id);

            if (dossier.LobCalculators != null) {
                foreach (LobCalculator calculator in dossier.LobCalculators) {
                    calculators.Remove(calculator.Id);
                    // Set before saving so that a new calculator is stored under this dossier.
                    calculator.DossierId = dossier.Id;
                    SaveCalculator(calculator);
                }
            }
            foreach (LobCalculator calculator in calculators.Values) {
                DeleteCalculator(calculator);
            }
        }

        /// <summary>
        /// The family is written first because UpdateFamily's Item1 becomes FamilyId on the
        /// calculator row. Details come after SaveItem because SaveData copies calculator.Id into
        /// each data record.
        /// </summary>
        public LobCalculator SaveCalculator(LobCalculator calculator) {
            if (calculator == null) {
                throw new ArgumentNullException("calculator");
            }

            calculator.FamilyId = new FamilyManager(UnitOfWork).UpdateFamily(calculator.Family, calculator.FamilyId).Item1;

            UnitOfWork.GetLobCalculatorDao().SaveItem(calculator);
            SaveCalculatorDetails(calculator);

            return calculator;
        }

        /// <summary>
        /// Only the first record with IsLeading and the first without it are kept. Any further
        /// records are dropped here and are deleted by SaveCalculatorDetails on the next save.
        /// </summary>
        private void LoadCalculator(LobCalculator calculator) {
            if (calculator.FamilyId.HasValue) {
                calculator.Family = new FamilyManager(UnitOfWork).GetFamily(calculator.FamilyId.Value);
            }

            IList<LobCalculatorData> dataList = new List<LobCalculatorData>(UnitOfWork.GetLobCalculatorDataDao().GetItemsByLobCalculatorId(calculator.Id));
            calculator.LobCalculatorDataLeading = dataList.FirstOrDefault(p => p.IsLeading);
            calculator.LobCalculatorDataSecond = dataList.FirstOrDefault(p => !p.IsLeading);

            ILobCalculatorPlanDefinitionDao planDefinitionDao = UnitOfWork.GetLobCalculatorPlanDefinitionDao();
            ILobCalculatorAgeGroupDao ageGroupDao = UnitOfWork.GetLobCalculatorAgeGroupDao();
            if (calculator.LobCalculatorDataLeading != null) {
                // A data record without a stored plan definition is loaded with a null definition.
                LobCalculatorPlanDefinition definition = planDefinitionDao.GetItemsByLobCalculatorDataId(calculator.LobCalculatorDataLeading.Id).FirstOrDefault();
                // Only the first stored definition is used, and its age groups are attached only
                // when a definition exists.
                calculator.LobCalculatorDataLeading.PlanDefinition = definition;
                if (definition != null) {
                    calculator.LobCalculatorDataLeading.PlanDefinition.AgeGroups = new Collection<LobCalculatorAgeGroup>(ageGroupDao.GetItemsByLobCalculatorDefinitionId(definition.Id).ToList());
                }
            }
            if (calculator.LobCalculatorDataSecond != null) {
                LobCalculatorPlanDefinition definition = planDefinitionDao.GetItemsByLobCalculatorDataId(calculator.LobCalculatorDataSecond.Id).FirstOrDefault();
                // Same as for the leading record: take the first definition, and load its age
                // groups only when it is not null.
                calculator.LobCalculatorDataSecond.PlanDefinition = definition;
                if (definition != null) {
                    calculator.LobCalculatorDataSecond.PlanDefinition.AgeGroups = new Collection<LobCalculatorAgeGroup>(ageGroupDao.GetItemsByLobCalculatorDefinitionId(definition.Id).ToList());
                }
            }
        }

        /// <summary>
        /// Deletes bottom-up: each data record with its definitions and age groups, then the
        /// calculator row, then the family. The family is deleted only when the Family property is
        /// set, so a FamilyId alone does not trigger it.
        /// </summary>
        private void DeleteCalculator(LobCalculator calculator) {
            if (calculator == null) {
                throw new ArgumentNullException("calculator");
            }

            ILobCalculatorDataDao dataDao = UnitOfWork.GetLobCalculatorDataDao();
            // The list is taken first, so the deletes run over a fixed set of records.
            foreach (LobCalculatorData data in dataDao.GetItemsByLobCalculatorId(calculator.Id).ToList()) {
                DeleteData(data, dataDao);
            }

            UnitOfWork.GetLobCalculatorDao().DeleteItem(calculator);

            if (calculator.Family != null) {
                new FamilyManager(UnitOfWork).DeleteFamily(calculator.Family);
            }
        }

        /// <summary>
        /// IsLeading is forced from the slot, so a record moved between slots is stored with the
        /// matching flag. Example: stored 10 (leading) and 11, incoming leading 11 and second null,
        /// so 11 is saved as leading and 10 is deleted with its definitions and age groups.
        /// </summary>
        private void SaveCalculatorDetails(LobCalculator calculator) {
            ILobCalculatorDataDao dataDao = UnitOfWork.GetLobCalculatorDataDao();
            Dictionary<int, LobCalculatorData> datas = dataDao.GetItemsByLobCalculatorId(calculator.Id).ToDictionary(p => p.Id);

            if (calculator.LobCalculatorDataLeading != null) {
                calculator.LobCalculatorDataLeading.IsLeading = true;
                datas.Remove(calculator.LobCalculatorDataLeading.Id);
                SaveData(calculator, calculator.LobCalculatorDataLeading, dataDao);
            }

            if (calculator.LobCalculatorDataSecond != null) {
                calculator.LobCalculatorDataSecond.IsLeading = false;
                datas.Remove(calculator.LobCalculatorDataSecond.Id);
                SaveData(calculator, calculator.LobCalculatorDataSecond, dataDao);
            }

            foreach (LobCalculatorData data in datas.Values) {
                DeleteData(data, dataDao);
            }
        }

        /// <summary>
        /// Age groups go before their definition, and definitions before the data record, so no
        /// child is left pointing at a deleted parent.
        /// </summary>
        private void DeleteData(LobCalculatorData data, ILobCalculatorDataDao dataDao) {
            ILobCalculatorPlanDefinitionDao definitionDao = UnitOfWork.GetLobCalculatorPlanDefinitionDao();
            ILobCalculatorAgeGroupDao ageGroupDao = UnitOfWork.GetLobCalculatorAgeGroupDao();
            foreach (LobCalculatorPlanDefinition definition in definitionDao.GetItemsByLobCalculatorDataId(data.Id).ToList()) {
                foreach (LobCalculatorAgeGroup ageGroup in ageGroupDao.GetItemsByLobCalculatorDefinitionId(definition.Id).ToList()) {
                    ageGroupDao.DeleteItem(ageGroup);
                }
                definitionDao.DeleteItem(definition);
            }
            dataDao.DeleteItem(data);
        }

        /// <summary>
        /// The record is saved before SaveDefinition runs, because that method reads stored
        /// definitions by data.Id and links the incoming one to it.
        /// </summary>
        private void SaveData(LobCalculator calculator, LobCalculatorData data, ILobCalculatorDataDao definitionDao) {
            data.LobCalculatorId = calculator.Id;
            definitionDao.SaveItem(data);
            SaveDefinition(data);
        }

        /// <summary>
        /// A null PlanDefinition returns early and leaves the stored definitions untouched.
        /// Otherwise the incoming definition is saved and every other stored definition for this
        /// record is deleted.
        /// </summary>
        private void SaveDefinition(LobCalculatorData data) {
            if (data.PlanDefinition == null) {
                return;
            }

            ILobCalculatorPlanDefinitionDao definitionDao = UnitOfWork.GetLobCalculatorPlanDefinitionDao();
            Dictionary<int, LobCalculatorPlanDefinition> definitions = definitionDao.GetItemsByLobCalculatorDataId(data.Id).ToDictionary(p => p.Id);
            LobCalculatorPlanDefinition incomingDefinition = data.PlanDefinition;
            definitions.Remove(incomingDefinition.Id);
            incomingDefinition.LobCalculatorDataId = data.Id;
            definitionDao.SaveItem(incomingDefinition);

            // Runs after SaveItem so that the age groups get the definition's saved Id.
            SaveAgeGroups(incomingDefinition);

            foreach (LobCalculatorPlanDefinition definition in definitions.Values) {
                definitionDao.DeleteItem(definition);
            }
        }

        /// <summary>
        /// Syncs the stored age groups with definition.AgeGroups, and a null collection deletes all
        /// of them. Example: stored 7 and 8 with incoming 8 and 9 saves 8 and 9 and deletes 7.
        /// </summary>
        private void SaveAgeGroups(LobCalculatorPlanDefinition definition) {
            ILobCalculatorAgeGroupDao ageGroupDao = UnitOfWork.GetLobCalculatorAgeGroupDao();
            Dictionary<int, LobCalculatorAgeGroup> ageGroups = ageGroupDao.GetItemsByLobCalculatorDefinitionId(definition.Id).ToDictionary(p => p.Id);

            if (definition.AgeGroups != null) {
                foreach (LobCalculatorAgeGroup ageGroup in definition.AgeGroups) {
                    ageGroups.Remove(ageGroup.Id);
                    ageGroup.LobCalculatorPlanDefinitionId = definition.Id;
                    ageGroupDao.SaveItem(ageGroup);
                }
            }
            foreach (LobCalculatorAgeGroup ageGroup in ageGroups.Values) {
                ageGroupDao.DeleteItem(ageGroup);
            }
        }
    }

}

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;


namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// Класс для работы с сущностью OasiNonGainful
    /// </summary>
    class OasiNonGainfulCalculatorManager : ManagerBase
    {


        /// <summary>
        /// Создает менеджер для работы с сущностью OasiNonGainful
        /// </summary>
        /// <param name="unitOfWork">Unit of Work в рамках которого происходит взаимодействие с СУБД</param>
        public OasiNonGainfulCalculatorManager(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }



    
        /// <summary>
        /// Returns every calculator of the dossier with its family, pensions and assets loaded; an
        /// empty list when the dossier has none.
        /// </summary>
        public IList<OasiNonGainful> GetOasiNonGainfulCalculatorByDossier(int dossierId)
        {
            var allPensions = UnitOfWork.GetOasiNonGainfulCalculatorDao()
                .GetItemsByDossierId(dossierId)
                .ToList();
            // Each calculator is loaded with its own queries, so a dossier with n calculators
            // costs several queries per calculator.
            foreach (var person in allPensions)
                LoadCalculator(person);

            return allPensions;
        }

        /// <summary>
        /// Makes the stored calculators of the dossier match its list: listed ones are inserted or
        /// updated, stored ones not listed are deleted. A null list deletes all stored calculators
        /// of the dossier.
        /// </summary>
        public void SaveCalculatorByDossier(Dossier dossier)
        {
            // ToDictionary throws if the store returns two records with the same Id.
            var calculatorsOld = UnitOfWork.GetOasiNonGainfulCalculatorDao()
                .GetItemsByDossierId(dossier.Id)
                .ToDictionary(p => p.Id);

            if (dossier.OasiNonGainfulCalculators != null)
            {
                foreach (var person in dossier.OasiNonGainfulCalculators)
                {
                    // Removing the Id before saving keeps this record out of the delete pass; a
                    // new record's Id matches no stored key, so Remove does nothing.
                    calculatorsOld.Remove(person.Id);
                    // Moves the calculator under this dossier even if it came from another one.
                    person.DossierId = dossier.Id;
                    SaveCalculator(person);
                }
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var person in calculatorsOld.Values)
                DeleteCalculator(person);
        }




        /// <summary>
        /// Сохраняет OasiNonGainful
        /// </summary>
        /// <param name="calculator">calculator, который необходимо сохранить</param>
        public OasiNonGainful SaveCalculator(OasiNonGainful calculator)
        {
            if (calculator == null)
                throw new ArgumentNullException("calculator");

            // The family is saved first so the calculator row is written with the family Id
            // returned in Item1.
            calculator.FamilyId = new FamilyManager(UnitOfWork)
                    .UpdateFamily(calculator.Family, calculator.FamilyId)
                    .Item1;

            UnitOfWork.GetOasiNonGainfulCalculatorDao().SaveItem(calculator);

            // Details are saved after the calculator so its Id is set when they are linked to it.
            SaveCalculatorDetails(calculator);

            return calculator;
        }

        /// <summary>
        /// Загружает "детали" OasiNonGainful (семья, пенсии и т.д.)
        /// </summary>
        /// <param name="calculator">OasiNonGainful, чьи "детали" следует загрузить</param>
        private void LoadCalculator(OasiNonGainful calculator)
        {
            // A calculator without a family Id keeps whatever Family it already holds.
            if (calculator.FamilyId != null)
                calculator.Family = new FamilyManager(UnitOfWork).GetFamily(calculator.FamilyId.Value);

            var pens = new List<OasiNonGainfulPension>(UnitOfWork
                                                                  .GetOasiNonGainfulPensionDao()
                                                                  .GetItemsByOasiNonGainfulCalculatorId(calculator.Id));
            calculator.Pensions = new Collection<OasiNonGainfulPension>(pens);


            IList<OasiNonGainfulAsset> assets = new List<OasiNonGainfulAsset>(UnitOfWork
                .GetOasiNonGainfulAssetDao().GetItemsByOasiNonGainfulCalculatorId(calculator.Id));
            calculator.Assets = new Collection<OasiNonGainfulAsset>(assets);

        }

        /// <summary>
        /// Удаляет OasiNonGainful
        /// </summary>
        /// <param name="calculator">OasiNonGainful, который необходимо удалить</param>
        private void DeleteCalculator(OasiNonGainful calculator)
        {
            if (calculator == null)
                throw new ArgumentNullException("calculator");

            // The family is deleted after the calculator row, and only when Family is set; records
            // taken from the store by dossier are not loaded, so their family is left in place.
            UnitOfWork.GetOasiNonGainfulCalculatorDao().DeleteItem(calculator);

            if (calculator.Family != null)
                new FamilyManager(UnitOfWork).DeleteFamily(calculator.Family);
        }

        /// <summary>
        /// Сохраняет "детали" OasiNonGainful (семья, пенсии и т.д.)
        /// </summary>
        /// <param name="calculator">OasiNonGainful, чьи "детали" следует сохранить</param>
        private void SaveCalculatorDetails(OasiNonGainful calculator)
        {
            var pensionDao = UnitOfWork.GetOasiNonGainfulPensionDao();
            // Stored pensions of this calculator, keyed by Id; any left after the loop are ones
            // the user dropped.
            var persOld = pensionDao.GetItemsByOasiNonGainfulCalculatorId(calculator.Id).ToDictionary(p => p.Id);

            // Pensions and Assets must not be null here; a null collection throws instead of
            // clearing the stored items.
            foreach (var person in calculator.Pensions)
            {
                persOld.Remove(person.Id);
                person.OasiNonGainfulId = calculator.Id;
                pensionDao.SaveItem(person);
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var person in persOld.Values)
                pensionDao.DeleteItem(person);


            // Имущество

            var assetDao = UnitOfWork.GetOasiNonGainfulAssetDao();

            var assetOld = assetDao.GetItemsByOasiNonGainfulCalculatorId(calculator.Id).ToDictionary(p => p.Id);

            foreach (var it in calculator.Assets)
            {
                assetOld.Remove(it.Id);
                it.OasiNonGainfulId = calculator.Id;
                assetDao.SaveItem(it);
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var it in assetOld.Values)
                assetDao.DeleteItem(it);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;


namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// Класс для работы с сущностью OasiSelfEmployed - ОАСI-самозанятые
    /// </summary>
    internal class OasiSelfEmployedManager : ManagerBase
    {

        /// <summary>
        /// Создает менеджер для работы с сущностью OasiSelfEmployed
        /// </summary>
        /// <param name="unitOfWork">Unit of Work в рамках которого происходит взаимодействие с СУБД</param>
        public OasiSelfEmployedManager(IUnitOfWork unitOfWork)
            : base(unitOfWork)
        {
        }

        /// <summary>
        /// Возвращает информацию по деклорации данных ОАСI-самозанятые
        /// </summary>
        /// <param name="dossierId">ID выбранной декларации</param>
        /// <returns>Заполненую информацию по ОАСI-самозанятые</returns>
        public IList<OasiSelfEmployed> GetOasiSelfEmployedByDossier(int dossierId)
        {
            // Returns all records of the dossier with equity capital and relevant income attached;
            // an empty list when there are none.
            var allSelfs = UnitOfWork.GetOasiSelfEmployedDao()
                .GetByDossierId(dossierId)
                .ToList();
            foreach (var self in allSelfs)
                LoadOasiSelfEmployedDetails(self);

            return allSelfs;
        }


        /// <summary>
        /// Сохраняет информацию по декларации данных ОАСI-самозанятые
        /// </summary>
        /// <param name="dossier">выбранная декларация</param>
        public void SaveOasiSelfEmployedByDossier(Dossier dossier)
        {
            // ToDictionary throws if two stored records share an Id.
            var oasiSelfsOld = UnitOfWork.GetOasiSelfEmployedDao()
                .GetByDossierId(dossier.Id)
                .ToDictionary(p => p.Id);

            // A null list leaves the loop out, so every stored record of the dossier is deleted
            // below.
            if (dossier.OasiSelfEmployedCalculators != null)
            {
                foreach (var self in dossier.OasiSelfEmployedCalculators)
                {
                    // Taking the Id out first keeps a listed record from being deleted; a new
                    // record's Id matches no key.
                    oasiSelfsOld.Remove(self.Id);
                    self.DossierId = dossier.Id;
                    SaveOasiSelfEmployed(self);
                }
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var self in oasiSelfsOld.Values)
                DeleteOasiSelfEmployed(self);
        }

        /// <summary>
        /// Сохраняет OasiSelfEmployed
        /// </summary>
        /// <param name="calculator">OasiSelfEmployed, который необходимо сохранить</param>
        public OasiSelfEmployed SaveOasiSelfEmployed(OasiSelfEmployed calculator)
        {
            if (calculator == null)
                throw new ArgumentNullException("calculator");

            UnitOfWork.GetOasiSelfEmployedDao().SaveItem(calculator);

            // Details are saved after the record so they are linked to its Id.
            SaveOasiSelfEmployedDetails(calculator);
            
            return calculator;
        }

        /// <summary>
        /// Загружает "детали" OasiSelfEmployed (ОАСI-самозанятые)
        /// </summary>
        /// <param name="calculator">OasiSelfEmployed, чьи "детали" следует загрузить</param>
        private void LoadOasiSelfEmployedDetails(OasiSelfEmployed calculator)
        {
            // Only the first stored equity capital is kept on the object; further rows stay in the
            // store until the next save deletes them.
            var equity = UnitOfWork
                                       .GetOasiSelfEmployedEquityCapitalDao()
                                       .GetByOasiSelfEmployedId(calculator.Id)
                                       .FirstOrDefault();
            calculator.EquityCapital = equity;

            var income = UnitOfWork
                                       .GetOasiSelfEmployedRelevantIncomeDao()
                                       .GetByOasiSelfEmployedId(calculator.Id)
                                       .FirstOrDefault();
            calculator.RelevantIncome = income;
            
        }

        // <summary>
        // Удаляет OasiSelfEmployed
        // </summary>
        // <param name="calculator">OasiSelfEmployed, который необходимо удалить</param>
        private void DeleteOasiSelfEmployed(OasiSelfEmployed calculator)
        {
            if (calculator == null)
                throw new ArgumentNullException("calculator");

            // Only the main row is deleted here; equity capital and relevant income rows are not
            // removed by this method.
            UnitOfWork.GetOasiSelfEmployedDao().DeleteItem(calculator);
            
        }

        /// <summary>
        /// Сохраняет "детали" OasiSelfEmployed (ОАСI-самозанятые)
        /// </summary>
        /// <param name="calculator">OasiSelfEmployed, чьи "детали" следует сохранить</param>
        private void SaveOasiSelfEmployedDetails(OasiSelfEmployed calculator)
        {
            SaveEquityCapital(calculator);

            SaveRelevantIncome(calculator);
        }

        /// <summary>
        /// Сохраняет доход
        /// </summary>
        /// <param name="calculator">OasiSelfEmployed, чьи "детали" следует сохранить</param>
        private void SaveRelevantIncome(OasiSelfEmployed calculator)
        {
            var incomeDao = UnitOfWork.GetOasiSelfEmployedRelevantIncomeDao();

            // All stored incomes of this record; every one except the one kept on the object is
            // deleted below.
            var incomeOld = incomeDao
                .GetByOasiSelfEmployedId(calculator.Id)
                .ToDictionary(p => p.Id);

            // A null RelevantIncome deletes every stored income of the record.
            if (calculator.RelevantIncome != null)
            {
                    incomeOld.Remove(calculator.RelevantIncome.Id);
                    calculator.RelevantIncome.OasiSelfEmployedId = calculator.Id;
                    incomeDao.SaveItem(calculator.RelevantIncome);
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var income in incomeOld.Values)
                incomeDao.DeleteItem(income);
        }

        /// <summary>
        /// Сохраняет собственный капитал 
        /// </summary>
        /// <param name="calculator">OasiSelfEmployed, чьи "детали" следует сохранить</param>
        private void SaveEquityCapital(OasiSelfEmployed calculator)
        {
            var equityDao = UnitOfWork.GetOasiSelfEmployedEquityCapitalDao();

            // Works like SaveRelevantIncome: one equity capital is kept, every other stored one is
            // deleted, and null deletes all.
            var equityOld = equityDao
                .GetByOasiSelfEmployedId(calculator.Id)
                .ToDictionary(p => p.Id);

            if (calculator.EquityCapital != null)
            {
                    equityOld.Remove(calculator.EquityCapital.Id);
                    calculator.EquityCapital.OasiSelfEmployedId = calculator.Id;
                    equityDao.SaveItem(calculator.EquityCapital);
            }

            // Удалить оставшихся в списке объектов (которых нет в входном списке), т.к. их уже не должно существовать в БД.
            foreach (var equity in equityOld.Values)
                equityDao.DeleteItem(equity);
        }

    }
}

using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
    /// <summary>
    /// Класс для работы с сущностью OasiSelfEmployed
    /// </summary>
    public static class OasiSelfEmployedFacade
    {
        /// <summary>
        /// Метод возвращает все ОАСI-самозанятые для выбранной декларации
        /// </summary>
        /// <param name="dossierId">ID выбранной декларации</param>
        /// <returns>Все ОАСI-самозанятые для выбранной декларации</returns>
        public static IList<OasiSelfEmployed> GetOasiSelfEmployedByDossier(int dossierId)
        {
            // The same unit of work serves all queries of the manager, so the calculators and
            // their details are read together.
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(autoCommit: true, isReadOnly: true))
            {
                var manager = new OasiSelfEmployedManager(unitOfWork);

                var ownerArray = manager.GetOasiSelfEmployedByDossier(dossierId);
                // Committed before the value is returned; the using block then disposes the unit
                // of work.
                unitOfWork.Commit();
                return ownerArray;
            }
        }

        /// <summary>
        /// Сохраняет OasiSelfEmployed
        /// </summary>
        /// <param name="calculator">OasiSelfEmployed, который необходимо сохранить</param>
        public static OasiSelfEmployed SaveOasiSelfEmployed(OasiSelfEmployed calculator)
        {
            // Writes go through a unit of work opened with isReadOnly: true, the same as the read
            // method.
            using (var unitOfWork = UnitOfWorkFactory.GetUnitOfWork(autoCommit: true, isReadOnly: true))
            {
                var manager = new OasiSelfEmployedManager(unitOfWork);

                // Saves one calculator with its equity capital and relevant income, not the other
                // calculators of the dossier.
                var ownSave = manager.SaveOasiSelfEmployed(calculator);
                unitOfWork.Commit();
                return ownSave;
            }
        }


    }
}

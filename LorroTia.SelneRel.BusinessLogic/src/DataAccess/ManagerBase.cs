/*
 * Base for the managers, holding the one IUnitOfWork that all their DAO calls share; a null unit
 * of work is rejected.
 */
using System;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess {
    public class ManagerBase {

        public IUnitOfWork UnitOfWork { get; private set; }

        /// <summary>
        /// Private, so every subclass has to pass in a unit of work.
        /// </summary>
        private ManagerBase() {
        }

        public ManagerBase(IUnitOfWork unitOfWork) {
            if (unitOfWork == null) throw new ArgumentNullException("unitOfWork");

            UnitOfWork = unitOfWork;
        }
    }

}

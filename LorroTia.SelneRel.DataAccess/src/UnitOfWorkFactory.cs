using System;

namespace LorroTia.SelneRel.DataAccess
{
    /// <summary>
    /// Creates the database layer's unit of work, wrapped by the logging layer when that is
    /// deployed. Both are found by name, since the layers above know only these contracts.
    /// </summary>
    public static class UnitOfWorkFactory
    {
        private const string DataBaseUnitOfWork = "SelneRel.DataAccess.DataBase.UnitOfWork, SelneRel.DataAccess.DataBase";
        private const string LoggingUnitOfWork = "LorroTia.SelneRel.DataAccess.Logging.UnitOfWork, LorroTia.SelneRel.DataAccess.Logging";

        /// <summary>
        /// The flags go on in order to the database unit of work: autoCommit opens the transaction
        /// that Commit completes (whole-database tasks refuse one), isReadOnly enforces foreign keys.
        /// </summary>
        public static IUnitOfWork GetUnitOfWork(bool autoCommit, bool isReadOnly)
        {
            var unitOfWork = (IUnitOfWork)Activator.CreateInstance(Type.GetType(DataBaseUnitOfWork, true), autoCommit, isReadOnly);
            Type logging = Type.GetType(LoggingUnitOfWork, false);
            return logging == null ? unitOfWork : (IUnitOfWork)Activator.CreateInstance(logging, unitOfWork);
        }
    }
}

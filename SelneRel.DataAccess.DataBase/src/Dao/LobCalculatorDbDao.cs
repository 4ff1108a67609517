using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class LobCalculatorDbDao : DaoBase<LobCalculator, LobCalculatorEntity>, ILobCalculatorDao
    {
        public LobCalculatorDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns all calculators of the dossier. Their ids are what the data loader filters by.
        /// </summary>
        public IEnumerable<LobCalculator> GetItemsByDossierId(int dossierId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before the context is disposed.
                return GetItems(context.LobCalculators.Where(e => e.DossierId == dossierId));
            }
        }
    }
}

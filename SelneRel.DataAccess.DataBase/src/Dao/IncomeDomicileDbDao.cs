using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class IncomeDomicileDbDao : DaoBase<IncomeDomicile, IncomeDomicileEntity>, IIncomeDomicileDao
    {
        public IncomeDomicileDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Domiciles are looked up by their IncomeTaxPayerId in the query. The list is complete
        /// before the context closes and is empty without matches.
        /// </summary>
        public IEnumerable<IncomeDomicile> GetItemsByIncomeTaxPayer(int incomeTaxPayerId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                return GetItems(context.IncomeDomiciles.Where(e => e.IncomeTaxPayerId == incomeTaxPayerId));
            }
        }
    }
}

using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvidenceCapitalPaymentDbDao : DaoBase<ProvidenceCapitalPayment, ProvidenceCapitalPaymentEntity>, IProvidenceCapitalPaymentDao
    {
        public ProvidenceCapitalPaymentDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// A domicile may have several payments, and all matching rows are returned.
        /// </summary>
        public IEnumerable<ProvidenceCapitalPayment> GetItemsByProvidencecapitalDomicile(int providencecapitalDomicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The context is disposed on leaving the block, so GetItems must read the query
                // first.
                return GetItems(context.ProvidencecapitalPayments.Where(e => e.ProvidencecapitalDomicileId == providencecapitalDomicileId));
            }
        }
    }
}

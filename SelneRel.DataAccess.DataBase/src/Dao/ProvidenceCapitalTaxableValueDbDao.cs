using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvidenceCapitalTaxableValueDbDao : DaoBase<ProvidenceCapitalTaxableValue, ProvidenceCapitalTaxableValueEntity>, IProvidenceCapitalTaxableValueDao
    {
        public ProvidenceCapitalTaxableValueDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Filters on ProvidencecapitalDomicileId, the same key the data and payment loaders use,
        /// so one domicile id serves all three.
        /// </summary>
        public IEnumerable<ProvidenceCapitalTaxableValue> GetItemsByProvidencecapitalDomicile(int providencecapitalDomicileId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the query before disposal.
                return GetItems(context.ProvidencecapitalTaxableValues.Where(e => e.ProvidencecapitalDomicileId == providencecapitalDomicileId));
            }
        }
    }
}

using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvidenceCapitalDomicileDbDao : DaoBase<ProvidenceCapitalDomicile, ProvidenceCapitalDomicileEntity>, IProvidenceCapitalDomicileDao
    {
        public ProvidenceCapitalDomicileDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns every domicile of the taxpayer. Their ids feed the domicile data, payment and
        /// taxable value loaders.
        /// </summary>
        public IEnumerable<ProvidenceCapitalDomicile> GetItemsByProvidencecapitalTaxPayer(int providencecapitalTaxPayerId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // GetItems must read the rows before the context is disposed.
                return GetItems(context.ProvidencecapitalDomiciles.Where(e => e.ProvidencecapitalTaxPayerId == providencecapitalTaxPayerId));
            }
        }
    }
}

using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class InheritanceGiftDomicileDbDao : DaoBase<InheritanceGiftDomicile, InheritanceGiftDomicileEntity>, IInheritanceGiftDomicileDao
    {
        public InheritanceGiftDomicileDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Matches on InheritanceGiftTaxPayerId, so taxPayerId must be the id of a tax payer
        /// record. An unknown id matches nothing.
        /// </summary>
        public IEnumerable<InheritanceGiftDomicile> GetItemsByInheritanceGiftTaxPayer(int taxPayerId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The rows have to be read inside GetItems while the context is still open.
                return GetItems(context.InheritanceGiftDomiciles.Where(e => e.InheritanceGiftTaxPayerId == taxPayerId));
            }
        }
    }
}

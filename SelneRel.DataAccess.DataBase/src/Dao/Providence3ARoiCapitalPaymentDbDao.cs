/*
 * Loads the capital payments of one 3a person. The rows come from the IxsaNiaCapitalPayments set,
 * and the inherited GetItems converts them to the business type. The constructor only forwards the
 * connection to DaoBase, which each call reads back as DbConnection to open a context.
 */
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace SelneRel.DataAccess.DataBase.Dao
{
    /// <summary>
    /// Loads the capital payments of one 3a person and maps
    /// IxsaNiaCapitalPaymentEntity rows to Providence3ARoiCapitalPayment objects.
    /// </summary>
    public class Providence3ARoiCapitalPaymentDbDao : DaoBase<Providence3ARoiCapitalPayment, IxsaNiaCapitalPaymentEntity>, IProvidence3ARoiCapitalPaymentDao
    {
        public Providence3ARoiCapitalPaymentDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        public IEnumerable<Providence3ARoiCapitalPayment> GetItemsByprovidencec3ARoiPerson(int providence3ARoiPersonId)
        {
            using (var db = this.DbContextFactory.CreateContext(this.DbConnection))
            {
                // The method name GetItemsByprovidencec3ARoiPerson is spelled as shown and must
                // match IProvidence3ARoiCapitalPaymentDao. The filter compares
                // Providence3ARoiPersonId with the argument, and the context is disposed once
                // GetItems returns.
                return this.GetItems(db.IxsaNiaCapitalPayments.Where(iv => iv.Providence3ARoiPersonId == providence3ARoiPersonId));
            }
        }
    }
}

using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvisionGeneralSettingsDbDao : DaoBase<ProvisionGeneralSettings, ProvisionGeneralSettingsEntity>, IProvisionGeneralSettingsDao
    {
        public ProvisionGeneralSettingsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Returns a sequence, not a single settings object. A variant may match several rows or
        /// none.
        /// </summary>
        public IEnumerable<ProvisionGeneralSettings> GetItemsByProvisionVariantId(int provisionVariantId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems, before disposal.
                return GetItems(context.ProvisionGeneralSettings.Where(e => e.ProvisionVariantId == provisionVariantId));
            }
        }
    }
}

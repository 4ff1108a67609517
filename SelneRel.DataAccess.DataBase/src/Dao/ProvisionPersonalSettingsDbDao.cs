using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class ProvisionPersonalSettingsDbDao : DaoBase<ProvisionPersonalSettings, ProvisionPersonalSettingsEntity>, IProvisionPersonalSettingsDao
    {
        public ProvisionPersonalSettingsDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }

        /// <summary>
        /// Keyed by ProvisionId, not by the variant, so the id comes from the provision loader.
        /// Several rows or none may match.
        /// </summary>
        public IEnumerable<ProvisionPersonalSettings> GetItemsByProvisionId(int provisionId)
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(DbConnection))
            {
                // The query must be read inside GetItems.
                return GetItems(context.ProvisionPersonalSettings.Where(e => e.ProvisionId == provisionId));
            }
        }
    }
}

using System.Data.Common;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using SelneRel.DataAccess.DataBase.DataBaseModel;
using SelneRel.DataAccess.DataBase.DataBaseModel.Mapper;

namespace SelneRel.DataAccess.DataBase.Dao
{
    /// <summary>
    /// Reads the version table, whose rows are keyed by version number rather than by an id.
    /// </summary>
    public class VersionDbDao : IVersionDao
    {
        private readonly DbConnection dbConnection;

        public VersionDbDao(DbConnection dbConnection)
        {
            this.dbConnection = dbConnection;
        }

        /// <summary>
        /// Returns the highest version stored, or null in a database without versions.
        /// </summary>
        public Version GetCurrentItem()
        {
            using (TaxDbContext context = DbContextFactory.CreateContext(dbConnection))
            {
                VersionEntity entity = context.Versions.OrderByDescending(v => v.Version).FirstOrDefault();
                if (entity == null)
                {
                    return null;
                }
                var version = new Version();
                MapperFactory.Instance.GetMapper<Version, VersionEntity>().Map(entity, version);
                return version;
            }
        }
    }
}

/*
 * Tells Entity Framework to build connections through the shared SQLite connection factory. It
 * also resolves provider services for the Devart SQLite invariant name to the Devart SQLite
 * implementation.
 */
using System.Data.Entity;
using System.Data.Entity.Core.Common;
using Devart.Data.SQLite.Entity;
using Devart.Data.SQLite.Entity.Configuration;
using LorroTia.EvriVia.Logging;

namespace SelneRel.DataAccess.DataBase.SqLite
{
    public class SqLiteDbConfiguration : DbConfiguration
    {
        private const string SQLITE_INVARIANT_NAME = "Devart.Data.SQLite";

        /// <summary>
        /// Constructor for the SqLiteDbConfiguration
        /// </summary>
        public SqLiteDbConfiguration()
        {
            SetDefaultConnectionFactory(SqLiteEfConnectionFactory.Instance);
            SetProviderServices(SQLITE_INVARIANT_NAME, SQLiteEntityProviderServices.Instance);
        }
    }
}

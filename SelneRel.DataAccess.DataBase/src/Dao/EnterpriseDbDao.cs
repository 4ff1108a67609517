/*
 * Gives Enterprise records the inherited DaoBase create, save, delete and read operations without
 * adding queries of its own.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class EnterpriseDbDao : DaoBase<Enterprise, EnterpriseEntity>, IEnterpriseDao
    {
        public EnterpriseDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }
    }
}

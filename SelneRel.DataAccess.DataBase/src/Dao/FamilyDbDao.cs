/*
 * Gives Family records the inherited DaoBase create, save, delete and read operations, adding
 * nothing else.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class FamilyDbDao : DaoBase<Family, FamilyEntity>, IFamilyDao
    {
        public FamilyDbDao(DbConnection dbConnection) : base(dbConnection){ }
    }
}

/*
 * Gives Dossier records the inherited DaoBase create, save, delete and read operations, adding no
 * queries of its own.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using System.Data.Common;
using SelneRel.DataAccess.DataBase.DataBaseModel;

namespace SelneRel.DataAccess.DataBase.Dao
{
    public class DossierDbDao : DaoBase<Dossier, DossierEntity>, IDossierDao
    {
        public DossierDbDao(DbConnection dbConnection) : base(dbConnection)
        {
        }
    }
}

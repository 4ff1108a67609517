/*
 * Repository for Enterprise objects; all behaviour comes from RepositoryBase.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class EnterpriseRepository : RepositoryBase<Enterprise>
    {
        #region Constructors

        public EnterpriseRepository()
        {
        }
        #endregion
    }
}

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    /// <summary>
    /// Adds no queries of its own; UnitOfWork wraps it in EnterpriseDao.
    /// </summary>
    public interface IEnterpriseDao : IDao<Enterprise>
    {
    }
}

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    /// <summary>
    /// Adds no queries; only the generic IDao members apply to families.
    /// </summary>
    public interface IFamilyDao : IDao<Family>
    {
    }
}

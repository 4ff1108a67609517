using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    /// <summary>
    /// Adds no queries; callers use only the generic IDao operations on dossiers.
    /// </summary>
    public interface IDossierDao : IDao<Dossier>
    {
    }
}

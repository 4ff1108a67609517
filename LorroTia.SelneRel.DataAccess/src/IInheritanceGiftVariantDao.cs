/*
 * Adds to IDao a listing of InheritanceGiftVariant items that belong to one dossier id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IInheritanceGiftVariantDao : IDao<InheritanceGiftVariant>
    {
        IEnumerable<InheritanceGiftVariant> GetItemsByDossierId(int dossierId);
    }
}

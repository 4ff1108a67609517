/*
 * Adds to IDao a listing of LobCalculator items that belong to one dossier id.
 */
using System.Collections.Generic;

using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataAccess
{
    public interface ILobCalculatorDao : IDao<LobCalculator>
    {
        IEnumerable<LobCalculator> GetItemsByDossierId(int dossierId);
    }
}

/*
 * Generic contract that every DAO here extends: create, save and fetch T items singly or in
 * batches, with batch delete taking int ids rather than items.
 */
using System.Collections.Generic;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IDao<T>
    {
        T CreateItem();
        void SaveItem(T item);
        void SaveItems(ICollection<T> item);
        void DeleteItem(T item);
        void DeleteItems(ICollection<int> ids);
        T GetItem(int id);
        IEnumerable<T> GetItems();
        IEnumerable<T> GetItems(IEnumerable<int> ids);
    }
}

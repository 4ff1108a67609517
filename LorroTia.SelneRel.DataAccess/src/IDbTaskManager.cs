using System;

namespace LorroTia.SelneRel.DataAccess
{
    public interface IDbTaskManager
    {
        /// <summary>
        /// Database-wide tasks: a type identifier, backup to and restore from a byte array,
        /// clearing, and initialization.
        /// </summary>
        Guid GetDbTypeIdentifier();
        byte[] Backup();
        void Restore(byte[] backup);
        void Clear();
        void Initialize();
    }
}

using System;

namespace LorroTia.SelneRel.DataAccess
{
    /// <summary>
    /// A factory of stores that share one connection and, if asked for, one transaction; Commit
    /// keeps the work, disposing without it drops the work.
    /// </summary>
    public interface IUnitOfWork : IDaoFactory, IDisposable
    {
        void Commit();
    }
}

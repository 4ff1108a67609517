/*
 * Routes the repository's database calls to DossierFacade or FileFacade one at a time. Each method
 * holds dbAccessLock for the whole facade call. No read, save, restore, backup, clear or
 * initialize made through this class ever overlaps another. One lazily built instance is shared
 * across the process.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using LorroTia.SelneRel.BusinessLogic.DataAccess;
using LorroTia.SelneRel.BusinessLogic.Persistence;
using LorroTia.SelneRel.BusinessObjects;
using DataObject = LorroTia.SelneRel.BusinessLogic.Persistence.DataObject;
using Dossier = LorroTia.SelneRel.BusinessObjects.Dossier;
using DossierFacade = LorroTia.SelneRel.BusinessLogic.DataAccess.DossierFacade;
using FileFacade = LorroTia.SelneRel.BusinessLogic.DataAccess.FileFacade;

namespace LorroTia.SelneRel.DataManager
{
    /// <summary>
    /// This class encapsulates all actions between the repository and the database
    /// </summary>
    internal class RepositoryDbOperations
    {
        #region Singleton implementation

        /// <summary>
        /// ExecutionAndPublication makes concurrent first reads of Instance agree on one object, so
        /// all callers also share one lock.
        /// </summary>
        private static readonly Lazy<RepositoryDbOperations> LazyInstance =
            new Lazy<RepositoryDbOperations>(() => { return new RepositoryDbOperations(); },
                                             LazyThreadSafetyMode.ExecutionAndPublication);

        private RepositoryDbOperations()
        {
        }

        public static RepositoryDbOperations Instance
        {
            get { return LazyInstance.Value; }
        }

        #endregion

        #region Backwards compatibility code to BusinessLogic.DataAccess

        public IList<Dossier> GetDossiers()
        {
            // The list is returned after the lock is released, so later use of the list or its
            // dossiers is not covered by this lock.
            lock (dbAccessLock)
            {
                return DossierFacade.GetDossiers();
            }
        }

        public Dossier GetDossier(int dossierId)
        {
            lock (dbAccessLock)
            {
                return DossierFacade.GetDossier(dossierId);
            }
        }

        public void SaveDossier(Dossier dossier)
        {
            lock (dbAccessLock)
            {
                DossierFacade.SaveDossier(dossier);
            }
        }

        public ICollection<DataObject> RestoreDataBase(string openfileName)
        {
            lock (dbAccessLock)
            {
                return FileFacade.Restore(openfileName);
            }
        }

        public void BackupDataBase(string filename, ICollection<DataObject> additionalData)
        {
            lock (dbAccessLock)
            {
                FileFacade.Backup(filename, additionalData);
            }
        }

        public void ClearDataBase()
        {
            lock (dbAccessLock)
            {
                FileFacade.Clear();
            }
        }

        public void InitializeDataBase()
        {
            lock (dbAccessLock)
            {
                FileFacade.Initialize();
            }
        }
        #endregion

        #region Private fields

        /// <summary>
        /// Although declared last, this instance field initializer runs before the constructor
        /// body. Every method can therefore lock on it.
        /// </summary>
        private readonly object dbAccessLock = new object();

        #endregion
    }
}

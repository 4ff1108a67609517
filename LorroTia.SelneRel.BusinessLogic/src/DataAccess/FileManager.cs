/*
 * Backs up, restores, clears and initialises the database through the unit of work's database task
 * manager, packing the dump into a TaxxArchive file. Backup stores one data object holding the
 * dump bytes, the current version number and, as its key, the database type identifier. It then
 * appends any caller data. Restore loads the archive, restores the database from the entry whose
 * key matches the current database type, and returns all entries so callers can read back their
 * own data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LorroTia.EvriVia.Logging;
using LorroTia.SelneRel.BusinessLogic;
using LorroTia.SelneRel.BusinessLogic.DataAccess;
using LorroTia.SelneRel.BusinessLogic.Exceptions;
using LorroTia.SelneRel.BusinessLogic.Persistence;
using LorroTia.SelneRel.DataAccess;
using LorroTia.SelneRel.BusinessLogic.Properties;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using System.Linq;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
  /// <summary>
  /// Manager für Datapoolung
  /// </summary>
  internal class FileManager : ManagerBase
  {
    /// <summary>
    /// File name recorded on the dump entry inside the archive.
    /// </summary>
    private const string DATA_FILE_NAME = "sqLiteDump.dmp";

    internal FileManager(IUnitOfWork unitOfWork)
      : base(unitOfWork)
    {
    }


    #region public methods
    public void Initialize()
    {
      UnitOfWork.GetDbTaskManager().Initialize();
    }

    public void Backup(string fileName, ICollection<DataObject> additionalData)
    {
      Logger.DebugFormat("Backup to taxx file {0}", fileName);

      if (string.IsNullOrEmpty(fileName))
      {
        Logger.ErrorFormat(Resources.ExceptionTextArgumentNull, nameof(fileName));
        throw new ArgumentNullException(nameof(fileName));
      }

      var taxxArchive = new TaxxArchive();

      //create backups
      List<DataObject> data = this.BackupData();
      taxxArchive.Data.AddRange(data);

      //add additional data
      if (additionalData != null)
      {
        taxxArchive.Data.AddRange(additionalData);
      }

      //write saved file
      taxxArchive.Save(fileName);
    }

    public ICollection<DataObject> Restore(string fileName)
    {
      Logger.DebugFormat("Restore from taxx file {0}", fileName);

      if (string.IsNullOrEmpty(fileName))
      {
        Logger.ErrorFormat(Resources.ExceptionTextArgumentNull, nameof(fileName));
        throw new ArgumentNullException(nameof(fileName));
      }

      // A missing file raises FileManagerNotExistsException rather than an argument exception.
      if (!new FileInfo(fileName).Exists)
      {
        Logger.ErrorFormat(Resources.ExceptionTextArgumentNull, nameof(fileName));
        throw new FileManagerNotExistsException("File does not exists");
      }

      //read from file
      TaxxArchive taxxArchive = TaxxArchive.LoadArchive(fileName);

      // The database is restored before the entries are returned, so callers get their extra data
      // only after the restore succeeds.
      this.RestoreData(taxxArchive);

      return taxxArchive.Data;
    }

    public void Clear()
    {
      Logger.Debug("Reset the current database");

      IDbTaskManager dbTaskManager = UnitOfWork.GetDbTaskManager();
      dbTaskManager.Clear();
      // Initialize runs right after Clear; it is the same call that FileFacade.Initialize makes.
      dbTaskManager.Initialize();
    }
    #endregion



    #region private methods

    /// <summary>
    /// Backups all business and data relevant for development
    /// </summary>
    private List<DataObject> BackupData()
    {
      Logger.Debug("Start backuping datas");

      var result = new List<DataObject>();

      //backup database
      IDbTaskManager dbTaskManager = UnitOfWork.GetDbTaskManager();
      byte[] dbScript = dbTaskManager.Backup();
      // The type identifier becomes the entry key, and RestoreData matches on it to find the dump
      // again.
      Guid key = dbTaskManager.GetDbTypeIdentifier();
      // A current version item must exist, since its VersionNumber is read directly.
      BusinessObjects.Version version = UnitOfWork.GetVersionDao().GetCurrentItem();

      var dataObject = new Persistence.DataObject
      {
        FileName = DATA_FILE_NAME,
        Version = version.VersionNumber,
        Key = key.ToString(),
        Data = dbScript
      };
      result.Add(dataObject);

      Logger.Debug("Finished backuping datas");

      return result;
    }

    /// <summary>
    /// Restores all business and data relevant for development
    /// </summary>
    private void RestoreData(TaxxArchive taxxArchive)
    {
      Logger.Debug("Start restoring datas");

      IDbTaskManager dbTaskManager = UnitOfWork.GetDbTaskManager();
      // Single throws unless exactly one entry carries the current database type key. An archive
      // from another database type, or caller data reusing that key, therefore makes the restore
      // fail before any data is written.
      DataObject dataObject = taxxArchive.Data.Single(e => e.Key == dbTaskManager.GetDbTypeIdentifier().ToString());

      //restore database
      dbTaskManager.Restore(dataObject.Data);

      Logger.Debug("Finished restoring datas");
    }
    #endregion



    private static readonly ILogger Logger = LogManager.GetLogger(typeof(FileManager));
  }
}

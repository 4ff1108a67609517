/*
 * Static entry points for database initialisation, backup to an archive file, restore from it, and
 * reset. Each creates a FileManager on its own unit of work and commits after the call. Restore
 * hands back every data object read from the archive, including any extra entries that were passed
 * to Backup.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
  /// <summary>
  /// Zugriffsklasse f√ºr Datepool-Dateien
  /// </summary>
  public static class FileFacade
  {
    public static void Initialize()
    {
      // Unlike the family and income facades, these units of work are opened with both flags
      // false.
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(false, false))
      {
        var fileManager = new FileManager(unitOfWork);

        fileManager.Initialize();

        unitOfWork.Commit();
      }
    }

    public static void Backup(string fileName, ICollection<Persistence.DataObject> additionalData)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(false, false))
      {
        var fileManager = new FileManager(unitOfWork);

        fileManager.Backup(fileName, additionalData);

        unitOfWork.Commit();
      }
    }

    public static ICollection<Persistence.DataObject> Restore(string fileName)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(false, false))
      {
        var fileManager = new FileManager(unitOfWork);

        ICollection<Persistence.DataObject> additionalData = fileManager.Restore(fileName);

        unitOfWork.Commit();

        return additionalData;
      }
    }

    public static void Clear()
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(false, false))
      {
        var fileManager = new FileManager(unitOfWork);

        fileManager.Clear();

        unitOfWork.Commit();
      }
    }
  }
}

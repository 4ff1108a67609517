/*
 * Static entry points for reading, saving and deleting a family. Each runs one FamilyManager call
 * inside its own unit of work and commits it. If the manager call throws, Commit is not reached
 * and the unit of work is only disposed.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
  public static class FamilyFacade
  {
    public static Family GetFamily(int id)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
      {
        var familyManager = new FamilyManager(unitOfWork);

        // Null when no family has that id.
        Family result = familyManager.GetFamily(id);

        unitOfWork.Commit();
        return result;
      }
    }

    public static void DeleteFamily(Family family)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
      {
        var familyManager = new FamilyManager(unitOfWork);

        familyManager.DeleteFamily(family);

        unitOfWork.Commit();
      }
    }

    public static Family SaveFamily(Family family)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
      {
        var familyManager = new FamilyManager(unitOfWork);

        (Family Family,var childTuples) = familyManager.SaveFamily(family);

        unitOfWork.Commit();

        return Family;
      }
    }
  }
}

/*
 * Static entry points for the income variants of a dossier: loading them by dossier id, saving a
 * whole dossier's variants, and saving or deleting one variant. Each method opens its own unit of
 * work, runs a single IncomeVariantManager call and commits. If the call throws, Commit is not
 * reached.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess
{
  public static class IncomeVariantFacade
  {
    public static IList<IncomeVariant> GetIncomeVariantsByDossier(int dossierId)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
      {
        var incomeVariantManager = new IncomeVariantManager(unitOfWork);

        IList<IncomeVariant> result = incomeVariantManager.GetIncomeVariantsByDossier(dossierId);

        unitOfWork.Commit();
        return result;
      }
    }

    /// <summary>
    /// Works on the whole dossier in one unit of work, so all its variant changes are committed
    /// together.
    /// </summary>
    public static void SaveIncomeVariants(Dossier dossier)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
      {
        var incomeVariantManager = new IncomeVariantManager(unitOfWork);

        incomeVariantManager.SaveIncomeVariants(dossier);

        unitOfWork.Commit();
      }
    }

    public static IncomeVariant SaveIncomeVariant(IncomeVariant incomeVariant)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
      {
        var incomeVariantManager = new IncomeVariantManager(unitOfWork);

        IncomeVariant result = incomeVariantManager.SaveIncomeVariant(incomeVariant);

        unitOfWork.Commit();
        return result;
      }
    }

    /// <summary>
    /// Deleting goes through the same unit-of-work and commit pattern as saving.
    /// </summary>
    public static void DeleteIncomeVariant(IncomeVariant incomeVariant)
    {
      using (IUnitOfWork unitOfWork = UnitOfWorkFactory.GetUnitOfWork(true, true))
      {
        var incomeVariantManager = new IncomeVariantManager(unitOfWork);

        incomeVariantManager.DeleteIncomeVariant(incomeVariant);

        unitOfWork.Commit();
      }
    }
  }
}

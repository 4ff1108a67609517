/*
 * Exposes static entry points for reading and saving ProvidenceCapitalVariant data. Each call
 * opens its own unit of work from UnitOfWorkFactory, hands it to a new
 * ProvidencecapitalVariantManager, runs the matching manager method and commits before returning.
 * No state is shared between calls, and the using block disposes the provider whether or not the
 * call succeeded.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataAccess;
using LorroTia.SelneRel.Exceptions;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess;

public static class ProvidencecapitalVariantFacade
{
    public static IList<ProvidenceCapitalVariant> GetProvidencecapitalVariantsByDossier(int dossierId)
    {
        using (IUnitOfWork provider = UnitOfWorkFactory.GetUnitOfWork(true, true))
        {
            ProvidencecapitalVariantManager manager = new ProvidencecapitalVariantManager(provider);
            IList<ProvidenceCapitalVariant> result = manager.GetProvidencecapitalVariantsByDossier(dossierId);
            // Commit is reached only when the manager call returns normally; an exception skips
            // it, and the using block still disposes the provider.
            provider.Commit();

            return result;
        }
    }

    public static void SaveProvidencecapitalVariants(Dossier dossier)
    {
        using (IUnitOfWork provider = UnitOfWorkFactory.GetUnitOfWork(true, true))
        {
            ProvidencecapitalVariantManager manager = new ProvidencecapitalVariantManager(provider);
            // The whole dossier sync, including deleting variants no longer on the dossier, runs
            // inside this single unit of work and its one commit.
            manager.SaveProvidencecapitalVariants(dossier);
            provider.Commit();
        }
    }

    public static ProvidenceCapitalVariant SaveProvidencecapitalVariant(ProvidenceCapitalVariant variant)
    {
        using (IUnitOfWork provider = UnitOfWorkFactory.GetUnitOfWork(true, true))
        {
            ProvidencecapitalVariantManager manager = new ProvidencecapitalVariantManager(provider);
            ProvidenceCapitalVariant result = manager.SaveProvidencecapitalVariant(variant);
            provider.Commit();

            return result;
        }
    }

    public static void DeleteProvidencecapitalVariant(ProvidenceCapitalVariant variant)
    {
        using (IUnitOfWork provider = UnitOfWorkFactory.GetUnitOfWork(true, true))
        {
            ProvidencecapitalVariantManager manager = new ProvidencecapitalVariantManager(provider);
            manager.DeleteProvidencecapitalVariant(variant);
            provider.Commit();
        }
    }
}

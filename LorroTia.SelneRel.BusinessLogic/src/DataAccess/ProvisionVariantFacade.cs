/*
 * Offers static entry points for reading and saving ProvisionVariant objects. Each call opens its
 * own unit of work from UnitOfWorkFactory, runs the matching ProvisionVariantManager method on it
 * and commits before returning the result. An exception from the manager skips Commit, and the
 * using block still disposes the provider.
 */
using System.Collections.Generic;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.DataAccess;

namespace LorroTia.SelneRel.BusinessLogic.DataAccess;

public static class ProvisionVariantFacade
{
    public static IList<ProvisionVariant> GetProvisionVariantsByDossier(int dossierId)
    {
        using (IUnitOfWork provider = UnitOfWorkFactory.GetUnitOfWork(true, true))
        {
            ProvisionVariantManager manager = new ProvisionVariantManager(provider);
            IList<ProvisionVariant> result = manager.GetProvisionVariantsByDossier(dossierId);
            provider.Commit();

            return result;
        }
    }

    public static ProvisionVariant SaveProvisionVariant(ProvisionVariant variant)
    {
        using (IUnitOfWork provider = UnitOfWorkFactory.GetUnitOfWork(true, true))
        {
            ProvisionVariantManager manager = new ProvisionVariantManager(provider);
            ProvisionVariant result = manager.SaveProvisionVariant(variant);
            provider.Commit();

            return result;
        }
    }


}

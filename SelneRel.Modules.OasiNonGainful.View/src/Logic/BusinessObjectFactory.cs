using System;
using LorroTia.SelneRel.DataManager;
using BoOasiNonGainful = LorroTia.SelneRel.BusinessObjects.OasiNonGainful;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.View.Logic
{
    /// <summary>
    /// Creates new non-gainful variants.
    /// </summary>
    public static class BusinessObjectFactory
    {
        /// <summary>
        /// A new variant with a new id for the current year (limited to the years the calculator has data for);
        /// it is not added to the dossier.
        /// </summary>
        public static BoOasiNonGainful CreateVariant()
        {
            var variant = Repository.Instance.OasiNonGainfulCalculator.CreateOasiNonGainful();
            variant.Year = BusinessRules.GetValidCalculationYear(DateTime.Today.Year);
            return variant;
        }
    }
}

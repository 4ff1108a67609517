using System;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.DataManager;

namespace LorroTia.SelneRel.Modules.RealestateSale.View.TaxCalculator.Logic
{
    /// <summary>
    /// Provides methodes to do things with realestate domiciles
    /// </summary>
    internal static class DomicileHelper
    {
        /// <summary>
        /// Adds a default investment to domicile
        /// </summary>
        /// <param name="domicile">Domicile to add default investment to</param>
        public static void AddDefaultInvestment(this RealestateSaleDomicile domicile)
        {
            // The null check is explicit because an extension method can be called on a null
            // reference.
            if(domicile == null)
            {
                throw new ArgumentNullException("domicile");
            }

            // The investment is attached to the domicile's taxable value through the shared
            // repository, not to the domicile object itself.
            Repository.Instance.RealestateSaleVariants.AddRealestateInvestmentToTaxableValue(domicile.TaxableValue);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    /// <summary>
    /// Repository-class for managing the InheritanceGiftVariants of a dossier.
    /// </summary>
    public class InheritanceGiftVariantRepository : RepositoryBase<InheritanceGiftVariant>
    {
        /// <summary>
        /// Needs to stay internal. The only way to create a new Repository instance is <see cref="Repository.Instance">Repository.Instance</see>
        /// </summary>
        internal InheritanceGiftVariantRepository()
        { }

        /// <summary>
        /// Returns all InheritanceGiftVariants of the dossier
        /// </summary>
        /// <returns>A list of the InheritanceGiftVariants of the dossier</returns>
        public IList<InheritanceGiftVariant> GetInheritanceGiftVariants()
        {
            // Live collection of the dossier; this repository raises no change events for it.
            return Dossier.InheritanceGiftVariants;
        }

        /// <summary>
        /// Creates a new InheritanceGiftVariant instance.
        /// It is possible to add this InheritanceGiftVariant into the inheritance/gift module.
        /// Request <see cref="AddInheritanceGiftVariant"/>
        /// </summary>
        /// <returns>A new InheritanceGiftVariant instance.</returns>
        public InheritanceGiftVariant CreateInheritanceGiftVariant()
        {
            // A new variant always starts with one taxpayer that has one domicile.
            return new InheritanceGiftVariant
            {
                Id = IdGenerator.Instance.GetNewId(),
                TaxPayers =  { CreateInheritanceGiftTaxpayer() }
            };
        }

        /// <summary>
        /// Clones a given InheritanceGiftVariant to a new InheritanceGiftVariant instance.
        /// </summary>
        /// <param name="sourceVariant">The InheritanceGiftVariant to be cloned.</param>
        /// <returns>A new clone of the given InheritanceGiftVariant instance.</returns>
        /// <exception cref="System.ArgumentNullException">sourceVariant</exception>
        public InheritanceGiftVariant CloneInheritanceGiftVariant(InheritanceGiftVariant sourceVariant)
        {
            if (sourceVariant == null) throw new ArgumentNullException("sourceVariant");

            var target = sourceVariant.Clone();

            target.Id = IdGenerator.Instance.GetNewId();
            // Zero detaches the clone from the source dossier until it is added.
            target.DossierId = 0;

            foreach (var taxPayer in target.TaxPayers)
            {
                // TaxPayers must not contain null; ResetInheritanceGiftTaxpayerIds throws on it.
                ResetInheritanceGiftTaxpayerIds(taxPayer);
            }

            return target;
        }

        /// <summary>
        /// Adds the given InheritanceGiftVariant to the inheritance/gift module.
        /// </summary>
        /// <param name="variant">The InheritanceGiftVariant which should be added to the inheritance/gift module.</param>
        /// <exception cref="System.ArgumentNullException">variant</exception>
        /// <remarks>
        /// Can only add a new or a cloned InheritanceGiftVariant instance into the list.
        /// All child instances (if there are any) needs to be added/cloned too.
        /// </remarks>
        public void AddInheritanceGiftVariant(InheritanceGiftVariant variant)
        {
            if (variant == null) throw new ArgumentNullException("variant");
            // Unlike the other repositories, no RepositoryChanged event is raised here, so
            // listeners are not told about the new variant.
            Dossier.InheritanceGiftVariants.Add(variant);
        }

        /// <summary>
        /// Removes a given InheritanceGiftVariant from the inheritance/gift module.
        /// </summary>
        /// <param name="variant">The InheritanceGiftVariant which should be removed.</param>
        /// <exception cref="System.ArgumentNullException">variant</exception>
        public void RemoveInheritanceGiftVariant(InheritanceGiftVariant variant)
        {
            if (variant == null) throw new ArgumentNullException("variant");
            // No RepositoryChanged event is raised on removal either.
            Dossier.InheritanceGiftVariants.Remove(variant);
        }

        /// <summary>
        /// Creates a domicile
        /// </summary>
        /// <returns>A new domicile instance</returns>
        public InheritanceGiftDomicile CreateInheritanceGiftDomicile()
        {
            return new InheritanceGiftDomicile
            {
                Id = IdGenerator.Instance.GetNewId(),
                TaxableValue = new InheritanceGiftTaxableValue { Id = IdGenerator.Instance.GetNewId() }
            };
        }

        /// <summary>
        /// Creates a domicile clone
        /// </summary>
        /// <param name="sourceDomicile">the domicile to be cloned</param>
        /// <returns>The clone of the given domicile</returns>
        /// <exception cref="System.ArgumentNullException">sourceDomicile</exception>
        public InheritanceGiftDomicile CloneInheritanceGiftDomicile(InheritanceGiftDomicile sourceDomicile)
        {
            if (sourceDomicile == null) throw new ArgumentNullException("sourceDomicile");

            var domicile = sourceDomicile.Clone();

            ResetInheritanceGiftDomicilIds(domicile);

            return domicile;
        }

        /// <summary>
        /// Adds a domicile to the specified taxpayer
        /// </summary>
        /// <param name="target">The taxpayer to add the domicile to</param>
        /// <param name="domicile">The domicile to add</param>
        /// <exception cref="System.ArgumentNullException">target
        /// or
        /// domicile</exception>
        public void AddInheritanceGiftDomicileToTaxPayer(InheritanceGiftTaxPayer target, InheritanceGiftDomicile domicile)
        {
            if (target == null) throw new ArgumentNullException("target");
            if (domicile == null) throw new ArgumentNullException("domicile");

            target.Domiciles.Add(domicile);
            // The link is set from the payer's current id, which is negative while the payer is
            // not stored.
            domicile.InheritanceGiftTaxPayerId = target.Id;
        }

        /// <summary>
        /// Removes a domicile from the taxpayer
        /// </summary>
        /// <param name="target">The taxpayer to remove the domicile from</param>
        /// <param name="domicile">the domicile to remove</param>
        /// <exception cref="System.ArgumentNullException">target
        /// or
        /// domicile</exception>
        public void RemoveInheritanceGiftDomicileFromTaxPayer(InheritanceGiftTaxPayer target, InheritanceGiftDomicile domicile)
        {
            if (target == null) throw new ArgumentNullException("target");
            if (domicile == null) throw new ArgumentNullException("domicile");

            target.Domiciles.Remove(domicile);
        }

        /// <summary>
        /// Creates a taxpayer clone
        /// </summary>
        /// <param name="taxPayer">The taxpayer to clone</param>
        /// <returns>The taxpayer clone</returns>
        /// <exception cref="System.ArgumentNullException">taxPayer</exception>
        public InheritanceGiftTaxPayer CloneInheritanceGiftTaxPayer(InheritanceGiftTaxPayer taxPayer)
        {
            if (taxPayer == null) throw new ArgumentNullException("taxPayer");

            var clone = taxPayer.Clone();

            ResetInheritanceGiftTaxpayerIds(clone);
            return clone;
        }

        /// <summary>
        /// Creates a taxpayer
        /// </summary>
        /// <returns>The taxpayer</returns>
        public InheritanceGiftTaxPayer CreateInheritanceGiftTaxpayer()
        {
            var result = new InheritanceGiftTaxPayer()
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            var domicile = CreateInheritanceGiftDomicile();
            // NoPerson is the starting relationship until the user chooses a beneficiary.
            result.RelationshipType = BeneficiaryType.Unrelated;
            result.Domiciles.Add(domicile);

            return result;
        }

        /// <summary>
        /// Resets the ids of the taxpayer and its domiciles.
        /// </summary>
        /// <param name="taxPayer">The taxpayer</param>
        /// <exception cref="System.ArgumentNullException">taxPayer</exception>
        private void ResetInheritanceGiftTaxpayerIds(InheritanceGiftTaxPayer taxPayer)
        {
            if (taxPayer == null) throw new ArgumentNullException("taxPayer");

            taxPayer.Id = IdGenerator.Instance.GetNewId();
            // Zero detaches the payer from the source variant.
            taxPayer.InheritanceGiftVariantId = 0;

            foreach (var domicile in taxPayer.Domiciles)
            {
                ResetInheritanceGiftDomicilIds(domicile);
            }
        }

        private void ResetInheritanceGiftDomicilIds(InheritanceGiftDomicile domicile)
        {
            domicile.Id = IdGenerator.Instance.GetNewId();
            domicile.InheritanceGiftTaxPayerId = 0;

            // TaxableValue must not be null; it is renewed without a check, as
            // CreateInheritanceGiftDomicile always sets it.
            ResetRealestateTaxableValueIds(domicile.TaxableValue);
        }

        private void ResetRealestateTaxableValueIds(InheritanceGiftTaxableValue taxableValue)
        {
            taxableValue.Id = IdGenerator.Instance.GetNewId();
            taxableValue.InheritanceGiftDomicileId = 0;
        }
    }
}

/*
 * Manages the Providence capital variants of the current Dossier, each built as a tree of variant,
 * taxpayers, domiciles, domicile data, taxable value and payments. Create methods return detached
 * objects with fresh Ids from IdGenerator.Instance. The Add and Remove methods change the
 * dossier's variant list or a taxpayer's domicile list. Cloning deep-copies a variant or part of
 * one and then walks the copy through the private Reset methods. These give every node a new Id
 * and set its parent-id field to 0, while any family on a variant is reset through the
 * repository's FamilyHelper.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessLogic;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class ProvidenceCapitalVariantRepository : RepositoryBase<ProvidenceCapitalVariant>
	{
		#region Constructors

		internal ProvidenceCapitalVariantRepository()
		{
		}

		#endregion

        #region Providencecapital Variant

        public IList<ProvidenceCapitalVariant> GetProvidencecapitalVariants()
		{
            return Dossier.ProvidencecapitalVariants;
		}

        /// <summary>
        /// The shared taxpayer factory marks new taxpayers as Second, so the leading taxpayer is
        /// switched to Leading afterwards; swapping these steps would leave it marked Second. The
        /// family is optional and stays null when omitted.
        /// </summary>
        public ProvidenceCapitalVariant CreateProvidencecapitalVariant(Family family = null)
		{
			var newVariant = new ProvidenceCapitalVariant
								{
									Id = IdGenerator.Instance.GetNewId()
								};

            var newTaxPayer = CreateProvidencecapitalTaxPayer();
		    newTaxPayer.AssignedPersons = AssignedPersonsType.Leading;

            newVariant.TaxPayerLeading = newTaxPayer;

            newVariant.Family = family;

			return newVariant;
		}

        public ProvidenceCapitalVariant CloneProvidencecapitalVariant(ProvidenceCapitalVariant sourceVariant)
		{
		    if (sourceVariant == null)
		    {
		        throw new ArgumentNullException("sourceVariant");
		    }

		    //Clone Variant
		    var newVariant = sourceVariant.Clone();
		    newVariant.Id = IdGenerator.Instance.GetNewId();
		    newVariant.DossierId = 0;

		    ResetProvidencecapitalTaxPayerIds(newVariant.TaxPayerLeading);

		    if (newVariant.TaxPayerSecond != null)
		    {
		        ResetProvidencecapitalTaxPayerIds(newVariant.TaxPayerSecond);
		    }

		    // FamilyId is cleared to null rather than 0. The attached Family, if any, has its own
		    // Ids reset, so the copy carries no family id from the source.
		    newVariant.FamilyId = null;
		    if (newVariant.Family != null)
		    {
		        Repository.Instance.FamilyHelper.ResetFamilyIds(newVariant.Family);
		    }

            return newVariant;
		}

        public void AddProvidencecapitalVariant(ProvidenceCapitalVariant variant)
		{
		    if (variant == null)
		    {
		        throw new ArgumentNullException("variant");
		    }
            Dossier.ProvidencecapitalVariants.Add(variant);
		}

        public void RemoveProvidencecapitalVariant(ProvidenceCapitalVariant variant)
		{
		    if (variant == null)
		    {
		        throw new ArgumentNullException("variant");
		    }

            Dossier.ProvidencecapitalVariants.Remove(variant);
		}

		#endregion

		#region Providencecapital Domicile

        /// <summary>
        /// Builds a domicile whose DomicileData and TaxableValue are already present, each with its
        /// own Id. ResetProvidencecapitalDomicileIds relies on both being non-null.
        /// </summary>
        public ProvidenceCapitalDomicile CreateProvidencecapitalDomicile()
		{
			return new ProvidenceCapitalDomicile
			       	{
						Id = IdGenerator.Instance.GetNewId(),
						DomicileData = new DomicileData()
			       		{
							Id = IdGenerator.Instance.GetNewId()
            	       	},
						TaxableValue = new ProvidenceCapitalTaxableValue()
			       		{
							Id = IdGenerator.Instance.GetNewId()
            	       	},
			       	};
		}

        /// <summary>
        /// The copy, together with its payments, data and taxable value, gets new Ids and zeroed
        /// parent ids. It belongs to no taxpayer until AddProvidencecapitalDomicileToTaxPayer is
        /// called.
        /// </summary>
        public ProvidenceCapitalDomicile CloneProvidencecapitalDomicile(ProvidenceCapitalDomicile sourceDomicile)
		{
		    if (sourceDomicile == null)
		    {
		        throw new ArgumentNullException("sourceDomicile");
		    }

            var newDomicile = sourceDomicile.Clone();
            ResetProvidencecapitalDomicileIds(newDomicile);
            return newDomicile;
		}

        public void AddProvidencecapitalDomicileToTaxPayer(ProvidenceCapitalTaxPayer target, ProvidenceCapitalDomicile domicile)
	    {
	        if (target == null)
	        {
	            throw new ArgumentNullException("target");
	        }

            if (domicile == null)
	        {
	            throw new ArgumentNullException("domicile");
	        }

            target.Domiciles.Add(domicile);
	    }

        public void RemoveProvidencecapitalDomicileFromTaxPayer(ProvidenceCapitalTaxPayer target, ProvidenceCapitalDomicile domicile)
	    {
	        if (target == null)
	        {
	            throw new ArgumentNullException("target");
	        }

	        if (domicile == null)
	        {
	            throw new ArgumentNullException("domicile");
	        }

	        // The result of Remove is ignored, so a domicile that is not in the list leaves it
	        // unchanged without an error.
	        target.Domiciles.Remove(domicile);
	    }

		#endregion

		#region Providencecapital Payment

        /// <summary>
        /// Only the Id is set; the payment is not attached to any domicile here.
        /// </summary>
        public ProvidenceCapitalPayment CreateProvidencecapitalPayment()
		{
			return new ProvidenceCapitalPayment
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
		}

		#endregion

        #region Providencecapital TaxPayer

        public ProvidenceCapitalTaxPayer CloneProvidencecapitalTaxPayer(ProvidenceCapitalTaxPayer sourceTaxPayer)
		{
            if (sourceTaxPayer == null)
		    {
		        throw new ArgumentNullException("sourceTaxPayer");
		    }

            var newTaxPayer = sourceTaxPayer.Clone();
            ResetProvidencecapitalTaxPayerIds(newTaxPayer);
            return newTaxPayer;
		}

        public void SetSecondTaxpayerToVariant(ProvidenceCapitalVariant target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            // A variant may hold one second taxpayer, and a second call throws
            // InvalidOperationException. The new taxpayer keeps the Second marking and one fresh
            // domicile from CreateProvidencecapitalTaxPayer.
            if (target.TaxPayerSecond != null)
            {
                throw new InvalidOperationException();
            }

            target.TaxPayerSecond = CreateProvidencecapitalTaxPayer();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Re-identifies the taxpayer and, through ResetProvidencecapitalDomicileIds, each of its
        /// domiciles. A null domicile entry throws ArgumentNullException.
        /// </summary>
        private void ResetProvidencecapitalTaxPayerIds(ProvidenceCapitalTaxPayer taxPayer)
		{
            if (taxPayer == null)
            {
                throw new ArgumentNullException("taxPayer");
            }

            taxPayer.Id = IdGenerator.Instance.GetNewId();
		    taxPayer.ProvidencecapitalVariantId = 0;

            foreach (var domicile in taxPayer.Domiciles)
            {
                ResetProvidencecapitalDomicileIds(domicile);
            }
		}

        private void ResetProvidencecapitalDomicileIds(ProvidenceCapitalDomicile domicile)
		{
            if (domicile == null)
            {
                throw new ArgumentNullException("domicile");
            }

            domicile.Id = IdGenerator.Instance.GetNewId();
            domicile.ProvidencecapitalTaxPayerId = 0;

            // Payments in both the leading and second lists get fresh Ids and lose their old
            // domicile id.
            foreach (var payment in domicile.PaymentsLeading)
            {
                payment.ProvidencecapitalDomicileId = 0;
                payment.Id = IdGenerator.Instance.GetNewId();
            }

            foreach (var payment in domicile.PaymentsSecond)
            {
                payment.ProvidencecapitalDomicileId = 0;
                payment.Id = IdGenerator.Instance.GetNewId();
            }

            // DomicileData links back through DomicileId, while TaxableValue uses
            // ProvidencecapitalDomicileId. Both are dereferenced directly, so a domicile lacking
            // either throws NullReferenceException.
            domicile.DomicileData.DomicileId = 0;
            domicile.DomicileData.Id = IdGenerator.Instance.GetNewId();

		    domicile.TaxableValue.ProvidencecapitalDomicileId = 0;
		    domicile.TaxableValue.Id = IdGenerator.Instance.GetNewId();
        }

        /// <summary>
        /// Creates a taxpayer with one default domicile and marks it Second.
        /// CreateProvidencecapitalVariant overrides this to Leading for its first taxpayer.
        /// </summary>
        private ProvidenceCapitalTaxPayer CreateProvidencecapitalTaxPayer()
		{
            var newTaxPayer = new ProvidenceCapitalTaxPayer()
			{
				Id = IdGenerator.Instance.GetNewId()
			};

            var newDomicile = CreateProvidencecapitalDomicile();

			newTaxPayer.Domiciles.Add(newDomicile);

		    newTaxPayer.AssignedPersons = AssignedPersonsType.Second;

            return newTaxPayer;
		}
		#endregion
	}
}

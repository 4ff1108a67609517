using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
	/// <summary>
	/// Repository-class for managing the IncomeVariants of a dossier.
	/// </summary>
	public class IncomeVariantRepository : RepositoryBase<IncomeVariant>
	{
		/// <summary>
		/// Needs to stay internal. The only way to create a new Repository instance is <see cref="Repository.Instance">Repository.Instance</see>
		/// </summary>
		internal IncomeVariantRepository()
		{}

		/// <summary>
		/// Returns all IncomeVariants of the dossier
		/// </summary>
		/// <returns>A list of the IncomeVariants of the dossier</returns>
		public IList<IncomeVariant> GetIncomeVariants()
		{
			// Same live collection of the dossier; direct edits raise no RepositoryChanged event.
			return Dossier.IncomeVariants;
		}

		/// <summary>
		/// Creates a new IncomeVariant instance.
		/// It is possible to add this IncomeVariant into the income tax module.
		/// Request <see cref="AddIncomeVariant"/>
		/// </summary>
		/// <returns>A new IncomeVariant instance.</returns>
		public IncomeVariant CreateIncomeVariant()
		{
			var result = new IncomeVariant
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
			
			// The leading taxpayer comes with one main domicile from CreateTaxPayer.
			var taxPayer = CreateTaxPayer();
			taxPayer.AssignedPersons = AssignedPersonsType.Leading;
			result.TaxPayerLeading = taxPayer;

			// The year is taken from the local clock at creation time.
			result.Year = DateTime.Today.Year;

			return result;
		}

		/// <summary>
		/// Clones a given IncomeVariant to a new IncomeVariant instance.
		/// </summary>
		/// <param name="variant">The IncomeVariant to be cloned.</param>
		/// <returns>A new clone of the given IncomeVariant instance.</returns>
		/// <exception cref="System.ArgumentNullException">variant</exception>
		public IncomeVariant CloneIncomeVariant(IncomeVariant variant)
		{
			if (variant == null) throw new ArgumentNullException("variant");

			var newItem = variant.Clone();
			// Reset Ids
			newItem.Id = IdGenerator.Instance.GetNewId();
			// Zero marks the clone as belonging to no stored dossier until it is added.
			newItem.DossierId = 0;
			newItem.FamilyId = 0;
			// TaxPayerLeading is assumed to be set; ResetIncomeTaxPayerIds throws on null.
			ResetIncomeTaxPayerIds(newItem.TaxPayerLeading);
			if (newItem.TaxPayerSecond != null)
			{
				ResetIncomeTaxPayerIds(newItem.TaxPayerSecond);
				// The second payer keeps the new variant id, while the leading payer is left at
				// zero by ResetIncomeTaxPayerIds.
				newItem.TaxPayerSecond.IncomeVariantId = newItem.Id;
			}

			// Cleared first so that a variant without a family clone ends up with no family
			// reference at all.
			newItem.FamilyId = null;
			if (newItem.Family != null)
			{
                // Family ids must be renewed before the child care records are updated, because
                // the mapping of old to new child ids only exists after this call.
                var ids_of_children = Repository.Instance.FamilyHelper.ResetFamilyIds(newItem.Family);
				newItem.FamilyId = newItem.Family.Id;

				// Reset the child id referenced in "ThirdPartyChildCaress"
				UpdateChildrenIDsOfThirdPartyChildCare(newItem.TaxPayerLeading, ids_of_children);
				// Child care entries of both payers point at the same family children, so both
				// must be repointed.
				if (newItem.TaxPayerSecond != null)
					UpdateChildrenIDsOfThirdPartyChildCare(newItem.TaxPayerSecond, ids_of_children);
			}

			return newItem;
		}

		/// <summary>
		/// Adds the given InconeVariant to the income tax module
		/// </summary>
		/// <param name="variant">The IncomeVariant which should be added to the income tax module.</param>
		/// <exception cref="System.ArgumentNullException">variant</exception>
		/// <remarks>
		/// Can only add a new or a cloned InconeVariant instance into the list.
		/// All child instances (if there are any) needs to be added/cloned too.
		/// Can raise the <see cref="RepositoryBase{T}.RepositoryChanged">RepositoryChanged</see> event
		/// with <see cref="RepositoryChangedEventArgs{T}.RepositoryChangedType"/> set to <see cref="RepositoryChangedType.Added">Added</see>.
		/// </remarks>
		public void AddIncomeVariant(IncomeVariant variant)
		{
			if (variant == null) throw new ArgumentNullException("variant");
			// Not checked for duplicates; adding the same variant twice stores it twice and raises
			// Added twice.
			Dossier.IncomeVariants.Add(variant);

			RepositoryChangedEventArgs<IncomeVariant> oArgs = new RepositoryChangedEventArgs<IncomeVariant>(RepositoryChangedType.Added, variant);
			OnRepositoryChanged(oArgs);
		}

		/// <summary>
		/// Removes a given IncomeVariant
		/// </summary>
		/// <param name="variant">The IncomeVariant which should be removed.</param>
		/// <exception cref="System.ArgumentNullException">variant</exception>
		/// <remarks>
		/// Can raise the <see cref="RepositoryBase{T}.RepositoryChanged">RepositoryChanged</see> event
		/// with <see cref="RepositoryChangedEventArgs{T}.RepositoryChangedType"/> set to <see cref="RepositoryChangedType.Removed">Removed</see>
		/// </remarks>
		public void RemoveVariant(IncomeVariant variant)
		{
			if (variant == null) throw new ArgumentNullException("variant");
			Dossier.IncomeVariants.Remove(variant);

			RepositoryChangedEventArgs<IncomeVariant> oArgs = new RepositoryChangedEventArgs<IncomeVariant>(RepositoryChangedType.Removed, variant);
			// Raised even when the variant was not in the list.
			OnRepositoryChanged(oArgs);
		}

		/// <summary>
		/// Set a second tax payer to an income variant
		/// </summary>
		/// <param name="variant">The IncomeVariant to be manipulated.</param>
		/// <exception cref="System.ArgumentNullException">variant</exception>
		/// <exception cref="System.InvalidOperationException">The variants already has a second taxpayer</exception>
		/// <remarks>
		/// Any changes can only be commited by doing repository.UpdateIncomeVariant(variant) afterwards.
		/// </remarks>
		public void SetSecondTaxPayerToVariant(IncomeVariant variant)
		{
			if (variant == null) throw new ArgumentNullException("variant");
			// An existing second taxpayer is never replaced; the caller must remove it first.
			if (variant.TaxPayerSecond != null) throw new InvalidOperationException();
			// The new payer's AssignedPersons is None, unlike the leading payer created in
			// CreateIncomeVariant.
			variant.TaxPayerSecond = CreateTaxPayer();
		}

		/// <summary>
		/// Removes an existing second tax payer from an income variant
		/// </summary>
		/// <param name="variant">The IncomeVariant to be manipulated.</param>
		/// <exception cref="System.ArgumentNullException">variant</exception>
		/// <remarks>
		/// Any changes can only be commited by doing repository.UpdateIncomeVariant(variant) afterwards.
		/// </remarks>
		public void RemoveSecondTaxPayerFromVariant(IncomeVariant variant)
		{
			if (variant == null) throw new ArgumentNullException("variant");
			// Calling this when there is no second taxpayer does nothing.
			if (variant.TaxPayerSecond != null)
				variant.TaxPayerSecond = null;
		}

		/// <summary>
		/// Creates a new IncomeDomicile instance for an IncomeVariant.
		/// </summary>
		/// <returns>A new IncomeDomicile instance.</returns>
		public IncomeDomicile CreateIncomeDomicile()
		{
			return new IncomeDomicile
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
		}

		/// <summary>
		/// Creates a new IncomeDetail instance for an IncomeDomicile.
		/// </summary>
		/// <returns>A new IncomeDetail instance.</returns>
		public IncomeDetail CreateDomicileDetails()
		{
			return new IncomeDetail
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
		}

		/// <summary>
		/// Creates a domicile clone
		/// </summary>
		/// <param name="domicile">the domicile to be cloned</param>
		/// <returns>The clone of the given domicile</returns>
		/// <exception cref="System.ArgumentNullException">domicile</exception>
		public IncomeDomicile CloneIncomeDomicile(IncomeDomicile domicile)
		{
			if (domicile == null) throw new ArgumentNullException("domicile");
			var newDomicile = domicile.Clone();

			ResetIncomeDomicileIds(newDomicile);

			return newDomicile;
		}

		/// <summary>
		/// Adds a domicile to the specified taxpayer
		/// </summary>
		/// <param name="taxPayer">The taxpayer to add the domicile to</param>
		/// <param name="domicile">The domicile to add</param>
		/// <exception cref="System.ArgumentNullException">domicile
		/// or
		/// taxPayer</exception>
		public void AddDomicileToTaxPayer(IncomeTaxPayer taxPayer, IncomeDomicile domicile)
		{
			if (domicile == null) throw new ArgumentNullException("domicile");
			if (taxPayer == null) throw new ArgumentNullException("taxPayer");

			// Only the domicile created with a new taxpayer is the main one; every domicile added
			// here is a secondary one.
			domicile.IsMainTaxDomicile = false;
			taxPayer.Domiciles.Add(domicile);
		}

		/// <summary>
		/// Removes a domicile from the taxPayer
		/// </summary>
		/// <param name="taxPayer">The tax payer</param>
		/// <param name="domicile">The domicile</param>
		/// <exception cref="System.ArgumentNullException">domicile
		/// or
		/// taxPayer</exception>
		public void RemoveDomicileFromTaxPayer(IncomeTaxPayer taxPayer, IncomeDomicile domicile)
		{
			if (domicile == null) throw new ArgumentNullException("domicile");
			if (taxPayer == null) throw new ArgumentNullException("taxPayer");

			taxPayer.Domiciles.Remove(domicile);
		}

		/// <summary>
		/// Creates a new IncomeDetailAsset instance.
		/// </summary>
		/// <returns>A new IncomeDetailAsset instance.</returns>
		public IncomeDetailAsset CreateAsset()
		{
			return new IncomeDetailAsset
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
		}

		/// <summary>
		/// Creates a new IncomeDetailBusiness instance.
		/// </summary>
		/// <returns>A new IncomeDetailBusiness instance.</returns>
		public IncomeDetailBusiness CreateBusiness()
		{
			return new IncomeDetailBusiness()
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
		}

		/// <summary>
		/// Creates a new IncomeDetailCorrection instance.
		/// </summary>
		/// <returns>A new IncomeDetailCorrection instance.</returns>
		public IncomeDetailCorrection CreateCorrection()
		{
			return new IncomeDetailCorrection()
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
		}

		/// <summary>
		/// Creates a new IncomeDetailDebt instance.
		/// </summary>
		/// <returns>A new IncomeDetailDebt instance.</returns>
		public IncomeDetailDebt CreateDebt()
		{
			return new IncomeDetailDebt()
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
		}

		/// <summary>
		/// Creates a new IncomeDetailThirdPartyChildCare instance.
		/// </summary>
		/// <returns>A new IncomeDetailThirdPartyChildCare instance.</returns>
		public IncomeDetailThirdPartyChildCare CreateIncomeDetailThirdPartyChildCare()
		{
			return new IncomeDetailThirdPartyChildCare()
			{
				Id = IdGenerator.Instance.GetNewId()
			};
		}

		/// <summary>
		/// Creates a new IncomeDetailRealEstate instance.
		/// </summary>
		/// <returns>A new IncomeDetailRealEstate instance.</returns>
		public IncomeDetailRealEstate CreateRealEstate()
		{
			return new IncomeDetailRealEstate()
			{
				Id = IdGenerator.Instance.GetNewId()
			};
		}

		/// <summary>
		/// Creates the income tax payer clone.
		/// </summary>
		/// <param name="taxPayer">The tax payer.</param>
		/// <returns>The clone if income tax payer.</returns>
		/// <exception cref="System.ArgumentNullException">taxPayer</exception>
		public IncomeTaxPayer CloneIncomeTaxPayer(IncomeTaxPayer taxPayer)
		{
			if (taxPayer == null) throw new ArgumentNullException("taxPayer");
			var newTaxPayer = taxPayer.Clone();

			ResetIncomeTaxPayerIds(newTaxPayer);
			return newTaxPayer;
		}

		/// <summary>
		/// Resets the income tax payer ids.
		/// </summary>
		/// <param name="taxPayer">The tax payer.</param>
		/// <exception cref="System.ArgumentNullException">taxPayer</exception>
		private void ResetIncomeTaxPayerIds(IncomeTaxPayer taxPayer)
		{
			if (taxPayer == null) throw new ArgumentNullException("taxPayer");

			taxPayer.Id = IdGenerator.Instance.GetNewId();
			taxPayer.IncomeVariantId = 0;
			// Both repartition objects are assumed present; a null one throws
			// NullReferenceException.
			taxPayer.IncomeTaxPayerRepartitionAssets.Id = IdGenerator.Instance.GetNewId();
			taxPayer.IncomeTaxPayerRepartitionAssets.IncomeTaxPayerId = 0;
			taxPayer.IncomeTaxPayerRepartitionIncome.Id = IdGenerator.Instance.GetNewId();
			taxPayer.IncomeTaxPayerRepartitionIncome.IncomeTaxPayerId = 0;

			foreach (var domicile in taxPayer.Domiciles)
			{
				// Domiciles is enumerated without a null check, so the collection must always
				// exist.
				ResetIncomeDomicileIds(domicile);
			}
		}

		private void ResetIncomeDomicileIds(IncomeDomicile domicile)
		{
			if (domicile == null) throw new ArgumentNullException("domicile");

			domicile.Id = IdGenerator.Instance.GetNewId();
			// Zero clears the link to the source payer, which keeps its own id.
			domicile.IncomeTaxPayerId = 0;

			if (domicile.IncomeDetails != null)
			{
				// IncomeDetails is optional; a domicile without details only gets its own id
				// renewed.
				ResetDomicileDetailId(domicile.IncomeDetails);
			}
			if (domicile.TaxableValues != null)
			{
				domicile.TaxableValues.Id = IdGenerator.Instance.GetNewId();
				domicile.TaxableValues.IncomeDomicileId = 0;
			}

			if (domicile.DomicileData != null)
			{
				domicile.DomicileData.Id = IdGenerator.Instance.GetNewId();
				domicile.DomicileData.DomicileId = 0;
			}
		}

		private void ResetDomicileDetailId(IncomeDetail incomeDetail)
		{
			incomeDetail.Id = IdGenerator.Instance.GetNewId();
			incomeDetail.IncomeDomicileId = 0;

			// RepartitionIncome and RepartitionAssets are assumed present; only Pensions, Purchase
			// and Various are checked for null.
			incomeDetail.RepartitionIncome.Id = IdGenerator.Instance.GetNewId();
			incomeDetail.RepartitionIncome.IncomeDetailId = 0;
			incomeDetail.RepartitionAssets.Id = IdGenerator.Instance.GetNewId();
			incomeDetail.RepartitionAssets.IncomeDetailId = 0;

			if (incomeDetail.Pensions != null)
			{
				incomeDetail.Pensions.Id = IdGenerator.Instance.GetNewId();
				incomeDetail.Pensions.IncomeDetailId = 0;
			}
			if (incomeDetail.Purchase != null)
			{
				incomeDetail.Purchase.Id = IdGenerator.Instance.GetNewId();
				incomeDetail.Purchase.IncomeDetailId = 0;
			}
			if (incomeDetail.Various != null)
			{
				incomeDetail.Various.Id = IdGenerator.Instance.GetNewId();
				incomeDetail.Various.IncomeDetailId = 0;
			}
			// Every list below must be non-null; an empty list simply leaves nothing to renew.
			foreach (var asset in incomeDetail.Assets)
			{
				asset.Id = IdGenerator.Instance.GetNewId();
				asset.IncomeDetailId = 0;
			}
			foreach (var incomeDetailBusiness in incomeDetail.Business)
			{
				incomeDetailBusiness.Id = IdGenerator.Instance.GetNewId();
				incomeDetailBusiness.IncomeDetailId = 0;
			}
			foreach (var incomeDetailCorrection in incomeDetail.Corrections)
			{
				incomeDetailCorrection.Id = IdGenerator.Instance.GetNewId();
				incomeDetailCorrection.IncomeDetailId = 0;
			}
			foreach (var incomeDetailDebt in incomeDetail.Debts)
			{
				incomeDetailDebt.Id = IdGenerator.Instance.GetNewId();
				incomeDetailDebt.IncomeDetailId = 0;
			}
			foreach (var incomeDetailAssetScne in incomeDetail.RealEstates)
			{
				incomeDetailAssetScne.Id = IdGenerator.Instance.GetNewId();
				incomeDetailAssetScne.IncomeDetailId = 0;
			}
			foreach (var incomeDetailThirdPartyChildCare in incomeDetail.ThirdPartyChildCares)
			{
				incomeDetailThirdPartyChildCare.Id = IdGenerator.Instance.GetNewId();
				// ChildId is kept here; CloneIncomeVariant repoints it after the family ids are
				// renewed.
				incomeDetailThirdPartyChildCare.IncomeDetailId = 0;
			}
		}

        

        /// <summary>
        /// Creates a new Tax payer with a domicile.
        /// </summary>
        /// <returns>A new IncomeTaxPayer instance.</returns>
        private IncomeTaxPayer CreateTaxPayer()
		{
			var result = new IncomeTaxPayer
			{
				Id = IdGenerator.Instance.GetNewId(),
			};
			var domicile = CreateIncomeDomicile();
			// The first domicile of a new taxpayer is always the main tax domicile.
			domicile.IsMainTaxDomicile = true;
			result.Domiciles.Add(domicile);

			result.AssignedPersons = AssignedPersonsType.Second;

			return result;
		}

        /// <summary>
        /// IMPORTANT!!!! We have to look here, if fields are getting added to the Tax calc....
        /// when the id's are changed, we have to work with the current taxpayer to ensure the income tax calc 
        /// recognizes them....
        /// </summary>
        /// <param name="taxPayer">The tax payer.</param>
        /// <param name="childrenIds">all necessary Ids of children</param>
        private void UpdateChildrenIDsOfThirdPartyChildCare(IncomeTaxPayer taxPayer, IEnumerable<(int id_old, int id_new)> childrenIds)
        {
            foreach (var domicile in taxPayer.Domiciles)
            {
                if (domicile.IncomeDetails != null)
                {
                    foreach (var childCare in domicile.IncomeDetails.ThirdPartyChildCares)
                    {
                        // SingleOrDefault throws if two pairs share the same old id, and returns
                        // (0, 0) when the child is not in the family.
                        var id = childrenIds.SingleOrDefault((c => c.id_old == childCare.ChildId));
                        // A child care entry whose child is not in the cloned family keeps its old
                        // ChildId.
                        if (id != (0, 0))
                        childCare.ChildId = id.id_new;
                    }
                }
            }
        }
    }
}

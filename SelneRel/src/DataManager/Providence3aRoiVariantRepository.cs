/*
 * Manages the Providence 3a ROI variants held by the current Dossier. It builds new variants with
 * default children, deep-copies existing ones with fresh Ids, and adds or removes variants,
 * contracts and second persons. New and cloned objects are returned detached, so callers attach
 * them with the Add methods. Every Id assigned here comes from IdGenerator.Instance, and cloning
 * sets each parent-id field in the copied tree to 0. SetDossier also links each ROI variant to the
 * income variant and taxpayer whose Id matches its IncomeTaxPayerId.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
	public class Providence3aRoiVariantRepository : RepositoryBase<Providence3ARoiVariant>
	{
		#region Constructors

		internal Providence3aRoiVariantRepository()
		{
		}

		#endregion

		/// <summary>
		/// Calls the base first, then compares every ROI variant with every income variant,
		/// checking the leading taxpayer before the optional second one. A later match overwrites
		/// an earlier one, so the last match wins. For example, with IncomeTaxPayerId 7, a leading
		/// taxpayer 7 in income variant A and a second taxpayer 7 in B, the variant ends up linked
		/// to B and B's second taxpayer. When nothing matches, IncomeVariant and IncomeTaxPayer
		/// keep whatever they already held.
		/// </summary>
		internal override void SetDossier(Dossier dossierToSet)
		{
			base.SetDossier(dossierToSet);

			var variants = Dossier.Providence3aRoiVariants;
			var incomeVariants = Dossier.IncomeVariants;
			foreach (var roiVariant in variants)
			{
				foreach (var incomeVariant in incomeVariants)
				{
					if (incomeVariant.TaxPayerLeading.Id == roiVariant.IncomeTaxPayerId)
					{
						roiVariant.IncomeVariant = incomeVariant;
						roiVariant.IncomeTaxPayer = incomeVariant.TaxPayerLeading;
					}

					// Income variants may lack a second taxpayer, so it is compared only when
					// present.
					if (incomeVariant.TaxPayerSecond != null)
					{
						if (incomeVariant.TaxPayerSecond.Id == roiVariant.IncomeTaxPayerId)
						{
							roiVariant.IncomeVariant = incomeVariant;
							roiVariant.IncomeTaxPayer = incomeVariant.TaxPayerSecond;
						}
					}
				}
			}
		}

		#region Providence3aRoiVariant

		public IList<Providence3ARoiVariant> GetProvidence3ARoiVariants()
		{
			return Dossier.Providence3aRoiVariants;
		}

		/// <summary>
		/// Returns a detached variant whose leading person already holds one empty contract.
		/// PersonSecond stays unset until SetSecondPersonToVariant is called.
		/// </summary>
		public Providence3ARoiVariant CreateProvidence3ARoiVariant()
		{
			var newVariant = new Providence3ARoiVariant
			                 {
				                 Id = IdGenerator.Instance.GetNewId()
			                 };

			var newPerson = CreateProvidence3ARoiPerson();

			newVariant.PersonLeading = newPerson;

			return newVariant;
		}

		public Providence3ARoiVariant CloneProvidence3ARoiVariant(Providence3ARoiVariant sourceVariant)
		{
			if (sourceVariant == null)
			{
				throw new ArgumentNullException("sourceVariant");
			}

			//Clone Variant
			var newVariant = sourceVariant.Clone();
			// The copy gets its own Id and DossierId 0. Its persons, and through them their
			// contracts and payments, are re-identified the same way. The result is not added to
			// the dossier.
			newVariant.Id = IdGenerator.Instance.GetNewId();
			newVariant.DossierId = 0;

			ResetProvidence3ARoiPersonIds(newVariant.PersonLeading);

			if (newVariant.PersonSecond != null)
			{
				ResetProvidence3ARoiPersonIds(newVariant.PersonSecond);
			}

			return newVariant;
		}

		public void AddProvidence3ARoiVariant(Providence3ARoiVariant variant)
		{
			if (variant == null)
			{
				throw new ArgumentNullException("variant");
			}
			Dossier.Providence3aRoiVariants.Add(variant);
		}

		public void RemoveProvidence3ARoiVariant(Providence3ARoiVariant variant)
		{
			if (variant == null)
			{
				throw new ArgumentNullException("variant");
			}

			Dossier.Providence3aRoiVariants.Remove(variant);
		}

		public Providence3ARoiContract CreateProvidence3ARoiContract()
		{
			return new Providence3ARoiContract
			{
				Id = IdGenerator.Instance.GetNewId()
			};
		}

		public Providence3ARoiCapitalPayment CreateProvidence3ARoiCapitalPayment()
		{
			return new Providence3ARoiCapitalPayment()
			{
				Id = IdGenerator.Instance.GetNewId()
			};
		}

		/// <summary>
		/// Copies the contract and gives it a new Id with Providence3ARoiPersonId 0. The copy
		/// belongs to no person until AddProvidence3ARoiContractToPerson is called.
		/// </summary>
		public Providence3ARoiContract CloneProvidence3ARoicapitalContract(Providence3ARoiContract sourceDomicile)
		{
			if (sourceDomicile == null)
			{
				throw new ArgumentNullException("sourceDomicile");
			}

			var newDomicile = sourceDomicile.Clone();
			ResetProvidence3ARoiContractIds(newDomicile);
			return newDomicile;
		}

		public void AddProvidence3ARoiContractToPerson(Providence3ARoiPerson target, Providence3ARoiContract contract)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			if (contract == null)
			{
				throw new ArgumentNullException("contract");
			}

			target.Providence3AContracts.Add(contract);
		}

		public void RemoveProvidence3ARoiCapitalContractFromPerson(Providence3ARoiPerson target, Providence3ARoiContract contract)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			if (contract == null)
			{
				throw new ArgumentNullException("contract");
			}

			target.Providence3AContracts.Remove(contract);
		}

		public Providence3ARoiPerson CloneProvidence3ARoiPerson(Providence3ARoiPerson sourcePerson)
		{
			if (sourcePerson == null)
			{
				throw new ArgumentNullException("sourcePerson");
			}

			var newperson = sourcePerson.Clone();
			ResetProvidence3ARoiPersonIds(newperson);
			return newperson;
		}

		public void SetSecondPersonToVariant(Providence3ARoiVariant target)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			// Only one second person is allowed. Calling this on a variant that already has one
			// throws InvalidOperationException instead of replacing it.
			if (target.PersonSecond != null)
			{
				throw new InvalidOperationException();
			}

			target.PersonSecond = CreateProvidence3ARoiPerson();
		}

		/// <summary>
		/// Gives the person and every contract and capital payment under it a fresh Id and sets
		/// their parent-id fields to 0. A null entry in either collection throws
		/// ArgumentNullException.
		/// </summary>
		private void ResetProvidence3ARoiPersonIds(Providence3ARoiPerson roiPerson)
		{
			if (roiPerson == null)
			{
				throw new ArgumentNullException("roiPerson");
			}

			roiPerson.Id = IdGenerator.Instance.GetNewId();
			roiPerson.Providence3ARoiVariantId = 0;

			foreach (var contract in roiPerson.Providence3AContracts)
			{
				ResetProvidence3ARoiContractIds(contract);
			}

			foreach (var payment in roiPerson.ProvidenceCapitalPayments)
			{
				if (payment == null)
				{
					throw new ArgumentNullException("roiPerson");
				}

				payment.Id = IdGenerator.Instance.GetNewId();
				payment.Providence3ARoiPersonId = 0;
			}
		}

		private void ResetProvidence3ARoiContractIds(Providence3ARoiContract contract)
		{
			if (contract == null)
			{
				throw new ArgumentNullException("contract");
			}

			contract.Id = IdGenerator.Instance.GetNewId();
			contract.Providence3ARoiPersonId = 0;
		}

		private Providence3ARoiPerson CreateProvidence3ARoiPerson()
		{
			var newPerson = new Providence3ARoiPerson()
				                {
					                Id = IdGenerator.Instance.GetNewId()
				                };

			var newcapitalContract = CreateProvidence3ARoiContract();

			newPerson.Providence3AContracts.Add(newcapitalContract);

			return newPerson;
		}
		#endregion
	}
}

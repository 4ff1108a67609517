/*
 * Builds, copies and attaches the profit and capital tax variants held in the dossier's
 * ProfitCapitalVariants list, along with their tax payers, domiciles, details and losses carried
 * forward. Each create method gives every object it builds a fresh id from IdGenerator.
 * CreateProfitCapitalVariant chains through CreateTaxPayer and CreateProfitCapitalDomicile, so a
 * new variant starts with one tax payer whose one domicile is marked main. The clone methods call
 * Clone on the source and then walk the result with the Reset helpers, which give each nested
 * object a new id and set its parent key to 0.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class LegalBodyVariantRepository : RepositoryBase<ProfitCapitalVariant>
    {
        /// <summary>
        /// The constructor is internal, so instances can only be made from inside this assembly.
        /// </summary>
        internal LegalBodyVariantRepository()
        {
        }

        /// <summary>
        /// Returns Dossier.ProfitCapitalVariants as it stands. AddProfitCapitalVariant and
        /// RemoveProfitCapitalVariant act on the same property.
        /// </summary>
        public IList<ProfitCapitalVariant> GetProfitCapitalVariants()
        {
            return Dossier.ProfitCapitalVariants;
        }
        /// <summary>
        /// The new variant is not put into the dossier. Callers pass it to AddProfitCapitalVariant
        /// to keep it.
        /// </summary>
        public ProfitCapitalVariant CreateProfitCapitalVariant()
        {
            ProfitCapitalVariant newVariant = new ProfitCapitalVariant
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            
            // Every new variant starts with exactly one tax payer, and that payer already holds
            // one main domicile from CreateTaxPayer.
            ProfitCapitalTaxPayer taxPayer = CreateTaxPayer();
            newVariant.TaxPayers.Add(taxPayer);
            
            // Year defaults to the current year of the local system clock, taken at the moment of
            // creation.
            newVariant.Year = DateTime.Today.Year;
            return newVariant;
        }
        /// <summary>
        /// Returns a copy meant to sit next to the source as a separate variant. The copy gets a
        /// new id, its dossier link is cleared, and its tax payers and enterprise are re-keyed so
        /// it does not share their ids.
        /// </summary>
        public ProfitCapitalVariant CloneProfitCapitalVariant(ProfitCapitalVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }
            // The id resets below are applied to the objects reached through the clone's
            // properties.
            ProfitCapitalVariant profitCapitalVariant = variant.Clone();
            profitCapitalVariant.Id = IdGenerator.Instance.GetNewId();
            // Setting DossierId to 0 clears the copy's link to the source's dossier.
            profitCapitalVariant.DossierId = 0;
            profitCapitalVariant.EnterpriseId = 0;
            // Each tax payer is re-keyed. Through ResetProfitCapitalTaxPayerIds, so is each of its
            // domiciles with their details, taxable values, domicile data and financing.
            foreach (ProfitCapitalTaxPayer taxPayer in profitCapitalVariant.TaxPayers)
            {
                ResetProfitCapitalTaxPayerIds(taxPayer);
            }
            profitCapitalVariant.EnterpriseId = null;
            // Enterprise is optional. Only the enterprise's own Id is renewed; ResetEnterpriseIds
            // leaves the objects inside it untouched.
            if (profitCapitalVariant.Enterprise is not null)
            {
                ResetEnterpriseIds(profitCapitalVariant.Enterprise);
            }
            return profitCapitalVariant;
        }

        internal void ResetEnterpriseIds(Enterprise enterprise)
        {
            enterprise.Id = IdGenerator.Instance.GetNewId();
        }
        /// <summary>
        /// Null is rejected before the dossier list is touched.
        /// </summary>
        public void AddProfitCapitalVariant(ProfitCapitalVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }
            Dossier.ProfitCapitalVariants.Add(variant);
        }
        /// <summary>
        /// The bool result of Remove is discarded, so removing a variant that is not in the list
        /// has no visible effect here.
        /// </summary>
        public void RemoveProfitCapitalVariant(ProfitCapitalVariant profitCapitalVariant)
        {
            if (profitCapitalVariant == null)
            {
                throw new ArgumentNullException("profitCapitalVariant");
            }
            Dossier.ProfitCapitalVariants.Remove(profitCapitalVariant);
        }

        public void AddTaxPayerToProfitCapitalVariant(ProfitCapitalVariant profitCapitalVariant)
        {
            if (profitCapitalVariant == null)
            {
                throw new ArgumentNullException("profitCapitalVariant");
            }
            // A variant whose TaxPayers collection is null is refused with
            // InvalidOperationException rather than given a new collection.
            if (profitCapitalVariant.TaxPayers is null)
            {
                throw new InvalidOperationException();
            }
            // The added payer comes from CreateTaxPayer, so it already carries its own main
            // domicile.
            profitCapitalVariant.TaxPayers.Add(CreateTaxPayer());
        }

        /// <summary>
        /// Every domicile is created with a ProfitCapitalTaxReformOasiFinancing already attached,
        /// and both get fresh ids. IsMainTaxDomicile is left for the caller to set; CreateTaxPayer
        /// sets it to true.
        /// </summary>
        public ProfitCapitalDomicile CreateProfitCapitalDomicile()
        {
            ProfitCapitalTaxReformOasiFinancing financing = CreateProfitCapitalTaxReformOasiFinancing();
            return new ProfitCapitalDomicile
            {
                Id = IdGenerator.Instance.GetNewId(),
                ProfitCapitalTaxReformOasiFinancing = financing
            };
        }

        ProfitCapitalTaxReformOasiFinancing CreateProfitCapitalTaxReformOasiFinancing()
        {
            return new ProfitCapitalTaxReformOasiFinancing
            {
                Id = IdGenerator.Instance.GetNewId()
            };
        }

        /// <summary>
        /// Returns a details object that has only a new id. It is not attached to any domicile.
        /// </summary>
        public ProfitCapitalDetail CreateProfitCapitalDetails()
        {
            return new ProfitCapitalDetail
            {
                Id = IdGenerator.Instance.GetNewId()
            };
        }

        /// <summary>
        /// The copy goes through ResetProfitCapitalDomicileIds, so it and its present sub-objects
        /// get new ids and parent keys of 0.
        /// </summary>
        public ProfitCapitalDomicile CloneProfitCapitalDomicile(ProfitCapitalDomicile profitCapitalDomicile)
        {
            if (profitCapitalDomicile == null)
            {
                throw new ArgumentNullException("profitCapitalDomicile");
            }
            ProfitCapitalDomicile clonedPcd = profitCapitalDomicile.Clone();
            ResetProfitCapitalDomicileIds(clonedPcd);
            return clonedPcd;
        }

        public void AddDomicileToTaxPayer(ProfitCapitalTaxPayer profitCapitalTaxPayer, ProfitCapitalDomicile profitCapitalDomicile)
        {
            if (profitCapitalDomicile == null)
            {
                throw new ArgumentNullException("profitCapitalDomicile");
            }
            if (profitCapitalTaxPayer == null)
            {
                throw new ArgumentNullException("profitCapitalTaxPayer");
            }
            // A domicile added this way is always marked non-main, even when it is a clone of a
            // main domicile. This keeps the main domicile created by CreateTaxPayer as the payer's
            // only main one.
            profitCapitalDomicile.IsMainTaxDomicile = false;
            profitCapitalTaxPayer.Domiciles.Add(profitCapitalDomicile);
        }

        public void RemoveDomicileFromTaxPayer(ProfitCapitalTaxPayer profitCapitalTaxPayer, ProfitCapitalDomicile profitCapitalDomicile)
        {
            if (profitCapitalDomicile == null)
            {
                throw new ArgumentNullException("profitCapitalDomicile");
            }
            if (profitCapitalTaxPayer == null)
            {
                throw new ArgumentNullException("profitCapitalTaxPayer");
            }
            profitCapitalTaxPayer.Domiciles.Remove(profitCapitalDomicile);
        }

        /// <summary>
        /// Returns a loss carried forward that has only a new id. It is not added to any details
        /// list.
        /// </summary>
        public LossCarriedForward CreateLossCarriedForward()
        {
            return new LossCarriedForward
            {
                Id = IdGenerator.Instance.GetNewId()
            };
        }

        public ProfitCapitalTaxPayer CloneProfitCapitalTaxPayer(ProfitCapitalTaxPayer profitCapitalTaxPayer)
        {
            if (profitCapitalTaxPayer == null)
            {
                throw new ArgumentNullException("profitCapitalTaxPayer");
            }

            // The reset gives the copy a new id and sets its ProfitCapitalVariantId to 0, so the
            // copy no longer points at the source's variant.
            ProfitCapitalTaxPayer payer = profitCapitalTaxPayer.Clone();
            ResetProfitCapitalTaxPayerIds(payer);
            return payer;
        }

        /// <summary>
        ///     This method resets the ids of an existing tax payer and all the (sub) objects inside the tax payer.
        ///     Used to clone a profit/ capital calculation.
        /// </summary>
        /// <param name="profitCapitalTaxPayer">PCTP for which we want to update the Ids</param>
        static void ResetProfitCapitalTaxPayerIds(ProfitCapitalTaxPayer profitCapitalTaxPayer)
        {
            if (profitCapitalTaxPayer == null)
            {
                throw new ArgumentNullException("profitCapitalTaxPayer");
            }
            // ProfitCapitalVariantId is set to 0 so the payer no longer points at its old variant.
            // Every domicile is then re-keyed in turn.
            profitCapitalTaxPayer.Id = IdGenerator.Instance.GetNewId();
            profitCapitalTaxPayer.ProfitCapitalVariantId = 0;
            foreach (ProfitCapitalDomicile domicile in profitCapitalTaxPayer.Domiciles)
            {
                ResetProfitCapitalDomicileIds(domicile);
            }
        }

        /// <summary>
        /// Each optional child is checked for null before it is re-keyed. Every child that exists
        /// gets a new Id, and its key back to the domicile is set to 0.
        /// </summary>
        static void ResetProfitCapitalDomicileIds(ProfitCapitalDomicile domicile)
        {
            if (domicile == null)
            {
                throw new ArgumentNullException("domicile");
            }
            domicile.Id = IdGenerator.Instance.GetNewId();
            domicile.ProfitCapitalTaxPayerId = 0;
            // Details need their own helper because they also hold a list of losses carried
            // forward that must be re-keyed.
            if (domicile.ProfitCapitalDetails is not null)
            {
                ResetDomicileDetailId(domicile.ProfitCapitalDetails);
            }
            if (domicile.ProfitCapitalTaxableValues is not null)
            {
                domicile.ProfitCapitalTaxableValues.Id = IdGenerator.Instance.GetNewId();
                domicile.ProfitCapitalTaxableValues.ProfitCapitalDomicileId = 0;
            }

            if (domicile.DomicileData is not null)
            {
                domicile.DomicileData.Id = IdGenerator.Instance.GetNewId();
                domicile.DomicileData.DomicileId = 0;
            }
            if (domicile.ProfitCapitalTaxReformOasiFinancing is not null)
            {
                domicile.ProfitCapitalTaxReformOasiFinancing.Id = IdGenerator.Instance.GetNewId();
                domicile.ProfitCapitalTaxReformOasiFinancing.ProfitCapitalDomicileId = 0;
            }
        }

        /// <summary>
        /// There is no null check here. In this file it is called only for non-null details, and
        /// LossesCarriedForward is iterated as it is.
        /// </summary>
        static void ResetDomicileDetailId(ProfitCapitalDetail profitCapitalDetail)
        {
            profitCapitalDetail.Id = IdGenerator.Instance.GetNewId();
            profitCapitalDetail.ProfitCapitalDomicileId = 0;
            foreach (LossCarriedForward lossCarriedForward in profitCapitalDetail.LossesCarriedForward)
            {
                lossCarriedForward.Id = IdGenerator.Instance.GetNewId();
                lossCarriedForward.ProfitCapitalDetailsId = 0;
            }
        }

        /// <summary>
        /// Every new payer gets one domicile with IsMainTaxDomicile set to true, so a freshly
        /// created payer always has a main domicile.
        /// </summary>
        ProfitCapitalTaxPayer CreateTaxPayer()
        {
            var taxPayer = new ProfitCapitalTaxPayer
            {
                Id = IdGenerator.Instance.GetNewId()
            };
            ProfitCapitalDomicile domicile = CreateProfitCapitalDomicile();
            domicile.IsMainTaxDomicile = true;
            taxPayer.Domiciles.Add(domicile);
            return taxPayer;
        }
    }
}

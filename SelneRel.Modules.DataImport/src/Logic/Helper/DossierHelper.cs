/*
 * Merges the leading tax payer's income domiciles that share a municipality and moves businesses,
 * real estates and corrections between domiciles. MergeDomicilesWithSameMunicipality groups
 * domiciles by municipality, picks one reference domicile per group and drains the other members
 * into it through MoveDomicile, which calls the three Move methods item by item. Each Move method
 * removes the item from the source list and inserts it at the front of the target list. If any
 * domicile was drained, RemoveEmptyDomiciles then deletes every non-main domicile that has no real
 * estates, businesses or corrections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.Modules.DataImport.DataModel;
using LorroTia.SelneRel.Modules.DataImport.Properties;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;

namespace LorroTia.SelneRel.Modules.DataImport.Logic.Helper
{
    internal static class DossierHelper
    {
        /// <summary>
        /// The target's IncomeDetails is created on demand so the insert cannot hit null, but the
        /// source's IncomeDetails must already exist. An item not found in the source list raises
        /// InvalidOperationException and nothing is added to the target.
        /// </summary>
        public static void MoveBusiness(IncomeDetailBusiness businessToMove, IncomeDomicile sourceDomicile,
            IncomeDomicile targetDomicile)
        {
            if (businessToMove == null)
                throw new ArgumentNullException("businessToMove");
            if (sourceDomicile == null)
                throw new ArgumentNullException("sourceDomicile");
            if (targetDomicile == null)
                throw new ArgumentNullException("targetDomicile");
            if (targetDomicile.IncomeDetails == null)
                targetDomicile.IncomeDetails = new IncomeDetail();
            // Remove matches by reference because IncomeDetailBusiness does not override Equals,
            // so only the exact instance is moved. Inserting at index 0 reverses order across
            // repeated moves: moving [A, B] one by one leaves the target as [B, A, ...].
            if (sourceDomicile.IncomeDetails.Business.Remove(businessToMove))
            {
                targetDomicile.IncomeDetails.Business.Insert(0, businessToMove);
                return;
            }
            throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotMoveBusiness);
        }

        /// <summary>
        /// Works like MoveBusiness, but on the Corrections lists.
        /// </summary>
        public static void MoveCorrection(IncomeDetailCorrection correctionToMove, IncomeDomicile sourceDomicile,
            IncomeDomicile targetDomicile)
        {
            if (correctionToMove == null)
                throw new ArgumentNullException("correctionToMove");
            if (sourceDomicile == null)
                throw new ArgumentNullException("sourceDomicile");
            if (targetDomicile == null)
                throw new ArgumentNullException("targetDomicile");

            if (targetDomicile.IncomeDetails == null)
                targetDomicile.IncomeDetails = new IncomeDetail();

            if (sourceDomicile.IncomeDetails.Corrections.Remove(correctionToMove))
            {
                targetDomicile.IncomeDetails.Corrections.Insert(0, correctionToMove);
                return;
            }
            throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotMoveCorrection);
        }

        /// <summary>
        /// Works like MoveBusiness, but on the RealEstates lists.
        /// </summary>
        public static void MoveRealestate(IncomeDetailRealEstate realestateToMove, IncomeDomicile sourceDomicile,
           IncomeDomicile targetDomicile)
        {
            if (realestateToMove == null)
                throw new ArgumentNullException("realestateToMove");
            if (sourceDomicile == null)
                throw new ArgumentNullException("sourceDomicile");
            if (targetDomicile == null)
                throw new ArgumentNullException("targetDomicile");

            if (targetDomicile.IncomeDetails == null)
                targetDomicile.IncomeDetails = new IncomeDetail();

            if (sourceDomicile.IncomeDetails.RealEstates.Remove(realestateToMove))
            {
                targetDomicile.IncomeDetails.RealEstates.Insert(0, realestateToMove);
                return;
            }
            throw new InvalidOperationException(Properties.Resources.ExceptionTextCannotMoveRealestate);
        }

        /// <summary>
        /// A main tax domicile is always kept, even when it is empty. Unlike
        /// MergeDomicilesWithSameMunicipality, a null dossier throws here instead of returning.
        /// </summary>
        public static void RemoveEmptyDomiciles(Dossier dossier)
        {
            if (dossier == null)
                throw new ArgumentNullException("dossier");
            if (dossier.IncomeVariant.TaxPayerLeading.Domiciles == null)
                return;
            // The matches are copied into a list first, so the domicile list is not changed while
            // the Where query is still reading it.
            var toRemove =
                dossier.IncomeVariant.TaxPayerLeading.Domiciles.Where(
                    incomeDomicile =>
                        !incomeDomicile.IsMainTaxDomicile
                        && !incomeDomicile.IncomeDetails.RealEstates.Any()
                        && !incomeDomicile.IncomeDetails.Business.Any()
                        && !incomeDomicile.IncomeDetails.Corrections.Any()).ToList();
            dossier.IncomeVariant.TaxPayerLeading.Domiciles.RemoveRange(toRemove);
        }

        /// <summary>
        /// Merges domiciles with same municipality. If found then the business, correction and realestates will be moved to the main residence. If there is no main residence the business, correction and realestates will be moved to the first domicil entry.
        /// </summary>
        /// <param name="dossier"></param>
        public static void MergeDomicilesWithSameMunicipality(Dossier dossier)
        {
            if (dossier?.IncomeVariant?.TaxPayerLeading?.Domiciles == null)
            {
                return;
            }

            // Domiciles without DomicileData are left out, so they are never merged or used as a
            // reference. Municipality names are compared with ordinary case-sensitive string
            // equality, and all domiciles whose Municipality is null fall into one group.
            var domicilesGroupedByMunicipality = dossier.IncomeVariant.TaxPayerLeading.Domiciles.Where(dom => dom.DomicileData != null).GroupBy(d => d.DomicileData.Municipality).ToList();
            var anyDomicileMoved = false;

            foreach (var domicilesGroup in domicilesGroupedByMunicipality)
            {
                // The main tax domicile wins; otherwise the first domicile of the group, in list
                // order, is used. Two main domiciles in one municipality make SingleOrDefault
                // throw InvalidOperationException.
                var referenceDomicileForMunicipality = domicilesGroup.SingleOrDefault(domicile => domicile.IsMainTaxDomicile) ?? domicilesGroup.First();
                // Only the reference domicile is checked, so if it is foreign the whole group is
                // skipped, even members that are not foreign.
                if (referenceDomicileForMunicipality.DomicileData.IsForeignCountry)
                {
                    continue;
                }
                foreach (var domicileToRemove in domicilesGroup.Where(item => item != referenceDomicileForMunicipality))
                {
                    MoveDomicile(dossier, domicileToRemove, referenceDomicileForMunicipality);
                    anyDomicileMoved = true;
                }
            }
            // After all moves the whole dossier is cleaned once, which also removes other empty
            // non-main domiciles, not only the ones just emptied.
            if (anyDomicileMoved)
                RemoveEmptyDomiciles(dossier);
        }

        private static void MoveDomicile(Dossier dossier, IncomeDomicile sourceDomicile, IncomeDomicile targetDomicile)
        {
            // Each list is copied with ToList before the loop, because every Move call removes the
            // item from the source list being drained.
            sourceDomicile.IncomeDetails.Business.ToList().ForEach(business => MoveBusiness(business, sourceDomicile, targetDomicile));
            sourceDomicile.IncomeDetails.RealEstates.ToList().ForEach(realEstate => MoveRealestate(realEstate, sourceDomicile, targetDomicile));
            sourceDomicile.IncomeDetails.Corrections.ToList().ForEach(correction => MoveCorrection(correction, sourceDomicile, targetDomicile));
        }
    }
}

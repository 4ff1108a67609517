/*
 * Moves a variant's domiciles and payments between a leading and a second tax payer, in either
 * direction. Both methods pair domiciles by canton, year and tax-at-source, and each target
 * domicile can be taken only once, so duplicates pair up in list order. A paired domicile gets its
 * payment list replaced and its ForLeading flags set for its side. An unpaired domicile is added
 * to the other payer, with its payments shifted from one slot to the other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital
{
    public static class ProvidenceHelper
    {
        /// <summary>
        /// splitts the second tax payer to a second tax payer object
        /// </summary>
        /// <param name="variant">the variant of the split</param>
        public static void SplittSecondPersonToSecondTaxPayer(
            ProvidenceCapitalVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }
            // secondDomiciles holds the second-payer domiciles already paired, so two leading
            // domiciles with the same key go to different partners. found holds the leading
            // domiciles that got a partner.
            List<ProvidenceCapitalDomicile> secondDomiciles = new List<ProvidenceCapitalDomicile>();
            List<ProvidenceCapitalDomicile> found = new List<ProvidenceCapitalDomicile>();
            foreach (var domicile in variant.TaxPayerLeading.Domiciles)
            {
                ProvidenceCapitalDomicile exists = variant.TaxPayerSecond.Domiciles.FirstOrDefault(dom => dom.DomicileData.Canton == domicile.DomicileData.Canton && dom.Year == domicile.Year && dom.TaxAtSource == domicile.TaxAtSource && !secondDomiciles.Contains(dom));
                if (exists != null)
                {
                    // The leading side's entries for the second person become the second payer's
                    // own entries, so they go into PaymentsLeading and are flagged as leading.
                    exists.PaymentsLeading.Clear();
                    exists.PaymentsLeading.AddRange(domicile.PaymentsSecond);
                    exists.PaymentsLeading.ForEach(pay => pay.ForLeading = true);
                    found.Add(domicile);
                    secondDomiciles.Add(exists);
                }
            }
            // This loop runs after pairing is finished. Each leading domicile without a partner is
            // also added to the second payer.
            foreach (var domicile in variant.TaxPayerLeading.Domiciles)
            {
                if (found.Contains(domicile) == false)
                {
                    variant.TaxPayerSecond.Domiciles.Add(domicile);
                    domicile.PaymentsLeading.Clear();
                    domicile.PaymentsLeading.AddRange(domicile.PaymentsSecond);
                    // Flags are set before PaymentsSecond is cleared, while the moved entries are
                    // still reachable through it.
                    domicile.PaymentsSecond.ForEach(pay => pay.ForLeading = true);
                    domicile.PaymentsSecond.Clear();
                }
            }
            // The second payer's own denomination and gender come from the leading payer's
            // second-person fields.
            variant.TaxPayerSecond.DenominationLeading = variant.TaxPayerLeading.DenominationSecond;
            variant.TaxPayerSecond.GenderLeading = variant.TaxPayerLeading.GenderSecond;
        }

        /// <summary>
        /// merges the second tax payer to the leading
        /// </summary>
        public static void MergeSecondValuesToLeading(
            ProvidenceCapitalVariant variant)
        {
            if (variant == null)
            {
                throw new ArgumentNullException("variant");
            }
            // This mirrors the split. processedDomiciles keeps each leading domicile from being
            // paired twice, and found lists the second-payer domiciles that were paired.
            List<ProvidenceCapitalDomicile> processedDomiciles = new List<ProvidenceCapitalDomicile>();
            List<ProvidenceCapitalDomicile> found = new List<ProvidenceCapitalDomicile>();
            foreach (var secondDomicile in variant.TaxPayerSecond.Domiciles)
            {
                ProvidenceCapitalDomicile exists = variant.TaxPayerLeading.Domiciles.FirstOrDefault(dom => secondDomicile.DomicileData.Canton == dom.DomicileData.Canton && secondDomicile.Year == dom.Year && secondDomicile.TaxAtSource == dom.TaxAtSource && !processedDomiciles.Contains(dom));
                if (exists != null)
                {
                    // The second payer's own payments become the second-person payments of the
                    // matching leading domicile and are flagged as not leading.
                    exists.PaymentsSecond.Clear();
                    exists.PaymentsSecond.AddRange(secondDomicile.PaymentsLeading);
                    exists.PaymentsSecond.ForEach(pay => pay.ForLeading = false);
                    found.Add(secondDomicile);
                    processedDomiciles.Add(exists);
                }
            }
            foreach (var secondDomicile in variant.TaxPayerSecond.Domiciles)
            {
                if (found.Contains(secondDomicile) == false)
                {
                    // The maximum is recomputed for each moved domicile. With leading sequences 1
                    // and 2, the first unpaired domicile gets 3 and the next gets 4.
                    var maxSequence = variant.TaxPayerLeading.Domiciles.Max(dom => dom.Sequence) + 1;
                    secondDomicile.Sequence = maxSequence;
                    variant.TaxPayerLeading.Domiciles.Add(secondDomicile);
                    secondDomicile.PaymentsSecond.Clear();
                    secondDomicile.PaymentsSecond.AddRange(secondDomicile.PaymentsLeading);
                    // The moved domicile now describes the couple from the leading side, so the
                    // moved person's age takes the second slot.
                    secondDomicile.AgeSecond = secondDomicile.AgeLeading;
                    // Flagging happens before PaymentsLeading is emptied; the same entries were
                    // added to PaymentsSecond above.
                    secondDomicile.PaymentsLeading.ForEach(pay => pay.ForLeading = false);
                    secondDomicile.PaymentsLeading.Clear();
                }
            }
            variant.TaxPayerLeading.DenominationSecond = variant.TaxPayerSecond.DenominationLeading;
            variant.TaxPayerLeading.GenderSecond = variant.TaxPayerSecond.GenderLeading;
            // The second payer is dropped once its data is merged. Splitting this variant
            // afterwards would fail on the null TaxPayerSecond.
            variant.TaxPayerSecond = null;
        }
    }
}

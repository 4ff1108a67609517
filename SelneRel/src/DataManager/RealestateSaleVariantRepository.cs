/*
 * Creates, copies and links the real-estate sale objects of the active dossier. A variant holds a
 * leading taxpayer and an optional second one, each taxpayer holds domiciles, and each domicile
 * holds domicile data and a taxable value with investments. New objects take their ids from
 * IdGenerator. The Clone methods copy through Clone() and then walk the copy with the private
 * Reset helpers, which give each nested object a fresh id and zero its parent-id field. The Add
 * and Remove methods change the dossier's lists directly and raise no RepositoryChanged event.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.DataManager
{
    public class RealestateSaleVariantRepository : RepositoryBase<RealestateSaleVariant>
    {
        /// <summary>
        /// Internal, so instances come from Repository.RealestateSaleVariants, which also hands
        /// each one the active dossier through SetDossier.
        /// </summary>
        internal RealestateSaleVariantRepository()
        {
        }

        public IList<RealestateSaleVariant> GetRealestateSaleVariants()
        {
            // Reads the dossier stored by SetDossier; before that call Dossier is null.
            return Dossier.RealestateSaleVariants;
        }

        /// <summary>
        /// The new variant is not added to the dossier; AddRealestateSaleVariant does that. Its
        /// leading taxpayer comes with one main domicile already built.
        /// </summary>
        public RealestateSaleVariant CreateRealestatSaleVariant(Family family = null)
        {
            var newVariant = new RealestateSaleVariant { Id = IdGenerator.Instance.GetNewId() };
            var newRealestateSaleTaxpayer = CreateRealestateSaleTaxpayer();
            // CreateRealestateSaleTaxpayer marks every taxpayer as Second, so the leading one is
            // relabelled here.
            newRealestateSaleTaxpayer.AssignedPersons = AssignedPersonsType.Leading;
            newVariant.TaxPayerLeading = newRealestateSaleTaxpayer;
            newVariant.Family = family;
            return newVariant;
        }

        public RealestateSaleVariant CloneRealestateSaleVariant(RealestateSaleVariant sourceVariant)
        {
            if (sourceVariant == null)
                throw new ArgumentNullException("sourceVariant");

            // Example: a copy whose leading taxpayer has two domiciles with one investment each,
            // and which has no second taxpayer, draws 10 new ids. That is one for the variant, one
            // for the taxpayer, and four per domicile (domicile, domicile data, taxable value,
            // investment).
            var result = sourceVariant.Clone();

            result.Id = IdGenerator.Instance.GetNewId();
            // The copy's dossier and family links are cleared. The Family object on the copy, if
            // any, gets new ids through FamilyHelper.ResetFamilyIds.
            result.DossierId = 0;
            result.FamilyId = null;

            ResetRealestateSaleTaxpayerIds(result.TaxPayerLeading);

            if (result.TaxPayerSecond != null)
            {
                ResetRealestateSaleTaxpayerIds(result.TaxPayerSecond);
            }

            result.FamilyId = null;
            if (result.Family != null)
            {
                Repository.Instance.FamilyHelper.ResetFamilyIds(result.Family);
            }

            return result;
        }

        public void AddRealestateSaleVariant(RealestateSaleVariant variant)
        {
            if (variant == null)
                throw new ArgumentNullException("variant");
            Dossier.RealestateSaleVariants.Add(variant);
        }

        public void RemoveRealestateSaleVariant(RealestateSaleVariant variant)
        {
            if (variant == null)
                throw new ArgumentNullException("variant");

            Dossier.RealestateSaleVariants.Remove(variant);
        }

        public RealestateSaleDomicile CreateRealestatSaleDomicile()
        {
            return new RealestateSaleDomicile
            {
                Id = IdGenerator.Instance.GetNewId(),
                DomicileData = new DomicileData { Id = IdGenerator.Instance.GetNewId() },
                TaxableValue = new RealestateSaleTaxableValue { Id = IdGenerator.Instance.GetNewId() }
            };
        }

        public RealestateSaleDomicile CloneRealestateSaleDomicile(RealestateSaleDomicile sourceDomicile)
        {
            if (sourceDomicile == null)
                throw new ArgumentNullException("sourceDomicile");

            var result = sourceDomicile.Clone();
            ResetRealestateSaleDomicilIds(result);
            return result;
        }

        public void AddRealestateSaleDomicileToTaxPayer(RealestateSaleTaxPayer target, RealestateSaleDomicile domicile)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            if (domicile == null)
                throw new ArgumentNullException("domicile");

            // Links both ways: the domicile goes into the taxpayer's list and stores the
            // taxpayer's id. The remove method below only takes it out of the list and leaves that
            // id on the domicile.
            target.Domiciles.Add(domicile);
            domicile.RealestateSaleTaxPayerId = target.Id;
        }

        public void RemoveRealestateSaleDomicileFromTaxPayer(RealestateSaleTaxPayer target, RealestateSaleDomicile domicile)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            if (domicile == null)
                throw new ArgumentNullException("domicile");
            target.Domiciles.Remove(domicile);
        }

        public RealestateSaleTaxPayer CloneRealestateSaleTaxPayer(RealestateSaleTaxPayer taxPayer)
        {
            if (taxPayer == null)
                throw new ArgumentNullException("taxPayer");

            var result = taxPayer.Clone();
            ResetRealestateSaleTaxpayerIds(result);
            return result;
        }

        public void SetSecondTaxpayerToVariant(RealestateSaleVariant target)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            // A variant has at most one second taxpayer, so a second call throws
            // InvalidOperationException. The new taxpayer keeps AssignedPersons.Second and its own
            // main domicile.
            if (target.TaxPayerSecond != null)
                throw new InvalidOperationException();

            target.TaxPayerSecond = CreateRealestateSaleTaxpayer();
        }

        public RealestateInvestment CloneRealestateInvestment(RealestateInvestment investment)
        {
            if (investment == null)
                throw new ArgumentNullException("investment");

            var result = investment.Clone();
            // Gives the copy a fresh id and zeroes its link to a taxable value; nothing nested
            // below the investment is reset.
            result.Id = IdGenerator.Instance.GetNewId();
            result.RealestateSaleTaxableValueId = 0;
            return result;
        }

        public RealestateInvestment AddRealestateInvestmentToTaxableValue(RealestateSaleTaxableValue target)
        {
            if (target == null)
                throw new ArgumentNullException("target");

            // Only the list entry ties the new investment to its taxable value; its
            // RealestateSaleTaxableValueId keeps its default.
            RealestateInvestment result = new RealestateInvestment { Id = IdGenerator.Instance.GetNewId() };
            target.Investments.Add(result);
            return result;
        }

        public void RemoveRealestateInvestmentFromTaxableValue(RealestateSaleTaxableValue target,
            RealestateInvestment investment)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            if (investment == null)
                throw new ArgumentNullException("investment");

            target.Investments.Remove(investment);
        }

        #region Helper methods

        private void ResetRealestateSaleTaxpayerIds(RealestateSaleTaxPayer taxPayer)
        {
            if (taxPayer == null)
                throw new ArgumentNullException("taxPayer");

            taxPayer.Id = IdGenerator.Instance.GetNewId();
            taxPayer.RealestateSaleVariantId = 0;
            // Every domicile, and through it the domicile data, taxable value and investments, is
            // re-identified. This is why a copied taxpayer shares no ids with its source.
            foreach (var taxPayerDomicile in taxPayer.Domiciles)
            {
                ResetRealestateSaleDomicilIds(taxPayerDomicile);
            }
        }

        private void ResetRealestateSaleDomicilIds(RealestateSaleDomicile domicile)
        {
            // There are no null checks here, so DomicileData and TaxableValue must both be set, as
            // CreateRealestatSaleDomicile does; otherwise this throws NullReferenceException.
            domicile.Id = IdGenerator.Instance.GetNewId();
            domicile.RealestateSaleTaxPayerId = 0;

            domicile.DomicileData.Id = IdGenerator.Instance.GetNewId();
            domicile.DomicileData.DomicileId = 0;

            ResetRealestateTaxableValueIds(domicile.TaxableValue);
        }

        private void ResetRealestateTaxableValueIds(RealestateSaleTaxableValue taxableValue)
        {
            taxableValue.Id = IdGenerator.Instance.GetNewId();
            taxableValue.RealestateSaleDomicileId = 0;
            foreach (RealestateInvestment realestateInvestment in taxableValue.Investments)
            {
                realestateInvestment.RealestateSaleTaxableValueId = 0;
                realestateInvestment.Id = IdGenerator.Instance.GetNewId();
            }
        }

        private RealestateSaleTaxPayer CreateRealestateSaleTaxpayer()
        {
            // Every new taxpayer starts with exactly one domicile, and that domicile's data and
            // taxable value each get their own id.
            var taxpayer = new RealestateSaleTaxPayer { Id = IdGenerator.Instance.GetNewId() };
            RealestateSaleDomicile mainDomicile = CreateRealestatSaleDomicile();
            taxpayer.Domiciles.Add(mainDomicile);
            taxpayer.AssignedPersons = AssignedPersonsType.Second;
            return taxpayer;
        }

        #endregion
    }
}

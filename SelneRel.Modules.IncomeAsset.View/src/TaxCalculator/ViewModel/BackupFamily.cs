/*
 * Copies a variant's family-related values at construction, along with the Family and
 * VariantViewModel they came from. It keeps the leading taxpayer's denominations, children count
 * and children responsibility. It also keeps the second taxpayer's denomination and children
 * count, plus the partnership. Later edits to the variant do not change these copied values. Only
 * the children count and responsibility can be reassigned after construction.
 */
using LorroTia.SelneRel.BusinessObjects;

namespace LorroTia.SelneRel.Modules.IncomeAsset.View.TaxCalculator.ViewModel
{
    internal class BackupFamily
    {
        public BackupFamily(Family family, VariantViewModel variantViewModel)
        {
            Family = family;
            VariantViewModel = variantViewModel;
            IncomeVariant variant = variantViewModel.Variant;

            // The leading taxpayer is read without a null check, so the variant must have one;
            // otherwise the constructor throws a NullReferenceException.
            LeadingTaxPayerDenominationLeading = variant.TaxPayerLeading.DenominationLeading;
            LeadingTaxPayerDenominationSecond = variant.TaxPayerLeading.DenominationSecond;
            // There is no second taxpayer when the variant has none, so these values stay null.
            SecondTaxPayerDenominationLeading = variant.TaxPayerSecond == null
                                                    ? (DenominationType?)null
                                                    : variant.TaxPayerSecond.DenominationLeading;
            SecondTaxPayerChildrenCount = variant.TaxPayerSecond == null
                                              ? (int?)null
                                              : variant.TaxPayerSecond.ChildrenCount;
            Partnership = variant.Partnership;

            ChildrenCount = variant.TaxPayerLeading.ChildrenCount;
            ChildrenResponsibility = variant.TaxPayerLeading.ChildrenResponsibility;
        }

        public Family Family { get; private set; }
        public VariantViewModel VariantViewModel { get; private set; }

        public DenominationType? LeadingTaxPayerDenominationLeading { get; private set; }

        public DenominationType? LeadingTaxPayerDenominationSecond { get; private set; }

        public DenominationType? SecondTaxPayerDenominationLeading { get; private set; }

        public int? SecondTaxPayerChildrenCount { get; private set; }

        public PartnershipType? Partnership { get; private set; }

        /// <summary>
        /// Unlike the other copied values, this one and ChildrenResponsibility have public setters.
        /// </summary>
        public int? ChildrenCount { get; set; }

        public ChildrenResponsibilityType? ChildrenResponsibility { get; set; }
    }
}

/*
 * Turns one ranking parameter and its calculated variant result into exportable report values for
 * a single domicile. The constructor finds the taxpayer who owns the parameter's domicile id, then
 * that taxpayer's domicile, its taxpayer result and its domicile result. Each lookup feeds the
 * next and passes null onward when nothing matches. Variant description and partnership are always
 * set. The remaining values are filled only when a domicile result exists; otherwise they keep
 * their defaults (zero, false, null or the enum default).
 */
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProvidenceCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProvidenceCapital.Reporting
{
    public class PrCRankingReportParameterValues : RankingReportParameterValues
    {
        private TariffType _tariff;
        private TariffType _tariffFederation;
        private int _childrenCount;
        private bool _isTaxAtSource;
        private CantonType? _taxAtSourceCanton;
        private DenominationType _denominationLeading;
        private DenominationType _denominationSecond;
        private bool _isSecondPersonActive;
        private PartnershipType _partnership;

        internal PrCRankingReportParameterValues(
            ProvidenceCapitalRankingParameter rankingParameter,
            ProvidenceCapitalVariantResult result)
        {
            // Set before any lookup, so a report without a matching domicile result still names
            // its variant.
            VariantDescription = rankingParameter.Variant.Description;

            // The chosen taxpayer decides both where the domicile is searched and which taxpayer
            // result is matched by id.
            var taxPayer = GetTaxPayerByDomicile(rankingParameter);
            var domicile = GetDomicile(taxPayer, rankingParameter.DomicileId);
            // Taken from the variant result rather than the domicile result, so it is available
            // even when the constructor returns early below.
            Partnership = result.Partnership;

            var taxPayerResult = GetTaxPayerResult(result, taxPayer);
            // Without a taxpayer owning the domicile id there is no taxpayer result, and the
            // domicile result is null as well.
            var domicileResult = GetDomicileResult(taxPayerResult, rankingParameter.DomicileId);
            if (domicileResult == null) return;

            // From here on domicileResult is non-null, and so is taxPayerResult, because the
            // domicile result was found inside it.
            ChildrenCount = domicileResult.ChildrenCount;

            Year = domicile.Year;
            // Derived from Partnership, which is why Partnership has to be assigned earlier in the
            // constructor.
            IsSecondPersonActive = CommonHelper.IsSecondPersonActive(Partnership);
            DomicileDescription = domicile.DomicileData.Municipality;
            TaxPayerDescription = taxPayer.Description;

            // Canton, municipality and tax-at-source settings come from the domicile's input data.
            // Tariffs and children count come from the calculated domicile result, and
            // denominations come from the taxpayer result.
            Canton = domicile.DomicileData.Canton;
            TariffFederation = domicileResult.TariffFederation;
            DenominationSecond = taxPayerResult.DenominationSecond;
            Tariff = domicileResult.Tariff;
            DenominationLeading = taxPayerResult.DenominationLeading;
            IsTaxAtSource = domicile.TaxAtSource;
            TaxAtSourceCanton = domicile.TaxAtSourceCanton;
        }

        /// <summary>
        /// Gets the tariff type.
        /// </summary>
        [ExportableValue("tariff", ExportableEnumKey = "tariffTypeCode")]
        public TariffType Tariff
        {
            get => _tariff;
            protected set => _tariff = value;
        }

        /// <summary>
        /// Gets the tariff federation.
        /// </summary>
        [ExportableValue("tariffFederation", ExportableEnumKey = "tariffFederationTypeCode")]
        public TariffType TariffFederation
        {
            get => _tariffFederation;
            // Unlike the other values, this setter is public.
            set => _tariffFederation = value;
        }

        /// <summary>
        /// Gets the children count.
        /// </summary>
        [ExportableValue("childrenCount")]
        public int ChildrenCount
        {
            get => _childrenCount;
            protected set => _childrenCount = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether tax at source is valid.
        /// </summary>
        [ExportableValue("isTaxAtSource")]
        public bool IsTaxAtSource
        {
            get => _isTaxAtSource;
            // The private setter means this value and the tax-at-source canton can be assigned
            // only within this class, here in the constructor.
            private set => _isTaxAtSource = value;
        }

        /// <summary>
        /// Gets or sets the tax at source canton.
        /// </summary>
        [ExportableValue("taxAtSourceCanton")]
        public CantonType? TaxAtSourceCanton
        {
            get => _taxAtSourceCanton;
            private set => _taxAtSourceCanton = value;
        }

        /// <summary>
        /// Gets the denomination leading.
        /// </summary>
        [ExportableValue("denominationLeading", ExportableEnumKey = "denominationLeadingTypeCode")]
        public DenominationType DenominationLeading
        {
            get => _denominationLeading;
            protected set => _denominationLeading = value;
        }

        /// <summary>
        /// Gets the denomination second.
        /// </summary>
        [ExportableValue("denominationSecond", ExportableEnumKey = "denominationSecondTypeCode")]
        public DenominationType DenominationSecond
        {
            get => _denominationSecond;
            protected set => _denominationSecond = value;
        }

        /// <summary>
        /// Gets a value indicating whether the second person is active.
        /// </summary>
        [ExportableValue("isSecondPersonActive")]
        public bool IsSecondPersonActive
        {
            get => _isSecondPersonActive;
            protected set => _isSecondPersonActive = value;
        }

        /// <summary>
        /// Gets the partnership of the tax payers.
        /// </summary>
        [ExportableValue("partnership", ExportableEnumKey = "partnershipTypeCode")]
        public PartnershipType Partnership
        {
            get => _partnership;
            protected set => _partnership = value;
        }

        /// <summary>
        /// The leading taxpayer wins when any of its domiciles has the id. Otherwise the second
        /// taxpayer is returned without checking that it owns the id. For example, with leading
        /// domicile ids 3 and 5, DomicileId 5 gives the leading taxpayer and DomicileId 7 gives the
        /// second. GetDomicile and GetTaxPayerResult both accept a null taxpayer.
        /// </summary>
        private static ProvidenceCapitalTaxPayer GetTaxPayerByDomicile(
            ProvidenceCapitalRankingParameter rankingParameter)
        {
            if (rankingParameter.Variant.TaxPayerLeading.Domiciles.Any(p => p.Id == rankingParameter.DomicileId))
            {
                return rankingParameter.Variant.TaxPayerLeading;
            }
            return rankingParameter.Variant.TaxPayerSecond;
        }

        private ProvidenceCapitalDomicile GetDomicile(ProvidenceCapitalTaxPayer taxPayer, int domicileId)
        {
            if (taxPayer == null)
            {
                return null;
            }

            // SingleOrDefault gives null when no domicile has the id and throws
            // InvalidOperationException when two share it.
            return taxPayer.Domiciles.SingleOrDefault(p => p.Id == domicileId);
        }

        private ProvidenceCapitalDomicileResult GetDomicileResult(
            ProvidenceCapitalTaxPayerResult taxPayerResult, int domicileId)
        {
            // The null-conditional gives null when taxPayerResult is null, and the constructor's
            // early return relies on that. Duplicate domicile ids in the results throw.
            return taxPayerResult?.CapitalDomicileResults.SingleOrDefault(p => p.DomicileId == domicileId);
        }

        private ProvidenceCapitalTaxPayerResult GetTaxPayerResult(
            ProvidenceCapitalVariantResult taxPayerResults, ProvidenceCapitalTaxPayer taxPayer)
        {
            // A missing taxpayer (no one owns the domicile) gives no result.
            if (taxPayer == null)
            {
                return null;
            }

            // Matched by taxpayer id: no match gives null, and more than one match throws
            // InvalidOperationException.
            return taxPayerResults.TaxPayerResults.SingleOrDefault(p => p.TaxPayerId == taxPayer.Id);
        }
    }
}

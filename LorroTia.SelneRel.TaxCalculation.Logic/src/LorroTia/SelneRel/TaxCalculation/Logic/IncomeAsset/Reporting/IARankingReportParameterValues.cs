/*
 * Collects the values a ranking report shows for one domicile of an income variant. The
 * constructor finds the taxpayer owning the domicile, that taxpayer's result and the domicile's
 * result. It then copies descriptions, tariffs, taxable amounts and optional detail figures into
 * properties marked for export. Enum properties also carry an ExportableEnumKey. If no domicile
 * result is found, only the variant description and year are set, and every other property keeps
 * its default value.
 */
using System;
using System.Linq;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset.Ranking;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public class IARankingReportParameterValues : RankingReportParameterValues
    {
        private TariffType tariffFederation;

        private TariffType? tariffCanton;

        private int childrenCount;

        private decimal? netIncome;

        private decimal? netAssets;

        private decimal taxableAssets;

        private decimal taxableIncomeCanton;

        private decimal taxableIncomeFederal;


        private DenominationType denominationLeading;

        private DenominationType denominationSecond;

        private bool hasIncomeDetails;

        private bool isSecondPersonActive;

        private PartnershipType partnership;

        [ExportableValue("tariffFederation", ExportableEnumKey = "tariffFederationTypeCode")]
        public TariffType TariffFederation
        {
            get { return tariffFederation; }
            protected set { tariffFederation = value; }
        }

        [ExportableValue("tariffCanton", ExportableEnumKey = "tariffCantonTypeCode")]
        public TariffType? TariffCanton
        {
            get { return tariffCanton; }
            protected set { tariffCanton = value; }
        }

        [ExportableValue("childrenCount")]
        public int ChildrenCount
        {
            get { return childrenCount; }
            protected set { childrenCount = value; }
        }

        [ExportableValue("netIncome")]
        public decimal? NetIncome
        {
            get { return netIncome; }
            private set { netIncome = value; }
        }

        [ExportableValue("netAssets")]
        public decimal? NetAssets
        {
            get { return netAssets; }
            private set { netAssets = value; }
        }

        [ExportableValue("taxableAssets")]
        public decimal TaxableAssets
        {
            get { return taxableAssets; }
            private set { taxableAssets = value; }
        }

        [ExportableValue("taxableIncomeCanton")]
        public decimal TaxableIncomeCanton
        {
            get { return taxableIncomeCanton; }
            private set { taxableIncomeCanton = value; }
        }

        [ExportableValue("taxableIncomeFederal")]
        public decimal TaxableIncomeFederal
        {
            get { return taxableIncomeFederal; }
            private set { taxableIncomeFederal = value; }
        }

        [ExportableValue("denominationLeading", ExportableEnumKey = "denominationLeadingTypeCode")]
        public DenominationType DenominationLeading
        {
            get { return denominationLeading; }
            protected set { denominationLeading = value; }
        }

        [ExportableValue("denominationSecond", ExportableEnumKey = "denominationSecondTypeCode")]
        public DenominationType DenominationSecond
        {
            get { return denominationSecond; }
            protected set { denominationSecond = value; }
        }

        [ExportableValue("hasIncomeDetails")]
        public bool HasIncomeDetails
        {
            get { return hasIncomeDetails; }
            protected set { hasIncomeDetails = value; }
        }

        [ExportableValue("isSecondPersonActive")]
        public bool IsSecondPersonActive
        {
            get { return isSecondPersonActive; }
            protected set { isSecondPersonActive = value; }
        }

        [ExportableValue("partnership", ExportableEnumKey = "partnershipTypeCode")]
        public PartnershipType Partnership
        {
            get { return partnership; }
            protected set { partnership = value; }
        }

        /// <summary>
        /// Both arguments must be non-null, or an ArgumentNullException naming the argument is
        /// thrown. The taxpayer is resolved first because the domicile lookup and the
        /// taxpayer-result lookup both depend on it.
        /// </summary>
        internal IARankingReportParameterValues(IARankingParameter parameter, IncomeVariantResult variantResult)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (variantResult == null)
            {
                throw new ArgumentNullException("variantResult");
            }

            // These two values are set before any lookup, so they survive the early return below.
            VariantDescription = parameter.Variant.Description;
            Year = parameter.Variant.Year;

            var taxPayer = ReadTaxPayer(parameter);
            var domicile = ReadDomicile(taxPayer, parameter.DomicileId);
            var taxPayerResult = ReadTaxPayerResult(variantResult, taxPayer);
            var domicileResult = ReadDomicileResult(taxPayerResult, parameter.DomicileId);

            // When no result exists for this domicile, the constructor stops here and the
            // remaining properties stay at their defaults: zero, false, null or the enum's default
            // value.
            if (domicileResult == null)
            {
                return;
            }

            TaxPayerDescription = taxPayer.Description;
            DomicileDescription = domicile.DomicileData.Municipality;
            Canton = domicile.DomicileData.Canton;
            DenominationLeading = taxPayerResult.DenominationLeading;
            DenominationSecond = taxPayerResult.DenominationSecond;
            ChildrenCount = taxPayerResult.ChildrenCount;
            TariffFederation = taxPayerResult.TariffFederation;
            TariffCanton = domicileResult.TariffCanton;
            TaxableAssets = domicileResult.TaxableValueResult.TaxableAssets;
            TaxableIncomeCanton = domicileResult.TaxableValueResult.TaxableIncomeCanton;
            TaxableIncomeFederal = domicileResult.TaxableValueResult.TaxableIncomeFederation;
            // NetIncome and NetAssets stay null when the domicile result has no detail result.
            // NetIncome uses the cantonal pure income.
            NetIncome = domicileResult.DetailResult == null ? null : (decimal?)domicileResult.DetailResult.PureIncomeCanton;
            NetAssets = domicileResult.DetailResult == null ? null : (decimal?)domicileResult.DetailResult.NetAssets;

            // Uses the same null check as the two lines above, so this flag is true exactly when
            // NetIncome and NetAssets have values.
            HasIncomeDetails = domicileResult.DetailResult != null;
            // Whether a second person counts as active is decided by CommonHelper from the
            // variant's partnership type alone.
            IsSecondPersonActive = CommonHelper.IsSecondPersonActive(variantResult.Partnership);

            Partnership = variantResult.Partnership;
        }

        private static IncomeDomicile ReadDomicile(IncomeTaxPayer taxPayer, int domicileId)
        {
            if (taxPayer == null)
            {
                return null;
            }

            // SingleOrDefault returns null when the taxpayer has no domicile with this id, and
            // throws InvalidOperationException if more than one domicile matches.
            var domicile = taxPayer.Domiciles.SingleOrDefault(d => d.Id == domicileId);

            return domicile;
        }

        private static IncomeTaxPayer ReadTaxPayer(IARankingParameter parameter)
        {
            // The leading taxpayer is chosen when any of its domiciles has the requested id.
            // Otherwise the second taxpayer is returned without checking its domiciles.
            if (parameter.Variant.TaxPayerLeading.Domiciles.Any(d => d.Id == parameter.DomicileId))
            {
                return parameter.Variant.TaxPayerLeading;
            }

            return parameter.Variant.TaxPayerSecond;
        }

        private static IncomeDomicileResult ReadDomicileResult(IncomeTaxPayerResult taxPayerResult, int domicileId)
        {
            if (taxPayerResult == null)
            {
                return null;
            }

            // FirstOrDefault lets duplicate domicile ids through and takes the first match, unlike
            // the SingleOrDefault used in ReadDomicile.
            return taxPayerResult.DomicileResults.FirstOrDefault(d => d.DomicileId == domicileId);
        }

        private static IncomeTaxPayerResult ReadTaxPayerResult(IncomeVariantResult result, IncomeTaxPayer taxPayer)
        {
            // Matches the result to the taxpayer by id. It returns null when no result matches and
            // throws InvalidOperationException when several do.
            return result.TaxPayerResults.SingleOrDefault(t => t.TaxPayerId == taxPayer.Id);
        }
    }
}

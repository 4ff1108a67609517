using System;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.InheritanceGift.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;

namespace LorroTia.SelneRel.TaxCalculation.Logic.InheritanceGift.Reporting
{
    /// <summary>
    /// Serves the inheritance gift ranking report parameters
    /// </summary>
    public class IGRankingReportParameterValue : RankingReportParameterValues
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IGRankingReportParameterValue"/> class.
        /// </summary>
        /// <param name="parameter">The input parameter.</param>
        /// <param name="variantResult">The variant result.</param>
        internal IGRankingReportParameterValue(IGRankingParameter parameter, InheritanceGiftVariantResult variantResult)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }

            if (variantResult == null)
            {
                throw new ArgumentNullException(nameof(variantResult));
            }

            VariantDescription = parameter.Variant.Description;
            Year = parameter.Variant.Year;
            IsDonation = parameter.Variant.IsGift;

            // The first taxpayer owning a domicile with the requested id is used; it is null when
            // no taxpayer has that domicile.
            var taxPayer = GetIGTaxPayer(parameter);

            var domicile = GetIGDomicile(taxPayer, parameter.DomicileId);
            var taxpayerResult = GetIGTaxPayerResult(variantResult, taxPayer);
            var domicileResult = GetIGDomicileResult(taxpayerResult, parameter.DomicileId);

            // Without a result for this domicile, only the variant description, year and donation
            // flag are filled; the taxpayer, canton and domicile values keep their defaults.
            if (domicileResult == null)
            {
                return;
            }

            // This report never has denominations, so both are exported as Other.
            DenominationLeading = DenominationType.Other;
            DenominationSecond = DenominationType.Other;
            Beneficiary = taxPayer.RelationshipType;
            TaxPayerDescription = taxPayer.Description;
            Canton = domicileResult.Canton;
            DomicileDescription = domicile.Description;
        }

        /// <summary>
        /// Gets or sets the is donation.
        /// </summary>
        /// <value>
        /// The is donation.
        /// </value>
        [ExportableValue("isDonation")]
        public bool IsDonation { get; set; }

        /// <summary>
        /// Gets the beneficiary.
        /// </summary>
        [ExportableValue("beneficiary", ExportableEnumKey = "beneficiaryCodeType")]
        public BeneficiaryType Beneficiary { get; private set; }

        /// <summary>
        /// Gets the denomination leading.
        /// </summary>
        [ExportableValue("denominationLeading",
            ExportableEnumKey = "denominationLeadingTypeCode")]
        public DenominationType DenominationLeading { get; protected set; }

        /// <summary>
        /// Gets the denomination second.
        /// </summary>
        [ExportableValue("denominationSecond",
            ExportableEnumKey = "denominationSecondTypeCode")]
        public DenominationType DenominationSecond { get; protected set; }

        /// <summary>
        /// Gets the domicile.
        /// </summary>
        /// <param name="taxpayers">The taxpayers.</param>
        /// <param name="domicileId">The domicile id.</param>
        /// <returns>
        /// domicile with domicileId.
        /// </returns>
        private static InheritanceGiftDomicileResult GetIGDomicileResult(InheritanceGiftTaxPayerResult taxpayers, int domicileId)
        {
            // A null taxpayer result gives null, and with it the early return in the constructor.
            return taxpayers?.DomicileResults.FirstOrDefault(x => x.DomicileId == domicileId);
        }

        /// <summary>
        /// Gets the taxpayer.
        /// </summary>
        /// <param name="variantResult">The variant.</param>
        /// <param name="taxPayer">The taxPayers.</param>
        private static InheritanceGiftTaxPayerResult GetIGTaxPayerResult(InheritanceGiftVariantResult variantResult, InheritanceGiftTaxPayer taxPayer)
        {
            if (taxPayer == null)
            {
                return null;
            }

            // SingleOrDefault throws if two results share the taxpayer id, so each taxpayer may
            // have at most one result.
            return variantResult.TaxPayerResults.SingleOrDefault(x => x.TaxPayerId == taxPayer.Id);
        }

        /// <summary>
        /// Gets the domicile.
        /// </summary>
        /// <param name="taxpayers">The taxpayers.</param>
        /// <param name="domicileId">The domicile id.</param>
        /// <returns>domicile with domicileId.</returns>
        private static InheritanceGiftDomicile GetIGDomicile(InheritanceGiftTaxPayer taxpayers, int domicileId)
        {
            if (taxpayers == null)
            {
                return null;
            }

            // SingleOrDefault throws if the taxpayer has two domiciles with the same id.
            return taxpayers.Domiciles.SingleOrDefault(x => x.Id == domicileId);
        }

        /// <summary>
        /// Gets the taxpayer.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        private static InheritanceGiftTaxPayer GetIGTaxPayer(IGRankingParameter parameter)
        {
            // When several taxpayers share the domicile id, the first in the variant's order wins.
            return parameter.Variant.TaxPayers.FirstOrDefault(
                tp => tp.Domiciles.Any(d => d.Id == parameter.DomicileId));
        }
    }
}

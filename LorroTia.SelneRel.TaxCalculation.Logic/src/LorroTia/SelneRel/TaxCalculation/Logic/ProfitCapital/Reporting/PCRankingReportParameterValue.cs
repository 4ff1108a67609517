using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Export;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.ProfitCapital.Ranking;
using LorroTia.SelneRel.TaxCalculation.Logic.Common.Ranking;
using System;
using System.Linq;

namespace LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting
{

    /// <summary>
    /// a Ranking Report Parameter Value for Profit Capital
    /// </summary>
    public class PCRankingReportParameterValue : RankingReportParameterValues
    {
        private LegalFormType mLegalForm;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parameter">The Parameter</param>
        /// <param name="variantResult">The Result</param>
        internal PCRankingReportParameterValue(PCRankingParameter parameter, ProfitCapitalVariantResult variantResult)
		{
            // Both inputs are required. Domicile, canton, taxpayer and legal form are filled only
            // when the domicile exists and also has a result; otherwise they keep their defaults.
            if (parameter == null)
            {
                throw new ArgumentNullException("parameter");
            }

            if (variantResult == null)
            {
                throw new ArgumentNullException("variantResult");
            }

            VariantDescription = parameter.Variant.Description;
            Year = parameter.Variant.Year;
            // The taxpayer is chosen as the first one owning the domicile id, and the domicile and
            // result lookups then work only on that taxpayer.
            var taxpayer = getPcTaxpayer(parameter);
            var domicile = getDomicile(taxpayer, parameter.DomicileId);
            var taxpayerResult = GetTaxpayerResult(variantResult, taxpayer);

            // A domicile that exists in the variant but has no entry in the calculated result
            // leaves the descriptive fields unset rather than throwing.
            if (domicile != null && GetPCDomicileResult(taxpayerResult, domicile.Id) != null)
            {
                DomicileDescription = domicile.DomicileData.Municipality;
                Canton = domicile.DomicileData.Canton;
                TaxPayerDescription = taxpayer.Description;
                // The legal form comes from the taxpayer result, not the input taxpayer, so it
                // reflects what the calculation used.
                LegalForm = taxpayerResult.LegalFormType;
            }
        }

        /// <summary>
        /// Determines what the legal form of the legal body is.
        /// </summary>
        [ExportableValue("legalForm", ExportableEnumKey = "legalFormTypeCode")]
        public LegalFormType LegalForm
        {
            get { return mLegalForm; }
            private set { mLegalForm = value; }
        }

        /// <summary>
        /// Helps to get the domicile result object.
        /// </summary>
        /// <param name="taxpayerResult">The taxpayer result.</param>
        /// <param name="domicileId">The domicile id.</param>
        /// <returns>Domicile result object</returns>
        private static ProfitCapitalDomicileResult GetPCDomicileResult(ProfitCapitalTaxPayerResult taxpayerResult, int domicileId)
        {
            // A missing taxpayer result gives null, which the constructor treats as "no match".
            if (taxpayerResult == null)
            {
                return null;
            }
            else
            {
                // FirstOrDefault quietly takes the first match if a domicile id appears more than
                // once among the results.
                return taxpayerResult.DomicileResults.FirstOrDefault(d => d.DomicileId == domicileId);
            }
        }

        /// <summary>
        /// Helps to find the matching Taxpayer result
        /// </summary>
        /// <param name="variantResult">The variant result.</param>
        /// <param name="taxpayer">The taxpayer.</param>
        /// <returns>Taxpayer result of the matching type</returns>
        private static ProfitCapitalTaxPayerResult GetTaxpayerResult(ProfitCapitalVariantResult variantResult, ProfitCapitalTaxPayer taxpayer)
        {
            // When no taxpayer owns the domicile, no result is looked up.
            if (taxpayer == null)
            {
                return null;
            }
            else
            {
                // SingleOrDefault throws if the result holds two entries for the same taxpayer id.
                return variantResult.TaxPayerResults.SingleOrDefault(r => r.TaxPayerId == taxpayer.Id);
            }
        }

        /// <summary>
        /// Determines if the given taxpayer has the given domicile and returns it, otherwise null.
        /// </summary>
        /// <param name="taxpayer">The taxpayer.</param>
        /// <param name="domicileId">The domicile id.</param>
        /// <returns>Domicile data object</returns>
        private static ProfitCapitalDomicile getDomicile(ProfitCapitalTaxPayer taxpayer, int domicileId)
        {
            if (taxpayer == null)
            {
                return null;
            }
            else
            {
                // SingleOrDefault throws on a duplicate domicile id within this taxpayer.
                return taxpayer.Domiciles.SingleOrDefault(d => d.Id == domicileId);
            }
        }

        /// <summary>
        /// Gets the PC taxpayer which the given domicile belongs to.
        /// </summary>
        /// <param name="parameter">The pc ranking parameter.</param>
        /// <returns>Persons taxpayer object</returns>
        private static ProfitCapitalTaxPayer getPcTaxpayer(PCRankingParameter parameter)
        {
            // Yields null when no taxpayer holds the domicile id; the helpers above pass that null
            // along.
            return parameter.Variant.TaxPayers.FirstOrDefault(taxpayer => taxpayer.Domiciles.Any(d => d.Id == parameter.DomicileId));
        }
    }

}

/*
 * Builds a paged repartition protocol for one taxpayer of an income variant, with the taxpayer's
 * domiciles laid out as columns. Content creation reads the taxpayer and the perspective canton
 * from the report's custom parameters. When the calculator reports a repartition for that
 * taxpayer, it pairs each domicile, in Sequence order, with its result. It then writes eight
 * numbered blocks plus a parameters block per page, all named by one group id for that page.
 * Remarks and disclaimer blocks follow the last page when the general parameters ask for them, and
 * the columns per page come from the page size and the portrait layout this class always reports.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
public partial class IARepartitionProtocolDocument : ProtocolDocument
{
        /// <summary>
        /// Input variant; both taxpayers, their domiciles and the default perspective canton are
        /// read from it.
        /// </summary>
        private readonly IncomeVariant Variant;
        /// <summary>
        /// Calculation output; per-taxpayer and per-domicile results are looked up in it by
        /// taxpayer id and domicile id.
        /// </summary>
        private readonly IncomeVariantResult VariantResult;
        private readonly Collection<ColumnCountByPageSize> columnCountsByPageSize = new Collection<ColumnCountByPageSize>();
        private readonly CountryTypeLocalizer countryTypeLocalizer = new CountryTypeLocalizer();
        private readonly ReportParameterContainer parameterContainer;
        private const int MaxRowsPerBlock = 5;
        private const int LeadingColumnSpan = 2;
        private const string TaxpayerHeaderText = "Taxpayer";
        private const string CantonHeaderText = "Canton";
        private const int TrailingColumnSpan = 2;
        private const int DisclaimerColumnSpan = 4;
        public IARepartitionProtocolDocument(IncomeVariant variant, IncomeVariantResult variantResult, ReportDefinition report, ReportParameterContainer reportParameterContainer) : base(reportParameterContainer.GeneralParameters)
        {
            this.Variant = variant;
            this.VariantResult = variantResult;
            // Sets the flag on the caller's report definition itself, so the change is visible
            // outside this document.
            report.OmitFirstTransformation = true;
            this.parameterContainer = reportParameterContainer;
            // Runs after the fields are assigned, so column counts are in place before any content
            // is built.
            this.InitializeColumnCounts();
        }
        protected override ProtocolFormatType GetProtocolFormat()
        {
            return ProtocolFormatType.None;
        }
        /// <summary>
        /// Always portrait, whatever the page size, so the column count per page is always the
        /// portrait value for that size.
        /// </summary>
        public override bool GetIsLandscape(PageSizeType pageSize)
        {
            return false;
        }
        protected override void CreateProtocolDocumentContent()
        {
            this.CreateRepartitionBlocks();
        }
        /// <summary>
        /// Returns null when the "Taxpayer" parameter is missing or not an int, and then no
        /// repartition blocks are produced. SingleOrDefault throws if two parameters share the key.
        /// </summary>
        private IncomeTaxPayer SelectLeadingTaxPayer()
        {
            CustomReportParameterValue customReportParameterValue = this.parameterContainer.CustomParameters.SingleOrDefault((CustomReportParameterValue p) => p.ParameterKey == "Taxpayer");
            if (customReportParameterValue != null && customReportParameterValue.ParameterValue is int valueTaxpayerId)
            {
                if (this.Variant.TaxPayerLeading.Id == valueTaxpayerId)
                {
                    return this.Variant.TaxPayerLeading;
                }
                // Any int that does not match the leading taxpayer's id selects the second
                // taxpayer, even if it matches neither.
                return this.Variant.TaxPayerSecond;
            }
            return null;
        }
        private CantonType GetPerspectiveCanton()
        {
            CustomReportParameterValue customReportParameterValue = this.parameterContainer.CustomParameters.SingleOrDefault((CustomReportParameterValue p) => p.ParameterKey == "Canton");
            if (customReportParameterValue != null)
            {
                // A "Canton" parameter holding anything but a CantonType is rejected rather than
                // ignored.
                if (!(customReportParameterValue.ParameterValue is CantonType valueCanton))
                {
                    throw new ArgumentException(Resources.ExceptionTextInvalidPerspectiveCantonArgument);
                }
                return valueCanton;
            }
            // Without the parameter, the canton of the leading taxpayer's first domicile is used,
            // and First throws if there are no domiciles.
            return this.Variant.TaxPayerLeading.Domiciles.First().DomicileData.Canton;
        }
        private void CreateRepartitionBlocks()
        {
            IncomeTaxPayer objIncomeTaxPayer = this.SelectLeadingTaxPayer();
            CantonType canton = this.GetPerspectiveCanton();
            if (objIncomeTaxPayer != null && IACalculator.HasRepartition(objIncomeTaxPayer))
            {
                IncomeTaxPayerResult objTaxPayer = this.VariantResult.TaxPayerResults.First((IncomeTaxPayerResult p) => p.TaxPayerId == objIncomeTaxPayer.Id);
                List<IncomeDomicile> domiciles = new List<IncomeDomicile>(objIncomeTaxPayer.Domiciles).OrderBy((IncomeDomicile p) => p.Sequence).ToList();
                // Results are listed in the same order as the sorted domiciles, so index n of both
                // lists refers to the same domicile. The paging below depends on this alignment.
                List<IncomeDomicileResult> objDomicileResults = domiciles.Select((IncomeDomicile p) => objTaxPayer.DomicileResults.First((IncomeDomicileResult q) => q.DomicileId == p.Id)).ToList();
                // The main tax domicile's result is passed to the tax-factor and table blocks on
                // every page, even when that domicile is shown on another page.
                int domicileId = domiciles.First((IncomeDomicile p) => p.IsMainTaxDomicile).Id;
                IncomeDomicileResult objDomicileResult = objDomicileResults.First((IncomeDomicileResult q) => q.DomicileId == domicileId);
                PageSizeType pageSizeType = this.GetPageSize();
                bool isLandscape = this.GetIsLandscape(pageSizeType);
                int columnCount = this.GetMaxColumnsForPageSize(pageSizeType, isLandscape);
                // Number of pages needed for the domicile columns, rounded up. For example, 7
                // domiciles with 3 columns per page give ceil(7/3) = 3 pages, holding 3, 3 and 1
                // columns.
                decimal pageCount = Math.Ceiling((decimal)domiciles.Count / columnCount);
                Guid groupId;
                for (int i = 0; i < pageCount; i++)
                {
                    if (i > 0)
                    {
                        base.Protocol.AddPageBreak();
                    }
                    // Takes the first columns of what remains. Removing them at the end of the
                    // loop moves the next page's domiciles to the front.
                    List<IncomeDomicile> pageDomiciles = domiciles.Take(columnCount).ToList();
                    List<IncomeDomicileResult> pageDomicileResults = objDomicileResults.Take(columnCount).ToList();
                    // A fresh id per page names every block on that page, so the page's blocks are
                    // grouped together.
                    groupId = Guid.NewGuid();
                    string columns = groupId.ToString();
                    this.AddPartnershipBlock(columns, canton, pageDomiciles, 1);
                    this.AddTaxPayerBlock(columns, pageDomiciles, objIncomeTaxPayer, objTaxPayer, 2);
                    this.BuildRepartitionBlock(columns, canton, pageDomiciles, pageDomicileResults, objTaxPayer, 3);
                    // Only the first page passes true for the final argument.
                    this.AddRepartitionBlock(columns, canton, pageDomiciles, pageDomicileResults, objTaxPayer, objIncomeTaxPayer, 4, i == 0);
                    this.AddIncomeRepartitionBlock(columns, canton, pageDomiciles, pageDomicileResults, objIncomeTaxPayer, objTaxPayer, 5);
                    this.AddRepartitionTaxFactorsBlock(columns, pageDomiciles, pageDomicileResults, objDomicileResult, objIncomeTaxPayer, 6);
                    this.BuildRepartitionTable(columns, pageDomiciles, pageDomicileResults, objDomicileResult, objTaxPayer, 7);
                    this.AddRepartitionBlock(columns, canton, pageDomiciles, pageDomicileResults, objIncomeTaxPayer, objTaxPayer, 8);
                    this.AddParametersBlock(columns, pageDomiciles.Count);
                    // Both lists lose the same number of leading items, which keeps domiciles and
                    // results aligned for the next page.
                    domiciles.RemoveRange(pageDomiciles);
                    objDomicileResults.RemoveRange(pageDomicileResults);
                }
                // Remarks and the disclaimer come once, after all pages, and each gets its own
                // group id.
                if (!string.IsNullOrWhiteSpace(this.parameterContainer.GeneralParameters.RemarksText))
                {
                    groupId = Guid.NewGuid();
                    this.CreateRemarksBlock(groupId.ToString());
                }
                if (this.parameterContainer.GeneralParameters.WithDisclaimer)
                {
                    groupId = Guid.NewGuid();
                    this.CreateDisclaimerBlock(groupId.ToString());
                }
            }
        }
        /// <summary>
        /// Sets column widths for the parameters block. Two leading columns take 35% of the main
        /// table width, and columnCount + 2 value columns share the remaining 65% equally.
        /// </summary>
        private void AddParametersBlock(string groupId, int columnCount)
        {
            ProtocolParametersBlock objParameterBlock = new ProtocolParametersBlock{Name = groupId};
            int index = 0;
            objParameterBlock.Type.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None);
            decimal mainTableWidth = this.GetMainTableWidth();
            // The label column is 35% of the width minus the 5-unit number column, so the two
            // leading columns together fill exactly 35%.
            string labelColumnWidth = ProtocolHelper.GetMeasurementString(mainTableWidth * 0.35m - 5m);
            string numberColumnWidth = ProtocolHelper.GetMeasurementString(5m);
            objParameterBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth
            {
                Id = 0,
                Value = numberColumnWidth
            });
            objParameterBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth
            {
                Id = 1,
                Value = labelColumnWidth
            });
            int leadingColumnCount = objParameterBlock.Type.Widths.Count;
            decimal valueColumnsWidth = mainTableWidth * 0.65m;
            int valueColumnCount = columnCount + 2;
            // For example, a main width of 180 with 3 domiciles gives a number column of 5, a
            // label column of 58, and 5 value columns of 117 / 5 = 23.4 each.
            string valueColumnWidth = ProtocolHelper.GetMeasurementString(valueColumnsWidth / valueColumnCount);
            while (index < valueColumnCount)
            {
                objParameterBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth
                {
                    Id = index + leadingColumnCount,
                    Value = valueColumnWidth
                });
                index++;
            }
            base.Protocol.Parameters.Blocks.Add(objParameterBlock);
        }
    }
}

/*
 * Builds a paged protocol that compares 3a savings contracts across calculation variants, with one
 * value column per contract. CreateResultBlocks first gathers every variant's contracts into two
 * row lists, one for the leading person and one for the second person. After each variant both
 * lists are padded with dummy rows, so a given column index means the same variant in both lists.
 * The lists are then cut into pages of at most the page's column count. Each page gets three
 * numbered tables and a width block under one shared name, and a graphic block, a second width
 * block and optional remarks and disclaimer blocks follow the last page.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi;
using SelneRel.TaxCalculation.ReportingRessources.Properties;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading;

/// <summary>
/// Produces the return-on-investment protocol content. The results dictionary handed to the
/// constructor drives the column order, the paging and which optional sections appear.
/// </summary>
internal class RoiProtocolDocument : ProtocolDocument
{
    //----------------------------------------------------------------------------------------------------
    #region Private Constants

    private const decimal ReductionOfDefaultMainTableWidth = 0.35M;
    /// <summary>
    /// Plus one, this gives the six value columns per page that CreateTablesCount registers for A3
    /// portrait.
    /// </summary>
    private const int MaxTablesPerBlockOld = 5;

    #endregion

    //----------------------------------------------------------------------------------------------------
    #region Private Members

    private readonly Collection<ColumnCountByPageSize> _tablesCount;
    /// <summary>
    /// Variant results keyed by variant, enumerated in the dictionary's own order, which sets the
    /// left-to-right order of the columns. Its count also decides whether the difference row is
    /// written.
    /// </summary>
    private readonly Dictionary<Providence3ARoiVariant, Providence3ARoiVariantResult> _result;
    /// <summary>
    /// Turns an income result's partnership value into display text for the fundamentals table.
    /// </summary>
    private readonly PartnershipTypeLocalizer _partnershipLocalizer;

    #endregion

    //----------------------------------------------------------------------------------------------------
    #region Public Constructors

    public RoiProtocolDocument(Dictionary<Providence3ARoiVariant, Providence3ARoiVariantResult> result, ReportDefinition reportDefinition, ReportParameterContainer parameter)
        : base(parameter.GeneralParameters)
    {
        _result = result;
        // Filled by CreateTablesCount before any lookup through GetTablesPerPage.
        _tablesCount = new Collection<ColumnCountByPageSize>();

        // A3 and A4 portrait are registered. GetTablesPerPage uses First, so any other page size
        // or orientation throws InvalidOperationException.
        CreateTablesCount();

        _partnershipLocalizer = new PartnershipTypeLocalizer();
        reportDefinition.OmitFirstTransformation = true;
    }

    #endregion
    //----------------------------------------------------------------------------------------------------
    #region Methods

    private void CreateTablesCount()
    {
        // A3 portrait: MaxTablesPerBlockOld + 1 = 6 value columns per page.
        var columnCountByPageSize = new ColumnCountByPageSize(PageSizeType.A3, false, MaxTablesPerBlockOld + 1);
        _tablesCount.Add(columnCountByPageSize);
        // The page is A4 portrait (GetPageSize): four columns, as in the other 3a documents.
        _tablesCount.Add(new ColumnCountByPageSize(PageSizeType.A4, false, 4));
    }

    /// <summary>
    /// Every parameter block created below also uses the None format string, consistent with this
    /// value.
    /// </summary>
    protected override ProtocolFormatType GetProtocolFormat()
    {
        return ProtocolFormatType.None;
    }

    /// <summary>
    /// Always portrait whatever the page size, so GetTablesPerPage only ever looks up the portrait
    /// entries.
    /// </summary>
    public override bool GetIsLandscape(PageSizeType pageSizeType)
    {
        return false;
    }

    /// <summary>
    /// All content comes from CreateResultBlocks; nothing else is added here.
    /// </summary>
    protected override void CreateProtocolDocumentContent()
    {
        CreateResultBlocks();
    }

    /// <summary>
    /// Collects the columns, splits them into pages, writes the three result tables and a width
    /// block per page, and then appends the trailing blocks once.
    /// </summary>
    private void CreateResultBlocks()
    {
        var pageSize = GetPageSize();
        var isLandscape = GetIsLandscape(pageSize);
        var tablesPerPage = GetTablesPerPage(pageSize, isLandscape);

        // Columns are collected per person across all variants; after ZipColumns, index i of both
        // lists refers to the same variant.
        var leadingColumnSections = new List<RoiContractRow>();
        var secondColumnSections = new List<RoiContractRow>();

        foreach (var variantKeyValuePair in _result)
        {
            var variant = variantKeyValuePair.Key;
            var variantResult = variantKeyValuePair.Value;

            // A missing second person yields no rows here, and ZipColumns then fills the second
            // list with dummies.
            leadingColumnSections.AddRange(CreatePerson3aSections(variant, variantResult, variant.PersonLeading, true));
            secondColumnSections.AddRange(CreatePerson3aSections(variant, variantResult, variant.PersonSecond, false));

            // Pads the shorter list after each variant so that the next variant starts at the same
            // index in both lists. Example: leading has 3 rows and second has 1, so second gets 2
            // dummies and both lists hold 3 rows before the next variant is added.
            ZipColumns(leadingColumnSections, secondColumnSections);
        }

        // Taken once after padding, so both counts are equal; they stay fixed while the loop below
        // drains the lists.
        var leadingColumnCount = leadingColumnSections.Count;
        var secondColumnCount = secondColumnSections.Count;

        var maxInputCount = Math.Max(leadingColumnCount, secondColumnCount);

        // Decimal division so the page count can be rounded up. Example: 6 columns with 4 per page
        // gives 1.5, which rounds up to 2 pages. With no columns the loop runs zero times and no
        // result tables are written.
        var tablesToAdd = (decimal)maxInputCount / tablesPerPage;

        var loopNumberOfTablesToAdd = Math.Ceiling(tablesToAdd);

        var leadingColumns = new List<RoiContractRow>();
        var secondColumns = new List<RoiContractRow>();

        var actualNumberOfTableToAdd = 0;

        while (actualNumberOfTableToAdd < loopNumberOfTablesToAdd)
        {
            // A page break goes before every page except the first.
            if (actualNumberOfTableToAdd > 0)
            {
                Protocol.AddPageBreak();
            }

            leadingColumns.Clear();
            secondColumns.Clear();

            // The counts are not reduced inside the loop, so every page asks for up to
            // tablesPerPage rows. On the last page Take returns only what is left, and the dummy
            // loops fill up the rest. In the 6-column example the second page takes 2 real rows
            // and adds 2 dummies, so every page has the same number of columns.
            var numberOfColumnsToTake = Math.Min(Math.Max(leadingColumnCount, secondColumnCount), tablesPerPage);

            if (numberOfColumnsToTake > 0)
            {
                var leadingColumnsToTake = leadingColumnSections.Take(numberOfColumnsToTake).ToList();
                leadingColumns.AddRange(leadingColumnsToTake);
                // The taken rows are passed to RemoveRange so that the next page starts with the
                // following columns.
                leadingColumnSections.RemoveRange(leadingColumnsToTake);

                var secondColumnsToTake = secondColumnSections.Take(numberOfColumnsToTake).ToList();
                secondColumns.AddRange(secondColumnsToTake);
                secondColumnSections.RemoveRange(secondColumnsToTake);
            }

            while (leadingColumns.Count < numberOfColumnsToTake)
            {
                leadingColumns.Add(new RoiContractRow(isDummy: true));
            }

            while (secondColumns.Count < numberOfColumnsToTake)
            {
                secondColumns.Add(new RoiContractRow(isDummy: true));
            }

            // One fresh name per page, shared by that page's three tables and its width block.
            var resultBlockName = Guid.NewGuid().ToString();

            // The fundamentals use only the leading list, whose columns carry the variant-level
            // values. Block numbers 1 to 3 repeat on every page.
            CreateFundamentalsBlock(resultBlockName, leadingColumns, 1);
            CreateValueOfSavingsBlock(resultBlockName, leadingColumns, secondColumns, 2);
            CreateCalculationModelBlock(resultBlockName, leadingColumns, secondColumns, 3);
            // Widths are sized from the leading column count, which equals the second count after
            // padding.
            CreateStyleBlockBlock(resultBlockName, leadingColumns.Count);

            actualNumberOfTableToAdd++;
        }

        // The graphic block and the additional-data width block share this one name.
        var specialGuid = Guid.NewGuid().ToString();

        CreateIdSvgBlock(specialGuid);
        CreateAdditionalDataBlock(specialGuid);

        // The remarks block is written only when the remarks text has visible characters.
        if (!string.IsNullOrWhiteSpace(GeneralReportParameters.RemarksText))
        {
            CreateRemarksBlock(Guid.NewGuid().ToString());
        }

        if (GeneralReportParameters.WithDisclaimer)
        {
            CreateDisclaimerBlock(Guid.NewGuid().ToString());
        }
    }

    /// <summary>
    /// Lays out two left-aligned label columns and then one right-aligned value column without
    /// decimals for each entry in columns. The header shows each column's variant description and
    /// stays blank for dummy or unselected columns.
    /// </summary>
    private void CreateFundamentalsBlock(string guid, List<RoiContractRow> columns, int blockNumber)
    {
        var table = Protocol
            .AddBlock(guid, TableStyleType.LongList)
            .AddRow()
            .AddTable(TableStyleType.Partial, true);

        table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
        table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

        for (var index = 0; index < columns.Count; index++)
        {
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
        }

        var customHeader = new List<ProtocolCell>
        {
            new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIProtocolBlockHeaderNumber, blockNumber)),
            new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROIFundametals)
        };

        customHeader.AddRange(columns.Select(c => new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, c.IsDummy || !c.IsSelected
            ? string.Empty
            : c.Variant.Description)));

        table.AddRow(customHeader, true, RowStyleType.Neutral, null);

        // Partnership and domicile captions are strings; unselected columns get empty text from
        // the caption methods.
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIPartnership, columns.ExtractWithDummy(s => PartnershipColumnCaption(s)));

        table.AddRowWithDefaultCellStyle(null, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIDomicileIncomeTaxYear, ReportStrings.ROIDomicile, ReportStrings.ROIIncomeTaxYear), columns.ExtractWithDummy(s => DomicileIncomeTaxYearColumnCaption(s)));

        // Unselected columns, and columns without a variant result, yield null instead of an
        // income value.
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROITaxableIncomeCanton, columns.ExtractWithDummy(c => !c.IsSelected || c.VariantResult == null ? (decimal?)null : c.VariantResult.TaxableIncomeCanton));
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROITaxableIncomeFederal, columns.ExtractWithDummy(c => !c.IsSelected || c.VariantResult == null ? (decimal?)null : c.VariantResult.TaxableIncomeFederation));
    }

    /// <summary>
    /// Empty for unselected columns or columns without an income result; otherwise the localized
    /// partnership type.
    /// </summary>
    private string PartnershipColumnCaption(RoiContractRow column)
    {
        if (!column.IsSelected || column.IncomeVariantResult == null)
        {
            return string.Empty;
        }

        return _partnershipLocalizer.GetLocalizedString(column.IncomeVariantResult.Partnership);
    }

    /// <summary>
    /// Unselected columns get an empty caption; otherwise the domicile and year text is built from
    /// the column's variant.
    /// </summary>
    private string DomicileIncomeTaxYearColumnCaption(RoiContractRow column)
    {
        if (!column.IsSelected)
        {
            return string.Empty;
        }

        return GetIncomeTaxYearCaption(column.Variant);
    }

    /// <summary>
    /// Uses the same column layout as the fundamentals table. The leading and second person
    /// sections are stacked, followed by a blank row and two italic variant-level lines read from
    /// the leading columns.
    /// </summary>
    private void CreateValueOfSavingsBlock(string guid, List<RoiContractRow> leadingColumns, List<RoiContractRow> secondColumns, int blockNumber)
    {
        var table = Protocol
            .AddBlock(guid, TableStyleType.LongList)
            .AddRow()
            .AddTable(TableStyleType.Partial, true);

        table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
        table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

        for (var index = 0; index < leadingColumns.Count; index++)
        {
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
        }

        var customHeader = new List<ProtocolCell>
        {
            new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIProtocolBlockHeaderNumber, blockNumber)),
            new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROISavingData)
        };

        customHeader.AddRange(leadingColumns.Select(c => new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, c.IsDummy || !c.IsSelected
            ? string.Empty
            : c.Variant.Description)));

        table.AddRow(customHeader, true, RowStyleType.Neutral, null);

        // Either person section is left out when no variant has data for that role.
        WriteValueOfSavingsTableBody(leadingColumns, ReportStrings.ROIPersonLeading, table, true);
        WriteValueOfSavingsTableBody(secondColumns, ReportStrings.ROIPersonSecond, table, false);

        table.AddRowWithDefaultCellStyleFillWithEmptyValues();

        // Sums Payment3ANew and TaxGain over all tax payer results of the variant, so these two
        // lines cover both persons and are written only once.
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyPayment3aNew, leadingColumns.ExtractWithDummy(c => !c.IsSelected ? (decimal?)null : c.VariantResult.TaxPayerResults.Sum(t => t.Payment3ANew))).AppendFontStyle(FontStyleType.Italic);
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyTaxGain, leadingColumns.ExtractWithDummy(c => c.IsDummy || !c.IsSelected ? (decimal?)null : c.VariantResult.TaxPayerResults.Sum(t => t.TaxGain))).AppendFontStyle(FontStyleType.Italic);
    }

    /// <summary>
    /// The first selected column is the baseline and gets no value. Each later selected column gets
    /// its VariantTotal minus the baseline, and unselected columns get null. Example: selected
    /// totals 1000, 1200 and 900 give null, 200 and -100.
    /// </summary>
    private CellValueCollection CreateDifferenceRow(List<RoiContractRow> columns)
    {
        var differenceCellValues = new CellValueCollection();

        decimal? firstValue = null;

        foreach (var column in columns)
        {
            decimal? value = null;

            if (column.IsSelected)
            {
                // firstValue is set only once, so every later difference is measured against the
                // same baseline.
                if (firstValue == null)
                {
                    firstValue = column.VariantResult.VariantTotal;
                }
                else
                {
                    value = column.VariantResult.VariantTotal - firstValue.Value;
                }
            }

            differenceCellValues.CellValues.Add(value);
        }

        return differenceCellValues;
    }

    /// <summary>
    /// Writes nothing when no variant has data for the role. The second person's section begins
    /// with a blank separator row, and both sections begin with an italic person heading.
    /// </summary>
    private void WriteValueOfSavingsTableBody(List<RoiContractRow> sections, string person, ProtocolBlockTableRowColumnTable table, bool isLeading = true)
    {
        if (IsDataForThisPersonAvailable(isLeading))
        {
            if (!isLeading)
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues();
            }

            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, person).AppendFontStyle(FontStyleType.Italic);
            // The labels name the person by number: 1 the leading, 2 the second.
            table.AddRowWithDefaultCellStyle(null, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIPersonName, isLeading ? 1 : 2), sections.ExtractWithDummy(c => !c.IsSelected ? string.Empty : Providence3ARoiLogic.GetRoiPersonDescription(c.Variant, isLeading)));
            // The birth date is formatted with ToShortDateString, so it follows the current thread
            // culture. It stays null when no date is set or the column is unselected.
            table.AddRowWithDefaultCellStyle(null, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIPersonDateOfBirth, isLeading ? 1 : 2), sections.ExtractWithDummy(c => !c.PersonResult.DateOfBirth.HasValue || !c.IsSelected ? null : c.PersonResult.DateOfBirth.Value.ToShortDateString()));
            table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExistingPayment3A, sections.ExtractWithDummy(c => !c.IsSelected ? (decimal?)null : c.PersonResult.Payment3AExisting));
            table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExistingPayment3ANew, sections.ExtractWithDummy(c => !c.IsSelected ? (decimal?)null : c.PersonResult.Payment3ANew));
        }
    }

    /// <summary>
    /// The leading person's body is always written; the second person's body is written only when
    /// data exists for that role. Then come a blank row, the italic VariantTotal and, with more
    /// than one variant, the difference row.
    /// </summary>
    private void CreateCalculationModelBlock(string guid, List<RoiContractRow> leadingColumns, List<RoiContractRow> secondColumns, int blockNumber)
    {
        var table = Protocol
            .AddBlock(guid, TableStyleType.LongList)
            .AddRow()
            .AddTable(TableStyleType.Partial, true);

        table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
        table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

        for (var index = 0; index < leadingColumns.Count; index++)
        {
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
        }

        var customHeader = new List<ProtocolCell> { new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIProtocolBlockHeaderNumber, blockNumber)), new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROIModelCalculation) };
        customHeader.AddRange(leadingColumns.Select(c => new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, c.IsDummy || !c.IsSelected ? null : c.Variant.Description)));

        table.AddRow(customHeader, true, RowStyleType.Neutral, null);

        WriteCalculationModelTableBody(leadingColumns, ReportStrings.ROIPersonLeading, table);

        if (IsDataForThisPersonAvailable(false))
        {
            table.AddRowWithDefaultCellStyleFillWithEmptyValues();
            WriteCalculationModelTableBody(secondColumns, ReportStrings.ROIPersonSecond, table);
        }

        table.AddRowWithDefaultCellStyleFillWithEmptyValues();

        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIVariantTotal, leadingColumns.ExtractWithDummy(c => !c.IsSelected ? (decimal?)null : c.VariantResult.VariantTotal)).AppendFontStyle(FontStyleType.Italic);

        // With a single variant there is nothing to compare against.
        if (_result.Count > 1)
        {
            table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIVariantDifference, CreateDifferenceRow(leadingColumns));
        }
    }

    /// <summary>
    /// Writes one person's contract-level rows. Columns without a contract or a contract result
    /// give empty text or null, except starting capital and yearly payment, which give zero.
    /// </summary>
    private void WriteCalculationModelTableBody(List<RoiContractRow> sections, string person, ProtocolBlockTableRowColumnTable table)
    {
        // The UI culture name, for example de-CH, must equal exactly one LanguageCode in a
        // product's descriptions, because Single throws when there are no matches or several.
        var currentCulture = Thread.CurrentThread.CurrentUICulture.Name;

        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, person).AppendFontStyle(FontStyleType.Italic);
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIContract, sections.ExtractWithDummy(c => c.Contract == null ? string.Empty : c.Contract.Description)).AppendFontStyle(FontStyleType.Italic);

        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROISavingModel, sections.ExtractWithDummy(c => c.Contract == null || c.Contract.ProductA == null ? string.Empty : c.Contract.ProductA.LocalizedDescriptions.LocalizedStrings.Single(s => string.Equals(s.LanguageCode, currentCulture)).Text));

        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExpirationAge, sections.ExtractWithDummy(c => c.ContractResult == null ? (int?)null : c.ContractResult.ExpirationAge));
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIDuration, sections.ExtractWithDummy(c => c.ContractResult == null ? (int?)null : c.ContractResult.Duration));
        // The year uses ObjectConverter rather than the column's number converter, and the rate
        // rows use a three-decimal percent converter.
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExpiryYear, sections.ExtractWithDummy(c => c.ContractResult == null ? (int?)null : c.ContractResult.ExpiryYear)).SetCustomConverter(ObjectConverter.Default, 1, null);
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExpecteYieldRate, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.ExpectedYieldRate)).SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1, null);
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIStartingCapital, sections.ExtractWithDummy(c => c.Contract == null ? decimal.Zero : c.Contract.StartingCapital));
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyPayment, sections.ExtractWithDummy(c => c.Contract == null ? decimal.Zero : c.Contract.YearlyPayment));
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyTaxSavingsVariantCompare, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.YearlyTaxSavings));
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetPayment, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.NetPaymentPerYear));
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROITotalCapitalExpected, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.TotalCapitalExpected));
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROICapitalTaxes, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.ProvidenceCapitalTaxes));
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetCapital, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.NetCapital)).AppendFontStyle(FontStyleType.Italic);
        table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetYieldRate, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.NetYieldRate)).SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1, null);

        // A bold caption row spanning as many cells as the header row has: the two label cells
        // plus one per value column.
        var reductionInformationRow = table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyTaxesReductionInformation);
        reductionInformationRow.AppendFontStyle(FontStyleType.Bold);
        reductionInformationRow.SetColSpan(table.Rows.First().Cells.Count, 1);

        // Checked across all variants and both persons. When any contract includes reinvestment,
        // the reinvestment rows appear in every person section on every page.
        var includingReinvestment = _result.Any(s => s.Key.PersonLeading.Providence3AContracts.Any(c => c.IncludingReinvestment));
        var includingReinvestmentPartnership = _result.Any(s => s.Key.PersonSecond != null && s.Key.PersonSecond.Providence3AContracts.Any(c => c.IncludingReinvestment));

        if (includingReinvestment || includingReinvestmentPartnership)
        {
            // Blank rows set the reinvestment rows apart from the rows around them.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIReinvestment, sections.ExtractWithDummy(c => c.Contract == null || c.Contract.ProductB == null ? string.Empty : c.Contract.ProductB.LocalizedDescriptions.LocalizedStrings.Single(s => string.Equals(s.LanguageCode, currentCulture)).Text));

            table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIReinvestmentExpectedYieldRate3B, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.ExpectedYieldRate3B)).SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1, null);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIReinvestmentCapital, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.ReinvestmentCapital));

            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, string.Empty);

            table.AddRowWithDefaultCellStyle(null, ReportStrings.ROITotalCapitalInclReinvestment, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.TotalCapitalInclReinvestment)).AppendFontStyle(FontStyleType.Italic);
            table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetYieldRateAfterReinvestment, sections.ExtractWithDummy(c => c.ContractResult == null ? (decimal?)null : c.ContractResult.NetYieldRateAfterReinvestment)).SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1, null);
        }
    }

    /// <summary>
    /// Block 4: a header row, then a row of two cells with Ids 0 and 1. The second cell is flagged
    /// as Svg with the lowercase text true.
    /// </summary>
    private void CreateIdSvgBlock(string guid)
    {
        var table = Protocol
            .AddBlock(guid, TableStyleType.LongList)
            .AddRow()
            .AddTable(TableStyleType.Partial, true);

        table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
        table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

        var row = new List<ProtocolCell>
        {
            new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIProtocolBlockHeaderNumber, 4)),
            new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROIProtocolGraphicBlockTitle)
        };

        table.AddRow(row, true, RowStyleType.Neutral, null);

        var cells = new List<ProtocolCell>
        {
            new ProtocolCell { Id = "0" },
            new ProtocolCell { Id = "1", Svg = bool.TrueString.ToLowerInvariant() }
        };

        table.AddRow(cells, false, null, true);
    }

    /// <summary>
    /// Cell 0 is 5 wide, and cell 1 takes 35 percent of the main width minus 5. The other 65
    /// percent is split evenly across the value columns, whose Ids start at 2. Example: a main
    /// width of 100 with 4 columns gives 5, 30 and 16.25 for each value column.
    /// </summary>
    private void CreateStyleBlockBlock(string guid, int columnCount)
    {
        var protocolParameterCssBlock = new ProtocolParametersBlock
        {
            Name = guid
        };

        protocolParameterCssBlock.Type.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None);

        var mainWidth = GetMainTableWidth();
        var captionWidth = ProtocolHelper.GetMeasurementString(5m);
        var remainingWidth = ProtocolHelper.GetMeasurementString(mainWidth * ReductionOfDefaultMainTableWidth - 5m);

        protocolParameterCssBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth
        {
            Id = 0,
            Value = captionWidth
        });

        protocolParameterCssBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth
        {
            Id = 1,
            Value = remainingWidth
        });

        var lastCellId = protocolParameterCssBlock.Type.Widths.Count;
        var columnWidth = mainWidth * (1 - ReductionOfDefaultMainTableWidth);
        // Guards the division when there are no value columns; the loop below then adds no widths.
        var numberOfColumnsToDisplay = columnCount == 0 ? 1 : columnCount;

        var blockWidth = ProtocolHelper.GetMeasurementString(columnWidth / numberOfColumnsToDisplay);

        for (int index = 0; index < columnCount; index++)
        {
            protocolParameterCssBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth
            {
                Id = index + lastCellId,
                Value = blockWidth
            });
        }

        Protocol.Parameters.Blocks.Add(protocolParameterCssBlock);
    }

    /// <summary>
    /// Two cell widths for the block named by guid: 5, then the full main width.
    /// </summary>
    private void CreateAdditionalDataBlock(string guid)
    {
        var protocolParameterAdditionalDataBlock = new ProtocolParametersBlock
        {
            Name = guid
        };

        protocolParameterAdditionalDataBlock.Type.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None);

        var mainWidth = GetMainTableWidth();

        protocolParameterAdditionalDataBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth
        {
            Id = 0,
            Value = ProtocolHelper.GetMeasurementString(5m)
        });

        protocolParameterAdditionalDataBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth
        {
            Id = 1,
            Value = ProtocolHelper.GetMeasurementString(mainWidth)
        });

        Protocol.Parameters.Blocks.Add(protocolParameterAdditionalDataBlock);
    }

    /// <summary>
    /// Appends dummy rows to the shorter list until both lists have the same length; the lists are
    /// changed in place.
    /// </summary>
    private static void ZipColumns(List<RoiContractRow> leadingColumns, List<RoiContractRow> secondColumns)
    {
        var numberOfColumns = Math.Max(leadingColumns.Count, secondColumns.Count);

        while (leadingColumns.Count < numberOfColumns)
        {
            leadingColumns.Add(new RoiContractRow(isDummy: true));
        }

        while (secondColumns.Count < numberOfColumns)
        {
            secondColumns.Add(new RoiContractRow(isDummy: true));
        }
    }

    /// <summary>
    /// Builds one person's rows for one variant; a null person, such as a missing second person,
    /// gives an empty list. Contracts whose yearly payment, expected capital and starting capital
    /// are all zero are skipped.
    /// </summary>
    private List<RoiContractRow> CreatePerson3aSections(Providence3ARoiVariant variant, Providence3ARoiVariantResult variantResult, Providence3ARoiPerson person, bool isLeading)
    {
        var sections = new List<RoiContractRow>();

        if (person == null)
        {
            return sections;
        }

        foreach (var providence3aRoiContract in person.Providence3AContracts)
        {
            // Single throws unless the variant has exactly one tax payer result for the role and
            // exactly one contract result with this contract's id.
            var person3a = variantResult.TaxPayerResults.Single(s => s.IsLeading == isLeading);
            var contractResult = person3a.ContractResults.Single(s => s.ContractId == providence3aRoiContract.Id);

            if (providence3aRoiContract.YearlyPayment == decimal.Zero && contractResult.TotalCapitalExpected == decimal.Zero && providence3aRoiContract.StartingCapital == decimal.Zero)
            {
                continue;
            }

            // Calculated again for each kept contract from the variant's income variant.
            var incomeVariant = IACalculator.Calculate(variant.IncomeVariant);
            // sections holds only this variant's rows, so this is true just for the first kept
            // contract.
            var isFirstColumnOfVariant = !sections.Any(c => c.Variant.Id == variant.Id);
            var item = new RoiContractRow(providence3aRoiContract, contractResult, variantResult, variant, person, person3a, incomeVariant, isFirstColumnOfVariant, false);

            sections.Add(item);
        }

        return sections;
    }

    /// <summary>
    /// Returns empty text when there is no variant or no income tax payer. Single requires exactly
    /// one main tax domicile; municipality and canton are formatted first and then combined with
    /// the income variant year.
    /// </summary>
    private string GetIncomeTaxYearCaption(Providence3ARoiVariant variant)
    {
        if (variant == null || variant.IncomeTaxPayer == null)
        {
            return string.Empty;
        }

        var mainDomicile = variant.IncomeTaxPayer.Domiciles.Single(m => m.IsMainTaxDomicile);
        var domicileData = mainDomicile.DomicileData;

        var domicileCaption = string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIIncomeDomicileDescription, domicileData.Municipality, domicileData.Canton);

        return string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIDomicileIncomeTaxYear, domicileCaption, variant.IncomeVariant.Year);
    }

    /// <summary>
    /// Returns true at the first variant whose tax payer result for the role has a nonzero
    /// Prime3ANewNet, starting-capital sum or expected-capital sum. It returns false otherwise,
    /// including when there are no results, and SingleOrDefault throws if two results share the
    /// role.
    /// </summary>
    private bool IsDataForThisPersonAvailable(bool isLeading)
    {
        foreach (var variantKeyValuePair in _result)
        {
            var variant = variantKeyValuePair.Key;

            // Any variant that has a result with data for the role makes the data available.
            // Variants without such data are skipped and the next one is checked.
            var variantResult = variantKeyValuePair.Value.TaxPayerResults.SingleOrDefault(s => s.IsLeading == isLeading);

            if (variantResult != null)
            {
                var person = isLeading ? variant.PersonLeading : variant.PersonSecond;
                var totalStartingCapital = person.Providence3AContracts.Sum(p => p.StartingCapital);

                var totalCapitalExpected = variantResult.ContractResults.Sum(c => c.TotalCapitalExpected);

                if (variantResult.Prime3ANewNet != decimal.Zero || totalStartingCapital != decimal.Zero || totalCapitalExpected != decimal.Zero)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the MaxColumns of the matching entry: 6 for A3 portrait and 4 for A4 portrait.
    /// </summary>
    private int GetTablesPerPage(PageSizeType pageSizeType, bool isLandscape)
    {
        return _tablesCount.First(s => s.PageSize == pageSizeType && s.IsLandscape == isLandscape).MaxColumns;
    }

    #endregion
}

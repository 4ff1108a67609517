/*
 * Builds the fundamentals block and the tax payer block of the income and asset repartition
 * protocol, each as a block holding one nested partial table on base.Protocol. Both tables use the
 * same column layout: a block number column, a label column, a value column, one column per
 * domicile, and a trailing column. The header row is built in the same shape, with one extra empty
 * cell per domicile, so it has as many cells as the table has columns. Data rows supply only the
 * first three values. The fundamentals block reads the Variant and VariantResult state of the
 * surrounding class, while the tax payer block reads only its arguments.
 */
using System.Collections.Generic;
using System.Globalization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Calculations.Common;
using SelneRel.TaxCalculation.ReportingRessources.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
    public partial class IARepartitionProtocolDocument : ProtocolDocument
    {
        /// <summary>
        /// Adds the fundamentals block, which shows version, fiscal year and partnership type. The
        /// domicile column whose canton equals the given canton is bolded; with two domiciles, one
        /// of them in that canton, the table gets 3 + 2 + 1 = 6 columns, and only the matching
        /// domicile column is bold.
        /// </summary>
        private void AddPartnershipBlock(string title, CantonType canton, List<IncomeDomicile> domiciles, int blockNumber)
        {
            // The block's first row hosts the nested table; every column and row below is added to
            // that inner table, not to the block.
            ProtocolBlockTableRowColumnTable table = base.Protocol.AddBlock(title, TableStyleType.LongList).AddRow().AddTable(TableStyleType.Partial, true, null);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false, null, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            // The value column shows numbers in the current culture with no decimal places, which
            // also affects the fiscal year row below.
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            foreach (IncomeDomicile domicile in domiciles)
            {
                // Columns are added in list order, so the domiciles list order decides which
                // header and row cell lines up with which domicile.
                table.AddColumn(ContentAlignmentType.Left, domicile.DomicileData.Canton == canton ? FontStyleType.Bold : FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            }
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);

            List<ProtocolCell> headerCells = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, blockNumber), null, BorderStyleType.None),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionFundametals, null, BorderStyleType.None),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Empty, null, BorderStyleType.None)
            };

            // One empty header cell per domicile keeps the header row as wide as the column list
            // built above; an empty list adds no cells.
            for (int index = 0; index < domiciles.Count; ++index)
            {
                headerCells.Add(new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Empty, null, BorderStyleType.None));
            }
            headerCells.Add(new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Empty, null, BorderStyleType.None));
            table.AddRow(headerCells, true, RowStyleType.Neutral, null);
            // The first value is null because the number column is used only in the header row.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.IARepartitionFundametalsVersion, this.Variant.Description });
            // The year cell at index 2 is switched to the default object converter, so it is not
            // rendered through the value column's no-decimal-places decimal converter.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.IARepartitionFundametalsFiscalYear, this.Variant.Year }).SetCustomConverter(ObjectConverter.Default, 2, 2);
            // The partnership type is shown as a localized string rather than as the raw enum
            // value.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.IARepartitionFundametalsPartnership, new PartnershipTypeLocalizer().GetLocalizedString(this.VariantResult.Partnership) });
        }

        /// <summary>
        /// Adds the tax payer block, with the tax payer's description in the header, and rows for
        /// children count, federal tariff and one or two denominations. Unlike the fundamentals
        /// block, no domicile column is bolded and the domicile columns get no converter.
        /// </summary>
        private void AddTaxPayerBlock(string title, List<IncomeDomicile> domiciles, IncomeTaxPayer taxPayer, IncomeTaxPayerResult taxPayerResult, int blockNumber)
        {
            ProtocolBlockTableRowColumnTable table = base.Protocol.AddBlock(title, TableStyleType.LongList).AddRow().AddTable(TableStyleType.Partial, true, null);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false, null, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces, BorderStyleType.None);
            for (int index = 0; index < domiciles.Count; ++index)
            {
                table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);
            }
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, null, BorderStyleType.None);

            List<ProtocolCell> headerCells = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, blockNumber), null, BorderStyleType.None),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.IARepartitionTaxPayer, null, BorderStyleType.None),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, taxPayer.Description, null, BorderStyleType.None)
            };

            for (int index = 0; index < domiciles.Count; ++index)
            {
                headerCells.Add(new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Empty, null, BorderStyleType.None));
            }
            headerCells.Add(new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Empty, null, BorderStyleType.None));
            // SetColSpan is applied to the header row, which carries the tax payer description in
            // its third cell.
            table.AddRow(headerCells, true, RowStyleType.Neutral, null).SetColSpan(2, 2);
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.IARepartitionTaxPayerChildrenCount, taxPayerResult.ChildrenCount });
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.IARepartitionTaxPayerTariff, new TariffTypeLocalizer().GetLocalizedString(taxPayerResult.TariffFederation) });
            DenominationTypeLocalizer denominationLocalizer = new DenominationTypeLocalizer();
            string leadingDenomination = denominationLocalizer.GetLocalizedString(taxPayerResult.DenominationLeading);
            // The person count comes from the assigned persons and chooses both the denomination
            // label and whether a second denomination row follows.
            int numberPersons = FamilyCalculator.GetNumberPersons(taxPayer.AssignedPersons);
            // For a couple the count is 2, which gives the leading denomination label here and
            // also triggers the second row below; a single person gets the plain label and only
            // one row.
            string denominationLabel = numberPersons >= 2 ? ReportStrings.IARepartitionTaxPayerDenominationLeading : ReportStrings.IARepartitionTaxPayerDenomination;
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, denominationLabel, leadingDenomination }).SetColSpan(2, 2);
            // For an integer, this test (greater than 1) is the same as the one on the label (at
            // least 2), so the second row appears exactly when the leading label is used.
            if (numberPersons > 1)
            {
                string secondDenomination = denominationLocalizer.GetLocalizedString(taxPayerResult.DenominationSecond);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.IARepartitionTaxPayerDenominationSecond, secondDenomination }).SetColSpan(2, 2);
            }
        }
    }
}

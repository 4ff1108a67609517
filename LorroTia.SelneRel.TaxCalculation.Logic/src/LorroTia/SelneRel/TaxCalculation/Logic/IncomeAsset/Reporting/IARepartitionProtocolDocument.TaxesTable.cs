/*
 * Builds one block of the income and asset tax repartition protocol as a table, with a number
 * column, a label column, a total column, one column per income domicile and a final federal
 * column. BuildRepartitionTable defines the columns first, then adds a header row, an income tax
 * section and an asset tax section, and ends with a grand total row. Each row must supply one cell
 * per column in the same order, so the column layout and every row builder depend on the same list
 * of domiciles.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.Logic.ProfitCapital.Reporting;
using SelneRel.TaxCalculation.ReportingRessources.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.IncomeAsset.Reporting
{
	/// <summary>
	/// Reports the tax of an income asset.
	/// </summary>
	public partial class IARepartitionProtocolDocument : ProtocolDocument
	{
		/// <summary>
		/// Appends the specified protocol view model block.
		/// </summary>
		/// <param name="protocolViewModelBlockHeader">The protocol view model block header.</param>
		/// <param name="incomeDomiciles">The income domiciles.</param>
		/// <param name="incomeDomicileResults">The income domicile results.</param>
		/// <param name="incomeDomicileResult">The income domicile result.</param>
		/// <param name="incomeTaxPayerResult">The income tax payer result.</param>
		/// <param name="textNumber">The text number.</param>
		private void BuildRepartitionTable(string protocolViewModelBlockHeader, List<IncomeDomicile> incomeDomiciles, List<IncomeDomicileResult> incomeDomicileResults, IncomeDomicileResult incomeDomicileResult, IncomeTaxPayerResult incomeTaxPayerResult, int textNumber)
		{
			// The block is added to the protocol inherited from the base class, and the partial
			// table inside it receives all rows below.
			var protocolTable = base.Protocol.AddBlock(protocolViewModelBlockHeader, TableStyleType.LongList).AddRow().AddTable(TableStyleType.Partial, true);
			protocolTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
			protocolTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			protocolTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
			// One right-aligned numeric column is added per domicile. With two domiciles the table
			// has 3 + 2 + 1 = 6 columns, and each later row must provide six cells.
			foreach (var _ in incomeDomiciles)
			{
				protocolTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
			}

			// This is the last column, headed as the federal total. It is added after the domicile
			// columns, so it always sits at the far right.
			protocolTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);

			// header block first row
			var headerCells = new List<ProtocolCell>()
			{
				new (ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionProtocolBlockHeaderNumber, textNumber)),
				new (ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.IARepartitionTaxesFromYear, this.Variant.Year)),
				new (ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalColumn),
			};

			// The domicile header cells are built in incomeDomiciles order. The per-domicile
			// values in later rows come from incomeDomicileResults, so the two lists must line up
			// by position.
			headerCells.AddRange(incomeDomiciles.Select(this.CreateBorderedDomicileCell));
			headerCells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.IARepartitionTotalFederalColumn));
			protocolTable.AddRow(headerCells, true, RowStyleType.Neutral);

			// tax section
			protocolTable.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTaxesIncome).AppendFontStyle(FontStyleType.Bold);

			// The federal tax row is built by hand because only the federal column holds a value.
			// The number, total and domicile cells stay blank.
			var taxCells = new List<ProtocolCell>()
			{
				new (),
				new (ContentAlignmentType.Left, FontStyleType.None, false, ReportStrings.IARepartitionTaxesIncomeFederalTax.Indent(2)),
				new (ContentAlignmentType.Right, FontStyleType.None, false, string.Empty),
			};

			// One empty cell per domicile keeps this row the same width as the column layout.
			taxCells.AddRange(incomeDomiciles.Select(x => new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, false, string.Empty)));
			// This federal amount comes from the single incomeDomicileResult passed in, not from
			// the per-domicile list.
			taxCells.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, false, incomeDomicileResult.IncomeTaxesResult.FederalTax, DecimalConverter.CurrentCultureNoDecimalPlaces));
			protocolTable.AddRow(taxCells, false);

			// In these detail rows null is passed for the total and federal positions, so only the
			// domicile cells carry amounts.
			protocolTable.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesIncomeCantonTax.Indent(2), null, incomeDomicileResults.Extract(x => x.IncomeTaxesResult.CantonTax), null);
			protocolTable.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesIncomeMunicipalityTax.Indent(2), null, incomeDomicileResults.Extract(x => x.IncomeTaxesResult.MunicipalityTax), null);
			protocolTable.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesIncomeParishTotalTax.Indent(2), null, incomeDomicileResults.Extract(x => x.IncomeTaxesResult.ParishTaxTotal), null);

			// The income total is summed over incomeTaxPayerResult.DomicileResults rather than
			// over the incomeDomicileResults parameter. For example, results of 100 and 250 give a
			// total column of 350.
			var incomeTotalValue = incomeTaxPayerResult.DomicileResults.Sum(x => x.IncomeTaxesResult.TaxTotal);
			protocolTable
			.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesIncomeTotal, incomeTotalValue, incomeDomicileResults.Extract(x => x.IncomeTaxesResult.TaxTotal), incomeDomicileResult.IncomeTaxesResult.FederalTax)
			.AppendFontStyle(FontStyleType.Bold);

			// assets tax section
			protocolTable.AddRowWithDefaultCellStyleFillWithEmptyValues(null, ReportStrings.IARepartitionTaxesAssets).AppendFontStyle(FontStyleType.Bold);
			// The asset section mirrors the income section but has no federal row, and null is
			// passed for the federal position throughout.
			protocolTable.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesAssetsCantonalTax.Indent(2), null, incomeDomicileResults.Extract(x => x.AssetTaxesResult.CantonTax), null);
			protocolTable.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesAssetsMunicipalityTax.Indent(2), null, incomeDomicileResults.Extract(x => x.AssetTaxesResult.MunicipalityTax), null);
			protocolTable.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesAssetsParishTotalTax.Indent(2), null, incomeDomicileResults.Extract(x => x.AssetTaxesResult.ParishTaxTotal), null);

			// This total adds the canton, municipality and parish asset taxes of each domicile
			// result. The domicile cells in the same row show each result's
			// AssetTaxesResult.TaxTotal instead.
			var taxAssetsTotalValue = incomeTaxPayerResult.DomicileResults.Sum(x => x.AssetTaxesResult.CantonTax + x.AssetTaxesResult.MunicipalityTax + x.AssetTaxesResult.ParishTaxTotal);
			protocolTable
				.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesAssetsTotal, taxAssetsTotalValue, incomeDomicileResults.Extract(x => x.AssetTaxesResult.TaxTotal), null)
				.AppendFontStyle(FontStyleType.Bold);

			// The total column of the grand total row shows TaxPayerTotal, while the final column
			// receives the sum of TaxesTotal across the taxpayer's domicile results.
			var totalValue = incomeTaxPayerResult.DomicileResults.Sum(x => x.TaxesTotal);
			protocolTable
				.AddRowWithDefaultCellStyle(null, ReportStrings.IARepartitionTaxesTotal, incomeTaxPayerResult.TaxPayerTotal, incomeDomicileResults.Extract(x => x.TaxesTotal), totalValue)
				.AppendFontStyle(FontStyleType.Bold);
		}
	}
}

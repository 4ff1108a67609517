/*
 * Builds the protocol report for one Providence3A ROI variant, with the person contracts set out
 * as value columns on portrait A4 pages. The constructor stores the variant and its result and,
 * when an income variant exists, also runs the income calculation. It then registers the single
 * page layout, which allows four value columns. When the base class asks for content,
 * CreateContent turns each person's contracts into rows and splits them into page chunks. For each
 * chunk it adds numbered blocks under one shared GUID name, and a parameters block under the same
 * name sets their column widths. Contract blocks show per-row data, while the tax and ROI blocks
 * repeat variant-wide totals in their last columns.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;

using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.BusinessObjects.ThirdPillarSettings;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.IncomeAsset;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence3aRoi;
using LorroTia.SelneRel.TaxCalculation.Calculations.IncomeAsset;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using SelneRel.TaxCalculation.ReportingRessources.Properties;

namespace LorroTia.SelneRel.TaxCalculation.Logic.Providence3aRoi.Reporting
{
	/// <summary>
	/// Represents a Providence3a ROI protocol report document for one variant
	/// </summary>
	public class Providence3ARoiSingleVariantProtocolDocument : ProtocolDocument
	{
		/// <summary>
		/// Variant whose persons and contracts are reported; PersonLeading is read without a null
		/// check, while PersonSecond may be null.
		/// </summary>
		private readonly Providence3ARoiVariant variant;
		/// <summary>
		/// Calculated result for the variant. It supplies per-person and per-contract results,
		/// looked up by Id, and the variant-wide totals used in the tax data and ROI blocks.
		/// </summary>
		private readonly Providence3ARoiVariantResult variantResult;
		/// <summary>
		/// Income calculation result. It stays null when the variant has no income variant, and
		/// GetPartnership and GetDenomination then return null.
		/// </summary>
		private readonly IncomeVariantResult incomeVariantResult;
		private const int MandatoryColumnWidth = 5;
		/// <summary>
		/// Page layouts known to GetMaxColumns. InitializePageSizes fills it once from the
		/// constructor.
		/// </summary>
		private readonly Collection<ColumnCountByPageSize> columnCountByPageSizes = new Collection<ColumnCountByPageSize>();
		private readonly PartnershipTypeLocalizer partnershipTypeLocalizer = new PartnershipTypeLocalizer();
		private readonly DenominationTypeLocalizer denominationTypeLocalizer = new DenominationTypeLocalizer();
		private const decimal LabelWidthPercentage = 0.35m;

		/// <summary>
		/// Initializes a new instance of the <see cref="Providence3ARoiSingleVariantProtocolDocument"></see> class.
		/// </summary>
		/// <param name="variant">Variant.</param>
		/// <param name="variantResult">Variant result.</param>
		/// <param name="reportParameterContainer">Report parameter container.</param>
		public Providence3ARoiSingleVariantProtocolDocument(Providence3ARoiVariant variant, Providence3ARoiVariantResult variantResult, ReportParameterContainer reportParameterContainer) : base(reportParameterContainer.GeneralParameters) 
		{
			this.variant = variant;
			this.variantResult = variantResult;
			// The income calculation runs only when an income variant is present, so every reader
			// of incomeVariantResult must handle null.
			if (this.variant.IncomeVariant != null)
			{
				this.incomeVariantResult = IACalculator.Calculate(this.variant.IncomeVariant);
			}

			// Must run before any content is created, because GetMaxColumns reads this collection
			// and fails when it is empty.
			this.InitializePageSizes();
		}

		/// <summary>
		/// Gets the protocol format used in this report.
		/// </summary>
		/// <returns>Protocol format</returns>
		protected override ProtocolFormatType GetProtocolFormat()
		{
			// The same format type is written into each parameters block by CreateParametersBlock.
			return ProtocolFormatType.None;
		}

		/// <summary>
		/// Gets a value indicating whether the protocol should printed in landscape or portrait.
		/// </summary>
		/// <param name="pageSize">Page size.</param>
		/// <returns>Landscape true false</returns>
		public override bool GetIsLandscape(PageSizeType pageSize)
		{
			// Returns false for every page size, so GetMaxColumns always looks up a portrait
			// entry.
			return false;
		}

		/// <summary>
		/// Creates the protocol document content.
		/// </summary>
		protected override void CreateProtocolDocumentContent()
		{
			// The base class calls this hook to build the content; all of the work is done in
			// CreateContent.
			this.CreateContent();
		}

		/// <summary>
		/// Initializes all the available PageSizes and depending settings
		/// </summary>
		private void InitializePageSizes()
		{
			// A4 portrait with at most four value columns is the only layout registered, so each
			// table chunk holds four contract columns or fewer.
			ColumnCountByPageSize item = new ColumnCountByPageSize(PageSizeType.A4, false, 4);
			this.columnCountByPageSizes.Add(item);
		}

		private void CreateContent()
		{
			// Both values feed GetMaxColumns. That call throws if the current page size is not the
			// registered A4 entry.
			bool isLandscape = this.GetIsLandscape(this.GetPageSize());
			int columnCount = this.GetMaxColumns(this.GetPageSize(), isLandscape);
			var columns = new List<RoiPersonRow>();
			var secondPersonColumns = new List<RoiPersonRow>();
			// Leading person first: its rows take the leftmost columns and its page group comes
			// first.
			columns = this.GetPersonRows(this.variant.PersonLeading, true).ToList();
			// Returns an empty list when there is no second person, so the sum below then counts
			// only the leading person's rows.
			secondPersonColumns = this.GetPersonRows(this.variant.PersonSecond, false).ToList();

			var personGroups = new List<List<RoiPersonRow>>();
			// Both persons share one group, and so one set of pages, only when all their rows fit
			// in one page width. For example, 2 + 2 rows with 4 columns are merged, while 3 + 2
			// rows give two groups.
			if (secondPersonColumns.Count + columns.Count <= columnCount)
			{
				columns.AddRange(secondPersonColumns);
				personGroups.Add(columns);
			}
			else
			{
				personGroups.Add(columns);
				personGroups.Add(secondPersonColumns);
			}

			// Captured once and passed to the offer and reinvestment blocks. GetProductDescription
			// matches it exactly against each product's language codes.
			string cultureInfo = Thread.CurrentThread.CurrentUICulture.Name;
			bool firstColumns = true;

			foreach (var personList in personGroups)
			{
				// Each group after the first starts on a new page, so the two persons are never
				// mixed on one page when they could not be merged.
				if (!firstColumns)
				{
					this.Protocol.AddPageBreak();
				}

				else
				{
					firstColumns = false;
				}

				// Number of page chunks in the group. For example, 6 rows with 4 columns give
				// ceiling(1.5) = 2 chunks of 4 and 2 rows. An empty group gives 0 chunks and adds
				// nothing.
				decimal round = Math.Ceiling((decimal)personList.Count / columnCount);
				for (int i = 0; i < round; i++)
				{
					if (i > 0)
					{
						this.Protocol.AddPageBreak();
					}

					var listToUse = new List<RoiPersonRow>();
					// At most one page width of rows is taken per pass. The last chunk may be
					// smaller.
					var overallstructureLength = Math.Min(personList.Count, columnCount);
					if (overallstructureLength > 0)
					{
						listToUse.AddRange(personList.Take(overallstructureLength).ToList());
						// The taken rows are removed from the group list, so the next pass takes
						// the following rows. This mutates the lists built above.
						personList.RemoveRange(listToUse);
					}

					// The tax data block needs at least two value columns for its before and after
					// figures. With one contract it would lay out 2 + 1 columns, but its header
					// would still hold 4 cells. The dummy makes the count 2, which gives 4 columns
					// and 4 cells.
					if (listToUse.Count < 2)
					{
						listToUse.Insert(0, RoiPersonRow.CreateDummy());
					}

					// A fresh GUID names every block of this chunk. The parameters block uses the
					// same name so that its widths apply to these tables.
					Guid guid = Guid.NewGuid();
					var sectionName = guid.ToString();
					// True when any contract of either person includes reinvestment. It depends
					// only on the variant, so it is the same on every pass.
					var usePaymentMixed = this.variant.PersonLeading.Providence3AContracts.Any(x => x.IncludingReinvestment) || (this.variant.PersonSecond != null && this.variant.PersonSecond.Providence3AContracts.Any(x => x.IncludingReinvestment));

					// Numbers the block headers in order. Trace: fundamentals 1, model 2, offer 3,
					// then reinvestment 4 if present, tax data 4 or 5, and ROI 5 or 6. The ROI
					// block takes the value without incrementing it.
					int blockCount = 1;
					this.CreateFundamentalsBlock(sectionName, listToUse, blockCount++);
					this.CreateProvidenceModelBlock(sectionName, listToUse, blockCount++);
					this.CreateOfferBlock(sectionName, listToUse, blockCount++, cultureInfo);
					// The reinvestment block and the extra ROI rows below appear only together,
					// based on the same flag.
					if (usePaymentMixed)
					{
						this.CreateReinvestmentBlock(sectionName, listToUse, blockCount++, cultureInfo);
					}

					// Only the column count is passed: the tax figures are variant-wide totals, so
					// they repeat unchanged on every chunk.
					this.CreateTaxDataBlock(sectionName, listToUse.Count, blockCount++);

					// With reinvestment the ROI block gets its own page, since the extra
					// reinvestment rows make the pages longer.
					if (usePaymentMixed)
					{
						this.Protocol.AddPageBreak();
					}

					this.CreateReturnOfInvestmentBlock(sectionName, listToUse.Count, blockCount, usePaymentMixed);
					// Added after the tables of this chunk. It sets widths for 2 + count columns
					// under the chunk's block name.
					this.CreateParametersBlock(sectionName, listToUse.Count);
				}
			}

			// Remarks and disclaimer are added once, after all chunks, each under its own block
			// name.
			if (!string.IsNullOrWhiteSpace(this.GeneralReportParameters.RemarksText))
			{
				Guid guid = Guid.NewGuid();
				this.CreateRemarksBlock(guid.ToString());
			}

			if (this.GeneralReportParameters.WithDisclaimer)
			{
				Guid guid = Guid.NewGuid();
				this.CreateDisclaimerBlock(guid.ToString());
			}
		}

		/// <summary>
		/// Creates the top header table, containing basic inforamtions about contract
		/// </summary>
		/// <param name="blockName">Block name.</param>
		/// <param name="columns">PersonList with section columns</param>
		/// <param name="sectionNumber">Current section number</param>
		private void CreateFundamentalsBlock(string blockName, List<RoiPersonRow> columns, int sectionNumber)
		{
			// Every table block follows the same layout: two left-aligned label columns, then one
			// right-aligned, whole-number column per row in the chunk.
			var blockProtocol = this.Protocol.AddBlock(blockName, TableStyleType.LongList);
			var blockTable = blockProtocol.AddRow().AddTable(TableStyleType.Partial, true);

			blockTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
			blockTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			int i = 0;
			// One value column per chunk row, dummy included, so the table width matches the
			// header cells added below.
			while (i < columns.Count)
			{
				blockTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
				i++;
			}

			// Header cells: the block number, the block title, then one cell per value column from
			// CreatePersonCell.
			var rowContent = new List<ProtocolCell>()
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIBlockHeaderNumber, sectionNumber)),
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROIFundametals),
			};

			rowContent.AddRange(columns.Select(this.CreatePersonCell));
			blockTable.AddRow(rowContent, true, RowStyleType.Neutral);
			// Partnership and domicile are variant-level. The getters fill them only on
			// IsSecondary rows and leave the other columns empty.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIPartnership, columns.ExtractWithDummy(this.GetPartnership));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIDomicile, columns.ExtractWithDummy(this.GetDomicile));
			// Person-level values are filled only on rows flagged IsSecondary; the other rows stay
			// empty.
			// The persons by number (1 the leading, 2 the second) whose columns the row holds.
			var persons = string.Join(", ", columns.Where(a => !a.IsDummy).Select(a => a.IsPrimary ? 1 : 2).Distinct());
			// The label gets the list of person numbers. For example, a merged group of both
			// persons gives "1, 2", and the leading person alone gives "1".
			blockTable.AddRowWithDefaultCellStyle(null, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIPersonDateOfBirth, persons), columns.ExtractWithDummy(a => !a.IsSecondary ? null : DateTimeToStringConverter.ShortDate.Convert(a.PersonResult.DateOfBirth)));
			// Denomination is resolved through the income calculation result, matched to the
			// person by Id.
			blockTable.AddRowWithDefaultCellStyle(null, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIPersonDenomination, persons), columns.ExtractWithDummy(this.GetPersonDenomination));
		}

		/// <summary>
		/// Creates the overall contract figures table
		/// </summary>
		/// <param name="blockName">Block name.</param>
		/// <param name="columns">PersonList with section columns</param>
		/// <param name="sectionNumber">Current section number</param>
		private void CreateProvidenceModelBlock(string blockName, List<RoiPersonRow> columns, int sectionNumber)
		{
			// Same column layout as the fundamentals block, so the columns line up across the
			// blocks of a chunk.
			var blockProtocol = this.Protocol.AddBlock(blockName, TableStyleType.LongList);
			var blockTable = blockProtocol.AddRow().AddTable(TableStyleType.Partial, true);

			blockTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
			blockTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			int i = 0;
			while (i < columns.Count)
			{
				blockTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
				i++;
			}

			var rowContent = new List<ProtocolCell>()
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIBlockHeaderNumber, sectionNumber)),
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROITitleProvidenceModel),
			};

			// CreatePensionCell builds the same cell as CreatePersonCell: a person description
			// only on non-dummy IsSecondary rows.
			rowContent.AddRange(columns.Select(this.CreatePensionCell));
			blockTable.AddRow(rowContent, true, RowStyleType.Neutral);
			// Person totals are shown once per person, on the IsSecondary row, rather than on
			// every contract column.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROITotalYearlyPayments, columns.ExtractWithDummy(a => !a.IsSecondary ? null : a.PersonResult.Payment3ANew));
			// Existing capital is the sum of StartingCapital over all of the person's contracts,
			// including any that GetPersonRows skipped because they had zero values.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExistingCapital, columns.ExtractWithDummy(a => !a.IsSecondary ? null : (decimal?)a.Person.Providence3AContracts.Sum(c => c.StartingCapital)));
		}

		/// <summary>
		/// Creates the our offer table for a contract.
		/// </summary>
		/// <param name="blockName">Block name.</param>
		/// <param name="columns">PersonList with section columns</param>
		/// <param name="sectionNumber">Current section number</param>
		/// <param name="cultureInfo">Culture info. Language</param>
		private void CreateOfferBlock(string blockName, List<RoiPersonRow> columns, int sectionNumber, string cultureInfo)
		{
			var blockProtocol = this.Protocol.AddBlock(blockName, TableStyleType.LongList);
			var blockTable = blockProtocol.AddRow().AddTable(TableStyleType.Partial, true);

			blockTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
			blockTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			int i = 0;
			while (i < columns.Count)
			{
				blockTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
				i++;
			}

			var rowContent = new List<ProtocolCell>()
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIBlockHeaderNumber, sectionNumber)),
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROITitleOurOffer),
			};

			// From here on the rows are per contract, so every non-dummy column has its own
			// values.
			rowContent.AddRange(columns.Select(this.CreatePersonCell));
			blockTable.AddRow(rowContent, true, RowStyleType.Neutral);
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIContract, columns.ExtractWithDummy(a => a.Contract.Description)).AppendFontStyle(FontStyleType.Bold);
			// The dummy row has no contract, so it shows an empty product text instead of calling
			// GetProductDescription.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROISavingModel, columns.ExtractWithDummy(a => a.Contract == null ? string.Empty : this.GetProductDescription(a.Contract.ProductA, cultureInfo)));
			// Contract-result values use null propagation, so a row without a contract result
			// shows an empty cell.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExpirationAge, columns.ExtractWithDummy(a => a.ContractResult?.ExpirationAge));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIDuration, columns.ExtractWithDummy(a => a.ContractResult?.Duration));
			// The expiry year is printed with the plain object converter instead of the table's
			// whole-number decimal format.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExpiryYear, columns.ExtractWithDummy(a => a.ContractResult?.ExpiryYear)).SetCustomConverter(ObjectConverter.Default, 1);
			// Rates are printed as percentages with three decimals instead of the column default.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIExpecteYieldRate, columns.ExtractWithDummy(a => a.ContractResult?.ExpectedYieldRate)).SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1);
			// A missing contract shows 0 here, not an empty cell as for the contract-result rows.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIStartingCapital, columns.ExtractWithDummy(a => a.Contract == null ? 0 : a.Contract.StartingCapital));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyPayment, columns.ExtractWithDummy(a => a.Contract == null ? 0 : a.Contract.YearlyPayment));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyTaxSavingsSingleVariant, columns.ExtractWithDummy(a => a.ContractResult?.YearlyTaxSavings));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIGuaranteedMaturityCapital, columns.ExtractWithDummy(a => a.Contract == null ? decimal.Zero : a.Contract.GuaranteedMaturityCapital));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROISurplusMaturityCapital, columns.ExtractWithDummy(a => a.Contract == null ? decimal.Zero : a.Contract.SurplusMaturityCapital));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROITotalCapitalExpected, columns.ExtractWithDummy(a => a.ContractResult?.TotalCapitalExpected));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROICapitalTaxes, columns.ExtractWithDummy(a => a.ContractResult?.ProvidenceCapitalTaxes));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetCapital, columns.ExtractWithDummy(a => a.ContractResult?.NetCapital));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetYieldRate, columns.ExtractWithDummy(a => a.ContractResult?.NetYieldRate)).SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1);
			// A trailing note row with no values, set bold italic.
			var newRow = blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyTaxesReductionInformation); 
			newRow.AppendFontStyle(FontStyleType.Bold | FontStyleType.Italic);

			// The header row has 2 + value-column cells. For example, two contracts give 4, and
			// that count sets the note's column span.
			var columnCount = blockTable.Rows.First().Cells.Count;
			newRow.SetColSpan(columnCount, 1);
		}

		/// <summary>
		/// Creates the reinvestment table for the variant
		/// </summary>
		/// <param name="blockName">Block name.</param>
		/// <param name="columns">PersonList with section columns</param>
		/// <param name="sectionNumber">Current section number</param>
		/// <param name="cultureInfo">Culture info. Language</param>
		private void CreateReinvestmentBlock(string blockName, List<RoiPersonRow> columns, int sectionNumber, string cultureInfo)
		{
			// Built only when some contract includes reinvestment, and it uses the same column
			// layout as the offer block.
			var blockProtocol = this.Protocol.AddBlock(blockName, TableStyleType.LongList);
			var blockTable = blockProtocol.AddRow().AddTable(TableStyleType.Partial, true);

			blockTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
			blockTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			int i = 0;
			while (i < columns.Count)
			{
				blockTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
				i++;
			}

			var rowContent = new List<ProtocolCell>()
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIBlockHeaderNumber, sectionNumber)),
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROIReinvestment),
			};

			rowContent.AddRange(columns.Select(this.CreatePersonCell));
			blockTable.AddRow(rowContent, true, RowStyleType.Neutral);
			// Describes the reinvestment product (ProductB), while the offer block shows ProductA.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROISavingModelReinvestment, columns.ExtractWithDummy(a => a.Contract == null ? string.Empty : this.GetProductDescription(a.Contract.ProductB, cultureInfo)));
			// Reinvestment totals come from each contract result and stay empty when it is
			// missing.
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROITotalCapitalInclReinvestment, columns.ExtractWithDummy(a => a.ContractResult?.TotalCapitalInclReinvestment));
			blockTable.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetYieldRateAfterReinvestment, columns.ExtractWithDummy(a => a.ContractResult?.NetYieldRateAfterReinvestment)).SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals);
		}

		/// <summary>
		/// Creates the Tax data for different contracts
		/// </summary>
		/// <param name="blockName">Block name.</param>
		/// <param name="taxPayerCount">number of contracts</param>
		/// <param name="sectionNumber">Section number.</param>
		private void CreateTaxDataBlock(string blockName, int taxPayerCount, int sectionNumber)
		{
			// Number of empty header cells before the two figure columns. For example, 4 value
			// columns give 2 blanks, then the before and after headers, for 2 + 2 + 2 = 6 cells.
			// This needs at least two value columns.
			int columnCount = taxPayerCount - 2;

			var protocol = this.Protocol.AddBlock(blockName, TableStyleType.LongList);
			var table = protocol.AddRow().AddTable(TableStyleType.Partial, true);
			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			int i = 0;
			// Same column count as the contract blocks of the chunk, so the last two columns line
			// up with the rightmost contracts.
			while (i < taxPayerCount)
			{
				table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
				i++;
			}

			var rowContent = new List<ProtocolCell>() 
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIBlockHeaderNumber, sectionNumber)),
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROITitleTaxData),
			};

			int j = 0;
			while (j < columnCount)
			{
				rowContent.Add(new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, null));
				j++;
			}

			// The two rightmost columns compare the taxes without and with the new payments.
			rowContent.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.ROITaxesBefore));
			rowContent.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.ROITaxesAfter));
			table.AddRow(rowContent, true, RowStyleType.Neutral);
			// Before sums only the existing payments; after adds the new ones. A null payment
			// counts as 0. The dummy values pad the row so the figures land in the last two
			// columns.
			table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIYearlyPayments, RowHelper.GetDummyValues(columnCount), this.variantResult.TaxPayerResults.Sum(a => a.Payment3AExisting.GetValueOrDefault()), this.variantResult.TaxPayerResults.Sum(a => a.Payment3ANew.GetValueOrDefault() + a.Payment3AExisting.GetValueOrDefault()));
			// Canton and federal taxable income, and total taxes, come from the variant result for
			// both states.
			table.AddRowWithDefaultCellStyle(null, ReportStrings.ROITaxableIncomeCanton, RowHelper.GetDummyValues(columnCount), variantResult.TaxableIncomeCanton, variantResult.TaxableIncomeCantonIncludingInvestments);
			table.AddRowWithDefaultCellStyle(null, ReportStrings.ROITaxableIncomeFederal, RowHelper.GetDummyValues(columnCount), variantResult.TaxableIncomeFederation, variantResult.TaxableIncomeFederationIncludingInvestments);
			table.AddRowWithDefaultCellStyle(null, ReportStrings.ROITaxesTotal, RowHelper.GetDummyValues(columnCount), variantResult.TaxesTotal, variantResult.TaxesTotalIncludingInvestments);
			// Marginal rate, tax gain and net investment have only an after value, so the before
			// column stays empty.
			table.AddRowWithDefaultCellStyle(null, ReportStrings.ROIMarginTaxRate, RowHelper.GetDummyValues(columnCount), null, variantResult.MarginalTaxRateIncludingInvestments).SetCustomConverter(DecimalConverter.CurrentCulturePercent);
			// Tax gain and net investment are summed over all tax payers of the variant.
			table.AddRowWithDefaultCellStyle(null, ReportStrings.ROITaxGain, RowHelper.GetDummyValues(columnCount), null, this.variantResult.TaxPayerResults.Sum(a => a.TaxGain));
			table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetInvestment, RowHelper.GetDummyValues(columnCount), null, this.variantResult.TaxPayerResults.Sum(a => a.Prime3ANewNet));
		}

		/// <summary>
		/// Creates the ROI (Return Of investment) calculation table.
		/// </summary>
		/// <param name="blockName">Block name.</param>
		/// <param name="taxPayerCount">TaxPayerCount</param>
		/// <param name="sectionNumber">Section number.</param>
		/// <param name="usePaymentMixed">True false.</param>
		private void CreateReturnOfInvestmentBlock(string blockName, int taxPayerCount, int sectionNumber, bool usePaymentMixed)
		{
			// Blank header cells before one final figure column. With n value columns this gives 2
			// + (n - 1) + 1 = n + 2 cells, matching the n + 2 columns.
			int columnCount = taxPayerCount - 1;

			var protocol = this.Protocol.AddBlock(blockName, TableStyleType.LongList);
			var table = protocol.AddRow().AddTable(TableStyleType.Partial, true);
			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			int i = 0;
			while (i < taxPayerCount)
			{
				table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
				i++;
			}

			var rowContent = new List<ProtocolCell>()
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.ROIBlockHeaderNumber, sectionNumber)),
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ROITitleReturnOfInvestmentCalculation),
			};

			var counter = 0;
			while (counter < columnCount)
			{
				var item = new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, null);
				rowContent.Add(item);
				counter++;
			}

			// The last header cell is blank; that column carries the single figure of each row
			// below.
			rowContent.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, null));
			table.AddRow(rowContent, true, RowStyleType.Neutral);
			// Span used for each explanatory label so that it reaches across the value columns
			// ahead of the one figure.
			int columnCountPlusOne = columnCount + 1;
			// Built from the sum of NetPaymentPerYear over every contract (null counts as 0) and
			// the longest Duration among all contracts, both formatted as whole numbers.
			var netInvestmentExplanation = string.Format(
				CultureInfo.CurrentCulture,
				ReportStrings.ROINetInvestmentExplain,
				DecimalConverter.CurrentCultureNoDecimalPlaces.Convert(this.variantResult.TaxPayerResults.Sum(a => a.ContractResults.Sum(c => c.NetPaymentPerYear.GetValueOrDefault()))),
				DecimalConverter.CurrentCultureNoDecimalPlaces.Convert(this.variantResult.TaxPayerResults.Max(a => a.ContractResults.Max(c => c.Duration))));

			// Each ROI row shows one variant-wide figure, the net capital after taxes here, next
			// to a wide explanatory label.
			table.AddRowWithDefaultCellStyle(null, netInvestmentExplanation, variantResult.NetCapitalAfterTaxes).SetColSpan(columnCountPlusOne, 1);

			// Net yield after taxes, printed as a percentage with three decimals.
			var rowForNetROI = table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetROIExplain, variantResult.NetYieldRateAfterTaxes);
			rowForNetROI.SetColSpan(columnCountPlusOne, 1);
			rowForNetROI.SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1);

			// Shows the gross conventional yield rate as the comparison figure.
			var row = table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetInterestRateExplain, variantResult.GrossYieldRateConventional);
			row.SetColSpan(columnCountPlusOne, 1);
			row.SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1);

			// Without reinvestment the block ends after its three base rows.
			if(usePaymentMixed == false)
			{
				return;
			}
				
			// An empty spacer row, then a heading row that has a label but no value.
			table.AddRowWithDefaultCellStyleFillWithEmptyValues();
			table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetKindReinvestmentExplain, null).SetColSpan(columnCountPlusOne, 1);
			// Explanation built from the summed net new premiums (Prime3ANewNet) of all tax
			// payers.
			var maturityCapitalExplanation = string.Format(
				CultureInfo.CurrentCulture,
				ReportStrings.ROINetMaturityCapitalExplain,
				DecimalConverter.CurrentCultureNoDecimalPlaces.Convert(this.variantResult.TaxPayerResults.Sum(a => a.Prime3ANewNet)));

			// The variant total is paired with the maturity capital explanation.
			table.AddRowWithDefaultCellStyle(null, maturityCapitalExplanation, variantResult.VariantTotal).SetColSpan(columnCountPlusOne, 1);
			var rowForROIExplain = table.AddRowWithDefaultCellStyle(null, ReportStrings.ROINetROIExplain, variantResult.NetYieldRateAfterReinvestment);
			rowForROIExplain.SetColSpan(columnCountPlusOne, 1);
			rowForROIExplain.SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1);
			// Reinvestment counterpart of the conventional yield row above.
			var rowForConventionalReinvestment = table.AddRowWithDefaultCellStyle(null, ReportStrings.RONetConventionalReinvestmentExplain, variantResult.GrossYieldRateConventionalIncludingInvestments);
			rowForConventionalReinvestment.SetColSpan(columnCountPlusOne, 1);
			rowForConventionalReinvestment.SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals, 1);
		}

		/// <summary>
		/// Creates the parameter block and adds it to the protocol parameter data
		/// </summary>
		/// <param name="blockName">Block name.</param>
		/// <param name="columnCount">Column count.</param>
		private void CreateParametersBlock(string blockName, int columnCount)
		{
			const int mandatoryLabelsDataColumIndex = 0;
			const int mandatoryValuesColumnIndex = 1;
			const decimal labelWidthPercentage = 0.35m;
			// Column widths are portions of the main table width, and they add up to it: 5 + (35%
			// - 5) + 65% = 100%.
			decimal mainTableWidth = GetMainTableWidth();

			var protocolParametersBlock = new ProtocolParametersBlock { Name = blockName };
			// For example, a main width of 180 gives 180 × 0.35 − 5 = 58 for column 1.
			var labelWidth = ProtocolHelper.GetMeasurementString((mainTableWidth * labelWidthPercentage) - 5);
			var mandatoryValueWidth = ProtocolHelper.GetMeasurementString(5m);
			// Column 0 is fixed at 5 and column 1 gets the computed label width. The 5 taken off
			// the label width keeps the total unchanged.
			protocolParametersBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = mandatoryLabelsDataColumIndex, Value = mandatoryValueWidth });
			protocolParametersBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = mandatoryValuesColumnIndex, Value = labelWidth });
			// Value columns are numbered after the two fixed entries, starting at Id 2.
			var startUserColumnsIndex = protocolParametersBlock.Type.Widths.Count;
			decimal variableWidth = mainTableWidth * 0.65m;
			// The remaining 65% is split evenly. For example, 180 × 0.65 / 4 = 29.25 per column.
			// The count comes from the chunk, which holds at least two rows, so it is never zero
			// here.
			var valueWidth = ProtocolHelper.GetMeasurementString(variableWidth / columnCount);
			{
				int index = 0;
				while (index < columnCount)
				{
					var width = new ProtocolParametersBlockTypeTdWidth() { Id = index + startUserColumnsIndex, Value = valueWidth };
					protocolParametersBlock.Type.Widths.Add(width);
					index++;
				}
			}

			// The type name uses the same format that GetProtocolFormat returns.
			protocolParametersBlock.Type.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None);
			// The block is registered with the protocol parameters and linked to the chunk's
			// tables by the shared name.
			this.Protocol.Parameters.Blocks.Add(protocolParametersBlock);
		}

		/// <summary>
		/// Gets the product description from a given product.
		/// </summary>
		/// <param name="product">Product hold.</param>
		/// <param name="cultureInfoName">CultureInfo copy.</param>
		/// <returns>Product description</returns>
		private string GetProductDescription(ThirdPillarProduct product, string cultureInfoName)
		{
			if (product != null)
			{
				// Exact, case-sensitive match on the full culture name, for example "de-CH"
				// against "de-CH". SingleOrDefault throws if two descriptions share the code.
				var localized = product.LocalizedDescriptions.LocalizedStrings.SingleOrDefault(a => string.Equals(a.LanguageCode, cultureInfoName));
				if (localized != null)
				{
					return localized.Text;
				}
			}

			// A null product or a missing language match both give an empty string, never null.
			return string.Empty;
		}

		/// <summary>
		/// Gets the denomination of a given type.
		/// </summary>
		/// <param name="person">Person with correct type.</param>
		/// <returns>Localized denomination.</returns>
		private string GetDenomination(Providence3ARoiPerson person)
		{
			IncomeTaxPayerResult data = default;
			// Without the income calculation or an income tax payer there is no denomination, and
			// the method returns null.
			if (this.incomeVariantResult != null)
			{
				if (this.variant.IncomeTaxPayer != null)
				{
					DenominationType? denominationType = null;
					// Exactly one income tax-payer result must match the variant's income tax
					// payer; Single throws otherwise.
					data = this.incomeVariantResult.TaxPayerResults.Single(this.IsRelevantTaxPayer);
					// The person is matched by Id, first against the leading person and then
					// against the second; each match reads its own denomination field.
					if (person.Id == this.variant.PersonLeading.Id)
					{
						denominationType = data.DenominationLeading;
					}
					else if (person.Id == this.variant.PersonSecond.Id)
					{ 
						denominationType = data.DenominationSecond;
					}

					if (denominationType.HasValue)
					{
						return this.denominationTypeLocalizer.GetLocalizedString(denominationType.Value);
					}
				}
			}

			// Also reached when the matched denomination has no value.
			return null;
		}

		/// <summary>
		/// Returns a collection with a single entry or two entries in the required order
		/// </summary>
		/// <param name="person">Higher priority person</param>
		/// <param name="isLeading">True if person is leading.</param>
		/// <returns>Person data.</returns>
		private List<RoiPersonRow> GetPersonRows(Providence3ARoiPerson person, bool isLeading)
		{
			var columns = new List<RoiPersonRow>();
			// A missing person gives no rows. CreateContent relies on this for the optional second
			// person.
			if (person == null)
			{
				return columns;
			}

			foreach (var contract in person.Providence3AContracts)
			{
				// The person's result must exist exactly once in the variant result, and likewise
				// each contract result below; Single throws otherwise.
				var currentPerson = this.variantResult.TaxPayerResults.Single(a => a.PersonId == person.Id);
				var currentContract = currentPerson.ContractResults.Single(a => a.ContractId == contract.Id);

				// A contract is skipped only when its yearly payment, expected total capital and
				// starting capital are all zero.
				if (contract.YearlyPayment == decimal.Zero)
				{
					if (currentContract.TotalCapitalExpected == 0 && contract.StartingCapital == decimal.Zero)
					{
						continue;
					}
				}

				// The fifth argument is true only for the person's first kept row, and the sixth
				// only for the leading person's first kept row.
				var result = new RoiPersonRow(contract, currentContract, person, currentPerson, columns.Count == 0, isLeading);
				columns.Add(result);
				// Cleared after the first kept row, so no later row of this person passes true as
				// the sixth argument.
				isLeading = false;
			}

			return columns;
		}

		/// <summary>
		/// Gets how many number of columns can be shown per page.
		/// </summary>
		/// <param name="pageSize">Specifies the prementioned page size.</param>
		/// <param name="isLandscape">Specifies if page is horizontal or vertical/</param>
		/// <returns>Maximum number of columns.</returns>
		private int GetMaxColumns(PageSizeType pageSize, bool isLandscape)
		{
			// First throws when no entry matches. Only A4 portrait is registered, so any other
			// page size stops report creation.
			return this.columnCountByPageSizes.First(a => a.PageSize == pageSize && a.IsLandscape == isLandscape).MaxColumns;
		}

		/// <summary>
		/// Creates the cell.
		/// </summary>
		/// <param name="person">Person object.</param>
		/// <returns>Protocol cell</returns>
		private ProtocolCell CreatePersonCell(RoiPersonRow person)
		{
			var alignment = ContentAlignmentType.Right;
			var styleType = FontStyleType.None;
			var value = true;
			// Dummy rows and rows not flagged IsSecondary get an empty header cell, so each person
			// is named once.
			var data = !person.IsSecondary || person.IsDummy ? null : Providence3ARoiLogic.GetRoiPersonDescription(this.variant, person.Person);
			return new ProtocolCell(alignment, styleType, value, data);
		}

		/// <summary>
		/// Gets a result collection over the persons partnership.
		/// </summary>
		/// <param name="person">Person Container.</param>
		/// <returns>result</returns>
		private string GetPartnership(RoiPersonRow person)
		{
			// Partnership is a single value for the whole income variant, shown on each
			// IsSecondary row.
			if (!person.IsSecondary || this.incomeVariantResult == null)
			{
				return null;
			}

			return this.partnershipTypeLocalizer.GetLocalizedString(this.incomeVariantResult.Partnership);
		}

		/// <summary>
		/// Gets the region.
		/// </summary>
		/// <param name="person">Person Container.</param>
		/// <returns>Region string.</returns>
		private string GetDomicile(RoiPersonRow person)
		{
			if (!person.IsSecondary)
			{
				return null;
			}

			// Domicile text comes from the variant result and is the same for every IsSecondary
			// row.
			return this.variantResult.IncomeDomicileDescription;
		}

		/// <summary>
		/// Gets the denomination from a spefic contract.
		/// </summary>
		/// <param name="person">Person data.</param>
		/// <returns>Denomination report.</returns>
		private string GetPersonDenomination(RoiPersonRow person)
		{
			// The denomination is looked up only for IsSecondary rows; all other rows stay empty,
			// like the other person-level rows.
			return !person.IsSecondary ? null : this.GetDenomination(person.Person);
		}

		/// <summary>
		/// Creates the pension cell.
		/// </summary>
		/// <param name="person">Person Container.</param>
		/// <returns>Protocol cell</returns>
		private ProtocolCell CreatePensionCell(RoiPersonRow person)
		{
			var alignment = ContentAlignmentType.Right;
			var styleType = FontStyleType.None;
			var value = true;
			var data = !person.IsSecondary || person.IsDummy ? null : Providence3ARoiLogic.GetRoiPersonDescription(this.variant, person.Person);
			return new ProtocolCell(alignment, styleType, value, data);
		}

		/// <summary>
		/// Provides a filter that retrieves the calculation data of only the relevant person
		/// </summary>
		/// <param name="taxPayerResult">TaxPayerResult container.</param>
		/// <returns>Contract data</returns>
		private bool IsRelevantTaxPayer(IncomeTaxPayerResult taxPayerResult)
		{
			// Used as the Single predicate in GetDenomination. It is called only after
			// IncomeTaxPayer has been checked for null.
			return taxPayerResult.TaxPayerId == this.variant.IncomeTaxPayer.Id;
		}
	}
}

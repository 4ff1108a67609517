/*
 * Builds a printable protocol of a self-employed contribution calculation from two inputs: the
 * variant the user entered and the result computed from it. When the base class calls the content
 * hook, five block builders run in a fixed order, and each appends one four-column table to the
 * shared Protocol. Remarks and disclaimer blocks follow only when the general report parameters
 * ask for them. Every table has a left label column and right-aligned value columns that show zero
 * as empty. Deductions are negated before display so they read as subtractions beneath the
 * positive lines.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Properties;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects.Providence.Result.OasiSelfEmployed;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace LorroTia.SelneRel.Modules.OasiSelfEmployed.Logic.Reporting
{
	/// <summary>
	/// The <see cref="OasiSelfEmployedProtocolDocument"/> can create a <see cref="ProtocolDocument"/> for the
	/// Oasi Self-employed calculation.
	/// </summary>
	internal class OasiSelfEmployedProtocolDocument : ProtocolDocument
	{
		/// <summary>
		/// Input values as entered by the user. The constructor stores it without checks, and every
		/// block builder dereferences it directly.
		/// </summary>
		private readonly BusinessObjects.OasiSelfEmployed variant;
		/// <summary>
		/// Computed figures for the variant. Derived lines and all bold totals come from here and
		/// are never recomputed in this class.
		/// </summary>
		private readonly OasiSelfEmployedResult variantResult;

		/// <summary>
		/// Only stores the references. Nothing is rendered until the base class invokes
		/// CreateProtocolDocumentContent.
		/// </summary>
		public OasiSelfEmployedProtocolDocument(
			GeneralReportParameters generalReportParameters,
			BusinessObjects.OasiSelfEmployed variant,
			OasiSelfEmployedResult variantResult)
			: base(generalReportParameters)
		{
			this.variant = variant;
			this.variantResult = variantResult;
		}

		/// <summary>
		/// The call order here is the order the blocks appear in the output. Each block is keyed by
		/// a fresh GUID string, so the keys never collide between blocks.
		/// </summary>
		protected override void CreateProtocolDocumentContent()
		{
			this.CreatePersonBlock();
			this.CreateParameterBlock();
			this.CreateIncomeDeterminingBlock();
			this.CreateEquityCapitalBlock();
			this.CreateResultBlock();

			// create remarks if user inserted any remarks.
			if (!string.IsNullOrWhiteSpace(this.GeneralReportParameters.RemarksText))
			{
				// A remarks text of only spaces or line breaks counts as empty, so no remarks
				// block is added.
				this.CreateRemarksBlock(Guid.NewGuid().ToString());
			}

			if (this.GeneralReportParameters.WithDisclaimer)
			{
				this.CreateDisclaimerBlock(Guid.NewGuid().ToString());
			}
		}

		/// <summary>
		/// Each data row leaves columns two and three null and puts its value in the fourth column.
		/// The gender and date-of-birth rows are skipped when those values are null, so the table
		/// can hold just the header and the name row.
		/// </summary>
		private void CreatePersonBlock()
		{
			// 4 columns
			var table = this.Protocol.AddBlock(Guid.NewGuid().ToString(), TableStyleType.LongList)
				.AddRow()
				.AddTable(TableStyleType.Partial, true);

			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			// Wrapping the default object converter in ZeroAsEmptyConverter makes a zero value
			// print as an empty cell.
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(ObjectConverter.Default));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(ObjectConverter.Default));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(ObjectConverter.Default));

			// creates header row
			var headerCells = new List<ProtocolCell>
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Resources.PersonBlockHeaderDescription)),
				new ProtocolCell(),
				new ProtocolCell(),
				new ProtocolCell(),
			};
			table.AddRow(headerCells, true);

			// add cells
			var genderTypeLocalizer = new GenderTypeLocalizer();
			// The two nulls leave the middle columns blank, so the value lands in the rightmost
			// column under the header's empty cells.
			table.AddRowWithDefaultCellStyle(Resources.PersonBlockTableName, null, null, this.variant.Name);
			if (this.variant.Gender != null)
			{
				table.AddRowWithDefaultCellStyle(Resources.PersonBlockTableGender, null, null, genderTypeLocalizer.GetLocalizedString(this.variant.Gender.Value));
			}

			if (this.variant.DateOfBirth != null)
			{
				// ToShortDateString formats the date with the current culture's short date
				// pattern.
				table.AddRowWithDefaultCellStyle(Resources.PersonBlockTableDateOfBirth, null, null, this.variant.DateOfBirth.Value.ToShortDateString());
			}
		}

		/// <summary>
		/// Same four-column layout as the person block. The year row is always written, and the age
		/// row only when the result has an age.
		/// </summary>
		private void CreateParameterBlock()
		{
			// 4 columns
			var table = this.Protocol.AddBlock(Guid.NewGuid().ToString(), TableStyleType.LongList)
				.AddRow()
				.AddTable(TableStyleType.Partial, true);

			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(ObjectConverter.Default));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(ObjectConverter.Default));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(ObjectConverter.Default));

			// creates header row
			var headerCells = new List<ProtocolCell>
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Resources.ParameterBlockHeaderDescription)),
				new ProtocolCell(),
				new ProtocolCell(),
				new ProtocolCell(),
			};
			table.AddRow(headerCells, true);

			// add cells
			table.AddRowWithDefaultCellStyle(Resources.ParameterBlockTableCalculationYear, null, null, this.variant.Year);

			if (this.variantResult.Age != null)
			{
				// Because of the zero-as-empty converter, an age of 0 would show as a blank cell.
				table.AddRowWithDefaultCellStyle(Resources.ParameterBlockTableAge, null, null, this.variantResult.Age.Value);
			}
		}

		/// <summary>
		/// Lists four income lines, then five reductions shown as negatives, then a bold total. The
		/// total is read from the result and not summed here, so the rows only match the total if
		/// the calculation used the same figures.
		/// </summary>
		private void CreateIncomeDeterminingBlock()
		{
			// 4 columns
			var table = this.Protocol.AddBlock(Guid.NewGuid().ToString(), TableStyleType.LongList)
				.AddRow()
				.AddTable(TableStyleType.Partial, true);

			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			// Amounts are formatted in the current culture with no decimal places, so 12000.60 is
			// shown rounded to a whole number.
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCultureNoDecimalPlaces));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCultureNoDecimalPlaces));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCultureNoDecimalPlaces));

			// creates header row
			var headerCells = new List<ProtocolCell>
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Resources.IncomeDeterminingBlockHeaderDescription)),
				new ProtocolCell(),
				new ProtocolCell(),
				new ProtocolCell(),
			};
			table.AddRow(headerCells, true);

			// add cells
			// incomes
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTableNetProfit, null, null, this.variant.RelevantIncome.NetProfit);
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTableOwnersWage, null, null, this.variant.RelevantIncome.OwnersWage);
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTablePrivateShares, null, null, this.variant.RelevantIncome.PrivateShared);
			// The pensioners' allowance comes from the result, not from the entered income, and it
			// is listed among the additions.
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTablePensionersAllowance, null, null, this.variantResult.PensionersAllowance);

			// incomes reductions
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTableFamilyAllowance, null, null, this.variant.RelevantIncome.FamilyAllowances * -1);
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTableOtherWages, null, null, this.variant.RelevantIncome.OtherWages * -1);
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTableMortgageInterests, null, null, this.variant.RelevantIncome.MortgageInterests * -1);
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTableLobPurchase, null, null, this.variant.RelevantIncome.LobPurchases * -1);
			// The same payable charges are shown negated here, negated again in the equity block,
			// and positive as the final line of the result block.
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTablePayableCharges, null, null, this.variantResult.PayableCharges * -1);

			// summarized row
			table.AddRowWithDefaultCellStyle(Resources.IncomeDeterminingBlockTableTotalRelevantIncome, null, null, this.variantResult.RelevantIncome).AppendFontStyle(FontStyleType.Bold);
		}

		/// <summary>
		/// Starts from the equity capital balance. The book value of real estate is subtracted and
		/// its tax value added, then the mortgage and payable charges are subtracted. The bold
		/// total again comes from the result.
		/// </summary>
		private void CreateEquityCapitalBlock()
		{
			// 4 columns
			var table = this.Protocol.AddBlock(Guid.NewGuid().ToString(), TableStyleType.LongList)
				.AddRow()
				.AddTable(TableStyleType.Partial, true);

			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCultureNoDecimalPlaces));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCultureNoDecimalPlaces));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCultureNoDecimalPlaces));

			// creates header row
			var headerCells = new List<ProtocolCell>
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Resources.EquityCapitalBlockHeaderDescription)),
				new ProtocolCell(),
				new ProtocolCell(),
				new ProtocolCell(),
			};
			table.AddRow(headerCells, true);

			// add cells
			table.AddRowWithDefaultCellStyle(Resources.EquityCapitalBlockTableEquityCapitalBalance, null, null, this.variant.EquityCapital.EquityCapitalBalance);
			// Book value is shown negative while tax value on the next line is shown positive, so
			// the book value is replaced by the tax value. For example, book 300000 and tax 250000
			// appear as -300,000 and 250,000.
			table.AddRowWithDefaultCellStyle(Resources.EquityCapitalBlockTableBookValueRealestate, null, null, this.variant.EquityCapital.BookValueRealEstates * -1);
			table.AddRowWithDefaultCellStyle(Resources.EquityCapitalBlockTableTaxValueRealestate, null, null, this.variant.EquityCapital.TaxValueRealEstates);
			table.AddRowWithDefaultCellStyle(Resources.EquityCapitalBlockTableMortgageAmount, null, null, this.variant.EquityCapital.MortgageAmount * -1);
			table.AddRowWithDefaultCellStyle(Resources.EquityCapitalBlockTablePayableCharges, null, null, this.variantResult.PayableCharges * -1);

			// summarized row
			table.AddRowWithDefaultCellStyle(Resources.EquityCapitalBlockTableTotalEquityCapital, null, null, this.variantResult?.EquityCapital).AppendFontStyle(FontStyleType.Bold);
		}

		/// <summary>
		/// The only block whose middle columns carry data: the base in column two, the rate in
		/// column three and the amount in column four. Rows with a null base show just the rate and
		/// the amount.
		/// </summary>
		private void CreateResultBlock()
		{
			// 4 columns
			var table = this.Protocol.AddBlock(Guid.NewGuid().ToString(), TableStyleType.LongList)
				.AddRow()
				.AddTable(TableStyleType.Partial, true);

			table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCultureNoDecimalPlaces));
			// The rate column uses a percent format with three decimals. Every other amount column
			// uses whole numbers, and zero is blank in all of them.
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCulturePercentThreeDecimals));
			table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, new ZeroAsEmptyConverter(DecimalConverter.CurrentCultureNoDecimalPlaces));

			// creates header row
			var headerCells = new List<ProtocolCell>
			{
				new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Resources.ResultBlockHeaderResult)),
				new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Resources.ResultBlockHeaderBasic)),
				new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Resources.ResultBlockHeaderRate)),
				new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Resources.ResultBlockHeaderAmount)),
			};
			table.AddRow(headerCells, true);

			// add cells
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableRelevantIncome, null, null, this.variantResult.RelevantIncome);
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableInterestsEquityCapital, this.variantResult.InterestsEquityCapitalBase, this.variantResult.InterestsEquityCapitalRate, this.variantResult.InterestsEquityCapital);
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableNetIncomeAdjusted, null, this.variantResult.NetIncomeAdjustedRate, this.variantResult.NetIncomeAdjusted);
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableContributionsChargeUp, this.variantResult.ContributionsChargeUpBase, this.variantResult.ContributionsChargeUpRate, this.variantResult.ContributionsChargeUp);
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableNetIncomeRelevant, null, this.variantResult.NetIncomeRelevantRate, this.variantResult.NetIncomeRelevant);
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableNetContributions, this.variantResult.NetContributionsBase, this.variantResult.NetContributionsRate, this.variantResult.NetContributions);
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableAdministrationCosts, this.variantResult.AdministrationCostsBase, this.variantResult.AdministrationCostsRate, this.variantResult.AdministrationCosts);
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableFamilyCompensationFund, this.variantResult.FamilyCompensationFundBase, this.variantResult.FamilyCompensationFundRate, this.variantResult.FamilyCompensationFund);
			// Bold subtotal of the charges computed above it, taken directly from the result.
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableTotalCharges, null, null, this.variantResult.TotalCharges)
				.AppendFontStyle(FontStyleType.Bold);
			// Contributions already registered are shown negated, so the bold payable charges on
			// the next line read as the remaining amount after them.
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTableContributionsRegistered, null, null, this.variant.ContributionsRegistered * -1);
			table.AddRowWithDefaultCellStyle(Resources.ResultBlockTablePayableCharges, null, null, this.variantResult.PayableCharges)
				.AppendFontStyle(FontStyleType.Bold);
		}
	}
}

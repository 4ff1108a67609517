/*
 * Builds a printable protocol for one non-gainful contribution calculation by filling the base
 * ProtocolDocument with numbered table blocks: person details, calculation parameters, optional
 * asset and pension details, the contribution breakdown, and optional remarks and disclaimer. The
 * constructor keeps the input variant and its computed result in fields, and the overridden
 * CreateProtocolDocumentContent reads both to emit each block in a fixed order. Each value row
 * carries a leading-person value and a second-person value; the second is left null unless the
 * partnership needs a second person. Column widths are set by separate layout blocks that
 * CreateLayoutBlocks adds under a block's name. The person, parameter and contributions blocks
 * share one name and one two-column layout, while the asset and pension blocks each add their own
 * layout with two or three variable columns.
 */
#nullable enable

using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Common;
using LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Extensions;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic;
using LorroTia.SelneRel.Modules.OasiNonGainful.Logic.BusinessObjects.Result;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LorroTia.SelneRel.Modules.OasiNonGainful.BusinessLogic.Reporting
{
    /// <summary>
    /// Represents a protocol for Oasi Non Gainful.
    /// </summary>
    public class OasiNonGainfulProtocolDocument : ProtocolDocument
    {
        /// <summary>
        /// Input data of the calculation; supplies names, year, flags, cantons, dates and the
        /// itemized assets and pensions that the result entries refer to by id.
        /// </summary>
        private readonly BusinessObjects.OasiNonGainful variant;
        /// <summary>
        /// Computed result shown in the protocol; its asset and pension result lists decide whether
        /// those blocks appear at all.
        /// </summary>
        private readonly OasiNonGainfulResult variantResult;
        /// <summary>
        /// Fraction of the main table width given to the number column plus the label column
        /// together; the remaining 65 percent is shared by the variable columns in
        /// CreateLayoutBlocks.
        /// </summary>
        private const decimal LABEL_AREA_WIDTH_IN_PERCENT = 0.35m;
        /// <summary>
        /// Width of the number column, in the same unit as GetMainTableWidth; it is subtracted from
        /// the label area so the number and label columns together still take 35 percent.
        /// </summary>
        private const int NUMBER_COLUMN_WIDTH = 5;

        /// <summary>
        /// The minimum amount of variable columns displayed in the report.
        /// </summary>
        private const int MIN_VARIABLE_COLUMNS = 2;

        /// <summary>
        /// The maximum amount of variable columns which can be displayed in the report.
        /// </summary>
        private const int MAX_VARIABLE_COLUMNS = 3;

        /// <summary>
        /// Indent of description.
        /// </summary>
        private const int INDENT = 2;

        /// <summary>
        /// Instantiates a new <see cref="OasiNonGainfulProtocolDocument" />.
        /// </summary>
        /// <param name="variant">The oasi non gainful variant.</param>
        /// <param name="variantResult">The oasi non gainful result.</param>
        /// <param name="report">The report.</param>
        /// <param name="reportParameterContainer">The report parameter container.</param>
        public OasiNonGainfulProtocolDocument(BusinessObjects.OasiNonGainful variant, OasiNonGainfulResult variantResult, ReportDefinition report, ReportParameterContainer reportParameterContainer) : base(reportParameterContainer.GeneralParameters)
        {
            // Both objects are kept for CreateProtocolDocumentContent, which reads them again when
            // the base class asks for the content.
            this.variant = variant;
            this.variantResult = variantResult;
            // The flag is set on the passed report definition rather than stored, so it takes
            // effect on that object before any content is built.
            report.OmitFirstTransformation = true;
        }

        /// <summary>
        /// <inheritdoc />
        /// </summary>
        protected override void CreateProtocolDocumentContent()
        {
            // Computed once from the partnership and handed to the person, parameter and
            // contributions blocks, so all three agree on whether the second value column is
            // filled or left empty.
            bool isSecondPersonRequired = OasiNonGainfulCalculator.IsSecondPersonRequired(variantResult.PersonResult.Partnership);
            // A fresh GUID gives a block name that cannot clash with other blocks; the same name
            // is reused below for the parameter and contributions blocks and for the final layout
            // block.
            string personDetailsBlockName = Guid.NewGuid().ToString();
            CreatePersonDetailsBlock(personDetailsBlockName, variantResult, isSecondPersonRequired);
            // Deliberately receives the person block's name, so this block shares that name and
            // the two-column layout created at the end.
            CreateParameterBlock(variant, variantResult, personDetailsBlockName, isSecondPersonRequired);

            // Blocks 1 and 2 carry literal numbers inside their methods, so the optional blocks
            // start at 3. With assets but no pensions, assets become block 3 and contributions
            // block 4; with neither, contributions become block 3.
            int blockNumber = 3;

            // The asset block is skipped when there are no asset results, and then it uses up no
            // block number.
            if (variantResult.AssetResults.Any())
            {
                string assetDetailsBlockName = Guid.NewGuid().ToString();
                // The post-increment passes the current number and moves the counter on for the
                // next numbered block.
                CreateAssetsDetailsBlock(assetDetailsBlockName, blockNumber++, variant, variantResult);
            }

            // Same pattern as the asset block: no pension results means no block and no number
            // consumed.
            if (variantResult.PensionResults.Any())
            {
                string pensionDetailsBlockName = Guid.NewGuid().ToString();
                CreatePensionDetailsBlock(pensionDetailsBlockName, blockNumber++, variant, variantResult);
            }

            // No increment here because contributions are the last numbered block; the person
            // block name is passed so this block also shares the common two-column layout.
            CreateContributionsBlock(personDetailsBlockName, blockNumber, variant, variantResult, isSecondPersonRequired);

            // Remarks appear only when the text contains non-whitespace characters; an empty or
            // blank text adds no block.
            if (!string.IsNullOrWhiteSpace(GeneralReportParameters.RemarksText))
            {
                CreateRemarksBlock(Guid.NewGuid().ToString());
            }

            // The disclaimer block depends only on the general report flag, not on the calculation
            // data.
            if (GeneralReportParameters.WithDisclaimer)
            {
                CreateDisclaimerBlock(Guid.NewGuid().ToString());
            }

            // Added last, after the blocks that share this name; the asset and pension blocks add
            // their own layout blocks inside their methods because their column count can be
            // three.
            CreateLayoutBlocks(personDetailsBlockName, MIN_VARIABLE_COLUMNS);
        }

        /// <summary>
        /// Block 1: a header row naming the persons, then partnership, gender and date of birth. It
        /// keeps four columns even for a single person so its widths match the shared
        /// two-variable-column layout.
        /// </summary>
        private void CreatePersonDetailsBlock(string blockName, OasiNonGainfulResult oasiNonGainfulResult, bool isSecondPersonRequired)
        {
            // The block holds one row whose only content is a nested table; all columns and rows
            // below are added to that inner table.
            ProtocolBlockTableRowColumnTable table = Protocol.AddBlock(blockName, TableStyleType.LongList)
                 .AddRow()
                 .AddTable(TableStyleType.Partial);

            // number
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);

            // field name
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // variable columns
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            // The second variable column is always created; for a single person its header and
            // values are null, leaving the column empty rather than removing it.
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // The leading person's header uses the stored NameLeading when present and falls back
            // to a generated short description; the second header is generated only when a second
            // person is required.
            List<ProtocolCell> headerRow = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Numbering, 1)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, Properties.Resources.PersonBlockHeaderBasics),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, variant.NameLeading ?? PersonDescriptionGenerator.GenerateShortPersonDescription(variant, true)), // first value
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, isSecondPersonRequired ? PersonDescriptionGenerator.GenerateShortPersonDescription(variant, false) : null) // second value
            };
            table.AddRow(headerRow);

            // Partnership is a single value shared by both persons, so it is localized once from
            // the result rather than from the input variant.
            string partnershipDescription = new PartnershipTypeLocalizer().GetLocalizedString(oasiNonGainfulResult.PersonResult.Partnership);

            // Only one value is passed for the two person columns, and SetColSpan(2, 2) is applied
            // to this row.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PersonBlockPartnership, partnershipDescription)
                .SetColSpan(2, 2);

            GenderTypeLocalizer genderTypeLocalizer = new GenderTypeLocalizer();
            // A missing gender gives a null cell instead of a localized text; the second gender is
            // read even when it will not be shown.
            string? firstGender = oasiNonGainfulResult.PersonResult.GenderLeading.HasValue ? genderTypeLocalizer.GetLocalizedString(oasiNonGainfulResult.PersonResult.GenderLeading.Value) : null;
            string? secondGender = oasiNonGainfulResult.PersonResult.GenderSecond.HasValue ? genderTypeLocalizer.GetLocalizedString(oasiNonGainfulResult.PersonResult.GenderSecond.Value) : null;
            // The second gender is suppressed unless a second person is required, even when
            // GenderSecond has a value.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PersonBlockGender, firstGender, isSecondPersonRequired ? secondGender : null);

            // Dates are passed as raw values and turned into text by the short-date converter set
            // on this row.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.PersonBlockDateOfBirth,
                oasiNonGainfulResult.PersonResult.DateOfBirthLeading,
                isSecondPersonRequired ? oasiNonGainfulResult.PersonResult.DateOfBirthSecond : null)
                .SetCustomConverter(DateTimeToStringConverter.ShortDate);
        }

        /// <summary>
        /// Block 2: the calculation inputs and a few derived figures per person. Rows for
        /// retirement allowance, arrival, departure and decease date appear only when at least one
        /// shown person has a value.
        /// </summary>
        private void CreateParameterBlock(BusinessObjects.OasiNonGainful oasiNonGainful, OasiNonGainfulResult oasiNonGainfulResult, string blockName, bool isSecondPersonRequired)
        {
            ProtocolBlockTableRowColumnTable table = Protocol.AddBlock(blockName, TableStyleType.LongList)
                 .AddRow()
                 .AddTable(TableStyleType.Partial);

            // number
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);

            // field name
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // variable columns
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // Same header layout as the person block, with the literal number 2 and the parameter
            // title.
            List<ProtocolCell> headerRow = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Numbering, 2)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, Properties.Resources.CalculationParameterBlockHeaderTitle),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, variant.NameLeading ?? PersonDescriptionGenerator.GenerateShortPersonDescription(variant, true)), // first value
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, isSecondPersonRequired ? PersonDescriptionGenerator.GenerateShortPersonDescription(variant, false) : null) // second value
            };
            table.AddRow(headerRow);

            // The calculation year applies to both persons, so it is shown once with the same
            // column span as the partnership row.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.CalculationParameterBlockCalculationYear, oasiNonGainful.Year)
                .SetColSpan(2, 2);

            // Ages come from the computed result, not from the input data.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.CalculationParameterBlockAge,
                oasiNonGainfulResult.CalculationParameterResult.AgeLeading, // first value
                isSecondPersonRequired ? oasiNonGainfulResult.CalculationParameterResult.AgeSecond : null); // second value

            // One converter instance turns both flags into display text for the two yes/no rows
            // below.
            BooleanToStringConverter booleanConverter = new BooleanToStringConverter();
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
               null,
               Properties.Resources.CalculationParameterBlockFullyEmployed,
               booleanConverter.Convert(oasiNonGainful.IsFullyEmployedLeading), // first value
               isSecondPersonRequired ? booleanConverter.Convert(oasiNonGainful.IsFullyEmployedSecond) : null); // second value

            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.CalculationParameterBlockDomicileOutsideSwitzerland,
                booleanConverter.Convert(oasiNonGainful.HasDomicileOutsideChLeading), // first value
                isSecondPersonRequired ? booleanConverter.Convert(oasiNonGainful.HasDomicileOutsideChSecond) : null); // second value

            // The null-conditional keeps a missing canton as a null cell; the second canton is
            // read only when a second person is required.
            string? leadingCantonType = oasiNonGainful.CantonLeading?.ToString();
            string? secondCantonType = isSecondPersonRequired ? oasiNonGainful.CantonSecond?.ToString() : null;
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.CalculationParameterBlockDomicileCanton, leadingCantonType, secondCantonType);

            // The (decimal?) cast gives the conditional the type decimal?, so a single person
            // yields an empty second cell; the converter renders the amounts with two decimal
            // places.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
               null,
               Properties.Resources.CalculationParameterBlockGrossIncome,
               oasiNonGainful.GrossIncomeLeading, // first value
               isSecondPersonRequired ? oasiNonGainful.GrossIncomeSecond : (decimal?)null) // second value
                .SetCustomConverter(DecimalConverter.CurrentCultureTwoDecimalPlaces, 2);

            // The row is skipped when both shown allowances are zero; the second value counts only
            // when a second person is required. For example a leading value of 0 and a second
            // value of 1200 still show the row, but only for a couple.
            if ((oasiNonGainfulResult.CalculationParameterResult.AllowanceRetiredLeading != 0) ||
                (isSecondPersonRequired && oasiNonGainfulResult.CalculationParameterResult.AllowanceRetiredSecond != 0))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.CalculationParameterBlockAllowanceRetried,
                    oasiNonGainfulResult.CalculationParameterResult.AllowanceRetiredLeading, // first value
                    isSecondPersonRequired ? oasiNonGainfulResult.CalculationParameterResult.AllowanceRetiredSecond : (decimal?)null) // second value
                    .SetCustomConverter(DecimalConverter.CurrentCultureTwoDecimalPlaces, 2);
            }

            // Contributions from employment are always shown, with the same two-decimal formatting
            // as the income row.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.CalculationParameterBlockOasiContributionsEmployment,
                oasiNonGainfulResult.CalculationParameterResult.OasiContributionEmploymentLeading, // first value
                isSecondPersonRequired ? oasiNonGainfulResult.CalculationParameterResult.OasiContributionEmploymentSecond : (decimal?)null) // second value
                .SetCustomConverter(DecimalConverter.CurrentCultureTwoDecimalPlaces, 2);

            // Arrival, departure and decease rows use the same rule: shown only if the leading
            // date or, for a couple, the second date is set, and formatted as short dates.
            if ((oasiNonGainful.ArrivalChLeading is not null) || (isSecondPersonRequired && oasiNonGainful.ArrivalChSecond is not null))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.CalculationParameterBlockArrivalInSwitzerland,
                    oasiNonGainful.ArrivalChLeading, // first value
                    isSecondPersonRequired ? oasiNonGainful.ArrivalChSecond : null) // second value
                    .SetCustomConverter(DateTimeToStringConverter.ShortDate, 2);
            }
            if ((oasiNonGainful.DepartureChLeading is not null) || (isSecondPersonRequired && oasiNonGainful.DepartureChSecond is not null))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.CalculationParameterBlockDepartureFromSwitzerland,
                    oasiNonGainful.DepartureChLeading, // first value
                    isSecondPersonRequired ? oasiNonGainful.DepartureChSecond : null) // second value
                    .SetCustomConverter(DateTimeToStringConverter.ShortDate, 2);
            }
            if ((oasiNonGainful.DeceaseDateLeading is not null) || (isSecondPersonRequired && oasiNonGainful.DeceaseDateSecond is not null))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.CalculationParameterBlockDeceaseDate,
                    oasiNonGainful.DeceaseDateLeading, // first value
                    isSecondPersonRequired ? oasiNonGainful.DeceaseDateSecond : null) // second value
                    .SetCustomConverter(DateTimeToStringConverter.ShortDate, 2);
            }
        }

        /// <summary>
        /// Returns false as soon as an asset entered without a total, so one given as itemized
        /// parts, has a computed total above zero; such assets need a separate amount column for
        /// their parts. An empty result list, or one where every asset has an entered total,
        /// returns true.
        /// </summary>
        private bool UseOneAssetColumn(BusinessObjects.OasiNonGainful oasiNonGainful, OasiNonGainfulResult oasiNonGainfulResult)
        {
            foreach (OasiNonGainfulAssetResult assetResult in oasiNonGainfulResult.AssetResults)
            {
                // Single expects exactly one input asset with the result's id; no match or a
                // duplicate id throws instead of returning.
                if ((oasiNonGainful.Assets!.Single(item => item.Id == assetResult.AssetId).Total == null) &&
                    (assetResult.Total > 0))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same rule as UseOneAssetColumn applied to pensions: any pension without an entered total
        /// whose computed total is positive forces the extra amount column.
        /// </summary>
        private bool UseOnePensionColumn(BusinessObjects.OasiNonGainful oasiNonGainful, OasiNonGainfulResult oasiNonGainfulResult)
        {
            foreach (OasiNonGainfulPensionResult pensionResult in oasiNonGainfulResult.PensionResults)
            {
                if ((oasiNonGainful.Pensions!.Single(item => item.Id == pensionResult.PensionId).Total == null) &&
                    (pensionResult.Total > 0))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Numbered block listing each asset with its due date and total, followed by its positive
        /// parts when the asset was entered without a total.
        /// </summary>
        private void CreateAssetsDetailsBlock(string blockName, int blockNumber, BusinessObjects.OasiNonGainful oasiNonGainful, OasiNonGainfulResult oasiNonGainfulResult)
        {
            ProtocolBlockTableRow row = Protocol.AddBlock(blockName, TableStyleType.LongList)
                .AddRow();

            bool useOneAssetColumn = UseOneAssetColumn(oasiNonGainful, oasiNonGainfulResult);
            // The column choice looks at pensions as well, so the asset and pension blocks always
            // get the same column count and line up with each other.
            bool useOneColumn = useOneAssetColumn && UseOnePensionColumn(oasiNonGainful, oasiNonGainfulResult);

            ProtocolBlockTableRowColumnTable table = row.AddTable(TableStyleType.Partial);

            // number
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);

            // field name
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // variable columns
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DateTimeToStringConverter.ShortDate);
            // First numeric column. In the single-column case it holds the totals; otherwise it
            // holds the itemized parts and the totals move to the extra column.
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            // A third variable column is added only when assets or pensions need separate part and
            // total columns.
            if (!useOneColumn)
            {
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            }

            // Three fixed header cells; the numeric headers are added below depending on the
            // column count.
            List<ProtocolCell> headerRow = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, String.Format(CultureInfo.CurrentCulture, Properties.Resources.Numbering, blockNumber)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, Properties.Resources.AssetBlockHeaderAssets),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, Properties.Resources.AssetBlockHeaderDueDate)
            };
            if (useOneColumn)
            {
                // Single numeric column: its header is the total header.
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, Properties.Resources.HeaderTotal));
            }
            else
            {
                // With two numeric columns the parts column is titled only when this block's own
                // assets need it; if only pensions forced the extra column, the header stays
                // empty.
                string headerText = useOneAssetColumn ? string.Empty : Properties.Resources.HeaderAmount;
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, headerText));
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, Properties.Resources.HeaderTotal));
            }

            table.AddRow(headerRow);

            foreach (OasiNonGainfulAssetResult assetResult in oasiNonGainfulResult.AssetResults)
            {
                // The input asset is looked up again to learn whether it was entered with a total
                // and to read its parts.
                BusinessObjects.OasiNonGainfulAsset asset = oasiNonGainful.Assets!.Single(item => item.Id == assetResult.AssetId);
                bool hasTotal = asset.Total != null;
                if (useOneColumn)
                {
                    // In the single-column case the total goes straight after the due date.
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.AssetBlockAssetAt, assetResult.DueDate, assetResult.Total);
                }
                else
                {
                    // The null skips the parts column so the total lands in the last column.
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.AssetBlockAssetAt, assetResult.DueDate, null, assetResult.Total);
                }

                // Parts are listed only for assets entered without a total; each part is indented
                // and shown only when it is greater than zero.
                if (!hasTotal)
                {
                    if (asset.SavingsAccounts > 0)
                    {
                        // The leading null fills the due-date column, putting the part amount into
                        // the first numeric column, below the asset's own total row.
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.AssetBlockSavingAccounts.Indent(INDENT), null, asset.SavingsAccounts);
                    }
                    if (asset.Securities > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.AssetBlockSecurities.Indent(INDENT), null, asset.Securities);
                    }
                    if (asset.AssetsWithUsufruct > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.AssetBlockAssetsWithUsufruct.Indent(INDENT), null, asset.AssetsWithUsufruct);
                    }
                    if (asset.RealEstateNetAssets > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.AssetBlockRealestateNetAssets.Indent(INDENT), null, asset.RealEstateNetAssets);
                    }
                }
            }

            // The layout needs two variable columns (date, total) or three (date, amount, total),
            // matching the columns added above.
            CreateLayoutBlocks(blockName, useOneColumn ? MIN_VARIABLE_COLUMNS : MIN_VARIABLE_COLUMNS + 1);
        }

        /// <summary>
        /// Numbered block listing each pension period with its total, followed by its positive
        /// parts when the pension was entered without a total; the structure mirrors the asset
        /// block.
        /// </summary>
        private void CreatePensionDetailsBlock(string blockName, int blockNumber, BusinessObjects.OasiNonGainful oasiNonGainful, OasiNonGainfulResult oasiNonGainfulResult)
        {
            ProtocolBlockTableRow row = Protocol.AddBlock(blockName, TableStyleType.LongList)
                .AddRow();

            bool useOnePensionColumn = UseOnePensionColumn(oasiNonGainful, oasiNonGainfulResult);
            // Checked against the assets too, so both detail blocks share the same number of
            // columns.
            bool useOneColumn = useOnePensionColumn && UseOneAssetColumn(oasiNonGainful, oasiNonGainfulResult);

            ProtocolBlockTableRowColumnTable table = row.AddTable(TableStyleType.Partial);

            // number
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);

            // field name
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // variable columns
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DateTimeToStringConverter.ShortDate);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            if (!useOneColumn)
            {
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            }

            List<ProtocolCell> headerRow = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Numbering, blockNumber)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, Properties.Resources.PensionsBlockHeaderPension),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, Properties.Resources.PensionsBlockHeaderPeriod)
            };
            if (useOneColumn)
            {
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, Properties.Resources.HeaderTotal));
            }
            else
            {
                // As in the asset block, the parts header is blank when only the assets forced the
                // extra column.
                string headerText = useOnePensionColumn ? string.Empty : Properties.Resources.HeaderAmount;
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, headerText));
                headerRow.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, Properties.Resources.HeaderTotal));
            }

            table.AddRow(headerRow);

            foreach (OasiNonGainfulPensionResult pensionResult in oasiNonGainfulResult.PensionResults)
            {
                // Looks up the input pension whose id matches the result; Single throws if none or
                // more than one matches.
                BusinessObjects.OasiNonGainfulPension pension = oasiNonGainful.Pensions!.Single(item => item.Id == pensionResult.PensionId);
                bool hasTotal = pension.Total != null;
                if (useOneColumn)
                {
                    // The period column gets a text built from the period start and end with the
                    // localized format string, rather than a date value for the column's
                    // converter.
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                        null,
                        Properties.Resources.PensionsBlockPeriodAt,
                        string.Format(CultureInfo.CurrentCulture, Properties.Resources.PeriodString, pensionResult.PeriodStart, pensionResult.PeriodEnd),
                        pensionResult.Total);
                }
                else
                {
                    // The null skips the parts column so the total lands in the last column.
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                        null, Properties.Resources.PensionsBlockPeriodAt,
                        string.Format(CultureInfo.CurrentCulture, Properties.Resources.PeriodString, pensionResult.PeriodStart, pensionResult.PeriodEnd),
                        null,
                        pensionResult.Total);
                }

                // Each part is shown indented and only when above zero, in the first numeric
                // column.
                if (!hasTotal)
                {
                    if (pension.Pensions > 0)
                    {
                        // The plain pension part is labelled with the same resource text as the
                        // block header.
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockHeaderPension.Indent(INDENT), null, pension.Pensions);
                    }
                    if (pension.Alimonies > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockAlimonies.Indent(INDENT), null, pension.Alimonies);
                    }
                    if (pension.PensionsDependentChildren > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockPensionsDependantChildren.Indent(INDENT), null, pension.PensionsDependentChildren);
                    }
                    if (pension.DailyAllowancesSichnessAccident > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockDailyAllowanceSicknessAccident.Indent(INDENT), null, pension.DailyAllowancesSichnessAccident);
                    }
                    if (pension.Scholarships > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockScholarships.Indent(INDENT), null, pension.Scholarships);
                    }
                    if (pension.RentValueApptFreeOfCharge > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockRentValueApptFreeOfCharge.Indent(INDENT), null, pension.RentValueApptFreeOfCharge);
                    }
                    if (pension.RegularAllocation > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockRegularAllocation.Indent(INDENT), null, pension.RegularAllocation);
                    }
                    if (pension.StopGapAnnuity > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockBridgingPension.Indent(INDENT), null, pension.StopGapAnnuity);
                    }
                    if (pension.UnemploymentBenefits > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockUnemploymentBenefits.Indent(INDENT), null, pension.UnemploymentBenefits);
                    }
                    if (pension.BusinessIncomeOutsideCh > 0)
                    {
                        table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.PensionsBlockBusinessIncomeOutsideSwitzerland.Indent(INDENT), null, pension.BusinessIncomeOutsideCh);
                    }
                }
            }

            // Same column count rule as the asset block: two variable columns, or three when parts
            // and totals are separate.
            CreateLayoutBlocks(blockName, useOneColumn ? MIN_VARIABLE_COLUMNS : MIN_VARIABLE_COLUMNS + 1);
        }

        /// <summary>
        /// Last numbered block: relevant assets, pensions and amount, the mandatory contribution,
        /// an optional widowed section, then deductions, family compensation fund figures,
        /// administration costs and the final total. It shares the person block's name and
        /// two-column layout.
        /// </summary>
        private void CreateContributionsBlock(string blockName, int blockNumber, BusinessObjects.OasiNonGainful oasiNonGainful, OasiNonGainfulResult oasiNonGainfulResult, bool isSecondPersonRequired)
        {
            // Uses the Main table style, unlike the LongList style of the other blocks.
            ProtocolBlockTableRowColumnTable table = Protocol.AddBlock(blockName, TableStyleType.Main)
                 .AddRow()
                 .AddTable(TableStyleType.Partial);

            // number
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);

            // field name
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // variable columns
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureTwoDecimalPlaces);
            // Both person columns format values with two decimal places by default; the rate rows
            // below replace this with a percent converter.
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureTwoDecimalPlaces);

            // Person headers are right-aligned here to sit above the right-aligned amounts.
            List<ProtocolCell> headerRow = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, Properties.Resources.Numbering, blockNumber)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, Properties.Resources.ContributionsBlockHeaderTitle),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, variant.NameLeading ?? PersonDescriptionGenerator.GenerateShortPersonDescription(variant, true)), // first value
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, isSecondPersonRequired ? PersonDescriptionGenerator.GenerateShortPersonDescription(variant, false) : null) // second value
            };
            table.AddRow(headerRow);

            // A heading row with a label and no values; the column span matches the other
            // single-value rows.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.ContributionsBlockCalculationBase)
                .SetColSpan(2, 2);

            // Relevant assets, pensions and amount are indented under the heading and read from
            // the relevant amount result for each person.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockRelevantAssets.Indent(INDENT),
                oasiNonGainfulResult.RelevantAmountResult.RelevantAssetsLeading,
                isSecondPersonRequired ? oasiNonGainfulResult.RelevantAmountResult.RelevantAssetsSecond : null);

            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockRelevantPensions.Indent(INDENT),
                oasiNonGainfulResult.RelevantAmountResult.RelevantPensionsLeading,
                isSecondPersonRequired ? oasiNonGainfulResult.RelevantAmountResult.RelevantPensionsSecond : null);

            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockRelevantAmount.Indent(INDENT),
                oasiNonGainfulResult.RelevantAmountResult.RelevantAmountLeading,
                isSecondPersonRequired ? oasiNonGainfulResult.RelevantAmountResult.RelevantAmountSecond : null);

            // The mandatory contribution is the bold subtotal of this section.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockMandatoryContributions,
                oasiNonGainfulResult.RelevantAmountResult.MandatoryContributionLeading,
                isSecondPersonRequired ? oasiNonGainfulResult.RelevantAmountResult.MandatoryContributionSecond : null)
                .AppendFontStyle(FontStyleType.Bold);

            // This is an empty separator row styled with RowStyleType.Separator.
            table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

            // The widowed section, with its own calculation base, mandatory contribution and
            // combined total, is added only when the calculator reports the variant as widowed.
            if (OasiNonGainfulCalculator.IsWidowed(oasiNonGainful))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(null, Properties.Resources.ContributionsBlockCalculationBaseWidowed);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.ContributionsBlockRelevantAssetsWidowed.Indent(INDENT),
                    oasiNonGainfulResult.RelevantAmountWidowedResult.RelevantAssetsLeading,
                    isSecondPersonRequired ? oasiNonGainfulResult.RelevantAmountWidowedResult.RelevantAssetsSecond : null);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.ContributionsBlockRelevantPensionsWidowed.Indent(INDENT),
                    oasiNonGainfulResult.RelevantAmountWidowedResult.RelevantPensionsLeading,
                    isSecondPersonRequired ? oasiNonGainfulResult.RelevantAmountWidowedResult.RelevantPensionsSecond : null);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.ContributionsBlockRelevantAmountWidowed.Indent(INDENT),
                    oasiNonGainfulResult.RelevantAmountWidowedResult.RelevantAmountLeading,
                    isSecondPersonRequired ? oasiNonGainfulResult.RelevantAmountWidowedResult.RelevantAmountSecond : null);

                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.ContributionsBlockMandatoryContributionsWidowed,
                    oasiNonGainfulResult.RelevantAmountWidowedResult.MandatoryContributionLeading,
                    isSecondPersonRequired ? oasiNonGainfulResult.RelevantAmountWidowedResult.MandatoryContributionSecond : null)
                    .AppendFontStyle(FontStyleType.Bold);

                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

                // Combined mandatory contribution shown after the widowed subtotal and its
                // separator.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                    null,
                    Properties.Resources.ContributionsBlockMandatoryContributionsTotal,
                    oasiNonGainfulResult.MandatoryContributionTotalLeading,
                    isSecondPersonRequired ? oasiNonGainfulResult.MandatoryContributionTotalSecond : null);
            }

            // Eligible contributions are negated for display as a deduction; a computed 500
            // appears as -500.00.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockEligibleContributions,
                -oasiNonGainfulResult.EligibleContributionLeading,
                isSecondPersonRequired ? -oasiNonGainfulResult.EligibleContributionSecond : null);

            // Net contribution as supplied by the result; this code does no arithmetic on it.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockNetContributions,
                oasiNonGainfulResult.NetContributionLeading,
                isSecondPersonRequired ? oasiNonGainfulResult.NetContributionSecond : null);

            // The type pattern turns the rate into a decimal? whether or not the property is
            // nullable; the leading fund result is read directly.
            decimal? firstFVJAHRatePercentage = oasiNonGainfulResult.FamilyCompensationFundContributionResultLeading.ContributionNonGainfulRate is decimal firstRate ? firstRate : null;
            // The second fund result is accessed with ?., so a missing result gives a null cell,
            // and nothing is read for a single person.
            decimal? secondFVJAHRatePercentage = isSecondPersonRequired ? oasiNonGainfulResult.FamilyCompensationFundContributionResultSecond?.ContributionNonGainfulRate is decimal secondRate ? secondRate : null : null;
            // The rate is shown with the three-decimal percent converter instead of the column's
            // two-decimal default.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockAdministrationFakContributionRate,
                firstFVJAHRatePercentage,
                secondFVJAHRatePercentage)
                .SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals);

            // Amounts follow the same pattern as the rates and keep the column's two-decimal
            // formatting.
            decimal? firstFAKSumAmount = oasiNonGainfulResult.FamilyCompensationFundContributionResultLeading.ContributionNonGainfulAmount is decimal firstAmount ? firstAmount : null;
            decimal? secondFAKSumAmount = isSecondPersonRequired ? oasiNonGainfulResult.FamilyCompensationFundContributionResultSecond?.ContributionNonGainfulAmount is decimal secondAmount ? secondAmount : null : null;
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockAdministrationFakContributionAmount,
                firstFAKSumAmount,
                secondFAKSumAmount);

            // Administration costs rate uses the percent converter; the costs row after it keeps
            // the default amount formatting.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockAdministrationCostsRate,
                oasiNonGainfulResult.AdministrationCostsRateLeading,
                isSecondPersonRequired ? oasiNonGainfulResult.AdministrationCostsRateSecond : null)
                .SetCustomConverter(DecimalConverter.CurrentCulturePercentThreeDecimals);

            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
                null,
                Properties.Resources.ContributionsBlockAdministrationCosts,
                oasiNonGainfulResult.AdministrationCostsLeading,
                isSecondPersonRequired ? oasiNonGainfulResult.AdministrationCostsSecond : null);

            // Final bold total contribution for each person, labelled with the same resource text
            // as the mandatory total row.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(
               null,
               Properties.Resources.ContributionsBlockMandatoryContributionsTotal,
               oasiNonGainfulResult.TotalContributionLeading,
               isSecondPersonRequired ? oasiNonGainfulResult.TotalContributionSecond : null)
               .AppendFontStyle(FontStyleType.Bold);
        }

        /// <summary>
        /// Creates protocol layout block.
        /// </summary>
        /// <param name="blockname">The block name.</param>
        /// <param name="columnsCount">The variable columns amount.</param>
        private void CreateLayoutBlocks(string blockname, int columnsCount)
        {
            // create new layout (because of different column widths)
            ProtocolParametersBlock layoutBlock = new ProtocolParametersBlock()
            {
                Name = blockname
            };

            // The format type is set to the None format string; only the column widths below
            // matter for this layout block.
            layoutBlock.Type.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None);

            // All widths come from the main table width set by the base class. For example, with a
            // width of 170 the number column is 5, the label column 170 * 0.35 - 5 = 54.5, and the
            // remaining 110.5 is split evenly among the variable columns.
            decimal mainTableWidth = GetMainTableWidth();

            // The number column is taken out of the 35 percent label area so the two fixed columns
            // plus the variable columns add up to the full table width.
            string labelAreaWidth = ProtocolHelper.GetMeasurementString((mainTableWidth * LABEL_AREA_WIDTH_IN_PERCENT) - NUMBER_COLUMN_WIDTH);
            string numberColumnWidth = ProtocolHelper.GetMeasurementString(NUMBER_COLUMN_WIDTH);

            layoutBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth()
            {
                Id = 0,
                Value = numberColumnWidth
            });

            layoutBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth()
            {
                Id = 1,
                Value = labelAreaWidth
            });

            // Variable column ids continue after the two fixed ids 0 and 1, so with three columns
            // they are 2, 3 and 4.
            int columnStartIndex = layoutBlock.Type.Widths.Count;
            // The variable columns share the other 65 percent of the width; the number column is
            // not taken from this part.
            decimal labelAreaRestWidth = mainTableWidth * (1 - LABEL_AREA_WIDTH_IN_PERCENT); // rest of the paper
            int columns = columnsCount;
            // Each variable column gets the same width: with 110.5 remaining, two columns get
            // 55.25 each and three get about 36.83 each.
            var columnWidth = ProtocolHelper.GetMeasurementString(labelAreaRestWidth / columns);

            // One width entry per variable column, in column order, matching the columns the
            // blocks add after the number and label columns.
            for (int handsonRowCounter = 0; handsonRowCounter < columns; handsonRowCounter++)
            {
                layoutBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth()
                {
                    Id = handsonRowCounter + columnStartIndex,
                    Value = columnWidth
                });
            }

            // The layout is stored under the given block name with the protocol parameters; it is
            // added each time a block creates one.
            Protocol.Parameters.Blocks.Add(layoutBlock);
        }
    }
}

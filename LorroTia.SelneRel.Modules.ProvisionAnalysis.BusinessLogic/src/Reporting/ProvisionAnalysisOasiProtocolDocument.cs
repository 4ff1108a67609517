/*
 * Builds a portrait report of a provision variant's first-pillar (Oasi) figures for the leading
 * person and, when the partnership requires one, a second person. CreateProtocolDocumentContent
 * collects provision/result pairs and persons in matching order (index 0 leading, index 1 second)
 * and hands them to the block builders, which read data[0], data[1], persons[0] and persons[1] on
 * that basis. Each content block gets a GUID name, and a layout parameters block with the same
 * name sets its column widths. Pension rows come from GetBenefitDefinitionResults, which scans
 * benefit definitions month by month and records only changes of the summed amount; the individual
 * account list pairs both persons' entries year by year.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.BusinessObjects.Localization;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.FirstPillar;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.Events;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.FirstPillar;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Converter;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    /// <summary>
    /// Its state is fixed at construction, while Protocol and its block list come from the base
    /// class. The builders must run in the order CreateProtocolDocumentContent uses, because each
    /// numbers its heading from Protocol.Blocks.Count right after adding its block.
    /// </summary>
    public class ProvisionAnalysisOasiProtocolDocument : ProtocolDocument
    {
        /// <summary>
        /// Fixed widths for the individual account list layout, in the units
        /// ProtocolHelper.GetMeasurementString converts. NUMBER_COLUMN_WIDTH also sizes the first
        /// column of every other layout block, and SPACE_COLUMN_WIDTH sizes the narrow gap columns
        /// between value columns.
        /// </summary>
        private const int NUMBER_COLUMN_WIDTH = 5;
        private const int SPACE_COLUMN_WIDTH = 2;
        private const int YEAR_COLUMN_WIDTH = 8;
        private const int AGE_COLUMN_WIDTH = 8;
        private const int EC_COLUMN_WIDTH = 5;
        private const int INCOME_COLUMN_WIDTH = 17;
        /// <summary>
        /// Only read after construction; every list built from these keeps the order leading person
        /// first, second person second.
        /// </summary>
        private readonly ProvisionVariantResult variantResult;
        private readonly ProvisionVariant variant;
        private readonly ReportParameterContainer reportParameterContainer;

        public IList<ReportGraphicData> GraphicDatas { get; } = new List<ReportGraphicData>();

        /// <summary>
        /// Stores the inputs and sets OmitFirstTransformation on the caller's report definition, so
        /// constructing this document changes the passed object. The general parameters are handed
        /// to the base constructor.
        /// </summary>
        public ProvisionAnalysisOasiProtocolDocument(ProvisionVariant variant, ProvisionVariantResult variantResult, ReportDefinition report, ReportParameterContainer reportParameterContainer)
            : base(reportParameterContainer.GeneralParameters)
        {
            this.reportParameterContainer = reportParameterContainer;
            this.variant = variant;
            this.variantResult = variantResult;
            report.OmitFirstTransformation = true;
        }

        /// <summary>
        /// No protocol format applies here; the layout blocks also use ProtocolFormatType.None as
        /// their type name.
        /// </summary>
        protected override ProtocolFormatType GetProtocolFormat()
        {
            return ProtocolFormatType.None;
        }

        /// <summary>
        /// The page size is ignored, so the document is always laid out in portrait.
        /// </summary>
        public override bool GetIsLandscape(PageSizeType pageSize)
        {
            return false;
        }

        /// <summary>
        /// Block order matters because each builder numbers its heading from the block count. If
        /// the protocol holds no earlier blocks, basic data gets 1, children 2, retirement 3,
        /// disability 4 and death 5.
        /// </summary>
        protected override void CreateProtocolDocumentContent()
        {
            // Index 0 always holds the leading provision and its result. A second pair is appended
            // only when a second person is required, which keeps data and persons the same length.
            var data = new List<KeyValuePair<Provision, ProvisionResult>>
            {
                new KeyValuePair<Provision, ProvisionResult>(this.variant.ProvisionLeading, this.variantResult.ProvisionLeadingResult)
            };

            List<Person> persons = new List<Person>()
            {
                this.variant.Family.PersonLeading,
            };

            // The partnership alone decides whether the second person appears anywhere in the
            // document. Later builders receive this flag or the list lengths and do not ask again.
            bool isSecondPersonRequired = ProvisionAnalysisCalculator.IsSecondPersonRequired(this.variant.Family.Partnership);
            if (isSecondPersonRequired)
            {
                data.Add(new KeyValuePair<Provision, ProvisionResult>(this.variant.ProvisionSecond, this.variantResult.ProvisionSecondResult));
                persons.Add(this.variant.Family.PersonSecond);
            }

            // Names are random GUIDs because each layout block from CreateLayoutBlocks is matched
            // to its content block by name. This block has one value column per person, so
            // data.Count is 1 or 2.
            string firstBlockName = Guid.NewGuid().ToString();
            this.CreateBasicBlock(data, persons, firstBlockName);
            this.CreateLayoutBlocks(firstBlockName, data.Count);

            string secondBlockname = Guid.NewGuid().ToString();
            this.CreateChildrenBlock(secondBlockname);
            // Four value columns: birth date, two columns under the spanned 'until age' heading,
            // and the 'belongs to' column.
            this.CreateLayoutBlocks(secondBlockname, 4);

            // The retirement, disability and death blocks share this one name and one layout
            // block. This works because all three build the same columns: number, label, then
            // pension and children's share per person. That gives 4 value columns with a second
            // person and 2 without.
            string thirdBlockName = Guid.NewGuid().ToString();
            this.CreateRetirementPensionBlock(data, persons, thirdBlockName, isSecondPersonRequired);
            this.CreateRiskBlock(data, persons, thirdBlockName, isSecondPersonRequired, true);
            this.CreateRiskBlock(data, persons, thirdBlockName, isSecondPersonRequired, false);
            this.CreateLayoutBlocks(thirdBlockName, isSecondPersonRequired ? 4 : 2);

            // Remark text that is only whitespace counts as no remark.
            if (!string.IsNullOrWhiteSpace(this.GeneralReportParameters.RemarksText))
            {
                this.CreateRemarksBlock(Guid.NewGuid().ToString());
            }

            // Whether the detailed individual account list appears depends only on the leading
            // provision's calculation method. When a second person is required, the second
            // provision's account entries are read inside as well.
            if (this.reportParameterContainer.GeneralParameters.ShowCalculationDetails && this.variant.ProvisionLeading.OasiCalculationMethodType == ProvisionOasiCalculationMethodType.IndividualAccount)
            {
                // The list starts on a new page. The remarks block is repeated after it, so the
                // remarks also follow the detail list.
                this.Protocol.AddPageBreak();
                var fourthBlockName = Guid.NewGuid().ToString();
                this.CreateIndividualAccountListHeaderBlock(fourthBlockName, data, persons, isSecondPersonRequired);

                if (!string.IsNullOrWhiteSpace(this.GeneralReportParameters.RemarksText))
                {
                    this.CreateRemarksBlock(Guid.NewGuid().ToString());
                }
            }

            if (this.GeneralReportParameters.WithDisclaimer)
            {
                this.CreateDisclaimerBlock(Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// Builds the column set shared by both individual account tables, each column paired with
        /// its header caption. By index: 0 number, 1 year, 2 gap, then per person age, gap, income,
        /// gap, educational credits, gap, remarks. One extra gap sits before the second person at
        /// index 10. One person gives 3 + 7 = 10 columns and two give 3 + 7 + 1 + 7 = 18. The fixed
        /// indices used elsewhere (3, 5, 7, 9 and 11, 13, 15, 17) depend on this order.
        /// </summary>
        private List<(ProtocolBlockTableRowColumnTableColumn Column, string Description)> CreateIkEntryItemColumns(int personCount)
        {
            var columns = new List<(ProtocolBlockTableRowColumnTableColumn Column, string Description)>
            {
                (new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Left, FontStyleType.None, null), string.Empty),
                (new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), ReportStrings.OasiProtocolYear),
                (new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), string.Empty)
            };

            for (int index = 0; index < personCount; index++)
            {
                // The gap before the second person's columns is added once, at person index 1,
                // which places it at column 10.
                if (index == 1)
                {
                    columns.Add((new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), string.Empty));
                }

                columns.Add((new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), ReportStrings.OasiProtocolAge));
                columns.Add((new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), string.Empty));
                // Only the income column gets a converter, which prints amounts without decimals
                // in the current culture.
                columns.Add((new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null, DecimalConverter.CurrentCultureNoDecimalPlaces), ReportStrings.OasiProtocolIncome));
                columns.Add((new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), string.Empty));
                columns.Add((new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), ReportStrings.OasiProtocolEducationalCredits));
                columns.Add((new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), string.Empty));
                columns.Add((new ProtocolBlockTableRowColumnTableColumn(ContentAlignmentType.Right, FontStyleType.None, null), ReportStrings.OasiProtocolRemarks));
            }

            return columns;
        }

        /// <summary>
        /// Writes the detail list as one block with two tables. The header table holds the title
        /// and the person names. The item table holds the column captions, the past entries and,
        /// when any exist, a separately headed section of future entries. Both tables take the same
        /// column set so their cells line up, and the layout block added at the end sizes those
        /// columns.
        /// </summary>
        private void CreateIndividualAccountListHeaderBlock(string blockName, List<KeyValuePair<Provision, ProvisionResult>> data, List<Person> persons, bool isSecondPersonRequired)
        {
            var protocolBlock = this.Protocol.AddBlock(blockName, TableStyleType.Main);

            var headerTable = protocolBlock.AddRow().AddTable(TableStyleType.Main);

            var columns = this.CreateIkEntryItemColumns(persons.Count);

            foreach (var col in columns)
            {
                headerTable.AddColumn(col.Column, true);
            }

            // Unlike the other blocks, the number shown here is one lower than Blocks.Count after
            // adding this block.
            var headerRowData = new List<ProtocolCell>()
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, this.Protocol.Blocks.Count - 1)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.OasiProtocolIExcerptIndividualAccount),
            };

            var headerRow = headerTable.AddRow(headerRowData, true);

            // The title cell starts at index 1 and spans the rest: 1 + 17 = 18 columns with two
            // persons, 1 + 9 = 10 with one.
            if (isSecondPersonRequired)
            {
                headerRow.SetColSpan(17, 1);
            }
            else
            {
                headerRow.SetColSpan(9, 1);
            }

            // An empty neutral row separates the title from the name row.
            _ = headerTable.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Neutral);
            ProtocolBlockTableRowColumnTableRow personNamesHeaderRow = null;
            if (!isSecondPersonRequired)
            {
                // Name cells sit at index 3 and, with a second person, at index 5; a missing
                // person leaves the cell null. The third argument of the description call is true
                // only for the leading person.
                personNamesHeaderRow = headerTable.AddRowWithDefaultCellStyleCustomStyle(false, RowStyleType.TableHead, new object[] { null, null, null, persons[0] != null ? BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(persons[0], this.variant.Family.Name, true, false) : null });
            }
            else
            {
                personNamesHeaderRow = headerTable.AddRowWithDefaultCellStyleCustomStyle(false, RowStyleType.TableHead, new object[] { null, null, null, persons[0] != null ? BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(persons[0], this.variant.Family.Name, true, false) : null, null, persons[1] != null ? BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(persons[1], this.variant.Family.Name, false, false) : null });
            }

            personNamesHeaderRow.GetCell(3).ContentAlignment = ContentAlignmentType.Center;  // Leading person name should be centered
            // Cell 3 spans 7 columns, covering columns 3 to 9 (age through remarks of the leading
            // person). With two persons, cell 4 then falls on gap column 10, and cell 5, spanned
            // over 7 more, covers columns 11 to 17. As a result, each name sits over its own
            // person's values.
            personNamesHeaderRow.SetColSpan(7, 3);

            if (isSecondPersonRequired)
            {
                personNamesHeaderRow.GetCell(5).ContentAlignment = ContentAlignmentType.Center;  // Second person name should be centered
                personNamesHeaderRow.SetColSpan(7, 5);
            }

            var itemTable = protocolBlock.AddRow().AddTable(TableStyleType.Main);

            foreach (var col in columns)
            {
                itemTable.AddColumn(col.Column, true);
            }

            var headerRowRemarkData = new List<ProtocolCell>();
            foreach (var column in columns)
            {
                // Each caption cell copies its column's alignment and gets a full border; gap
                // columns carry an empty caption.
                headerRowRemarkData.Add(new ProtocolCell(column.Column.DefaultContentAlignmentType, FontStyleType.None, true, column.Description, borderStyleType: (BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom)));
            }

            ProtocolBlockTableRowColumnTableRow itemHeaders = itemTable.AddRow(headerRowRemarkData, true, RowStyleType.TableHead);

            // Full borders are also appended on cell 2 and, with two persons, on cell 10. These
            // are the gap columns after the year and before the second person.
            itemHeaders.AppendBorderStyle((BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom), 2, 2);

            if (isSecondPersonRequired)
            {
                itemHeaders.AppendBorderStyle((BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom), 10, 10);
            }

            // Copies of the input entries and their results. The second lists stay empty with one
            // person, so the helpers below treat both persons alike and get no years or rows for
            // the missing one.
            var leadingEntries = data[0].Key.FirstPillarDetails.IndividualAccountData.IndividualAccountEntries.Select(i => i).ToList();
            var leadingEntriesResult = data[0].Value.FirstPillarDetailResult.OasiIndividualAccountResult.OasiIndividualAccountEntryResults.Select(i => i).ToList();
            var secondEntries = new List<OasiIndividualAccountEntry>();
            var secondEntriesResult = new List<OasiIndividualAccountEntryResult>();
            if (isSecondPersonRequired)
            {
                secondEntries = data[1].Key.FirstPillarDetails.IndividualAccountData.IndividualAccountEntries.Select(i => i).ToList();
                secondEntriesResult = data[1].Value.FirstPillarDetailResult.OasiIndividualAccountResult.OasiIndividualAccountEntryResults.Select(i => i).ToList();
            }

            // Past and current entries come first (every mark other than Future), then the future
            // ones in their own section.
            var years = this.GetYears(leadingEntries, secondEntries, leadingEntriesResult, secondEntriesResult, false);

            this.AddIndividualAccountItemsRows(years, itemTable, isSecondPersonRequired, leadingEntries, secondEntries, leadingEntriesResult, secondEntriesResult);

            var yearsForFuture = this.GetYears(leadingEntries, secondEntries, leadingEntriesResult, secondEntriesResult, true);

            // Two empty rows, the full-width 'future values' heading and two more empty rows set
            // the future entries apart. With no future entries, none of this is written.
            if (yearsForFuture.Any())
            {
                itemTable.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
                itemTable.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
                var futureRows = itemTable.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead, ReportStrings.OasiProtocolFutureValues);
                // The future heading spans all cells starting at cell 0, which is the full width of
                // the table.
                futureRows.SetColSpan(columns.Count, 0);
                futureRows.AppendBorderStyle((BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom), 0, 0);
                itemTable.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
                itemTable.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.TableHead);
                this.AddIndividualAccountItemsRows(yearsForFuture, itemTable, isSecondPersonRequired, leadingEntries, secondEntries, leadingEntriesResult, secondEntriesResult);
            }

            // headerRowRemarkData.Count equals the column count, 10 or 18, which the layout block
            // needs to emit one width per column.
            this.CreateIndividualAccountListLayoutBlocks(blockName, isSecondPersonRequired, headerRowRemarkData.Count);
        }

        /// <summary>
        /// Returns the ascending distinct years of both persons' entries, taking either only
        /// Future-marked results or all others. Each result is mapped to its entry by Id with
        /// Single, so a result without exactly one matching entry throws InvalidOperationException.
        /// Example: leading non-future results in 2020 and 2021 and second-person ones in 2021 and
        /// 2022 give [2020, 2021, 2022].
        /// </summary>
        private List<int> GetYears(List<OasiIndividualAccountEntry> individualAccountEntriesLeading, List<OasiIndividualAccountEntry> individualAccountEntriesSecond, List<OasiIndividualAccountEntryResult> oasiIndividualAccountEntryResultsLeading, List<OasiIndividualAccountEntryResult> oasiIndividualAccountEntryResultsSecond, bool future)
        {
            return oasiIndividualAccountEntryResultsLeading.Where(i => future ? i.ItemMarkType == IKItemMarkType.Future : i.ItemMarkType != IKItemMarkType.Future).Select(p => individualAccountEntriesLeading.Single(e => e.Id == p.Id).Year).Union(oasiIndividualAccountEntryResultsSecond.Where(i => future ? i.ItemMarkType == IKItemMarkType.Future : i.ItemMarkType != IKItemMarkType.Future).Select(p => individualAccountEntriesSecond.Single(e => e.Id == p.Id).Year)).Distinct().OrderBy(year => year).ToList();
        }

        /// <summary>
        /// Writes one table row per entry slot. For each year, the leading person's i-th entry is
        /// paired with the second person's i-th entry, and the row count is the larger of the two
        /// entry counts. Example: two leading entries and one second entry in 2019 give two rows,
        /// and the second row has empty second-person cells. Results are matched by Id with
        /// SingleOrDefault, so duplicate result Ids throw.
        /// </summary>
        private void AddIndividualAccountItemsRows(IList<int> years, ProtocolBlockTableRowColumnTable table, bool isSecondPersonRequired, List<OasiIndividualAccountEntry> individualAccountEntriesLeading, List<OasiIndividualAccountEntry> individualAccountEntriesSecond, List<OasiIndividualAccountEntryResult> oasiIndividualAccountEntryResultsLeading, List<OasiIndividualAccountEntryResult> oasiIndividualAccountEntryResultsSecond)
        {
            foreach (var year in years)
            {
                var itemsAtYearLeading = individualAccountEntriesLeading.Where(p => p.Year == year).ToList();
                var itemsAtYearSecond = individualAccountEntriesSecond.Where(p => p.Year == year).ToList();

                for (int i = 0; i < Math.Max(itemsAtYearLeading.Count, itemsAtYearSecond.Count); i++)
                {
                    var itemAtYearLeading = itemsAtYearLeading.ElementAtOrDefault(i);
                    var itemAtYearSecond = itemsAtYearSecond.ElementAtOrDefault(i);
                    // The null check inside the predicate makes the lookup return null when this
                    // slot has no entry for the person.
                    var itemResultAtYearLeading = oasiIndividualAccountEntryResultsLeading.SingleOrDefault(p => itemAtYearLeading != null && p.Id == itemAtYearLeading.Id);
                    var itemResultAtYearSecond = oasiIndividualAccountEntryResultsSecond.SingleOrDefault(p => itemAtYearSecond != null && p.Id == itemAtYearSecond.Id);
                    // Later rows of the same year are flagged so the row writer leaves their age
                    // cell without a border.
                    var isFollowingEntryInSameYear = i > 0;

                    this.AddIndividualAccountItemsRow(table, isSecondPersonRequired, isFollowingEntryInSameYear, year, itemAtYearLeading, itemAtYearSecond, itemResultAtYearLeading, itemResultAtYearSecond);
                }
            }
        }

        /// <summary>
        /// Fills a row in the column order of CreateIkEntryItemColumns. Odd indices hold values
        /// (year, age, income, credits, remarks) and even indices are gaps that stay null. The year
        /// is repeated on every row, including follow-up rows of the same year. Null-conditional
        /// access leaves a person's cells empty when the slot has no entry or no result.
        /// </summary>
        private void AddIndividualAccountItemsRow(ProtocolBlockTableRowColumnTable table, bool isSecondPersonRequired, bool isFollowingEntryInSameYear, int year, OasiIndividualAccountEntry itemAtYearLeading, OasiIndividualAccountEntry itemAtYearSecond, OasiIndividualAccountEntryResult itemResultAtYearLeading, OasiIndividualAccountEntryResult itemResultAtYearSecond)
        {
            var row = new List<object> { null, year, null, itemResultAtYearLeading?.Age, null, itemAtYearLeading?.Amount, null, itemResultAtYearLeading?.TotalEducationalCredits, null, itemAtYearLeading?.Remarks };

            if (isSecondPersonRequired)
            {
                row.Add(null);
                row.Add(itemResultAtYearSecond?.Age);
                row.Add(null);
                row.Add(itemAtYearSecond?.Amount);
                row.Add(null);
                row.Add(itemResultAtYearSecond?.TotalEducationalCredits);
                row.Add(null);
                row.Add(itemAtYearSecond?.Remarks);
            }

            var tableRow = table.AddRowWithDefaultCellStyleCustomStyle(false, RowStyleType.TableHead, row.Extract(i => i));

            // Borders mark only cells that belong to an existing entry. The age cell (3 or 11) is
            // bordered only on the first row of a year, while income, credits and remarks (5, 7, 9
            // or 13, 15, 17) are bordered on every row. A person without an entry in this slot
            // gets no borders at all.
            List<int> columns = new List<int>();
            if (itemAtYearLeading != null)
            {
                if (!isFollowingEntryInSameYear)
                {
                    columns.Add(3);
                }

                columns.AddRange(new List<int>() { 5, 7, 9 });
            }

            if (itemAtYearSecond != null)
            {
                if (!isFollowingEntryInSameYear)
                {
                    columns.Add(11);
                }

                columns.AddRange(new List<int>() { 13, 15, 17 });
            }

            foreach (var column in columns)
            {
                tableRow.AppendBorderStyle((BorderStyleType.Left | BorderStyleType.Top | BorderStyleType.Right | BorderStyleType.Bottom), column, column);
            }
        }

        #region RiskBlock

        /// <summary>
        /// Builds the disability or death block, chosen by isDisability, with the same columns as
        /// the retirement block so the three can share one layout block. The event type passed on
        /// is DisabilityIllness or DeathIllness. For these events, GetBenefitDefinitionResults does
        /// not filter amounts by owner.
        /// </summary>
        private void CreateRiskBlock(List<KeyValuePair<Provision, ProvisionResult>> data, List<Person> persons, string blockName, bool isSecondPersonRequired, bool isDisability)
        {
            var protocolBlock = this.Protocol.AddBlock(blockName, TableStyleType.Main);

            var table = protocolBlock.AddRow().AddTable(TableStyleType.Main);

            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
            // The label column has a short-date converter, but the pension rows put a preformatted
            // month string there.
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DateTimeToStringConverter.ShortDate);

            // Two value columns per provision, pension and children's share, both printed without
            // decimals.
            for (int i = 0; i < data.Count; i++)
            {
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            }

            // The heading number is Blocks.Count right after this block was added, so it follows
            // the block order.
            var rowData = new List<ProtocolCell>
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, this.Protocol.Blocks.Count)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, isDisability ? ReportStrings.OasiProtocolDisabilityPension : ReportStrings.OasiProtocolDeathPension)
            };

            // Two empty cells per person fill the heading row to the full width.
            for (int i = 0; i < persons.Count; i++)
            {
                rowData.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty));
                rowData.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, string.Empty));
            }

            table.AddRow(rowData, true);

            ProtocolBlockTableRowColumnTableRow tableRowAgeRow;

            // This row names the person whose invalidity or death is meant: cell 2 for the leading
            // person and cell 3 for the second, both bold. Spanning cell 2 over 2 columns moves
            // cell 3 onto columns 4 and 5, above that person's pension and children's share.
            if (isSecondPersonRequired)
            {
                tableRowAgeRow = table.AddRowWithDefaultCellStyle(new object[] { null, isDisability ? ReportStrings.OasiProtocolInTheEventOfInvalidityBy : ReportStrings.OasiProtocolInTheDeathOf, BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(persons[0], this.variant.Family.Name, true, false), BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(persons[1], this.variant.Family.Name, false, false) });
                tableRowAgeRow.GetCell(3).AppendFontStyle(FontStyleType.Bold);
                tableRowAgeRow.SetColSpan(2, 3);
            }
            else
            {
                // With one person, the trailing null fills the children's-share column.
                tableRowAgeRow = table.AddRowWithDefaultCellStyle(new object[] { null, isDisability ? ReportStrings.OasiProtocolInTheEventOfInvalidityBy : ReportStrings.OasiProtocolInTheDeathOf, BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(persons[0], this.variant.Family.Name, true, false), null });
            }

            tableRowAgeRow.GetCell(2).AppendFontStyle(FontStyleType.Bold);
            tableRowAgeRow.SetColSpan(2, 2);

            if (isSecondPersonRequired)
            {
                // Sub-heading: 'pension from' over the dates, then pension and children's share
                // for each person.
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolPensionFrom, ReportStrings.OasiProtocolPension, ReportStrings.OasiProtocolThereOfChildren, ReportStrings.OasiProtocolPension, ReportStrings.OasiProtocolThereOfChildren });
            }
            else
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolPensionFrom, ReportStrings.OasiProtocolPension, ReportStrings.OasiProtocolThereOfChildren });
            }

            this.AddPensionRows(table, isSecondPersonRequired, data, isDisability ? EventType.DisabilityIllness : EventType.DeathIllness);
        }
        #endregion

        #region RetirementPensionBlock

        /// <summary>
        /// Builds the retirement block. The headline holds each person's name over their two value
        /// columns, followed by the sub-heading and the pension rows for EventType.Retirement,
        /// whose amounts are filtered by owner.
        /// </summary>
        private void CreateRetirementPensionBlock(List<KeyValuePair<Provision, ProvisionResult>> data, List<Person> persons, string blockName, bool isSecondPersonRequired)
        {
            var protocolBlock = this.Protocol.AddBlock(blockName, TableStyleType.Main);

            var table = protocolBlock.AddRow().AddTable(TableStyleType.Main);

            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true, DateTimeToStringConverter.ShortDate);

            for (int i = 0; i < data.Count; i++)
            {
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true, DecimalConverter.CurrentCultureNoDecimalPlaces);
            }

            var rowData = new List<ProtocolCell>
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, this.Protocol.Blocks.Count)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.OasiProtocolRetirementPension),
            };

            for (int i = 0; i < persons.Count; i++)
            {
                // The third argument is true only for the leading person at index 0.
                rowData.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(persons[i], this.variant.Family.Name, i == 0, false)));
            }

            var headline = table.AddRow(rowData, true);

            // Name cell 2 spans 2 columns; with a second person, cell 3 then covers columns 4 and
            // 5.
            headline.SetColSpan(2, 2);

            if (isSecondPersonRequired)
            {
                headline.SetColSpan(2, 3);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolPensionFrom, ReportStrings.OasiProtocolPension, ReportStrings.OasiProtocolThereOfChildren, ReportStrings.OasiProtocolPension, ReportStrings.OasiProtocolThereOfChildren });
            }
            else
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolPensionFrom, ReportStrings.OasiProtocolPension, ReportStrings.OasiProtocolThereOfChildren });
            }

            this.AddPensionRows(table, isSecondPersonRequired, data, EventType.Retirement);
        }

        /// <summary>
        /// Merges both persons' change points into one date-ordered table. A date that is a change
        /// point for only one person leaves the other person's cells empty. This happens because
        /// SingleOrDefault on the tuple list returns a default tuple whose fields are all null.
        /// Each tuple's second field is shown as the pension and its third as the children's share.
        /// </summary>
        private void AddPensionRows(ProtocolBlockTableRowColumnTable table, bool isSecondPersonRequired, List<KeyValuePair<Provision, ProvisionResult>> data, EventType eventType)
        {
            var firstEventDefinitions = this.GetBenefitDefinitionResults(eventType, this.variantResult.EndDateOfAnalysis, data[0].Value.EventResults, this.variant.Family.PersonLeading.Id);
            // With one person this stays empty, so the second-person values of every row are null
            // and never written.
            var secondEventDefinitions = new List<(DateTime? Date, decimal? BaseAmountFirstPerson, decimal? BaseAmountSecondPerson)>();

            if (isSecondPersonRequired)
            {
                secondEventDefinitions = this.GetBenefitDefinitionResults(eventType, this.variantResult.EndDateOfAnalysis, data[1].Value.EventResults, this.variant.Family.PersonSecond.Id);
            }

            // Union combines both persons' dates without duplicates, and the ordering sorts the
            // nullable dates ascending.
            var joinedDates = firstEventDefinitions.Select(p => p.Date).Union(secondEventDefinitions.Select(p => p.Date)).Distinct().OrderBy(p => p).ToList();

            foreach (var date in joinedDates)
            {
                var definitionResultLeading = firstEventDefinitions.SingleOrDefault(p => p.Date == date);
                var definitionResultSecond = secondEventDefinitions.SingleOrDefault(p => p.Date == date);

                var amountLeading = definitionResultLeading.BaseAmountFirstPerson;
                var amountSecond = definitionResultSecond.BaseAmountFirstPerson;
                var participationLeading = definitionResultLeading.BaseAmountSecondPerson;
                var participationSecond = definitionResultSecond.BaseAmountSecondPerson;

                if (isSecondPersonRequired)
                {
                    // Dates are written as two-digit month and four-digit year, for example March
                    // 2031 as 03.2031.
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, date?.ToString("MM.yyyy"), amountLeading, participationLeading, amountSecond, participationSecond });
                }
                else
                {
                    table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, date?.ToString("MM.yyyy"), amountLeading, participationLeading });
                }
            }
        }

        /// <summary>
        /// Turns one event's benefit definitions into a list of change points. Starting at the
        /// earliest StartDate, it steps one month at a time while the date is before
        /// endDateOfAnalysis and sums the base amounts of the first-pillar definitions active that
        /// month. A tuple is recorded only when that sum differs from the last recorded one.
        /// Example: 2000 active from 03.2030 and a 600 participation from 01.2035 give (03.2030,
        /// 2000, 0) and (01.2035, 2600, 600).
        /// </summary>
        private List<(DateTime? Date, decimal? BaseAmountFirstPerson, decimal? BaseAmountSecondPerson)> GetBenefitDefinitionResults(EventType eventType, DateTime endDateOfAnalysis, ICollection<EventResult> eventResults, int ownerId)
        {
            var definitionResults = new List<(DateTime? Date, decimal? BaseAmountFirstPerson, decimal? BaseAmountSecondPerson)>();
            // No matching event gives an empty list, while two results of the same type make
            // SingleOrDefault throw InvalidOperationException.
            var eventResult = eventResults.SingleOrDefault(evr => evr.EventType == eventType);

            if (eventResult?.BenefitDefinitionResults != null && eventResult.BenefitDefinitionResults.Any())
            {
                // The earliest start is taken over all definitions, including other pillars and,
                // for retirement, other owners. The scan may therefore begin before the first
                // counted amount.
                DateTime currentDate = eventResult.BenefitDefinitionResults.Min(m => m.StartDate);

                // Starting at zero means leading months with a zero sum record nothing, and the
                // first non-zero month becomes the first row. A later drop back to zero is
                // recorded as a 0 row.
                var lastBaseAmount = 0.0m;

                while (currentDate < endDateOfAnalysis)
                {
                    List<BenefitDefinitionResult> list;
                    // Only retirement filters by owner; disability and death sums include every
                    // owner's first-pillar definitions in this event result.
                    if (eventType == EventType.Retirement)
                    {
                        list = eventResult.BenefitDefinitionResults.Where(p => p.PillarType == PillarType.FirstPillar && p.StartDate <= currentDate && (!p.EndDate.HasValue || p.EndDate.Value >= currentDate) && p.OwnerId == ownerId).ToList();
                    }
                    else
                    {
                        // A definition counts when it has started by this month and its end date
                        // is missing or not yet past; the end date itself still counts.
                        list = eventResult.BenefitDefinitionResults.Where(p => p.PillarType == PillarType.FirstPillar && p.StartDate <= currentDate && (!p.EndDate.HasValue || p.EndDate.Value >= currentDate)).ToList();
                    }

                    var baseAmount = list.Sum(ri => ri.BaseAmount);

                    if (baseAmount != lastBaseAmount)
                    {
                        // The third value sums Participation and AdditionalIncome benefits, which
                        // is the part shown as the children's share. Only a change of the total
                        // triggers a row, so if only this part changes while the total stays the
                        // same, no row is added.
                        definitionResults.Add((currentDate, list.Sum(item => item.BaseAmount), list.Where(item => item.BenefitType == BenefitType.Participation || item.BenefitType == BenefitType.AdditionalIncome || item.BenefitType == BenefitType.AdditionalIncome).Sum(item => item.BaseAmount)));
                        lastBaseAmount = baseAmount;
                    }

                    // AddMonths keeps the day of month of the earliest start date wherever the
                    // month allows it.
                    currentDate = currentDate.AddMonths(1);
                }
            }

            return definitionResults;
        }
        #endregion

        #region child
        /// <summary>
        /// Lists the family's children, or writes a single 'no children' row when there are none.
        /// </summary>
        private void CreateChildrenBlock(string blockName)
        {
            var protocolBlock = this.Protocol.AddBlock(blockName, TableStyleType.Main);

            var table = protocolBlock.AddRow().AddTable(TableStyleType.Main);

            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);

            var rowData = new List<ProtocolCell>
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, this.Protocol.Blocks.Count)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.ProvisionAnalysisBasicDataChildren),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.ProvisionAnalysisBasicDataBirthDate),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.ProvisionAnalysisBasicDataChildrenPensionUntilAge),
                new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, ReportStrings.ProvisionAnalysisBasicDataChildrenBelongsTo)
            };

            // Cell 3 ('pension until age') spans columns 3 and 4, so the 'belongs to' heading in
            // cell 4 lands on column 5.
            table.AddRow(rowData, true).SetColSpan(2, 3);

            if (this.variant.Family.Children.Any())
            {
                foreach (var child in this.variant.Family.Children)
                {
                    // Column 3 stays null and the education age goes to column 4, inside the
                    // spanned heading; the responsibility text goes to column 5. A missing birth
                    // date leaves its cell empty.
                    _ = table.AddRowWithDefaultCellStyle(new object[] { null, child.Firstname, child.DateOfBirth?.ToShortDateString(), null, child.EducationUntilAge, Logic.Helper.FamilyDescriptionGenerator.GetChildrenResponsibility(child, this.variant) });
                }
            }
            else
            {
                _ = table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.ProvisionAnalysisBasicDataNoChildren });
            }
        }
        #endregion

        #region Basic Data
        /// <summary>
        /// Writes the basic data table with one value column per provision: partnership, birth
        /// dates, genders, entry year, missing years and retirement age and year. These are
        /// followed by sections that depend on the calculation methods of the provisions.
        /// </summary>
        private void CreateBasicBlock(List<KeyValuePair<Provision, ProvisionResult>> data, List<Person> persons, string blockName)
        {
            var protocolBlock = this.Protocol.AddBlock(blockName, TableStyleType.Main);

            var table = protocolBlock.AddRow().AddTable(TableStyleType.Main);

            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, false);
            table.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // One value column per provision, which is also one per person because data and
            // persons have equal length.
            for (int i = 0; i < data.Count; i++)
            {
                table.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);
            }

            var rowData = new List<ProtocolCell>
            {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Format(CultureInfo.CurrentCulture, ReportStrings.Numbering, this.Protocol.Blocks.Count)),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, ReportStrings.OasiProtocolBasiData)
            };

            for (int i = 0; i < persons.Count; i++)
            {
                rowData.Add(new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, true, BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(persons[i], this.variant.Family.Name, i == 0, false)));
            }

            table.AddRow(rowData, true);

            var partnershipLocalizer = new PartnershipTypeLocalizer();
            // The partnership belongs to the family, so only the first value column is filled.
            table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolPartnership, partnershipLocalizer.GetLocalizedString(this.variant.Family.Partnership) });

            // The short-date converter applies from column 2 on, the first person column.
            table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.ProvisionAnalysisBasicDataBirthDate, persons.Extract(person => person.DateOfBirth) }).SetCustomConverter(DateTimeToStringConverter.ShortDate, 2);

            var genderTypeLocalizer = new GenderTypeLocalizer();
            // Gender.Value requires every listed person to have a gender; a null gender throws
            // InvalidOperationException.
            table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.OasiProtocolGender, persons.Extract(person => genderTypeLocalizer.GetLocalizedString(person.Gender.Value)) });

            // The entry year per provision is the effective admission year from the input data of
            // the provision's method: individual account data for IndividualAccount, simplified
            // data otherwise. When the input has none, it falls back to the admission year in the
            // matching calculation result.
            table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.OasiProtocolEntryYear, data.Extract(pair => pair.Key.OasiCalculationMethodType != ProvisionOasiCalculationMethodType.IndividualAccount ? pair.Key.FirstPillarDetails?.SimplifiedData?.AdmissionYearEffective ?? pair.Value.FirstPillarDetailResult?.OasiSimplifiedResult?.AdmissionYear : pair.Key.FirstPillarDetails?.IndividualAccountData?.AdmissionYearEffective ?? pair.Value.FirstPillarDetailResult?.OasiIndividualAccountResult?.AdmissionYear) });

            // Missing years come from the individual account result for IndividualAccount, and
            // from the simplified input's years after 1979 otherwise.
            table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.OasiProtocolMissingYears, data.Extract(pair =>
            {
                var years = pair.Key.OasiCalculationMethodType == ProvisionOasiCalculationMethodType.IndividualAccount
                    ? pair.Value.FirstPillarDetailResult?.OasiIndividualAccountResult?.MissingYears
                    : pair.Key.FirstPillarDetails?.SimplifiedData?.MissingYearsAfter1979;
                // Zero or unknown shows a hyphen instead of a year count.
                if (years == 0 || years == null)
                {
                    return ReportStrings.OasiProtocolHyphen;
                }

                // The plural word is used above 1 and the lowercased singular word otherwise; for
                // example, 3 fills the format with 3 and the plural word.
                var valueResult = years > 1
                    ? ReportStrings.OasiProtocolYears
                    : ReportStrings.OasiProtocolYear.ToLower(CultureInfo.CurrentCulture);
                return string.Format(
                    CultureInfo.CurrentCulture,
                    ReportStrings.OasiProtocolYearYearsFormat,
                    years,
                    valueResult);
            }) });

            // The person is chosen by the provision's IsLeading flag, not by list position; both
            // descriptions use the year of the analysis date.
            table.AddRowWithDefaultCellStyle(new object[]
            {
                null,
                ReportStrings.OasiProtocolDesiredRetirementAgeAndYear,
                data.Extract(o => o.Key.IsLeading
                    ? this.GetOasiRetirementAgeAndYearDescription(
                        this.variant.Family.PersonLeading,
                        this.variant.DateOfAnalysis.Year,
                        o.Value.FirstPillarDetailResult)
                : this.GetOasiRetirementAgeAndYearDescription(
                        this.variant.Family.PersonSecond,
                        this.variant.DateOfAnalysis.Year,
                        o.Value.FirstPillarDetailResult)),
            });

            // In the method-dependent sections, average income and individual account appear only
            // when every provision uses that method, while the minimal and maximal income notes
            // appear when any provision does. Example: leading AverageIncome and second
            // MinimalIncome show only the minimal income note; AverageIncome with
            // IndividualAccount shows none of these sections.
            var calculationMethodTypes = data.Extract(x => x.Key.OasiCalculationMethodType).CellValues;
            if (calculationMethodTypes.All(m => m.Equals(ProvisionOasiCalculationMethodType.AverageIncome)))
            {
                // Each section starts with an empty neutral row as a separator.
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Neutral);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolAverageIncome });
                table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.OasiProtocolBeforeMarriage.Indent(2), data.Extract(o => o.Value.FirstPillarTotalResult.OasiIncomeBeforeMarriage) }).SetCustomConverter(DecimalConverter.CurrentCultureNoDecimalPlaces, 2);
                table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.OasiProtocolDuringMarriage.Indent(2), data.Extract(o => o.Value.FirstPillarTotalResult.OasiIncomeDuringMarriage) }).SetCustomConverter(DecimalConverter.CurrentCultureNoDecimalPlaces, 2);
                table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.OasiProtocolExpectedUntilRetirement.Indent(2), data.Extract(o => o.Value.FirstPillarTotalResult.OasiIncomeUntilRetirement) }).SetCustomConverter(DecimalConverter.CurrentCultureNoDecimalPlaces, 2);
            }

            if (calculationMethodTypes.Contains(ProvisionOasiCalculationMethodType.MinimalIncome))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Neutral);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolCalcualtionWithMinimalIncome });
            }

            if (calculationMethodTypes.Contains(ProvisionOasiCalculationMethodType.MaximalIncome))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Neutral);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolCalculationWithMaximalIncome });
            }

            if (calculationMethodTypes.All(m => m.Equals(ProvisionOasiCalculationMethodType.IndividualAccount)))
            {
                table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Neutral);
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolIK });
                table.AddRowWithDefaultCellStyleFillWithEmptyValues(new object[] { null, ReportStrings.OasiProtocolAccordingToSeparateList.Indent(2) });
                // Risk-relevant and retirement-relevant incomes come from the individual account
                // result; a missing result leaves the cell empty.
                table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.OasiProtocolDeterminingIncomeToday.Indent(2), data.Extract(o => o.Value.FirstPillarDetailResult?.OasiIndividualAccountResult?.RiskRelevantIncome) }).SetCustomConverter(DecimalConverter.CurrentCultureNoDecimalPlaces, 2);
                table.AddRowWithDefaultCellStyle(new object[] { null, ReportStrings.OasiProtocolDeterminingIncomeRetirement.Indent(2), data.Extract(o => o.Value.FirstPillarDetailResult?.OasiIndividualAccountResult?.RetirementRelevantIncome) }).SetCustomConverter(DecimalConverter.CurrentCultureNoDecimalPlaces, 2);
            }
        }
        #endregion

        /// <summary>
        /// Adds the layout block that sets the column widths of the content block with the same
        /// name. The number column comes first, then the label column with 35 % of the main table
        /// width minus the number column. Then domicilesCount equal columns share 65 % of the main
        /// width minus the number column. Example with main width 170 and two columns: label 170 ×
        /// 0.35 − 5 = 54.5, and each value column (110.5 − 5) / 2 = 52.75. Callers pass 1, 2 or 4,
        /// never zero.
        /// </summary>
        private void CreateLayoutBlocks(string blockname, int domicilesCount)
        {
            var block = new ProtocolParametersBlock
            {
                Name = blockname
            };

            block.Type.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None);

            decimal mainTableWidth = this.GetMainTableWidth();

            var labelWidth = ProtocolHelper.GetMeasurementString(((mainTableWidth * LABEL_AREA_WIDTH_IN_PERCENT) - NUMBER_COLUMN_WIDTH));
            // This width goes to id 0, the number column.
            var spaceWidth = ProtocolHelper.GetMeasurementString(NUMBER_COLUMN_WIDTH);

            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 0, Value = spaceWidth });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 1, Value = labelWidth });

            // Value column ids continue after the two fixed columns, starting at 2.
            int columnIndex = block.Type.Widths.Count;

            var spaceBetweenDomicilesCount = domicilesCount;
            var domicileWidth = ProtocolHelper.GetMeasurementString(((mainTableWidth * (1 - LABEL_AREA_WIDTH_IN_PERCENT)) - NUMBER_COLUMN_WIDTH) / spaceBetweenDomicilesCount);
            for (int i = 0; i < spaceBetweenDomicilesCount; i++)
            {
                block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = i + columnIndex, Value = domicileWidth });
            }

            this.Protocol.Parameters.Blocks.Add(block);
        }

        /// <summary>
        /// Layout for the individual account list. Ids 0 to 8 get fixed widths (number, year, gap,
        /// age, gap, income, gap, credits, gap). Ids from 9 up to columnsCount − 1 are set in the
        /// switch below, and only the remarks columns share the remaining width.
        /// </summary>
        private void CreateIndividualAccountListLayoutBlocks(string blockname, bool isSecondPersonRequired, int columnsCount)
        {
            var block = new ProtocolParametersBlock
            {
                Name = blockname
            };

            block.Type.Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None);

            decimal mainTableWidth = this.GetMainTableWidth();

            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 0, Value = ProtocolHelper.GetMeasurementString(NUMBER_COLUMN_WIDTH) });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 1, Value = ProtocolHelper.GetMeasurementString(YEAR_COLUMN_WIDTH) });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 2, Value = ProtocolHelper.GetMeasurementString(SPACE_COLUMN_WIDTH) });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 3, Value = ProtocolHelper.GetMeasurementString(AGE_COLUMN_WIDTH) });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 4, Value = ProtocolHelper.GetMeasurementString(SPACE_COLUMN_WIDTH) });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 5, Value = ProtocolHelper.GetMeasurementString(INCOME_COLUMN_WIDTH) });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 6, Value = ProtocolHelper.GetMeasurementString(SPACE_COLUMN_WIDTH) });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 7, Value = ProtocolHelper.GetMeasurementString(EC_COLUMN_WIDTH) });
            block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = 8, Value = ProtocolHelper.GetMeasurementString(SPACE_COLUMN_WIDTH) });

            // Number of gap columns of width 2: ids 2, 4, 6 and 8 with one person, plus 12, 14 and
            // 16 with two.
            var numberOfLastColumn = isSecondPersonRequired ? 7 : 4;

            var columnIndex = block.Type.Widths.Count;

            // Columns before the shared ones: the 9 fixed ones, plus 7 more (ids 10 to 16) with a
            // second person. Subtracting this from 10 or 18 columns leaves 1 or 2 remarks columns
            // to share the rest.
            var secondPersonBlockOffset = columnIndex + (isSecondPersonRequired ? 7 : 0);

            var spaceBetweenDomicilesCount = columnsCount - secondPersonBlockOffset;
            var ageWidth = isSecondPersonRequired ? (AGE_COLUMN_WIDTH * 2) : AGE_COLUMN_WIDTH;
            var ecWidth = isSecondPersonRequired ? EC_COLUMN_WIDTH * 2 : EC_COLUMN_WIDTH;
            var incomeWidth = isSecondPersonRequired ? (INCOME_COLUMN_WIDTH * 2) : INCOME_COLUMN_WIDTH;
            // The rest of the main width is divided among the remarks columns. With two persons,
            // the subtracted terms are 5 + 8 + 16 + 10 + 8 + 34 + 14 = 95, which matches the
            // widths of ids 0 to 8 and 10 to 16. With a main width of 175, each remarks column
            // then gets (175 − 95) / 2 = 40.
            var columnWithValue = ProtocolHelper.GetMeasurementString(((mainTableWidth - NUMBER_COLUMN_WIDTH - YEAR_COLUMN_WIDTH - ageWidth - ecWidth - YEAR_COLUMN_WIDTH - incomeWidth - (numberOfLastColumn * 2)) / spaceBetweenDomicilesCount));

            for (int i = columnIndex; i < columnsCount; i++)
            {
                // With one person, only id 9 is visited and takes the shared width. With two, ids
                // 9 and 17 (the remarks columns) take it, and ids 10 to 16 get the fixed widths
                // listed in the cases.
                switch (i)
                {
                    case 12:
                    case 14:
                    case 16:
                        block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = i, Value = ProtocolHelper.GetMeasurementString(SPACE_COLUMN_WIDTH) });
                        break;
                    case 11:
                        block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = i, Value = ProtocolHelper.GetMeasurementString(YEAR_COLUMN_WIDTH) });
                        break;
                    case 13:
                        block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = i, Value = ProtocolHelper.GetMeasurementString(INCOME_COLUMN_WIDTH) });
                        break;
                    case 15:
                        block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = i, Value = ProtocolHelper.GetMeasurementString(EC_COLUMN_WIDTH) });
                        break;
                    case 10:
                        block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = i, Value = ProtocolHelper.GetMeasurementString(AGE_COLUMN_WIDTH) });
                        break;
                    default:
                        block.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth { Id = i, Value = columnWithValue });
                        break;
                }
            }

            this.Protocol.Parameters.Blocks.Add(block);
        }

        /// <summary>
        /// Combines the retirement age text with the value from
        /// ProvisionAnalysisCalculator.GetRetirementYear using the RetirementAgeAndYear format.
        /// Without a detail result or a birth date it returns an empty string, which leaves the
        /// basic data cell blank.
        /// </summary>
        public string GetOasiRetirementAgeAndYearDescription(Person person, int yearOfAnalysis, FirstPillarDetailResult firstPillarDetailResult)
        {
            if (firstPillarDetailResult == null || !person.DateOfBirth.HasValue)
            {
                return string.Empty;
            }

            int retirementAge = firstPillarDetailResult.RetirementAge;
            int retirementMonth = firstPillarDetailResult.RetirementMonth;

            var retirementAgeAndMonth = firstPillarDetailResult.RetirementAgeAndMonth();
            // The age and month from the detail result are passed along with the person's gender,
            // birth date and the analysis year.
            var retirementDate = ProvisionAnalysisCalculator.GetRetirementYear(person.Gender, person.DateOfBirth.Value, yearOfAnalysis, retirementAge: retirementAge, retirementMonth: retirementMonth);

            return string.Format(CultureInfo.CurrentCulture, ReportStrings.RetirementAgeAndYear, retirementAgeAndMonth, retirementDate);
        }

        /// <summary>
        /// A fraction, not a percentage: 0.35 gives the label area 35 % of the main table width in
        /// CreateLayoutBlocks.
        /// </summary>
        private const decimal LABEL_AREA_WIDTH_IN_PERCENT = 0.35m;
    }
}

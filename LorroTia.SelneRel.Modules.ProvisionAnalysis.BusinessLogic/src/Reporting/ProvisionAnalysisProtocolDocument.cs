/*
 * Builds the pages of a provision analysis report as protocol blocks, with charts rendered as SVG.
 * The base class calls CreateProtocolDocumentContent, which runs CreateBlocks. CreateBlocks reads
 * the layout parameter and adds pages in a fixed order: title, table of contents, introduction,
 * basic data, total overview, per-person overview and one-page figures, event detail pages, then
 * remarks and disclaimer. Each page appends ProtocolBlocks to Protocol and registers column-width
 * ProtocolParametersBlock entries under the same name as its blocks. Charts go through OxyPlot to
 * SVG strings, which are stored in GraphicData under ids that the placeholder cells carry. The
 * shared contentTable exists only after AddContentPage runs, and table-of-contents rows are
 * appended in the order the pages are added.
 */
using LorroTia.EvriVia.UtilitiesStandard.Extensions;
using LorroTia.EvriVia.UtilitiesStandard.Localization;
using LorroTia.SelneRel.BusinessObjects.Helper;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.BusinessObjects.Provision.Settings;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Graphics;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Setting;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Reporting;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Helper;
using LorroTia.SelneRel.Reporting.Graphics;
using LorroTia.SelneRel.ReportingInterfaces.Definition;
using LorroTia.SelneRel.ReportingInterfaces.Engine;
using LorroTia.SelneRel.ReportingInterfaces.Parameter;
using LorroTia.SelneRel.TaxCalculation.BusinessObjects;
using OxyPlot;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using FGraphicsHelper = LorroTia.SelneRel.Reporting.CodeGeneratedReports.GraphicsHelper;
using FamilyDescriptionGenerator = LorroTia.SelneRel.BusinessObjects.Helper.FamilyDescriptionGenerator;
using ProvisionFamilyDescriptionGenerator = LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper.FamilyDescriptionGenerator;
using Language = LorroTia.SelneRel.TaxCalculation.BusinessObjects.Language;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting
{
    /// <summary>
    /// Report document for one provision variant and its calculated result. The constructor
    /// prepares palettes, and the base class drives content creation through
    /// CreateProtocolDocumentContent.
    /// </summary>
    public class ProvisionAnalysisProtocolDocument : ProtocolDocument
    {
        /// <summary>
        /// Calculated figures for the variant. They are passed unchanged to the block builders and
        /// the chart factories.
        /// </summary>
        private readonly ProvisionVariantResult result;
        /// <summary>
        /// Input data for the analysis: family, persons, general settings, analysis date and
        /// per-person settings.
        /// </summary>
        private readonly ProvisionVariant variant;
        /// <summary>
        /// Holds the general and custom report parameters. Custom parameters are looked up by the
        /// PARAM_ keys below.
        /// </summary>
        private readonly ReportParameterContainer reportParameterContainer;
        /// <summary>
        /// Two-column table of contents, with the description on the left and the referenced block
        /// id on the right. It stays null unless AddContentPage ran, and AddTableOfContentRow and
        /// AddTableOfContentSeparator then do nothing.
        /// </summary>
        private ProtocolBlockTableRowColumnTable contentTable;
        /// <summary>
        /// SVG payloads of every chart and legend built here, each under the Id of the cell that
        /// displays it. It is public so that code outside the class can read the SVGs once the
        /// content has been built.
        /// </summary>
        public IList<ReportGraphicData> GraphicData { get; } = new List<ReportGraphicData>();
        /// <summary>
        /// Set to German in the constructor and passed to every chart factory call.
        /// </summary>
        private readonly Language reportLanguage;

        #region COLOR PALETTE

        /// <summary>
        /// Chart colors. Initialize fills them, taking each value from the graphic-style settings
        /// and falling back to the default palette.
        /// </summary>
        private ColorPalette colorPalette;
        /// <summary>
        /// Chart stroke widths, resolved in Initialize the same way as the colors.
        /// </summary>
        private StylePalette stylePalette;

        #endregion COLOR PALETTE

        #region CONTROL CONSTANTS

        /// <summary>
        /// Subtracted from the label column width in CreateBasicDataLayoutBlock.
        /// </summary>
        private const int NUMBER_COLUMN_WIDTH = 5;
        /// <summary>
        /// Appended to the shared detail block name to form the names of the extra detail layouts
        /// built in CreateDetailLayoutBlocks.
        /// </summary>
        private const string TOTAL_LAYOUT_NAME_ADDITION = "Total";
        private const string FUNDING_GAP_LAYOUT_NAME_ADDITION = "FundingGap";
        /// <summary>
        /// Key of the optional layout parameter. A missing entry falls back to a new
        /// ReportLayoutItem.
        /// </summary>
        private const string PARAM_SELECTED_LAYOUT = "Layout";
        /// <summary>
        /// This key, the salutation key, the title image key and the person selection key are read
        /// with Single. A missing or duplicated entry throws InvalidOperationException.
        /// </summary>
        private const string PARAM_INTRODUCTION_TEXT = "IntroductionText";
        private const string PARAM_SALUTATION = "Salutation";
        private const string PARAM_TITLE_IMAGE_FILE = "TitleImage";
        private const string PARAM_PERSON_SELECTION = "PersonSelection";
        /// <summary>
        /// Cell type of the reference cell in a table-of-contents row.
        /// </summary>
        private const string CELL_TYPE_CITATION = "citation";
        /// <summary>
        /// Description cell type for sub-entries, such as the four risk events under a person.
        /// </summary>
        private const string CELL_TYPE_INDENTED = "indented";
        private const string CELL_TYPE_LEFT = "left";
        /// <summary>
        /// Default size of the small detail charts on the person overview page. The pension chart
        /// there uses twice this width.
        /// </summary>
        private const int GRAPHIC_WIDTH = 330;
        private const int GRAPHIC_HEIGHT = 180;
        /// <summary>
        /// Size of the total overview chart and of every event detail chart.
        /// </summary>
        private const int GRAPHIC_WIDTH_BIG = 700;
        private const int GRAPHIC_HEIGHT_BIG = 315;
        private const int DETAIL_GRAPHIC_SCALING = 2;
        /// <summary>
        /// Added to the viewBox in AddDetailGraphic. This leaves space at the left and top edges of
        /// the double-size detail SVGs.
        /// </summary>
        private const int DETAIL_GRAPHIC_MARGIN = 10;
        /// <summary>
        /// Cell type that marks the title image cell.
        /// </summary>
        private const string PROTOCOL_CELL_TYPE_TITLE_IMAGE_VALUE = "titleimage";
        /// <summary>
        /// Namespace given to every element of the hand-built legend SVGs.
        /// </summary>
        private const string SVG_NAMESPACE = "http://www.w3.org/2000/svg";
        private const string SVG_ELEMENT_RECT = "rect";
        private const string SVG_ELEMENT_PATH = "path";
        private const string SVG_ATTRIBUTE_STROKE = "stroke";
        private const string SVG_ATTRIBUTE_STROKE_DEFINITION_COMMAND = "d";
        private const string SVG_ATTRIBUTE_STROKE_WIDTH_COMMAND = "stroke-width";
        /// <summary>
        /// Need and retirement legend markers are horizontal strokes of this width and length.
        /// Retirement strokes also use the dash array below, which makes them dotted.
        /// </summary>
        private const string SVG_LEGEND_STROKE_WIDTH = "1";
        private const string SVG_LEGEND_STROKE_LENGTH = "8";
        private const string SVG_ATTRIBUTE_STROKE_DASHARRAY_COMMAND = "stroke-dasharray";
        private const string SVG_ATTRIBUTE_STROKE_DASHARRAY = "0.5,0.5";
        private const string SVG_ELEMENT_TEXT = "text";
        private const string SVG_ATTRIBUTE_VIEWBOX = "viewBox";
        private const string SVG_ATTRIBUTE_X = "x";
        private const string SVG_ATTRIBUTE_Y = "y";
        private const string SVG_ATTRIBUTE_WIDTH = "width";
        private const string SVG_ATTRIBUTE_HEIGHT = "height";
        private const string SVG_ATTRIBUTE_STYLE = "style";
        private const string SVG_ATTRIBUTE_FONT = "font";
        private const string SVG_ATTRIBUTE_FONT_FAMILY = "font-family";
        private const string SVG_ELEMENT_FONT_VALUE = "Segoe UI";
        /// <summary>
        /// Row type of page header rows, as used for the heading of the table of contents.
        /// </summary>
        public const string ROW_TYPE_HEADER = "header";
        public const string ROW_TYPE_SUBHEADER = "subheader";

        #endregion CONTROL CONSTANTS

        /// <summary>
        /// Stores the inputs and sets the report language before Initialize runs, because
        /// Initialize reads reportParameterContainer. The base constructor receives only the
        /// general parameters.
        /// </summary>
        public ProvisionAnalysisProtocolDocument(
            ProvisionVariant variant,
            ProvisionVariantResult result,
            ReportDefinition report,
            ReportParameterContainer reportParameterContainer)
            : base(reportParameterContainer.GeneralParameters)
        {
            this.reportParameterContainer = reportParameterContainer;
            this.variant = variant;
            this.result = result;

            // Fixed here, not read from parameters, so every chart label is requested in this
            // language.
            reportLanguage = Language.German;
            // Sets a flag on the caller's ReportDefinition object, so the change is visible to the
            // caller after construction.
            report.OmitFirstTransformation = true;

            Initialize();
        }

        /// <summary>
        /// This document uses no predefined protocol format. Its column widths come from the
        /// ProtocolParametersBlock entries registered by each page.
        /// </summary>
        protected override ProtocolFormatType GetProtocolFormat()
        {
            return ProtocolFormatType.None;
        }

        /// <summary>
        /// Always portrait, whatever page size is passed.
        /// </summary>
        public override bool GetIsLandscape(PageSizeType pageSize)
        {
            return false;
        }

        /// <summary>
        /// Entry point called by the base class. All pages are built in CreateBlocks.
        /// </summary>
        protected override void CreateProtocolDocumentContent()
        {
            CreateBlocks();
        }

        /// <summary>
        /// Resolves every palette entry separately: a value set in the report's graphic styles
        /// wins, and otherwise the matching entry of the default palette is used. A style can
        /// therefore override single colors and leave the rest at their defaults. The settings
        /// values are nullable and are cast to OxyColor only when present.
        /// </summary>
        private void Initialize()
        {
            var colorPaletteDefault = ColorPalette.DefaultColorPalette;

            colorPalette = new ColorPalette();
            var colorPalettePdfGeneratorSettings = GraphicStyleColorsReader.GetColorsFromGraphicStyles(reportParameterContainer);
            colorPalette.Default = colorPalettePdfGeneratorSettings.Default != null ? (OxyColor)colorPalettePdfGeneratorSettings.Default : colorPaletteDefault.Default;
            colorPalette.PersonLeadingFinance = colorPalettePdfGeneratorSettings.PersonLeadingFinance != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeadingFinance : colorPaletteDefault.PersonLeadingFinance;
            colorPalette.PersonSecondFinance = colorPalettePdfGeneratorSettings.PersonSecondFinance != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecondFinance : colorPaletteDefault.PersonSecondFinance;
            colorPalette.PersonLeadingFinanceIncome = colorPalettePdfGeneratorSettings.PersonLeadingFinanceIncome != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeadingFinanceIncome : colorPaletteDefault.PersonLeadingFinanceIncome;
            colorPalette.PersonSecondFinanceIncome = colorPalettePdfGeneratorSettings.PersonSecondFinanceIncome != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecondFinanceIncome : colorPaletteDefault.PersonSecondFinanceIncome;
            colorPalette.PersonLeadingFirstPillar = colorPalettePdfGeneratorSettings.PersonLeadingFirstPillar != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeadingFirstPillar : colorPaletteDefault.PersonLeadingFirstPillar;
            colorPalette.PersonSecondFirstPillar = colorPalettePdfGeneratorSettings.PersonSecondFirstPillar != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecondFirstPillar : colorPaletteDefault.PersonSecondFirstPillar;
            colorPalette.PersonLeadingIncome = colorPalettePdfGeneratorSettings.PersonLeadingIncome != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeadingIncome : colorPaletteDefault.PersonLeadingIncome;
            colorPalette.PersonSecondIncome = colorPalettePdfGeneratorSettings.PersonSecondIncome != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecondIncome : colorPaletteDefault.PersonSecondIncome;
            colorPalette.Need = colorPalettePdfGeneratorSettings.Need != null ? (OxyColor)colorPalettePdfGeneratorSettings.Need : colorPaletteDefault.Need;
            colorPalette.PersonLeadingSecondPillar = colorPalettePdfGeneratorSettings.PersonLeadingSecondPillar != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeadingSecondPillar : colorPaletteDefault.PersonLeadingSecondPillar;
            colorPalette.PersonSecondSecondPillar = colorPalettePdfGeneratorSettings.PersonSecondSecondPillar != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecondSecondPillar : colorPaletteDefault.PersonSecondSecondPillar;
            colorPalette.PersonLeadingThirdPillarExisting = colorPalettePdfGeneratorSettings.PersonLeadingThirdPillarExisting != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeadingThirdPillarExisting : colorPaletteDefault.PersonLeadingThirdPillarExisting;
            colorPalette.PersonSecondThirdPillarExisting = colorPalettePdfGeneratorSettings.PersonSecondThirdPillarExisting != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecondThirdPillarExisting : colorPaletteDefault.PersonSecondThirdPillarExisting;
            colorPalette.PersonLeadingThirdPillarPlanned = colorPalettePdfGeneratorSettings.PersonLeadingThirdPillarPlanned != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeadingThirdPillarPlanned : colorPaletteDefault.PersonLeadingThirdPillarPlanned;
            colorPalette.PersonSecondThirdPillarPlanned = colorPalettePdfGeneratorSettings.PersonSecondThirdPillarPlanned != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecondThirdPillarPlanned : colorPaletteDefault.PersonSecondThirdPillarPlanned;
            colorPalette.PersonLeadingWageContinuation = colorPalettePdfGeneratorSettings.PersonLeadingWageContinuation != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeadingWageContinuation : colorPaletteDefault.PersonLeadingWageContinuation;
            colorPalette.PersonSecondWageContinuation = colorPalettePdfGeneratorSettings.PersonSecondWageContinuation != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecondWageContinuation : colorPaletteDefault.PersonSecondWageContinuation;
            colorPalette.PersonLeading = colorPalettePdfGeneratorSettings.PersonLeading != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonLeading : colorPaletteDefault.PersonLeading;
            colorPalette.PersonSecond = colorPalettePdfGeneratorSettings.PersonSecond != null ? (OxyColor)colorPalettePdfGeneratorSettings.PersonSecond : colorPaletteDefault.PersonSecond;

            var stylePaletteDefault = StylePalette.DefaultStylePalette;

            stylePalette = new StylePalette();
            var stylePaletteGenerator = GraphicStyleReader.GetStylesFromGraphicStyles(reportParameterContainer);
            // Stroke widths use the same override-or-default rule, through the null-coalescing
            // operator.
            stylePalette.ProvisionLineBarSeriesStrokeWidth = stylePaletteGenerator.ProvisionLineBarSeriesStrokeWidth ?? stylePaletteDefault.ProvisionLineBarSeriesStrokeWidth;
            stylePalette.ProvisionColumnSeriesStrokeWidth = stylePaletteGenerator.ProvisionColumnSeriesStrokeWidth ?? stylePaletteDefault.ProvisionColumnSeriesStrokeWidth;
        }

        /// <summary>
        /// Finds the layout parameter with an ordinal key comparison. A missing entry, or a value
        /// that is not a ReportLayoutItem, yields a fresh ReportLayoutItem. Two entries with the
        /// key make SingleOrDefault throw.
        /// </summary>
        private ReportLayoutItem GetReportParameterLayout()
        {
            var layoutValue = reportParameterContainer.CustomParameters.SingleOrDefault(par => par.ParameterKey.Equals(PARAM_SELECTED_LAYOUT, StringComparison.Ordinal))?.ParameterValue as ReportLayoutItem;
            return layoutValue ?? new ReportLayoutItem();
        }

        /// <summary>
        /// Each page is added only when its flag in the layout item is set, and always in this
        /// order. The order matters because the table of contents lists rows in call order and page
        /// breaks follow each page. Person pages are added for the leading person first, then for
        /// the second person.
        /// </summary>
        private void CreateBlocks()
        {
            // Required parameter. Single throws when it is missing, and string.Equals without a
            // comparison argument is ordinal, like the other lookups.
            var personSelection = reportParameterContainer.CustomParameters
                .Single(par => par.ParameterKey.Equals(PARAM_PERSON_SELECTION)).ParameterValue as EnumLocalized<PersonSelectionType>;

            // Decides from the partnership alone whether the title page and one-page overviews
            // treat the family as having a second person, independent of the person selection.
            var hasSecond = ProvisionAnalysisCalculator.IsSecondPersonRequired(variant.Family.Partnership);

            var reportLayoutItem = GetReportParameterLayout();
            if (reportLayoutItem.GetHasTitle())
            {
                AddTitlePage(personSelection.Value, hasSecond);
                // Set only when the title page was actually added.
                Protocol.Parameters.Global.UseTitlePage = true;
            }

            if (reportLayoutItem.GetHasContent())
            {
                AddContentPage();
            }

            if (reportLayoutItem.GetHasIntroduction())
            {
                AddIntroductionPage();
            }

            // Computed once and passed to every basic data block, so that all of them label
            // persons the same way.
            var personDescriptions = ReportHelper.GetPersonDescriptions(variant.Family, personSelection.Value).ToList();
            if (reportLayoutItem.GetHasBasicData())
            {
                AddBasicDataPage(personSelection.Value, personDescriptions);
            }

            if (reportLayoutItem.GetHasTotalOverview())
            {
                AddTotalOverviewPage(personSelection.Value);
            }

            // AddLeading and AddSecond decide from the person selection, and for the second person
            // also from the partnership, which person pages appear. For each person the overview
            // page comes before the one-page figures.
            if (ReportHelper.AddLeading(personSelection.Value))
            {
                if (reportLayoutItem.GetHasPersonOverview())
                {
                    // The description is built from a family description and not from the plain
                    // family name used on other pages.
                    var leadingPersonDescription = BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonLeading, FamilyDescriptionGenerator.GenerateFamilyDescription(variant.Family, true), true, false);
                    AddPersonOverviewPage(leadingPersonDescription, true);
                }

                if (reportLayoutItem.GetHasPersonNumbers())
                {
                    AddOnePageOverviewPage(true, hasSecond);
                }
            }

            if (ReportHelper.AddSecond(personSelection.Value, variant.Family.Partnership))
            {
                if (reportLayoutItem.GetHasPersonOverview())
                {
                    var secondPersonDescription = BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonSecond, FamilyDescriptionGenerator.GenerateFamilyDescription(variant.Family, true), false, false);
                    AddPersonOverviewPage(secondPersonDescription, false);
                }

                if (reportLayoutItem.GetHasPersonNumbers())
                {
                    AddOnePageOverviewPage(false, hasSecond);
                }
            }

            if (reportLayoutItem.GetHasDetailScenario())
            {
                AddEventDetailPages(personSelection.Value);
            }

            // Drops the final block when its Name is blank, so remarks and disclaimer follow the
            // last named block. Last requires at least one block in Protocol.Blocks and throws on
            // an empty list; the null-conditional only guards a null entry.
            var lastProtocolBlock = Protocol.Blocks.Last();
            if (string.IsNullOrWhiteSpace(lastProtocolBlock?.Name))
            {
                Protocol.Blocks.Remove(lastProtocolBlock);
            }

            // Remarks appear only for text that is not blank. Like the disclaimer, the block gets
            // a fresh GUID as its name.
            if (!string.IsNullOrWhiteSpace(reportParameterContainer.GeneralParameters.RemarksText))
            {
                CreateRemarksBlock(Guid.NewGuid().ToString());
            }

            if (reportParameterContainer.GeneralParameters.WithDisclaimer)
            {
                CreateDisclaimerBlock(Guid.NewGuid().ToString());
            }
        }

        /// <summary>
        /// The title page is an optional full-width image block, title text blocks and a
        /// person/address layout, followed by a page break. All its blocks share titleBlockName, so
        /// they use the widths registered by CreateAddressParametersLayoutBlock.
        /// </summary>
        private void AddTitlePage(PersonSelectionType personSelection, bool hasSecond)
        {
            // Required entry. Its value may still be a different type, and the cast then yields
            // null.
            var titleImageParameter = reportParameterContainer.CustomParameters
                .Single(par => par.ParameterKey.Equals(PARAM_TITLE_IMAGE_FILE)).ParameterValue as ReportParameterHierarchyObject;
            var titleBlockName = Guid.NewGuid().ToString();

            // A null hierarchy object gives a null path, and the image block is skipped.
            var titleImagePath = titleImageParameter?.Tag.ToString();
            // Stays empty when no image block is made, and the table-of-contents row then refers
            // to an empty id.
            var titleImageBlockId = string.Empty;
            if (!string.IsNullOrWhiteSpace(titleImagePath))
            {
                var titleImageProtocolBlock = new ProtocolBlock(titleBlockName, TableStyleType.Main)
                {
                    Id = Guid.NewGuid().ToString()
                };

                var imageTable = titleImageProtocolBlock.AddRow().AddTable(TableStyleType.Main);
                imageTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

                // The image cell spans the whole main table width.
                var absoluteImageWidth = ProtocolHelper.GetMeasurementString(GetMainTableWidth());
                List<ProtocolCell> imageRowCells = new List<ProtocolCell>
                {
                    new ProtocolCell
                    {
                        Type = PROTOCOL_CELL_TYPE_TITLE_IMAGE_VALUE,
                        ImageFile = titleImagePath,
                        Width = absoluteImageWidth
                    }
                };

                imageTable.AddRow(imageRowCells, false);
                Protocol.AddBlock(titleImageProtocolBlock);
                titleImageBlockId = titleImageProtocolBlock.Id;
            }

            AddTableOfContentRow(ReportStrings.ProvisionAnalysisContentTitlePage, titleImageBlockId);

            // CreateTitlePageTextBlocks builds the title text blocks from the variant, the general
            // title and subtitle, and the two-person flag, and each block is appended in the order
            // returned.
            ProvisionAnalysisTitlePageBlock.CreateTitlePageTextBlocks(titleBlockName, variant, GeneralReportParameters.Title,
                GeneralReportParameters.Subtitle, hasSecond)
                .ForEach(titleTextBlock => Protocol.AddBlock(titleTextBlock));

            CreateAddressParametersLayoutBlock(titleBlockName);

            Protocol.AddPageBreak();
        }

        /// <summary>
        /// Registers five column widths under blockName. Worked example with a main table width of
        /// 100: imageWidth 2, remainder 98, imageCellWidth 2.94, personNameCellWidth 21.56. Ids 0
        /// to 4 then get 2.94, 21.56, 2, 2.94 and 21.56. The 2/3 and 1/4 pairs use the same widths.
        /// </summary>
        private void CreateAddressParametersLayoutBlock(string blockName)
        {
            ProtocolParametersBlock protocolParameterBlock = new ProtocolParametersBlock()
            {
                Name = blockName,
                Type = { Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None) }
            };

            var mainTableWidth = GetMainTableWidth();
            var imageWidth = mainTableWidth * (decimal)0.02;
            var remainderWidth = (mainTableWidth - imageWidth);
            var imageCellWidth = remainderWidth * (decimal)0.03;

            var imageCellWidthString = ProtocolHelper.GetMeasurementString(imageCellWidth);
            protocolParameterBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 0, Value = imageCellWidthString });

            var personNameCellWidth = remainderWidth * (decimal)0.22;
            var personNameCellWidthString = ProtocolHelper.GetMeasurementString(personNameCellWidth);
            protocolParameterBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 1, Value = personNameCellWidthString });

            var personAddressCellWidthString = ProtocolHelper.GetMeasurementString(imageWidth);
            protocolParameterBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 2, Value = personAddressCellWidthString });

            protocolParameterBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 3, Value = imageCellWidthString });

            protocolParameterBlock.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 4, Value = personNameCellWidthString });

            Protocol.Parameters.Blocks.Add(protocolParameterBlock);
        }

        /// <summary>
        /// Creates the table of contents and stores it in contentTable. Rows are appended later by
        /// each page through AddTableOfContentRow, so the table fills up as later pages are built.
        /// </summary>
        private void AddContentPage()
        {
            var contentBlockName = Guid.NewGuid().ToString();
            var contentProtocolBlock = Protocol.AddBlock(contentBlockName, TableStyleType.Main);
            // Heading row of type ROW_TYPE_HEADER, placed above the nested table.
            contentProtocolBlock.AddRow(false, false, false, ReportStrings.ProvisionAnalysisContentTitle, ROW_TYPE_HEADER);

            var tableRow = contentProtocolBlock.AddRow();
            contentTable = tableRow.AddTable(TableStyleType.Main, false);
            contentTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            contentTable.AddColumn(ContentAlignmentType.Right, FontStyleType.None, true);

            // Separator row between the heading and the first entry. Later separators come from
            // AddTableOfContentSeparator.
            contentTable.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);
            AddContenBlockLayout(contentBlockName);

            Protocol.AddPageBreak();
        }

        /// <summary>
        /// Two widths for the table of contents. With a main table width of 100: remainder 98,
        /// description column 98 × 0.98 = 96.04, reference column 2.
        /// </summary>
        private void AddContenBlockLayout(string contentBlockName)
        {
            var contentBlockParameter = new ProtocolParametersBlock()
            {
                Name = contentBlockName,
                Type = { Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None) }
            };

            var mainTableWidth = GetMainTableWidth();
            var remainderWidth = (mainTableWidth - (mainTableWidth * (decimal)0.02));
            var contentDescription = remainderWidth * (decimal)0.98;
            var contentReferenceWidth = mainTableWidth * (decimal)0.02;

            var contentDescriptionWidthString = ProtocolHelper.GetMeasurementString(contentDescription);
            contentBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth()
            {
                Id = 0,
                Value = contentDescriptionWidthString
            });

            var contentReferenceWidthString = ProtocolHelper.GetMeasurementString(contentReferenceWidth);
            contentBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth()
            {
                Id = 1,
                Value = contentReferenceWidthString
            });

            Protocol.Parameters.Blocks.Add(contentBlockParameter);
        }

        /// <summary>
        /// Both parameters are required keys, and Single throws when either is missing. A value
        /// that is not a string arrives as null. The table-of-contents row points to the first
        /// introduction block, so CreateIntroductionBlocks must return at least one block, or First
        /// throws.
        /// </summary>
        private void AddIntroductionPage()
        {
            var introductionParameter = reportParameterContainer.CustomParameters
                .Single(par => par.ParameterKey.Equals(PARAM_INTRODUCTION_TEXT, StringComparison.Ordinal)).ParameterValue as string;

            var salutationParameter = reportParameterContainer.CustomParameters
                .Single(par => par.ParameterKey.Equals(PARAM_SALUTATION, StringComparison.Ordinal)).ParameterValue as string;

            var introductionProtocolBlocks = ProvisionAnalysisIntroductionBlock.CreateIntroductionBlocks(
                variant, introductionParameter, salutationParameter);

            introductionProtocolBlocks.ForEach(introductionBlock =>
            {
                Protocol.AddBlock(introductionBlock);
            });
            Protocol.AddPageBreak();

            AddTableOfContentRow(ReportStrings.ProvisionAnalysisContentIntroduction, introductionProtocolBlocks.First().Id
            );
        }

        /// <summary>
        /// One page per person with a header, an optional short-term disability block, long-term
        /// disability, death and retirement, then a page break. Long-term disability and death
        /// share basicDataBlockId and its two-column layout. Short-term disability gets four
        /// columns. Retirement gets the column count that CreateRetirementBlock reports through its
        /// out parameter.
        /// </summary>
        private void AddOnePageOverviewPage(bool leading, bool hasSecond)
        {
            var basicDataBlockId = Guid.NewGuid().ToString();
            var disabilityShortTermBlockId = Guid.NewGuid().ToString();
            var retirementBlockId = Guid.NewGuid().ToString();

            // Despite the variable name, this is the selected person's description: the leading
            // person or the second person, depending on leading.
            var personNameLeading = leading
                ? BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonLeading, variant.Family.Name, true, false)
                : BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonSecond, variant.Family.Name, false, false);

            var onePageOverviewHeader = ProvisionAnalysisOnePageOverviewDataBlock.CreateHeaderBlock(personNameLeading);
            Protocol.Blocks.Add(onePageOverviewHeader);

            var disabilityShortTerm = ProvisionAnalysisOnePageOverviewDataBlock.CreateDisabilityShortTermBlock(variant, disabilityShortTermBlockId,
                result, leading);
            // The short-term block is optional, and a null result is skipped.
            if (disabilityShortTerm != null)
            {
                Protocol.Blocks.Add(disabilityShortTerm);
            }

            var disabilityLongTerm = ProvisionAnalysisOnePageOverviewDataBlock.CreateDisabilityLongTermOrDeathBlock(basicDataBlockId,
                result, leading, true, variant.GeneralSettings.UseCapitalAsPension);
            Protocol.Blocks.Add(disabilityLongTerm);

            var death = ProvisionAnalysisOnePageOverviewDataBlock.CreateDisabilityLongTermOrDeathBlock(basicDataBlockId,
                result, leading, false, variant.GeneralSettings.UseCapitalAsPension);
            Protocol.Blocks.Add(death);

            var retirement = ProvisionAnalysisOnePageOverviewDataBlock.CreateRetirementBlock(retirementBlockId,
                variant, result, hasSecond, leading, out var colspannForVariableColumnsNumber);
            Protocol.Blocks.Add(retirement);
            Protocol.AddPageBreak();

            // The format string is filled with the person description for the table-of-contents
            // entry.
            var tableOfContentOnePageOverview = string.Format(CultureInfo.CurrentCulture, ReportStrings.OnePageOverviewTitle, personNameLeading);
            AddTableOfContentRow(tableOfContentOnePageOverview, onePageOverviewHeader.Id);
            CreateBasicDataLayoutBlock(basicDataBlockId, 2);
            CreateBasicDataLayoutBlock(disabilityShortTermBlockId,
                4);
            CreateBasicDataLayoutBlock(retirementBlockId, colspannForVariableColumnsNumber);
        }

        /// <summary>
        /// The data blocks share basicDataBlockName and therefore one layout. Short-term disability
        /// and settings each get their own name and layout. Builders that can return null are
        /// skipped. Tax data, offers and assets appear only when their general setting is on.
        /// </summary>
        private void AddBasicDataPage(PersonSelectionType personSelectionType,
            ICollection<string> personDescriptions)
        {
            var basicDataBlockName = Guid.NewGuid().ToString();
            var disabilityShortTermBlockName = Guid.NewGuid().ToString();
            var settingsBlockName = Guid.NewGuid().ToString();
            // True only when both persons are selected and AddSecond also accepts the partnership.
            // Together with children, it widens the layouts.
            var twoPersonsAddressed = ReportHelper.AddLeading(personSelectionType)
                                      && ReportHelper.AddSecond(personSelectionType, variant.Family.Partnership);

            // header
            var basicDataHeader = ProvisionAnalysisBasicDataBlock.CreateBasicDataHeaderBlock(basicDataBlockName, variant, result);
            Protocol.Blocks.Add(basicDataHeader);

            // personal data
            Protocol.Blocks.Add(ProvisionAnalysisBasicDataBlock.CreatePersonalDataBlock(basicDataBlockName, variant, result,
                personSelectionType));

            // tax data
            if (variant.GeneralSettings.InclusiveTaxes)
            {
                Protocol.Blocks.Add(ProvisionAnalysisBasicDataBlock.CreateTaxDataBlock(basicDataBlockName, variant, personSelectionType));
            }

            // common needs
            Protocol.Blocks.Add(ProvisionAnalysisBasicDataBlock.CreateChildrenDataBlock(basicDataBlockName, variant));

            // needs
            Protocol.Blocks.Add(ProvisionAnalysisBasicDataBlock.CreateNeedsBlock(basicDataBlockName, result, personDescriptions, personSelectionType, variant.Family.Partnership));

            // oasiIncome
            var oasiProtocolBlock = ProvisionAnalysisBasicDataBlock.CreateOasiIncomeBlock(basicDataBlockName, variant, result, personDescriptions, personSelectionType);
            Protocol.Blocks.Add(oasiProtocolBlock);

            // Short-term disability is built once for the leading person and once for the second
            // person. Each block may be null. The layout gets 6 value columns with children or two
            // persons, and 4 otherwise.
            if (variant.GeneralSettings.WithShortTermDisability)
            {
                // disabilityShortTerm
                var disabilityShortTermLeading = ProvisionAnalysisBasicDataBlock.CreateDisabilityShortTermBlock(disabilityShortTermBlockName, result, personDescriptions, personSelectionType,
                    variant.DateOfAnalysis, true);
                if (disabilityShortTermLeading != null)
                {
                    Protocol.Blocks.Add(disabilityShortTermLeading);
                }

                var disabilityShortTermSecond = ProvisionAnalysisBasicDataBlock.CreateDisabilityShortTermBlock(disabilityShortTermBlockName, result, personDescriptions, personSelectionType,
                    variant.DateOfAnalysis, false);
                if (disabilityShortTermSecond != null)
                {
                    Protocol.Blocks.Add(disabilityShortTermSecond);
                }

                CreateBasicDataLayoutBlock(disabilityShortTermBlockName,
                    (variant.Family.Children.Any() || twoPersonsAddressed)
                        ? 6
                        : 4);
            }

            var accidentInsurance = ProvisionAnalysisBasicDataBlock.CreateAccidentInsuranceBlock(basicDataBlockName, result, personDescriptions,
                personSelectionType, variant.Family.Partnership);
            if (accidentInsurance != null)
            {
                Protocol.Blocks.Add(accidentInsurance);
            }

            var lobBlock = ProvisionAnalysisBasicDataBlock.CreateLobBlock(basicDataBlockName, variant, result, personDescriptions,
                personSelectionType, variant.Family.Partnership);
            if (lobBlock != null)
            {
                Protocol.Blocks.Add(lobBlock);
            }

            var thirdPillarBlock = ProvisionAnalysisBasicDataBlock.CreateThirdPillarBlock(basicDataBlockName, variant, result, personDescriptions,
                personSelectionType, variant.Family.Partnership, true);
            if (thirdPillarBlock != null)
            {
                Protocol.Blocks.Add(thirdPillarBlock);
            }

            // The same builder with false as its last argument produces the offer variant of the
            // third pillar block.
            if (variant.GeneralSettings.WithOffers)
            {
                var thirdPillarOfferBlock = ProvisionAnalysisBasicDataBlock.CreateThirdPillarBlock(basicDataBlockName, variant, result,
                    personDescriptions, personSelectionType, variant.Family.Partnership, false);
                if (thirdPillarOfferBlock != null)
                {
                    Protocol.Blocks.Add(thirdPillarOfferBlock);
                }
            }

            if (variant.GeneralSettings.WithAssets)
            {
                var assetBlock = ProvisionAnalysisBasicDataBlock.CreateAssetBlock(basicDataBlockName, variant, result, personDescriptions,
                    personSelectionType, variant.Family.Partnership);
                if (assetBlock != null)
                {
                    Protocol.Blocks.Add(assetBlock);
                }
            }

            // settings
            var settingsBlock = ProvisionAnalysisBasicDataBlock.CreateSettingsBlock(settingsBlockName, variant);
            Protocol.Blocks.Add(settingsBlock);
            Protocol.AddPageBreak();

            AddTableOfContentRow(ReportStrings.ProvisionAnalysisContentBasicData, basicDataHeader.Id);
            // Value columns for the shared basic data layout: 3 when there are children or two
            // persons, else 2. See CreateBasicDataLayoutBlock for the resulting widths.
            CreateBasicDataLayoutBlock(basicDataBlockName, (variant.Family.Children.Any() || twoPersonsAddressed) ? 3
                : 2);
            CreateBasicDataSettingsLayoutBlock(settingsBlockName);
        }

        /// <summary>
        /// Header block, then one compare chart with its legend for each selected person, leading
        /// first. The table-of-contents row points to the header block.
        /// </summary>
        private void AddTotalOverviewPage(PersonSelectionType personSelectionType)
        {
            var totalOverviewPageBlock = ProvisionAnalysisTotalOverviewBlock.CreateHeaderBlock();
            Protocol.AddBlock(totalOverviewPageBlock);

            if (ReportHelper.AddLeading(personSelectionType))
            {
                var personNameLeading = BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonLeading,
                    variant.Family.Name, true, false);
                AddOverviewGraphic(personNameLeading, true, totalOverviewPageBlock);
            }

            if (ReportHelper.AddSecond(personSelectionType, variant.Family.Partnership))
            {
                var personNameSecond = BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(variant.Family.PersonSecond,
                    variant.Family.Name, false, false);
                AddOverviewGraphic(personNameSecond, false, totalOverviewPageBlock);
            }

            AddTableOfContentRow(ReportStrings.ProvisionAnalysisContentTotalOverview, totalOverviewPageBlock.Id);
            Protocol.AddPageBreak();
        }

        /// <summary>
        /// Appends a block with placeholder cells for the chart and the legend, then renders both
        /// SVGs under the same ids. The block can be added before the SVGs exist because the link
        /// is the id only.
        /// </summary>
        private void AddOverviewGraphic(string personName, bool isLeading,
            ProtocolBlock totalOverviewHeaderBlock)
        {
            var graphicIdLeading = Guid.NewGuid().ToString();
            var legendId = Guid.NewGuid().ToString();
            // The note under the legend depends on whether capital is shown as a pension.
            var additionalLegendNoteText = variant.GeneralSettings.UseCapitalAsPension
                ? ReportStrings.ProvisionAnalysisAdditionLegendNoteLifetimePension
                : ReportStrings.ProvisionAnalysisAdditionLegendNoteNeedFilling;
            var totalOverviewPersonGraphicAndLegendBlock = CreateGraphicBlockWithLegendGraphic(totalOverviewHeaderBlock.Name,
                personName, graphicIdLeading, legendId, additionalLegendNoteText);

            Protocol.AddBlock(totalOverviewPersonGraphicAndLegendBlock);

            var graphicModel = ProvisionAnalysisGraphics.CreateComparePlot(variant, result, isLeading, reportLanguage, colorPalette, stylePalette);

            // reduce legend and axes font size for this chart
            graphicModel.PlotModel.DefaultFontSize -= 2;
            graphicModel.PlotModel.Legends.ForEach(l =>
            {
                l.LegendFontSize -= 2;
            });

            // Rendered at 700 × 315 without the viewBox rescaling that AddDetailGraphic applies.
            var graphicSvgString = FGraphicsHelper.ConvertGraphicModelToSvgString(graphicModel.PlotModel, GRAPHIC_WIDTH_BIG, GRAPHIC_HEIGHT_BIG);
            GraphicData.Add(new ReportGraphicData
            {
                Id = graphicIdLeading,
                GraphicsData = graphicSvgString
            });

            // Builds the hand-made legend SVG from the legend entries the compare plot returned.
            AddLegendGraphicFromGraphic(legendId, graphicModel.LegendInformation);
        }

        /// <summary>
        /// Layout: a full-width pension chart, a disability row and a death row, each with accident
        /// and illness charts side by side, then a legend block with a shared legend image and a
        /// note. The legend entries of all five charts are merged into the pension chart's
        /// LegendInformation, which acts as the accumulator, and duplicates are removed before one
        /// legend SVG is drawn.
        /// </summary>
        private void AddPersonOverviewPage(string subTitleLeading, bool isLeading)
        {
            var personOverviewBlock = ProvisionAnalysisPersonBlock.CreatePersonHeaderBlock(subTitleLeading);
            Protocol.AddBlock(personOverviewBlock);

            // person pension
            var pensionBlockId = Guid.NewGuid().ToString();
            var graphicBlock = CreateGraphicBlock(personOverviewBlock.Name, ReportStrings.ProvisionAnalysisPersonOverviewPension, pensionBlockId);
            Protocol.AddBlock(graphicBlock);

            // person disability
            var disabilityIllnessBlockId = Guid.NewGuid().ToString();
            var disabilityAccidentBlockId = Guid.NewGuid().ToString();
            var emptyLinePerson = ProvisionAnalysisPersonBlock.CreateDualGraphicBlock(personOverviewBlock.Name,
                ReportStrings.ProvisionAnalysisPersonOverviewDisability, disabilityAccidentBlockId, disabilityIllnessBlockId,
                ReportStrings.ProvisionAnalysisPersonOverviewAccident, ReportStrings.ProvisionAnalysisPersonOverviewIllness);
            Protocol.AddBlock(emptyLinePerson);

            // person death
            var deathIllnessBlockId = Guid.NewGuid().ToString();
            var deathAccidentBlockId = Guid.NewGuid().ToString();
            var emptyLineDeath = ProvisionAnalysisPersonBlock.CreateDualGraphicBlock(personOverviewBlock.Name,
                ReportStrings.ProvisionAnalysisPersonOverviewDeath, deathAccidentBlockId, deathIllnessBlockId,
                ReportStrings.ProvisionAnalysisPersonOverviewAccident, ReportStrings.ProvisionAnalysisPersonOverviewIllness);
            Protocol.AddBlock(emptyLineDeath);

            var legendBlock = new ProtocolBlock(personOverviewBlock.Name, TableStyleType.Main);
            var legendTable = legendBlock.AddRow().AddTable(TableStyleType.Main);
            legendTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            legendTable.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisPersonOverviewLegend);

            var legendId = Guid.NewGuid().ToString();
            // Placeholder for the merged legend SVG, filled under legendId by
            // AddLegendGraphicFromGraphic near the end of the method.
            var legendImageRow = new List<ProtocolCell>
            {
                new ProtocolCell
                {
                    Id = legendId,
                    Svg = "true"
                }
            };
            legendTable.AddRow(legendImageRow, false);
            var additionalLegendNoteText = variant.GeneralSettings.UseCapitalAsPension
                ? ReportStrings.ProvisionAnalysisAdditionLegendNoteLifetimePension
                : ReportStrings.ProvisionAnalysisAdditionLegendNoteNeedFilling;
            legendTable.AddRowWithCustomCellStyle(
                false,
                RowStyleType.Neutral,
                ContentAlignmentType.Left,
                FontStyleType.None,
                BorderStyleType.None,
                additionalLegendNoteText);

            Protocol.AddBlock(legendBlock);

            // legend
            var legendInformationComparePlot =
                AddDetailGraphic(EventType.Retirement, isLeading, pensionBlockId, 2 * 330, GRAPHIC_HEIGHT);
            // The returned LegendInformation is deconstructed into the leading and second entry
            // lists, which are appended to the accumulator lists.
            var (pensionCompareLeadingPersonLegendEntries, pensionCompareSecondPersonLegendEntries) = AddDetailGraphic(EventType.DisabilityAccident, isLeading,
                disabilityAccidentBlockId);
            AddLegendEntriesToCollections(legendInformationComparePlot.PersonLeadingLegendEntries, pensionCompareLeadingPersonLegendEntries,
                legendInformationComparePlot.PersonSecondLegendEntries, pensionCompareSecondPersonLegendEntries);

            (pensionCompareLeadingPersonLegendEntries, pensionCompareSecondPersonLegendEntries) = AddDetailGraphic(EventType.DisabilityIllness, isLeading,
                disabilityIllnessBlockId);
            AddLegendEntriesToCollections(legendInformationComparePlot.PersonLeadingLegendEntries, pensionCompareLeadingPersonLegendEntries,
                legendInformationComparePlot.PersonSecondLegendEntries, pensionCompareSecondPersonLegendEntries);

            (pensionCompareLeadingPersonLegendEntries, pensionCompareSecondPersonLegendEntries) = AddDetailGraphic(EventType.DeathAccident, isLeading,
                deathAccidentBlockId);
            AddLegendEntriesToCollections(legendInformationComparePlot.PersonLeadingLegendEntries, pensionCompareLeadingPersonLegendEntries,
                legendInformationComparePlot.PersonSecondLegendEntries, pensionCompareSecondPersonLegendEntries);

            (pensionCompareLeadingPersonLegendEntries, pensionCompareSecondPersonLegendEntries) = AddDetailGraphic(EventType.DeathIllness, isLeading,
                deathIllnessBlockId);
            AddLegendEntriesToCollections(legendInformationComparePlot.PersonLeadingLegendEntries, pensionCompareLeadingPersonLegendEntries,
                legendInformationComparePlot.PersonSecondLegendEntries, pensionCompareSecondPersonLegendEntries);

            // Duplicates from the five charts are removed under LegendEntry's equality, keeping
            // the first occurrence of each.
            legendInformationComparePlot.PersonLeadingLegendEntries =
                legendInformationComparePlot.PersonLeadingLegendEntries.Distinct().ToList();
            legendInformationComparePlot.PersonSecondLegendEntries =
                legendInformationComparePlot.PersonSecondLegendEntries.Distinct().ToList();

            AddLegendGraphicFromGraphic(legendId, legendInformationComparePlot);

            var personName = string.Format(CultureInfo.CurrentCulture, ReportStrings.ProvisionAnalysisContentPersonOverview, subTitleLeading);
            AddTableOfContentRow(personName, personOverviewBlock.Id);

            Protocol.AddPageBreak();
        }

        /// <summary>
        /// Appends both new entry sequences to the collected lists, changing them in place. Both
        /// collected lists must be mutable List instances.
        /// </summary>
        private static void AddLegendEntriesToCollections(List<LegendEntry> personLeadingCollectedLegendEntries, IEnumerable<LegendEntry> personLeadingLegendEntries,
            List<LegendEntry> personSecondCollectedLegendEntries, IEnumerable<LegendEntry> personSecondLegendEntries)
        {
            personLeadingCollectedLegendEntries.AddRange(personLeadingLegendEntries);
            personSecondCollectedLegendEntries.AddRange(personSecondLegendEntries);
        }

        /// <summary>
        /// All detail blocks share one name, and CreateDetailLayoutBlocks registers the standard,
        /// total and funding gap layouts for it once, at the end. Retirement pages come first, then
        /// risk pages, each leading before second. A separator row is added to the table of
        /// contents before these pages.
        /// </summary>
        private void AddEventDetailPages(PersonSelectionType personSelection)
        {
            AddTableOfContentSeparator();

            var twoPersonsAddressed = ReportHelper.AddLeading(personSelection) &&
                                      ReportHelper.AddSecond(personSelection, variant.Family.Partnership);

            var detailBlockName = Guid.NewGuid().ToString();

            if (ReportHelper.AddLeading(personSelection))
            {
                AddRetirementEventsDetailPages(detailBlockName, twoPersonsAddressed, true, result.ProvisionLeadingResult, variant.ProvisionLeading.PersonalSettings);
            }

            if (ReportHelper.AddSecond(personSelection, variant.Family.Partnership))
            {
                // When both persons are selected and spouse benefits are on, the leading
                // retirement page already uses the family description, so no second retirement
                // page is added.
                if (!ReportHelper.AddLeading(personSelection) || !variant.GeneralSettings.WithSpouseBenefits)
                {
                    AddRetirementEventsDetailPages(detailBlockName, twoPersonsAddressed, false, result.ProvisionSecondResult,
                        variant.ProvisionSecond.PersonalSettings);
                }
            }

            if (ReportHelper.AddLeading(personSelection))
            {
                AddRiskEventsDetailPages(detailBlockName, result.ProvisionLeadingResult, variant.ProvisionLeading.PersonalSettings,
                    true);
            }

            if (ReportHelper.AddSecond(personSelection, variant.Family.Partnership))
            {
                AddRiskEventsDetailPages(detailBlockName, result.ProvisionSecondResult, variant.ProvisionSecond.PersonalSettings,
                    false);
            }

            CreateDetailLayoutBlocks(detailBlockName);
        }

        /// <summary>
        /// One retirement detail page: event blocks, page break, a large chart with short-term
        /// benefits, its legend and one table-of-contents row pointing to the first block.
        /// CreateEventPageBlocks must return at least one block, or First throws.
        /// </summary>
        private void AddRetirementEventsDetailPages(string detailBlockName, bool printTwoPersons, bool isLeading,
            ProvisionResult provisionResult, ProvisionPersonalSettings provisionPersonalSettings)
        {
            var graphicId = Guid.NewGuid().ToString();
            var legendId = Guid.NewGuid().ToString();

            var withSpouseBenefits = variant.GeneralSettings.WithSpouseBenefits;
            var person = isLeading ? variant.Family.PersonLeading : variant.Family.PersonSecond;
            var personName = default(string);
            // With two persons and spouse benefits, the page is titled with the family
            // description. If that description is blank, or the condition is not met, the person's
            // short description is used.
            if (printTwoPersons && withSpouseBenefits)
            {
                personName = ProvisionFamilyDescriptionGenerator.GenerateFamilyDescription(variant, false);
            }

            if (string.IsNullOrWhiteSpace(personName))
            {
                personName = BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(
                    person, variant.Family.Name,
                    isLeading, false);
            }

            var pensionBlocks = ProvisionAnalysisDetailBlock.CreateEventPageBlocks(detailBlockName, personName,
                ReportStrings.ProvisionAnalysisDetailPensionTitle, graphicId, legendId, EventType.Retirement, provisionResult,
                provisionPersonalSettings,
                variant.GeneralSettings, variant.DateOfAnalysis, result.EndDateOfAnalysis, variant.Family);

            pensionBlocks.ForEach(pensionBlock => Protocol.AddBlock(pensionBlock));
            Protocol.AddPageBreak();

            var legendInformation = AddDetailGraphic(EventType.Retirement, isLeading, graphicId, GRAPHIC_WIDTH_BIG, GRAPHIC_HEIGHT_BIG, showShortTerm: true);
            AddLegendGraphicFromGraphic(legendId, legendInformation);

            var contentStartIndetifier = pensionBlocks.First().Id;
            // Without spouse benefits, the entry combines the pension title with the person name.
            // With them, it is the bare pension title.
            var contentTableDescription = !withSpouseBenefits
                ? string.Format(CultureInfo.CurrentCulture, ReportStrings.ProvisionAnalysisDetailRetirementTitleFormatWithoutSpouse,
                    ReportStrings.ProvisionAnalysisContentBenefitsPension, personName)
                : ReportStrings.ProvisionAnalysisContentBenefitsPension;
            AddTableOfContentRow(contentTableDescription, contentStartIndetifier);
        }

        /// <summary>
        /// Four pages in fixed order: disability accident, disability illness, death accident,
        /// death illness. Each adds its blocks, a page break, a 700 × 315 chart including
        /// short-term benefits, and its legend. Then it writes a separator and a person row
        /// followed by four indented rows. The person row and the first indented row both point to
        /// the disability accident page.
        /// </summary>
        private void AddRiskEventsDetailPages(string detailBlockName, ProvisionResult provisionResult, ProvisionPersonalSettings provisionPersonalSettings,
            bool forLeading)
        {
            var personName = BusinessObjects.Helper.PersonDescriptionGenerator.GenerateShortPersonDescription(forLeading ? variant.Family.PersonLeading : variant.Family.PersonSecond, variant.Family.Name, true, false);

            // disability accident
            var graphicIdDA = Guid.NewGuid().ToString();
            var legendIdDA = Guid.NewGuid().ToString();
            var detailBlocksDA = ProvisionAnalysisDetailBlock.CreateEventPageBlocks(detailBlockName, personName,
                ReportStrings.ProvisionAnalysisDetailDisabilityAccidentTitle, graphicIdDA, legendIdDA, EventType.DisabilityAccident, provisionResult,
                provisionPersonalSettings,
                variant.GeneralSettings, variant.DateOfAnalysis, result.EndDateOfAnalysis, variant.Family);
            detailBlocksDA.ForEach(disabilityAccidentBlock => Protocol.AddBlock(disabilityAccidentBlock));
            Protocol.AddPageBreak();

            var legendInformationDA = AddDetailGraphic(EventType.DisabilityAccident, forLeading, graphicIdDA, GRAPHIC_WIDTH_BIG, GRAPHIC_HEIGHT_BIG,
                showShortTerm: true);
            AddLegendGraphicFromGraphic(legendIdDA, legendInformationDA);

            // disability illness
            var graphicIdDI = Guid.NewGuid().ToString();
            var legendIdDI = Guid.NewGuid().ToString();
            var detailBlocksDI = ProvisionAnalysisDetailBlock.CreateEventPageBlocks(detailBlockName, personName,
                ReportStrings.ProvisionAnalysisDetailDisabilityIllnessTitle, graphicIdDI, legendIdDI, EventType.DisabilityIllness,
                provisionResult, provisionPersonalSettings,
                variant.GeneralSettings, variant.DateOfAnalysis, result.EndDateOfAnalysis, variant.Family);
            detailBlocksDI.ForEach(disabilityIllnessBlock => Protocol.AddBlock(disabilityIllnessBlock));
            Protocol.AddPageBreak();

            var legendInformationDI = AddDetailGraphic(EventType.DisabilityIllness, forLeading, graphicIdDI, GRAPHIC_WIDTH_BIG, GRAPHIC_HEIGHT_BIG, showShortTerm: true);
            AddLegendGraphicFromGraphic(legendIdDI, legendInformationDI);

            // death accident
            var graphicIdPA = Guid.NewGuid().ToString();
            var legendIdPA = Guid.NewGuid().ToString();
            var detailBlocksPA = ProvisionAnalysisDetailBlock.CreateEventPageBlocks(detailBlockName, personName,
                ReportStrings.ProvisionAnalysisDetailDeathAccidentTitle, graphicIdPA, legendIdPA, EventType.DeathAccident, provisionResult,
                provisionPersonalSettings,
                variant.GeneralSettings, variant.DateOfAnalysis, result.EndDateOfAnalysis, variant.Family);
            detailBlocksPA.ForEach(deathAccidentBlock => Protocol.AddBlock(deathAccidentBlock));
            Protocol.AddPageBreak();

            var legendInformationPA = AddDetailGraphic(EventType.DeathAccident, forLeading, graphicIdPA, GRAPHIC_WIDTH_BIG, GRAPHIC_HEIGHT_BIG, showShortTerm: true);
            AddLegendGraphicFromGraphic(legendIdPA, legendInformationPA);

            // death illness
            var graphicIdPI = Guid.NewGuid().ToString();
            var legendIdPI = Guid.NewGuid().ToString();
            var detailBlocksPI = ProvisionAnalysisDetailBlock.CreateEventPageBlocks(detailBlockName, personName,
                ReportStrings.ProvisionAnalysisDetailDeathIllnessTitle, graphicIdPI, legendIdPI, EventType.DeathIllness, provisionResult,
                provisionPersonalSettings,
                variant.GeneralSettings, variant.DateOfAnalysis, result.EndDateOfAnalysis, variant.Family);
            detailBlocksPI.ForEach(deathIllnessBlock => Protocol.AddBlock(deathIllnessBlock));
            Protocol.AddPageBreak();

            var legendInformationPI = AddDetailGraphic(EventType.DeathIllness, forLeading, graphicIdPI, GRAPHIC_WIDTH_BIG, GRAPHIC_HEIGHT_BIG, showShortTerm: true);
            AddLegendGraphicFromGraphic(legendIdPI, legendInformationPI);

            AddTableOfContentSeparator();
            var embeddedRiskBenefitPageId = detailBlocksDA.First().Id;
            var contentTableDescriptionRiskBenefit = string.Format(CultureInfo.CurrentCulture, ReportStrings.ProvisionAnalysisContentRiskBenefits, personName);
            AddTableOfContentRow(contentTableDescriptionRiskBenefit, embeddedRiskBenefitPageId);
            AddTableOfContentRow(ReportStrings.ProvisionAnalysisContentBenefitsDisabilityAccident, embeddedRiskBenefitPageId,
                indented: true);
            var embeddedDisabilityIllnessPageId = detailBlocksDI.First().Id;
            AddTableOfContentRow(ReportStrings.ProvisionAnalysisContentBenefitsDisabilityIllness, embeddedDisabilityIllnessPageId,
                indented: true);
            var embeddedDeathAccidentPageId = detailBlocksPA.First().Id;
            AddTableOfContentRow(ReportStrings.ProvisionAnalysisContentBenefitsDeathAccident, embeddedDeathAccidentPageId,
                indented: true);
            var embeddedDeathIllnessPageId = detailBlocksPI.First().Id;
            AddTableOfContentRow(ReportStrings.ProvisionAnalysisContentBenefitsDeathIllness, embeddedDeathIllnessPageId,
                indented: true);
        }

        /// <summary>
        /// Registers a label column plus variableColumnsCount equal value columns. With a main
        /// table width of 100 and a count of 3: label 100 × 0.35 − 5 = 30, remaining 65, and each
        /// value column 21.666… at ids 1, 2 and 3. A count of 0 makes the decimal division throw
        /// DivideByZeroException.
        /// </summary>
        private void CreateBasicDataLayoutBlock(string blockName, int variableColumnsCount)
        {
            var basicDataBlockParameter = new ProtocolParametersBlock()
            {
                Name = blockName,
                Type = { Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None) }
            };

            var mainTableWidth = GetMainTableWidth();

            var labelCellWidth = mainTableWidth * LABEL_AREA_WIDTH_IN_PERCENT - NUMBER_COLUMN_WIDTH;
            var labelCellWidthString = ProtocolHelper.GetMeasurementString(labelCellWidth);
            basicDataBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 0, Value = labelCellWidthString });

            var remainingWidth = mainTableWidth * ((decimal)1 - LABEL_AREA_WIDTH_IN_PERCENT);

            // The label column is already in the list, so the value column ids start at 1.
            var idOffset = basicDataBlockParameter.Type.Widths.Count;
            var remainingWidthForVariableContent = remainingWidth / variableColumnsCount;

            var remainingWidthForVariableContentString =
                ProtocolHelper.GetMeasurementString(remainingWidthForVariableContent);

            for (var i = 0; i < variableColumnsCount; i++)
            {
                basicDataBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth()
                {
                    Id = i + idOffset,
                    Value = remainingWidthForVariableContentString
                });
            }

            Protocol.Parameters.Blocks.Add(basicDataBlockParameter);
        }

        /// <summary>
        /// Five equal columns over the full main table width. A width of 100 gives 20 each, with
        /// ids 0 to 4.
        /// </summary>
        private void CreateBasicDataSettingsLayoutBlock(string blockName)
        {
            var mainTableWidth = GetMainTableWidth();
            var basicDataBlockParameter = new ProtocolParametersBlock()
            {
                Name = blockName,
                Type = { Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None) }
            };

            var remainingWidthForVariableContent = mainTableWidth / 5;

            var remainingWidthForVariableContentString =
                ProtocolHelper.GetMeasurementString(remainingWidthForVariableContent);

            for (var i = 0; i < 5; i++)
            {
                basicDataBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth()
                {
                    Id = i,
                    Value = remainingWidthForVariableContentString
                });
            }

            Protocol.Parameters.Blocks.Add(basicDataBlockParameter);
        }

        /// <summary>
        /// Registers three layouts for the shared detail block name, each summing to the full table
        /// width. Standard: 0.67, 0.10, 0.10 and 0.13. Total, with the Total suffix: 0.54, 0.13,
        /// 0.10, 0.10 and 0.13. Funding gap, with the FundingGap suffix: 0.54, 0.13, 0.20 and 0.13.
        /// </summary>
        private void CreateDetailLayoutBlocks(string blockName)
        {
            // standard detail layout
            var detailBlockParameter = new ProtocolParametersBlock()
            {
                Name = blockName,
                Type = { Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None) }
            };

            var mainTableWidth = GetMainTableWidth();

            var labelCellWidth = mainTableWidth * (decimal)0.67;
            var labelCellWidthString = ProtocolHelper.GetMeasurementString(labelCellWidth);
            detailBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 0, Value = labelCellWidthString });

            var graphicMarginA = mainTableWidth * PENSION_LABEL_AREA_WIDTH_IN_PERCENT;
            var graphicMarginAString = ProtocolHelper.GetMeasurementString(graphicMarginA);
            detailBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 1, Value = graphicMarginAString });

            var graphicMarginB = mainTableWidth * PENSION_LABEL_AREA_WIDTH_IN_PERCENT;
            var graphicMarginBString = ProtocolHelper.GetMeasurementString(graphicMarginB);
            detailBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 2, Value = graphicMarginBString });

            var secondLabelCellWidth = mainTableWidth * SECOND_LABEL_AREA_WIDTH_IN_PERCENT;
            var secondLabelCellWidthString = ProtocolHelper.GetMeasurementString(secondLabelCellWidth);
            detailBlockParameter.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 3, Value = secondLabelCellWidthString });

            Protocol.Parameters.Blocks.Add(detailBlockParameter);

            // total layout
            var detailBlockParameterTotal = new ProtocolParametersBlock()
            {
                Name = blockName + TOTAL_LAYOUT_NAME_ADDITION,
                Type = { Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None) }
            };

            var labelCellWidthTotal = mainTableWidth * DETAIL_LABEL_AREA_WIDTH_IN_PERCENT;
            var labelCellWidthStringTotal = ProtocolHelper.GetMeasurementString(labelCellWidthTotal);
            detailBlockParameterTotal.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 0, Value = labelCellWidthStringTotal });

            var secondLabelCellWidthTotal = mainTableWidth * SECOND_LABEL_AREA_WIDTH_IN_PERCENT;
            var secondLabelCellWidthStringTotal = ProtocolHelper.GetMeasurementString(secondLabelCellWidthTotal);
            detailBlockParameterTotal.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 1, Value = secondLabelCellWidthStringTotal });

            var graphicMarginTotalA = mainTableWidth * PENSION_LABEL_AREA_WIDTH_IN_PERCENT;
            var graphicMarginTotalAString = ProtocolHelper.GetMeasurementString(graphicMarginTotalA);
            detailBlockParameterTotal.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 2, Value = graphicMarginTotalAString });

            var graphicMarginTotalB = mainTableWidth * PENSION_LABEL_AREA_WIDTH_IN_PERCENT;
            var graphicMarginTotalBString = ProtocolHelper.GetMeasurementString(graphicMarginTotalB);
            detailBlockParameterTotal.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 3, Value = graphicMarginTotalBString });

            var thirdLabelCellWidthTotal = mainTableWidth * SECOND_LABEL_AREA_WIDTH_IN_PERCENT;
            var thirdLabelCellWidthStringTotal = ProtocolHelper.GetMeasurementString(thirdLabelCellWidthTotal);
            detailBlockParameterTotal.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 4, Value = thirdLabelCellWidthStringTotal });

            Protocol.Parameters.Blocks.Add(detailBlockParameterTotal);

            // funding gap layout
            var detailBlockParameterFundingGap = new ProtocolParametersBlock()
            {
                Name = blockName + FUNDING_GAP_LAYOUT_NAME_ADDITION,
                Type = { Name = ProtocolFormatTypeHelper.GetProtocolFormatString(ProtocolFormatType.None) }
            };

            var labelCellWidthFundingGap = mainTableWidth * DETAIL_LABEL_AREA_WIDTH_IN_PERCENT;
            var labelCellWidthStringFundingGap = ProtocolHelper.GetMeasurementString(labelCellWidthFundingGap);
            detailBlockParameterFundingGap.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 0, Value = labelCellWidthStringFundingGap });

            var secondLabelCellWidthFundingGap = mainTableWidth * SECOND_LABEL_AREA_WIDTH_IN_PERCENT;
            var secondLabelCellWidthStringFundingGap = ProtocolHelper.GetMeasurementString(secondLabelCellWidthFundingGap);
            detailBlockParameterFundingGap.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 1, Value = secondLabelCellWidthStringFundingGap });

            var thirdCellWidthFundingGap = mainTableWidth * (decimal)0.20;
            var thirdCellWidthStringFundingGap = ProtocolHelper.GetMeasurementString(thirdCellWidthFundingGap);
            detailBlockParameterFundingGap.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 2, Value = thirdCellWidthStringFundingGap });

            var fourthCellWidthFundingGap = mainTableWidth * SECOND_LABEL_AREA_WIDTH_IN_PERCENT;
            var fourthCellWidthStringFundingGap = ProtocolHelper.GetMeasurementString(fourthCellWidthFundingGap);
            detailBlockParameterFundingGap.Type.Widths.Add(new ProtocolParametersBlockTypeTdWidth() { Id = 3, Value = fourthCellWidthStringFundingGap });

            Protocol.Parameters.Blocks.Add(detailBlockParameterFundingGap);
        }

        /// <summary>
        /// Builds a block with a fresh Id holding a one-column table: an optional title row styled
        /// as table head, then a placeholder cell. The placeholder's Id links it to the
        /// ReportGraphicData entry with the same Id, and Svg "true" marks it as an SVG cell.
        /// </summary>
        internal static ProtocolBlock CreateGraphicBlock(string blockName, string graphicTitle, string graphicId)
        {
            var part3ProtocolBlock = new ProtocolBlock(blockName, TableStyleType.Main)
            {
                Id = Guid.NewGuid().ToString()
            };

            var graphicTable = part3ProtocolBlock.AddRow().AddTable(TableStyleType.Main);
            graphicTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            if (!string.IsNullOrEmpty(graphicTitle))
            {
                List<ProtocolCell> titleCells = new List<ProtocolCell>
                {
                    new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, graphicTitle)
                };
                graphicTable.AddRow(titleCells, true, RowStyleType.TableHead);
            }

            List<ProtocolCell> rowCellsPart3 = new List<ProtocolCell>
            {
                new ProtocolCell
                {
                    Id = graphicId,
                    Svg = "true"
                }
            };
            graphicTable.AddRow(rowCellsPart3, false);

            return part3ProtocolBlock;
        }

        /// <summary>
        /// Extends CreateGraphicBlock by appending a legend placeholder row and an optional note
        /// row. The table the rows go into is taken as the last table of the last row, which is the
        /// graphic table CreateGraphicBlock has just built.
        /// </summary>
        internal static ProtocolBlock CreateGraphicBlockWithLegendGraphic(string blockName, string graphicTitle, string graphicId, string legendId, string additionalLegendText)
        {
            var graphicBlock = CreateGraphicBlock(blockName, graphicTitle, graphicId);
            var legendTableProtocolRow = graphicBlock.Table.Rows.Last().Column.Tables.Last();

            List<ProtocolCell> legendRowCells = new List<ProtocolCell>
            {
                new ProtocolCell
                {
                    Id = legendId,
                    Svg = "true"
                }
            };
            legendTableProtocolRow.AddRow(legendRowCells, false);

            if (!string.IsNullOrEmpty(additionalLegendText))
            {
                legendTableProtocolRow.AddRowWithCustomCellStyle(
                false,
                RowStyleType.Neutral,
                ContentAlignmentType.Left,
                FontStyleType.None,
                BorderStyleType.None,
                additionalLegendText);
            }

            return graphicBlock;
        }

        /// <summary>
        /// Renders a detail chart at twice the requested size, then sets width and height back to
        /// the requested size, so the viewer shrinks it by half. Example with the defaults 330 ×
        /// 180: rendered 660 × 360, viewBox "-10 -10 670 370", width 330, height 180. The viewBox
        /// origin moves by the margin, which adds space at the left and top. Nothing is stored when
        /// the parsed document has no root, but the legend information is returned either way.
        /// </summary>
        private LegendInformation AddDetailGraphic(EventType eventType, bool isLeading, string graphicId, int graphicWidth = GRAPHIC_WIDTH, int graphicHeight = GRAPHIC_HEIGHT, bool withLegend = false, bool showShortTerm = false)
        {
            var graphicModelComparePlot = ProvisionAnalysisGraphics.CreateGraphicDetailPlot(variant, result, eventType, isLeading, reportLanguage,
                colorPalette,
                stylePalette, withLegend, showShortTerm);

            var doc = XDocument.Parse(FGraphicsHelper.ConvertGraphicModelToSvgString(graphicModelComparePlot.PlotModel, graphicWidth * 2, graphicHeight * 2));

            if (doc.Root != null)
            {
                doc.Root.SetAttributeValue(SVG_ATTRIBUTE_VIEWBOX, string.Format(CultureInfo.InvariantCulture, "-{0} -{0} {1} {2}", DETAIL_GRAPHIC_MARGIN, graphicWidth * 2 + DETAIL_GRAPHIC_MARGIN, graphicHeight * 2 + DETAIL_GRAPHIC_MARGIN));
                doc.Root.SetAttributeValue(SVG_ATTRIBUTE_WIDTH, graphicWidth);
                doc.Root.SetAttributeValue(SVG_ATTRIBUTE_HEIGHT, graphicHeight);

                GraphicData.Add(new ReportGraphicData
                {
                    Id = graphicId,
                    GraphicsData = doc.Root.ToString(),
                });
            }

            return graphicModelComparePlot.LegendInformation;
        }

        /// <summary>
        /// Draws a legend SVG by hand. Layout state is passed by ref through the helpers: current x
        /// (colum), line top (yOffset), lineCount and total height, starting at 0, 0, 1 and 20.
        /// Pillar entries, those with no line style, come first as color boxes. Then come the line
        /// entries: a solid line means need and a dotted line means retirement. With both persons
        /// there is also a name for each, shown in that person's color.
        /// </summary>
        private void AddLegendGraphicFromGraphic(string legendGraphicId, LegendInformation legendInformation)
        {
            XNamespace xmlns = SVG_NAMESPACE;
            var colum = 0;
            var yOffset = 0;
            var lineCount = 1;
            var height = 20;
            var legendEntryElements = new List<KeyValuePair<XElement, XElement>>();
            var (personLeading, personLeadingLegendEntries, personSecond, personSecondLegendEntries) = legendInformation;

            var hasPersonLeadingLegendEntries = personLeadingLegendEntries != null && personLeadingLegendEntries.Any();
            var hasPersonSecondLegendEntries = personSecondLegendEntries != null && personSecondLegendEntries.Any();
            AddPillarLegendEntries(personLeadingLegendEntries, personSecondLegendEntries, legendEntryElements, xmlns, ref colum, ref yOffset, ref lineCount, ref height, hasPersonLeadingLegendEntries, hasPersonSecondLegendEntries);

            var personLeadingLegendEntry =
                personLeadingLegendEntries?.FirstOrDefault(entry => entry.LineStyle == LineStyle.Dot);
            var personSecondLegendEntry =
                personSecondLegendEntries?.FirstOrDefault(entry => entry.LineStyle == LineStyle.Dot);

            // With both persons, the line entries start on a fresh line if the pillar entries left
            // the current line partly filled. The need entry comes from the leading person's list
            // only, and each person's dotted retirement entry is followed by that person's name.
            if (hasPersonLeadingLegendEntries && hasPersonSecondLegendEntries)
            {
                // new line
                if (colum > 0)
                {
                    MakeNewLegendLine(out colum, ref yOffset, ref lineCount, ref height);
                }

                // Need
                var needLegendEntry = personLeadingLegendEntries.FirstOrDefault(entry => entry.LineStyle != null && entry.LineStyle == LineStyle.Solid);
                AddNeedLegendEntryIfAny(needLegendEntry, legendEntryElements, xmlns, ref colum, ref yOffset, ref lineCount, ref height);

                // Person A (Person leading)
                AddRetirementLegendEntryIfAny(personLeadingLegendEntry, legendEntryElements, xmlns, ref colum, ref yOffset, ref lineCount, ref height);
                AddNameToLegend(personLeading, colorPalette.PersonLeading, legendEntryElements, xmlns, ref colum, ref yOffset, ref lineCount,
                    ref height);

                // Person B (Person second)
                AddRetirementLegendEntryIfAny(personSecondLegendEntry, legendEntryElements, xmlns, ref colum, ref yOffset, ref lineCount, ref height);
                AddNameToLegend(personSecond, colorPalette.PersonSecond, legendEntryElements, xmlns, ref colum, ref yOffset, ref lineCount, ref height);
            }
            else if (hasPersonLeadingLegendEntries)
            {
                AddRetirementAndNeedIfAny(personLeadingLegendEntries, legendEntryElements, xmlns, ref colum, ref yOffset, ref lineCount, ref height);
            }
            else
            {
                AddRetirementAndNeedIfAny(personSecondLegendEntries, legendEntryElements, xmlns, ref colum, ref yOffset, ref lineCount, ref height);
            }

            // With more than one line, the SVG gets the fixed width 680, which covers an entry
            // placed at x 600. On one line, the width is the x position after the last entry, for
            // example 300 after three entries of 100.
            var legendSvgWidth = lineCount > 1 ? 680 : colum;
            var doc = XDocument.Parse(string.Format(CultureInfo.InvariantCulture, "<svg x=\"0\" y=\"0\" width=\"{0}\" height=\"{1}\" font-size=\"9\" version=\"1.1\" xml:space=\"default\" xmlns=\"{2}\" xmlns:xlink=\"http://www.w3.org/1999/xlink\" xmlns:xml=\"http://www.w3.org/XML/1998/namespace\"></svg>", legendSvgWidth, height, xmlns.NamespaceName));

            if (doc.Root == null)
            {
                return;
            }

            // Wrapper elements from AddTwoHalfRectanglesAndText are not added themselves; their
            // child rectangles are added to the root, each followed by the pair's text. Name
            // entries carry no second element, and adding null to an XElement adds nothing.
            foreach (var legendEntryElement in legendEntryElements)
            {
                var legendEntryElementPart = legendEntryElement.Key.Elements().ToList();
                if (legendEntryElementPart.Any())
                {
                    foreach (var xElement in legendEntryElementPart)
                    {
                        doc.Root.Add(xElement, legendEntryElement.Value);
                    }
                }
                else
                {
                    doc.Root.Add(legendEntryElement.Key, legendEntryElement.Value);
                }
            }

            GraphicData.Add(new ReportGraphicData
            {
                Id = legendGraphicId,
                GraphicsData = doc.Root.ToString()
            });
        }

        /// <summary>
        /// Adds the first solid-line entry as the need marker, then the first dotted entry as the
        /// retirement marker. Either is skipped when no entry matches.
        /// </summary>
        private static void AddRetirementAndNeedIfAny(ICollection<LegendEntry> legendEntries, ICollection<KeyValuePair<XElement, XElement>> legendEntryPairs, XNamespace xDocumentNamespace,
            ref int xPos, ref int yOffset, ref int lineCount, ref int height)
        {
            var needLegendEntryLeadingPerson = legendEntries.FirstOrDefault(entry => entry.LineStyle != null && entry.LineStyle == LineStyle.Solid);

            AddNeedLegendEntryIfAny(needLegendEntryLeadingPerson, legendEntryPairs, xDocumentNamespace, ref xPos, ref yOffset, ref lineCount, ref height);

            var retirementLegendEntry = legendEntries.FirstOrDefault(entry => entry.LineStyle == LineStyle.Dot);
            AddRetirementLegendEntryIfAny(retirementLegendEntry, legendEntryPairs, xDocumentNamespace, ref xPos, ref yOffset, ref lineCount, ref height);
        }

        /// <summary>
        /// Name entries are text only, with no symbol offset, filled with the person's color, and
        /// they advance the x position by 200 instead of 100.
        /// </summary>
        private static void AddNameToLegend(string name, OxyColor color, ICollection<KeyValuePair<XElement, XElement>> legendEntryPairs,
            XNamespace xmlns, ref int xPos, ref int yOffset, ref int lineCount, ref int height)
        {
            AddLegendEntryPair(AddColorToLegendEntry(MakeSvgLegendText(name, xmlns, xPos, yOffset, true), color), null, legendEntryPairs,
                ref xPos, ref yOffset, ref lineCount, ref height, 200);
        }

        /// <summary>
        /// Only entries without a line style are drawn here; line entries are handled by the
        /// caller. With both persons, the two lists are combined and made distinct. A title found
        /// more than once in the combined list is drawn as a box split between the first two colors
        /// found, and any other entry gets a single full box. With one person, that person's
        /// entries are drawn in list order.
        /// </summary>
        private static void AddPillarLegendEntries(ICollection<LegendEntry> leadingPersonLegendEntries, ICollection<LegendEntry> secondPersonLegendEntries,
            ICollection<KeyValuePair<XElement, XElement>> legendEntryPairs, XNamespace xDocumentNamespace, ref int xPos, ref int yOffset, ref int lineCount, ref int height,
            bool hasLeadingPersonEntries, bool hasSecondPersonEntries)
        {
            if (hasLeadingPersonEntries && hasSecondPersonEntries)
            {
                var allPersonLegendEntries = leadingPersonLegendEntries.Concat(secondPersonLegendEntries).ToList();
                var distinctPersonLegendEntries = allPersonLegendEntries.Distinct().ToList();
                foreach (var entry in distinctPersonLegendEntries)
                {
                    if (entry.LineStyle != null)
                    {
                        continue;
                    }

                    var entries = allPersonLegendEntries.Where(e => e.Title == entry.Title).ToList();
                    if (entries.Count() > 1)
                    {
                        AddTwoHalfRectanglesAndText(entries, legendEntryPairs, xDocumentNamespace, ref xPos, ref yOffset, ref lineCount, ref height);
                    }
                    else
                    {
                        AddFullRectangleAndText(entry, legendEntryPairs, xDocumentNamespace, ref xPos, ref yOffset, ref lineCount, ref height);
                    }
                }
            }
            else
            {
                var hasOnlyLeadingPerson = hasLeadingPersonEntries;
                var entries = hasOnlyLeadingPerson ? leadingPersonLegendEntries : secondPersonLegendEntries;
                foreach (var entry in entries)
                {
                    if (entry.LineStyle != null)
                    {
                        continue;
                    }

                    AddFullRectangleAndText(entry, legendEntryPairs, xDocumentNamespace, ref xPos, ref yOffset, ref lineCount, ref height);
                }
            }
        }

        /// <summary>
        /// Draws two 8 × 4 bars at offsets 6 and 10 from the line top, forming one 8 × 8 box, with
        /// the first entry's color on top. The caller passes at least two entries. Both bars sit
        /// inside a non-namespaced "rectangle" wrapper that AddLegendGraphicFromGraphic later
        /// unwraps.
        /// </summary>
        private static void AddTwoHalfRectanglesAndText(IReadOnlyList<LegendEntry> entries,
            ICollection<KeyValuePair<XElement, XElement>> legendEntryPairs, XNamespace xDocumentNamespace, ref int xPos, ref int yOffset, ref int lineCount, ref int height)
        {
            var rectangleLabelLeading = MakeSvgLegendRectangle(entries[0].Color, xDocumentNamespace, xPos, yOffset, 8, 4, 6);
            var rectangleLabelSecond = MakeSvgLegendRectangle(entries[1].Color, xDocumentNamespace, xPos, yOffset, 8, 4, 10);
            var rectangle = new XElement("rectangle", rectangleLabelLeading, rectangleLabelSecond);

            var text = MakeSvgLegendText(entries.First().Title, xDocumentNamespace, xPos, yOffset);

            AddLegendEntryPair(rectangle, text, legendEntryPairs, ref xPos, ref yOffset, ref lineCount, ref height);
        }

        private static void AddFullRectangleAndText(LegendEntry legendEntry, ICollection<KeyValuePair<XElement, XElement>> legendEntryPairs, XNamespace xDocumentNamespace,
            ref int xPos, ref int yOffset, ref int lineCount, ref int height)
        {
            // Draws an 8 × 8 box 6 units below the line top, at the current x.
            var rectangle = MakeSvgLegendRectangle(legendEntry.Color, xDocumentNamespace, xPos, yOffset, 8, 8, 6);

            var text = MakeSvgLegendText(legendEntry.Title, xDocumentNamespace, xPos, yOffset);

            AddLegendEntryPair(rectangle, text, legendEntryPairs, ref xPos, ref yOffset, ref lineCount, ref height);
        }

        /// <summary>
        /// Draws a solid stroke 8 units long, 10 units below the line top, in the entry's RGB
        /// color, followed by its title. A null entry adds nothing and leaves the position
        /// unchanged.
        /// </summary>
        private static void AddNeedLegendEntryIfAny(LegendEntry entry, ICollection<KeyValuePair<XElement, XElement>> legendEntryPairs, XNamespace xDocumentNamespace, ref int xPos,
                                       ref int yOffset, ref int lineCount, ref int height)
        {
            if (entry == null)
            {
                return;
            }

            var path = new XElement(xDocumentNamespace + SVG_ELEMENT_PATH);
            var color = $"rgb({entry.Color.R},{entry.Color.G},{entry.Color.B})";
            path.Add(new XAttribute(SVG_ATTRIBUTE_STROKE, color));
            var strokeDefinition = $"M{xPos.ToString()} {yOffset + 10} l{SVG_LEGEND_STROKE_LENGTH} 0";
            path.Add(new XAttribute(SVG_ATTRIBUTE_STROKE_DEFINITION_COMMAND, strokeDefinition));
            path.Add(new XAttribute(SVG_ATTRIBUTE_STROKE_WIDTH_COMMAND, SVG_LEGEND_STROKE_WIDTH));

            var text = MakeSvgLegendText(entry.Title, xDocumentNamespace, xPos, yOffset);

            AddLegendEntryPair(path, text, legendEntryPairs, ref xPos, ref yOffset, ref lineCount, ref height);
        }

        /// <summary>
        /// Same marker as the need entry, but with a 0.5,0.5 dash array that makes the stroke
        /// dotted.
        /// </summary>
        private static void AddRetirementLegendEntryIfAny(LegendEntry entry, ICollection<KeyValuePair<XElement, XElement>> legendEntryPairs, XNamespace xDocumentNamespace, ref int xPos,
                                       ref int yOffset, ref int lineCount, ref int height)
        {
            if (entry == null)
            {
                return;
            }

            var path = new XElement(xDocumentNamespace + SVG_ELEMENT_PATH);
            var color = $"rgb({entry.Color.R},{entry.Color.G},{entry.Color.B})";
            path.Add(new XAttribute(SVG_ATTRIBUTE_STROKE, color));
            var strokeDefinition = $"M{xPos.ToString()} {yOffset + 10} l{SVG_LEGEND_STROKE_LENGTH} 0";
            path.Add(new XAttribute(SVG_ATTRIBUTE_STROKE_DEFINITION_COMMAND, strokeDefinition));
            path.Add(new XAttribute(SVG_ATTRIBUTE_STROKE_WIDTH_COMMAND, SVG_LEGEND_STROKE_WIDTH));
            path.Add(new XAttribute(SVG_ATTRIBUTE_STROKE_DASHARRAY_COMMAND, SVG_ATTRIBUTE_STROKE_DASHARRAY));

            var text = MakeSvgLegendText(entry.Title, xDocumentNamespace, xPos, yOffset);

            AddLegendEntryPair(path, text, legendEntryPairs, ref xPos, ref yOffset, ref lineCount, ref height);
        }

        /// <summary>
        /// Both elements are already placed at the current x, so the position moves only after
        /// placing. Past 500 a new line starts; otherwise x grows by the spacing. With spacing 100,
        /// entries land at 0, 100, … 600, and the one at 600 triggers the break, so up to seven fit
        /// on a line.
        /// </summary>
        private static void AddLegendEntryPair(XElement firstElement, XElement secondElement,
                                              ICollection<KeyValuePair<XElement, XElement>> legendEntryPairs, ref int xPos, ref int yOffset, ref int lineCount, ref int height, int distanceToNextEntry = 100)
        {
            if (xPos > 500)
            {
                MakeNewLegendLine(out xPos, ref yOffset, ref lineCount, ref height);
            }
            else
            {
                xPos += distanceToNextEntry;
            }

            legendEntryPairs.Add(new KeyValuePair<XElement, XElement>(firstElement, secondElement));
        }

        /// <summary>
        /// Moves to the next line: x back to 0, line top and total height each plus 15, and the
        /// line count plus 1.
        /// </summary>
        private static void MakeNewLegendLine(out int xPos, ref int yOffset, ref int lineCount, ref int height)
        {
            lineCount++;
            yOffset += 15;
            xPos = 0;
            height += 15;
        }

        /// <summary>
        /// The y argument is the rectangle's offset within the current line, added to yOffset.
        /// </summary>
        private static XElement MakeSvgLegendRectangle(OxyColor color, XNamespace xDocumentNamespace, int xPos, int yOffset, int width, int height, int y)
        {
            XElement rectElement = new XElement(xDocumentNamespace + SVG_ELEMENT_RECT);
            rectElement.Add(new XAttribute(SVG_ATTRIBUTE_X, xPos));
            rectElement.Add(new XAttribute(SVG_ATTRIBUTE_Y, yOffset + y));
            rectElement.Add(new XAttribute(SVG_ATTRIBUTE_WIDTH, width));
            rectElement.Add(new XAttribute(SVG_ATTRIBUTE_HEIGHT, height));
            return AddColorToLegendEntry(rectElement, color);
        }

        /// <summary>
        /// Writes the color as a six-digit hex fill, for example R 255, G 128, B 0 gives
        /// "fill:#FF8000". Alpha is not written.
        /// </summary>
        private static XElement AddColorToLegendEntry(XElement legendEntry, OxyColor color)
        {
            legendEntry.Add(new XAttribute(SVG_ATTRIBUTE_STYLE, string.Format(CultureInfo.InvariantCulture, "fill:#{0:X2}{1:X2}{2:X2}",
                color.R, color.G, color.B)));
            return legendEntry;
        }

        /// <summary>
        /// The text baseline sits 13 units below the line top. Text after a symbol starts 18 units
        /// right of x, leaving room for the 8-wide marker. Text that stands alone (oneElement)
        /// starts at x.
        /// </summary>
        private static XElement MakeSvgLegendText(string text, XNamespace xDocumentNamespace, int xPos, int yOffset, bool oneElement = false)
        {
            var textoffsetFactor = oneElement ? 0 : 18;
            var textElement = new XElement(xDocumentNamespace + SVG_ELEMENT_TEXT, text);
            textElement.Add(new XAttribute(SVG_ATTRIBUTE_X, xPos + textoffsetFactor));
            textElement.Add(new XAttribute(SVG_ATTRIBUTE_Y, yOffset + 13));
            textElement.Add(new XAttribute(SVG_ATTRIBUTE_FONT, SVG_ELEMENT_FONT_VALUE));
            textElement.Add(new XAttribute(SVG_ATTRIBUTE_FONT_FAMILY, SVG_ELEMENT_FONT_VALUE));
            return textElement;
        }

        /// <summary>
        /// Appends a row with the description and the referenced block id. The description cell is
        /// typed as indented or left, and the reference cell as citation. Nothing happens when the
        /// content page was not built.
        /// </summary>
        private void AddTableOfContentRow(string contentDescription, string contentReference, bool indented = false)
        {
            if (contentTable == null)
            {
                return;
            }

            var row = new List<ProtocolCell>();

            var contentDescriptionCell = new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, false, contentDescription)
            {
                Type = indented ? CELL_TYPE_INDENTED : CELL_TYPE_LEFT
            };
            row.Add(contentDescriptionCell);

            var contentReferenceCell = new ProtocolCell(ContentAlignmentType.Right, FontStyleType.None, false, contentReference)
            {
                Type = CELL_TYPE_CITATION
            };
            row.Add(contentReferenceCell);

            contentTable.AddRow(row, false);
        }

        /// <summary>
        /// Null-conditional, so separators are skipped when there is no table of contents.
        /// </summary>
        private void AddTableOfContentSeparator()
        {
            contentTable?.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);
        }

        /// <summary>
        /// Fractions of the main table width used by the layout methods above. The detail layouts
        /// combine them so that each sums to 1.
        /// </summary>
        private const decimal LABEL_AREA_WIDTH_IN_PERCENT = 0.35m;
        private const decimal DETAIL_LABEL_AREA_WIDTH_IN_PERCENT = 0.54m;
        private const decimal SECOND_LABEL_AREA_WIDTH_IN_PERCENT = 0.13m;
        private const decimal PENSION_LABEL_AREA_WIDTH_IN_PERCENT = 0.10m;
        private const decimal AMOUNT_LABEL_AREA_WIDTH_IN_PERCENT = 0.13m;
    }
}

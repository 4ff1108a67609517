using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Config;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Helper;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using System;
using System.Collections.Generic;
using System.Reflection.Emit;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    internal static class ProvisionAnalysisPersonBlock
    {
        #region Public Methods

        /// <summary>
        /// Builds the heading block of one person's overview: the fixed overview title as "header"
        /// row, then the given subtitle as "subheader" row.
        /// </summary>
        public static ProtocolBlock CreatePersonHeaderBlock(string subTitle) {
            // Both the block name and the Id are fresh GUIDs, so every call yields a block that
            // never collides with another by name or Id, even for equal subtitles.
            var block = new ProtocolBlock(Guid.NewGuid().ToString(), TableStyleType.Main) {Id = Guid.NewGuid().ToString()};

            block.AddRow(false, false, false, ReportStrings.ProvisionAnalysisPersonOverviewTitle, "header");
            block.AddRow(false, false, false, subTitle, "subheader");

            return block;
        }

        /// <summary>
        /// Creates a block with two side-by-side graphics and two subtitles for the graphics.
        /// </summary>
        /// <param name="blockName">Represents the unique name of the block.</param>
        /// <param name="graphicTitle">Represents the title of the graphives.</param>
        /// <param name="graphicOneId">Represents the id of the first graphic.</param>
        /// <param name="graphicTwoId">Represents the id of second graphic.</param>
        /// <param name="subTitleGraphicOne">Represents the title of the graphive one.</param>
        /// <param name="subTitleGraphicTwo">Represents the title of the graphive two.</param>
        /// <returns>Returns a <see cref="ProtocolBlock"/> containing both graphics and it's titles.</returns>
        public static ProtocolBlock CreateDualGraphicBlock(string blockName, string graphicTitle, string graphicOneId, string graphicTwoId, string subTitleGraphicOne = "", string subTitleGraphicTwo = "") {
            // blockName is used as given; callers must keep it unique if blocks are looked up by
            // name.
            var block = new ProtocolBlock(blockName, TableStyleType.Main);

            // All content goes into one nested table with exactly two columns, one per graphic, so
            // each row below must supply exactly two cells.
            var personProtocolBlockTableRowColumnTable = block.AddRow().AddTable(TableStyleType.Main, true);

            personProtocolBlockTableRowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);
            personProtocolBlockTableRowColumnTable.AddColumn(ContentAlignmentType.Left, FontStyleType.None, true);

            // The second cell stays empty so the title occupies the left column only.
            var elementsRow1 = new List<ProtocolCell>() {
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, graphicTitle),
                new ProtocolCell(ContentAlignmentType.Left, FontStyleType.None, true, string.Empty) 
            };

            personProtocolBlockTableRowColumnTable.AddRow(elementsRow1, true, RowStyleType.Neutral);

            // Cells carry only the graphic Ids with Svg set; the charts themselves are placed into
            // these cells later by Id.
            var elementsRow2 = new List<ProtocolCell>() {
                new ProtocolCell() { Id = graphicOneId, Svg = "true"},
                new ProtocolCell() { Id = graphicTwoId, Svg = "true"}
            };

            personProtocolBlockTableRowColumnTable.AddRow(elementsRow2, false);

            // Insert sub-titles, if they are provided. //
            if (!string.IsNullOrEmpty(subTitleGraphicOne) || !string.IsNullOrEmpty(subTitleGraphicTwo)) {
                // Both subtitle cells are added even if only one is given, keeping each subtitle
                // centred under its own graphic; an empty one leaves its column blank.
                var subTitleElementsRow = new List<ProtocolCell>() {
                    new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, false, subTitleGraphicOne),
                    new ProtocolCell(ContentAlignmentType.Center, FontStyleType.None, false, subTitleGraphicTwo)
                };

                personProtocolBlockTableRowColumnTable.AddRow(subTitleElementsRow, false);
            }

            return block;
        }

        #endregion Public Methods
    }
}

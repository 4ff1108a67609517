/*
 * Creates the heading block that opens the total overview part of the provision analysis report, a
 * single row holding the total overview title with the "header" row type.
 */
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using System;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    internal static class ProvisionAnalysisTotalOverviewBlock
    {
        #region Public Methods

        /// <summary>
        /// Creates the header block for the total overview.
        /// </summary>
        /// <returns>Returns a <see cref="ProtocolBlock"/> containing the header block.</returns>
        public static ProtocolBlock CreateHeaderBlock() {
            // Name and Id are two separately generated GUIDs, so each call returns a block
            // distinct from any earlier one.
            var block = new ProtocolBlock(Guid.NewGuid().ToString(), TableStyleType.Main) { Id = Guid.NewGuid().ToString() };

            block.AddRow(false, false, false, ReportStrings.ProvisionAnalysisTotalOverviewTitle, "header");

            return block;
        }

        #endregion Public Methods
    }
}

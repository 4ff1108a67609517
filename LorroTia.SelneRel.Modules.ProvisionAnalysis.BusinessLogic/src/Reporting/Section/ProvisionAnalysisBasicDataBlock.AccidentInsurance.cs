/*
 * Builds the accident-insurance block of the provision analysis report from a variant result that
 * holds a leading and an optional second provision result. When the leading result has no accident
 * data, the block is skipped if only one person column is shown or the second result is empty too.
 * Otherwise a right-aligned table with one column per person name is created, the total and detail
 * results of both provisions are paired through ReportHelper.GetData, and the insured income row
 * is always written, while each supplementary row appears only if some column has a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result.AccidentInsurance;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;

namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section
{
    internal static partial class ProvisionAnalysisBasicDataBlock
    {
        #region methods

        /// <summary>
        /// Erstellt den <see cref="ProtocolBlock"/> zur Unfallversicherung anhand der gegebenen <paramref name="blockname"/> und der <paramref name="personNames"/>.
        /// </summary>
        /// <param name="blockname">Bezeichnung des Blocks.</param>
        /// <param name="result">Lösungsinstanz.</param>
        /// <param name="personNames">Bezeichungen der Personen/Lösungsvarianten (mehr als eine bei Modellrechnung). Darf nicht null sein.</param>
        /// <param name="personSelectionType">Gibt an, ob die Anzahl der Personen gewählt ist.</param>
        /// <param name="partnership">Gibt die Rechtsform des Unternehmens an (wird für die Benennung der Besitzverhältnisse herangezogen).</param>
        /// <returns><see cref="ProtocolBlock"/> oder null, wenn keine Daten zur Unfallversicherung vorhanden sind.</returns>
        public static ProtocolBlock CreateAccidentInsuranceBlock(string blockname, ProvisionVariantResult result, ICollection<string> personNames, PersonSelectionType personSelectionType, PartnershipType partnership)
        {
            AccidentInsuranceDetailResult leadingDetailResult = result.ProvisionLeadingResult.AccidentInsuranceDetailResult;
            // ProvisionSecondResult may be null; the null-conditional access then leaves both
            // second values null instead of throwing.
            AccidentInsuranceDetailResult secondDetailResult = result.ProvisionSecondResult?.AccidentInsuranceDetailResult;
            AccidentInsuranceTotalResult leadingTotalResult = result.ProvisionLeadingResult.AccidentInsuranceTotalResult;
            AccidentInsuranceTotalResult secondTotalResult = result.ProvisionSecondResult?.AccidentInsuranceTotalResult;
            // The leading side counts as empty only if all three hold: no detail result, an
            // insured salary total of exactly zero, and no supplementary insured salary total at
            // all.
            if (leadingDetailResult == null
                && leadingTotalResult.AccidentInsuranceInsuredSalaryTotal == 0M
                && !leadingTotalResult.AccidentInsuranceSupplementaryInsuredSalaryTotal.HasValue)
            {
                // This needs a non-null second total result, so a missing second provision gives
                // false here, and with two or more person names the block is still built.
                bool secondIsEmpty = secondDetailResult == null
                    && secondTotalResult != null
                    && secondTotalResult.AccidentInsuranceInsuredSalaryTotal == 0M
                    && !secondTotalResult.AccidentInsuranceSupplementaryInsuredSalaryTotal.HasValue;
                // Example: two person names, an empty leading side and no second result give false
                // on both sides of the OR, so an empty table is produced rather than null.
                if (personNames.Count() == 1 || secondIsEmpty)
                    return null;
            }
            ProtocolBlock block = new ProtocolBlock(blockname, TableStyleType.Main);
            ProtocolBlockTableRowColumnTable table = ProvisionAnalysisBasicDataBlock.CreateProtocolBlockTable(block, blockname, ReportStrings.ProvisionAnalysisBasicDataAccidentInsurance, personNames, ContentAlignmentType.Right);
            // Each item's Item1 carries the salary and benefit values that the rows below read,
            // one item per table column.
            var data = ReportHelper.GetData((leadingTotalResult, leadingDetailResult), (secondTotalResult, secondDetailResult), personSelectionType, partnership);
            // This row is added unconditionally, so zero totals still appear.
            table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAccidentInsuranceInsuredIncome, data.Extract(item => item.Item1.AccidentInsuranceInsuredSalaryTotal));
            // The lifted comparison is false for null, so the row needs a strictly positive value
            // in at least one column; a stored zero alone does not show it.
            if (data.Any(item => item.Item1.AccidentInsuranceSupplementaryInsuredSalaryTotal > 0M))
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAccidentInsuranceSupplementaryInsuredIncome, data.Extract(item => item.Item1.AccidentInsuranceSupplementaryInsuredSalaryTotal));
            // Unlike the salary check above, these rows appear for any non-null value in at least
            // one column, zero included.
            if (data.Any(item => item.Item1.AccidentInsuranceSupplementaryDeathCapital != null))
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAccidentInsuranceSupplementaryDeathCapital, data.Extract(item => item.Item1.AccidentInsuranceSupplementaryDeathCapital));
            if (data.Any(item => item.Item1.AccidentInsuranceSupplementarySurvivorsPension != null))
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAccidentInsuranceSupplementarySurvivorsPension, data.Extract(item => item.Item1.AccidentInsuranceSupplementarySurvivorsPension));
            if (data.Any(item => item.Item1.AccidentInsuranceDisabilityCapital != null))
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAccidentInsuranceDisabilityCapital, data.Extract(item => item.Item1.AccidentInsuranceDisabilityCapital));
            if (data.Any(item => item.Item1.AccidentInsuranceDisabilityPension != null))
                table.AddRowWithDefaultCellStyle(ReportStrings.ProvisionAnalysisBasicDataAccidentInsuranceDisabilityPension, data.Extract(item => item.Item1.AccidentInsuranceDisabilityPension));
            return block;
        }

        #endregion
    }
}

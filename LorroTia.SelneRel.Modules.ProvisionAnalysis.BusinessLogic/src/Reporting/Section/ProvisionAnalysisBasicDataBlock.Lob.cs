/*
 * Builds the Lob part of the provision analysis basic data report as a ProtocolBlock holding one
 * table, or returns null when the provision results carry no Lob figures. ReportHelper.GetData
 * bundles each person's Lob total result, Lob detail result and Lob input details into the entries
 * of data. Every row is then built by passing each entry through Extract to produce one cell. If
 * no entry has a detail result, a short summary of totals is written; otherwise a detailed layout
 * follows with retirement, bridging pension, illness and accident sections. InclusiveTaxes adds
 * negated tax rows, and WithIntrest picks the labels for the capital and pension rows.
 */
namespace LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Reporting.Section;

using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.BusinessObjects.Provision;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.BusinessLogic.Properties;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.DataModel;
using LorroTia.SelneRel.Modules.ProvisionAnalysis.Logic.Result;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.DataModel;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Enums;
using LorroTia.SelneRel.Reporting.CodeGeneratedReports.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

internal static partial class ProvisionAnalysisBasicDataBlock
{
  /// <summary>
  /// Rows are appended in a fixed order, so moving a call changes the printed order of the section;
  /// the caller receives either null or the finished block.
  /// </summary>
  public static ProtocolBlock? CreateLobBlock(string blockname, ProvisionVariant variant, ProvisionVariantResult result, ICollection<string> personNames, PersonSelectionType personSelection, PartnershipType partnership)
  {
    // Skips the block only when the leading result has no detail result and every listed Lob total
    // is null. With a single person name the check stops there and never reads
    // ProvisionSecondResult; with more names the second result must be equally empty.
    if (result.ProvisionLeadingResult.LobDetailResult == null && result.ProvisionLeadingResult.LobTotalResult.LobExistingCapitalTotal == null && result.ProvisionLeadingResult.LobTotalResult.LobDisabilityPensionIllnessTotal == null && result.ProvisionLeadingResult.LobTotalResult.LobGrossIncome == null && result.ProvisionLeadingResult.LobTotalResult.LobRetirementCapitalTotal == null && result.ProvisionLeadingResult.LobTotalResult.LobRetirementPensionTotal == null && result.ProvisionLeadingResult.LobTotalResult.LobSurvivorsPensionIllnessTotal == null && result.ProvisionLeadingResult.LobTotalResult.LobVestedBenefitsTotal == null && (personNames.Count == 1 || (result.ProvisionSecondResult.LobDetailResult == null && result.ProvisionSecondResult.LobTotalResult.LobExistingCapitalTotal == null && result.ProvisionSecondResult.LobTotalResult.LobDisabilityPensionIllnessTotal == null && result.ProvisionSecondResult.LobTotalResult.LobGrossIncome == null && result.ProvisionSecondResult.LobTotalResult.LobRetirementCapitalTotal == null && result.ProvisionSecondResult.LobTotalResult.LobRetirementPensionTotal == null && result.ProvisionSecondResult.LobTotalResult.LobSurvivorsPensionIllnessTotal == null && result.ProvisionSecondResult.LobTotalResult.LobVestedBenefitsTotal == null)))
      return null;
    ProtocolBlock protocolBlock = new(blockname, TableStyleType.Main);
    // The table is created inside protocolBlock, so rows added to table below end up in the
    // returned block.
    ProtocolBlockTableRowColumnTable table = CreateProtocolBlockTable(protocolBlock, blockname, ReportStrings.ProvisionAnalysisBasicDataLob, personNames, ContentAlignmentType.Right);
    bool withIntrest = variant.GeneralSettings.WithIntrest;
    // The second tuple is built with null-conditional access, so an absent second provision
    // contributes nulls rather than failing here; GetData then decides from personSelection and
    // partnership which entries become columns.
    var data = ReportHelper.GetData((result.ProvisionLeadingResult.LobTotalResult, result.ProvisionLeadingResult.LobDetailResult, variant.ProvisionLeading.LobDetails), (result.ProvisionSecondResult?.LobTotalResult, result.ProvisionSecondResult?.LobDetailResult, variant.ProvisionSecond?.LobDetails), personSelection, partnership);
    // Item2 is the Lob detail result; the summary layout below reads only Item1 totals because no
    // entry has details to sum.
    if (data.All(l => l.Item2 == null))
    {
      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobExistingCapital,
        data.Extract(item => item.Item1.LobExistingCapitalTotal));

      table.AddRowWithDefaultCellStyle(
        GetTextForLobInterest(withIntrest, true),
        data.Extract(item => item.Item1.LobRetirementCapitalTotal));

      if (variant.GeneralSettings.InclusiveTaxes)
      {
        // Taxes are shown as deductions: a tax total of 12000 becomes -12000, while a null total
        // stays null instead of turning into zero.
        table.AddRowWithDefaultCellStyle(
          ReportStrings.ProvisionAnalysisBasicDataLobTaxesOnEstimatedCapital,
          data.Extract(item => item.Item1.TaxesOnLobRetirementCapitalTotal.HasValue ? -item.Item1.TaxesOnLobRetirementCapitalTotal.Value : (decimal?)null));
      }

      table.AddRowWithDefaultCellStyle(
        GetTextForLobInterest(withIntrest, false),
        data.Extract(item => item.Item1.LobRetirementPensionTotal));

      // Header row for the illness group: each column gets an empty string, so only the label is
      // shown and the indented rows beneath belong to it.
      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobIllness,
        data.Extract(item => string.Empty));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobDisabilityPension.Indent(2),
        data.Extract(item => item.Item1.LobDisabilityPensionIllnessTotal));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobSurvivorsPension.Indent(2),
        data.Extract(item => item.Item1.LobSurvivorsPensionIllnessTotal));
    }
    else
    {
      // Columns whose entry lacks a detail result show an empty cell, because the retirement age
      // description needs both the input plans (Item3) and their results.
      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobPensionAge,
        data.Extract(item => (item.Item2 == null) ? string.Empty : GetLobRetirementAgeLeadingDescription(item.Item3.LobPlans, item.Item2.LobPlanResults)));

      // With details, the capital is recomputed: plan capitals + vested benefit policy retirement
      // capitals + account balances, where a null balance counts as 0. For example, plans 100000
      // and 50000, one policy 20000 and accounts null and 5000 give 175000. Without details the
      // stored total is used.
      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobExistingCapital,
        data.Extract(item => item.Item2 == null ? item.Item1.LobExistingCapitalTotal : item.Item2.LobPlanResults.Sum(l => l.ExistingCapitalTotal) + item.Item2.LobVestedBenefitPolicyResults.Sum(p => p.RetirementCapital.Capital) + item.Item3.VestedBenefitsAccounts.Sum(a => a.Balance ?? 0)));

      table.AddRowWithDefaultCellStyle(
        GetTextForLobInterest(withIntrest, true),
        data.Extract(item => item.Item1.LobRetirementCapitalTotal));

      if (variant.GeneralSettings.InclusiveTaxes)
      {
        table.AddRowWithDefaultCellStyle(
          ReportStrings.ProvisionAnalysisBasicDataLobTaxesOnEstimatedCapital.Indent(2),
          data.Extract(item => item.Item1.TaxesOnLobRetirementCapitalTotal.HasValue ? -item.Item1.TaxesOnLobRetirementCapitalTotal.Value : (decimal?)null));
      }

      table.AddRowWithDefaultCellStyle(
        GetTextForLobInterest(withIntrest, false),
        data.Extract(item => item.Item1.LobRetirementPensionTotal));

      // The children pension label follows the same interest choice as the capital and pension
      // rows above.
      string retirementPension = withIntrest ? ReportStrings.ProvisionAnalysisBasicDataLobRetirementChildrenPensionWithInterest : ReportStrings.ProvisionAnalysisBasicDataLobRetirementChildrenPensionWithOutInterest;

      table.AddRowWithDefaultCellStyle(
       retirementPension,
       data.Extract(item => item.Item1.LobRetirementChildrenPensionTotal));

      // With two columns, every bridging pension row needs one cell per person so its amount lands
      // under the right person.
      bool addEmptyArrayItems = data.Count == 2;

      // Entries with no input details or no bridging pensions produce no rows; each remaining
      // bridging pension gets its own row.
      foreach (var lb in data.Where(d => d.Item3?.BridgingPensions != null))
      {
        // The position in data decides which column gets the amount: index 0 is the first person's
        // column.
        bool isFirstPerson = data.IndexOf(lb) == 0;

        foreach (var bd in lb.Item3.BridgingPensions)
        {
          // A blank description, or one that matches the default bridging pension label after
          // trimming and ignoring case, uses the plain label so the row never repeats the default
          // text; any other description is formatted into the label.
          var rowData = new Collection<object?>
          {
            (string.IsNullOrWhiteSpace(bd.Description) || string.Equals(bd.Description.Trim(), ReportStrings.LobProtocolBridgingPension.Trim(), StringComparison.InvariantCultureIgnoreCase)) ? ReportStrings.LobProtocolBridgingPension : string.Format(System.Globalization.CultureInfo.CurrentCulture, ReportStrings.LobProtocolBridgingPensionWithDescription, bd.Description)
          };

          // The amount goes in the owning person's cell and the other cell is left null, for
          // example first person: [label, amount, null], second person: [label, null, amount].
          if (addEmptyArrayItems)
          {
            rowData.Add(isFirstPerson ? bd.Amount : null);
            rowData.Add(isFirstPerson ? null : bd.Amount);
          }
          else
          {
            // With a single column, the row is just the label followed by the amount.
            rowData.Add(bd.Amount);
          }

          // The collection is spread into an array so the label and cells are passed as the row's
          // values.
          table.AddRowWithDefaultCellStyle([.. rowData]);
        }
      }

      // Separator row that sets the retirement part apart from the illness section.
      table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobIllness,
        data.Extract(item => string.Empty)).AppendFontStyle(FontStyleType.Bold);

      // With details, the disability pension is the sum of plan results plus the illness
      // disability pensions entered on vested benefit policies (Item3 input), with null values
      // counted as 0.
      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobDisabilityPension.Indent(2),
        data.Extract(item => item.Item2 == null ? item.Item1.LobDisabilityPensionIllnessTotal : item.Item2.LobPlanResults.Sum(l => l.DisabilityPensionIllnessTotal) + item.Item3.VestedBenefitsPolicies.Sum(p => p.DisabilityPensionIllness ?? 0)));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobDisabilityChildrenPension.Indent(2),
        data.Extract(item => item.Item1.LobDisabilityChildrenPensionTotal));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataDisabilityCapital.Indent(2),
        data.Extract(item => item.Item1.LobDisabilityCapitalIllnessTotal));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobSurvivorsPension.Indent(2),
        data.Extract(item => item.Item1.LobSurvivorsPensionIllnessTotal));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobOrphansPension.Indent(2),
        data.Extract(item => item.Item1.LobOrphansPensionIllnessTotal));

      // Death capital exists only with details: it adds plan, vested benefit policy and vested
      // benefit account capitals. Columns without a detail result get null instead of a total
      // fallback.
      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobDeathCapital.Indent(2),
        data.Extract(item => item.Item2 == null ? (decimal?)null : item.Item2.LobPlanResults.Sum(l => l.DeathCapitalIllnessTotal.Capital) + item.Item2.LobVestedBenefitPolicyResults.Sum(p => p.DeathCapitalIllness.Capital) + item.Item2.LobVestedBenefitAccountResults.Sum(a => a.DeathCapitalIllness.Capital)));

      if (variant.GeneralSettings.InclusiveTaxes)
      {
        // Indented further than the death capital row so it reads as a part of it. Missing taxes
        // count as 0 before the sum is negated, so policies 3000 and null with an account at 1000
        // show -4000.
        table.AddRowWithDefaultCellStyle(
          ReportStrings.ProvisionAnalysisBasicDataLobTaxesOnDeathCapital.Indent(4),
          data.Extract(item => item.Item2 == null ? (decimal?)null : -(item.Item2.LobPlanResults.Sum(l => l.DeathCapitalIllnessTotal.Taxes ?? 0) + item.Item2.LobVestedBenefitPolicyResults.Sum(p => p.DeathCapitalIllness.Taxes ?? 0) + item.Item2.LobVestedBenefitAccountResults.Sum(a => a.DeathCapitalIllness.Taxes ?? 0))));
      }

      table.AddRowWithDefaultCellStyleFillWithEmptyValuesCustomStyle(false, RowStyleType.Separator);

      // The accident section mirrors the illness one, with its own bold header and its own rows
      // below.
      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobAccident,
        data.Extract(item => string.Empty)).AppendFontStyle(FontStyleType.Bold);

      // Unlike the illness row, this one has no total fallback: without a detail result the cell
      // is null.
      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobDisabilityPension.Indent(2),
        data.Extract(item => item.Item2 == null ? (decimal?)null : item.Item2.LobPlanResults.Sum(l => l.DisabilityPensionAccidentTotal) + item.Item3.VestedBenefitsPolicies.Sum(p => p.DisabilityPensionAccident ?? 0)));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobDisabilityChildrenPension.Indent(2),
        data.Extract(item => item.Item1.LobDisabilityChildrenPensionTotal));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataDisabilityCapital.Indent(2),
        data.Extract(item => item.Item1.LobDisabilityCapitalAccidentTotal));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobSurvivorsPension.Indent(2),
        data.Extract(item => item.Item1.LobSurvivorsPensionAccidentTotal));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobOrphansPension.Indent(2),
        data.Extract(item => item.Item1.LobOrphansPensionAccidentTotal));

      table.AddRowWithDefaultCellStyle(
        ReportStrings.ProvisionAnalysisBasicDataLobDeathCapital.Indent(2),
        data.Extract(item => item.Item2 == null ? (decimal?)null : item.Item2.LobPlanResults.Sum(l => l.DeathCapitalAccidentTotal.Capital) + item.Item2.LobVestedBenefitPolicyResults.Sum(p => p.DeathCapitalAccident.Capital) + item.Item2.LobVestedBenefitAccountResults.Sum(a => a.DeathCapitalAccident.Capital)));

      if (variant.GeneralSettings.InclusiveTaxes)
      {
        table.AddRowWithDefaultCellStyle(
          ReportStrings.ProvisionAnalysisBasicDataLobTaxesOnDeathCapital.Indent(4),
          data.Extract(item => item.Item2 == null ? (decimal?)null : -(item.Item2.LobPlanResults.Sum(l => l.DeathCapitalAccidentTotal.Taxes ?? 0) + item.Item2.LobVestedBenefitPolicyResults.Sum(p => p.DeathCapitalAccident.Taxes ?? 0) + item.Item2.LobVestedBenefitAccountResults.Sum(a => a.DeathCapitalAccident.Taxes ?? 0))));
      }
    }

    // Returns the block that already holds the table and every row added above.
    return protocolBlock;
  }
}
